/*
 * Hosts the employee learning screen as four ViewPager tabs: dashboard, announcements, calendar
 * and catalog. URL strings that the launching Intent carries are copied into fragment argument
 * bundles. The dashboard gets six course URLs, announcements gets one, and calendar and catalog
 * get empty bundles. Tab icons are listed in the same order the fragments are added, and the tab
 * states are refreshed once at setup and again on every page change. As the fragment manager
 * attaches fragments, OnAttachFragment stores references to three of the four fragment types.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Melvovan.AndroidClient.Fragments;
using Toolbar = Android.Support.V7.Widget.Toolbar;
using Melvovan.AndroidClient.Helpers;
using System.Collections.Generic;
using Android.Graphics.Drawables;
using Melvovan.Models.Common;
using System.Net.Http;
using Melvovan.AndroidClient.Data;
using Melvovan.Shared;
using Newtonsoft.Json;
using System;
using Android.Webkit;

namespace Melvovan.AndroidClient.Activities
{
    [Activity(Theme = "@style/Theme.Melvovan", ScreenOrientation = ScreenOrientation.Portrait)]
    public class LearningActivity : BaseActivity
    {
        AppBarLayout uiEmployeeLearningAppBar;
        Toolbar uiEmployeeLearningToolbar;
        TabLayout uiEmployeeLearningTabLayout;
        ViewPager uiEmployeeLearningViewPager;
        /// <summary>
        /// These three fields are set only in OnAttachFragment, so they stay null until the
        /// matching fragment is attached.
        /// </summary>
        EmployeeLearningDashboardFragement employeeLearningDashboard;
        EmployeeLearningCalendarFragment employeeLearningCalendar;
        EmployeeLearningCatalogFragment employeeLearningCatalog;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.Learning);
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            PrepareLayout();
        }

        /// <summary>
        /// Back closes the activity directly and does not call the base handler.
        /// </summary>
        public override void OnBackPressed()
        {
            Finish();
        }

        /// <summary>
        /// Views are bound before SetTabs, which needs the pager and the tab layout.
        /// </summary>
        private void PrepareLayout()
        {
            uiEmployeeLearningAppBar = FindViewById<AppBarLayout>(Resource.Id.uiEmployeeLearningAppBar);
            uiEmployeeLearningToolbar = FindViewById<Toolbar>(Resource.Id.uiEmployeeLearningToolbar);
            uiEmployeeLearningTabLayout = FindViewById<TabLayout>(Resource.Id.uiEmployeeLearningTabLayout);
            uiEmployeeLearningViewPager = FindViewById<ViewPager>(Resource.Id.uiEmployeeLearningViewPager);
            
            SetTabs();
        }

        private void SetTabs()
        {
            var adapter = new TabAdapter(SupportFragmentManager);
            Bundle mBundle = new Bundle();

            // Each bundle key matches its Intent extra key, so values pass through unchanged; a
            // missing extra is stored as null.
            mBundle.PutString("employeeiLearningCoursesDashboardUrl", Intent.GetStringExtra("employeeiLearningCoursesDashboardUrl"));
            mBundle.PutString("employeeScheduledCoursesDashboardUrl", Intent.GetStringExtra("employeeScheduledCoursesDashboardUrl"));
            mBundle.PutString("employeeHistoryCoursesDashboardUrl", Intent.GetStringExtra("employeeHistoryCoursesDashboardUrl"));

            mBundle.PutString("employeeiLearningCoursesUrl", Intent.GetStringExtra("employeeiLearningCoursesUrl"));
            mBundle.PutString("employeeScheduledCoursesUrl", Intent.GetStringExtra("employeeScheduledCoursesUrl"));
            mBundle.PutString("employeeHistoryCoursesUrl", Intent.GetStringExtra("employeeHistoryCoursesUrl"));
            
            // The order of AddFragment calls sets the tab order: dashboard at index 0,
            // announcements 1, calendar 2, catalog 3.
            adapter.AddFragment(typeof(EmployeeLearningDashboardFragement), this.GetString(Resource.String.dashboard), mBundle);

            Bundle mBundleAnnouncement = new Bundle();
            // The announcements fragment gets only its own URL and none of the six dashboard URLs.
            mBundleAnnouncement.PutString("employeeLearningAnnouncementsUrl", Intent.GetStringExtra("employeeLearningAnnouncementsUrl"));

            adapter.AddFragment(typeof(EmployeeLearningAnnouncementsFragement), this.GetString(Resource.String.announcements), mBundleAnnouncement);
            
            Bundle mBundle2 = new Bundle();
            // Calendar and catalog receive empty bundles rather than null.
            adapter.AddFragment(typeof(EmployeeLearningCalendarFragment), this.GetString(Resource.String.calendar), mBundle2);

            Bundle mBundle3 = new Bundle();
            adapter.AddFragment(typeof(EmployeeLearningCatalogFragment), this.GetString(Resource.String.catalog), mBundle3);

            

            uiEmployeeLearningViewPager.Adapter = adapter;
            // SetupWithViewPager builds the tabs from the adapter, so the adapter must already be
            // assigned, and the tabs must exist before CreateCustomTabStrips runs.
            uiEmployeeLearningTabLayout.SetupWithViewPager(uiEmployeeLearningViewPager);
            

            // The icons follow the same order as the fragments above: dashboard, announcements,
            // calendar, catalog.
            List<Drawable> drawables = new List<Drawable>();
            drawables.Add(GetDrawable(Resource.Drawable.dashboard_tab_icon));
            drawables.Add(GetDrawable(Resource.Drawable.announcements_tab_icon));
            drawables.Add(GetDrawable(Resource.Drawable.calendar_tab_icon));
            drawables.Add(GetDrawable(Resource.Drawable.catalog_tab_icon));
            CreateCustomTabStrips(uiEmployeeLearningTabLayout, drawables);
            // The handler covers later page changes, and the direct call below applies the state
            // for the initially selected page.
            uiEmployeeLearningViewPager.PageSelected += UiEmployeeLearningViewPager_PageSelected;
            ReflectTabsStates(uiEmployeeLearningTabLayout);
        }
        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
        /// <summary>
        /// Fragments are matched by type; an announcements fragment fits none of the branches and
        /// is not stored.
        /// </summary>
        public override void OnAttachFragment(Android.Support.V4.App.Fragment fragment)
        {
            base.OnAttachFragment(fragment);

            if (fragment is EmployeeLearningDashboardFragement)
                employeeLearningDashboard = (EmployeeLearningDashboardFragement)fragment;
            else if (fragment is EmployeeLearningCalendarFragment)
                employeeLearningCalendar = (EmployeeLearningCalendarFragment)fragment;
            else if (fragment is EmployeeLearningCatalogFragment)
                employeeLearningCatalog = (EmployeeLearningCatalogFragment)fragment;
        }
        /// <summary>
        /// The page index in e is not used; ReflectTabsStates works from the tab layout itself.
        /// </summary>
        private void UiEmployeeLearningViewPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            ReflectTabsStates(uiEmployeeLearningTabLayout);
        }

    }
}
