/*
 * Shows a scrollable list of an employee's past training classes, with a header card for the
 * employee whose history is shown. OnPostCreate reads the screen title and an optional
 * JSON-encoded target employee from the launching intent, looks up and wires the views, then
 * starts LoadData; every swipe-refresh runs LoadData again. LoadData fills the header, fetches the
 * history for the target employee or, with no target, the cached user, sorts it newest first and
 * hands it to one RecyclerViewAdaptor that is reused across refreshes. The isLoading flag, set
 * only while LoadData runs, makes avatar taps do nothing during a load.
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
using Android.Runtime;
using Android.Graphics;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;

using Android.Support.Design.Widget;

using FFImageLoading;
using FFImageLoading.Transformations;

using Melvovan.AndroidClient.Data;
using Melvovan.AndroidClient.Identity;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Shared;
using Melvovan.Models.HumanResources;
using Melvovan.Models.LearningManagement;

using Toolbar = Android.Support.V7.Widget.Toolbar;

namespace Melvovan.AndroidClient.Activities
{
    [Activity(Theme = "@style/Theme.Melvovan", ScreenOrientation = ScreenOrientation.Portrait)]
    public class TrainingHistoryActivity : BaseActivity
    {
        #region Member variables & properties

        /// <summary>
        /// Filled from the intent's "dashboardTitle" extra in ReadArguments and applied to the
        /// toolbar in PrepareLayout, so it is null if the extra is missing.
        /// </summary>
        string dashboardTitle = "";

        AppBarLayout uiEmployeeTrainingHistoryAppBar;
        Toolbar uiEmployeeTrainingHistoryToolbar;
        SwipeRefreshLayout uiEmployeeTrainingHistorySwipeRefresh;

        LinearLayout uiTargetEmployeeInfo;
        ImageView uiTargetEmployeeAvatar;
        TextView uiTargetEmployeeName;
        TextView uiTargetEmployeePosition;

        RecyclerView uiEmployeeTrainingHistoryItemsList;

        /// <summary>
        /// Holds the sorted result of the last fetch; it is set to null at the start of each fetch.
        /// </summary>
        List<EmployeeTrainingHistory> employeeTrainingHistory;
        /// <summary>
        /// Built on the first successful load and kept; later loads point it at the new list
        /// instead of creating another.
        /// </summary>
        RecyclerViewAdaptor<EmployeeTrainingHistory> employeeTrainingHistoryItemsAdaptor;

        /// <summary>
        /// Null when the intent carries no usable "targetEmployeeInfo"; the history is then loaded
        /// for the cached user and the header row is hidden.
        /// </summary>
        TargetEmployee targetEmployeeInfo;

        bool isLoading = false;

        #endregion

        #region Activity life-cycle events

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.TrainingHistoryScreenLayout);
        }

        /// <summary>
        /// The views are looked up here rather than in OnCreate, after SetContentView has inflated
        /// the layout. ReadArguments must run before PrepareLayout, which copies dashboardTitle
        /// into the toolbar. LoadData is started without being awaited; it catches its own
        /// exceptions.
        /// </summary>
        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);

            ReadArguments();
            PrepareLayout();
            LoadData();
        }

        #endregion

        #region Private Helper Methods

        private void PrepareLayout()
        {
            uiEmployeeTrainingHistoryAppBar = FindViewById<AppBarLayout>(Resource.Id.uiEmployeeTrainingHistoryAppBar);
            uiEmployeeTrainingHistoryToolbar = FindViewById<Toolbar>(Resource.Id.uiEmployeeTrainingHistoryToolbar);
            uiEmployeeTrainingHistorySwipeRefresh = FindViewById<SwipeRefreshLayout>(Resource.Id.uiEmployeeTrainingHistorySwipeRefresh);

            uiTargetEmployeeInfo = FindViewById<LinearLayout>(Resource.Id.uiTargetEmployeeInfo);
            uiTargetEmployeeAvatar = FindViewById<ImageView>(Resource.Id.uiTargetEmployeeAvatar);
            uiTargetEmployeeName = FindViewById<TextView>(Resource.Id.uiTargetEmployeeName);
            uiTargetEmployeePosition = FindViewById<TextView>(Resource.Id.uiTargetEmployeePosition);

            uiEmployeeTrainingHistoryItemsList = FindViewById<RecyclerView>(Resource.Id.uiEmployeeTrainingHistoryItemsList);

            // The refresh handler is attached once here and reruns the whole load on each pull.
            uiEmployeeTrainingHistorySwipeRefresh.Refresh += UiEmployeeTrainingHistorySwipeRefresh_Refresh;
            uiEmployeeTrainingHistorySwipeRefresh.SetColorSchemeResources(Resource.Color.colorAccent);

            uiTargetEmployeeAvatar.Click += UiTargetEmployeeAvatar_Click;

            uiEmployeeTrainingHistoryToolbar.Title = dashboardTitle;
        }

        private void ReadArguments()
        {
            dashboardTitle = Intent.GetStringExtra("dashboardTitle");
            // A missing or blank extra gives null instead of being passed to the JSON
            // deserializer.
            targetEmployeeInfo = targetEmployeeInfo = !String.IsNullOrWhiteSpace(Intent.GetStringExtra("targetEmployeeInfo")) ? CommonOperations.DeserializeObjectJson<TargetEmployee>(Intent.GetStringExtra("targetEmployeeInfo")) : null;
        }

        /// <summary>
        /// Any failure in the header, fetch or display steps is reported as a dialog through the
        /// app's exception handler, and the finally block hides the spinner and clears isLoading
        /// whether or not the load succeeded.
        /// </summary>
        private async Task LoadData()
        {
            try
            {
                isLoading = true;
                // The spinner change is posted to the refresh view rather than set directly, so it
                // runs through that view's message queue.
                uiEmployeeTrainingHistorySwipeRefresh.Post(new CustomRunnable(ShowLoadingProgress));

                // The header is filled before the network wait so it is visible while the list
                // loads.
                ShowTargetEmployeeInfo();
                await LoadEmployeeTrainingHistory();

                ShowEmployeeTrainingHistory();
            }
            catch (Exception exception)
            {
                MelvovanApp.HandleException(exception, (Context)this, AlertDisplayMode.Dialog);
            }
            finally
            {
                uiEmployeeTrainingHistorySwipeRefresh.Post(new CustomRunnable(HideLoadingProgress));
                isLoading = false;
            }
        }

        private void ShowLoadingProgress()
        {
            uiEmployeeTrainingHistorySwipeRefresh.Refreshing = true;
        }

        private void HideLoadingProgress()
        {
            uiEmployeeTrainingHistorySwipeRefresh.Refreshing = false;
        }

        private void ShowTargetEmployeeInfo()
        {
            if (targetEmployeeInfo != null)
            {
                // The avatar URL comes from the profile-picture endpoint built for the target
                // employee number and the current language.
                Graphics.LoadAvatar(MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(targetEmployeeInfo.TargetEmployeeNumber, MelvovanApp.CurrentLanguage).Url, uiTargetEmployeeAvatar, AvatarSizeConstants.Small, (int)Graphics.DefaultAccentColorAlpha);
                uiTargetEmployeeName.Text = targetEmployeeInfo.TargetEmployeeName;
                uiTargetEmployeePosition.Text = targetEmployeeInfo.TargetEmployeePosition;
                uiTargetEmployeeInfo.Visibility = ViewStates.Visible;
            }
            else
            {
                uiTargetEmployeeInfo.Visibility = ViewStates.Gone;
            }
        }

        private async Task LoadEmployeeTrainingHistory()
        {
            // Cleared first so the field never keeps the previous list while a new fetch is
            // pending.
            this.employeeTrainingHistory = null;
            // The target employee's number is used when a target was passed; otherwise the cached
            // user's number, or null if no user is cached.
            var employeeTrainingHistory = await MelvovanApp.DashboardManagementService.GetEmployeeTrainingHistoryAsync(targetEmployeeInfo != null ? targetEmployeeInfo.TargetEmployeeNumber : CachedDataObjects.User?.EmployeeNumber, MelvovanApp.CurrentLanguage);
            this.employeeTrainingHistory = employeeTrainingHistory;
            // Sorted so the most recent class comes first; for start dates 2020-05-01 and
            // 2021-03-10 the 2021 class is shown on top, and classes with equal start dates keep
            // the service's order.
            this.employeeTrainingHistory = this.employeeTrainingHistory.OrderByDescending(a => a.ClassStartDate).ToList();
        }

        private void ShowEmployeeTrainingHistory()
        {
            // The subtitle's format string gets the item count with group separators, e.g. 1234 as
            // "1,234" in an English culture, or "0" for a null or empty list.
            uiEmployeeTrainingHistoryToolbar.Subtitle = String.Format(GetString(Resource.String.DashboardCardViewTrainingHistory_Message),
                                                                      employeeTrainingHistory != null && employeeTrainingHistory.Count > 0 ? employeeTrainingHistory.Count.ToString("n0") : "0");


            if (employeeTrainingHistory == null)
            {
                uiEmployeeTrainingHistoryItemsList.SetAdapter(null);
            }
            else
            {
                if (employeeTrainingHistoryItemsAdaptor == null)
                {
                    // A layout manager is added only if the layout did not already supply one.
                    if (uiEmployeeTrainingHistoryItemsList.GetLayoutManager() == null)
                    {
                        var layoutManager = new LinearLayoutManager(this);
                        uiEmployeeTrainingHistoryItemsList.SetLayoutManager(layoutManager);
                    }

                    employeeTrainingHistoryItemsAdaptor = new RecyclerViewAdaptor<EmployeeTrainingHistory>(employeeTrainingHistory, Resource.Layout.TrainingHistoryItemViewLayout);
                    // The creating handler caches each row's views and the binding handler fills
                    // them, so both must use the same dictionary keys.
                    employeeTrainingHistoryItemsAdaptor.CreatingRecyclerViewHolder += EmployeeTrainingHistoryItemsAdaptor_CreatingRecyclerViewHolder;
                    employeeTrainingHistoryItemsAdaptor.BindingRecyclerViewHolder += EmployeeTrainingHistoryItemsAdaptor_BindingRecyclerViewHolder;

                    uiEmployeeTrainingHistoryItemsList.SetAdapter(employeeTrainingHistoryItemsAdaptor);
                }
                else
                {
                    // A refresh gives a new list, so the adaptor is pointed at it before the
                    // notify.
                    employeeTrainingHistoryItemsAdaptor.ItemsDataSource = employeeTrainingHistory;
                    employeeTrainingHistoryItemsAdaptor.NotifyDataSetChanged();
                }
            }
        }

        #endregion

        #region Events handlers

        private void UiEmployeeTrainingHistorySwipeRefresh_Refresh(object sender, EventArgs e)
        {
            // The returned task is not awaited; LoadData handles its own errors and spinner state.
            LoadData();
        }

        private void UiTargetEmployeeAvatar_Click(object sender, EventArgs e)
        {
            // Taps during a load are ignored. The avatar is only visible when a target employee
            // exists, since the header is hidden otherwise.
            if (isLoading) return;

            Utils.ShowEmployeeShortProfile(this, targetEmployeeInfo.TargetEmployeeNumber);
        }

        private void EmployeeTrainingHistoryItemsAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            // Each row's views are looked up once when the holder is created and stored under
            // string keys that the binding handler reads back.
            viewHolder.ReferencedViews.Add("TrainingHistoryIcon", itemView.FindViewById<ImageView>(Resource.Id.ClassHistoryItemViewIcon));
            viewHolder.ReferencedViews.Add("TrainingClassName", itemView.FindViewById<TextView>(Resource.Id.ClassHistoryItemViewClassName));
            viewHolder.ReferencedViews.Add("TrainingStartDate", itemView.FindViewById<TextView>(Resource.Id.ClassHistoryItemViewClassStartDate));
            viewHolder.ReferencedViews.Add("TrainingStatus", itemView.FindViewById<TextView>(Resource.Id.ClassHistoryItemViewStatus));
            viewHolder.ReferencedViews.Add("TrainingEndDate", itemView.FindViewById<TextView>(Resource.Id.ClassHistoryItemViewClassEndDate));
            viewHolder.ReferencedViews.Add("TrainingCenterCity", itemView.FindViewById<TextView>(Resource.Id.ClassHistoryItemViewTrainingCenterCity));
            viewHolder.ReferencedViews.Add("TrainingDuration", itemView.FindViewById<TextView>(Resource.Id.ClassHistoryItemViewClassDuration));
        }

        private void EmployeeTrainingHistoryItemsAdaptor_BindingRecyclerViewHolder(object sender, EmployeeTrainingHistory dataItem, RecyclerViewHolder viewHolder)
        {
            // Dates follow the cached user's settings: the service's Hijri strings are shown as
            // they are, otherwise the Gregorian dates are formatted with the user's default date
            // format.
            var cachedUser = CachedDataObjects.User;
            var dateFormat = cachedUser.DefaultDateFormat;
            
            ((TextView)viewHolder.ReferencedViews["TrainingClassName"]).Text = MelvovanApp.IsArabicLocale ? dataItem.ClassNameAR : dataItem.ClassNameEN;
            ((TextView)viewHolder.ReferencedViews["TrainingStartDate"]).Text = cachedUser.IsHijriCalendar ? dataItem.ClassStartDateHijri : CommonOperations.GetDateString(dataItem.ClassStartDate, dateFormat);
            ((TextView)viewHolder.ReferencedViews["TrainingStatus"]).Text = MelvovanApp.IsArabicLocale ? dataItem.StatusDescriptionAR : dataItem.StatusDescriptionEN;
            ((TextView)viewHolder.ReferencedViews["TrainingEndDate"]).Text = cachedUser.IsHijriCalendar ? dataItem.ClassEndDateHijri : CommonOperations.GetDateString(dataItem.ClassEndDate, dateFormat);
            ((TextView)viewHolder.ReferencedViews["TrainingCenterCity"]).Text = MelvovanApp.IsArabicLocale ? $"{dataItem.TrainingCenterNameAR}, {dataItem.CityNameAR}" : $"{dataItem.TrainingCenterNameEN}, {dataItem.CityNameEN}";
            ((TextView)viewHolder.ReferencedViews["TrainingDuration"]).Text = dataItem.Duration.ToString("n0") + " " + (MelvovanApp.IsArabicLocale ? dataItem.DurationUnitAR : dataItem.DurationUnitEN);
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The toolbar's home/up button closes this screen and returns to the one that opened
            // it.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }


            return base.OnOptionsItemSelected(item);
        }

        #endregion
    }
}
