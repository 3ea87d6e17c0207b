/*
 * Shows the signed-in employee's pending requests in a pull-to-refresh list and opens a detail
 * screen when a row is tapped. OnCreate inflates the layout, and OnPostCreate looks up the views,
 * wires the refresh gesture and starts the first load. LoadData raises isLoading, posts the
 * spinner on, awaits the service into employeePendingRequests, then renders the toolbar count and
 * the list. Its finally block posts the spinner off and clears the flag on success or failure. The
 * adaptor is built once and later gets each new list plus a change notice, and tap handling
 * indexes that same list by adapter position.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Util;
using Android.Views;
using Android.Widget;


using Melvovan.AndroidClient.Data;
using Melvovan.AndroidClient.Helpers;
using Melvovan.AndroidClient.Identity;
using Melvovan.Models.NotificationsManagement;

namespace Melvovan.AndroidClient.Activities
{
    [Activity(Theme = "@style/Theme.Melvovan", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class PendingRequestsActivity : BaseActivity
    {
        #region Data Members

        AppBarLayout uiEmployeePendingRequestsAppBar;
        Android.Support.V7.Widget.Toolbar uiEmployeePendingRequestsToolbar;
        SwipeRefreshLayout uiEmployeePendingRequestsSwipeRefresh;
        RecyclerView uiEmployeePendingRequestsList;

        /// <summary>
        /// Shared by rendering and tap handling; it is null while a fetch is in flight and stays
        /// null after a failed one.
        /// </summary>
        List<PendingRequest> employeePendingRequests;

        /// <summary>
        /// Created on the first non-null result and reused for every later load.
        /// </summary>
        RecyclerViewAdaptor<PendingRequest> employeePendingRequestsAdaptor;

        /// <summary>
        /// Set for the whole of LoadData; taps are ignored while it is true.
        /// </summary>
        bool isLoading;

        #endregion

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.PendingRequestsActivity);
        }
        
        /// <summary>
        /// Runs after OnCreate has set the content view, so FindViewById can resolve the views
        /// here. LoadData is not awaited, and it handles its own exceptions.
        /// </summary>
        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);

            PrepareLayout();

            // Load Data
            LoadData();
        }


        #region Layout

        void PrepareLayout()
        {
            uiEmployeePendingRequestsAppBar = FindViewById<AppBarLayout>(Resource.Id.employeePendingRequestsAppBar);
            uiEmployeePendingRequestsToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.employeePendingRequestsToolbar);
            uiEmployeePendingRequestsSwipeRefresh = FindViewById<SwipeRefreshLayout>(Resource.Id.employeePendingRequestsSwipeRefresh);
            uiEmployeePendingRequestsList = FindViewById<RecyclerView>(Resource.Id.employeePendingRequestsList);

            // Events
            uiEmployeePendingRequestsSwipeRefresh.Refresh += UiEmployeePendingRequestsSwipeRefresh_Refresh;

            // Set Colors
            uiEmployeePendingRequestsSwipeRefresh.SetColorSchemeResources(Resource.Color.AppColor_01);
        }

        #endregion

        #region Data Loader

        async Task LoadData()
        {
            try
            {
                isLoading = true;

                // Post queues the change on the view's UI-thread message queue instead of setting
                // Refreshing directly.
                uiEmployeePendingRequestsSwipeRefresh.Post(new CustomRunnable(delegate
                {
                    ShowLoadingProgress();
                }));

                await LoadEmployeePendingRequests();

                ShowEmployeePendingRequests();
            }
            catch (Exception ex)
            {
                MelvovanApp.HandleException(ex, this);
            }
            finally
            {
                // Sits in finally so the spinner stops even when the service call throws.
                uiEmployeePendingRequestsSwipeRefresh.Post(new CustomRunnable(delegate
                {
                    HideLoadingProgress();
                }));

                isLoading = false;
            }
        }

        void ShowLoadingProgress()
        {
            uiEmployeePendingRequestsSwipeRefresh.Refreshing = true;
        }

        void HideLoadingProgress()
        {
            uiEmployeePendingRequestsSwipeRefresh.Refreshing = false;
        }

        #endregion 

        #region UI & Events

        async Task LoadEmployeePendingRequests()
        {
            // Cleared before the await so that a throwing call leaves the list null, which makes
            // ItemClick ignore taps on the rows still shown.
            employeePendingRequests = null;
            employeePendingRequests = await MelvovanApp.NotificationManagementService.GetEmployeePendingRequestsAsync(CachedDataObjects.User?.EmployeeNumber, MelvovanApp.CurrentLanguage);
        }

        void ShowEmployeePendingRequests()
        {
            // Counts use the "n0" format with the current culture's group separators, so 1234
            // requests shows as 1,234 in English; a null or empty list shows 0.
            uiEmployeePendingRequestsToolbar.Subtitle = string.Format(GetString(Resource.String.pendingRequestsCountMsg), employeePendingRequests != null && employeePendingRequests.Count > 0 ? employeePendingRequests.Count.ToString("n0") : "0");

            // Adaptor
            if (employeePendingRequests == null)
            {
                // A null result detaches the adaptor but keeps it, so a later load can reattach
                // it.
                uiEmployeePendingRequestsList.SetAdapter(null);
                return;
            }

            if (employeePendingRequestsAdaptor == null)
            {
                // A RecyclerView shows nothing without a layout manager, so a vertical one is
                // added if the layout did not supply one.
                if (uiEmployeePendingRequestsList.GetLayoutManager() == null)
                {
                    LinearLayoutManager layoutManager = new LinearLayoutManager(this);
                    uiEmployeePendingRequestsList.SetLayoutManager(layoutManager);
                }

                employeePendingRequestsAdaptor = new RecyclerViewAdaptor<PendingRequest>(employeePendingRequests, Resource.Layout.PendingRequestsListItem);
                employeePendingRequestsAdaptor.CreatingRecyclerViewHolder += employeePendingRequestsAdaptor_CreatingRecyclerViewHolder;
                employeePendingRequestsAdaptor.BindingRecyclerViewHolder += employeePendingRequestsAdaptor_BindingRecyclerViewHolder;
                employeePendingRequestsAdaptor.ItemClick += employeePendingRequestsAdaptor_ItemClick;

                uiEmployeePendingRequestsList.SetAdapter(employeePendingRequestsAdaptor);
            }
            else
            {
                // Later loads swap the data source so that positions keep matching
                // employeePendingRequests.
                employeePendingRequestsAdaptor.ItemsDataSource = employeePendingRequests;
                employeePendingRequestsAdaptor.NotifyDataSetChanged();

                // Reattaches the adaptor if an earlier null result removed it.
                if (uiEmployeePendingRequestsList.GetAdapter() == null)
                    uiEmployeePendingRequestsList.SetAdapter(employeePendingRequestsAdaptor);
            }
        }

        /// <summary>
        /// Each pull starts a new, unawaited load.
        /// </summary>
        private void UiEmployeePendingRequestsSwipeRefresh_Refresh(object sender, EventArgs e)
        {
            LoadData();
        }

        /// <summary>
        /// Runs once per holder and caches the child views by key. The binding handler reads them
        /// back with the same keys, so the two must stay in step.
        /// </summary>
        private void employeePendingRequestsAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            viewHolder.ReferencedViews.Add("pendingRequestIcon", itemView.FindViewById<ImageView>(Resource.Id.pendingRequestIcon));
            viewHolder.ReferencedViews.Add("pendingWithEmployeeName", itemView.FindViewById<TextView>(Resource.Id.pendingWithEmployeeName));
            viewHolder.ReferencedViews.Add("date", itemView.FindViewById<TextView>(Resource.Id.date));
            viewHolder.ReferencedViews.Add("processName", itemView.FindViewById<TextView>(Resource.Id.processName));
            viewHolder.ReferencedViews.Add("days", itemView.FindViewById<TextView>(Resource.Id.days));
        }

        /// <summary>
        /// The date is formatted with the cached user's date format and calendar choice, and the
        /// day count uses "n0", so 12 days fills the noOfDaysMsg template with 12.
        /// </summary>
        private void employeePendingRequestsAdaptor_BindingRecyclerViewHolder(object sender, PendingRequest dataItem, RecyclerViewHolder viewHolder)
        {
            TextView pendingWithEmployeeName = (TextView)viewHolder.ReferencedViews["pendingWithEmployeeName"];
            TextView date = (TextView)viewHolder.ReferencedViews["date"];
            TextView processName = (TextView)viewHolder.ReferencedViews["processName"];
            TextView days = (TextView)viewHolder.ReferencedViews["days"];

            User user = CachedDataObjects.User;

            string dateFormat = user.DefaultDateFormat;

            pendingWithEmployeeName.Text = dataItem.PendingWith;
            date.Text = Shared.CommonOperations.GetDateString(dataItem.CreationDate, dateFormat, user.IsHijriCalendar);
            processName.Text = dataItem.ProcessName;
            days.Text = string.Format(GetString(Resource.String.noOfDaysMsg), dataItem.Days.ToString("n0"));
        }

        private void employeePendingRequestsAdaptor_ItemClick(object sender, RecyclerViewHolder viewHolder)
        {
            // Ignore taps during a load or after a failed one; the indexed list may be null or
            // differ from the rows the adapter still shows.
            if (isLoading || this.employeePendingRequests == null)
                return;

            // Holds because the adaptor's data source is this same list. Tapping the third row
            // gives AdapterPosition 2, which selects employeePendingRequests[2].
            PendingRequest pendingRequestItem = this.employeePendingRequests[viewHolder.AdapterPosition];

            // NotificationDetails receives the notification ID and a true flag under the
            // "pendingRequestItem" key.
            Intent intent = new Intent(this, typeof(NotificationDetails));
            intent.PutExtra("notificationID", pendingRequestItem.NotificationID);
            intent.PutExtra("pendingRequestItem", true);

            StartActivity(intent);
        }

        #endregion

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The toolbar's home/up button closes this screen; other items go to the base handler.
            if (item.ItemId == Android .Resource .Id.Home)
            {
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
