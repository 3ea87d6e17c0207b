/*
 * Shows three collapsible cards of an employee's courses (iLearning, scheduled and history), each
 * drawn as charts from data fetched at a URL passed in the fragment arguments. OnViewCreated first
 * reads the arguments, then looks up the views and wires the events, then starts LoadData.
 * LoadData shows the swipe spinner, awaits the three dashboard fetches one after another, and
 * renders each card, hiding any card whose data is null. Pulling to refresh runs the same LoadData
 * again. Tapping a chart opens LearningCoursesActivity with that card's course-list URL, a
 * category string and, for the scheduled charts, a period value.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Views;

using Melvovan.Shared.Models;
using Melvovan.Shared.Services;
using Melvovan.Droid.Helpers;
using Newtonsoft.Json;
using Android.Support.V4.App;
using Android.Support.V7.Widget;

namespace Melvovan.Droid.Fragments
{
    /// <summary>
    /// Fragment holding the URLs, the fetched dashboard data and the view references shared by the
    /// load, render and click handlers below.
    /// </summary>
    public class EmployeeLearningDashboardFragement : Android.Support.V4.App.Fragment
    {
        //*************************************
        // Private Members
        //*************************************

        private string employeeiLearningCoursesDashboardUrl = "";
        private string employeeScheduledCoursesDashboardUrl = "";
        private string employeeHistoryCoursesDashboardUrl = "";

        /// <summary>
        /// Course-list URLs are not fetched here; the chart click handlers pass them on to
        /// LearningCoursesActivity as "employeeLearningCoursesUrl".
        /// </summary>
        private string employeeiLearningCoursesUrl = "";
        private string employeeScheduledCoursesUrl = "";
        private string employeeHistoryCoursesUrl = "";

        /// <summary>
        /// Data from the last successful fetch; a null value hides the matching card. A field stays
        /// null when its dashboard URL is blank, because the fetch is skipped and the field is
        /// never reset.
        /// </summary>
        private List<ILearningCoursesDashbaordEntry> employeeiLearningCourses = null;
        /// <summary>
        /// Scheduled data is a single object rather than a list; one dashboard call builds the
        /// three FitCharts of the scheduled card from it.
        /// </summary>
        private ScheduledCoursesDashbaordEntry employeeScheduledCourses = null;
        private List<HistoryCoursesDashboardEntry> employeeHistoryCourses = null;

        //Layout Controls
        private SwipeRefreshLayout uiEmployeeLearningDashboardSwipeRefresh = null;
        /// <summary>
        /// Cards are switched between Visible and Gone in ShowEmployeeLearningDashboard, depending
        /// on whether their data was loaded.
        /// </summary>
        private CardView uiiLearningCoursesCardLayout = null;
        private CardView uiScheduledCoursesCardLayout = null;
        private CardView uiHistoryCoursesCardLayout = null;
        /// <summary>
        /// Body layouts are collapsed and expanded by the three toggle buttons, independently of
        /// the card visibility.
        /// </summary>
        private LinearLayout uiiLearningCoursesBodyLayout = null;
        private LinearLayout uiScheduledCoursesBodyLayout = null;
        private LinearLayout uiHistoryCoursesBodyLayout = null;
        private ImageViewAsync uiiLearningCoursesIcon = null;
        private ImageViewAsync uiScheduledCoursesIcon = null;
        private ImageViewAsync uiHistoryCoursesIcon = null;
        /// <summary>
        /// Toggle buttons switch their icon between chevron_up (body shown) and chevron_down (body
        /// hidden).
        /// </summary>
        private ImageButton uiiLearningCoursesToggle = null;
        private ImageButton uiScheduledCoursesToggle = null;
        private ImageButton uiHistoryCoursesToggle = null;
        private View uiiLearningCoursesLine = null;
        private View uiScheduledCoursesLine = null;
        private View uiHistoryCoursesLine = null;

        //*************************************
        // Public Methods
        //*************************************
        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // Passes false for attaching, so the inflated view is returned and the fragment
            // framework adds it to the container.
            return ClientTheme.InflateThemedContent(inflater, Resource.Layout.employee_learning_dashboard, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            // Order matters: the URLs must be read before LoadData uses them, and PrepareLayout
            // must set the swipe layout field before LoadData posts to it. View only becomes
            // available once OnCreateView has returned, which is why the lookups happen here.
            base.OnViewCreated(view, savedInstanceState);

            //Read Arguments
            ReadArguments();

            //Prepare the layout
            PrepareLayout();

            //Load Data
            LoadData();
        }

        //*************************************
        // Private Methods
        //*************************************
        private void PrepareLayout()
        {
            //Get the layout controls
            uiEmployeeLearningDashboardSwipeRefresh = View.FindViewById<SwipeRefreshLayout>(Resource.Id.uiEmployeeLearningDashboardSwipeRefresh);

            uiiLearningCoursesCardLayout = View.FindViewById<CardView>(Resource.Id.uiiLearningCoursesCardLayout);
            uiScheduledCoursesCardLayout = View.FindViewById<CardView>(Resource.Id.uiScheduledCoursesCardLayout);
            uiHistoryCoursesCardLayout = View.FindViewById<CardView>(Resource.Id.uiHistoryCoursesCardLayout);

            uiiLearningCoursesBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiiLearningCoursesBodyLayout);
            uiScheduledCoursesBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiScheduledCoursesBodyLayout);
            uiHistoryCoursesBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiHistoryCoursesBodyLayout);

            uiiLearningCoursesIcon = View.FindViewById<ImageViewAsync>(Resource.Id.uiiLearningCoursesIcon);
            uiScheduledCoursesIcon = View.FindViewById<ImageViewAsync>(Resource.Id.uiScheduledCoursesIcon);
            uiHistoryCoursesIcon = View.FindViewById<ImageViewAsync>(Resource.Id.uiHistoryCoursesIcon);

            uiiLearningCoursesToggle = View.FindViewById<ImageButton>(Resource.Id.uiiLearningCoursesToggle);
            uiScheduledCoursesToggle = View.FindViewById<ImageButton>(Resource.Id.uiScheduledCoursesToggle);
            uiHistoryCoursesToggle = View.FindViewById<ImageButton>(Resource.Id.uiHistoryCoursesToggle);

            uiiLearningCoursesLine = View.FindViewById<View>(Resource.Id.uiiLearningCoursesLine);
            uiScheduledCoursesLine = View.FindViewById<View>(Resource.Id.uiScheduledCoursesLine);
            uiHistoryCoursesLine = View.FindViewById<View>(Resource.Id.uiHistoryCoursesLine);

            //Events Wiring
            uiEmployeeLearningDashboardSwipeRefresh.Refresh += UiEmployeeLearningDashboardSwipeRefresh_Refresh;
            uiiLearningCoursesToggle.Click += UiiLearningCoursesToggle_Click;
            uiScheduledCoursesToggle.Click += UiScheduledCoursesToggle_Click;
            uiHistoryCoursesToggle.Click += UiHistoryCoursesToggle_Click;
        }

        /// <summary>
        /// Missing keys give null, and IsNullOrWhiteSpace treats null as blank, so that dashboard
        /// is simply not fetched. The Arguments bundle itself must have been set by whoever created
        /// the fragment.
        /// </summary>
        private void ReadArguments()
        {
            employeeiLearningCoursesDashboardUrl = Arguments.GetString("employeeiLearningCoursesDashboardUrl");
            employeeScheduledCoursesDashboardUrl = Arguments.GetString("employeeScheduledCoursesDashboardUrl");
            employeeHistoryCoursesDashboardUrl = Arguments.GetString("employeeHistoryCoursesDashboardUrl");
            employeeiLearningCoursesUrl = Arguments.GetString("employeeiLearningCoursesUrl");
            employeeScheduledCoursesUrl = Arguments.GetString("employeeScheduledCoursesUrl");
            employeeHistoryCoursesUrl = Arguments.GetString("employeeHistoryCoursesUrl");
        }

        /// <summary>
        /// Callers start this without awaiting it, so every error is caught here and shown as a
        /// dialog instead of escaping. The spinner changes go through Post, so they run on the
        /// view's message queue. The finally block hides the spinner even when a fetch throws.
        /// </summary>
        public async Task LoadData()
        {
            try
            {
                //Update the UI
                uiEmployeeLearningDashboardSwipeRefresh.Post(new CustomRunnable(ShowLoadingProgress));

                //Load the request data
                await LoadEmployeeLearningDashboard();

                //Update the UI
                ShowEmployeeLearningDashboard();
            }
            catch (Exception ex)
            {
                //Handle the exception
                MelvovanApp.HandleException(ex, this.Context, AlertDisplayMode.Dialog, null);
            }
            finally
            {
                //Update the UI
                uiEmployeeLearningDashboardSwipeRefresh.Post(new CustomRunnable(HideLoadingProgress));
            }
        }

        /// <summary>
        /// Runs through Post from LoadData; Refreshing = true shows the SwipeRefreshLayout spinner
        /// even when no pull gesture started the load.
        /// </summary>
        private void ShowLoadingProgress()
        {
            //Progress Spinners
            uiEmployeeLearningDashboardSwipeRefresh.Refreshing = true;
        }

        private void HideLoadingProgress()
        {
            //Progress Spinners
            uiEmployeeLearningDashboardSwipeRefresh.Refreshing = false;
        }

        /// <summary>
        /// Fetches run one at a time in a fixed order. If one throws, the later ones are skipped
        /// and LoadData goes straight to its catch, so the cards are not re-rendered and keep what
        /// they showed before.
        /// </summary>
        private async Task LoadEmployeeLearningDashboard()
        {
            //Read the iLearning Courses Dashboard
            if (!string.IsNullOrWhiteSpace(employeeiLearningCoursesDashboardUrl))
            {
                employeeiLearningCourses = await EmployeeLearningDataService.GetEmployeeiLearningeCoursesDashboardAsync(employeeiLearningCoursesDashboardUrl);
            }

            //Read the Scheduled Courses Dashboard
            if (!string.IsNullOrWhiteSpace(employeeScheduledCoursesDashboardUrl))
            {
                employeeScheduledCourses = await EmployeeLearningDataService.GetEmployeeScheduledCoursesDashboardAsync(employeeScheduledCoursesDashboardUrl);
            }

            //Read the History Courses Dashboard
            if (!string.IsNullOrWhiteSpace(employeeHistoryCoursesDashboardUrl))
            {
                employeeHistoryCourses = await EmployeeLearningDataService.GetEmployeeHistoryCoursesDashboardAsync(employeeHistoryCoursesDashboardUrl);
            }
        }

        /// <summary>
        /// Renders each card from its field. The charts are looked up inside their own card layout,
        /// so the same IDs resolve within that card only.
        /// </summary>
        private void ShowEmployeeLearningDashboard()
        {
            //Get the chart controls
            MikePhil.Charting.Charts.HorizontalBarChart uiiLearningCoursesChart = uiiLearningCoursesCardLayout.FindViewById<MikePhil.Charting.Charts.HorizontalBarChart>(Resource.Id.uiiLearningCoursesChart);
            // The scheduled card contains three FitCharts (this week, this month, later), and each
            // gets its own click handler further down.
            com.frankcalise.widgets.FitChart uiThisWeekScheduledCoursesChart = uiScheduledCoursesCardLayout.FindViewById<com.frankcalise.widgets.FitChart>(Resource.Id.uiThisWeekScheduledCoursesChart);
            com.frankcalise.widgets.FitChart uiThisMonthScheduledCoursesChart = uiScheduledCoursesCardLayout.FindViewById<com.frankcalise.widgets.FitChart>(Resource.Id.uiThisMonthScheduledCoursesChart);
            com.frankcalise.widgets.FitChart uiLaterScheduledCoursesChart = uiScheduledCoursesCardLayout.FindViewById<com.frankcalise.widgets.FitChart>(Resource.Id.uiLaterScheduledCoursesChart);
            MikePhil.Charting.Charts.HorizontalBarChart uiHistoryCoursesChart = uiHistoryCoursesCardLayout.FindViewById<MikePhil.Charting.Charts.HorizontalBarChart>(Resource.Id.uiHistoryCoursesChart);

            //Detach the clickiness
            uiiLearningCoursesChart.Click -= UiiLearningCoursesChart_Click;
            // Removing the handlers before re-adding them keeps exactly one handler per chart when
            // a refresh calls this method again. Without it, every refresh would stack another
            // handler and a single tap would start several activities.
            uiThisWeekScheduledCoursesChart.Click -= UiThisWeekCoursesChart_Click;
            uiThisMonthScheduledCoursesChart.Click -= UiThisMonthCoursesChart_Click;
            uiLaterScheduledCoursesChart.Click -= UiLaterCoursesChart_Click;
            uiHistoryCoursesChart.Click -= UiHistoryCoursesChart_Click;

            //iLearning Dashboard
            if (employeeiLearningCourses != null)
            {
                //Show the card
                uiiLearningCoursesCardLayout.Visibility = ViewStates.Visible;

                //Create the dashboard
                Helpers.LearningDashboards.CreateILearningCoursesDashboard(employeeiLearningCourses, uiiLearningCoursesCardLayout);

                //Wanna Click
                uiiLearningCoursesChart.Click += UiiLearningCoursesChart_Click;
            }
            else
            {
                // Gone also removes the card's space from the layout. Because the handler was
                // detached above and not re-added, a hidden card's chart stays unclickable.
                uiiLearningCoursesCardLayout.Visibility = ViewStates.Gone;
            }

            //Scheduled Courses Dashboard
            if (employeeScheduledCourses != null)
            {
                //Show the card
                uiScheduledCoursesCardLayout.Visibility = ViewStates.Visible;

                //Create the dashboard
                Helpers.LearningDashboards.CreateScheduledCoursesDashboard(employeeScheduledCourses, uiScheduledCoursesCardLayout);

                //Wanna Click
                uiThisWeekScheduledCoursesChart.Click += UiThisWeekCoursesChart_Click;
                // All three scheduled charts depend on the one scheduled object, so they are wired
                // together or not at all.
                uiThisMonthScheduledCoursesChart.Click += UiThisMonthCoursesChart_Click;
                uiLaterScheduledCoursesChart.Click += UiLaterCoursesChart_Click;
            }
            else
            {
                uiScheduledCoursesCardLayout.Visibility = ViewStates.Gone;
            }

            //History Courses Dashboard
            if (employeeHistoryCourses != null)
            {
                //Show the card
                uiHistoryCoursesCardLayout.Visibility = ViewStates.Visible;

                //Create the dashboard
                Helpers.LearningDashboards.CreateHistoryCoursesDashboard(employeeHistoryCourses, uiHistoryCoursesCardLayout);

                //Wanna Click
                uiHistoryCoursesChart.Click += UiHistoryCoursesChart_Click;
            }
            else
            {
                uiHistoryCoursesCardLayout.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// The task from LoadData is discarded here, which is acceptable only because LoadData
        /// catches its own exceptions and always clears the spinner.
        /// </summary>
        private void UiEmployeeLearningDashboardSwipeRefresh_Refresh(object sender, EventArgs e)
        {
            //Load the data
            LoadData();
        }

        /// <summary>
        /// Flips the body between Visible and Gone and then reads the new state to choose the icon.
        /// Example: a Visible body becomes Gone and the button shows chevron_down; a second tap
        /// restores Visible and chevron_up.
        /// </summary>
        private void UiiLearningCoursesToggle_Click(object sender, EventArgs e)
        {
            //Toggle the dashboard
            uiiLearningCoursesBodyLayout.Visibility = (uiiLearningCoursesBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible);

            //Change the toggle icon
            uiiLearningCoursesToggle.SetImageDrawable((uiiLearningCoursesBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.chevron_up) : Context.GetDrawable(Resource.Drawable.chevron_down)));
        }

        private void UiScheduledCoursesToggle_Click(object sender, EventArgs e)
        {
            //Toggle the dashboard
            uiScheduledCoursesBodyLayout.Visibility = (uiScheduledCoursesBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible);

            //Change the toggle icon
            uiScheduledCoursesToggle.SetImageDrawable((uiScheduledCoursesBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.chevron_up) : Context.GetDrawable(Resource.Drawable.chevron_down)));
        }

        private void UiHistoryCoursesToggle_Click(object sender, EventArgs e)
        {
            //Toggle the dashboard
            uiHistoryCoursesBodyLayout.Visibility = (uiHistoryCoursesBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible);

            //Change the toggle icon
            uiHistoryCoursesToggle.SetImageDrawable((uiHistoryCoursesBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.chevron_up) : Context.GetDrawable(Resource.Drawable.chevron_down)));
        }

        /// <summary>
        /// Sends the iLearning course-list URL, not the dashboard URL, along with the category
        /// "iLearning". No period extra is set.
        /// </summary>
        private void UiiLearningCoursesChart_Click(object sender, EventArgs e)
        {
            //Get the target type
            var targetType = typeof(Activities.LearningCoursesActivity);

            //Create the intent
            Android.Content.Intent intent = new Android.Content.Intent(this.Context, targetType);
            intent.PutExtra("employeeLearningCoursesUrl", employeeiLearningCoursesUrl);
            intent.PutExtra("courseCategory", "iLearning");

            //Start new activity
            this.StartActivity(intent);
        }

        /// <summary>
        /// Same as the iLearning handler, but sends the history course-list URL and the category
        /// "History".
        /// </summary>
        private void UiHistoryCoursesChart_Click(object sender, EventArgs e)
        {
            //Get the target type
            var targetType = typeof(Activities.LearningCoursesActivity);

            //Create the intent
            Android.Content.Intent intent = new Android.Content.Intent(this.Context, targetType);
            intent.PutExtra("employeeLearningCoursesUrl", employeeHistoryCoursesUrl);
            intent.PutExtra("courseCategory", "History");

            //Start new activity
            this.StartActivity(intent);
        }

        /// <summary>
        /// All three scheduled handlers send the same URL and category. Only periodType tells the
        /// activity which chart was tapped; this-week sends 7.
        /// </summary>
        private void UiThisWeekCoursesChart_Click(object sender, EventArgs e)
        {
            //Get the target type
            var targetType = typeof(Activities.LearningCoursesActivity);

            //Create the intent
            Android.Content.Intent intent = new Android.Content.Intent(this.Context, targetType);
            intent.PutExtra("employeeLearningCoursesUrl", employeeScheduledCoursesUrl);
            intent.PutExtra("courseCategory", "Scheduled");
            intent.PutExtra("periodType", 7);

            //Start new activity
            this.StartActivity(intent);
        }

        /// <summary>
        /// The this-month chart sends periodType 30 with the same scheduled URL.
        /// </summary>
        private void UiThisMonthCoursesChart_Click(object sender, EventArgs e)
        {
            //Get the target type
            var targetType = typeof(Activities.LearningCoursesActivity);

            //Create the intent
            Android.Content.Intent intent = new Android.Content.Intent(this.Context, targetType);
            intent.PutExtra("employeeLearningCoursesUrl", employeeScheduledCoursesUrl);
            intent.PutExtra("courseCategory", "Scheduled");
            intent.PutExtra("periodType", 30);

            //Start new activity
            this.StartActivity(intent);
        }

        /// <summary>
        /// The later chart sends periodType 999. This is the third of the values the scheduled
        /// charts pass in the "periodType" extra.
        /// </summary>
        private void UiLaterCoursesChart_Click(object sender, EventArgs e)
        {
            //Get the target type
            var targetType = typeof(Activities.LearningCoursesActivity);

            //Create the intent
            Android.Content.Intent intent = new Android.Content.Intent(this.Context, targetType);
            intent.PutExtra("employeeLearningCoursesUrl", employeeScheduledCoursesUrl);
            intent.PutExtra("courseCategory", "Scheduled");
            intent.PutExtra("periodType", 999);

            //Start new activity
            this.StartActivity(intent);
        }
    }
}
