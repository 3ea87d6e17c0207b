/*
 * Carries the item chosen from a list dialog to event handlers, typed by the generic parameter T.
 */
using System;
using Android;
using Android.Content;
using Android.Content.PM;
using Android.Database;
using Android.Graphics;
using Android.Media;
using Android.OS;
using Android.Provider;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.Content;
using Android.Support.V7.App;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Melvovan.Droid.Adapters;
using Melvovan.Droid.Controllers;
using Melvovan.Droid.Data;
using Melvovan.Droid.Helpers;
using Melvovan.Droid.Services;
using Melvovan.Shared;
using Melvovan.Shared.Models;
using FFImageLoading.Views;
using Java.IO;
using Java.Lang;
using Calendar = Java.Util.Calendar;
using Console = System.Console;
using Exception = System.Exception;


namespace Melvovan.Droid.Helpers
{
    public class DialogListEventArgs<T> : EventArgs
    {
        /// <summary>
        /// Set once by the constructor; the private setter keeps handlers from replacing it.
        /// </summary>
        public T SelectedItem { get; private set; }

        /// <summary>
        /// Stores the given item as is, with no null check, so a null selection is passed on to
        /// handlers.
        /// </summary>
        public DialogListEventArgs(T selectedItem)
        {
            this.SelectedItem = selectedItem;
        }
    }
}
