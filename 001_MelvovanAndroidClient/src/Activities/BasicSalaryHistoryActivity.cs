/*
 * Shows one employee's basic salary history as a list, with the amount, date range and percentage
 * change for each period. OnPostCreate reads the intent extras, finds the views and starts an
 * asynchronous load. The load shows the target employee header, fetches the history through the
 * dashboard service, sorts it and binds it to a RecyclerView adaptor that is created once and
 * reused after that. The isLoading flag is set for the whole load and makes avatar taps do
 * nothing. Pull to refresh runs the same load again, and failures go to the app's exception
 * handler as a dialog.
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
    /// The full basic salary history behind the dashboard's basic salary card, newest first, for
    /// the signed-in user or for the target employee passed by the dashboard.
    /// </summary>
    [Activity(Theme = "@style/Theme.Melvovan", ScreenOrientation = ScreenOrientation.Portrait)]
    public class BasicSalaryHistoryActivity : BaseActivity
    {
        #region Member variables & properties

        /// <summary>
        /// Filled from the "dashboardTitle" extra in ReadArguments, then copied to the toolbar
        /// title in PrepareLayout, so that order matters; a missing extra leaves it null.
        /// </summary>
        string dashboardTitle = "";

        AppBarLayout uiEmployeeBasicSalaryHistoryAppBar;
        Toolbar uiEmployeeBasicSalaryHistoryToolbar;
        SwipeRefreshLayout uiEmployeeBasicSalaryHistorySwipeRefresh;

        LinearLayout uiTargetEmployeeInfo;
        ImageView uiTargetEmployeeAvatar;
        TextView uiTargetEmployeeName;
        TextView uiTargetEmployeePosition;

        RecyclerView uiEmployeeBasicSalaryHistoryItemsList;

        /// <summary>
        /// Null before the first load completes, and whenever the service returns null;
        /// ShowEmployeeBasicSalaryHistory then removes the adapter from the list.
        /// </summary>
        List<EmployeeBasicSalaryHistory> employeeBasicSalaryHistory;
        /// <summary>
        /// Built on the first non-null result, with its holder handlers attached once; later loads
        /// only swap its ItemsDataSource and notify.
        /// </summary>
        RecyclerViewAdaptor<EmployeeBasicSalaryHistory> employeeBasicSalaryHistoryItemsAdaptor;

        TargetEmployee targetEmployeeInfo;

        /// <summary>
        /// True from the start of LoadData until its finally block runs, whether the load succeeds
        /// or fails.
        /// </summary>
        bool isLoading = false;

        #endregion

        #region Activity life-cycle events

        /// <summary>
        /// Only inflates the layout; views are looked up later, in OnPostCreate.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.employee_basic_salary_history);
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);

            // ReadArguments must run first, because PrepareLayout sets the toolbar title from
            // dashboardTitle and LoadData reads targetEmployeeInfo. LoadData is not awaited, so
            // this method returns once the request has started; LoadData handles its own errors.
            ReadArguments();
            PrepareLayout();
            LoadData();
        }

        #endregion

        #region Private Helper Methods

        private void PrepareLayout()
        {
            uiEmployeeBasicSalaryHistoryAppBar = FindViewById<AppBarLayout>(Resource.Id.uiEmployeeBasicSalaryHistoryAppBar);
            uiEmployeeBasicSalaryHistoryToolbar = FindViewById<Toolbar>(Resource.Id.uiEmployeeBasicSalaryHistoryToolbar);
            uiEmployeeBasicSalaryHistorySwipeRefresh = FindViewById<SwipeRefreshLayout>(Resource.Id.uiEmployeeBasicSalaryHistorySwipeRefresh);

            uiTargetEmployeeInfo = FindViewById<LinearLayout>(Resource.Id.uiTargetEmployeeInfo);
            uiTargetEmployeeAvatar = FindViewById<ImageView>(Resource.Id.uiTargetEmployeeAvatar);
            uiTargetEmployeeName = FindViewById<TextView>(Resource.Id.uiTargetEmployeeName);
            uiTargetEmployeePosition = FindViewById<TextView>(Resource.Id.uiTargetEmployeePosition);

            uiEmployeeBasicSalaryHistoryItemsList = FindViewById<RecyclerView>(Resource.Id.uiEmployeeBasicSalaryHistoryItemsList);

            // Pulling down starts the same LoadData path used on start-up.
            uiEmployeeBasicSalaryHistorySwipeRefresh.Refresh += UiEmployeeBasicSalaryHistorySwipeRefresh_Refresh;
            uiEmployeeBasicSalaryHistorySwipeRefresh.SetColorSchemeResources(Resource.Color.colorAccent);

            // The tap handler checks isLoading and the target itself, so wiring it here is
            // harmless when there is no target.
            uiTargetEmployeeAvatar.Click += UiTargetEmployeeAvatar_Click;

            uiEmployeeBasicSalaryHistoryToolbar.Title = dashboardTitle;
        }

        private void ReadArguments()
        {
            dashboardTitle = Intent.GetStringExtra("dashboardTitle");
            // A missing or whitespace extra gives a null target, and the screen then loads the
            // signed-in user's own history.
            targetEmployeeInfo = !String.IsNullOrWhiteSpace(Intent.GetStringExtra("targetEmployeeInfo")) ? CommonOperations.DeserializeObjectJson<TargetEmployee>(Intent.GetStringExtra("targetEmployeeInfo")) : null;
        }

        private async Task LoadData()
        {
            try
            {
                isLoading = true;
                // The spinner change is queued on the view through Post instead of setting
                // Refreshing directly.
                uiEmployeeBasicSalaryHistorySwipeRefresh.Post(new CustomRunnable(ShowLoadingProgress));

                // The header is filled before the request, so it is already on screen while the
                // history loads.
                ShowTargetEmployeeInfo();
                await LoadEmployeeBasicSalaryHistory();

                ShowEmployeeBasicSalaryHistory();
            }
            catch (Exception exception)
            {
                // Any exception from the header, the request or the binding ends up here and is
                // shown as a dialog; ShowEmployeeBasicSalaryHistory is then skipped for this load.
                MelvovanApp.HandleException(exception, (Context)this, AlertDisplayMode.Dialog);
            }
            finally
            {
                // Runs after both success and failure, so the spinner always stops and taps work
                // again.
                uiEmployeeBasicSalaryHistorySwipeRefresh.Post(new CustomRunnable(HideLoadingProgress));
                isLoading = false;
            }
        }

        private void ShowLoadingProgress()
        {
            uiEmployeeBasicSalaryHistorySwipeRefresh.Refreshing = true;
        }

        private void HideLoadingProgress()
        {
            uiEmployeeBasicSalaryHistorySwipeRefresh.Refreshing = false;
        }

        private void ShowTargetEmployeeInfo()
        {
            if (targetEmployeeInfo != null)
            {
                // The avatar URL comes from the HR service's profile picture endpoint for the
                // target's number and the current language.
                Graphics.LoadAvatar(MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(targetEmployeeInfo.TargetEmployeeNumber, MelvovanApp.CurrentLanguage).Url, uiTargetEmployeeAvatar, AvatarSizeConstants.Small, (int)Graphics.DefaultAccentColorAlpha);
                uiTargetEmployeeName.Text = targetEmployeeInfo.TargetEmployeeName;
                uiTargetEmployeePosition.Text = targetEmployeeInfo.TargetEmployeePosition;
                uiTargetEmployeeInfo.Visibility = ViewStates.Visible;
            }
            else
            {
                // Gone rather than Invisible, so the header takes no space when the history is the
                // user's own.
                uiTargetEmployeeInfo.Visibility = ViewStates.Gone;
            }
        }

        private async Task LoadEmployeeBasicSalaryHistory()
        {
            // Cleared first, so a failed request leaves no stale list behind.
            employeeBasicSalaryHistory = null;
            // With no target employee the signed-in user's number is used.
            var basicSalaryHistory = await MelvovanApp.DashboardManagementService.GetEmployeeBasicSalaryHistoryAsync(targetEmployeeInfo != null ? targetEmployeeInfo.TargetEmployeeNumber : CachedDataObjects.User?.EmployeeNumber, MelvovanApp.CurrentLanguage);
            // Newest first by start date, as on the dashboard card; a null result stays null.
            employeeBasicSalaryHistory = basicSalaryHistory?.OrderByDescending(a => a.StartDate).ToList();
        }

        private void ShowEmployeeBasicSalaryHistory()
        {
            // The count is formatted with "n0", so 1234 becomes "1,234"; a null or empty list
            // shows "0".
            uiEmployeeBasicSalaryHistoryToolbar.Subtitle = String.Format(GetString(Resource.String.DashboardCardViewBasicSalaryHistory_Message),
                                                                         employeeBasicSalaryHistory != null && employeeBasicSalaryHistory.Count > 0 ? employeeBasicSalaryHistory.Count.ToString("n0") : "0");

            if (employeeBasicSalaryHistory == null)
            {
                // Only the adapter is detached; the adaptor field is kept so a later successful
                // load can reattach it.
                uiEmployeeBasicSalaryHistoryItemsList.SetAdapter(null);
            }
            else
            {
                if (employeeBasicSalaryHistoryItemsAdaptor == null)
                {
                    // A layout manager is created only if none is set yet, for example from the
                    // layout.
                    if (uiEmployeeBasicSalaryHistoryItemsList.GetLayoutManager() == null)
                    {
                        var layoutManager = new LinearLayoutManager(this);
                        uiEmployeeBasicSalaryHistoryItemsList.SetLayoutManager(layoutManager);
                    }

                    // Each row inflates this layout; the creating handler stores its views by key
                    // and the binding handler fills them in.
                    employeeBasicSalaryHistoryItemsAdaptor = new RecyclerViewAdaptor<EmployeeBasicSalaryHistory>(employeeBasicSalaryHistory, Resource.Layout.employee_basic_salary_history_row);
                    employeeBasicSalaryHistoryItemsAdaptor.CreatingRecyclerViewHolder += EmployeeBasicSalaryHistoryItemsAdaptor_CreatingRecyclerViewHolder;
                    employeeBasicSalaryHistoryItemsAdaptor.BindingRecyclerViewHolder += EmployeeBasicSalaryHistoryItemsAdaptor_BindingRecyclerViewHolder;

                    uiEmployeeBasicSalaryHistoryItemsList.SetAdapter(employeeBasicSalaryHistoryItemsAdaptor);
                }
                else
                {
                    // A refresh gives a new list, so the adaptor is pointed at it before the
                    // notify.
                    employeeBasicSalaryHistoryItemsAdaptor.ItemsDataSource = employeeBasicSalaryHistory;
                    // Reattached here in case an earlier null result detached it.
                    if (uiEmployeeBasicSalaryHistoryItemsList.GetAdapter() == null)
                        uiEmployeeBasicSalaryHistoryItemsList.SetAdapter(employeeBasicSalaryHistoryItemsAdaptor);
                    employeeBasicSalaryHistoryItemsAdaptor.NotifyDataSetChanged();
                }
            }
        }

        #endregion

        #region Events handlers

        private void UiEmployeeBasicSalaryHistorySwipeRefresh_Refresh(object sender, EventArgs e)
        {
            // Starts a full reload, header included; the returned task is not awaited.
            LoadData();
        }

        private void UiTargetEmployeeAvatar_Click(object sender, EventArgs e)
        {
            // Ignored while loading; the avatar is only visible when a target employee was passed.
            if (isLoading || targetEmployeeInfo == null) return;

            // Opens the short profile of the employee whose history is shown.
            Utils.ShowEmployeeShortProfile(this, targetEmployeeInfo.TargetEmployeeNumber);
        }

        private void EmployeeBasicSalaryHistoryItemsAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            // These keys must match the lookups in the binding handler.
            viewHolder.ReferencedViews.Add("BasicSalaryAmount", itemView.FindViewById<TextView>(Resource.Id.uiBasicSalaryHistoryAMOUNT));
            viewHolder.ReferencedViews.Add("BasicSalaryDelta", itemView.FindViewById<TextView>(Resource.Id.uiBasicSalaryHistoryDELTA));
            viewHolder.ReferencedViews.Add("BasicSalaryDeltaIcon", itemView.FindViewById<ImageView>(Resource.Id.uiBasicSalaryHistoryDELTAIcon));
            viewHolder.ReferencedViews.Add("BasicSalaryStartDate", itemView.FindViewById<TextView>(Resource.Id.uiBasicSalaryHistorySTART_DATE));
            viewHolder.ReferencedViews.Add("BasicSalaryEndDate", itemView.FindViewById<TextView>(Resource.Id.uiBasicSalaryHistoryEND_DATE));
        }

        private void EmployeeBasicSalaryHistoryItemsAdaptor_BindingRecyclerViewHolder(object sender, EmployeeBasicSalaryHistory dataItem, RecyclerViewHolder viewHolder)
        {
            // The cached user is read for every row and gives both the date format and the
            // calendar choice; Hijri users get the server's Hijri strings, and everyone else gets
            // StartDate and EndDate formatted locally.
            var cachedUser = CachedDataObjects.User;
            var dateFormat = cachedUser.DefaultDateFormat;

            TextView basicSalaryDelta = (TextView)viewHolder.ReferencedViews["BasicSalaryDelta"];
            ImageView basicSalaryDeltaIcon = (ImageView)viewHolder.ReferencedViews["BasicSalaryDeltaIcon"];

            // The salary is shown without decimals, as on the dashboard card.
            ((TextView)viewHolder.ReferencedViews["BasicSalaryAmount"]).Text = dataItem.Amount.ToString("n0");
            ((TextView)viewHolder.ReferencedViews["BasicSalaryStartDate"]).Text = cachedUser.IsHijriCalendar ? dataItem.StartDateHijri : CommonOperations.GetDateString(dataItem.StartDate, dateFormat);
            ((TextView)viewHolder.ReferencedViews["BasicSalaryEndDate"]).Text = cachedUser.IsHijriCalendar ? dataItem.EndDateHijri : CommonOperations.GetDateString(dataItem.EndDate, dateFormat);

            // A rise shows an up arrow, a cut a down arrow, each in its colour with the change's
            // magnitude, e.g. -3.5 shows as "(3.50%)"; no change hides both.
            if (dataItem.Delta != 0)
            {
                // A positive delta uses color_positive and a negative one color_warn_alpha; the
                // same colour tints both the text and the arrow.
                var tintColor = new Android.Graphics.Color(GetColor(dataItem.Delta > 0 ? Resource.Color.color_positive : Resource.Color.color_warn_alpha));
                int arrowDrawable = dataItem.Delta > 0 ? Resource.Drawable.ic_arrow_drop_up : Resource.Drawable.ic_arrow_drop_down;

                basicSalaryDelta.Text = string.Format("({0})", Math.Abs(dataItem.Delta).ToString("n2") + "%");
                basicSalaryDelta.SetTextColor(tintColor);
                // The arrow drawable is tinted with the ARGB value of the chosen colour before it
                // is set on the icon.
                basicSalaryDeltaIcon.SetImageDrawable(Graphics.SetDrawableTint(GetDrawable(arrowDrawable), tintColor.ToArgb()));
                basicSalaryDelta.Visibility = ViewStates.Visible;
                basicSalaryDeltaIcon.Visibility = ViewStates.Visible;
            }
            else
            {
                // Holders are reused, so both views are hidden explicitly in case the item bound
                // before them showed a change.
                basicSalaryDelta.Visibility = ViewStates.Gone;
                basicSalaryDeltaIcon.Visibility = ViewStates.Gone;
            }
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The toolbar's home button closes this screen and returns to the one that opened it.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }

            // Any other item is left to the base activity.
            return base.OnOptionsItemSelected(item);
        }

        #endregion
    }
}
