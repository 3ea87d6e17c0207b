/*
 * Shows one employee's absence records in a swipe-to-refresh list, newest first. After the base
 * screen turns the layout's toolbar into the action bar, OnPostCreate reads the intent extras,
 * binds the views and starts LoadData. LoadData fetches the records, sorts them and hands them to
 * a reusable RecyclerViewAdaptor, whose create and bind events fill each row. The isLoading flag
 * is set only while LoadData runs, and it gates taps on the header avatar. A swipe re-runs
 * LoadData, which replaces the list and points the same adaptor at it.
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

using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace Melvovan.AndroidClient.Activities
{
    /// <summary>
    /// The full absence history behind the dashboard's absence card, newest first, for the signed-in
    /// user or for the target employee passed by the dashboard.
    /// </summary>
    [Activity(Theme = "@style/Theme.Melvovan", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AbsenceHistoryActivity : BaseActivity
    {
        #region Member variables & properties

        /// <summary>
        /// Filled from the "dashboardTitle" extra and shown as the toolbar title.
        /// </summary>
        string dashboardTitle = "";

        AppBarLayout uiEmployeeAbsenceHistoryAppBar;
        Toolbar uiEmployeeAbsenceHistoryToolbar;
        SwipeRefreshLayout uiEmployeeAbsenceHistorySwipeRefresh;

        LinearLayout uiTargetEmployeeInfo;
        ImageView uiTargetEmployeeAvatar;
        TextView uiTargetEmployeeName;
        TextView uiTargetEmployeePosition;

        RecyclerView uiEmployeeAbsenceHistoryItemsList;

        /// <summary>
        /// Null before the first load finishes, and null again after a load whose service call
        /// returns nothing; otherwise it holds the sorted list the adaptor shows.
        /// </summary>
        List<EmployeeAbsenceHistory> employeeAbsenceHistory;
        /// <summary>
        /// Created on the first load that yields a list, and reused for every refresh after that.
        /// </summary>
        RecyclerViewAdaptor<EmployeeAbsenceHistory> employeeAbsenceHistoryItemsAdaptor;

        /// <summary>
        /// Null when the screen shows the signed-in user's own history; the header then stays
        /// hidden and the user's own employee number is queried.
        /// </summary>
        TargetEmployee targetEmployeeInfo;

        /// <summary>
        /// True from the start of LoadData until its finally block, whether the load succeeds or
        /// fails.
        /// </summary>
        bool isLoading = false;

        #endregion

        #region Activity life-cycle events

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Only the layout is set here; view lookups wait for OnPostCreate, which runs after
            // BaseActivity has made the layout's toolbar the action bar.
            SetContentView(Resource.Layout.employee_absence_history);
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);

            // The arguments are read first because PrepareLayout puts dashboardTitle on the
            // toolbar and LoadData needs targetEmployeeInfo.
            ReadArguments();
            PrepareLayout();
            // The returned task is not awaited, so OnPostCreate returns while the request runs;
            // LoadData catches its own exceptions.
            LoadData();
        }

        #endregion

        #region Private Helper Methods

        private void PrepareLayout()
        {
            uiEmployeeAbsenceHistoryAppBar = FindViewById<AppBarLayout>(Resource.Id.uiEmployeeAbsenceHistoryAppBar);
            uiEmployeeAbsenceHistoryToolbar = FindViewById<Toolbar>(Resource.Id.uiEmployeeAbsenceHistoryToolbar);
            uiEmployeeAbsenceHistorySwipeRefresh = FindViewById<SwipeRefreshLayout>(Resource.Id.uiEmployeeAbsenceHistorySwipeRefresh);

            uiTargetEmployeeInfo = FindViewById<LinearLayout>(Resource.Id.uiTargetEmployeeInfo);
            uiTargetEmployeeAvatar = FindViewById<ImageView>(Resource.Id.uiTargetEmployeeAvatar);
            uiTargetEmployeeName = FindViewById<TextView>(Resource.Id.uiTargetEmployeeName);
            uiTargetEmployeePosition = FindViewById<TextView>(Resource.Id.uiTargetEmployeePosition);

            uiEmployeeAbsenceHistoryItemsList = FindViewById<RecyclerView>(Resource.Id.uiEmployeeAbsenceHistoryItemsList);

            // Each pull-down on the list re-runs the whole load, including the header.
            uiEmployeeAbsenceHistorySwipeRefresh.Refresh += UiEmployeeAbsenceHistorySwipeRefresh_Refresh;
            uiEmployeeAbsenceHistorySwipeRefresh.SetColorSchemeResources(Resource.Color.colorAccent);

            uiTargetEmployeeAvatar.Click += UiTargetEmployeeAvatar_Click;

            uiEmployeeAbsenceHistoryToolbar.Title = dashboardTitle;
        }

        private void ReadArguments()
        {
            // GetStringExtra yields null when the extra is missing.
            dashboardTitle = Intent.GetStringExtra("dashboardTitle");
            // A missing or blank extra gives null, which means the signed-in user's own history;
            // otherwise the JSON text becomes a TargetEmployee.
            targetEmployeeInfo = !String.IsNullOrWhiteSpace(Intent.GetStringExtra("targetEmployeeInfo")) ? CommonOperations.DeserializeObjectJson<TargetEmployee>(Intent.GetStringExtra("targetEmployeeInfo")) : null;
        }

        private async Task LoadData()
        {
            try
            {
                isLoading = true;
                // The spinner is switched on before the request starts and stays on until the
                // finally block posts HideLoadingProgress.
                uiEmployeeAbsenceHistorySwipeRefresh.Post(new CustomRunnable(ShowLoadingProgress));

                // The header is filled before the await, so the target's name and avatar appear
                // while the records are still loading.
                ShowTargetEmployeeInfo();
                await LoadEmployeeAbsenceHistory();

                // Reached only when the request did not throw; a null result still gets here and
                // empties the list.
                ShowEmployeeAbsenceHistory();
            }
            catch (Exception exception)
            {
                // Any failure, whether from the service call or from filling the views, is shown
                // as a dialog and the screen stays open.
                MelvovanApp.HandleException(exception, (Context)this, AlertDisplayMode.Dialog);
            }
            finally
            {
                // Runs on success and on failure, so the spinner is switched off and avatar taps
                // work again in both cases.
                uiEmployeeAbsenceHistorySwipeRefresh.Post(new CustomRunnable(HideLoadingProgress));
                isLoading = false;
            }
        }

        private void ShowLoadingProgress()
        {
            uiEmployeeAbsenceHistorySwipeRefresh.Refreshing = true;
        }

        private void HideLoadingProgress()
        {
            uiEmployeeAbsenceHistorySwipeRefresh.Refreshing = false;
        }

        private void ShowTargetEmployeeInfo()
        {
            if (targetEmployeeInfo != null)
            {
                // The avatar is loaded at small size from the profile-picture endpoint for the
                // target's employee number in the current language.
                Graphics.LoadAvatar(MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(targetEmployeeInfo.TargetEmployeeNumber, MelvovanApp.CurrentLanguage).Url, uiTargetEmployeeAvatar, AvatarSizeConstants.Small, (int)Graphics.DefaultAccentColorAlpha);
                uiTargetEmployeeName.Text = targetEmployeeInfo.TargetEmployeeName;
                uiTargetEmployeePosition.Text = targetEmployeeInfo.TargetEmployeePosition;
                uiTargetEmployeeInfo.Visibility = ViewStates.Visible;
            }
            else
            {
                // Gone rather than invisible, so the list takes the header's space and the avatar
                // cannot be tapped.
                uiTargetEmployeeInfo.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Leaves employeeAbsenceHistory either null or holding a new sorted list.
        /// OrderByDescending is stable, so records with the same start date keep the order the
        /// service sent.
        /// </summary>
        private async Task LoadEmployeeAbsenceHistory()
        {
            // Cleared first, so a failed request leaves no stale list behind.
            employeeAbsenceHistory = null;
            // With no target employee the signed-in user's number is used.
            var absenceHistory = await MelvovanApp.DashboardManagementService.GetEmployeeAbsenceHistoryAsync(targetEmployeeInfo != null ? targetEmployeeInfo.TargetEmployeeNumber : CachedDataObjects.User?.EmployeeNumber, MelvovanApp.CurrentLanguage);
            // Newest first by start date, as on the dashboard card; a null result stays null.
            employeeAbsenceHistory = absenceHistory?.OrderByDescending(a => a.StartDate).ToList();
        }

        private void ShowEmployeeAbsenceHistory()
        {
            // The count is formatted with "n0", so 1234 records read "1,234" under a culture that
            // groups with commas; a null or empty list gives "0".
            uiEmployeeAbsenceHistoryToolbar.Subtitle = String.Format(GetString(Resource.String.DashboardCardViewAbsenceHistory_Message),
                                                                     employeeAbsenceHistory != null && employeeAbsenceHistory.Count > 0 ? employeeAbsenceHistory.Count.ToString("n0") : "0");

            if (employeeAbsenceHistory == null)
            {
                // Detaches the adaptor to empty the list. The adaptor field is kept, so a later
                // successful load takes the else branch and attaches it again.
                uiEmployeeAbsenceHistoryItemsList.SetAdapter(null);
            }
            else
            {
                if (employeeAbsenceHistoryItemsAdaptor == null)
                {
                    // The layout manager is set once and kept across refreshes.
                    if (uiEmployeeAbsenceHistoryItemsList.GetLayoutManager() == null)
                    {
                        var layoutManager = new LinearLayoutManager(this);
                        uiEmployeeAbsenceHistoryItemsList.SetLayoutManager(layoutManager);
                    }

                    employeeAbsenceHistoryItemsAdaptor = new RecyclerViewAdaptor<EmployeeAbsenceHistory>(employeeAbsenceHistory, Resource.Layout.employee_absence_history_row);
                    // The handlers are attached only here, when the adaptor is created, so
                    // refreshes do not attach them a second time.
                    employeeAbsenceHistoryItemsAdaptor.CreatingRecyclerViewHolder += EmployeeAbsenceHistoryItemsAdaptor_CreatingRecyclerViewHolder;
                    employeeAbsenceHistoryItemsAdaptor.BindingRecyclerViewHolder += EmployeeAbsenceHistoryItemsAdaptor_BindingRecyclerViewHolder;

                    uiEmployeeAbsenceHistoryItemsList.SetAdapter(employeeAbsenceHistoryItemsAdaptor);
                }
                else
                {
                    // A refresh gives a new list, so the adaptor is pointed at it before the
                    // notify.
                    employeeAbsenceHistoryItemsAdaptor.ItemsDataSource = employeeAbsenceHistory;
                    // Re-attaches the adaptor when an earlier null result detached it.
                    if (uiEmployeeAbsenceHistoryItemsList.GetAdapter() == null)
                        uiEmployeeAbsenceHistoryItemsList.SetAdapter(employeeAbsenceHistoryItemsAdaptor);
                    // Makes the list bind every row again from the new data source.
                    employeeAbsenceHistoryItemsAdaptor.NotifyDataSetChanged();
                }
            }
        }

        /// <summary>
        /// Days, hours and minutes that are above zero, joined with the localised "and", e.g.
        /// "2 days and 3 hours". Days keep up to two decimals, hours and minutes none.
        /// </summary>
        private string GetAbsenceDuration(EmployeeAbsenceHistory absence)
        {
            List<string> parts = new List<string>();
            // A part is added only when its value is above zero, so zero or negative values drop
            // out. For example, 1.5 days, 0 hours and 30 minutes give "1.5 days and 30 minutes"
            // with English labels, and 3.0 days gives "3 days". When no value is above zero, the
            // result is an empty string.
            if (absence.AbsenceDays > 0)
                parts.Add(string.Format("{0} {1}", absence.AbsenceDays.ToString("0.##"), GetString(Resource.String.label_days)));
            if (absence.AbsenceHours > 0)
                parts.Add(string.Format("{0} {1}", absence.AbsenceHours.ToString("n0"), GetString(Resource.String.label_hours)));
            if (absence.AbsenceMinutes > 0)
                parts.Add(string.Format("{0} {1}", absence.AbsenceMinutes.ToString("n0"), GetString(Resource.String.label_minutes)));

            // A single part has nothing to join, so no "and" appears in that case.
            return string.Join(string.Format(" {0} ", GetString(Resource.String.label_and)), parts);
        }

        #endregion

        #region Events handlers

        private void UiEmployeeAbsenceHistorySwipeRefresh_Refresh(object sender, EventArgs e)
        {
            // Not awaited; errors are handled inside LoadData.
            LoadData();
        }

        private void UiTargetEmployeeAvatar_Click(object sender, EventArgs e)
        {
            // Ignored while loading; the avatar is only visible when a target employee was passed.
            if (isLoading || targetEmployeeInfo == null) return;

            // Opens the target employee's short profile, looked up by their employee number.
            Utils.ShowEmployeeShortProfile(this, targetEmployeeInfo.TargetEmployeeNumber);
        }

        /// <summary>
        /// Runs once for each row view that is created; the TextViews are looked up here so that
        /// binding does not search the row each time.
        /// </summary>
        private void EmployeeAbsenceHistoryItemsAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            // These keys must match the lookups in the binding handler.
            viewHolder.ReferencedViews.Add("AbsenceNameDuration", itemView.FindViewById<TextView>(Resource.Id.uiAbsenceHistoryABSENCE_NAME_DURATION));
            viewHolder.ReferencedViews.Add("AbsenceStartDate", itemView.FindViewById<TextView>(Resource.Id.uiAbsenceHistoryDATE_START));
            viewHolder.ReferencedViews.Add("AbsenceEndDate", itemView.FindViewById<TextView>(Resource.Id.uiAbsenceHistoryDATE_END));
        }

        /// <summary>
        /// Runs for every row shown, including rows reused while scrolling, so each field is set
        /// again on every call.
        /// </summary>
        private void EmployeeAbsenceHistoryItemsAdaptor_BindingRecyclerViewHolder(object sender, EmployeeAbsenceHistory dataItem, RecyclerViewHolder viewHolder)
        {
            var cachedUser = CachedDataObjects.User;
            // Dates use the signed-in user's format even when another employee's history is shown;
            // when the user prefers the Hijri calendar, the service's Hijri strings are shown as
            // sent and this format is not used.
            var dateFormat = cachedUser.DefaultDateFormat;

            // The duration goes after the absence name in parentheses, as on the dashboard card.
            string duration = GetAbsenceDuration(dataItem);
            // The absence name follows the app language, Arabic or English.
            string absenceName = MelvovanApp.IsArabicLocale ? dataItem.AbsenceNameAR : dataItem.AbsenceNameEN;

            ((TextView)viewHolder.ReferencedViews["AbsenceNameDuration"]).Text = string.IsNullOrWhiteSpace(duration) ? absenceName : $"{absenceName} ({duration})";
            ((TextView)viewHolder.ReferencedViews["AbsenceStartDate"]).Text = cachedUser.IsHijriCalendar ? dataItem.StartDateHijri : CommonOperations.GetDateString(dataItem.StartDate, dateFormat);
            ((TextView)viewHolder.ReferencedViews["AbsenceEndDate"]).Text = cachedUser.IsHijriCalendar ? dataItem.EndDateHijri : CommonOperations.GetDateString(dataItem.EndDate, dateFormat);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The home item is the up button that BaseActivity puts on the toolbar; finishing
            // returns to the screen that opened this one, and returning true marks the tap as
            // handled.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }

            // Any other item goes to the base handling.
            return base.OnOptionsItemSelected(item);
        }

        #endregion
    }
}
