/*
 * Shows one employee's appraisal records in a swipe-to-refresh list, newest first. OnCreate sets
 * the layout. OnPostCreate, after the base screen has set up the toolbar, reads the title and
 * optional target employee from the intent, binds the views and starts LoadData. LoadData fetches
 * and sorts the records, then hands them to a RecyclerViewAdaptor that is created once and pointed
 * at each new list on refresh; its create event caches each row's TextViews and its bind event
 * fills them. The isLoading flag, true only during a load, makes avatar taps do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;

using Android.Support.Design.Widget;

using Melvovan.AndroidClient.Data;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Shared;
using Melvovan.Models.HumanResources;
using Melvovan.Models.PerformanceManagement;

using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace Melvovan.AndroidClient.Activities
{
    /// <summary>
    /// The full appraisal history behind the dashboard's appraisal card, newest first, for the
    /// signed-in user or for the target employee passed by the dashboard.
    /// </summary>
    [Activity(Theme = "@style/Theme.Melvovan", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AppraisalHistoryActivity : BaseActivity
    {
        #region Member variables & properties

        /// <summary>
        /// Taken from the "dashboardTitle" extra and placed on the toolbar by PrepareLayout.
        /// </summary>
        string dashboardTitle = "";

        AppBarLayout uiEmployeeAppraisalHistoryAppBar;
        Toolbar uiEmployeeAppraisalHistoryToolbar;
        SwipeRefreshLayout uiEmployeeAppraisalHistorySwipeRefresh;

        LinearLayout uiTargetEmployeeInfo;
        ImageView uiTargetEmployeeAvatar;
        TextView uiTargetEmployeeName;
        TextView uiTargetEmployeePosition;

        RecyclerView uiEmployeeAppraisalHistoryItemsList;

        /// <summary>
        /// Null until a load returns data, and set back to null when a later call returns nothing.
        /// </summary>
        List<EmployeeAppraisalHistory> employeeAppraisalHistory;
        /// <summary>
        /// Built on the first non-null result and kept for later refreshes.
        /// </summary>
        RecyclerViewAdaptor<EmployeeAppraisalHistory> employeeAppraisalHistoryItemsAdaptor;

        /// <summary>
        /// Null means the screen shows the signed-in user's own appraisals and hides the employee
        /// header.
        /// </summary>
        TargetEmployee targetEmployeeInfo;

        /// <summary>
        /// Set by LoadData for its whole run and cleared in its finally block.
        /// </summary>
        bool isLoading = false;

        #endregion

        #region Activity life-cycle events

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // View lookups are left for OnPostCreate, by which point BaseActivity has made the
            // toolbar the action bar.
            SetContentView(Resource.Layout.employee_appraisal_history);
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);

            // Must come before PrepareLayout, which reads dashboardTitle, and before LoadData,
            // which reads targetEmployeeInfo.
            ReadArguments();
            PrepareLayout();
            // Started without await; OnPostCreate finishes while the request is in flight, and
            // LoadData handles its own errors.
            LoadData();
        }

        #endregion

        #region Private Helper Methods

        private void PrepareLayout()
        {
            uiEmployeeAppraisalHistoryAppBar = FindViewById<AppBarLayout>(Resource.Id.uiEmployeeAppraisalHistoryAppBar);
            uiEmployeeAppraisalHistoryToolbar = FindViewById<Toolbar>(Resource.Id.uiEmployeeAppraisalHistoryToolbar);
            uiEmployeeAppraisalHistorySwipeRefresh = FindViewById<SwipeRefreshLayout>(Resource.Id.uiEmployeeAppraisalHistorySwipeRefresh);

            uiTargetEmployeeInfo = FindViewById<LinearLayout>(Resource.Id.uiTargetEmployeeInfo);
            uiTargetEmployeeAvatar = FindViewById<ImageView>(Resource.Id.uiTargetEmployeeAvatar);
            uiTargetEmployeeName = FindViewById<TextView>(Resource.Id.uiTargetEmployeeName);
            uiTargetEmployeePosition = FindViewById<TextView>(Resource.Id.uiTargetEmployeePosition);

            uiEmployeeAppraisalHistoryItemsList = FindViewById<RecyclerView>(Resource.Id.uiEmployeeAppraisalHistoryItemsList);

            // Pulling the list down runs LoadData again from the start.
            uiEmployeeAppraisalHistorySwipeRefresh.Refresh += UiEmployeeAppraisalHistorySwipeRefresh_Refresh;
            uiEmployeeAppraisalHistorySwipeRefresh.SetColorSchemeResources(Resource.Color.colorAccent);

            uiTargetEmployeeAvatar.Click += UiTargetEmployeeAvatar_Click;

            uiEmployeeAppraisalHistoryToolbar.Title = dashboardTitle;
        }

        private void ReadArguments()
        {
            dashboardTitle = Intent.GetStringExtra("dashboardTitle");
            // A blank or absent extra yields null; otherwise the JSON text is turned into a
            // TargetEmployee.
            targetEmployeeInfo = !String.IsNullOrWhiteSpace(Intent.GetStringExtra("targetEmployeeInfo")) ? CommonOperations.DeserializeObjectJson<TargetEmployee>(Intent.GetStringExtra("targetEmployeeInfo")) : null;
        }

        private async Task LoadData()
        {
            try
            {
                isLoading = true;
                // The spinner is turned on before the request and turned off only by the finally
                // block.
                uiEmployeeAppraisalHistorySwipeRefresh.Post(new CustomRunnable(ShowLoadingProgress));

                // Filled before the request, so the header is visible while the appraisals load.
                ShowTargetEmployeeInfo();
                await LoadEmployeeAppraisalHistory();

                // Skipped if the request throws; a null result still reaches it and clears the
                // list.
                ShowEmployeeAppraisalHistory();
            }
            catch (Exception exception)
            {
                // Errors from the request or from filling the views are shown in a dialog, and the
                // screen stays open.
                MelvovanApp.HandleException(exception, (Context)this, AlertDisplayMode.Dialog);
            }
            finally
            {
                // Runs after both success and failure, so the spinner always stops and the avatar
                // becomes tappable again.
                uiEmployeeAppraisalHistorySwipeRefresh.Post(new CustomRunnable(HideLoadingProgress));
                isLoading = false;
            }
        }

        private void ShowLoadingProgress()
        {
            uiEmployeeAppraisalHistorySwipeRefresh.Refreshing = true;
        }

        private void HideLoadingProgress()
        {
            uiEmployeeAppraisalHistorySwipeRefresh.Refreshing = false;
        }

        private void ShowTargetEmployeeInfo()
        {
            if (targetEmployeeInfo != null)
            {
                // The small avatar is fetched from the profile-picture endpoint for the target's
                // employee number and the current language.
                Graphics.LoadAvatar(MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(targetEmployeeInfo.TargetEmployeeNumber, MelvovanApp.CurrentLanguage).Url, uiTargetEmployeeAvatar, AvatarSizeConstants.Small, (int)Graphics.DefaultAccentColorAlpha);
                uiTargetEmployeeName.Text = targetEmployeeInfo.TargetEmployeeName;
                uiTargetEmployeePosition.Text = targetEmployeeInfo.TargetEmployeePosition;
                uiTargetEmployeeInfo.Visibility = ViewStates.Visible;
            }
            else
            {
                // Gone takes the header out of the layout, so the list moves up and the avatar
                // cannot receive taps.
                uiTargetEmployeeInfo.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Ends with employeeAppraisalHistory either null or holding a fresh list. The sort is
        /// stable, so appraisals with the same start date stay in the service's order.
        /// </summary>
        private async Task LoadEmployeeAppraisalHistory()
        {
            // Cleared first, so a failed request leaves no stale list behind.
            employeeAppraisalHistory = null;
            // With no target employee the signed-in user's number is used.
            var appraisalHistory = await MelvovanApp.DashboardManagementService.GetEmployeeAppraisalHistoryAsync(targetEmployeeInfo != null ? targetEmployeeInfo.TargetEmployeeNumber : CachedDataObjects.User?.EmployeeNumber, MelvovanApp.CurrentLanguage);
            // Newest first by start date, as on the dashboard card; a null result stays null.
            employeeAppraisalHistory = appraisalHistory?.OrderByDescending(a => a.AppraisalStartDate).ToList();
        }

        private void ShowEmployeeAppraisalHistory()
        {
            // With "n0" formatting, 2500 records show as "2,500" in a culture that groups with
            // commas; a null or empty list shows "0".
            uiEmployeeAppraisalHistoryToolbar.Subtitle = String.Format(GetString(Resource.String.DashboardCardViewAppraisalHistory_Message),
                                                                       employeeAppraisalHistory != null && employeeAppraisalHistory.Count > 0 ? employeeAppraisalHistory.Count.ToString("n0") : "0");

            if (employeeAppraisalHistory == null)
            {
                // Removing the adaptor empties the list. The field still holds the adaptor, so the
                // next non-null load reuses it through the else branch.
                uiEmployeeAppraisalHistoryItemsList.SetAdapter(null);
            }
            else
            {
                if (employeeAppraisalHistoryItemsAdaptor == null)
                {
                    // The layout manager is created only once for the list.
                    if (uiEmployeeAppraisalHistoryItemsList.GetLayoutManager() == null)
                    {
                        var layoutManager = new LinearLayoutManager(this);
                        uiEmployeeAppraisalHistoryItemsList.SetLayoutManager(layoutManager);
                    }

                    employeeAppraisalHistoryItemsAdaptor = new RecyclerViewAdaptor<EmployeeAppraisalHistory>(employeeAppraisalHistory, Resource.Layout.employee_appraisal_history_row);
                    // The handlers are subscribed once, together with the new adaptor, so
                    // refreshes do not add duplicates.
                    employeeAppraisalHistoryItemsAdaptor.CreatingRecyclerViewHolder += EmployeeAppraisalHistoryItemsAdaptor_CreatingRecyclerViewHolder;
                    employeeAppraisalHistoryItemsAdaptor.BindingRecyclerViewHolder += EmployeeAppraisalHistoryItemsAdaptor_BindingRecyclerViewHolder;

                    uiEmployeeAppraisalHistoryItemsList.SetAdapter(employeeAppraisalHistoryItemsAdaptor);
                }
                else
                {
                    // A refresh gives a new list, so the adaptor is pointed at it before the
                    // notify.
                    employeeAppraisalHistoryItemsAdaptor.ItemsDataSource = employeeAppraisalHistory;
                    // Puts the adaptor back when an earlier null result removed it.
                    if (uiEmployeeAppraisalHistoryItemsList.GetAdapter() == null)
                        uiEmployeeAppraisalHistoryItemsList.SetAdapter(employeeAppraisalHistoryItemsAdaptor);
                    // Asks the list to rebind all rows from the new data source.
                    employeeAppraisalHistoryItemsAdaptor.NotifyDataSetChanged();
                }
            }
        }

        /// <summary>
        /// "Status - Rate (Description)" when the rate and its description are present, otherwise
        /// just the status, as on the dashboard card.
        /// </summary>
        private string GetAppraisalStatus(EmployeeAppraisalHistory appraisal)
        {
            // The status, rate description and type all follow the app language, Arabic or
            // English.
            string statusDescription = MelvovanApp.IsArabicLocale ? appraisal.StatusDescriptionAR : appraisal.StatusDescriptionEN;
            // The rate is prefixed with " - " only when it is not blank; otherwise it adds
            // nothing.
            string rateDescription = !string.IsNullOrWhiteSpace(appraisal.AppraisalRate) ? string.Format(" - {0}", appraisal.AppraisalRate) : "";
            string appraisalDescription = MelvovanApp.IsArabicLocale ? appraisal.AppraisalRateDescriptionAR : appraisal.AppraisalRateDescriptionEN;
            // Wrapped in parentheses only when not blank. For example, status "Completed", rate
            // "4" and description "Exceeds" give "Completed - 4 (Exceeds)"; a blank rate gives
            // "Completed (Exceeds)".
            appraisalDescription = !string.IsNullOrWhiteSpace(appraisalDescription) ? string.Format(" ({0})", appraisalDescription) : "";

            // A null status adds nothing to the string concatenation, so the result can start with
            // " - ".
            return statusDescription + rateDescription + appraisalDescription;
        }

        #endregion

        #region Events handlers

        private void UiEmployeeAppraisalHistorySwipeRefresh_Refresh(object sender, EventArgs e)
        {
            // Not awaited; failures are caught inside LoadData.
            LoadData();
        }

        private void UiTargetEmployeeAvatar_Click(object sender, EventArgs e)
        {
            // Ignored while loading; the avatar is only visible when a target employee was passed.
            if (isLoading || targetEmployeeInfo == null) return;

            // Opens the short profile for the target's employee number.
            Utils.ShowEmployeeShortProfile(this, targetEmployeeInfo.TargetEmployeeNumber);
        }

        /// <summary>
        /// Called once per created row view; caching the four TextViews here spares a search on
        /// every bind.
        /// </summary>
        private void EmployeeAppraisalHistoryItemsAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            // These keys must match the lookups in the binding handler.
            viewHolder.ReferencedViews.Add("AppraisalType", itemView.FindViewById<TextView>(Resource.Id.uiAppraisalHistoryTYPE));
            viewHolder.ReferencedViews.Add("AppraisalStatus", itemView.FindViewById<TextView>(Resource.Id.uiAppraisalHistoryRATE_DESC_STATUS));
            viewHolder.ReferencedViews.Add("AppraisalStartDate", itemView.FindViewById<TextView>(Resource.Id.uiAppraisalHistorySTART_DATE));
            viewHolder.ReferencedViews.Add("AppraisalEndDate", itemView.FindViewById<TextView>(Resource.Id.uiAppraisalHistoryEND_DATE));
        }

        /// <summary>
        /// Called for every displayed row, including rows reused while scrolling, so all four
        /// fields are overwritten each time.
        /// </summary>
        private void EmployeeAppraisalHistoryItemsAdaptor_BindingRecyclerViewHolder(object sender, EmployeeAppraisalHistory dataItem, RecyclerViewHolder viewHolder)
        {
            var cachedUser = CachedDataObjects.User;
            // The signed-in user's date format applies even when another employee's appraisals are
            // shown; under the Hijri calendar preference the service's Hijri strings are shown
            // instead and this format goes unused.
            var dateFormat = cachedUser.DefaultDateFormat;

            ((TextView)viewHolder.ReferencedViews["AppraisalType"]).Text = MelvovanApp.IsArabicLocale ? dataItem.TypeAR : dataItem.TypeEN;
            ((TextView)viewHolder.ReferencedViews["AppraisalStatus"]).Text = GetAppraisalStatus(dataItem);
            ((TextView)viewHolder.ReferencedViews["AppraisalStartDate"]).Text = cachedUser.IsHijriCalendar ? dataItem.AppraisalStartDateHijri : CommonOperations.GetDateString(dataItem.AppraisalStartDate, dateFormat);
            ((TextView)viewHolder.ReferencedViews["AppraisalEndDate"]).Text = cachedUser.IsHijriCalendar ? dataItem.AppraisalEndDateHijri : CommonOperations.GetDateString(dataItem.AppraisalEndDate, dateFormat);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // This item is the up button BaseActivity adds to the toolbar; finishing goes back to
            // the calling screen, and returning true consumes the tap.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }

            // All other items fall through to the base class.
            return base.OnOptionsItemSelected(item);
        }

        #endregion
    }
}
