/*
 * Declares where a calendar view sits within its navigable range: at the start, somewhere between,
 * or at the end.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Support.V4.Content.Res;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Melvovan.AndroidClient.Data;
using Melvovan.Models.Common;
using Calligraphy;
using Console = System.Console;

namespace Melvovan.AndroidClient.Helpers
{
    #region Calendar Main Control
    public enum CalendarViewBoundary { StartOfCalendar, InBetween, EndOfCalendar }

    #endregion
    
}
