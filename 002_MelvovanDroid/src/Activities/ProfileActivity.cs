/*
 * Shows one employee's profile on a portrait screen, with a collapsing app bar header and a tabbed
 * pager, all driven by intent extras. OnCreate only inflates the layout. OnPostCreate then binds
 * views and builds the tabs, picks the starting tab and fills the header, in that order, because
 * each later step uses fields or the adapter set by PrepareLayout. When the subordinates fragment
 * attaches, the activity listens for its loaded event and writes the subordinate count onto the
 * last tab's badge.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using System;
using Android.Support.V7.Widget;
using Android.Widget;
using FFImageLoading.Views;
using Android.Support.V7.App;
using Melvovan.Droid.Helpers;
using Android.Content.PM;
using Melvovan.Shared.ResponseModels;
using Melvovan.Shared.RequestModels;
using Android.Support.V4.View;
using System.Linq;
using Melvovan.Droid.Fragments;
using ZXing;
using Android.Support.V4.App;
using Android.Views;
using Android.Content.Res;
using System.Collections.Generic;
using Android.Graphics.Drawables;

namespace Melvovan.Droid.Activities
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.Melvovan")]
    public class ProfileActivity : BaseActivity
    {
        #region Fields    

        private AppBarLayout uiProfileAppBar;
        private CollapsingToolbarLayout uiProfileCollapsingToolbarLayout;
        private RelativeLayout uiProfileToolbarHeader;
        private ImageViewAsync uiProfileToolbarHeaderAvatar;
        private TextView uiProfileToolbarHeaderSubtitle;
        private Android.Support.V7.Widget.Toolbar uiProfileToolbar;
        private TabLayout uiProfileTabLayout;
        /// <summary>
        /// Null until SetTabs creates it. The same instance is then reused for every badge update
        /// in EmployeeSubordinates_EmployeeSubordinatesLoaded.
        /// </summary>
        private LinearLayout.LayoutParams tabCountBadgelayoutParams = null;
        private ViewPager uiProfileViewPager;

        private EmployeePersonalInfoFragment employeePersonalInfo;
        private EmployeeSubordinatesFragement employeeSubordinates;

        /// <summary>
        /// True only when the "differentEmployee" extra is exactly "1"; a missing extra or any
        /// other value leaves it false. It only chooses the subordinates tab title.
        /// </summary>
        bool differentEmployee;

        #endregion

        #region Overriden life-cycle methods
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
       
            SetContentView(Resource.Layout.activity_profile);

        }

        /// <summary>
        /// The order matters: InitializePager needs the adapter that SetTabs assigns, and
        /// ShowEmployeeInfo writes into the header views that PrepareLayout looks up.
        /// </summary>
        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);

            PrepareLayout();
            InitializePager();
            ShowEmployeeInfo();
        }

        /// <summary>
        /// Back always finishes this activity directly instead of using the base behaviour.
        /// </summary>
        public override void OnBackPressed()
        {
            Finish();
        }

      
        #endregion

        #region CustomMethods

        private void PrepareLayout()
        {
            uiProfileAppBar = FindViewById<AppBarLayout>(Resource.Id.uiProfileAppBar);
            uiProfileCollapsingToolbarLayout = FindViewById<CollapsingToolbarLayout>(Resource.Id.uiProfileCollapsingToolbarLayout);
            uiProfileToolbarHeader = FindViewById<RelativeLayout>(Resource.Id.uiProfileToolbarHeader);
            uiProfileToolbarHeaderAvatar = FindViewById<ImageViewAsync>(Resource.Id.uiProfileToolbarHeaderAvatar);
            uiProfileToolbarHeaderSubtitle = FindViewById<TextView>(Resource.Id.uiProfileToolbarHeaderSubtitle);
            uiProfileToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.uiProfileToolbar);
            uiProfileTabLayout = FindViewById<TabLayout>(Resource.Id.uiProfileTabLayout);
            uiProfileViewPager = FindViewById<ViewPager>(Resource.Id.uiProfileViewPager);

            SetToolbar();
            SetTabs();

            // The header starts collapsed; ShowEmployeeInfo expands it once the name, position and
            // avatar are filled in.
            uiProfileAppBar.SetExpanded(false);
        }

        private void SetToolbar()
        {
            Utils.SetupToolbar(uiProfileToolbar, GetDrawable(Resource.Drawable.ic_back_24dp), this);
            uiProfileAppBar.OffsetChanged += UiProfileAppBar_OffsetChanged;
            uiProfileToolbarHeaderAvatar.SetImageDrawable(Graphics.DefaultAvatarLarge);
            // A single-space placeholder title, later replaced by the employee name in
            // ShowEmployeeInfo.
            uiProfileCollapsingToolbarLayout.Title = " ";
            uiProfileToolbarHeaderSubtitle.Text = "";           
        }

        private void SetTabs()
        {

            if (Intent.GetStringExtra("differentEmployee") != null && Intent.GetStringExtra("differentEmployee") == "1")
            {
                differentEmployee = true;
            }
            var tabAdapter = new TabAdapter(SupportFragmentManager);

            // For a vacant manager the personal info tab is skipped. The pager then holds a single
            // tab, and subordinates sits at index 0.
            if (!Intent.GetBooleanExtra ("IsVacantManager", false))
            {
                Bundle personalInfoArguments = new Bundle();
                personalInfoArguments.PutString("employeeProfileUrl", Intent.GetStringExtra("employeeProfileUrl"));
                tabAdapter.AddFragment(typeof(EmployeePersonalInfoFragment), GetString(Resource.String.EmployeePersonalInfo), personalInfoArguments);
            }

            Bundle subordinatesArguments = new Bundle();
            subordinatesArguments.PutString("employeeSubordinates", Intent.GetStringExtra("employeeSubordinates"));
            // The title is SavingsSubordinates when differentEmployee is false, and Subordinates
            // when it is true.
            tabAdapter.AddFragment(typeof(EmployeeSubordinatesFragement), !differentEmployee ? GetString(Resource.String.SavingsSubordinates) : GetString(Resource.String.Subordinates), subordinatesArguments);

            uiProfileViewPager.Adapter = tabAdapter;
            uiProfileTabLayout.SetupWithViewPager(uiProfileViewPager);

            List<Drawable> drawables = new List<Drawable>();
            // Icons are matched to tabs by position: info first, people second.
            drawables.Add(GetDrawable(Resource.Drawable.ic_info_24dp));
            drawables.Add(GetDrawable(Resource.Drawable.ic_people_24dp));

            Utils.CreateCustomTabStrips(uiProfileTabLayout, drawables);
            uiProfileViewPager.PageSelected += UiProfileViewPager_PageSelected;
            Utils.ReflectTabsStates(uiProfileTabLayout);

            // Badge layout: wrap-content size, aligned to the bottom, with a start margin of 10.
            tabCountBadgelayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent)
            {
                Gravity = GravityFlags.Bottom,
                MarginStart = 10
            };

            // remove the tab mode FIXED ...
            if (uiProfileTabLayout.TabCount == 1)
            {
                // With only one tab (the vacant manager case), the tab layout switches to
                // scrollable mode.
                uiProfileTabLayout.TabMode = TabLayout.ModeScrollable;
            }
        }

        private void InitializePager()
        {
            // The "tabIndex" extra arrives as a string. A missing or blank value selects tab 0,
            // "1" selects the second tab, and non-numeric text makes int.Parse throw.
            string openTab = Intent.GetStringExtra("tabIndex");
            int tab = 0;
            if (!string.IsNullOrWhiteSpace(openTab))
            {
                tab = int.Parse(openTab);
            }

            // Assigning the index the pager already shows does not raise PageSelected. In that
            // case the handler is called by hand so the tab states are still refreshed.
            if (uiProfileViewPager.CurrentItem != tab)
            {
                uiProfileViewPager.CurrentItem = tab;
            }
            else
            {
                UiProfileViewPager_PageSelected(uiProfileViewPager, new ViewPager.PageSelectedEventArgs(uiProfileViewPager.CurrentItem));
            }
        }

        private void ShowEmployeeInfo()
        {
            // Guards against the collapsing layout not being found; in that case the header is
            // left as SetToolbar set it.
            if (uiProfileCollapsingToolbarLayout != null)
            {
                // Prevents first Title from flickering
                uiProfileCollapsingToolbarLayout.Title = "";
                uiProfileToolbarHeaderSubtitle.Text = "";

                uiProfileToolbarHeaderAvatar.SetImageDrawable(Graphics.DefaultAvatarLarge);
                uiProfileCollapsingToolbarLayout.Title = Intent.GetStringExtra("employeeName");
                uiProfileToolbarHeaderSubtitle.Text = Intent.GetStringExtra("employeePosition");

                if (Intent.GetBooleanExtra ("IsVacantManager", false))
                {
                    // A vacant manager gets a tinted placeholder icon instead of a photo.
                    // Otherwise the avatar is loaded only when a non-blank URL is given, and the
                    // default avatar set just above stays in place.
                    uiProfileToolbarHeaderAvatar.SetImageDrawable(Graphics.SetDrawableTint(GetDrawable(Resource.Drawable.ic_no_manager_24dp), TintOption.PrimaryTextColorAlpha));
                }
                else
                {
                    string employeeAvatarUrl = Intent.GetStringExtra("employeeAvatarUrl");
                    if (!string.IsNullOrWhiteSpace(employeeAvatarUrl))
                    {
                        Graphics.LoadAvatar(employeeAvatarUrl, uiProfileToolbarHeaderAvatar, AvatarSizeConstants.Large, false);
                    }
                }

                // Expands the header that PrepareLayout collapsed, now that it has content.
                uiProfileAppBar.SetExpanded(true);
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            int id = item.ItemId;

            // Handles the toolbar home button, whose back icon SetToolbar installs, by closing the
            // activity.
            if (id == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }


        /// <summary>
        /// Runs for each fragment the support manager attaches, including fragments restored after
        /// recreation. It keeps references to both fragments and subscribes to the subordinates
        /// fragment's loaded event.
        /// </summary>
        public override void OnAttachFragment(Android.Support.V4.App.Fragment fragment)
        {
            base.OnAttachFragment(fragment);

            if (fragment is EmployeePersonalInfoFragment)
            {
                employeePersonalInfo = (EmployeePersonalInfoFragment)fragment;
            }
            else if(fragment is EmployeeSubordinatesFragement)
            {
                employeeSubordinates = (EmployeeSubordinatesFragement)fragment;
                employeeSubordinates.EmployeeSubordinatesLoaded += EmployeeSubordinates_EmployeeSubordinatesLoaded;
            }
           
        }

        #endregion




        #region Event handlers
        private void UiProfileViewPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            // Re-applies tab visual states after every page change. InitializePager also calls it
            // directly when no change event fires.
            Utils.ReflectTabsStates(uiProfileTabLayout);
        }

        private void UiProfileAppBar_OffsetChanged(object sender, AppBarLayout.OffsetChangedEventArgs e)
        {
            // Fades the header as the bar collapses. For example, with a TotalScrollRange of 300,
            // an offset of 0 gives alpha 1, -150 gives 0.5, and -300 gives 0.
            uiProfileToolbarHeader.Alpha = 1 - (float)Math.Abs(e.VerticalOffset) / uiProfileAppBar.TotalScrollRange;

            if (e.VerticalOffset == 0)
            {
                uiProfileToolbarHeader.Visibility = ViewStates.Visible;
            }
            else if (Math.Abs(e.VerticalOffset) >= uiProfileAppBar.TotalScrollRange)
            {
                uiProfileToolbarHeader.Visibility = ViewStates.Invisible;
            }
            else
            {
                uiProfileToolbarHeader.Visibility = ViewStates.Visible;
            }
        }
        #endregion
        private void EmployeeSubordinates_EmployeeSubordinatesLoaded(object sender, EventArgs e)
        {
            // A count of zero produces an empty badge string, while a count of 5 produces "5".
            var calendarBadgeString = employeeSubordinates.SubordinatesCount > 0 ? employeeSubordinates.SubordinatesCount.ToString() : "";
            // The subordinates tab is added last in both the one-tab and two-tab layouts, so
            // TabCount - 1 always points at it. Its custom view, created by CreateCustomTabStrips,
            // receives the badge.
            Utils.SetCountBadge((ViewGroup)uiProfileTabLayout.GetTabAt(uiProfileTabLayout.TabCount - 1).CustomView, calendarBadgeString, tabCountBadgelayoutParams);
        }
    }
}
