/*
 * Shows a list of learning courses for a category and period passed in through the intent, in a
 * RecyclerView inside a pull-to-refresh layout. OnCreate inflates the layout. OnPostCreate then
 * reads the extras, wires up the views and toolbar title, and runs LoadData, which wraps
 * LoadEmployeeLearningCourses and ShowEmployeeLearningCourses between showing and hiding the
 * refresh spinner. Pulling to refresh runs the same LoadData path. The list goes to a generic
 * adaptor whose create and bind events fill each row, picking icons and visible fields from the
 * course event type or, failing that, the page category. The play button opens
 * LearningCoursePlayActivity with the row's course name.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.Generic;

using Android.App;
using Android.Content.PM;
using Android.Content;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Widget;
using Android.OS;
using Android.Views;

using Melvovan.AndroidClient.Helpers;
using Melvovan.AndroidClient.Data;

using Melvovan.Models.LearningManagement;
using Melvovan.Models.Common;
using Melvovan.Models;
using Melvovan.Shared;

namespace Melvovan.AndroidClient.Activities
{
    [Activity(Theme = "@style/Theme.Melvovan", ScreenOrientation = ScreenOrientation.Portrait)]
    public class LearningCoursesActivity : BaseActivity
    {
        AppBarLayout uiEmployeeLearningCoursesAppBar;
        Android.Support.V7.Widget.Toolbar uiEmployeeLearningCoursesToolbar;
        Android.Support.V4.Widget.SwipeRefreshLayout uiEmployeeLearningCoursesSwipeRefresh;
        RecyclerView uiEmployeeLearningCoursesItemsList;

        /// <summary>
        /// Courses shown by the adaptor; when this is null, nothing is bound and the toolbar
        /// subtitle reports zero courses.
        /// </summary>
        List<LearningCourse> employeeLearningCourses;
        RecyclerViewAdaptor<LearningCourse> employeeLearningCoursesAdaptor;
        /// <summary>
        /// These three are filled from intent extras by ReadArguments; the initial values only hold
        /// until OnPostCreate runs.
        /// </summary>
        string employeeLearningCoursesUrl = "";
        string courseCategory = "";
        /// <summary>
        /// Chooses the toolbar suffix for 7, 30 or 999; 0, the default when the extra is missing,
        /// adds no suffix.
        /// </summary>
        int periodType = 0;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.LearningCoursesList);
        }

        /// <summary>
        /// This runs after OnCreate has set the content view, so the FindViewById calls in
        /// PrepareLayout find their views. ReadArguments goes first because SetToolbarTitle reads
        /// courseCategory and periodType.
        /// </summary>
        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);

            ReadArguments();
            PrepareLayout();
            // LoadData is not awaited; it catches its own exceptions and passes them to
            // MelvovanApp.HandleException.
            LoadData();
        }

        void PrepareLayout()
        {
            uiEmployeeLearningCoursesAppBar = FindViewById<AppBarLayout>(Resource.Id.uiEmployeeLearningCoursesAppBar);
            uiEmployeeLearningCoursesToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.uiEmployeeLearningCoursesToolbar);
            uiEmployeeLearningCoursesSwipeRefresh = FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.uiEmployeeLearningCoursesSwipeRefresh);
            uiEmployeeLearningCoursesItemsList = FindViewById<RecyclerView>(Resource.Id.uiEmployeeLearningCoursesItemsList);

            uiEmployeeLearningCoursesSwipeRefresh.Refresh += uiEmployeeLearningCoursesSwipeRefresh_Refresh;
            uiEmployeeLearningCoursesSwipeRefresh.SetColorSchemeResources(Resource.Color.accent);

            SetToolbarTitle();
        }

        void SetToolbarTitle()
        {
            // courseCategory must be non-null here, since ToLower is called on it; the match
            // ignores case, and any other category leaves the toolbar title unchanged.
            switch (courseCategory.ToLower())
            {
                case "ilearning":
                    uiEmployeeLearningCoursesToolbar.Title = GetString(Resource.String.title_page_employee_learningcourses_ilearning);
                    break;

                case "scheduled":
                    uiEmployeeLearningCoursesToolbar.Title = GetString(Resource.String.title_page_employee_learningcourses_scheduled);
                    break;

                case "history":
                    uiEmployeeLearningCoursesToolbar.Title = GetString(Resource.String.title_page_employee_learningcourses_history);
                    break;
            }

            // Appends a period label to whatever title the first switch set. For example, category
            // "scheduled" with periodType 30 gives the scheduled title, then " - ", then the
            // this-month label.
            switch (periodType)
            {
                case 7:
                    uiEmployeeLearningCoursesToolbar.Title = uiEmployeeLearningCoursesToolbar.Title + " - " + GetString(Resource.String.db_label_chart_RequestsThisWeek);
                    break;

                case 30:
                    uiEmployeeLearningCoursesToolbar.Title = uiEmployeeLearningCoursesToolbar.Title + " - " + GetString(Resource.String.db_label_chart_RequestsThisMonth);
                    break;

                case 999:
                    uiEmployeeLearningCoursesToolbar.Title = uiEmployeeLearningCoursesToolbar.Title + " - " + GetString(Resource.String.db_label_chart_Total);
                    break;
            }
        }

        void ReadArguments()
        {
            // GetStringExtra returns null for a missing key. A null URL is tolerated by the
            // IsNullOrWhiteSpace check, but a null category reaches the ToLower calls in
            // SetToolbarTitle and the bind handler.
            employeeLearningCoursesUrl = Intent.GetStringExtra("employeeLearningCoursesUrl");
            courseCategory = Intent.GetStringExtra("courseCategory");
            periodType = Intent.GetIntExtra("periodType", 0);
        }

        async Task LoadData()
        {
            try
            {
                // Post queues the spinner change on the layout's UI message queue instead of
                // setting Refreshing directly. The finally block queues the matching hide, so the
                // spinner is cleared whether loading succeeds or throws.
                uiEmployeeLearningCoursesSwipeRefresh.Post(new CustomRunnable(ShowLoadingProgress));

                await LoadEmployeeLearningCourses();

                ShowEmployeeLearningCourses();
            }
            catch (Exception ex)
            {
                MelvovanApp.HandleException(ex, this);
            }
            finally
            {
                uiEmployeeLearningCoursesSwipeRefresh.Post(new CustomRunnable(HideLoadingProgress));
            }
        }

        void ShowLoadingProgress()
        {
            uiEmployeeLearningCoursesSwipeRefresh.Refreshing = true;
        }

        void HideLoadingProgress()
        {
            uiEmployeeLearningCoursesSwipeRefresh.Refreshing = false;
        }

        async Task LoadEmployeeLearningCourses()
        {
            // Clears the previous result first, so a load that yields nothing leaves no list,
            // which is shown as zero courses.
            employeeLearningCourses = null;

            if (!string.IsNullOrWhiteSpace(employeeLearningCoursesUrl))
            {
                if (employeeLearningCourses != null)
                {
                    // Orders the courses by class start date, latest first.
                    employeeLearningCourses = employeeLearningCourses.OrderByDescending(a => a.ClassStartDate).ToList();
                }
            }
        }

        void ShowEmployeeLearningCourses()
        {
            // "n0" formats the count with digit grouping and no decimals under the current
            // culture; for example, 1234 becomes 1,234 in English cultures. A null or empty list
            // shows "0".
            uiEmployeeLearningCoursesToolbar.Subtitle = string.Format(
                GetString(Resource.String.LearningCoursesTitle),
                (employeeLearningCourses != null && employeeLearningCourses.Count > 0) ?
                employeeLearningCourses.Count.ToString("n0") : "0");

            // The layout manager is created only on the first show; later refreshes reuse it.
            if (uiEmployeeLearningCoursesItemsList.GetLayoutManager() == null)
            {
                var linearLayoutManager = new LinearLayoutManager(this, LinearLayoutManager.Vertical, false);
                uiEmployeeLearningCoursesItemsList.SetLayoutManager(linearLayoutManager);
            }

            // Detaches this activity's handlers from the previous adaptor before dropping it, so
            // an old adaptor no longer calls back into this activity.
            if (employeeLearningCoursesAdaptor != null)
            {
                employeeLearningCoursesAdaptor.CreatingRecyclerViewHolder -= EmployeeLearningCoursesAdaptor_CreatingRecyclerViewHolder;
                employeeLearningCoursesAdaptor.BindingRecyclerViewHolder -= EmployeeLearningCoursesAdaptor_BindingRecyclerViewHolder;
                employeeLearningCoursesAdaptor = null;
            }

            if (employeeLearningCourses != null)
            {
                // Handlers are attached before the adaptor is given to the RecyclerView.
                employeeLearningCoursesAdaptor = new RecyclerViewAdaptor<LearningCourse>(employeeLearningCourses, Resource.Layout.LearningCoursesListItem);
                employeeLearningCoursesAdaptor.CreatingRecyclerViewHolder += EmployeeLearningCoursesAdaptor_CreatingRecyclerViewHolder;
                employeeLearningCoursesAdaptor.BindingRecyclerViewHolder += EmployeeLearningCoursesAdaptor_BindingRecyclerViewHolder;
                uiEmployeeLearningCoursesItemsList.SetAdapter(employeeLearningCoursesAdaptor);
            }
        }

        /// <summary>
        /// Pull-to-refresh repeats the full load; as in OnPostCreate, LoadData is not awaited.
        /// </summary>
        void uiEmployeeLearningCoursesSwipeRefresh_Refresh(object sender, EventArgs e)
        {
            LoadData();
        }

        /// <summary>
        /// Looks up each row's child views once per view holder and stores them under string keys.
        /// The bind handler reads them back by the same keys, so a key renamed in one place must be
        /// renamed in the other.
        /// </summary>
        void EmployeeLearningCoursesAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            viewHolder.ReferencedViews.Add("eventType", itemView.FindViewById<ImageView>(Resource.Id.uiEmployeeLearningClassEventType));
            viewHolder.ReferencedViews.Add("className", itemView.FindViewById<TextView>(Resource.Id.uiEmployeeLearningClassName));
            viewHolder.ReferencedViews.Add("courseName", itemView.FindViewById<TextView>(Resource.Id.uiEmployeeLearningClassCourseName));
            viewHolder.ReferencedViews.Add("startDate", itemView.FindViewById<TextView>(Resource.Id.uiEmployeeLearningClassStartDate));
            viewHolder.ReferencedViews.Add("startDateValue", itemView.FindViewById<TextView>(Resource.Id.uiEmployeeLearningClassStartDateValue));
            viewHolder.ReferencedViews.Add("endDate", itemView.FindViewById<TextView>(Resource.Id.uiEmployeeLearningClassEndDate));
            viewHolder.ReferencedViews.Add("endDateValue", itemView.FindViewById<TextView>(Resource.Id.uiEmployeeLearningClassEndDateValue));
            viewHolder.ReferencedViews.Add("duration", itemView.FindViewById<TextView>(Resource.Id.uiEmployeeLearningClassDuration));
            viewHolder.ReferencedViews.Add("courseLocationIcon", itemView.FindViewById<ImageView>(Resource.Id.uiEmployeeLearningClassCourseLocationIcon));
            viewHolder.ReferencedViews.Add("courseLocation", itemView.FindViewById<TextView>(Resource.Id.uiEmployeeLearningClassCourseLocation));
            viewHolder.ReferencedViews.Add("courseDetails", itemView.FindViewById<ImageButton>(Resource.Id.uiEmployeeLearningClassDetails));
            viewHolder.ReferencedViews.Add("playCourse", itemView.FindViewById<ImageButton>(Resource.Id.uiEmployeeLearningClassPlay));
        }

        void EmployeeLearningCoursesAdaptor_BindingRecyclerViewHolder(object sender, LearningCourse dataItem, RecyclerViewHolder viewHolder)
        {
            var eventType = ((ImageView)viewHolder.ReferencedViews["eventType"]);
            var className = ((TextView)viewHolder.ReferencedViews["className"]);
            var courseName = ((TextView)viewHolder.ReferencedViews["courseName"]);
            var startDate = ((TextView)viewHolder.ReferencedViews["startDate"]);
            var startDateValue = ((TextView)viewHolder.ReferencedViews["startDateValue"]);
            var endDate = ((TextView)viewHolder.ReferencedViews["endDate"]);
            var endDateValue = ((TextView)viewHolder.ReferencedViews["endDateValue"]);
            var duration = ((TextView)viewHolder.ReferencedViews["duration"]);
            var courseLocationIcon = ((ImageView)viewHolder.ReferencedViews["courseLocationIcon"]);
            var courseLocation = ((TextView)viewHolder.ReferencedViews["courseLocation"]);
            var courseDetails = ((ImageButton)viewHolder.ReferencedViews["courseDetails"]);
            var playCourse = ((ImageButton)viewHolder.ReferencedViews["playCourse"]);

            // A non-blank EventType decides the row style, compared without regard to case.
            // "selfpaced" shows the computer icon, the play button and the attempt-started label,
            // and hides the end date. "scheduled" shows the class-date label and the end date, and
            // hides play. Any other value only swaps in the help icon, leaving play, end-date
            // visibility and the start label as the row already had them.
            if (!string.IsNullOrWhiteSpace(dataItem.EventType))
            {
                if (dataItem.EventType.ToLower().Equals("selfpaced"))
                {
                    eventType.SetImageDrawable(GetDrawable(Resource.Drawable.antu_computers));
                    playCourse.Visibility = ViewStates.Visible;
                    startDate.Text = GetString(Resource.String.LearningCourses_Attempt_Started);

                    endDate.Visibility = ViewStates.Gone;
                    endDateValue.Visibility = ViewStates.Gone;
                }

                else if (dataItem.EventType.ToLower().Equals("scheduled"))
                {
                    eventType.SetImageDrawable(GetDrawable(Resource.Drawable.antu_format_indent_less));
                    playCourse.Visibility = ViewStates.Gone;
                    startDate.Text = GetString(Resource.String.LearningCourses_Class_Date);

                    endDate.Visibility = ViewStates.Visible;
                    endDateValue.Visibility = ViewStates.Visible;
                }

                else
                {
                    eventType.SetImageDrawable(GetDrawable(Resource.Drawable.antu_help_contents));
                }
            }

            else if (courseCategory.ToLower().Equals("ilearning"))
            {
                eventType.SetImageDrawable(GetDrawable(Resource.Drawable.antu_computers));
                playCourse.Visibility = ViewStates.Visible;
                startDate.Text = GetString(Resource.String.LearningCourses_Attempt_Started);

                endDate.Visibility = ViewStates.Gone;
                endDateValue.Visibility = ViewStates.Gone;
            }

            else if (courseCategory.ToLower().Equals("scheduled"))
            {
                eventType.SetImageDrawable(GetDrawable(Resource.Drawable.antu_format_indent_less));
                playCourse.Visibility = ViewStates.Gone;
                startDate.Text = GetString(Resource.String.LearningCourses_Class_Date);

                endDate.Visibility = ViewStates.Visible;
                endDateValue.Visibility = ViewStates.Visible;
            }

            // Text fields take the Arabic or English variant according to
            // MelvovanApp.IsArabicLocale. Dates use the Hijri string when the cached user prefers
            // the Hijri calendar, and otherwise the Gregorian date formatted as day/month/year.
            className.Text = MelvovanApp.IsArabicLocale ? dataItem.ClassNameAR : dataItem.ClassNameEN;
            courseName.Text = MelvovanApp.IsArabicLocale ? dataItem.CourseNameAR : dataItem.CourseNameEN;
            startDateValue.Text = CachedDataObjects.User.IsHijriCalendar ? dataItem.ClassStartDateHijri :
                CommonOperations.GetDateString(dataItem.ClassStartDate, "dd/MM/yyyy");
            endDateValue.Text = CachedDataObjects.User.IsHijriCalendar ? dataItem.ClassEndDateHijri :
                CommonOperations.GetDateString(dataItem.ClassEndDate, "dd/MM/yyyy");
            courseLocation.Text = MelvovanApp.IsArabicLocale ? dataItem.CityNameAR : dataItem.CityNameEN;

            string centerName = MelvovanApp.IsArabicLocale ? dataItem.TrainingCenterNameAR : dataItem.TrainingCenterNameEN;
            string durationUnit = MelvovanApp.IsArabicLocale ? dataItem.DurationUnitAR : dataItem.DurationUnitEN;

            // Appends the training center after the city using the locale's comma. For example,
            // "City" and "Center" give "City, Center"; with a blank city the text starts with the
            // comma.
            if (!string.IsNullOrWhiteSpace(centerName))
            {
                courseLocation.Text = courseLocation.Text + (MelvovanApp.IsArabicLocale ? "، " + centerName : ", " + centerName);
            }

            // Duration is shown only when a unit exists; for example, Duration 3 with unit "days"
            // gives "3 days".
            if (!string.IsNullOrWhiteSpace(durationUnit))
            {
                duration.Text = string.Format("{0} {1}", dataItem.Duration, durationUnit);
                duration.Visibility = ViewStates.Visible;
            }

            else
            {
                duration.Visibility = ViewStates.Gone;
            }

            // The location text and its icon hide together when both city and center are blank.
            courseLocation.Visibility = !string.IsNullOrWhiteSpace(courseLocation.Text) ? ViewStates.Visible : ViewStates.Gone;
            courseLocationIcon.Visibility = courseLocation.Visibility;

            // Handlers are removed before being added because view holders are reused. Without
            // this, a recycled row would gain one more subscription per bind and run the action
            // several times per tap.
            courseDetails.Click -= UiLearningCourseDetails_Click;
            playCourse.Click -= UiLearningCoursePlay_Click;

            courseDetails.Click += UiLearningCourseDetails_Click;
            playCourse.Click += UiLearningCoursePlay_Click;

            // The play button's tag carries the localized course name shown in this row, which the
            // play click reads back.
            playCourse.Tag = courseName.Text;
        }

        void UiLearningCourseDetails_Click(object sender, EventArgs e)
        {
        }

        void UiLearningCoursePlay_Click(object sender, EventArgs e)
        {
            Intent learningCoursePlayActivity = new Intent(this, typeof(LearningCoursePlayActivity));
            // Reads the course name from the tapped button's tag set during binding, so it matches
            // the row that was tapped even after recycling.
            learningCoursePlayActivity.PutExtra("courseName", ((View)sender).Tag.ToString());
            StartActivity(learningCoursePlayActivity);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The toolbar's home (up) button closes this page.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
