/*
 * Shows a TimePicker in a themed AlertDialog and, when OK is pressed, raises TimeSelected with the
 * picked hour and minute on today's date. The starting time comes from the "hours" and "minutes"
 * arguments and falls back to the clock time when the fragment object was created. The
 * "columnName" argument supplies the title.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Melvovan.Droid.Helpers;

namespace Melvovan.Droid.Fragments
{
    public class TimePickerFragment : Android.App.DialogFragment
    {
        private string columnName = "";
        /// <summary>
        /// These defaults are captured when the fragment object is constructed, not when the dialog
        /// opens; arguments override them in OnCreate.
        /// </summary>
        private int hours = DateTime.Now.Hour;
        private int minutes = DateTime.Now.Minute;

        private LinearLayout uiTimePickerMainLayout;
        private TimePicker uiTimePicker;

        public event EventHandler<DateTime> TimeSelected;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            ReadArguments();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            return ClientTheme.RegisterDialog(PrepareLayout(), false);
        }

        //-----------------------------------------------
        // This method is used to prepare the layout.
        //-----------------------------------------------
        private AlertDialog.Builder PrepareLayout()
        {
            var mainView = ClientTheme.InflateThemedContent(Activity, Resource.Layout.frmTimePicker, null, false);
            AlertDialog.Builder builder = new AlertDialog.Builder(Activity);
            var customTitle = Utils.CreateDialogTitle(Context, columnName, Resource.Mipmap.calendar_clock);
            builder.SetCustomTitle(customTitle);

            builder.SetView(mainView);
            builder.SetPositiveButton(Resource.String.str_ok, delegate
            {
                // The date is taken at the moment OK is pressed and seconds are 0; for example,
                // picking 2:05 PM gives today at 14:05:00.
                TimeSelected?.Invoke(this, new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, uiTimePicker.Hour, uiTimePicker.Minute, 0));
            });

            builder.SetNegativeButton(Resource.String.str_cancel, delegate
            {
                //Its not important..wont use it
            });

            //Prepare the layout
            uiTimePicker = mainView.FindViewById<TimePicker>(Resource.Id.uiTimePicker);
            // ReadArguments has already run in OnCreate, so these fields hold any argument values.
            // Hour is on a 0 to 23 scale, so a value of 14 shows as 2 PM because the next line
            // selects 12-hour display.
            uiTimePicker.Hour = hours;
            uiTimePicker.Minute = minutes;
            uiTimePicker.SetIs24HourView(Java.Lang.Boolean.False);

            return builder;
        }

        //-----------------------------------------------
        // This method is used to read the dialog arguments.
        //-----------------------------------------------
        private void ReadArguments()
        {
            if (Arguments.ContainsKey("columnName"))
            {
                columnName = Arguments.GetString("columnName");
            }

            if (Arguments.ContainsKey("hours"))
            {
                hours = Arguments.GetInt("hours");
            }

            if (Arguments.ContainsKey("minutes"))
            {
                minutes = Arguments.GetInt("minutes");
            }
        }
    }
}
