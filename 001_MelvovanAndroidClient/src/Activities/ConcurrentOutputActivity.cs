/*
 * Shows the signed-in employee's concurrent outputs as a paged list and lets the user download the
 * file behind any row. OnPostCreate runs PrepareLayout and then PrepareData, because PrepareData
 * and LoadData use the views that PrepareLayout looks up. LoadData fetches pages of 50 rows from
 * HumanResourcesService and gives each page to the adaptor through NotifyEndLoading. It also
 * drives the swipe-refresh spinner, the "load more" label and the toolbar's record count.
 * Pull-to-refresh resets the list to page 1, and the load-more label asks for the next page. The
 * record count and the row lookup on click both read employeeConcurrentOutput, the list handed to
 * the adaptor when it is built.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Android.Content;
using Android.OS;
using Android.Support.V4.Widget;
using Android.Support.V7.Widget;
using Android.Views;
using Android.Widget;
using Android.Support.Design.Widget;
using System.Globalization;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Models.HumanResources;
using Melvovan.AndroidClient.Data;
using Melvovan.AndroidClient.Identity;
using Android.App;
using Melvovan.Models.Common;
using System.Threading;
using Melvovan.Shared;
using Melvovan.Models;

namespace Melvovan.AndroidClient.Activities
{
    [Android.App.Activity(Theme = "@style/Theme.Melvovan", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    public class ConcurrentOutputActivity : BaseActivity
    {
        private AppBarLayout uiEmployeeConcurrentOutputsAppBar;
        private Toolbar uiEmployeeConcurrentOutputToolbar;
        private SwipeRefreshLayout uiEmployeeConcurrentOutputsSwipeRefresh;
        private RecyclerView uiEmployeeConcurrentOutputsItemsList;
        private List<ConcurrentOutput> employeeConcurrentOutput;
        /// <summary>
        /// One-based page index sent to the service; LoadData reads it only through its parameter.
        /// </summary>
        private int pageNumber = 1;
        private TextView uiLoadMore;
        private RecyclerViewAdaptor<ConcurrentOutput> employeeConcurrentOutputItemsAdaptor;
        /// <summary>
        /// True while a LoadData call is in progress; item taps are ignored during that time.
        /// </summary>
        private bool isLoading;

        /// <summary>
        /// Only inflates the layout; view lookup and data loading wait for OnPostCreate.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_concurrentOutputActiviy);
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);

            // The order matters: PrepareData sets up the RecyclerView and LoadData writes to
            // uiLoadMore, and both fields are null until PrepareLayout has run.
            this.PrepareLayout();
            this.PrepareData();
        }

        private void PrepareLayout()
        {
            this.uiEmployeeConcurrentOutputsAppBar = this.FindViewById<AppBarLayout>(Resource.Id.uiEmployeeConcurrentOutputsAppBar);
            this.uiEmployeeConcurrentOutputToolbar = this.FindViewById<Toolbar>(Resource.Id.uiEmployeeConcurrentOutputToolbar);
            this.uiEmployeeConcurrentOutputsSwipeRefresh = this.FindViewById<SwipeRefreshLayout>(Resource.Id.uiEmployeeConcurrentOutputsSwipeRefresh);
            this.uiEmployeeConcurrentOutputsItemsList = this.FindViewById<RecyclerView>(Resource.Id.uiEmployeeConcurrentOutputsItemsList);
            this.uiLoadMore = this.FindViewById<TextView>(Resource.Id.uiLoadMore);

            this.uiEmployeeConcurrentOutputsSwipeRefresh.Refresh += this.UiEmployeeConcurrentOutputsSwipeRefresh_Refresh;
            this.uiEmployeeConcurrentOutputsSwipeRefresh.SetColorSchemeResources(Resource.Color.pageLoading1);

            this.uiLoadMore.Click += this.UiLoadMore_Click;
        }

        private void PrepareData()
        {
            this.employeeConcurrentOutput = new List<ConcurrentOutput>();

            // Adds a vertical LinearLayoutManager only if the layout did not already supply a
            // manager.
            if (this.uiEmployeeConcurrentOutputsItemsList.GetLayoutManager() == null)
            {
                LinearLayoutManager linearLayoutManager = new LinearLayoutManager(this);
                this.uiEmployeeConcurrentOutputsItemsList.SetLayoutManager(linearLayoutManager);
            }

            this.employeeConcurrentOutputItemsAdaptor = new RecyclerViewAdaptor<ConcurrentOutput>(employeeConcurrentOutput, Resource.Layout.listItem_employeeConcurrentOutput);
            this.employeeConcurrentOutputItemsAdaptor.CreatingRecyclerViewHolder += employeeConcurrentOutputItemsAdaptor_CreatingRecyclerViewHolder;
            this.employeeConcurrentOutputItemsAdaptor.BindingRecyclerViewHolder += employeeConcurrentOutputItemsAdaptor_BindingRecyclerViewHolder;
            this.employeeConcurrentOutputItemsAdaptor.ItemClick += employeeConcurrentOutputItemsAdaptor_ItemClick;
            // The loading state is shown by the swipe-refresh spinner that LoadData posts, not by
            // the adaptor.
            this.employeeConcurrentOutputItemsAdaptor.ShowLoadingProgress = false;
            this.uiEmployeeConcurrentOutputsItemsList.SetAdapter(this.employeeConcurrentOutputItemsAdaptor);

            // Not awaited, so the first page loads in the background; service errors are caught
            // inside LoadData.
            this.LoadData(this.pageNumber, 50);
        }

        /// <summary>
        /// Marks the activity busy, turns the load-more label into a disabled "please wait", and
        /// fetches one page. In the finally block it always restores the UI and hands the result,
        /// or null, to the adaptor.
        /// </summary>
        private async Task LoadData(int pageNumber, int pageSize)
        {
            List<ConcurrentOutput> listData = null;

            try
            {
                this.isLoading = true;
                // Shows the label as visible and disabled so the same page cannot be requested
                // twice while it loads.
                uiLoadMore.Text = GetString(Resource.String.PleaseWait);
                uiLoadMore.Enabled = false;
                uiLoadMore.Visibility = ViewStates.Visible;

                // The spinner change is posted to the view's message queue instead of setting
                // Refreshing directly.
                this.uiEmployeeConcurrentOutputsSwipeRefresh.Post(new CustomRunnable(this.ShowLoadingProgress));
                this.employeeConcurrentOutputItemsAdaptor.NotifyStartLoading();
                // With no cached user, a null employee number is passed on. CancellationToken.None
                // means the request cannot be cancelled from here.
                listData = await MelvovanApp.HumanResourcesService.GetEmployeeConcurrentOutputAsync(CachedDataObjects.User?.EmployeeNumber, pageNumber, pageSize, MelvovanApp.CurrentLanguage, CancellationToken.None);
            }
            catch (Exception exc)
            {
                // If the call fails, listData stays null, so the finally block treats the result
                // as an empty page.
                MelvovanApp.HandleException(exc, this);
            }
            finally
            {
                this.uiEmployeeConcurrentOutputsSwipeRefresh.Post(new CustomRunnable(this.HideLoadingProgress));
                // Called on success and on failure, so the adaptor always leaves its loading
                // state.
                this.employeeConcurrentOutputItemsAdaptor.NotifyEndLoading(listData);

                this.uiLoadMore.Text = GetString(Resource.String.LoadMore);
                this.uiLoadMore.Enabled = true;
                // A page shorter than pageSize is taken as the last page. With pageSize 50, 37
                // rows hide the label. Exactly 50 rows keep it shown, and if the next page returns
                // 0 rows the label is hidden then.
                if (listData == null || listData.Count == 0 || listData.Count < pageSize)
                {
                    this.uiLoadMore.Visibility = ViewStates.Gone;
                }

                // Uses the current culture's "n0" format, so 1234 rows show as "1,234" in English
                // cultures. A null or empty list shows "0".
                this.uiEmployeeConcurrentOutputToolbar.Subtitle = string.Format(GetString(Resource.String.RecordsCount), (this.employeeConcurrentOutput?.Count > 0 ? this.employeeConcurrentOutput.Count.ToString("n0") : "0"));
                this.isLoading = false;
            }
        }

        private void ShowLoadingProgress()
        {
            this.uiEmployeeConcurrentOutputsSwipeRefresh.Refreshing = true;
        }
        private void HideLoadingProgress()
        {
            this.uiEmployeeConcurrentOutputsSwipeRefresh.Refreshing = false;
        }

        /// <summary>
        /// Pull-to-refresh clears the adaptor and reloads page 1 with the same page size.
        /// </summary>
        private void UiEmployeeConcurrentOutputsSwipeRefresh_Refresh(object sender, EventArgs e)
        {
            this.employeeConcurrentOutputItemsAdaptor.ResetAdaptor();
            this.pageNumber = 1;
            this.LoadData(this.pageNumber, 50);
        }

        private void UiLoadMore_Click(object sender, EventArgs e)
        {
            // Moves to the next page before loading it, so the first tap requests page 2.
            this.pageNumber++;
            this.LoadData(this.pageNumber, 50);
        }

        /// <summary>
        /// Caches the row's child views under string keys. The binding handler looks them up with
        /// exactly these keys, so a key must be renamed in both places.
        /// </summary>
        private void employeeConcurrentOutputItemsAdaptor_CreatingRecyclerViewHolder(object sender, View itemView, RecyclerViewHolder viewHolder)
        {
            viewHolder.ReferencedViews.Add("concurrentOutputIcon", itemView.FindViewById<ImageView>(Resource.Id.concurrentOutputIcon));
            viewHolder.ReferencedViews.Add("concurrentOutputREQUEST_NAME", itemView.FindViewById<TextView>(Resource.Id.concurrentOutputREQUEST_NAME));
            viewHolder.ReferencedViews.Add("concurrentOutputREQUEST_ID", itemView.FindViewById<TextView>(Resource.Id.concurrentOutputREQUEST_ID));
            viewHolder.ReferencedViews.Add("concurrentOutputSTATUS_CODE", itemView.FindViewById<TextView>(Resource.Id.concurrentOutputSTATUS_CODE));
            viewHolder.ReferencedViews.Add("concurrentOutputACTUAL_START_DATE", itemView.FindViewById<TextView>(Resource.Id.concurrentOutputACTUAL_START_DATE));
            viewHolder.ReferencedViews.Add("concurrentOutputPHASE_CODE", itemView.FindViewById<TextView>(Resource.Id.concurrentOutputPHASE_CODE));
            viewHolder.ReferencedViews.Add("concurrentOutputACTUAL_COMPLETION_DATE", itemView.FindViewById<TextView>(Resource.Id.concurrentOutputACTUAL_COMPLETION_DATE));
        }

        /// <summary>
        /// Fills a row from the cached views. Arabic locale selects the AR name and descriptions.
        /// For dates, a Hijri-calendar user gets the precomputed Hijri string; other users get the
        /// Gregorian date formatted with their DefaultDateFormat.
        /// </summary>
        private void employeeConcurrentOutputItemsAdaptor_BindingRecyclerViewHolder(object sender, ConcurrentOutput dataItem, RecyclerViewHolder viewHolder)
        {
            User user = CachedDataObjects.User;
            string dateFormat = user.DefaultDateFormat;

            ((TextView)viewHolder.ReferencedViews["concurrentOutputREQUEST_NAME"]).Text = (MelvovanApp.IsArabicLocale ? dataItem.RequestNameAR : dataItem.RequestNameEN);
            ((TextView)viewHolder.ReferencedViews["concurrentOutputREQUEST_ID"]).Text = dataItem.RequestID.ToString(CultureInfo.InvariantCulture);
            ((TextView)viewHolder.ReferencedViews["concurrentOutputSTATUS_CODE"]).Text = (MelvovanApp.IsArabicLocale ? dataItem.StatusDescriptionAR : dataItem.StatusDescriptionEN);
            ((TextView)viewHolder.ReferencedViews["concurrentOutputACTUAL_START_DATE"]).Text = (user.IsHijriCalendar ? dataItem.ActualStartDateHijri : CommonOperations.GetDateString(dataItem.ActualStartDate, dateFormat, false));
            ((TextView)viewHolder.ReferencedViews["concurrentOutputPHASE_CODE"]).Text = (MelvovanApp.IsArabicLocale ? dataItem.PhaseDescriptionAR : dataItem.PhaseDescriptionEN);
            ((TextView)viewHolder.ReferencedViews["concurrentOutputACTUAL_COMPLETION_DATE"]).Text = (user.IsHijriCalendar ? dataItem.ActualCompletionDateHijri : CommonOperations.GetDateString(dataItem.ActualCompletionDate, dateFormat, false));
        }

        public override bool OnOptionsItemSelected(IMenuItem item)
        {
            // The toolbar's Home (up) item closes the activity instead of navigating elsewhere.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                this.Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        /// <summary>
        /// Asks for confirmation before downloading the tapped row's file; taps during a load do
        /// nothing.
        /// </summary>
        private void employeeConcurrentOutputItemsAdaptor_ItemClick(object sender, RecyclerViewHolder viewHolder)
        {
            if (this.isLoading)
            {
                return;
            }


            AlertDialog.Builder alert = new AlertDialog.Builder(this);

            View titleView = Utils.CreateDialogTitle(this, GetString(Resource.String.ConfirmDownload), Resource.Mipmap.baseline_icon_download_black_24dp);
            LinearLayout customViewALert = (LinearLayout)this.LayoutInflater.Inflate(Resource.Layout.customViewAlert_singleTextView, null, false);

            TextView alertText = customViewALert.FindViewById<TextView>(Resource.Id.uiCustomViewAlertText);
            alertText.Text = GetString(Resource.String.AreYouSureDownloadFile);

            alert.SetCustomTitle(titleView);
            alert.SetView(customViewALert);
            alert.SetPositiveButton(GetString(Resource.String.OK), (s, eventArgs) =>
            {
                // The row is looked up when OK is pressed, using the holder's current
                // AdapterPosition, not at the moment of the tap.
                ConcurrentOutput dataItemInfo = this.employeeConcurrentOutput[viewHolder.AdapterPosition];

                FileDownloadEndpointInfo downloadEndpointInfo = MelvovanApp.HumanResourcesService.GetEmployeeConcurrentOutputDetailsEndpoint(CachedDataObjects.User.EmployeeNumber, dataItemInfo.RequestID, MelvovanApp.CurrentLanguage);
                string displayName = (MelvovanApp.IsArabicLocale ? dataItemInfo.RequestNameAR : dataItemInfo.RequestNameEN);
                // If the localized name is blank, the English name is used, and then the file
                // name. For example, with the Arabic locale, an empty RequestNameAR and
                // RequestNameEN "Payslip", the name shown is "Payslip".
                if (string.IsNullOrWhiteSpace(displayName))
                {
                    displayName = (!string.IsNullOrWhiteSpace(dataItemInfo.RequestNameEN) ? dataItemInfo.RequestNameEN : dataItemInfo.FileName);
                }
                // The same display name is passed for both of the last two arguments.
                Utils.DownloadFile(
                    this,
                    downloadEndpointInfo,
                    dataItemInfo.FileName,
                    displayName,
                    displayName
                    );

                // The toast only confirms that the download was handed off; it is shown right
                // after the call returns.
                MelvovanApp.ShowMessage(this, AlertDisplayMode.Toast, "", this.GetString(Resource.String.FileDownloadStarted));
            });

            // Cancel has no action of its own; the dialog simply closes.
            alert.SetNegativeButton(GetString(Resource.String.CancelMessage), (s, eventArgs) => { });
            Dialog dialog = alert.Create();
            dialog.Show();
            
        }
    }
}
