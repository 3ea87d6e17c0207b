/*
 * Shows a time picker inside an alert dialog and reports the picked time through TimeSelected.
 * OnCreate reads an optional title, hour and minute from the arguments, and PrepareLayout preloads
 * the picker with them. The OK button raises TimeSelected with today's date plus the chosen hour
 * and minute.
 */
using System;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Melvovan.Models.Common;
using Android.Widget;
using Melvovan.AndroidClient.Helpers;
using Android.Util;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;

namespace Melvovan.AndroidClient.Fragments
{
    public class TimePickerFragment : DialogFragment
    {
        public event EventHandler<DateTime> TimeSelected;

        private LinearLayout uiTimePickerMainLayout;
        private TimePicker uiTimePicker;

        private string columnName = "";
        /// <summary>
        /// Defaults to the current hour and minute at the time the fragment is constructed. The
        /// "hours" and "minutes" arguments override them.
        /// </summary>
        private int hours = DateTime.Now.Hour;
        private int minutes = DateTime.Now.Minute;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            this.ReadArguments();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return PrepareLayout().Create();
        }

        private AlertDialog.Builder PrepareLayout()
        {
            View fragmentView = LayoutInflater.FromContext((Context)this.Context).Inflate(Resource.Layout.layout_timepicker_fragment, null, false);

            AlertDialog.Builder alertBuilder = new AlertDialog.Builder((Context)this.Activity);

            View dialogTitleView = Utils.CreateDialogTitle((Context)this.Context, columnName, Resource.Mipmap.NormalConfigureIcon);
            alertBuilder.SetCustomTitle(dialogTitleView);
            alertBuilder.SetView(fragmentView);

            alertBuilder.SetPositiveButton(Resource.String.general_Ok, (s, e) =>
            {
                // Combines today's date with the picker's hour and minute, with seconds at 0. For
                // example, choosing 2:05 PM gives Hour 14, so the result is today at 14:05:00.
                this.TimeSelected?.Invoke(this, new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, uiTimePicker.Hour, uiTimePicker.Minute, 0));
            });
            // The handler is empty; the Close button only dismisses the dialog without raising
            // TimeSelected.
            alertBuilder.SetNegativeButton(Resource.String.general_Close, (s, a) =>
            {
                
            });

            uiTimePicker = fragmentView.FindViewById<TimePicker>(Resource.Id.layoutTimePicker_TimePicker);
            uiTimePicker.Hour = hours;
            uiTimePicker.Minute = minutes;
            // Shows AM/PM, but Hour still ranges from 0 to 23, so the values written and read stay
            // in 24-hour form.
            uiTimePicker.SetIs24HourView(Java.Lang.Boolean.False);

            return alertBuilder;
        }

        private void ReadArguments()
        {
            // Expects Arguments to be set. Each key is optional, and a missing one keeps its
            // default.
            if (this.Arguments.ContainsKey("columnName"))
            {
                this.columnName = this.Arguments.GetString("columnName");
            }

            if (this.Arguments.ContainsKey("hours"))
            {
                this.hours = this.Arguments.GetInt("hours");
            }

            if (this.Arguments.ContainsKey("minutes"))
            {
                this.minutes = this.Arguments.GetInt("minutes");
            }
        }
    }
}
