/*
 * Shows a date-picker dialog built on a ViewPager, where a CalendarPagerAdaptor holds the selected
 * date, the calendar type and the navigation mode. OnCreateDialog reads the starting date and the
 * Hijri flag from Arguments and inflates the layout. It then wires the today button, the title
 * button and the Hijri switch to the adaptor, and subscribes to the adaptor's two change events so
 * the title and the weekday header follow paging and mode changes. Pressing OK raises DateSelected
 * with the adaptor's current date; Cancel only closes the dialog.
 */
using System;
using Android.App;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Melvovan.AndroidClient.Activities;
using Melvovan.AndroidClient.Helpers;
using Orientation = Android.Widget.Orientation;
using Java.Util;
using Java.Text;
using Android.Util;

namespace Melvovan.AndroidClient.Fragments
{
    public class CalendarFragement : DialogFragment
    {
        private ViewPager mViewPager;
        private CalendarPagerAdaptor adaptor;
        private ImageButton uiCalendarToday;
        private Button uiCalendarCurrentViewTitle;
        private Android.Widget.Switch uiCalendarTypeHijriSwitch;
        private TextView uiIsHijriCalendar;
        private GridLayout uiDayNames;

        private View rootView;
        /// <summary>
        /// Raised only from the OK button. It carries the adaptor's selected date at that moment,
        /// which can differ from the starting selectedDate after the user pages or taps today.
        /// </summary>
        public event EventHandler<DateTime> DateSelected; 

        private DateTime selectedDate;
        private bool enableHijri;

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The long argument is read as DateTime ticks; without the key the picker opens on the
            // current local time. The Hijri flag likewise falls back to false when its key is
            // absent.
            selectedDate = Arguments.ContainsKey("selectedDate") ? new DateTime(Arguments.GetLong("selectedDate")) : DateTime.Now;
            enableHijri = Arguments.ContainsKey("enableHijri") ? Arguments.GetBoolean("enableHijri") : false;

            rootView = LayoutInflater.FromContext(Activity).Inflate(Resource.Layout.CalendarFragement_Layout, null, false);
            var builder = new AlertDialog.Builder(Activity);
            builder.SetView(rootView);

            mViewPager = rootView.FindViewById<ViewPager>(Resource.Id.calendarViewPager);
            uiCalendarToday = rootView.FindViewById<ImageButton>(Resource.Id.uiCalendarToday);
            uiCalendarCurrentViewTitle = rootView.FindViewById<Button>(Resource.Id.uiCalendarCurrentViewTitle);
            uiIsHijriCalendar = rootView.FindViewById<TextView>(Resource.Id.uiIsHijriCalendar);
            uiCalendarTypeHijriSwitch = rootView.FindViewById<Android.Widget.Switch>(Resource.Id.uiCalendarTypeHijriSwitch);
            uiDayNames = rootView.FindViewById<GridLayout>(Resource.Id.layoutCalendarDayNames);

            uiCalendarToday.Click += UiCalendarToday_Click;
            uiCalendarCurrentViewTitle.Click += UiCalendarCurrentViewTitle_Click;

            uiCalendarTypeHijriSwitch.CheckedChange += UiCalendarTypeHijriSwitch_CheckedChange;

            // From here the adaptor is the sole holder of date, mode and calendar type;
            // selectedDate and enableHijri are only assigned above and are not updated afterwards.
            adaptor = new CalendarPagerAdaptor(mViewPager, enableHijri, selectedDate);
            adaptor.CurrentCalendarDateViewChanged += Adaptor_CurrentCalendarDateViewChanged;
            adaptor.CurrentNavigationModeChanged += Adaptor_CurrentNavigationModeChanged;

            builder.SetPositiveButton(Resource.String.customDialogButton_Ok, delegate {
                DateSelected?.Invoke(this, adaptor.SelectedDate);
            });
            builder.SetNegativeButton(Resource.String.customDialogButton_Cancel, delegate { });

            // The change handlers were attached after the adaptor was constructed, so nothing has
            // filled the title yet; this sets it once for the starting view.
            ShowCurrentCalendarView(adaptor.CurrentCalendarDateView);

            adaptor.CurrentCalendarType = enableHijri ? CalendarType.Hijri : CalendarType.Gregorian;
            // The switch handler is already attached, so this raises CheckedChange only when the
            // value differs from the switch's current state, and the handler then assigns the same
            // calendar type again.
            uiCalendarTypeHijriSwitch.Checked = enableHijri;

            return builder.Create();
        }

        /// <summary>
        /// Picks the format by the adaptor's mode and culture. Months mode shows the full month
        /// name, a comma and a four-digit year; Years mode shows only the year; any other mode
        /// leaves the previous text in place.
        /// </summary>
        private void ShowCurrentCalendarView(DateTime date)
        {
            if (adaptor.NavigationMode == CalendarNavigationMode.Months)
            {
                uiCalendarCurrentViewTitle.Text = date.ToString("MMMM, yyyy", adaptor.CurrentCulture);
            }
            else if (adaptor.NavigationMode == CalendarNavigationMode.Years)
            {
                uiCalendarCurrentViewTitle.Text = date.ToString("yyyy", adaptor.CurrentCulture);
            }
        }

        private void UiCalendarToday_Click(object sender, EventArgs e)
        {
            adaptor.SelectTodaysDate();
        }

        private void UiCalendarCurrentViewTitle_Click(object sender, EventArgs e)
        {
            // Title taps toggle between the two modes: Months goes to Years, and any other mode,
            // Years included, goes to Months.
            if (adaptor.NavigationMode == CalendarNavigationMode.Months)
                adaptor.NavigationMode = CalendarNavigationMode.Years;
            else adaptor.NavigationMode = CalendarNavigationMode.Months;
        }

        private void UiCalendarTypeHijriSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (uiCalendarTypeHijriSwitch.Checked)
                adaptor.CurrentCalendarType = CalendarType.Hijri;
            else adaptor.CurrentCalendarType = CalendarType.Gregorian;
        }

        private void Adaptor_CurrentCalendarDateViewChanged(object sender, DateTime e)
        {
            ShowCurrentCalendarView(e);
        }

        private void Adaptor_CurrentNavigationModeChanged(object sender, EventArgs e)
        {
            // Invisible rather than Gone hides the weekday header while keeping the space it takes
            // in the layout.
            uiDayNames.Visibility = adaptor.NavigationMode == CalendarNavigationMode.Months ? ViewStates.Visible : ViewStates.Invisible;
        }
    }
}
