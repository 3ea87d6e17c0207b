/*
 * Builds a learning dashboard with three collapsible cards for iLearning, scheduled and history
 * courses. Each card holds charts that open a course list. OnViewCreated first reads six URL
 * arguments, then finds the views and wires handlers, then starts LoadData. Swipe-to-refresh
 * reruns LoadData. LoadData toggles the refresh spinner around a load step and then rebuilds the
 * cards from three shared fields. A null field hides its card, while non-null data is drawn by
 * LearningDashboards and makes the card's charts clickable. Those clicks start
 * LearningCoursesActivity with the matching course URL, a category string and, for scheduled
 * courses, a periodType.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

using Android.Widget;
using Newtonsoft.Json;
using System.Drawing;
using Android.Content;
using Android.Views;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Melvovan.AndroidClient.Activities;
using Melvovan.AndroidClient.Helpers;

using Orientation = Android.Widget.Orientation;
using com.frankcalise.widgets;

using MikePhil.Charting.Charts;
using MikePhil.Charting.Animation;
using MikePhil.Charting.Components;
using MikePhil.Charting.Data;
using Color = Android.Graphics.Color;
using AColor = Android.Graphics.Color;
using Android.Animation;
using Android.Support.V7.App;
using Melvovan.Models.LearningManagement;

namespace Melvovan.AndroidClient.Fragments
{
    public class EmployeeLearningDashboardFragement : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// The three data fields decide which cards appear: a null field makes
        /// ShowEmployeeLearningDashboard hide the matching card, and any non-null value shows it,
        /// even an empty list.
        /// </summary>
        private List<ILearningCoursesDashbaordEntry> employeeiLearningCourses;
        private ScheduledCoursesDashbaordEntry employeeScheduledCourses;
        private List<HistoryCoursesDashboardEntry> employeeHistoryCourses;

        /// <summary>
        /// Filled by ReadArguments from Bundle strings; a missing key yields null there, which
        /// replaces these empty initial values.
        /// </summary>
        private string employeeiLearningCoursesDashboardUrl = "";
        private string employeeScheduledCoursesDashboardUrl = "";
        private string employeeHistoryCoursesDashboardUrl = "";
        /// <summary>
        /// These three URLs are forwarded unchanged as the employeeLearningCoursesUrl extra when a
        /// chart is tapped.
        /// </summary>
        private string employeeiLearningCoursesUrl = "";
        private string employeeScheduledCoursesUrl = "";
        private string employeeHistoryCoursesUrl = "";

        private SwipeRefreshLayout uiEmployeeLearningDashboardSwipeRefresh;
        private Android.Support.V7.Widget.CardView uiiLearningCoursesCardLayout;
        private Android.Support.V7.Widget.CardView uiScheduledCoursesCardLayout;
        private Android.Support.V7.Widget.CardView uiHistoryCoursesCardLayout;

        private LinearLayout uiiLearningCoursesBodyLayout;
        private LinearLayout uiScheduledCoursesBodyLayout;
        private LinearLayout uiHistoryCoursesBodyLayout;

        private ImageView uiiLearningCoursesIcon;
        private ImageView uiScheduledCoursesIcon;
        private ImageView uiHistoryCoursesIcon;

        private ImageButton uiiLearningCoursesToggle;
        private ImageButton uiScheduledCoursesToggle;
        private ImageButton uiHistoryCoursesToggle;

        private View uiiLearningCoursesLine;
        private View uiScheduledCoursesLine;
        private View uiHistoryCoursesLine;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.EmployeeLearningDashboardFragement_Layout, container, false);
        }

        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // The order matters: PrepareLayout must find the swipe-refresh view before LoadData
            // posts the spinner to it, and LoadData must run after the layout exists.
            ReadArguments();
            PrepareLayout();
            LoadData();
        }

        private void PrepareLayout()
        {
            uiEmployeeLearningDashboardSwipeRefresh = View.FindViewById<SwipeRefreshLayout>(Resource.Id.uiEmployeeLearningDashboardSwipeRefresh);

            uiiLearningCoursesCardLayout = View.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.uiiLearningCoursesCardLayout);
            uiScheduledCoursesCardLayout = View.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.uiScheduledCoursesCardLayout);
            uiHistoryCoursesCardLayout = View.FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.uiHistoryCoursesCardLayout);

            uiiLearningCoursesBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiiLearningCoursesBodyLayout);
            uiScheduledCoursesBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiScheduledCoursesBodyLayout);
            uiHistoryCoursesBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiHistoryCoursesBodyLayout);

            uiiLearningCoursesIcon = View.FindViewById<ImageView>(Resource.Id.uiiLearningCoursesIcon);
            uiScheduledCoursesIcon = View.FindViewById<ImageView>(Resource.Id.uiScheduledCoursesIcon);
            uiHistoryCoursesIcon = View.FindViewById<ImageView>(Resource.Id.uiHistoryCoursesIcon);

            uiiLearningCoursesToggle = View.FindViewById<ImageButton>(Resource.Id.uiiLearningCoursesToggle);
            uiScheduledCoursesToggle = View.FindViewById<ImageButton>(Resource.Id.uiScheduledCoursesToggle);
            uiHistoryCoursesToggle = View.FindViewById<ImageButton>(Resource.Id.uiHistoryCoursesToggle);

            uiiLearningCoursesLine = View.FindViewById<View>(Resource.Id.uiiLearningCoursesLine);
            uiScheduledCoursesLine = View.FindViewById<View>(Resource.Id.uiScheduledCoursesLine);
            uiHistoryCoursesLine = View.FindViewById<View>(Resource.Id.uiHistoryCoursesLine);

            uiEmployeeLearningDashboardSwipeRefresh.Refresh += UiEmployeeLearningDashboardSwipeRefresh_Refresh;
            // The refresh handler is attached here, once per view creation, so each pull triggers
            // exactly one LoadData.
            uiEmployeeLearningDashboardSwipeRefresh.SetColorSchemeResources(Resource.Color.primaryColor);

            uiiLearningCoursesToggle.Click += UiiLearningCoursesToggle_Click;
            uiScheduledCoursesToggle.Click += UiScheduledCoursesToggle_Click;
            uiHistoryCoursesToggle.Click += UiHistoryCoursesToggle_Click;
        }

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
        /// Errors are reported through MelvovanApp.HandleException instead of being thrown. The
        /// finally block always clears the spinner, even after a failure.
        /// </summary>
        public async Task LoadData()
        {
            try
            {
                // Spinner changes are posted to the view's message queue rather than set directly.
                uiEmployeeLearningDashboardSwipeRefresh.Post(new CustomRunnable(ShowLoadingProgress));

                await LoadEmployeeLearningDashboard();

                // Runs only if the load step completed without throwing; after a failure the cards
                // keep whatever state the previous run left.
                ShowEmployeeLearningDashboard();
            }
            catch (Exception e)
            {
                MelvovanApp.HandleException(e, this.Context);
            }
            finally
            {
                uiEmployeeLearningDashboardSwipeRefresh.Post(new CustomRunnable(HideLoadingProgress));
            }
        }

        private void ShowLoadingProgress()
        {
            uiEmployeeLearningDashboardSwipeRefresh.Refreshing = true;
        }
        private void HideLoadingProgress()
        {
            uiEmployeeLearningDashboardSwipeRefresh.Refreshing = false;
        }

        private async Task LoadEmployeeLearningDashboard()
        {
        }

        /// <summary>
        /// Looks the charts up inside their cards on every call, so it always works on the current
        /// view tree. Handlers are removed before any are added, which keeps repeated refreshes
        /// from stacking duplicate click handlers on the same chart.
        /// </summary>
        private void ShowEmployeeLearningDashboard()
        {
            HorizontalBarChart iLearningCoursesChart = uiiLearningCoursesCardLayout.FindViewById<HorizontalBarChart>(Resource.Id.uiiLearningCoursesChart);
            FitChart uiLaterCoursesChart = uiScheduledCoursesCardLayout.FindViewById<FitChart>(Resource.Id.uiLaterCoursesChart);
            FitChart uiThisMonthCoursesChart = uiScheduledCoursesCardLayout.FindViewById<FitChart>(Resource.Id.uiThisMonthCoursesChart);
            FitChart uiThisWeekCoursesChart = uiScheduledCoursesCardLayout.FindViewById<FitChart>(Resource.Id.uiThisWeekCoursesChart);
            HorizontalBarChart historyCoursesChart = uiHistoryCoursesCardLayout.FindViewById<HorizontalBarChart>(Resource.Id.uiHistoryCoursesChart);

            iLearningCoursesChart.Click -= UiiLearningCoursesChart_Click;
            uiThisWeekCoursesChart.Click -= UiThisWeekCoursesChart_Click;
            uiThisMonthCoursesChart.Click -= UiThisMonthCoursesChart_Click;
            uiLaterCoursesChart.Click -= UiLaterCoursesChart_Click;
            historyCoursesChart.Click -= UiHistoryCoursesChart_Click;

            // Each card is handled the same way: show it, let LearningDashboards draw the data
            // into the card, then make its charts clickable. A card with null data is set to Gone,
            // so it takes no space and its charts stay unclickable.
            if (employeeiLearningCourses != null)
            {
                uiiLearningCoursesCardLayout.Visibility = ViewStates.Visible;

                LearningDashboards.CreateILearningCoursesDashboard(employeeiLearningCourses, uiiLearningCoursesCardLayout);

                iLearningCoursesChart.Click += UiiLearningCoursesChart_Click;
            }
            else
            {
                uiiLearningCoursesCardLayout.Visibility = ViewStates.Gone;
            }

            if (employeeScheduledCourses != null)
            {
                uiScheduledCoursesCardLayout.Visibility = ViewStates.Visible;

                LearningDashboards.CreateScheduledCoursesDashboard(employeeScheduledCourses, uiScheduledCoursesCardLayout);

                // The three scheduled charts share one data object and one card and are wired
                // together, so they are either all clickable or none are.
                uiThisWeekCoursesChart.Click += UiThisWeekCoursesChart_Click;
                uiThisMonthCoursesChart.Click += UiThisMonthCoursesChart_Click;
                uiLaterCoursesChart.Click += UiLaterCoursesChart_Click;
            }
            else
            {
                uiScheduledCoursesCardLayout.Visibility = ViewStates.Gone;
            }

            if (employeeHistoryCourses != null)
            {
                uiHistoryCoursesCardLayout.Visibility = ViewStates.Visible;

                LearningDashboards.CreateHistoryCoursesDashboard(employeeHistoryCourses, uiHistoryCoursesCardLayout);

                historyCoursesChart.Click += UiHistoryCoursesChart_Click;
            }
            else
            {
                uiHistoryCoursesCardLayout.Visibility = ViewStates.Gone;
            }
        }

        private void UiEmployeeLearningDashboardSwipeRefresh_Refresh(object sender, EventArgs e)
        {
            // The returned task is not awaited; LoadData catches its own errors and resets the
            // spinner in its finally block.
            LoadData();
        }

        /// <summary>
        /// Flips the body between Visible and Gone, treating any state other than Visible
        /// (Invisible included) as collapsed. The arrow then shows up while the body is expanded
        /// and down while it is collapsed. The next two handlers do the same for their own cards.
        /// </summary>
        private void UiiLearningCoursesToggle_Click(object sender, EventArgs e)
        {
            uiiLearningCoursesBodyLayout.Visibility = uiiLearningCoursesBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiiLearningCoursesToggle.SetImageDrawable(uiiLearningCoursesBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.keyboard_arrow_up_18px) : Context.GetDrawable(Resource.Drawable.keyboard_arrow_down_18px));
        }

        private void UiScheduledCoursesToggle_Click(object sender, EventArgs e)
        {
            uiScheduledCoursesBodyLayout.Visibility = uiScheduledCoursesBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiScheduledCoursesToggle.SetImageDrawable(uiScheduledCoursesBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.keyboard_arrow_up_18px) : Context.GetDrawable(Resource.Drawable.keyboard_arrow_down_18px));
        }

        private void UiHistoryCoursesToggle_Click(object sender, EventArgs e)
        {
            uiHistoryCoursesBodyLayout.Visibility = uiHistoryCoursesBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiHistoryCoursesToggle.SetImageDrawable(uiHistoryCoursesBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.keyboard_arrow_up_18px) : Context.GetDrawable(Resource.Drawable.keyboard_arrow_down_18px));
        }

        /// <summary>
        /// Every chart handler launches the same activity. Only the URL extra, the courseCategory
        /// string and, for scheduled courses, an int periodType differ.
        /// </summary>
        private void UiiLearningCoursesChart_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Context, typeof(LearningCoursesActivity));

            intent.PutExtra("employeeLearningCoursesUrl", employeeiLearningCoursesUrl);
            intent.PutExtra("courseCategory", "iLearning");

            StartActivity(intent);
        }

        private void UiHistoryCoursesChart_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Context, typeof(LearningCoursesActivity));

            intent.PutExtra("employeeLearningCoursesUrl", employeeHistoryCoursesUrl);
            intent.PutExtra("courseCategory", "History");

            StartActivity(intent);
        }

        private void UiThisWeekCoursesChart_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Context, typeof(LearningCoursesActivity));

            // The week, month and later charts all pass the scheduled URL and category; only
            // periodType (7, 30 or 999) tells them apart.
            intent.PutExtra("employeeLearningCoursesUrl", employeeScheduledCoursesUrl);
            intent.PutExtra("courseCategory", "Scheduled");
            intent.PutExtra("periodType", 7);

            StartActivity(intent);
        }

        private void UiThisMonthCoursesChart_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Context, typeof(LearningCoursesActivity));

            intent.PutExtra("employeeLearningCoursesUrl", employeeScheduledCoursesUrl);
            intent.PutExtra("courseCategory", "Scheduled");
            intent.PutExtra("periodType", 30);

            StartActivity(intent);
        }

        private void UiLaterCoursesChart_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent(Context, typeof(LearningCoursesActivity));

            intent.PutExtra("employeeLearningCoursesUrl", employeeScheduledCoursesUrl);
            intent.PutExtra("courseCategory", "Scheduled");
            intent.PutExtra("periodType", 999);

            StartActivity(intent);
        }
    }
}
