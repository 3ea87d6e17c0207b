/*
 * Runs the app's home screen: a collapsing app-bar header, a navigation drawer, a two-page tab
 * pager (dashboard and work items) and a set of floating buttons, filled with the employee profile
 * loaded from cached login links. OnPostCreate sets the order: register for push, find and wire
 * every widget in PrepareLayout, then start the asynchronous LoadData that fills the header and
 * stores one URL per dashboard. The work-items fragment, captured in OnAttachFragment, is the
 * shared state most handlers check. Its multi-selection mode changes what the back button, the
 * home button, the main floating button and the title area do, and ManageMultiSelectionState
 * redraws all of these together. Navigation methods start other activities with URLs as extras.
 * Settings and speech-recognition results come back through OnActivityResult, and chatbot replies
 * are read aloud by SpeechControl.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Speech;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;
using Melvovan.Droid.Data;
using Melvovan.Droid.Fragments;
using Melvovan.Droid.Helpers;
using Melvovan.Shared;
using Melvovan.Shared.Models;
using Melvovan.Shared.Services;
using FFImageLoading;
using FFImageLoading.Views;

namespace Melvovan.Droid.Activities
{
    /// <summary>
    /// Registers the activity under a fixed Java class name and locks it to portrait. The interface
    /// lets ChatBot call back into this screen with sent and received messages.
    /// </summary>
    [Activity(Name = "net.zone.melvovan.HomeActivity", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/Theme.Melvovan")]
    public class HomeActivity : BaseActivity, ChatBot.IConversationListener
    {
        #region Widgets 
        /// <summary>
        /// Widget fields are null until PrepareLayout looks them up. Every Set method and event
        /// handler below assumes that lookup has already run.
        /// </summary>
        DrawerLayout uiDrawerLayout;
        AppBarLayout uiHomeAppBar;
        CollapsingToolbarLayout uiHomeCollapsingToolbarLayout;
        RelativeLayout uiHomeToolbarHeader;
        ImageViewAsync uiHomeToolbarHeaderAvatar;
        /// <summary>
        /// Badge placement next to the header avatar, built once in SetToolbar from the large
        /// avatar size resource.
        /// </summary>
        RelativeLayout.LayoutParams avatarCountBadgeLayoutParams;
        TextView uiHomeToolbarHeaderSubtitle;
        Android.Support.V7.Widget.Toolbar uiHomeToolbar;
        TabLayout uiHomeTabLayout;
        /// <summary>
        /// Placement for the count badge on the work-items tab, built in SetTabs and passed to
        /// Utils.SetCountBadge by ShowCountBadge.
        /// </summary>
        LinearLayout.LayoutParams tabCountBadgelayoutParams;
        ViewPager uiHomeViewPager;
        NavigationView uiHomeNavigationView;
        ImageViewAsync uiHomeNavigationViewHeaderImage;
        ImageViewAsync uiHomeNavigationViewEmployeeAvatar;
        TextView uiHomeNavigationViewEmployeeName;
        FloatingActionButton uiHomeFloatingButton;
        LinearLayout uiHomeChatButtonsWrapper;
        FloatingActionButton uiHomeChatFloatingButton;
        FloatingActionButton uiHomeChatTextFloatingButton;
        FloatingActionButton uiHomeChatVoiceFloatingButton;
        #endregion

        #region Data Members 
        /// <summary>
        /// Profile returned by EmployeeDataService. It stays null if the fetch throws, and
        /// ShowEmployeeDetails then keeps the placeholder header.
        /// </summary>
        Employee employeeDetails;

        /// <summary>
        /// Per-dashboard detail URLs, each taken from the "dashboardInfo" link of one dashboard in
        /// LoadEmployeeDetails and passed as an extra by the matching Show method. They are empty
        /// strings until that load succeeds.
        /// </summary>
        string employeeAccrualBalancesUrl = "";
        string employeePaySlipsUrl = "";
        string employeeAbsenceHistoryUrl = "";
        string employeeTrainingHistoryUrl = "";
        string employeeAppraisalHistoryUrl = "";
        string employeeBasicSalaryHistoryUrl = "";

        /// <summary>
        /// Backing fields for HomeTitle and HomeSubTitle. Always assign through the properties so
        /// the toolbar is redrawn.
        /// </summary>
        string homeTitle = "";
        string homeSubTitle = "";

        /// <summary>
        /// Language captured when Settings opens, compared on return to detect a language change.
        /// </summary>
        string currentLanguage = "";

        /// <summary>
        /// Pager fragments, assigned in OnAttachFragment and null before then; every use of them in
        /// this class checks for null first.
        /// </summary>
        Fragments.EmployeeDashboardFragement employeeDashBoard;
        Fragments.EmployeeWorkItemsFragement employeeWorkItems;

        #endregion

        #region Properties 

        /// <summary>
        /// Reports 0 while the work-items fragment is not attached; otherwise it passes on that
        /// fragment's count.
        /// </summary>
        public int TotalNotifications { get { return (employeeWorkItems == null) ? 0 : employeeWorkItems.WorkItemsCount; } }

        public string HomeTitle
        {
            get
            {
                return this.homeTitle;
            }
            // Each assignment redraws the title area, so setting both the title and the subtitle
            // runs ManageMultiSelectionState twice. The setter touches SupportActionBar and the
            // floating and header widgets, so it must not run before PrepareLayout and
            // Utils.SetupToolbar.
            set
            {
                this.homeTitle = value;
                ManageMultiSelectionState();
            }
        }

        public string HomeSubTitle
        {
            get
            {
                return this.homeSubTitle;
            }
            set
            {
                this.homeSubTitle = value;
                ManageMultiSelectionState();
            }
        }

        #endregion

        #region Speech to text 
        // Speech to Text
        private const int SPEECH_TO_TEXT_TAG = 12312;
        /// <summary>
        /// Created anew on each voice-button tap and replaces any earlier instance.
        /// OnMessagesReceived uses it to speak chatbot replies, and OnDestroy disposes it.
        /// </summary>
        private SpeechControl speechControl;

        #endregion

        /// <summary>
        /// Only inflates the layout; widget lookup and data loading wait for OnPostCreate.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Set our view from the "HomeView" layout resource
            SetContentView(Resource.Layout.HomeView);
        }

        /// <summary>
        /// Order matters: PrepareLayout must find and configure the widgets before LoadData writes
        /// the employee details into them.
        /// </summary>
        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);

            // Resgier for push notifications 
            MelvovanApp.NotificationsSystem.RegisterForPushNotifications();

            PrepareLayout();

            // The returned task is not awaited, so OnPostCreate returns while the profile is still
            // loading. LoadData catches its own exceptions.
            LoadData();
        }

        /// <summary>
        /// Back first leaves work-item multi-selection mode. Otherwise the task is moved to the
        /// background instead of finishing the activity; with false, that only happens when this
        /// activity is the root of its task.
        /// </summary>
        public override void OnBackPressed()
        {
            if (employeeWorkItems != null && employeeWorkItems.WorkItemsMultiSelectionMode)
            {
                employeeWorkItems.WorkItemsMultiSelectionMode = false;
                return;
            }
            
            MoveTaskToBack(false);
        }

        /// <summary>
        /// Registration is repeated on every resume, in addition to the call in OnPostCreate.
        /// </summary>
        protected override void OnPostResume()
        {
            base.OnPostResume();

            // Resgier for push notifications 
            MelvovanApp.NotificationsSystem.RegisterForPushNotifications();
        }

        protected override void OnDestroy()
        {
            // Shuts down the read-aloud engine that the voice button started.
            speechControl?.Dispose();
            base.OnDestroy();
        }

        #region UI 

        /// <summary>
        /// Finds all widgets first, then configures them; the Set methods read these fields. The
        /// app bar starts collapsed so the work items are visible, and ShowEmployeeDetails expands
        /// it once a profile is shown.
        /// </summary>
        public void PrepareLayout()
        {
            // Get widgets 
            uiHomeAppBar = FindViewById<Android.Support.Design.Widget.AppBarLayout>(Resource.Id.homeAppBar);
            uiHomeCollapsingToolbarLayout = FindViewById<Android.Support.Design.Widget.CollapsingToolbarLayout>(Resource.Id.homeCollapsingToolbarLayout);
            uiHomeToolbarHeader = FindViewById<RelativeLayout>(Resource.Id.homeToolbarHeader);
            uiHomeToolbarHeaderAvatar = FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.homeToolbarHeaderAvatar);
            uiHomeToolbarHeaderSubtitle = FindViewById<TextView>(Resource.Id.homeToolbarHeaderSubtitle);
            uiHomeToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.homeToolbar);

            uiDrawerLayout = FindViewById<DrawerLayout>(Resource.Id.homeDrawerLayout);
            
            uiHomeNavigationView = FindViewById<NavigationView>(Resource.Id.homeNavigationView);

            uiHomeTabLayout = FindViewById<TabLayout>(Resource.Id.homeTabLayout);
            uiHomeViewPager = FindViewById<ViewPager>(Resource.Id.homeViewPager);
            uiHomeFloatingButton = FindViewById<FloatingActionButton>(Resource.Id.homeFloatingButton);
            uiHomeChatButtonsWrapper = FindViewById<LinearLayout>(Resource.Id.homeChatButtonsWrapper);
            uiHomeChatFloatingButton = FindViewById<FloatingActionButton>(Resource.Id.homeChatFloatingButton);
            uiHomeChatTextFloatingButton = FindViewById<FloatingActionButton>(Resource.Id.homeChatTextFloatingButton);
            uiHomeChatVoiceFloatingButton = FindViewById<FloatingActionButton>(Resource.Id.homeChatVoiceFloatingButton);

            // The avatar, background and name live in the drawer's first header view, so they are
            // looked up inside it rather than through the activity.
            View headerView = uiHomeNavigationView.GetHeaderView(0);
            uiHomeNavigationViewHeaderImage = headerView.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.navigationHeaderImage);
            uiHomeNavigationViewEmployeeAvatar = headerView.FindViewById<FFImageLoading.Views.ImageViewAsync>(Resource.Id.navigationHeaderAvatar);
            uiHomeNavigationViewEmployeeName = headerView.FindViewById<TextView>(Resource.Id.navigationHeaderEmployeeName);

            // Set the UI 
            SetAbstractImage();
            SetToolbar();
            SetNavigationView();
            SetTabs();
            SetFloatingButton();

            // Show work items with collapsed toolbar 
            uiHomeAppBar.SetExpanded(false);
        }

        /// <summary>
        /// Shows the default avatar until ShowEmployeeDetails loads the real one, and routes drawer
        /// item taps to UiHomeNavigationView_NavigationItemSelected.
        /// </summary>
        void SetNavigationView()
        {
            if (uiHomeNavigationView != null)
            {
                uiHomeNavigationViewEmployeeAvatar.SetImageDrawable(Graphics.DefaultAvatarNormal);

                uiHomeNavigationViewEmployeeName.SetTextColor(Graphics.ClientPrimaryTextColor);

                uiHomeNavigationView.NavigationItemSelected += UiHomeNavigationView_NavigationItemSelected;
            }
        }

        /// <summary>
        /// Styles the app bar and the drawer header background. RefreshData calls it again after
        /// clearing the image cache so the background is fetched anew.
        /// </summary>
        void SetAbstractImage()
        {
            ClientTheme.ApplyAppBarStyle(uiHomeAppBar);
            Graphics.SetViewAbstractImageBackground(uiHomeNavigationViewHeaderImage, "navigationView");
        }

        void SetToolbar()
        {
            // Installs the toolbar with the home icon. ManageMultiSelectionState later swaps this
            // indicator depending on selection mode.
            Utils.SetupToolbar(uiHomeToolbar, GetDrawable(Resource.Drawable.HomeDrawableIcon), this);

            uiHomeToolbarHeaderAvatar.SetImageDrawable(Graphics.DefaultAvatarLarge);

            // Scrolling the app bar fades the header and switches the title between its expanded
            // and collapsed forms.
            uiHomeAppBar.OffsetChanged += UiHomeAppBar_OffsetChanged;

            // Assigning empty titles pushes the initial non-selection state through the property
            // setters.
            HomeTitle = "";
            HomeSubTitle = "";

            avatarCountBadgeLayoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            avatarCountBadgeLayoutParams.AddRule(LayoutRules.EndOf, uiHomeToolbarHeaderAvatar.Id);
            // The cast binds before the minus and the division, so a large avatar of 96 px gives
            // MarginStart -96/8 = -12 and TopMargin 96/4 = 24, pulling the badge over the avatar's
            // upper end corner.
            avatarCountBadgeLayoutParams.MarginStart = -(int)Resources.GetDimension(Resource.Dimension.activityHomeToolbarHeaderAvatarSize_Large) / 8;
            avatarCountBadgeLayoutParams.TopMargin = (int)Resources.GetDimension(Resource.Dimension.activityHomeToolbarHeaderAvatarSize_Large) / 4;
        }

        /// <summary>
        /// Page 0 is the dashboard and page 1 the work items, each receiving its API URLs in a
        /// Bundle. ShowCountBadge and UiHomeViewPager_PageSelected both rely on the work items
        /// being at index 1.
        /// </summary>
        void SetTabs()
        {
            TabAdapter adapter = new TabAdapter(SupportFragmentManager);

            var loginInfo = CachedDataObjects.LoginInfo;

            Bundle employeeDashboardsBundle = new Bundle();
            employeeDashboardsBundle.PutString("employeeDashboardsUrl", Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeeDashboards"));

            Bundle employeeWorkItemsBundle = new Bundle();
            employeeWorkItemsBundle.PutString("employeeWorkItems", Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeeWorkItems"));
            employeeWorkItemsBundle.PutString("employeeMultipleRequestsActions", Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeeMultipleRequestsActions"));

            adapter.AddFragment(typeof(Fragments.EmployeeDashboardFragement), GetString(Resource.String.text_home), employeeDashboardsBundle);
            adapter.AddFragment(typeof(Fragments.EmployeeWorkItemsFragement), GetString(Resource.String.text_home_tab2), employeeWorkItemsBundle);

            // Set tabs 
            uiHomeViewPager.Adapter = adapter;
            // SetupWithViewPager creates one tab per adapter page, so the custom strips must come
            // after it. The icon list must follow the order in which the pages were added.
            uiHomeTabLayout.SetupWithViewPager(uiHomeViewPager);
            
            // Create Tab strips
            List<Drawable> stripsDrawables = new List<Drawable>();
            stripsDrawables.Add(GetDrawable(Resource.Drawable.DashboardDrawableIcon));
            stripsDrawables.Add(GetDrawable(Resource.Drawable.WorkItemsDrawableIcon));
            Utils.CreateCustomTabStrips(uiHomeTabLayout, stripsDrawables);

            uiHomeViewPager.PageSelected += UiHomeViewPager_PageSelected;

            // Initial tab-state pass; UiHomeViewPager_PageSelected repeats it on every page
            // change.
            Utils.ReflectTabsStates(uiHomeTabLayout);

            // ShowCountBadge casts the custom view of tab 1 to ViewGroup, so the custom strips
            // must give that tab a ViewGroup view. These params bottom-align the badge with a 10
            // px start margin.
            tabCountBadgelayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            tabCountBadgelayoutParams.Gravity = GravityFlags.Bottom;
            tabCountBadgelayoutParams.MarginStart = 10;
        }

        /// <summary>
        /// The main chat button shows only when the chatbot is enabled. The text and voice
        /// sub-buttons start hidden and are toggled by the main chat button. The main floating
        /// button's action depends on selection mode and is decided in its click handler.
        /// </summary>
        void SetFloatingButton()
        {
            uiHomeChatFloatingButton.Visibility = ChatBot.IsChatBotEnabled() ? ViewStates.Visible : ViewStates.Gone;
            uiHomeChatTextFloatingButton.Visibility = ViewStates.Gone;
            uiHomeChatVoiceFloatingButton.Visibility = ViewStates.Gone;

            uiHomeChatFloatingButton.SetImageDrawable(Graphics.SetDrawableTint(GetDrawable(Resource.Drawable.BotActivateButtonDrawableIcon), TintOption.PrimaryTextColorAlpha, 0));
            uiHomeChatTextFloatingButton.SetImageDrawable(Graphics.SetDrawableTint(GetDrawable(Resource.Drawable.ChatTextModeIconDrawableIcon), TintOption.PrimaryTextColorAlpha, 0));
            uiHomeChatVoiceFloatingButton.SetImageDrawable(Graphics.SetDrawableTint(GetDrawable(Resource.Drawable.ChatVoiceModeIconDrawableIcon), TintOption.PrimaryTextColorAlpha, 0));

            uiHomeFloatingButton.Click += UiHomeFloatingButton_Click;
            uiHomeChatFloatingButton.Click += UiHomeChatFloatingButton_Click;
            uiHomeChatTextFloatingButton.Click += uiHomeChatTextFloatingButton_Click;
            uiHomeChatVoiceFloatingButton.Click += uiHomeChatVoiceFloatingButton_Click;
        }

        /// <summary>
        /// Returning true displays the inflated menu; its refresh item is handled in
        /// OnOptionsItemSelected.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu)
        {
            // Inflate the menu; this adds items to the action bar if it is present.
            MenuInflater.Inflate(Resource.Menu.HomeOptions, menu);
            return true;
        }

        #endregion
        
        #region Load Data 

        /// <summary>
        /// Loads the profile and dashboards, then shows them. LoadEmployeeDetails swallows its own
        /// errors, so ShowEmployeeDetails still runs and falls back to placeholders when
        /// employeeDetails is null. Exceptions are reported here because callers do not await this
        /// task.
        /// </summary>
        async Task LoadData()
        {
            try
            {
                await LoadEmployeeDetails();

                // Runs after the awaits, back on the calling context, so the widgets are updated
                // after the network calls finish.
                ShowEmployeeDetails();
            }
            catch (Exception ex)
            {
                MelvovanApp.HandleException(ex,this);
            }
        }

        /// <summary>
        /// Clears every FFImageLoading cache so avatars and background images download again,
        /// restyles, reloads this screen's data and asks each attached fragment to reload. LoadData
        /// is not awaited, so the fragment reloads start while the profile is still loading.
        /// </summary>
        async Task RefreshData()
        {
            // Clear Image cache
            await Graphics.ClearCachedImagesAsync(FFImageLoading.Cache.CacheType.All);

            // Set the UI 
            SetAbstractImage();
            
            // Reload data and refresh
            LoadData();

            if (employeeDashBoard != null)
                employeeDashBoard.LoadData();

            if (employeeWorkItems != null)
                employeeWorkItems.LoadData();
        }

        /// <summary>
        /// Fetches the profile, then the dashboard list, one after the other. Each dashboard of
        /// interest is found by its code, and its "dashboardInfo" link becomes one of the six
        /// detail URL fields.
        /// </summary>
        async Task LoadEmployeeDetails()
        {
            try
            {
                string employeeProfileUrl = Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeeProfile");
                string employeeDashboardsUrl = Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeeDashboards");

                // Get profile 
                employeeDetails = await EmployeeDataService.GetEmployeeProfileAsync(employeeProfileUrl);

                // Get dashboards 
                List<EmployeeDashboard> dashboards = await EmployeeDashboardDataService.GetEmployeeAvailableSelfServicesAsync(employeeDashboardsUrl, "AOID");
                // When the list is null the six URL fields keep their earlier values, which are
                // empty strings on first load.
                if (dashboards != null)
                {
                    // Codes are upper-cased before comparison, so "dashboard_pay_slips" also
                    // matches. Find returns the first match or null, and the null-conditional then
                    // passes a null link list to GetLinkUrl.
                    var dashboardAccrualBalances = dashboards.Find((EmployeeDashboard item) => { return item.DASHBOARD_CODE.ToUpper() == "DASHBOARD_ACCRUAL_BALANCES"; });
                    var dashboardPaySlips = dashboards.Find((EmployeeDashboard item) => { return item.DASHBOARD_CODE.ToUpper() == "DASHBOARD_PAY_SLIPS"; });
                    var dashboardAbsenceHistory = dashboards.Find((EmployeeDashboard item) => { return item.DASHBOARD_CODE.ToUpper() == "DASHBOARD_ABSENCE_HISTORY"; });
                    var dashboardTrainingHistory = dashboards.Find((EmployeeDashboard item) => { return item.DASHBOARD_CODE.ToUpper() == "DASHBOARD_TRAINING_HISTORY"; });
                    var dashboardAppraisalHistory = dashboards.Find((EmployeeDashboard item) => { return item.DASHBOARD_CODE.ToUpper() == "DASHBOARD_APPRAISAL_HISTORY"; });
                    var dashboardBasicSalaryHistory = dashboards.Find((EmployeeDashboard item) => { return item.DASHBOARD_CODE.ToUpper() == "DASHBOARD_BASIC_SALARY_HISTORY"; });

                    // Each URL is the "dashboardInfo" link of its dashboard.
                    employeeAccrualBalancesUrl = Common.GetLinkUrl(dashboardAccrualBalances?.apiLinks, "dashboardInfo");
                    employeePaySlipsUrl = Common.GetLinkUrl(dashboardPaySlips?.apiLinks, "dashboardInfo");
                    employeeAbsenceHistoryUrl = Common.GetLinkUrl(dashboardAbsenceHistory?.apiLinks, "dashboardInfo");
                    employeeTrainingHistoryUrl = Common.GetLinkUrl(dashboardTrainingHistory?.apiLinks, "dashboardInfo");
                    employeeAppraisalHistoryUrl = Common.GetLinkUrl(dashboardAppraisalHistory?.apiLinks, "dashboardInfo");
                    employeeBasicSalaryHistoryUrl = Common.GetLinkUrl(dashboardBasicSalaryHistory?.apiLinks, "dashboardInfo");
                }
            }
            catch (Exception ex)
            {
                // Anything already assigned stays assigned. If the profile loads but the dashboard
                // call fails, employeeDetails is set and the URL fields keep their earlier values.
                MelvovanApp.HandleException(ex,this);
            }
        }

        
        /// <summary>
        /// Resets the header, drawer name and avatars to placeholders before filling them, so a
        /// reload that finds no profile leaves no stale name. Nothing happens if the toolbar was
        /// never found.
        /// </summary>
        void ShowEmployeeDetails()
        {
            if (uiHomeToolbar != null)
            {
                HomeTitle = "";
                HomeSubTitle = "";

                uiHomeToolbarHeaderAvatar.SetImageDrawable(Graphics.DefaultAvatarLarge);
                uiHomeNavigationViewEmployeeAvatar.SetImageDrawable(Graphics.DefaultAvatarNormal);

                uiHomeNavigationViewEmployeeName.Text = "";

                // The badge is also refreshed when the work-items fragment raises WorkItemsLoaded;
                // this call covers a fragment that loaded first.
                ShowCountBadge();

                if (employeeDetails != null)
                {
                    // Picks the Arabic or the English first and family name by locale and joins
                    // them with one space.
                    string employeeName = MelvovanApp.IsArabicLocale ? employeeDetails.EMPLOYEE_FIRST_NAME_AR + " " + employeeDetails.EMPLOYEE_FAMILY_NAME_AR : employeeDetails.ENGLISH_FIRST_NAME_EN + " " + employeeDetails.ENGLISH_FAMILY_NAME_EN;

                    HomeTitle = employeeName;
                    HomeSubTitle = MelvovanApp.IsArabicLocale ? employeeDetails.POS_SHORT_NAME_AR : employeeDetails.POS_SHORT_NAME_EN;

                    uiHomeNavigationViewEmployeeName.Text = employeeName;

                    // Calls the page handler directly with the current page to sync the tab icon
                    // states, which also leaves selection mode if the pager is not on the
                    // work-items page.
                    UiHomeViewPager_PageSelected(uiHomeViewPager, new ViewPager.PageSelectedEventArgs(uiHomeViewPager.CurrentItem));

                    string employeeAvatarUrl = Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeeAvatar");
                    // The same avatar URL is loaded twice, at the large size for the header and
                    // the normal size for the drawer.
                    Graphics.LoadAvatar(employeeAvatarUrl, uiHomeToolbarHeaderAvatar, AvatarSizeConstants.Large);
                    Graphics.LoadAvatar(employeeAvatarUrl, uiHomeNavigationViewEmployeeAvatar, AvatarSizeConstants.Normal);

                    // Expand the toolbar 
                    uiHomeAppBar.SetExpanded(true);
                }
            }
        }

        /// <summary>
        /// The badge shows the count when it is above zero and is cleared otherwise, e.g. 0 items
        /// gives "" and 12 gives "12". Tab 1 is the work-items tab.
        /// </summary>
        void ShowCountBadge()
        {
            string workItemsCountStr = (employeeWorkItems != null && employeeWorkItems.WorkItemsCount > 0) ? employeeWorkItems.WorkItemsCount.ToString() : "";

            Utils.SetCountBadge((ViewGroup)uiHomeTabLayout.GetTabAt(1).CustomView, workItemsCountStr, tabCountBadgelayoutParams);
        }
        
        #endregion

        #region Navigation 

        /// <summary>
        /// Draws one of two states. In multi-selection mode it shows the drawer-menu indicator, the
        /// execute icon and the selection count, and hides all chat buttons. Otherwise it shows the
        /// home indicator, the new-request icon and the plain title. The header's visibility, set
        /// by UiHomeAppBar_OffsetChanged, tells it whether the bar is expanded.
        /// </summary>
        void ManageMultiSelectionState()
        {
            if (employeeWorkItems != null && employeeWorkItems.WorkItemsMultiSelectionMode)
            {
                // "n0" formats the count with group separators and no decimals, e.g. 1234 becomes
                // "1,234" in an English culture, before it is placed into the localized selection
                // text.
                string strMultiSelectionState = string.Format(GetString(Resource.String.text_employee_selected_items), employeeWorkItems.SelectedItemsCount.ToString("n0"));

                // Change home button indiactor
                SupportActionBar.SetHomeAsUpIndicator(Graphics.SetDrawableTint(GetDrawable(Resource.Drawable.DrawerMenuDrawableIcon), TintOption.PrimaryTextColor, 0));

                // Change floatint button(execute button) 
                uiHomeFloatingButton.SetImageDrawable(Graphics.SetDrawableTint(GetDrawable(Resource.Drawable.ExecuteButtonDrawableIcon), TintOption.AccentTextColor, 0));

                // Hide chat buttons 
                uiHomeChatFloatingButton.Visibility = ViewStates.Gone;
                uiHomeChatTextFloatingButton.Visibility = ViewStates.Gone;
                uiHomeChatVoiceFloatingButton.Visibility = ViewStates.Gone;

                // The header is Invisible only when the bar is fully collapsed. In every other
                // position the count fits in the header subtitle.
                if (uiHomeToolbarHeader.Visibility == ViewStates.Visible)
                {
                    // In expanded state. show selection on collapse title area
                    uiHomeCollapsingToolbarLayout.Title = HomeTitle;
                    uiHomeToolbarHeaderSubtitle.Text = strMultiSelectionState;
                }
                else
                {
                    // In collapsed state 
                    uiHomeCollapsingToolbarLayout.Title = string.Format("{0} ({1})", HomeTitle, strMultiSelectionState);
                    uiHomeToolbarHeaderSubtitle.Text = HomeSubTitle;
                }
            }
            else
            {
                // Change home button indiactor
                SupportActionBar.SetHomeAsUpIndicator(Graphics.SetDrawableTint(GetDrawable(Resource.Drawable.HomeDrawableIcon), TintOption.PrimaryTextColor, 0));

                // Change floatint button(new request button) 
                uiHomeFloatingButton.SetImageDrawable(Graphics.SetDrawableTint(GetDrawable(Resource.Drawable.NewFileRequestDrawableIcon), TintOption.AccentTextColor, 0));

                // Show chat buttons 
                uiHomeChatFloatingButton.Visibility = ChatBot.IsChatBotEnabled() ? ViewStates.Visible : ViewStates.Gone;

                // Show normal home epmloyee details 
                uiHomeCollapsingToolbarLayout.Title = HomeTitle;
                uiHomeToolbarHeaderSubtitle.Text = HomeSubTitle;
            }
        }
        
        /// <summary>
        /// Opens the profile screen; the drawer passes 0 for My Profile and 1 for Manage Team. The
        /// tab index is sent as a string extra.
        /// </summary>
        void ShowEmployeeProfile(int tabIndex)
        {
            Intent profileIntnet = new Intent(this, typeof(Activities.ProfileActivity));
            // The name is read from the collapsing toolbar's current title, not from
            // employeeDetails.
            string employeeName = uiHomeCollapsingToolbarLayout.Title;
            string employeePosition = HomeSubTitle;

            // Profile actions 
            string employeeProfileUrl = Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeeProfile");
            string employeeAvatarUrl = Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeeAvatar");
            string employeeSubordinatesUrl = Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeeSubordinates");

            profileIntnet.PutExtra("employeeName", employeeName);
            profileIntnet.PutExtra("employeePosition", employeePosition);
            profileIntnet.PutExtra("employeeProfileUrl", employeeProfileUrl);
            profileIntnet.PutExtra("employeeAvatarUrl", employeeAvatarUrl);
            profileIntnet.PutExtra("employeeSubordinates", employeeSubordinatesUrl);
            profileIntnet.PutExtra("tabIndex", tabIndex.ToString());

            StartActivity(profileIntnet);
        }

        /// <summary>
        /// Does nothing when there is no cached login info; otherwise it sends the
        /// "employeeServices" link.
        /// </summary>
        void ShowSelfServicesList()
        {
            Intent selfServicesListIntent = new Intent(this, typeof(Activities.SelfServicesListActivity));

            if (CachedDataObjects.LoginInfo != null)
            {
                string employeeServicesUrl = Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeeServices");
                selfServicesListIntent.PutExtra("employeeServicesUrl", employeeServicesUrl);

                StartActivity(selfServicesListIntent);
            }
        }

        /// <summary>
        /// Sends the URL saved by LoadEmployeeDetails, which is empty if the dashboards have not
        /// loaded.
        /// </summary>
        void ShowPaySlips()
        {
            Intent paySlipsIntent = new Intent(this, typeof(Activities.PaySlipsActivity));
            
            paySlipsIntent.PutExtra("employeePaySlipsUrl", employeePaySlipsUrl);

            StartActivity(paySlipsIntent);
        }

        /// <summary>
        /// Same pattern as ShowPaySlips, using the absence-history dashboard URL.
        /// </summary>
        void ShowAbsenceHistory()
        {
            Intent absenceHistoryIntent = new Intent(this, typeof(Activities.AbsenceHistoryActivity));

            absenceHistoryIntent.PutExtra("employeeAbsenceHistoryUrl", employeeAbsenceHistoryUrl);

            StartActivity(absenceHistoryIntent);
        }

        /// <summary>
        /// Same pattern, using the appraisal-history dashboard URL.
        /// </summary>
        void ShowAppraisalHistory()
        {
            Intent appraisalHistoryIntent = new Intent(this, typeof(Activities.AppraisalHistoryActivity));

            appraisalHistoryIntent.PutExtra("employeeAppraisalHistoryUrl", employeeAppraisalHistoryUrl);

            StartActivity(appraisalHistoryIntent);
        }

        /// <summary>
        /// Same pattern, using the training-history dashboard URL.
        /// </summary>
        void ShowTrainingHistory()
        {
            Intent trainingHistoryIntent = new Intent(this, typeof(Activities.TrainingHistoryActivity));

            trainingHistoryIntent.PutExtra("employeeTrainingHistoryUrl", employeeTrainingHistoryUrl);

            StartActivity(trainingHistoryIntent);
        }

        /// <summary>
        /// Same pattern, using the basic-salary-history dashboard URL.
        /// </summary>
        void ShowBasicSalaryHistory()
        {
            Intent basicSalaryHistoryIntent = new Intent(this, typeof(Activities.BasicSalaryHistoryActivity));

            basicSalaryHistoryIntent.PutExtra("employeeBasicSalaryHistoryUrl", employeeBasicSalaryHistoryUrl);

            StartActivity(basicSalaryHistoryIntent);
        }

        /// <summary>
        /// The URL is read from the cached login links at tap time rather than from a stored field.
        /// </summary>
        void ShowPendingRequests()
        {
            Intent pendingRequestsIntent = new Intent(this, typeof(Activities.PendingRequestsActivity));

            string employeePendingRequestsUrl = Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeePendingRequests");
            pendingRequestsIntent.PutExtra("employeePendingRequestsUrl", employeePendingRequestsUrl);

            StartActivity(pendingRequestsIntent);
        }

        /// <summary>
        /// Reads the concurrent-output link from the cached login links at tap time.
        /// </summary>
        void ShowConcurrentOutput()
        {
            Intent concurrentOutputIntent = new Intent(this, typeof(Activities.ConcurrentOutputActivity));

            string employeeConcurrentOutputUrl = Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeeConcurrentOutput");
            concurrentOutputIntent.PutExtra("employeeConcurrentOutputUrl", employeeConcurrentOutputUrl);

            StartActivity(concurrentOutputIntent);
        }

        /// <summary>
        /// Sends seven learning URLs, each extra named after its link with "Url" appended.
        /// </summary>
        void ShowLearningHome()
        {
            Intent learningActivityIntent = new Intent(this, typeof(Activities.LearningActivity));

            string employeeiLearningCoursesDashboardUrl = Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeeiLearningCoursesDashboard");
            learningActivityIntent.PutExtra("employeeiLearningCoursesDashboardUrl", employeeiLearningCoursesDashboardUrl);

            string employeeScheduledCoursesDashboardUrl = Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeeScheduledCoursesDashboard");
            learningActivityIntent.PutExtra("employeeScheduledCoursesDashboardUrl", employeeScheduledCoursesDashboardUrl);

            string employeeHistoryCoursesDashboardUrl = Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeeHistoryCoursesDashboard");
            learningActivityIntent.PutExtra("employeeHistoryCoursesDashboardUrl", employeeHistoryCoursesDashboardUrl);

            string employeeLearningAnnouncementsUrl = Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeeLearningAnnouncements");
            learningActivityIntent.PutExtra("employeeLearningAnnouncementsUrl", employeeLearningAnnouncementsUrl);

            string employeeiLearningCoursesUrl = Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeeiLearningCourses");
            learningActivityIntent.PutExtra("employeeiLearningCoursesUrl", employeeiLearningCoursesUrl);

            string employeeScheduledCoursesUrl = Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeeScheduledCourses");
            learningActivityIntent.PutExtra("employeeScheduledCoursesUrl", employeeScheduledCoursesUrl);

            string employeeHistoryCoursesUrl = Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeeHistoryCourses");
            learningActivityIntent.PutExtra("employeeHistoryCoursesUrl", employeeHistoryCoursesUrl);

            StartActivity(learningActivityIntent);
        }

        /// <summary>
        /// Stores the current language before opening Settings so OnActivityResult can detect a
        /// change. Request code 1 identifies this result.
        /// </summary>
        void ShowSettings()
        {
            currentLanguage = CachedDataObjects.Language;

            Intent settingsIntent = new Intent(this, typeof(Activities.SettingsActivity));
            StartActivityForResult(settingsIntent, 1);
        }
        
        void ShowAbout()
        {
            Intent aboutIntent = new Intent(this, typeof(Activities.AboutActivity));
            StartActivity(aboutIntent);
        }

        /// <summary>
        /// The home button first leaves selection mode. Only when selection mode is off does it
        /// apply the theme to the drawer and open it. Refresh starts RefreshData without awaiting
        /// it.
        /// </summary>
        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    // Turning selection mode off raises MuliSelectionStateChanged, which redraws
                    // the toolbar through ManageMultiSelectionState.
                    if (employeeWorkItems != null && employeeWorkItems.WorkItemsMultiSelectionMode)
                    {
                        employeeWorkItems.WorkItemsMultiSelectionMode = false;
                    }
                    else
                    {
                        ClientTheme.ApplyTheme(uiHomeNavigationView, null, true);
                        uiDrawerLayout.OpenDrawer(GravityCompat.Start);
                    }
                    return true;
                case Resource.Id.actionRefresh:
                    this.RefreshData();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }

        #endregion


        /// <summary>
        /// The pager's fragments are captured here as they attach. Only the work-items fragment
        /// gets event handlers, which keep the badge, title and buttons in step with its state.
        /// </summary>
        public override void OnAttachFragment(Android.Support.V4.App.Fragment fragment)
        {
            base.OnAttachFragment(fragment);

            if (fragment is Fragments.EmployeeDashboardFragement)
            {
                employeeDashBoard = (Fragments.EmployeeDashboardFragement)fragment;
            }
            else if (fragment is Fragments.EmployeeWorkItemsFragement)
            {
                employeeWorkItems = (Fragments.EmployeeWorkItemsFragement)fragment;
                employeeWorkItems.WorkItemsLoaded += EmployeeWorkItems_WorkItemsLoaded;
                employeeWorkItems.MuliSelectionStateChanged += EmployeeWorkItems_MuliSelectionStateChanged;
                employeeWorkItems.SelectedItemsChanged += EmployeeWorkItems_SelectedItemsChanged;
            }
        }

        #region Events 
                             
        /// <summary>
        /// Closes the drawer before acting on the chosen item.
        /// </summary>
        void UiHomeNavigationView_NavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e)
        {
            uiDrawerLayout.CloseDrawers();

            switch (e.MenuItem.ItemId)
            {
                case Resource.Id.actionMyProfile:
                    ShowEmployeeProfile(0);
                    break;
                case Resource.Id.actionManageTeam:
                    ShowEmployeeProfile(1);
                    break;
                case Resource.Id.actionSelfServices:
                    ShowSelfServicesList();
                    break;
                case Resource.Id.actionPendingTransactions:
                    ShowPendingRequests();
                    break;
                case Resource.Id.actionConcurrentOutput:
                    ShowConcurrentOutput();
                    break;
                case Resource.Id.actionLearning:
                    break;
                case Resource.Id.actionSettings:
                    ShowSettings();
                    break;
                case Resource.Id.actionAbout:
                    ShowAbout();
                    break;
                case Resource.Id.actionLogout:

                    // Logout asks for confirmation in a themed dialog; OK calls
                    // MelvovanApp.DoLogout and Cancel only dismisses.
                    var builder = new AlertDialog.Builder(this);
                    builder.SetCustomTitle(Utils.CreateDialogTitle(this, GetString(Resource.String.Text_logout), Resource.Drawable.CalloutLogoutIcon));

                    LinearLayout layout = ClientTheme.InflateThemedContent(this, Resource.Layout.CalloutContent, null) as LinearLayout;
                    layout.FindViewById<TextView>(Resource.Id.calloutcontent_text).Text = GetString(Resource.String.Text_logout_msg);
                    builder.SetView(layout);

                    builder.SetPositiveButton(GetString(Resource.String.Text_ok), (o, okArgs) =>
                    {
                        // Do logout 
                        MelvovanApp.DoLogout(this);
                    });

                    builder.SetNegativeButton(GetString(Resource.String.Text_cancel), (o, cancelArgs) =>
                    {
                        return;
                    });
                    ClientTheme.RegisterDialog(builder).Show();

                    break;
            }
        }

        /// <summary>
        /// Refreshes the tab icon states, and leaving the work-items page (any position other than
        /// 1) cancels selection mode.
        /// </summary>
        void UiHomeViewPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e)
        {
            Utils.ReflectTabsStates(uiHomeTabLayout);

            if (e.Position != 1 && employeeWorkItems != null && employeeWorkItems.WorkItemsMultiSelectionMode)
                employeeWorkItems.WorkItemsMultiSelectionMode = false;
        }
        
        void UiHomeAppBar_OffsetChanged(object sender, AppBarLayout.OffsetChangedEventArgs e)
        {
            // Fades the header with scroll position: with a scroll range of 300 and an offset of
            // -150, alpha is 1 - 150/300 = 0.5; an offset of 0 gives 1 and -300 gives 0.
            uiHomeToolbarHeader.Alpha = 1 - ((float)Math.Abs(e.VerticalOffset) / uiHomeAppBar.TotalScrollRange);

            // The title is redrawn only at the two ends, fully expanded or fully collapsed;
            // positions in between just keep the header visible.
            if (e.VerticalOffset == 0)
            {
                uiHomeToolbarHeader.Visibility = ViewStates.Visible;
                ManageMultiSelectionState();
            }
            else if (Math.Abs(e.VerticalOffset) >= uiHomeAppBar.TotalScrollRange)
            {
                uiHomeToolbarHeader.Visibility = ViewStates.Invisible;
                ManageMultiSelectionState();
            }
            else
                uiHomeToolbarHeader.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// In selection mode the main button runs the mass action on the selected work items;
        /// otherwise it opens the self-services list.
        /// </summary>
        void UiHomeFloatingButton_Click(object sender, EventArgs e)
        {
            if (employeeWorkItems != null && employeeWorkItems.WorkItemsMultiSelectionMode)
            {
                employeeWorkItems.PerformWorkListMassActions();
            }
            else
            {
                ShowSelfServicesList();
            }

        }

        /// <summary>
        /// Each tap shows or hides the text and voice sub-buttons together, since both start
        /// hidden.
        /// </summary>
        void UiHomeChatFloatingButton_Click(object sender, EventArgs e)
        {
            uiHomeChatFloatingButton.Alpha = 0.9f;

            uiHomeChatTextFloatingButton.Visibility = uiHomeChatTextFloatingButton.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiHomeChatVoiceFloatingButton.Visibility = uiHomeChatVoiceFloatingButton.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
        }
        
        /// <summary>
        /// Sets the user's login info on ChatBot and registers this activity as a listener before
        /// opening the texting UI on the application context.
        /// </summary>
        void uiHomeChatTextFloatingButton_Click(object sender, EventArgs e)
        {
            ChatBot.SetUserLoginInfo();
            ChatBot.AddConversationListener(this);
            ChatBot.ShowTextingUI(this.ApplicationContext);
        }

        /// <summary>
        /// Registers with ChatBot as the text button does, then starts speech recognition. The
        /// spoken text comes back in OnActivityResult under SPEECH_TO_TEXT_TAG.
        /// </summary>
        void uiHomeChatVoiceFloatingButton_Click(object sender, EventArgs e)
        {
            ChatBot.SetUserLoginInfo();
            ChatBot.AddConversationListener(this);

            speechControl = new SpeechControl(this);

            var intent = speechControl.GetSpeechRecognitionIntent();
            StartActivityForResult(intent, SPEECH_TO_TEXT_TAG);
        }

        /// <summary>
        /// Nothing is shown when a message is sent.
        /// </summary>
        public void OnMessageSent(string message, bool sentSuccessfully)
        {
        }

        /// <summary>
        /// Replies are spoken only after the voice button has been used at least once; before that
        /// speechControl is null and nothing is spoken.
        /// </summary>
        public void OnMessagesReceived(string message)
        {
            speechControl?.ConvertTextToSpeech(message);
        }
        
        /// <summary>
        /// Handles two requests: code 1 from Settings and SPEECH_TO_TEXT_TAG from speech
        /// recognition.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            if ((int)resultCode != -1) return; // RESULT_OK=-1 when action done, 0 when cancelled

            // A Settings request to change the service URL wins and logs out. Otherwise a changed
            // language recreates the activity so the new layout direction and strings apply.
            if (requestCode == 1)
            {
                // Back from settings
                if (data != null && data.GetBooleanExtra("REQUEST_CHANGE_SERVICE_URL", false))
                {
                    // Invalid version  / Request change service URL

                    // Do logout. 
                    MelvovanApp.DoLogout(this, true);
                }
                else if (currentLanguage != CachedDataObjects.Language)
                {
                    // Language has changed. but the activity wasn't destroyed automatically!! 
                    // Recreate it with new layout direstion 
                    this.Recreate();

                    // Manage localization
                    ManageLocalization();
                }
            }
            else if (requestCode == SPEECH_TO_TEXT_TAG)
            {
                // Recieve text from voice recognition 
                var matches = data.GetStringArrayListExtra(RecognizerIntent.ExtraResults);
                // Recognizer results are ordered by confidence, so only the top candidate is sent
                // to the chatbot.
                if (matches.Count != 0)
                {
                    ChatBot.SendMessage(matches[0]);
                }

                // The base handler is called only for the speech result.
                base.OnActivityResult(requestCode, resultCode, data);
            }
        }

        /// <summary>
        /// Updates the tab badge once the fragment has a fresh work-item count.
        /// </summary>
        void EmployeeWorkItems_WorkItemsLoaded(object sender, EventArgs e)
        {
            ShowCountBadge();
        }

        /// <summary>
        /// Entering or leaving selection mode switches the icons, the chat buttons and the title.
        /// </summary>
        void EmployeeWorkItems_MuliSelectionStateChanged(object sender, bool e)
        {
            ManageMultiSelectionState();
        }

        /// <summary>
        /// Each change in the number of selected items rewrites the selection text in the title
        /// area.
        /// </summary>
        void EmployeeWorkItems_SelectedItemsChanged(object sender, int e)
        {
            ManageMultiSelectionState();
        }

        #endregion



    }
}
