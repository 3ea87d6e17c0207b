/*
 * Runs the home screen: a collapsing app bar with the employee's name, position and avatar, a
 * navigation drawer, a two-tab pager (dashboard and work items) and a floating button. OnCreate
 * only inflates the layout; OnPostCreate registers for push notifications, finds and wires the
 * views in PrepareLayout, then starts LoadData, which fetches the licensed modules and the
 * employee profile. When the work-items fragment attaches, its events feed ShowCountBadge and
 * ManageMultiSelectionState, which keep the tab badge, toolbar text, home icon and floating-button
 * icon in step. The fragment's multi-selection flag is shared state: back, home, page change and
 * floating-button handlers each check it first. Settings returns through request code 1 and can
 * force a logout or a recreate.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.View;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Melvovan.AndroidClient.Data;
using Melvovan.AndroidClient.Identity;
using Melvovan.AndroidClient.Fragments;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Models.HumanResources;
using Melvovan.Shared;
using FFImageLoading.Cache;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace Melvovan.AndroidClient.Activities
{
    /// <summary>
    /// Registers the activity under a fixed Java class name and locks it to portrait, so the
    /// collapsing header only has to be laid out for one orientation.
    /// </summary>
    [Activity(Name = "net.zone.melvovan.HomeActivity",
       Theme = "@style/Theme.Melvovan",
       ScreenOrientation = ScreenOrientation.Portrait)]
    public class HomeActivity : BaseActivity
    {
        private DrawerLayout uiDrawerLayout;
        private AppBarLayout uiHomeAppBar;
        private CollapsingToolbarLayout uiHomeCollapsingToolbarLayout;
        private RelativeLayout uiHomeToolbarHeader;
        private ImageView uiHomeToolbarHeaderAvatar;
        private RelativeLayout.LayoutParams avatarCountBadgeLayoutParams;
        private TextView uiHomeToolbarHeaderSubtitle;
        private Toolbar uiHomeToolbar;
        private TabLayout uiHomeTabLayout;
        private LinearLayout.LayoutParams tabCountBadgelayoutParams;
        private ViewPager uiHomeViewPager;
        private NavigationView uiHomeNavigationView;
        private ImageView uiHomeNavigationViewHeaderImage;
        private ImageView uiHomeNavigationViewEmployeeAvatar;
        private TextView uiHomeNavigationViewEmployeeName;
        private FloatingActionButton uiHomeFloatingButton;
        private LinearLayout uiHomeChatButtonsWrapper;
        private string homeTitle = "";
        private string homeSubTitle = "";
        private Employee employeeDetails;
        /// <summary>
        /// Snapshot of the language, taken again just before Settings opens; OnActivityResult
        /// compares it with the cached language to decide whether to recreate.
        /// </summary>
        private Language currentLanguage = MelvovanApp.CurrentLanguage;
        /// <summary>
        /// Both fragment references stay null until OnAttachFragment sees the matching fragment, so
        /// every use below checks for null first.
        /// </summary>
        private EmployeeDashboardFragement employeeDashBoard;
        private EmployeeWorkItemsFragement employeeWorkItems;
        private const int SPEECH_TO_TEXT_TAG = 12312;
        private SpeechControl speechControl;
        /// <summary>
        /// Reads 0 while the work-items fragment is not attached yet.
        /// </summary>
        public int TotalNotifications {
            get { return employeeWorkItems == null ? 0 : employeeWorkItems.WorkItemsCount; }
        }
        /// <summary>
        /// Setting the title re-runs ManageMultiSelectionState, which writes to the toolbar views,
        /// so it may only be set after PrepareLayout has found them.
        /// </summary>
        public string HomeTitle {
            get { return homeTitle; }
            set { homeTitle = value; ManageMultiSelectionState(); }
        }
        public string HomeSubTitle {
            get { return homeSubTitle; }
            set { homeSubTitle = value; ManageMultiSelectionState(); }
        }

        /// <summary>
        /// Only inflates the layout; view lookup and data loading wait for OnPostCreate.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState) {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.home);
        }

        /// <summary>
        /// Order matters: PrepareLayout must find the views and hook the handlers before LoadData
        /// writes to them. LoadData is started without awaiting, so this method returns while the
        /// requests are still running; LoadData reports its own errors.
        /// </summary>
        protected override void OnPostCreate(Bundle savedInstanceState) {
            base.OnPostCreate(savedInstanceState);
            MelvovanApp.NotificationsSystem.RegisterForPushNotifications();
            PrepareLayout();
            LoadData();
        }

        /// <summary>
        /// Back first leaves work-item multi-selection; otherwise it sends the task to the
        /// background instead of finishing, so this activity stays alive.
        /// </summary>
        public override void OnBackPressed() {
            if (employeeWorkItems != null && employeeWorkItems.WorkItemsMultiSelectionMode) {
                employeeWorkItems.WorkItemsMultiSelectionMode = false;
                return;
            }
            MoveTaskToBack(false);
        }

        /// <summary>
        /// Registration is repeated on every resume, not only on first creation.
        /// </summary>
        protected override void OnPostResume() {
            base.OnPostResume();
            MelvovanApp.NotificationsSystem.RegisterForPushNotifications();
        }

        /// <summary>
        /// Looks up all views, then runs the Set* helpers that depend on them. The app bar starts
        /// collapsed and is only expanded once ShowEmployeeDetails has a profile to show.
        /// </summary>
        public void PrepareLayout() {
            uiHomeAppBar = FindViewById<AppBarLayout>(Resource.Id.ui_home_app_bar);
            uiHomeCollapsingToolbarLayout = FindViewById<CollapsingToolbarLayout>(Resource.Id.ui_home_collapsing_toolbar_layout);
            uiHomeToolbarHeader = FindViewById<RelativeLayout>(Resource.Id.ui_home_toolbar_header);
            uiHomeToolbarHeaderAvatar = FindViewById<ImageView>(Resource.Id.ui_home_toolbar_header_avatar);
            uiHomeToolbarHeaderSubtitle = FindViewById<TextView>(Resource.Id.ui_home_toolbar_header_subtitle);
            uiHomeToolbar = FindViewById<Toolbar>(Resource.Id.ui_home_toolbar);
            uiDrawerLayout = FindViewById<DrawerLayout>(Resource.Id.ui_home_drawer_layout);
            uiHomeNavigationView = FindViewById<NavigationView>(Resource.Id.ui_home_navigation_view);
            uiHomeTabLayout = FindViewById<TabLayout>(Resource.Id.ui_home_tab_layout);
            uiHomeViewPager = FindViewById<ViewPager>(Resource.Id.ui_home_view_pager);
            uiHomeFloatingButton = FindViewById<FloatingActionButton>(Resource.Id.ui_home_floating_button);
            // The drawer's header views live in header view 0 of the NavigationView, not in the
            // activity layout, so they are found through it.
            var headerView = uiHomeNavigationView.GetHeaderView(0);
            uiHomeNavigationViewHeaderImage = headerView.FindViewById<ImageView>(Resource.Id.ui_home_navigation_view_header_image);
            uiHomeNavigationViewEmployeeAvatar = headerView.FindViewById<ImageView>(Resource.Id.ui_home_navigation_view_employee_avatar);
            uiHomeNavigationViewEmployeeName = headerView.FindViewById<TextView>(Resource.Id.ui_home_navigation_view_employee_name);
            SetAbstractImage();
            SetToolbar();
            SetNavigationView();
            SetTabs();
            SetFloatingButton();
            uiHomeAppBar.SetExpanded(false);
        }
        /// <summary>
        /// Shows the default avatar and styled name colour until the profile arrives, then routes
        /// drawer taps to UiHomeNavigationView_NavigationItemSelected.
        /// </summary>
        private void SetNavigationView() {
            if (uiHomeNavigationView != null) {
                uiHomeNavigationViewEmployeeAvatar.SetImageDrawable(Graphics.DefaultAvatarNormal);
                uiHomeNavigationViewEmployeeName.SetTextColor(Graphics.SpecialPrimaryTextColor);
                uiHomeNavigationView.NavigationItemSelected += UiHomeNavigationView_NavigationItemSelected;
            }
        }

        private void SetAbstractImage() {
            ApplyAppBarStyle(uiHomeAppBar);
            Graphics.SetViewAbstractImageBackground(uiHomeNavigationViewHeaderImage, "navigationView");
        }

        /// <summary>
        /// Subscribes to app bar scrolling, which drives the header fade and the expanded or
        /// collapsed title layout. Clearing the title and subtitle here also runs
        /// ManageMultiSelectionState once, which sets the drawer icon and the send icon.
        /// </summary>
        private void SetToolbar() {
            uiHomeToolbarHeaderAvatar.SetImageDrawable(Graphics.DefaultAvatarLarge);
            uiHomeAppBar.OffsetChanged += UiHomeAppBar_OffsetChanged;
            HomeTitle = "";
            HomeSubTitle = "";
            avatarCountBadgeLayoutParams = new RelativeLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            avatarCountBadgeLayoutParams.AddRule(LayoutRules.EndOf, uiHomeToolbarHeaderAvatar.Id);
            // The badge sits just after the avatar, pulled left by an eighth of the FAB size and
            // lowered by a quarter of it; for a 168 px size that gives MarginStart -21 and
            // TopMargin 42.
            avatarCountBadgeLayoutParams.MarginStart = -(int)Resources.GetDimension(Resource.Dimension.design_fab_size_normal) / 8;
            avatarCountBadgeLayoutParams.TopMargin = (int)Resources.GetDimension(Resource.Dimension.design_fab_size_normal) / 4;
        }

        /// <summary>
        /// Tab order is fixed: dashboard at index 0 and work items at index 1. The icon list and
        /// ShowCountBadge's GetTabAt(1) depend on that order.
        /// </summary>
        private void SetTabs() {
            TabAdapter tabAdapter = new TabAdapter(SupportFragmentManager);
            User user = CachedDataObjects.User;
            tabAdapter.AddFragment(typeof(EmployeeDashboardFragement), GetString(Resource.String.employee_dashboard_title));
            tabAdapter.AddFragment(typeof(EmployeeWorkItemsFragement), GetString(Resource.String.work_items_title));
            uiHomeViewPager.Adapter = tabAdapter;
            uiHomeTabLayout.SetupWithViewPager(uiHomeViewPager);
            List<Drawable> tabIconsList = new List<Drawable> { GetDrawable(Resource.Drawable.human_resources), GetDrawable(Resource.Drawable.work_items) };
            CreateCustomTabStrips(uiHomeTabLayout, tabIconsList);
            uiHomeViewPager.PageSelected += UiHomeViewPager_PageSelected;
            // Applies the initial tab appearance; later changes come from the PageSelected
            // handler.
            ReflectTabsStates(uiHomeTabLayout);
            tabCountBadgelayoutParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.WrapContent);
            tabCountBadgelayoutParams.Gravity = GravityFlags.Bottom;
            // The tab badge is bottom-aligned with a start margin of 10 pixels, not
            // density-scaled.
            tabCountBadgelayoutParams.MarginStart = 10;
        }

        private void SetFloatingButton() {
            uiHomeFloatingButton.Click += UiHomeFloatingButton_Click;
        }

        /// <summary>
        /// The inflated menu holds the refresh item handled in OnOptionsItemSelected.
        /// </summary>
        public override bool OnCreateOptionsMenu(IMenu menu) {
            MenuInflater.Inflate(Resource.Menu.home, menu);
            return true;
        }

        /// <summary>
        /// Modules are always requested in English. The drawer items are updated before the profile
        /// loads, so they still reflect the license if the profile fails. LoadEmployeeDetails
        /// catches its own errors, so ShowEmployeeDetails still runs and resets the header to
        /// defaults. A failure fetching modules skips both steps.
        /// </summary>
        private async Task LoadData() {
            try {
                CachedDataObjects.ClientModules = await MelvovanApp.LicenseAPIService.GetLicenseModules(Language.English);
                ManageDrawerMenuItems();
                await LoadEmployeeDetails();
                ShowEmployeeDetails();
            }
            catch (Exception ex) {
                MelvovanApp.HandleException(ex, this, AlertDisplayMode.Dialog);
            }
        }
        /// <summary>
        /// Clears every cached image and reapplies the drawer background so it is fetched again. It
        /// then starts the activity's LoadData without awaiting it, so the fragment reloads begin
        /// before the profile has arrived.
        /// </summary>
        private async Task RefreshData() {
            await Graphics.ClearCachedImagesAsync(CacheType.All);
            SetAbstractImage();
            LoadData();
            if (employeeDashBoard != null) {
                employeeDashBoard.LoadData();
            }
            if (employeeWorkItems != null) {
                employeeWorkItems.LoadData();
            }
        }
        /// <summary>
        /// Each module's drawer item is visible only when the license list contains that module;
        /// the development-center item follows ConcurrentApplication. When the list is null, the
        /// items keep their inflated visibility.
        /// </summary>
        private void ManageDrawerMenuItems() {
            if (CachedDataObjects.ClientModules != null) {
                uiHomeNavigationView.Menu.FindItem(Resource.Id.sidemenu_melvovan_module_developmentcenter).SetVisible(CachedDataObjects.ClientModules.Any(m => m == MelvovanModules.ConcurrentApplication));
                uiHomeNavigationView.Menu.FindItem(Resource.Id.sidemenu_melvovan_module_performancemanagement).SetVisible(CachedDataObjects.ClientModules.Any(m => m == MelvovanModules.PerformanceManagement));
            }
        }

        /// <summary>
        /// With no cached user, the null-conditional passes a null employee number to the service.
        /// On failure, employeeDetails keeps its previous value.
        /// </summary>
        private async Task LoadEmployeeDetails() {
            try {
                employeeDetails = await MelvovanApp.HumanResourcesService.GetEmployeeProfileAsync(CachedDataObjects.User?.EmployeeNumber, MelvovanApp.CurrentLanguage);
            } catch (Exception ex) {
                MelvovanApp.HandleException(ex, this, AlertDisplayMode.Dialog);
            }
        }

        private void ShowEmployeeDetails() {
            // Note that employeeDetails may be null if the employee is not found or if the request has failed.
            if (uiHomeToolbar != null) {
                // Reset to default state in case of refreshing employee details.
                HomeTitle = "";
                // The title and subtitle are cleared through their setters, so the toolbar text is
                // redrawn immediately.
                HomeSubTitle = "";
                uiHomeToolbarHeaderAvatar.SetImageDrawable(Graphics.DefaultAvatarLarge);
                uiHomeNavigationViewEmployeeAvatar.SetImageDrawable(Graphics.DefaultAvatarNormal);
                uiHomeNavigationViewEmployeeName.Text = "";
                // Refreshes the work-items badge along with the header reset.
                ShowCountBadge();
                if (employeeDetails != null) {
                    // Arabic locale uses the AR name fields, otherwise EN. First name "Sara" and
                    // family name "Ali" give "Sara Ali", shown both in the toolbar and in the
                    // drawer.
                    string title = MelvovanApp.IsArabicLocale ? employeeDetails.FirstNameAR + " " + employeeDetails.FamilyNameAR : employeeDetails.FirstNameEN + " " + employeeDetails.FamilyNameEN;
                    HomeTitle = title;
                    HomeSubTitle = MelvovanApp.IsArabicLocale ? employeeDetails.PositionShortNameAR : employeeDetails.PositionShortNameEN;
                    uiHomeNavigationViewEmployeeName.Text = title;
                    // Replays the page-selected logic for the current tab, reapplying tab states
                    // and leaving multi-selection if the work-items tab is not showing.
                    UiHomeViewPager_PageSelected(uiHomeViewPager, new ViewPager.PageSelectedEventArgs(uiHomeViewPager.CurrentItem));
                    // One profile-picture URL feeds both avatars; only the requested size differs.
                    string avatarUrl = MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(CachedDataObjects.User?.EmployeeNumber, MelvovanApp.CurrentLanguage).Url;
                    Graphics.LoadAvatar(avatarUrl, uiHomeToolbarHeaderAvatar, AvatarSizeConstants.Large, (int)Graphics.SpecialPrimaryTextColorAlpha, -1);
                    Graphics.LoadAvatar(avatarUrl, uiHomeNavigationViewEmployeeAvatar, AvatarSizeConstants.Normal, (int)Graphics.SpecialPrimaryTextColorAlpha, -1);
                    // Expanding the bar reveals the header now that it holds real data.
                    uiHomeAppBar.SetExpanded(true);
                }
            }
        }

        /// <summary>
        /// Only the work-items tab (index 1) gets a badge. An empty string is passed when the
        /// fragment is missing or its count is zero.
        /// </summary>
        private void ShowCountBadge() {
            string notificationsCountValue = TotalNotifications > 0 ? TotalNotifications.ToString() : "";
            string workItemsCountValue = employeeWorkItems != null && employeeWorkItems.WorkItemsCount > 0 ? employeeWorkItems.WorkItemsCount.ToString() : "";
            Utils.SetCountBadge((ViewGroup)uiHomeTabLayout.GetTabAt(1).CustomView, workItemsCountValue, (int)Graphics.SpecialAccentTextColor, (int)Graphics.SpecialAccentColor, tabCountBadgelayoutParams);
        }

        /// <summary>
        /// In multi-selection the home icon becomes close and the floating button becomes a check.
        /// The selection count goes where there is room, judged by the header visibility set in
        /// UiHomeAppBar_OffsetChanged. The count is formatted with "n0", so 1234 becomes "1,234"
        /// under an English culture.
        /// </summary>
        private void ManageMultiSelectionState() {
            if (employeeWorkItems != null && employeeWorkItems.WorkItemsMultiSelectionMode) {
                string msmSelectionPattern = string.Format(GetString(Resource.String.multi_selection_pattern),
                    employeeWorkItems.SelectedItemsCount.ToString("n0"));
                ApplyHomeHomeButton(GetDrawable(Resource.Drawable.ic_close));
                uiHomeFloatingButton.SetImageDrawable(GetDrawable(Resource.Drawable.ic_check_multiple));
                // Expanded: the title stays the name and the subtitle line shows the selection
                // text.
                if (uiHomeToolbarHeader.Visibility == ViewStates.Visible) { // expanded
                    uiHomeCollapsingToolbarLayout.Title = HomeTitle;
                    uiHomeToolbarHeaderSubtitle.Text = msmSelectionPattern;
                } else { // collapsed
                    // Collapsed: the subtitle is out of view, so the selection text is appended to
                    // the title, for example "Sara Ali (3 selected)" if the pattern yields "3
                    // selected".
                    uiHomeCollapsingToolbarLayout.Title = $"{HomeTitle} ({msmSelectionPattern})";
                    uiHomeToolbarHeaderSubtitle.Text = HomeSubTitle;
                }
            } else {
                ApplyHomeHomeButton(GetDrawable(Resource.Drawable.ic_navigation_drawer));
                uiHomeFloatingButton.SetImageDrawable(GetDrawable(Resource.Drawable.ic_send));
                uiHomeCollapsingToolbarLayout.Title = HomeTitle;
                uiHomeToolbarHeaderSubtitle.Text = HomeSubTitle;
            }
        }

        /// <summary>
        /// The name comes from the collapsing toolbar's title, which in collapsed multi-selection
        /// includes the selection suffix. The tab index is passed as a string, and the employee
        /// number is null when no profile has loaded.
        /// </summary>
        private void ShowEmployeeProfile(int tabIndex) {
            Intent profileActivity = new Intent(this, typeof(ProfileActivity));
            string title = uiHomeCollapsingToolbarLayout.Title;
            string subTitle = HomeSubTitle;
            profileActivity.PutExtra("employeeNumber", employeeDetails?.Number);
            profileActivity.PutExtra("employeeName", title);
            profileActivity.PutExtra("employeePosition", subTitle);
            profileActivity.PutExtra("tabIndex", tabIndex.ToString());
            StartActivity(profileActivity);
        }

        /// <summary>
        /// Opens only when a cached user exists; otherwise the tap does nothing.
        /// </summary>
        private void ShowSelfServicesList() {
            Intent selfservicesList = new Intent(this, typeof(SelfServicesListActivity));
            if (CachedDataObjects.User != null) {
                StartActivity(selfservicesList);
            }
        }

        private void ShowPaySlips() {
            Intent paySlips = new Intent(this, typeof(PaySlipsActivity));
            StartActivity(paySlips);
        }
        private void ShowAbsenceHistory() {
            Intent absenceHistory = new Intent(this, typeof(AbsenceHistoryActivity));
            StartActivity(absenceHistory);
        }
        private void ShowAppraisalHistory() {
            Intent appraisalHistory = new Intent(this, typeof(AppraisalHistoryActivity));
            StartActivity(appraisalHistory);
        }
        private void ShowTrainingHistory() {
            Intent trainingHistory = new Intent(this, typeof(TrainingHistoryActivity));
            StartActivity(trainingHistory);
        }
        private void ShowBasicSalaryHistory() {
            Intent basicSalaryHistory = new Intent(this, typeof(BasicSalaryHistoryActivity));
            StartActivity(basicSalaryHistory);
        }
        private void ShowPendingRequests() {
            Intent pendingRequests = new Intent(this, typeof(PendingRequestsActivity));
            StartActivity(pendingRequests);
        }
        private void ShowConcurrentOutput() {
            Intent concurrentOutput = new Intent(this, typeof(ConcurrentOutputActivity));
            StartActivity(concurrentOutput);
        }
        private void ShowLearningHome() {
            Intent learningHome = new Intent(this, typeof(LearningActivity));
            StartActivity(learningHome);
        }
        private void ShowPerformanceManagement() {
            Intent performanceManaegement = new Intent(this, typeof(PerformanceManagementActivity));
            StartActivity(performanceManaegement);
        }
        /// <summary>
        /// Captures the language before opening Settings. Request code 1 is what OnActivityResult
        /// matches.
        /// </summary>
        private void ShowSettings() {
            currentLanguage = MelvovanApp.CurrentLanguage;
            Intent settings = new Intent(this, typeof(SettingsActivity));
            StartActivityForResult(settings, 1);
        }
        private void ShowAbout() {
            Intent about = new Intent(this, typeof(AboutActivity));
            StartActivity(about);
        }
        public override bool OnOptionsItemSelected(IMenuItem item) {
            switch (item.ItemId) {
                // The home button closes multi-selection first; only outside that mode does it
                // open the drawer.
                case Android.Resource.Id.Home: // Drawer button.
                    if (employeeWorkItems != null && employeeWorkItems.WorkItemsMultiSelectionMode) {
                        employeeWorkItems.WorkItemsMultiSelectionMode = false;
                    } else {
                        uiDrawerLayout.OpenDrawer((int)GravityFlags.Start);
                    }
                    return true;
                case Resource.Id.ui_home_appbar_item_refresh:
                    // Refresh is started without awaiting; the handler returns at once.
                    RefreshData();
                    return true;
                default:
                    return base.OnOptionsItemSelected(item);
            }
        }
        /// <summary>
        /// Fragments reach the activity here, including ones the fragment manager restores, so this
        /// is where references are captured and the work-items events are subscribed.
        /// </summary>
        public override void OnAttachFragment(Android.Support.V4.App.Fragment fragment) {
            base.OnAttachFragment(fragment);
            if (fragment is EmployeeDashboardFragement) {
                employeeDashBoard = (EmployeeDashboardFragement)fragment;
            } else if (fragment is EmployeeWorkItemsFragement) {
                employeeWorkItems = (EmployeeWorkItemsFragement)fragment;
                employeeWorkItems.WorkItemsLoaded += EmployeeWorkItems_WorkItemsLoaded;
                employeeWorkItems.MuliSelectionStateChanged += EmployeeWorkItems_MuliSelectionStateChanged;
                employeeWorkItems.SelectedItemsChanged += EmployeeWorkItems_SelectedItemsChanged;
            }
        }

        /// <summary>
        /// The drawer closes before any item is handled; ids not listed only close it.
        /// </summary>
        private void UiHomeNavigationView_NavigationItemSelected(object sender, NavigationView.NavigationItemSelectedEventArgs e) {
            uiDrawerLayout.CloseDrawers();
            switch (e.MenuItem.ItemId) {
                case Resource.Id.sidemenu_employee_personaldetails:
                    ShowEmployeeProfile((int)ParametersList.ProfileParamter.OverviewTab);
                    break;
                case Resource.Id.sidemenu_employee_jobdetails:
                    ShowEmployeeProfile((int)ParametersList.ProfileParamter.JobTab);
                    break;
                case Resource.Id.sidemenu_employee_services:
                    ShowSelfServicesList();
                    break;
                case Resource.Id.sidemenu_employee_requests:
                    ShowPendingRequests();
                    break;
                case Resource.Id.sidemenu_melvovan_module_developmentcenter:
                    ShowConcurrentOutput();
                    break;
                case Resource.Id.sidemenu_melvovan_module_performancemanagement:
                    ShowPerformanceManagement();
                    break;
                case Resource.Id.sidemenu_settings:
                    ShowSettings();
                    break;
                case Resource.Id.sidemenu_about:
                    ShowAbout();
                    break;
                case Resource.Id.sidemenu_logout:
                    // Logout asks for confirmation. Yes calls DoLogout with false, and Cancel has
                    // an empty handler, so the dialog just dismisses.
                    AlertDialog.Builder b = new AlertDialog.Builder(this);
                    b.SetCustomTitle(Utils.CreateDialogTitle(this, GetString(Resource.String.project_logout), Resource.Drawable.ic_logout));
                    LinearLayout logoutDialogContent = (LinearLayout)LayoutInflater.Inflate(Resource.Layout.dialog_decision_content, null, false);
                    logoutDialogContent.FindViewById<TextView>(Resource.Id.ui_dialog_decision_content_message).Text = GetString(Resource.String.logout_confirmation);
                    b.SetView(logoutDialogContent);
                    b.SetPositiveButton(GetString(Resource.String.project_yes), (o, okArgs) => {
                        MelvovanApp.DoLogout(this, false);
                    });
                    b.SetNegativeButton(GetString(Resource.String.project_cancel), (o, cancelArgs) => {
                    });
                    b.Create().Show();
                    break;
            }
        }
        /// <summary>
        /// Moving to any tab other than work items drops multi-selection, so the close and check
        /// icons never show over the dashboard.
        /// </summary>
        private void UiHomeViewPager_PageSelected(object sender, ViewPager.PageSelectedEventArgs e) {
            ReflectTabsStates(uiHomeTabLayout);
            if (e.Position != (int)ParametersList.HomeTab.WorkItems && employeeWorkItems != null && employeeWorkItems.WorkItemsMultiSelectionMode) {
                employeeWorkItems.WorkItemsMultiSelectionMode = false;
            }
        }

        /// <summary>
        /// The header fades with the scroll. With a TotalScrollRange of 300 and an offset of -150,
        /// alpha is 0.5.
        /// </summary>
        private void UiHomeAppBar_OffsetChanged(object sender, AppBarLayout.OffsetChangedEventArgs e) {
            // fade the toolbar header as it moves out of the visible area
            uiHomeToolbarHeader.Alpha = 1f - Math.Abs(e.VerticalOffset) / (float)uiHomeAppBar.TotalScrollRange;
            // ManageMultiSelectionState runs only at the fully expanded and fully collapsed ends,
            // because it reads the visibility set here to choose the title layout.
            if (e.VerticalOffset == 0) {
                uiHomeToolbarHeader.Visibility = ViewStates.Visible;
                ManageMultiSelectionState();
            } else if (Math.Abs(e.VerticalOffset) >= uiHomeAppBar.TotalScrollRange) {
                uiHomeToolbarHeader.Visibility = ViewStates.Invisible;
                ManageMultiSelectionState();
            } else {
                uiHomeToolbarHeader.Visibility = ViewStates.Visible;
            }
        }
        /// <summary>
        /// The floating button has two roles: it runs mass actions on the selected work items, or
        /// opens self-services.
        /// </summary>
        private void UiHomeFloatingButton_Click(object sender, System.EventArgs e) {
            if (employeeWorkItems != null && employeeWorkItems.WorkItemsMultiSelectionMode) {
                employeeWorkItems.PerformWorkListMassActions();
            } else {
                ShowSelfServicesList();
            }
        }
        /// <summary>
        /// Only handles a successful result from Settings (request code 1). A changed service URL
        /// forces a logout with true. Otherwise, a language differing from the snapshot taken in
        /// ShowSettings triggers Recreate, so the screen is rebuilt in the new language.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data) {
            if (resultCode == Result.Ok && requestCode == 1) {
                if (data != null && data.GetBooleanExtra("REQUEST_CHANGE_SERVICE_URL", false)) {
                    // the service url has already changed, so we should force logout to the app rebuilding api call before request login.
                    MelvovanApp.DoLogout(this, true);
                } else if (currentLanguage != CachedDataObjects.Language) {
                    Recreate();
                }
            }
        }

        /// <summary>
        /// Once the work items load, the badge count on the work-items tab is refreshed.
        /// </summary>
        private void EmployeeWorkItems_WorkItemsLoaded(object sender, EventArgs e) {
            ShowCountBadge();
        }
        /// <summary>
        /// Entering or leaving selection mode swaps the icons and the title layout.
        /// </summary>
        private void EmployeeWorkItems_MuliSelectionStateChanged(object sender, bool e) {
            ManageMultiSelectionState();
        }
        /// <summary>
        /// Each selection change rewrites the count shown in the title or subtitle.
        /// </summary>
        private void EmployeeWorkItems_SelectedItemsChanged(object sender, int e) {
            ManageMultiSelectionState();
        }
    }
}
