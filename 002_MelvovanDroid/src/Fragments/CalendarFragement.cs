/*
 * Shows a date picker dialog whose paging, date state and calendar maths live in
 * CalendarPagerAdaptor, while this fragment only wires the header controls to it. The Today
 * button, the title button and the Hijri switch push changes into the adaptor. The adaptor's two
 * events flow back to refresh the title text and the day-name row. The chosen date leaves through
 * DateSelected when Set is pressed. Arguments must be set before the dialog is created, because
 * the optional selectedDate (ticks) and enableHijri keys are read from them.
 */
using System;
using Android.OS;
using Android.Support.V4.View;
using Android.Widget;
using Melvovan.Droid.Helpers;
using Fragment = Android.Support.V4.App.Fragment;
using Android.Content;
using Android.Text;
using Android.Views;
using Android.Views.InputMethods;
using Melvovan.Droid.Activities;
using Melvovan.Shared.Models;
using Uri = Android.Net.Uri;

namespace Melvovan.Droid.Fragments
{
    public class CalendarFragement : Android.App.DialogFragment
    {
        ViewPager mViewPager;
        CalendarPagerAdaptor adaptor;

        ImageButton uiCalendarToday;
        Button uiCalendarCurrentViewTitle;
        Switch uiCalendarTypeHijriSwitch;
        TextView uiIsHijriCalendar;
        GridLayout uiDayNames;
        View rootView;

        DateTime selectedDate;
        bool enableHijri;

        /// <summary>
        /// Raised only from the positive button, and carries the adaptor's current SelectedDate
        /// rather than the date the dialog opened with.
        /// </summary>
        public event EventHandler<DateTime> DateSelected;

        public override Android.App.Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The long is read as DateTime ticks; without the key the dialog opens on the current
            // local date and time.
            selectedDate = Arguments.ContainsKey("selectedDate") ? new DateTime(Arguments.GetLong("selectedDate")) : DateTime.Now;
            enableHijri = Arguments.ContainsKey("enableHijri") ? Arguments.GetBoolean("enableHijri") : false;

            rootView = ClientTheme.InflateThemedContent(Activity, Resource.Layout.Calendar_Widget);
            var builder = new Android.App.AlertDialog.Builder(Activity);
            builder.SetView(rootView);
            
            mViewPager = rootView.FindViewById<ViewPager>(Resource.Id.myviewpager);
            uiCalendarToday = rootView.FindViewById<ImageButton>(Resource.Id.calendar_imgToday);
            uiCalendarCurrentViewTitle = rootView.FindViewById<Button>(Resource.Id.calendar_currentview);
            uiIsHijriCalendar = rootView.FindViewById<TextView>(Resource.Id.calendar_isHijriCalendar);
            uiCalendarTypeHijriSwitch = rootView.FindViewById<Switch>(Resource.Id.calendarTypeHijriSwitch);
            uiDayNames = rootView.FindViewById<GridLayout>(Resource.Id.uiDayNames);

            uiCalendarToday.Click += UiCalendarToday_Click;
            uiCalendarCurrentViewTitle.Click += UiCalendarCurrentViewTitle_Click;
            uiCalendarTypeHijriSwitch.CheckedChange += UiCalendarTypeHijriSwitch_CheckedChange;

            // The adaptor handlers are attached here, ahead of the calendar type assignment below,
            // so any event the adaptor raises during that assignment is already handled.
            adaptor = new CalendarPagerAdaptor(mViewPager, enableHijri, selectedDate);
            adaptor.CurrentCalendarDateViewChanged += Adaptor_CurrentCalendarDateViewChanged;
            adaptor.CurrentNavigationModeChanged += Adaptor_CurrentNavigationModeChanged;
            builder.SetPositiveButton(Resource.String.calendar_Set, (s, a) =>
            {
                DateSelected?.Invoke(this, adaptor.SelectedDate);
            });
            builder.SetNegativeButton(Resource.String.backText, (s, a) =>
            {
                // Do nothing
            });

            // Sets the title once up front, because afterwards it changes only when the adaptor
            // raises CurrentCalendarDateViewChanged.
            ShowCurrentCalendarView(adaptor.CurrentCalendarDateView);

            adaptor.CurrentCalendarType = enableHijri ? CalendarType.Hijri : CalendarType.Gregorian;
            // The CheckedChange handler is already attached, so if this changes the switch state,
            // it assigns the same calendar type to the adaptor again.
            uiCalendarTypeHijriSwitch.Checked = enableHijri;
            return ClientTheme.RegisterDialog(builder);
        }

        /// <summary>
        /// The title follows the navigation mode: Days shows the full month name and the year, and
        /// Years shows only the year. Any other mode, such as Months, leaves the previous text in
        /// place.
        /// </summary>
        private void ShowCurrentCalendarView(DateTime date)
        {
            if (adaptor.NavigationMode == CalendarNavigationMode.Days)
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

        /// <summary>
        /// Tapping the title changes the zoom level: Days goes to Years, and Years or Months goes
        /// to Months, so Months stays on Months.
        /// </summary>
        private void UiCalendarCurrentViewTitle_Click(object sender, EventArgs e)
        {
            if (adaptor.NavigationMode == CalendarNavigationMode.Days)
            {
                adaptor.NavigationMode = CalendarNavigationMode.Years;
            }
            else
            {
                adaptor.NavigationMode = CalendarNavigationMode.Months;
            }
        }

        private void UiCalendarTypeHijriSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (uiCalendarTypeHijriSwitch.Checked)
            {
                adaptor.CurrentCalendarType = CalendarType.Hijri;
            }
            else
            {
                adaptor.CurrentCalendarType = CalendarType.Gregorian;
            }
        }

        private void Adaptor_CurrentCalendarDateViewChanged(object sender, DateTime e)
        {
            ShowCurrentCalendarView(e);
        }

        private void Adaptor_CurrentNavigationModeChanged(object sender, EventArgs e)
        {
            // Invisible rather than Gone keeps the row's space in the layout when the mode leaves
            // Days.
            uiDayNames.Visibility = adaptor.NavigationMode == CalendarNavigationMode.Days ? ViewStates.Visible : ViewStates.Invisible;
        }
    }
}
