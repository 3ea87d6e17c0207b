/*
 * Loads and shows an employee dashboard of up to six cards inside a pull-to-refresh container:
 * accrual balances, the latest pay slip, and the latest absence, appraisal, training and basic
 * salary entries. When the view is created, ReadArguments reads the start URL and the target
 * employee from the fragment arguments. PrepareLayout then binds the views and handlers, and
 * LoadData fetches the list of available self-services and takes one data URL per section from it.
 * LoadData then fetches each section in turn and shows or hides the cards. The fields carry this
 * state between the load steps and the click handlers, which expand or collapse card bodies or
 * open a section's full-history activity with that section's URL; a pull-down refresh reruns the
 * same load.
 */
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Melvovan.Droid.Helpers;
using Melvovan.Shared;
using Melvovan.Shared.Models;
using Melvovan.Shared.Services;
using FFImageLoading.Views;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Melvovan.Droid.Fragments
{
    /// <summary>
    /// The fragment expects an arguments bundle. OnCreate ignores savedInstanceState, so every view
    /// creation fetches everything again from the network.
    /// </summary>
    public class EmployeeDashboardFragement : Fragment
    {
        /// <summary>
        /// The Android framework calls this empty constructor when it re-creates the fragment, so
        /// all inputs arrive through the Arguments bundle that ReadArguments reads.
        /// </summary>
        public EmployeeDashboardFragement()
        {
        }

        /// <summary>
        /// LoadEmployeeDashboard fills these section fields. A list is replaced only when its URL
        /// is non-blank, and none is cleared before a reload. A section whose URL turns blank on
        /// refresh therefore keeps the data from the previous load, and ShowEmployeeDashboard still
        /// shows it.
        /// </summary>
        List<EmployeeAccrualBalances> employeeAccrualBalances;
        List<PaySlip> employeePaySlips;
        /// <summary>
        /// This is the pay slip with the greatest ACTION_CONTEXT_ID, and employeePaySlipDetails
        /// below holds the details of this slip only.
        /// </summary>
        PaySlip lastEmployeePaySlip;
        List<PaySlipDetails> employeePaySlipDetails;
        List<EmployeeAbsenceHistory> employeeAbsenceHistory;
        /// <summary>
        /// Each last... field holds the first entry of its list after a newest-first sort by start
        /// date. A null value here makes ShowEmployeeDashboard hide that section's card.
        /// </summary>
        EmployeeAbsenceHistory lastEmployeeAbsenceHistory;
        List<EmployeeAppraisalHistory> employeeAppraisalHistory;
        EmployeeAppraisalHistory lastEmployeeAppraisalHistory;
        List<EmployeeTrainingHistory> employeeTrainingHistory;
        EmployeeTrainingHistory lastEmployeeTrainingHistory;
        List<EmployeeBasicSalaryHistory> employeeBasicSalaryHistory;
        EmployeeBasicSalaryHistory lastEmployeeBasicSalaryHistory;

        /// <summary>
        /// employeeDashboardsUrl and the appraisal URL start from the arguments, while LoadData
        /// sets every section URL from that section's "dashboardInfo" link. LoadEmployeeDashboard
        /// skips any section whose URL is null, empty or whitespace.
        /// </summary>
        string employeeDashboardsUrl = "";
        string employeeAccrualBalancesUrl = "";
        string employeePaySlipsUrl = "";
        string employeeAbsenceHistoryUrl = "";
        string employeeTrainingHistoryUrl = "";
        string employeeAppraisalHistoryUrl = "";
        string employeeBasicSalaryHistoryUrl = "";

        /// <summary>
        /// This is the pull-to-refresh container. Its Refresh event reruns LoadData, and its
        /// Refreshing flag is the only loading indicator this fragment shows.
        /// </summary>
        SwipeRefreshLayout uiEmployeeDashboardSwipeRefresh;

        /// <summary>
        /// PrepareLayout binds these per-section views once per view creation.
        /// ShowEmployeeDashboard makes each card Visible or Gone, and the toggle buttons expand and
        /// collapse the body layouts inside the cards.
        /// </summary>
        CardView uiAccrualBalancesCardLayout;
        CardView uiPaySlipCardLayout;
        CardView uiAbsenceHistoryCardLayout;
        CardView uiAppraisalHistoryCardLayout;
        CardView uiTrainingHistoryCardLayout;
        CardView uiBasicSalaryHistoryCardLayout;

        LinearLayout uiAccrualBalancesBodyLayout;
        LinearLayout uiPaySlipBodyLayout;
        LinearLayout uiPaySlipDetailsLayout;
        LinearLayout uiAbsenceHistoryBodyLayout;
        LinearLayout uiAppraisalHistoryBodyLayout;
        LinearLayout uiTrainingHistoryBodyLayout;
        LinearLayout uiBasicSalaryHistoryBodyLayout;

        ImageViewAsync uiAccrualBalancesIcon;
        ImageViewAsync uiPaySlipIcon;
        ImageViewAsync uiAbsenceHistoryIcon;
        ImageViewAsync uiAppraisalHistoryIcon;
        ImageViewAsync uiTrainingHistoryIcon;
        ImageViewAsync uiBasicSalaryHistoryIcon;

        ImageButton uiAccrualBalancesToggle;
        ImageButton uiPaySlipToggle;
        ImageButton uiAbsenceHistoryToggle;
        ImageButton uiAppraisalHistoryToggle;
        ImageButton uiTrainingHistoryToggle;
        ImageButton uiBasicSalaryHistoryToggle;

        View uiAccrualBalancesLine;
        View uiPaySlipLine;
        View uiAbsenceHistoryLine;
        View uiAppraisalHistoryLine;
        View uiTrainingHistoryLine;
        View uiBasicSalaryHistoryLine;

        /// <summary>
        /// uiTogglePaySlipDetails switches the pay slip details block on and off. Each uiAll...
        /// label opens the full-history activity for its own section.
        /// </summary>
        TextView uiTogglePaySlipDetails;
        TextView uiAllPaySlips;
        TextView uiAllAbsenceHistory;
        TextView uiAllAppraisalHistory;
        TextView uiAllTrainingHistory;
        TextView uiAllBasicSalaryHistory;

        /// <summary>
        /// These are the self-services entries matched by DASHBOARD_CODE. Each supplies its card's
        /// title in Arabic and English and the link to its data, and is null when the services list
        /// has no entry with that code.
        /// </summary>
        EmployeeDashboard employeeAccrualBalancesDashboardInfo;
        EmployeeDashboard employeePaySlipsDashboardInfo;
        EmployeeDashboard employeeAbsenceHistoryDashboardInfo;
        EmployeeDashboard employeeTrainingHistoryDashboardInfo;
        EmployeeDashboard employeeAppraisalHistoryDashboardInfo;
        EmployeeDashboard employeeBasicSalaryHistoryDashboardInfo;

        /// <summary>
        /// Holds the target employee read from the arguments, or null. Every full-history activity
        /// receives it serialized as JSON.
        /// </summary>
        TargetEmployee targetEmployeeInfo;

        /// <summary>
        /// True from the start of LoadData until its finally block runs.
        /// </summary>
        bool isLoading = false;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// Inflation goes through ClientTheme with attachToRoot false, because the fragment manager
        /// adds the returned view to the container itself.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return ClientTheme.InflateThemedContent(inflater, Resource.Layout.layoutEmployeeDashboard, container, false);
        }

        /// <summary>
        /// The order of these calls matters. ReadArguments supplies the URL that LoadData fetches
        /// first, and PrepareLayout must bind the swipe refresh view before LoadData posts to it.
        /// LoadData is not awaited, so this method returns at LoadData's first await and the cards
        /// fill in later.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            ReadArguments();

            PrepareLayout();

            LoadData();
        }

        void PrepareLayout()
        {
            // These lookups go through the fragment's View property, which is set once
            // OnCreateView has returned. Each id must exist in the inflated layout, because
            // attaching handlers below to a null view would throw.
            uiEmployeeDashboardSwipeRefresh = View.FindViewById<SwipeRefreshLayout>(Resource.Id.uiEmployeeDashboardSwipeRefresh);

            uiAccrualBalancesCardLayout = View.FindViewById<CardView>(Resource.Id.uiAccrualBalancesCardLayout);
            uiPaySlipCardLayout = View.FindViewById<CardView>(Resource.Id.uiPaySlipCardLayout);
            uiAbsenceHistoryCardLayout = View.FindViewById<CardView>(Resource.Id.uiAbsenceHistoryCardLayout);
            uiAppraisalHistoryCardLayout = View.FindViewById<CardView>(Resource.Id.uiAppraisalHistoryCardLayout);
            uiTrainingHistoryCardLayout = View.FindViewById<CardView>(Resource.Id.uiTrainingHistoryCardLayout);
            uiBasicSalaryHistoryCardLayout = View.FindViewById<CardView>(Resource.Id.uiBasicSalaryHistoryCardLayout);

            uiAccrualBalancesBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiAccrualBalancesBodyLayout);
            uiPaySlipBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiPaySlipBodyLayout);
            uiPaySlipDetailsLayout = View.FindViewById<LinearLayout>(Resource.Id.uiPaySlipDetailsLayout);
            uiAbsenceHistoryBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiAbsenceHistoryBodyLayout);
            uiAppraisalHistoryBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiAppraisalHistoryBodyLayout);
            uiTrainingHistoryBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiTrainingHistoryBodyLayout);
            uiBasicSalaryHistoryBodyLayout = View.FindViewById<LinearLayout>(Resource.Id.uiBasicSalaryHistoryBodyLayout);

            uiAccrualBalancesIcon = View.FindViewById<ImageViewAsync>(Resource.Id.uiAccrualBalancesIcon);
            uiPaySlipIcon = View.FindViewById<ImageViewAsync>(Resource.Id.uiPaySlipIcon);
            uiAbsenceHistoryIcon = View.FindViewById<ImageViewAsync>(Resource.Id.uiAbsenceHistoryIcon);
            uiAppraisalHistoryIcon = View.FindViewById<ImageViewAsync>(Resource.Id.uiAppraisalHistoryIcon);
            uiTrainingHistoryIcon = View.FindViewById<ImageViewAsync>(Resource.Id.uiTrainingHistoryIcon);
            uiBasicSalaryHistoryIcon = View.FindViewById<ImageViewAsync>(Resource.Id.uiBasicSalaryHistoryIcon);

            uiAccrualBalancesToggle = View.FindViewById<ImageButton>(Resource.Id.uiAccrualBalancesToggle);
            uiPaySlipToggle = View.FindViewById<ImageButton>(Resource.Id.uiPaySlipToggle);
            uiAbsenceHistoryToggle = View.FindViewById<ImageButton>(Resource.Id.uiAbsenceHistoryToggle);
            uiAppraisalHistoryToggle = View.FindViewById<ImageButton>(Resource.Id.uiAppraisalHistoryToggle);
            uiTrainingHistoryToggle = View.FindViewById<ImageButton>(Resource.Id.uiTrainingHistoryToggle);
            uiBasicSalaryHistoryToggle = View.FindViewById<ImageButton>(Resource.Id.uiBasicSalaryHistoryToggle);

            uiAccrualBalancesLine = View.FindViewById<View>(Resource.Id.uiAccrualBalancesLine);
            uiPaySlipLine = View.FindViewById<View>(Resource.Id.uiPaySlipLine);
            uiAbsenceHistoryLine = View.FindViewById<View>(Resource.Id.uiAbsenceHistoryLine);
            uiAppraisalHistoryLine = View.FindViewById<View>(Resource.Id.uiAppraisalHistoryLine);
            uiTrainingHistoryLine = View.FindViewById<View>(Resource.Id.uiTrainingHistoryLine);
            uiBasicSalaryHistoryLine = View.FindViewById<View>(Resource.Id.uiBasicSalaryHistoryLine);

            uiTogglePaySlipDetails = View.FindViewById<TextView>(Resource.Id.uiTogglePaySlipDetails);
            uiAllPaySlips = View.FindViewById<TextView>(Resource.Id.uiAllPaySlips);
            uiAllAbsenceHistory = View.FindViewById<TextView>(Resource.Id.uiAllAbsenceHistory);
            uiAllAppraisalHistory = View.FindViewById<TextView>(Resource.Id.uiAllAppraisalHistory);
            uiAllTrainingHistory = View.FindViewById<TextView>(Resource.Id.uiAllTrainingHistory);
            uiAllBasicSalaryHistory = View.FindViewById<TextView>(Resource.Id.uiAllBasicSalaryHistory);


            // Handlers are attached once per view creation, and every later reload reuses them.
            uiEmployeeDashboardSwipeRefresh.Refresh += UiEmployeeDashboardSwipeRefresh_Refresh;
            uiAccrualBalancesToggle.Click += UiAccrualBalancesToggle_Click;
            uiPaySlipToggle.Click += UiPaySlipToggle_Click;
            uiAbsenceHistoryToggle.Click += UiAbsenceHistoryToggle_Click;
            uiAppraisalHistoryToggle.Click += UiAppraisalHistoryToggle_Click;
            uiTrainingHistoryToggle.Click += UiTrainingHistoryToggle_Click;
            uiBasicSalaryHistoryToggle.Click += UiBasicSalaryHistoryToggle_Click;

            uiTogglePaySlipDetails.Click += UiTogglePaySlipDetails_Click;
            uiAllPaySlips.Click += UiAllPaySlips_Click;
            uiAllAbsenceHistory.Click += UiAllAbsenceHistory_Click;
            uiAllAppraisalHistory.Click += UiAllAppraisalHistory_Click;
            uiAllTrainingHistory.Click += UiAllTrainingHistory_Click;
            uiAllBasicSalaryHistory.Click += UiAllBasicSalaryHistory_Click;
        }

        void ReadArguments()
        {
            // Arguments must be non-null, so a fragment created without a bundle throws here. A
            // key missing from the bundle gives null.
            employeeDashboardsUrl = Arguments.GetString("employeeDashboardsUrl");
            // If the self-services list comes back non-null, LoadData overwrites this value with
            // the appraisal entry's link.
            employeeAppraisalHistoryUrl = Arguments.GetString("employeeAppraisalHistoryUrl");

            // A missing or whitespace value leaves targetEmployeeInfo null instead of attempting
            // deserialization.
            targetEmployeeInfo = !string.IsNullOrWhiteSpace(Arguments.GetString("targetEmployeeInfo"))
                                        ? Common.DeserializeObjectJson<TargetEmployee>(Arguments.GetString("targetEmployeeInfo"))
                                        : null;
        }

        /// <summary>
        /// Fetches the list of self-services open to this employee, then each section's data, then
        /// builds the cards. Runs on first view creation and on every pull-down refresh. Any
        /// exception from a fetch or from building a card goes to MelvovanApp.HandleException, and
        /// the sections after it are neither loaded nor shown.
        /// </summary>
        public async System.Threading.Tasks.Task LoadData()
        {
            try
            {
                isLoading = true;

                // Posting queues ShowLoadingProgress on the swipe view's message queue, so the
                // indicator is set on the UI thread after any work already queued there.
                uiEmployeeDashboardSwipeRefresh.Post(new CustomRunnable(ShowLoadingProgress));

                // First network call: it returns the self-services this employee may use, which
                // decide the sections. "AOID" is passed exactly as given.
                List<EmployeeDashboard> employeeDashboardsInfo = await EmployeeDashboardDataService.GetEmployeeAvailableSelfServicesAsync(employeeDashboardsUrl, "AOID");

                // When the list is null, neither the entries nor the URLs change, so values from
                // an earlier load (or the initial blanks) stay in use.
                if (employeeDashboardsInfo != null)
                {
                    // Find returns the first entry whose upper-cased code equals the constant, so
                    // a code such as "dashboard_pay_slips" still matches. It returns null when no
                    // entry matches.
                    employeeAccrualBalancesDashboardInfo = employeeDashboardsInfo.Find(item => item.DASHBOARD_CODE.ToUpper() == "DASHBOARD_ACCRUAL_BALANCES");
                    employeePaySlipsDashboardInfo = employeeDashboardsInfo.Find(item => item.DASHBOARD_CODE.ToUpper() == "DASHBOARD_PAY_SLIPS");
                    employeeAbsenceHistoryDashboardInfo = employeeDashboardsInfo.Find(item => item.DASHBOARD_CODE.ToUpper() == "DASHBOARD_ABSENCE_HISTORY");
                    employeeTrainingHistoryDashboardInfo = employeeDashboardsInfo.Find(item => item.DASHBOARD_CODE.ToUpper() == "DASHBOARD_TRAINING_HISTORY");
                    employeeAppraisalHistoryDashboardInfo = employeeDashboardsInfo.Find(item => item.DASHBOARD_CODE.ToUpper() == "DASHBOARD_APPRAISAL_HISTORY");
                    employeeBasicSalaryHistoryDashboardInfo = employeeDashboardsInfo.Find(item => item.DASHBOARD_CODE.ToUpper() == "DASHBOARD_BASIC_SALARY_HISTORY");

                    // The ?. operator turns a missing entry into a null link list for GetLinkUrl.
                    // The section is loaded later only if the resulting URL is non-blank.
                    employeeAccrualBalancesUrl = Common.GetLinkUrl(employeeAccrualBalancesDashboardInfo?.apiLinks, "dashboardInfo");
                    employeePaySlipsUrl = Common.GetLinkUrl(employeePaySlipsDashboardInfo?.apiLinks, "dashboardInfo");
                    employeeAbsenceHistoryUrl = Common.GetLinkUrl(employeeAbsenceHistoryDashboardInfo?.apiLinks, "dashboardInfo");
                    employeeTrainingHistoryUrl = Common.GetLinkUrl(employeeTrainingHistoryDashboardInfo?.apiLinks, "dashboardInfo");
                    employeeAppraisalHistoryUrl = Common.GetLinkUrl(employeeAppraisalHistoryDashboardInfo?.apiLinks, "dashboardInfo");
                    employeeBasicSalaryHistoryUrl = Common.GetLinkUrl(employeeBasicSalaryHistoryDashboardInfo?.apiLinks, "dashboardInfo");
                }

                // Sections are fetched one after another, so the total wait is the sum of all the
                // calls. An exception from any fetch jumps to the catch block, and
                // ShowEmployeeDashboard does not run.
                await LoadEmployeeDashboard();

                ShowEmployeeDashboard();
            }
            catch (Exception ex)
            {
                // After a caught error, cards keep whatever visibility and content they had before
                // this load.
                MelvovanApp.HandleException(ex, Context);
            }
            finally
            {
                // The finally block hides the indicator through the same queue after a success and
                // after a caught exception alike.
                uiEmployeeDashboardSwipeRefresh.Post(new CustomRunnable(HideLoadingProgress));

                isLoading = false;
            }
        }

        /// <summary>
        /// Runs as a posted callback; setting Refreshing true shows the spinner without firing the
        /// Refresh event.
        /// </summary>
        void ShowLoadingProgress()
        {
            uiEmployeeDashboardSwipeRefresh.Refreshing = true;
        }

        void HideLoadingProgress()
        {
            uiEmployeeDashboardSwipeRefresh.Refreshing = false;
        }

        async System.Threading.Tasks.Task LoadEmployeeDashboard()
        {
            // Accrual balances are fetched with an empty second argument and are not sorted. A
            // non-null empty list still makes the card visible.
            if (!string.IsNullOrWhiteSpace(employeeAccrualBalancesUrl))
            {
                employeeAccrualBalances = await EmployeeDataService.GetEmployeeAccrualBalancesAsync(employeeAccrualBalancesUrl, "");
            }

            if (!string.IsNullOrWhiteSpace(employeePaySlipsUrl))
            {
                employeePaySlips = await EmployeeDataService.GetEmployeePaySlipsAsync(employeePaySlipsUrl);

                if (employeePaySlips != null)
                {
                    // The latest pay slip is the one with the greatest ACTION_CONTEXT_ID; for
                    // example, IDs 7, 12 and 9 pick 12. OrderByDescending is stable, so ties keep
                    // their fetched order, and an empty list yields null, which hides the card.
                    lastEmployeePaySlip = employeePaySlips.OrderByDescending(p => p.ACTION_CONTEXT_ID).FirstOrDefault();

                    if (lastEmployeePaySlip != null)
                    {
                        // Only the latest slip's details are fetched, from its own
                        // "paySlipDetails" link. If no slip is found, employeePaySlipDetails keeps
                        // its previous value.
                        employeePaySlipDetails = await EmployeeDataService.GetEmployeePaySlipDetailsAsync(Common.GetLinkUrl(lastEmployeePaySlip.apiLinks, "paySlipDetails"));
                    }
                }
            }

            if (!string.IsNullOrWhiteSpace(employeeAbsenceHistoryUrl))
            {
                employeeAbsenceHistory = await EmployeeDataService.GetEmployeeAbsenceHistoryAsync(employeeAbsenceHistoryUrl);

                if (employeeAbsenceHistory != null)
                {
                    // The sorted list replaces the fetched one, so any later use of
                    // employeeAbsenceHistory sees the newest start date first. The first entry
                    // then becomes the card's absence.
                    employeeAbsenceHistory = employeeAbsenceHistory.OrderByDescending(a => a.DATE_START).ToList();

                    lastEmployeeAbsenceHistory = employeeAbsenceHistory.FirstOrDefault();
                }
            }

            if (!string.IsNullOrWhiteSpace(employeeAppraisalHistoryUrl))
            {
                employeeAppraisalHistory = await EmployeeDataService.GetEmployeeAppraisalHistoryAsync(employeeAppraisalHistoryUrl);

                if (employeeAppraisalHistory != null)
                {
                    // The appraisal list follows the same pattern, sorted newest first by
                    // APPRAISAL_START_DATE.
                    employeeAppraisalHistory = employeeAppraisalHistory.OrderByDescending(a => a.APPRAISAL_START_DATE).ToList();

                    lastEmployeeAppraisalHistory = employeeAppraisalHistory.FirstOrDefault();
                }
            }

            if (!string.IsNullOrWhiteSpace(employeeTrainingHistoryUrl))
            {
                employeeTrainingHistory = await EmployeeDataService.GetEmployeeTrainingHistoryAsync(employeeTrainingHistoryUrl);

                if (employeeTrainingHistory != null)
                {
                    // The training list follows the same pattern, sorted newest first by
                    // CLASS_START_DATE.
                    employeeTrainingHistory = employeeTrainingHistory.OrderByDescending(a => a.CLASS_START_DATE).ToList();

                    lastEmployeeTrainingHistory = employeeTrainingHistory.FirstOrDefault();
                }
            }

            if (!string.IsNullOrWhiteSpace(employeeBasicSalaryHistoryUrl))
            {
                employeeBasicSalaryHistory = await EmployeeDataService.GetEmployeeBasicSalaryHistoryAsync(employeeBasicSalaryHistoryUrl);

                if (employeeBasicSalaryHistory != null)
                {
                    // The basic salary list follows the same pattern, sorted newest first by
                    // START_DATE. Its first entry becomes the salary shown on the card.
                    employeeBasicSalaryHistory = employeeBasicSalaryHistory.OrderByDescending(a => a.START_DATE).ToList();

                    lastEmployeeBasicSalaryHistory = employeeBasicSalaryHistory.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// Shows or hides each card from the loaded data. A section with no data is set to Gone, so
        /// it takes no space in the layout. Each shown card is titled with the Arabic or English
        /// description of its dashboard entry, picked by MelvovanApp.IsArabicLocale.
        /// </summary>
        void ShowEmployeeDashboard()
        {
            // The accrual card depends on the list itself, while the other cards depend on their
            // newest single entry.
            if (employeeAccrualBalances != null)
            {
                uiAccrualBalancesCardLayout.Visibility = ViewStates.Visible;

                // Dashboard fills the given CardView with the section's data. The title argument
                // is the matching dashboard entry's description in the current locale.
                Dashboard.CreateAccrualBalancesDashboard(employeeAccrualBalances, uiAccrualBalancesCardLayout, 
                                                         MelvovanApp.IsArabicLocale ? employeeAccrualBalancesDashboardInfo.DASHBOARD_DESC_AR : employeeAccrualBalancesDashboardInfo.DASHBOARD_DESC_EN);
            }
            else
            {
                uiAccrualBalancesCardLayout.Visibility = ViewStates.Gone;
            }

            if (lastEmployeePaySlip != null)
            {
                uiPaySlipCardLayout.Visibility = ViewStates.Visible;

                // The pay slip card receives both the latest slip and its details list, which may
                // be null if the details fetch returned nothing.
                Dashboard.CreatePaySlipDashboard(lastEmployeePaySlip, employeePaySlipDetails, uiPaySlipCardLayout,
                                                 MelvovanApp.IsArabicLocale ? employeePaySlipsDashboardInfo.DASHBOARD_DESC_AR : employeePaySlipsDashboardInfo.DASHBOARD_DESC_EN);
            }
            else
            {
                uiPaySlipCardLayout.Visibility = ViewStates.Gone;
            }

            if (lastEmployeeAbsenceHistory != null)
            {
                uiAbsenceHistoryCardLayout.Visibility = ViewStates.Visible;

                Dashboard.CreateAbsenceHistoryDashboard(lastEmployeeAbsenceHistory, uiAbsenceHistoryCardLayout,
                                                        MelvovanApp.IsArabicLocale ? employeeAbsenceHistoryDashboardInfo.DASHBOARD_DESC_AR : employeeAbsenceHistoryDashboardInfo.DASHBOARD_DESC_EN);
            }
            else
            {
                uiAbsenceHistoryCardLayout.Visibility = ViewStates.Gone;
            }

            if (lastEmployeeAppraisalHistory != null)
            {
                uiAppraisalHistoryCardLayout.Visibility = ViewStates.Visible;

                // This title alone uses ?., so a missing appraisal entry passes a null title
                // instead of reading a member of null.
                Dashboard.CreateAppraisalHistoryDashboard(lastEmployeeAppraisalHistory, uiAppraisalHistoryCardLayout,
                                                        MelvovanApp.IsArabicLocale ? employeeAppraisalHistoryDashboardInfo?.DASHBOARD_DESC_AR : employeeAppraisalHistoryDashboardInfo?.DASHBOARD_DESC_EN);
            }
            else
            {
                uiAppraisalHistoryCardLayout.Visibility = ViewStates.Gone;
            }

            if (lastEmployeeTrainingHistory != null)
            {
                uiTrainingHistoryCardLayout.Visibility = ViewStates.Visible;

                Dashboard.CreateTrainingHistoryDashboard(lastEmployeeTrainingHistory, uiTrainingHistoryCardLayout,
                                                        MelvovanApp.IsArabicLocale ? employeeTrainingHistoryDashboardInfo.DASHBOARD_DESC_AR : employeeTrainingHistoryDashboardInfo.DASHBOARD_DESC_EN);
            }
            else
            {
                uiTrainingHistoryCardLayout.Visibility = ViewStates.Gone;
            }

            if (lastEmployeeBasicSalaryHistory != null)
            {
                uiBasicSalaryHistoryCardLayout.Visibility = ViewStates.Visible;

                Dashboard.CreateBasicSalaryHistoryDashboard(lastEmployeeBasicSalaryHistory, uiBasicSalaryHistoryCardLayout,
                                                        MelvovanApp.IsArabicLocale ? employeeBasicSalaryHistoryDashboardInfo.DASHBOARD_DESC_AR : employeeBasicSalaryHistoryDashboardInfo.DASHBOARD_DESC_EN);
            }
            else
            {
                uiBasicSalaryHistoryCardLayout.Visibility = ViewStates.Gone;
            }
        }

        void UiEmployeeDashboardSwipeRefresh_Refresh(object sender, EventArgs e)
        {
            // LoadData is not awaited here; it catches its own exceptions, so none reach this
            // event handler.
            LoadData();
        }

        void UiAccrualBalancesToggle_Click(object sender, EventArgs e)
        {
            // This flips the body between Visible and Gone. The icon is chosen after the flip: the
            // collapse image while the body is open and the expand image while it is closed. The
            // five toggle handlers below work the same way on their own sections.
            uiAccrualBalancesBodyLayout.Visibility = uiAccrualBalancesBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiAccrualBalancesToggle.SetImageDrawable(uiAccrualBalancesBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.rowCollapseButton) : Context.GetDrawable(Resource.Drawable.rowExpandButton));
        }

        void UiPaySlipToggle_Click(object sender, EventArgs e)
        {
            uiPaySlipBodyLayout.Visibility = uiPaySlipBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiPaySlipToggle.SetImageDrawable(uiPaySlipBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.rowCollapseButton) : Context.GetDrawable(Resource.Drawable.rowExpandButton));
        }

        void UiAbsenceHistoryToggle_Click(object sender, EventArgs e)
        {
            uiAbsenceHistoryBodyLayout.Visibility = uiAbsenceHistoryBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiAbsenceHistoryToggle.SetImageDrawable(uiAbsenceHistoryBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.rowCollapseButton) : Context.GetDrawable(Resource.Drawable.rowExpandButton));
        }

        void UiAppraisalHistoryToggle_Click(object sender, EventArgs e)
        {
            uiAppraisalHistoryBodyLayout.Visibility = uiAppraisalHistoryBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiAppraisalHistoryToggle.SetImageDrawable(uiAppraisalHistoryBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.rowCollapseButton) : Context.GetDrawable(Resource.Drawable.rowExpandButton));
        }

        void UiTrainingHistoryToggle_Click(object sender, EventArgs e)
        {
            uiTrainingHistoryBodyLayout.Visibility = uiTrainingHistoryBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiTrainingHistoryToggle.SetImageDrawable(uiTrainingHistoryBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.rowCollapseButton) : Context.GetDrawable(Resource.Drawable.rowExpandButton));
        }

        void UiBasicSalaryHistoryToggle_Click(object sender, EventArgs e)
        {
            uiBasicSalaryHistoryBodyLayout.Visibility = uiBasicSalaryHistoryBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;
            uiBasicSalaryHistoryToggle.SetImageDrawable(uiBasicSalaryHistoryBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.rowCollapseButton) : Context.GetDrawable(Resource.Drawable.rowExpandButton));
        }

        void UiTogglePaySlipDetails_Click(object sender, EventArgs e)
        {
            // The current visibility of the details block picks both its new visibility and the
            // string resource set as the label. The starting state comes from the layout.
            if (uiPaySlipDetailsLayout.Visibility == ViewStates.Visible)
            {
                uiPaySlipDetailsLayout.Visibility = ViewStates.Gone;
                uiTogglePaySlipDetails.Text = GetString(Resource.String.HIDE_PAY_SLIP_DETAILS);
            }
            else
            {
                uiPaySlipDetailsLayout.Visibility = ViewStates.Visible;
                uiTogglePaySlipDetails.Text = GetString(Resource.String.SHOW_PAY_SLIP_DETAILS);
            }
        }

        void UiAllPaySlips_Click(object sender, EventArgs e)
        {
            // Opens the full pay slip list. The activity receives the card title for the current
            // locale, the pay slip section URL and the serialized target employee.
            var viewIntent = new Intent(Context, typeof(Activities.PaySlipsActivity));

            viewIntent.PutExtra("dashboardTitle", MelvovanApp.IsArabicLocale ? employeePaySlipsDashboardInfo.DASHBOARD_DESC_AR : employeePaySlipsDashboardInfo.DASHBOARD_DESC_EN);

            viewIntent.PutExtra("employeePaySlipsUrl", employeePaySlipsUrl);
            viewIntent.PutExtra("targetEmployeeInfo", Common.SerializeObjectJson(targetEmployeeInfo));

            StartActivity(viewIntent);
        }

        void UiAllAbsenceHistory_Click(object sender, EventArgs e)
        {
            // Opens the full absence history with the same three extras: title, this section's URL
            // and the target employee.
            var viewIntent = new Intent(Context, typeof(Activities.AbsenceHistoryActivity));

            viewIntent.PutExtra("dashboardTitle", MelvovanApp.IsArabicLocale ? employeeAbsenceHistoryDashboardInfo.DASHBOARD_DESC_AR : employeeAbsenceHistoryDashboardInfo.DASHBOARD_DESC_EN);

            viewIntent.PutExtra("employeeAbsenceHistoryUrl", employeeAbsenceHistoryUrl);
            viewIntent.PutExtra("targetEmployeeInfo", Common.SerializeObjectJson(targetEmployeeInfo));

            StartActivity(viewIntent);
        }

        void UiAllAppraisalHistory_Click(object sender, EventArgs e)
        {
            // Opens the full appraisal history. Its URL extra is the value last set either by
            // ReadArguments or by LoadData.
            var viewIntent = new Intent(Context, typeof(Activities.AppraisalHistoryActivity));

            viewIntent.PutExtra("dashboardTitle", MelvovanApp.IsArabicLocale ? employeeAppraisalHistoryDashboardInfo.DASHBOARD_DESC_AR : employeeAppraisalHistoryDashboardInfo.DASHBOARD_DESC_EN);

            viewIntent.PutExtra("employeeAppraisalHistoryUrl", employeeAppraisalHistoryUrl);
            viewIntent.PutExtra("targetEmployeeInfo", Common.SerializeObjectJson(targetEmployeeInfo));

            StartActivity(viewIntent);
        }

        void UiAllTrainingHistory_Click(object sender, EventArgs e)
        {
            // Opens the full training history, passing the title, the training URL and the target
            // employee.
            var viewIntent = new Intent(Context, typeof(Activities.TrainingHistoryActivity));

            viewIntent.PutExtra("dashboardTitle", MelvovanApp.IsArabicLocale ? employeeTrainingHistoryDashboardInfo.DASHBOARD_DESC_AR : employeeTrainingHistoryDashboardInfo.DASHBOARD_DESC_EN);

            viewIntent.PutExtra("employeeTrainingHistoryUrl", employeeTrainingHistoryUrl);
            viewIntent.PutExtra("targetEmployeeInfo", Common.SerializeObjectJson(targetEmployeeInfo));

            StartActivity(viewIntent);
        }

        void UiAllBasicSalaryHistory_Click(object sender, EventArgs e)
        {
            // Opens the full basic salary history, passing the title, the salary URL and the
            // target employee in the same way.
            var viewIntent = new Intent(Context, typeof(Activities.BasicSalaryHistoryActivity));

            viewIntent.PutExtra("dashboardTitle", MelvovanApp.IsArabicLocale ? employeeBasicSalaryHistoryDashboardInfo.DASHBOARD_DESC_AR : employeeBasicSalaryHistoryDashboardInfo.DASHBOARD_DESC_EN);

            viewIntent.PutExtra("employeeBasicSalaryHistoryUrl", employeeBasicSalaryHistoryUrl);
            viewIntent.PutExtra("targetEmployeeInfo", Common.SerializeObjectJson(targetEmployeeInfo));

            StartActivity(viewIntent);
        }
    }
}
