/*
 * Shows an employee's dashboard as a column of cards: accrual balances, the latest pay slip, and
 * the newest absence, appraisal, training and basic salary entry. The data is for the target
 * employee passed in the fragment arguments, or for the signed-in user when none is given. Once
 * the view exists, the arguments are read and the views are bound and wired. A load then asks the
 * server which dashboards are offered, fetches data only for those, picks the newest entry of each
 * history and shows or hides each card. Pull to refresh reruns that same load, and the header
 * buttons collapse or expand each card body. The "all" links open a full-list activity with the
 * localized title and the target employee as JSON.
 */
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Melvovan.AndroidClient.Data;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Models.PerformanceManagement;
using Melvovan.Models.LearningManagement;
using Melvovan.AndroidClient.Activities;
using Melvovan.Models.DashboardManagement;
using Melvovan.Models.HumanResources;
using Melvovan.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Melvovan.AndroidClient.Fragments
{
    /// <summary>
    /// Loaded data, server dashboard descriptions and view references all live in fields. Every
    /// handler works off whatever the most recent load left there. The load path is the only code
    /// that writes the data fields.
    /// </summary>
    public class EmployeeDashboardFragement : Fragment
    {
        #region Private Properties

        /// <summary>
        /// Each data field keeps its value between loads; a refresh only overwrites the fields
        /// whose dashboard is still available, so a card dropped on the server keeps its earlier
        /// data but is hidden.
        /// </summary>
        List<EmployeeAccrualBalance> employeeAccrualBalances;

        /// <summary>
        /// The full pay slip list as the server returned it, left unsorted; it is only used to pick
        /// the latest slip.
        /// </summary>
        List<PaySlip> employeePaySlips;
        /// <summary>
        /// The slip with the highest ActionContextID from the last list that was not null. Whether
        /// the pay slip card shows depends on this value, not on the list.
        /// </summary>
        PaySlip lastEmployeePaySlip;
        /// <summary>
        /// Lines of the slip in lastEmployeePaySlip. They are fetched only when a latest slip was
        /// found, so a load that finds no slips leaves the earlier details in place.
        /// </summary>
        List<PaySlipDetails> employeePaySlipDetails;

        /// <summary>
        /// After a load this list is replaced by a copy sorted newest first by StartDate, so it
        /// holds the history in display order.
        /// </summary>
        List<EmployeeAbsenceHistory> employeeAbsenceHistory;
        /// <summary>
        /// First entry of the sorted absence list, or null when that list is empty; its presence
        /// decides whether the absence card shows.
        /// </summary>
        EmployeeAbsenceHistory lastEmployeeAbsenceHistory;

        /// <summary>
        /// Same pattern as absence, sorted by AppraisalStartDate; the last field is the newest
        /// appraisal.
        /// </summary>
        List<EmployeeAppraisalHistory> employeeAppraisalHistory;
        EmployeeAppraisalHistory lastEmployeeAppraisalHistory;

        /// <summary>
        /// Same pattern as absence, sorted by ClassStartDate; the last field is the newest training
        /// class.
        /// </summary>
        List<EmployeeTrainingHistory> employeeTrainingHistory;
        EmployeeTrainingHistory lastEmployeeTrainingHistory;

        /// <summary>
        /// Same pattern as absence, sorted by StartDate; the last field is the newest salary
        /// record.
        /// </summary>
        List<EmployeeBasicSalaryHistory> employeeBasicSalaryHistory;
        EmployeeBasicSalaryHistory lastEmployeeBasicSalaryHistory;

        /// <summary>
        /// Serves both as the pull-to-refresh control and as the loading spinner that LoadData
        /// turns on and off.
        /// </summary>
        SwipeRefreshLayout uiEmployeeDashboardSwipeRefresh;

        /// <summary>
        /// One card per dashboard; ShowEmployeeDashboard sets their visibility and passes each one
        /// to its Dashboard builder.
        /// </summary>
        CardView uiAccrualBalancesCardLayout;
        CardView uiPaySlipCardLayout;
        CardView uiAbsenceHistoryCardLayout;
        CardView uiAppraisalHistoryCardLayout;
        CardView uiTrainingHistoryCardLayout;
        CardView uiBasicSalaryHistoryCardLayout;

        /// <summary>
        /// Card bodies that the header toggle buttons show or hide. uiPaySlipDetailsLayout is the
        /// separate pay slip details section, driven by uiTogglePaySlipDetails.
        /// </summary>
        LinearLayout uiAccrualBalancesBodyLayout;
        LinearLayout uiPaySlipBodyLayout;
        LinearLayout uiPaySlipDetailsLayout;
        LinearLayout uiAbsenceHistoryBodyLayout;
        LinearLayout uiAppraisalHistoryBodyLayout;
        LinearLayout uiTrainingHistoryBodyLayout;
        LinearLayout uiBasicSalaryHistoryBodyLayout;

        ImageView uiAccrualBalancesIcon;
        ImageView uiPaySlipIcon;
        ImageView uiAbsenceHistoryIcon;
        ImageView uiAppraisalHistoryIcon;
        ImageView uiTrainingHistoryIcon;
        ImageView uiBasicSalaryHistoryIcon;

        /// <summary>
        /// Header buttons whose image is swapped after each toggle to match the body's new state.
        /// </summary>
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
        /// The first link expands or collapses the pay slip details; the others open the full-list
        /// activities.
        /// </summary>
        TextView uiTogglePaySlipDetails;
        TextView uiAllPaySlips;
        TextView uiAllAbsenceHistory;
        TextView uiAllAppraisalHistory;
        TextView uiAllTrainingHistory;
        TextView uiAllBasicSalaryHistory;

        /// <summary>
        /// These hold the server's description of each available dashboard and supply the localized
        /// card and screen titles. They are null when the dashboard is not offered, and most click
        /// handlers read them without a null check.
        /// </summary>
        EmployeeDashboard employeeAccrualBalancesDashboardInfo;
        EmployeeDashboard employeePaySlipsDashboardInfo;
        EmployeeDashboard employeeAbsenceHistoryDashboardInfo;
        EmployeeDashboard employeeTrainingHistoryDashboardInfo;
        EmployeeDashboard employeeAppraisalHistoryDashboardInfo;
        EmployeeDashboard employeeBasicSalaryHistoryDashboardInfo;

        /// <summary>
        /// When null, every request uses the signed-in user's EmployeeNumber from CachedDataObjects
        /// instead of TargetEmployeeNumber.
        /// </summary>
        TargetEmployee targetEmployeeInfo;

        /// <summary>
        /// True from the start of LoadData until its finally block runs.
        /// </summary>
        bool isLoading;

        #endregion

        #region Override Methods

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }

        /// <summary>
        /// attachToRoot is false because the fragment manager adds the returned view to the
        /// container itself.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            return inflater.Inflate(Resource.Layout.fragment_employee_dashboard, container, false);
        }

        /// <summary>
        /// ReadArguments must run before LoadData so the requests use the target employee.
        /// PrepareLayout must also run first, because LoadData posts to the swipe layout and
        /// ShowEmployeeDashboard writes to the card fields.
        /// </summary>
        public override void OnViewCreated(View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            ReadArguments();
            PrepareLayout();
            // Not awaited, so OnViewCreated returns while the requests are still running; LoadData
            // handles its own errors and spinner.
            LoadData();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// The View property is the root returned by OnCreateView, which is available here because
        /// this runs from OnViewCreated. Handlers are subscribed once for each created view.
        /// </summary>
        private void PrepareLayout()
        {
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

            uiAccrualBalancesIcon = View.FindViewById<ImageView>(Resource.Id.uiAccrualBalancesIcon);
            uiPaySlipIcon = View.FindViewById<ImageView>(Resource.Id.uiPaySlipIcon);
            uiAbsenceHistoryIcon = View.FindViewById<ImageView>(Resource.Id.uiAbsenceHistoryIcon);
            uiAppraisalHistoryIcon = View.FindViewById<ImageView>(Resource.Id.uiAppraisalHistoryIcon);
            uiTrainingHistoryIcon = View.FindViewById<ImageView>(Resource.Id.uiTrainingHistoryIcon);
            uiBasicSalaryHistoryIcon = View.FindViewById<ImageView>(Resource.Id.uiBasicSalaryHistoryIcon);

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

            // A pull reruns the whole LoadData, including the query for available dashboards.
            uiEmployeeDashboardSwipeRefresh.Refresh += UiEmployeeDashboardSwipeRefresh_Refresh;
            uiEmployeeDashboardSwipeRefresh.SetColorSchemeResources(Resource.Color.colorPrimaryDark);

            // Each header button toggles only its own card body.
            uiAccrualBalancesToggle.Click += UiAccrualBalancesToggle_Click;
            uiPaySlipToggle.Click += UiPaySlipToggle_Click;
            uiAbsenceHistoryToggle.Click += UiAbsenceHistoryToggle_Click;
            uiAppraisalHistoryToggle.Click += UiAppraisalHistoryToggle_Click;
            uiTrainingHistoryToggle.Click += UiTrainingHistoryToggle_Click;
            uiBasicSalaryHistoryToggle.Click += UiBasicSalaryHistoryToggle_Click;

            // The details link and the "all" links are wired separately from the header toggles.
            uiTogglePaySlipDetails.Click += UiTogglePaySlipDetails_Click;
            uiAllPaySlips.Click += UiAllPaySlips_Click;
            uiAllAbsenceHistory.Click += UiAllAbsenceHistory_Click;
            uiAllAppraisalHistory.Click += UiAllAppraisalHistory_Click;
            uiAllTrainingHistory.Click += UiAllTrainingHistory_Click;
            uiAllBasicSalaryHistory.Click += UiAllBasicSalaryHistory_Click;
        }

        /// <summary>
        /// Arguments can be null when the fragment has no bundle. The ?. then yields null,
        /// IsNullOrWhiteSpace is true and targetEmployeeInfo stays null, so the dashboards load for
        /// the signed-in user. The "targetEmployeeInfo" key is the same one the full-list handlers
        /// put into their intents.
        /// </summary>
        private void ReadArguments()
        {
            targetEmployeeInfo = !String.IsNullOrWhiteSpace(Arguments?.GetString("targetEmployeeInfo")) ? CommonOperations.DeserializeObjectJson<TargetEmployee>(Arguments?.GetString("targetEmployeeInfo")) : null;
        }

        /// <summary>
        /// Fetches the list of available dashboards, then each available dashboard's data, then
        /// shows or hides the cards. Any exception is handed to MelvovanApp.HandleException, and
        /// the spinner is always hidden in the finally block. Callers do not await it, so it runs
        /// as fire-and-forget.
        /// </summary>
        public async Task LoadData()
        {
            try
            {
                // Set before the first request, so it covers the whole load.
                isLoading = true;

                // Post queues the spinner change on the swipe layout's UI thread queue instead of
                // setting Refreshing directly.
                uiEmployeeDashboardSwipeRefresh.Post(new CustomRunnable(ShowLoadingProgress));

                // Employee number: the target's TargetEmployeeNumber when one was passed,
                // otherwise the cached user's EmployeeNumber, which is null if no user is cached.
                // The same choice is repeated in every request in LoadEmployeeDashboard.
                var employeeAvailableDashboards = await MelvovanApp.DashboardManagementService.GetEmployeeAvailableDashboardsAsync(targetEmployeeInfo != null ? targetEmployeeInfo.TargetEmployeeNumber : CachedDataObjects.User?.EmployeeNumber, MelvovanApp.CurrentLanguage);

                // On a null response none of the six info fields change, so the dashboards offered
                // by the previous load stay in effect for fetching and display.
                if (employeeAvailableDashboards != null)
                {
                    // Find returns the first match or null. Upper-casing the server's code lets
                    // "dashboard_accrual_balances" match as well as the upper-case form. A code
                    // missing from the list nulls its info field, which hides that card.
                    employeeAccrualBalancesDashboardInfo = employeeAvailableDashboards.Find(item => item.DashboardCode.ToUpper() == "DASHBOARD_ACCRUAL_BALANCES");

                    employeePaySlipsDashboardInfo = employeeAvailableDashboards.Find(item => item.DashboardCode.ToUpper() == "DASHBOARD_PAY_SLIPS");

                    employeeAbsenceHistoryDashboardInfo = employeeAvailableDashboards.Find(item => item.DashboardCode.ToUpper() == "DASHBOARD_ABSENCE_HISTORY");

                    employeeTrainingHistoryDashboardInfo = employeeAvailableDashboards.Find(item => item.DashboardCode.ToUpper() == "DASHBOARD_TRAINING_HISTORY");

                    employeeAppraisalHistoryDashboardInfo = employeeAvailableDashboards.Find(item => item.DashboardCode.ToUpper() == "DASHBOARD_APPRAISAL_HISTORY");

                    employeeBasicSalaryHistoryDashboardInfo = employeeAvailableDashboards.Find(item => item.DashboardCode.ToUpper() == "DASHBOARD_BASIC_SALARY_HISTORY");
                }

                // Must finish before ShowEmployeeDashboard, which reads the data fields this call
                // fills.
                await LoadEmployeeDashboard();

                ShowEmployeeDashboard();
            }
            catch (Exception ex)
            {
                // An exception from any request skips ShowEmployeeDashboard. The cards keep the
                // visibility of the previous load, while fields filled by requests that finished
                // before the failure keep their new values.
                MelvovanApp.HandleException(ex, Context);
            }
            finally
            {
                // Runs on success and on failure, so the spinner never stays on after a load ends.
                uiEmployeeDashboardSwipeRefresh.Post(new CustomRunnable(HideLoadingProgress));

                isLoading = false;
            }
        }

        /// <summary>
        /// Runs from the CustomRunnable that LoadData posts before the first request.
        /// </summary>
        private void ShowLoadingProgress()
        {
            uiEmployeeDashboardSwipeRefresh.Refreshing = true;
        }

        /// <summary>
        /// Runs from the CustomRunnable posted in LoadData's finally block.
        /// </summary>
        private void HideLoadingProgress()
        {
            uiEmployeeDashboardSwipeRefresh.Refreshing = false;
        }

        /// <summary>
        /// Requests run one after another in a fixed order: accrual, pay slips, absence, appraisal,
        /// training, salary. Each is skipped when its dashboard is not offered, and then its fields
        /// keep their old values. A request that throws ends the method, so the later dashboards
        /// are not fetched.
        /// </summary>
        private async Task LoadEmployeeDashboard()
        {
            if (employeeAccrualBalancesDashboardInfo != null)
            {
                employeeAccrualBalances = await MelvovanApp.DashboardManagementService.GetEmployeeAccrualBalancesAsync(targetEmployeeInfo != null ? targetEmployeeInfo.TargetEmployeeNumber : CachedDataObjects.User?.EmployeeNumber, MelvovanApp.CurrentLanguage);
            }

            if (employeePaySlipsDashboardInfo != null)
            {
                employeePaySlips = await MelvovanApp.DashboardManagementService.GetEmployeePaySlipsAsync(targetEmployeeInfo != null ? targetEmployeeInfo.TargetEmployeeNumber : CachedDataObjects.User?.EmployeeNumber, MelvovanApp.CurrentLanguage);

                if (employeePaySlips != null)
                {
                    // Latest slip by ActionContextID. For slips with IDs 101, 205 and 150, the
                    // slip with 205 is chosen. An empty list gives null, which skips the details
                    // request and hides the card.
                    lastEmployeePaySlip = employeePaySlips.OrderByDescending(p => p.ActionContextID).FirstOrDefault();

                    if (lastEmployeePaySlip != null)
                    {
                        // Details are requested for that one slip, identified by its
                        // ActionContextID and AssignmentID together with the employee number.
                        employeePaySlipDetails = await MelvovanApp.DashboardManagementService.GetEmployeePaySlipDetailsAsync(targetEmployeeInfo != null ? targetEmployeeInfo.TargetEmployeeNumber : CachedDataObjects.User?.EmployeeNumber, lastEmployeePaySlip.ActionContextID, lastEmployeePaySlip.AssignmentID, MelvovanApp.CurrentLanguage);
                    }
                }
            }

            if (employeeAbsenceHistoryDashboardInfo != null)
            {
                employeeAbsenceHistory = await MelvovanApp.DashboardManagementService.GetEmployeeAbsenceHistoryAsync(targetEmployeeInfo != null ? targetEmployeeInfo.TargetEmployeeNumber : CachedDataObjects.User?.EmployeeNumber, MelvovanApp.CurrentLanguage);

                if (employeeAbsenceHistory != null)
                {
                    // The field is replaced with a sorted copy. Start dates of 2 March, 10 May and
                    // 1 January end up ordered 10 May, 2 March, 1 January, and the first becomes
                    // lastEmployeeAbsenceHistory.
                    employeeAbsenceHistory = employeeAbsenceHistory.OrderByDescending(a => a.StartDate).ToList();
                    lastEmployeeAbsenceHistory = employeeAbsenceHistory.FirstOrDefault();
                }
            }

            if (employeeAppraisalHistoryDashboardInfo != null)
            {
                employeeAppraisalHistory = await MelvovanApp.DashboardManagementService.GetEmployeeAppraisalHistoryAsync(targetEmployeeInfo != null ? targetEmployeeInfo.TargetEmployeeNumber : CachedDataObjects.User?.EmployeeNumber, MelvovanApp.CurrentLanguage);

                if (employeeAppraisalHistory != null)
                {
                    // Newest appraisal first, by AppraisalStartDate; FirstOrDefault gives null for
                    // an empty list.
                    employeeAppraisalHistory = employeeAppraisalHistory.OrderByDescending(a => a.AppraisalStartDate).ToList();
                    lastEmployeeAppraisalHistory = employeeAppraisalHistory.FirstOrDefault();
                }
            }

            if (employeeTrainingHistoryDashboardInfo != null)
            {
                employeeTrainingHistory = await MelvovanApp.DashboardManagementService.GetEmployeeTrainingHistoryAsync(targetEmployeeInfo != null ? targetEmployeeInfo.TargetEmployeeNumber : CachedDataObjects.User?.EmployeeNumber, MelvovanApp.CurrentLanguage);

                if (employeeTrainingHistory != null)
                {
                    // Newest class first, by ClassStartDate.
                    employeeTrainingHistory = employeeTrainingHistory.OrderByDescending(a => a.ClassStartDate).ToList();
                    lastEmployeeTrainingHistory = employeeTrainingHistory.FirstOrDefault();
                }
            }

            if (employeeBasicSalaryHistoryDashboardInfo != null)
            {
                employeeBasicSalaryHistory = await MelvovanApp.DashboardManagementService.GetEmployeeBasicSalaryHistoryAsync(targetEmployeeInfo != null ? targetEmployeeInfo.TargetEmployeeNumber : CachedDataObjects.User?.EmployeeNumber, MelvovanApp.CurrentLanguage);

                if (employeeBasicSalaryHistory != null)
                {
                    // Newest salary record first, by StartDate.
                    employeeBasicSalaryHistory = employeeBasicSalaryHistory.OrderByDescending(a => a.StartDate).ToList();
                    lastEmployeeBasicSalaryHistory = employeeBasicSalaryHistory.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// A card is shown only when both its data and its dashboard info are not null; otherwise
        /// it is set to Gone. The card title is the Arabic or English description, chosen by
        /// MelvovanApp.IsArabicLocale.
        /// </summary>
        private void ShowEmployeeDashboard()
        {
            if (employeeAccrualBalances != null && employeeAccrualBalancesDashboardInfo != null)
            {
                uiAccrualBalancesCardLayout.Visibility = ViewStates.Visible;

                // Accrual balances is the only card built from the whole list; the other cards
                // receive only their newest entry.
                Dashboard.CreateAccrualBalancesDashboard(employeeAccrualBalances, uiAccrualBalancesCardLayout, MelvovanApp.IsArabicLocale ? employeeAccrualBalancesDashboardInfo.DashboardDescriptionAR : employeeAccrualBalancesDashboardInfo.DashboardDescriptionEN);
            }
            else
            {
                uiAccrualBalancesCardLayout.Visibility = ViewStates.Gone;
            }

            if (lastEmployeePaySlip != null && employeePaySlipsDashboardInfo != null)
            {
                uiPaySlipCardLayout.Visibility = ViewStates.Visible;

                // The details passed here are null when the details request returned null, or
                // stale when the last load did not refresh them.
                Dashboard.CreatePaySlipDashboard(lastEmployeePaySlip, employeePaySlipDetails, uiPaySlipCardLayout, MelvovanApp.IsArabicLocale ? employeePaySlipsDashboardInfo.DashboardDescriptionAR : employeePaySlipsDashboardInfo.DashboardDescriptionEN);
            }
            else
            {
                uiPaySlipCardLayout.Visibility = ViewStates.Gone;
            }

            // The absence card needs the newest entry, not just the list, so an empty list also
            // hides it.
            if (lastEmployeeAbsenceHistory != null && employeeAbsenceHistoryDashboardInfo != null)
            {
                uiAbsenceHistoryCardLayout.Visibility = ViewStates.Visible;

                Dashboard.CreateAbsenceHistoryDashboard(lastEmployeeAbsenceHistory, uiAbsenceHistoryCardLayout, MelvovanApp.IsArabicLocale ? employeeAbsenceHistoryDashboardInfo.DashboardDescriptionAR : employeeAbsenceHistoryDashboardInfo.DashboardDescriptionEN);
            }
            else
            {
                uiAbsenceHistoryCardLayout.Visibility = ViewStates.Gone;
            }

            if (lastEmployeeAppraisalHistory != null && employeeAppraisalHistoryDashboardInfo != null)
            {
                uiAppraisalHistoryCardLayout.Visibility = ViewStates.Visible;

                Dashboard.CreateAppraisalHistoryDashboard(lastEmployeeAppraisalHistory, uiAppraisalHistoryCardLayout, MelvovanApp.IsArabicLocale ? employeeAppraisalHistoryDashboardInfo.DashboardDescriptionAR : employeeAppraisalHistoryDashboardInfo.DashboardDescriptionEN);
            }
            else
            {
                uiAppraisalHistoryCardLayout.Visibility = ViewStates.Gone;
            }

            if (lastEmployeeTrainingHistory != null && employeeTrainingHistoryDashboardInfo != null)
            {
                uiTrainingHistoryCardLayout.Visibility = ViewStates.Visible;

                Dashboard.CreateTrainingHistoryDashboard(lastEmployeeTrainingHistory, uiTrainingHistoryCardLayout, MelvovanApp.IsArabicLocale ? employeeTrainingHistoryDashboardInfo.DashboardDescriptionAR : employeeTrainingHistoryDashboardInfo.DashboardDescriptionEN);
            }
            else
            {
                uiTrainingHistoryCardLayout.Visibility = ViewStates.Gone;
            }

            if (lastEmployeeBasicSalaryHistory != null && employeeBasicSalaryHistoryDashboardInfo != null)
            {
                uiBasicSalaryHistoryCardLayout.Visibility = ViewStates.Visible;

                Dashboard.CreateBasicSalaryHistoryDashboard(lastEmployeeBasicSalaryHistory, uiBasicSalaryHistoryCardLayout, MelvovanApp.IsArabicLocale ? employeeBasicSalaryHistoryDashboardInfo.DashboardDescriptionAR : employeeBasicSalaryHistoryDashboardInfo.DashboardDescriptionEN);
            }
            else
            {
                uiBasicSalaryHistoryCardLayout.Visibility = ViewStates.Gone;
            }
        }

        #endregion

        #region Event Methods

        /// <summary>
        /// Starts LoadData without awaiting it; the spinner the pull gesture showed is turned off
        /// in LoadData's finally block.
        /// </summary>
        private void UiEmployeeDashboardSwipeRefresh_Refresh(object sender, EventArgs e)
        {
            LoadData();
        }

        /// <summary>
        /// Flips the body between Visible and Gone, then picks the icon from the new state:
        /// ic_expand when the body is visible, ic_collapse when it is gone. The five toggle
        /// handlers below follow the same pattern.
        /// </summary>
        private void UiAccrualBalancesToggle_Click(object sender, EventArgs e)
        {
            uiAccrualBalancesBodyLayout.Visibility = uiAccrualBalancesBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;

            uiAccrualBalancesToggle.SetImageDrawable(uiAccrualBalancesBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.ic_expand) : Context.GetDrawable(Resource.Drawable.ic_collapse));
        }
        /// <summary>
        /// Flips only the pay slip body; the details section has its own toggle in
        /// UiTogglePaySlipDetails_Click.
        /// </summary>
        private void UiPaySlipToggle_Click(object sender, EventArgs e)
        {
            uiPaySlipBodyLayout.Visibility = uiPaySlipBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;

            uiPaySlipToggle.SetImageDrawable(uiPaySlipBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.ic_expand) : Context.GetDrawable(Resource.Drawable.ic_collapse));
        }
        private void UiAbsenceHistoryToggle_Click(object sender, EventArgs e)
        {
            uiAbsenceHistoryBodyLayout.Visibility = uiAbsenceHistoryBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;

            uiAbsenceHistoryToggle.SetImageDrawable(uiAbsenceHistoryBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.ic_expand) : Context.GetDrawable(Resource.Drawable.ic_collapse));
        }
        private void UiAppraisalHistoryToggle_Click(object sender, EventArgs e)
        {
            uiAppraisalHistoryBodyLayout.Visibility = uiAppraisalHistoryBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;

            uiAppraisalHistoryToggle.SetImageDrawable(uiAppraisalHistoryBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.ic_expand) : Context.GetDrawable(Resource.Drawable.ic_collapse));
        }
        private void UiTrainingHistoryToggle_Click(object sender, EventArgs e)
        {
            uiTrainingHistoryBodyLayout.Visibility = uiTrainingHistoryBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;

            uiTrainingHistoryToggle.SetImageDrawable(uiTrainingHistoryBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.ic_expand) : Context.GetDrawable(Resource.Drawable.ic_collapse));
        }
        private void UiBasicSalaryHistoryToggle_Click(object sender, EventArgs e)
        {
            uiBasicSalaryHistoryBodyLayout.Visibility = uiBasicSalaryHistoryBodyLayout.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible;

            uiBasicSalaryHistoryToggle.SetImageDrawable(uiBasicSalaryHistoryBodyLayout.Visibility == ViewStates.Visible ? Context.GetDrawable(Resource.Drawable.ic_expand) : Context.GetDrawable(Resource.Drawable.ic_collapse));
        }

        /// <summary>
        /// The label names what the next tap will do: label_show_more while the details are hidden,
        /// label_show_less while they are shown.
        /// </summary>
        private void UiTogglePaySlipDetails_Click(object sender, EventArgs e)
        {
            if (uiPaySlipDetailsLayout.Visibility == ViewStates.Visible)
            {
                uiPaySlipDetailsLayout.Visibility = ViewStates.Gone;
                uiTogglePaySlipDetails.Text = GetString(Resource.String.label_show_more);
            }
            else
            {
                uiPaySlipDetailsLayout.Visibility = ViewStates.Visible;
                uiTogglePaySlipDetails.Text = GetString(Resource.String.label_show_less);
            }
        }

        /// <summary>
        /// Returns without opening anything when the pay slips dashboard is not offered, since its
        /// info supplies the title.
        /// </summary>
        private void UiAllPaySlips_Click(object sender, EventArgs e)
        {
            if (employeePaySlipsDashboardInfo == null)
                return;

            var paySlipsActivity = new Intent(Context, typeof(PaySlipsActivity));
            // The title is the localized description, and the target employee is passed as JSON
            // under the key ReadArguments reads. A null target means the signed-in user.
            paySlipsActivity.PutExtra("dashboardTitle", MelvovanApp.IsArabicLocale ? employeePaySlipsDashboardInfo.DashboardDescriptionAR : employeePaySlipsDashboardInfo.DashboardDescriptionEN);
            paySlipsActivity.PutExtra("targetEmployeeInfo", CommonOperations.SerializeObjectJson(targetEmployeeInfo));
            StartActivity(paySlipsActivity);
        }

        /// <summary>
        /// Opens the full absence list with the same two extras as the pay slips link. It reads
        /// employeeAbsenceHistoryDashboardInfo for the title.
        /// </summary>
        private void UiAllAbsenceHistory_Click(object sender, EventArgs e)
        {
            var absenceHistoryActivity = new Intent(Context, typeof(AbsenceHistoryActivity));
            absenceHistoryActivity.PutExtra("dashboardTitle", MelvovanApp.IsArabicLocale ? employeeAbsenceHistoryDashboardInfo.DashboardDescriptionAR : employeeAbsenceHistoryDashboardInfo.DashboardDescriptionEN);
            absenceHistoryActivity.PutExtra("targetEmployeeInfo", CommonOperations.SerializeObjectJson(targetEmployeeInfo));
            StartActivity(absenceHistoryActivity);
        }

        /// <summary>
        /// Opens the full appraisal list with the dashboard title and the target employee JSON.
        /// </summary>
        private void UiAllAppraisalHistory_Click(object sender, EventArgs e)
        {
            var appraisalHistoryActivity = new Intent(Context, typeof(AppraisalHistoryActivity));
            appraisalHistoryActivity.PutExtra("dashboardTitle", MelvovanApp.IsArabicLocale ? employeeAppraisalHistoryDashboardInfo.DashboardDescriptionAR : employeeAppraisalHistoryDashboardInfo.DashboardDescriptionEN);
            appraisalHistoryActivity.PutExtra("targetEmployeeInfo", CommonOperations.SerializeObjectJson(targetEmployeeInfo));
            StartActivity(appraisalHistoryActivity);
        }

        /// <summary>
        /// Opens the full training list with the dashboard title and the target employee JSON.
        /// </summary>
        private void UiAllTrainingHistory_Click(object sender, EventArgs e)
        {
            var trainingHistoryActivity = new Intent(Context, typeof(TrainingHistoryActivity));
            trainingHistoryActivity.PutExtra("dashboardTitle", MelvovanApp.IsArabicLocale ? employeeTrainingHistoryDashboardInfo.DashboardDescriptionAR : employeeTrainingHistoryDashboardInfo.DashboardDescriptionEN);
            trainingHistoryActivity.PutExtra("targetEmployeeInfo", CommonOperations.SerializeObjectJson(targetEmployeeInfo));
            StartActivity(trainingHistoryActivity);
        }

        /// <summary>
        /// Opens the full basic salary list with the dashboard title and the target employee JSON.
        /// </summary>
        private void UiAllBasicSalaryHistory_Click(object sender, EventArgs e)
        {
            var basicSalaryHistoryActivity = new Intent(Context, typeof(BasicSalaryHistoryActivity));
            basicSalaryHistoryActivity.PutExtra("dashboardTitle", MelvovanApp.IsArabicLocale ? employeeBasicSalaryHistoryDashboardInfo.DashboardDescriptionAR : employeeBasicSalaryHistoryDashboardInfo.DashboardDescriptionEN);
            basicSalaryHistoryActivity.PutExtra("targetEmployeeInfo", CommonOperations.SerializeObjectJson(targetEmployeeInfo));
            StartActivity(basicSalaryHistoryActivity);
        }
        #endregion
    }
}
