/*
 * Shows performance management as two ViewPager tabs: the employee's own performance and the
 * team's performance. OnCreate inflates the layout, and OnPostCreate binds the views, sets the
 * toolbar title and builds the tabs. The tab icons are listed in the same order the fragments are
 * added. Tab states are refreshed once at setup and again on every page change. As the fragment
 * manager attaches fragments, OnAttachFragment stores references to both fragment types. Back and
 * the toolbar's home item both close the activity.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V7.Widget;
using Melvovan.AndroidClient.Fragments;
using Melvovan.AndroidClient.Helpers;
using System.Collections.Generic;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace Melvovan.AndroidClient.Activities
{
    [Activity(Theme = "@style/Theme.Melvovan", ScreenOrientation = ScreenOrientation.Portrait)]
    public class PerformanceManagementActivity : BaseActivity
    {
        AppBarLayout uiEmployeePerformanceManagementAppBar;
        Toolbar uiEmployeePerformanceManagementToolbar;
        TabLayout uiEmployeePerformanceManagementTabLayout;
        ViewPager uiEmployeePerformanceManagementViewPager;
        MyPerformanceFragment myPerformanceFragment;
        /// <summary>
        /// Both fragment fields are set only in OnAttachFragment and stay null until their fragment
        /// is attached.
        /// </summary>
        MyTeamPerformanceFragment myTeamPerformanceFragment;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.PerformanceManagement);
        }
        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            PrepareLayout();
        }
        /// <summary>
        /// Back finishes the activity and does not call the base handler.
        /// </summary>
        public override void OnBackPressed()
        {
            Finish();
        }
        private void PrepareLayout()
        {
            uiEmployeePerformanceManagementAppBar = FindViewById<AppBarLayout>(Resource.Id.uiEmployeePerformanceManagementAppBar);
            uiEmployeePerformanceManagementToolbar = FindViewById<Toolbar>(Resource.Id.uiEmployeePerformanceManagementToolbar);
            uiEmployeePerformanceManagementTabLayout = FindViewById<TabLayout>(Resource.Id.uiEmployeePerformanceManagementTabLayout);
            uiEmployeePerformanceManagementViewPager = FindViewById<ViewPager>(Resource.Id.uiEmployeePerformanceManagementViewPager);
            // The title comes from a string resource and is set before the tabs are built.
            uiEmployeePerformanceManagementToolbar.Title = GetString(Resource.String.performanceManagement);
            SetTabs();
        }
        private void SetTabs()
        {
            var adapter = new TabAdapter(SupportFragmentManager);
            // A null bundle means these fragments get no arguments; the order of these calls puts
            // my performance at index 0 and my team at index 1.
            adapter.AddFragment(typeof(MyPerformanceFragment), this.GetString(Resource.String.myPerformance), null);
            adapter.AddFragment(typeof(MyTeamPerformanceFragment), this.GetString(Resource.String.myTeamPerformance), null);
            uiEmployeePerformanceManagementViewPager.Adapter = adapter;
            // The adapter must be assigned before SetupWithViewPager, which creates the tabs that
            // CreateCustomTabStrips then works on.
            uiEmployeePerformanceManagementTabLayout.SetupWithViewPager(uiEmployeePerformanceManagementViewPager);
            // The icons follow the fragment order: my performance first, then my team.
            List<Drawable> drawables = new List<Drawable>();
            drawables.Add(GetDrawable(Resource.Drawable.my_performance_tab_iconic));
            drawables.Add(GetDrawable(Resource.Drawable.my_team_performance_tab_iconic));
            CreateCustomTabStrips(uiEmployeePerformanceManagementTabLayout, drawables);
            // The event handler covers later page changes, and the direct call below applies the
            // state for the first page shown.
            uiEmployeePerformanceManagementViewPager.PageSelected += UiEmployeePerformanceManagementViewPager_PageSelected;
            ReflectTabsStates(uiEmployeePerformanceManagementTabLayout);
        }
        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            // Android.Resource.Id.Home is the toolbar's up button; returning true marks the item
            // as handled.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }
            return base.OnOptionsItemSelected(item);
        }
        public override void OnAttachFragment(Android.Support.V4.App.Fragment fragment)
        {
            base.OnAttachFragment(fragment);
            // Fragments are matched by runtime type, so a fragment recreated by the fragment
            // manager is stored here too.
            if (fragment is MyPerformanceFragment)
                myPerformanceFragment = (MyPerformanceFragment)fragment;
            else if (fragment is MyTeamPerformanceFragment)
                myTeamPerformanceFragment = (MyTeamPerformanceFragment)fragment;
        }
        /// <summary>
        /// The selected index in e is ignored; ReflectTabsStates reads the state from the tab
        /// layout.
        /// </summary>
        private void UiEmployeePerformanceManagementViewPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            ReflectTabsStates(uiEmployeePerformanceManagementTabLayout);
        }
    }
}
