/*
 * Shows a list of pay slips for one employee, either the employee passed as JSON in the launching
 * intent or, when none is passed, the cached signed-in user. OnPostCreate reads the intent extras,
 * finds the views and wires their handlers, then starts an async load that swipe-to-refresh also
 * reruns. Each load shows the spinner, fills the employee header, fetches the slips from the
 * dashboard service, sorts them and binds them to a RecyclerViewAdaptor that is reused between
 * loads. The isLoading flag is shared with the avatar and item click handlers so that taps during
 * a load are ignored. Tapping a slip opens PaySlipDetailsActivity with the slip and the employee
 * serialized as JSON.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Widget;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Shared;

namespace Melvovan.AndroidClient.Activities
{
    // ==========================================================================================
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.Melvovan")]
    public class PaySlipsActivity : BaseActivity
    {
        // members -----------------------
        private AppBarLayout uiEmployeePaySlipsAppBar;
        private Android.Support.V7.Widget.Toolbar uiEmployeePaySlipsToolbar;
        private Android.Support.V4.Widget.SwipeRefreshLayout uiEmployeePaySlipsSwipeRefresh;
        private LinearLayout uiTargetEmployeeInfo;
        private ImageView uiTargetEmployeeAvatar;
        private TextView uiTargetEmployeeName;
        private TextView uiTargetEmployeePosition;
        private RecyclerView uiEmployeePaySlipsItemsList;

        // data
        private System.Collections.Generic.List<Models.HumanResources.PaySlip> employeePaySlips;
        /// <summary>
        /// Created on the first load that returns a list and then reused; it is set back to null
        /// when a load returns no list.
        /// </summary>
        private RecyclerViewAdaptor<Models.HumanResources.PaySlip> employeePaySlipsItemsAdaptor;
        /// <summary>
        /// A null value means the screen shows the signed-in user's own slips and hides the
        /// employee header.
        /// </summary>
        private Models.HumanResources.TargetEmployee targetEmployeeInfo = null;

        // states
        private bool isLoading;
        /// <summary>
        /// Filled from the intent in ReadArguments before PrepareLayout copies it to the toolbar
        /// title.
        /// </summary>
        private string dashboardTitle = "";

        // ****************************************************************************************
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The layout must be set here so the FindViewById calls in PrepareLayout, which runs
            // later from OnPostCreate, can find their views.
            SetContentView(Resource.Layout.layout_pay_slips);
        }

        // ----------------------
        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);

            // ReadArguments must run first: PrepareLayout needs dashboardTitle for the toolbar,
            // and LoadData needs targetEmployeeInfo to pick whose slips to fetch.
            ReadArguments();
            PrepareLayout();
            // The returned task is not awaited, so OnPostCreate returns while the load goes on;
            // LoadData handles its own errors.
            LoadData();
        }

        // ----------------------
        private void PrepareLayout()
        {
            // find views
            uiEmployeePaySlipsAppBar = FindViewById<AppBarLayout>(Resource.Id.uiEmployeePaySlipsAppBar);
            uiEmployeePaySlipsToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.uiEmployeePaySlipsToolbar);
            uiEmployeePaySlipsSwipeRefresh = FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.uiEmployeePaySlipsSwipeRefresh);
            uiTargetEmployeeInfo = FindViewById<LinearLayout>(Resource.Id.uiTargetEmployeeInfo);
            uiTargetEmployeeAvatar = FindViewById<ImageView>(Resource.Id.uiTargetEmployeeAvatar);
            uiTargetEmployeeName = FindViewById<TextView>(Resource.Id.uiTargetEmployeeName);
            uiTargetEmployeePosition = FindViewById<TextView>(Resource.Id.uiTargetEmployeePosition);
            uiEmployeePaySlipsItemsList = FindViewById<RecyclerView>(Resource.Id.uiEmployeePaySlipsItemsList);

            // attach event handlers
            uiEmployeePaySlipsSwipeRefresh.Refresh += UiEmployeePaySlipsSwipeRefresh_Refresh;
            // Sets the colour of the refresh spinner.
            uiEmployeePaySlipsSwipeRefresh.SetColorSchemeResources(Resource.Color.colorPrimary);
            uiTargetEmployeeAvatar.Click += UiTargetEmployeeAvatar_Click;

            // toolbar
            uiEmployeePaySlipsToolbar.Title = dashboardTitle;
        }

        // ----------------------
        private void ReadArguments()
        {
            dashboardTitle = Intent.GetStringExtra("dashboardTitle");

            // target employee info
            var targetEmployeeInfoJson = Intent.GetStringExtra("targetEmployeeInfo");
            // Only a non-blank extra is deserialized; a missing, empty or whitespace extra leaves
            // the target null.
            targetEmployeeInfo = targetEmployeeInfo = !string.IsNullOrWhiteSpace(targetEmployeeInfoJson) ? targetEmployeeInfoJson.DeserializeObjectJson<Models.HumanResources.TargetEmployee>() : null;
        }

        // ----------------------
        private async Task LoadData()
        {
            try
            {
                // The flag is raised before any work, so the avatar and item click handlers ignore
                // taps for the whole load.
                isLoading = true;
                uiEmployeePaySlipsSwipeRefresh.Post(new CustomRunnable(ShowLoadingProgress));

                ShowTargetEmployeeInfo();
                await LoadEmployeePaySlips();
                ShowEmployeePaySlips();
            }
            catch (Exception ex)
            {
                // Any failure from the header, the service call or the binding is passed to the
                // app-wide handler, and the finally block still runs.
                MelvovanApp.HandleException(ex, this);
            }
            finally
            {
                // This runs after both success and failure, so the spinner is always stopped and
                // isLoading is always reset.
                uiEmployeePaySlipsSwipeRefresh.Post(new CustomRunnable(HideLoadingProgress));
                isLoading = false;
            }
        }

        // ----------------------
        private void ShowLoadingProgress() => uiEmployeePaySlipsSwipeRefresh.Refreshing = true;
        private void HideLoadingProgress() => uiEmployeePaySlipsSwipeRefresh.Refreshing = false;

        // ----------------------
        private void ShowTargetEmployeeInfo()
        {
            if (targetEmployeeInfo != null)
            {
                // avatar
                string avatarEndpoint = MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(targetEmployeeInfo.TargetEmployeeNumber, MelvovanApp.CurrentLanguage).Url;
                Graphics.LoadAvatar(avatarEndpoint, uiTargetEmployeeAvatar, AvatarSizeConstants.Small, (int)Graphics.DefaultAccentColorAlpha);

                // other info
                uiTargetEmployeeName.Text = targetEmployeeInfo.TargetEmployeeName;
                uiTargetEmployeePosition.Text = targetEmployeeInfo.TargetEmployeePosition;
                uiTargetEmployeeInfo.Visibility = Android.Views.ViewStates.Visible;
            }
            else
                uiTargetEmployeeInfo.Visibility = Android.Views.ViewStates.Gone;
        }

        // ----------------------
        private async Task LoadEmployeePaySlips()
        {
            // The list is cleared first. If the service call throws, it stays null, and the item
            // click handler then ignores taps even though the adaptor still shows the previous
            // rows.
            employeePaySlips = null;

            // load pay slips
            employeePaySlips = await MelvovanApp.DashboardManagementService.GetEmployeePaySlipsAsync(targetEmployeeInfo != null ? targetEmployeeInfo.TargetEmployeeNumber : Data.CachedDataObjects.User?.EmployeeNumber, MelvovanApp.CurrentLanguage);
            // Sorts by ActionContextID in descending order, so IDs 5, 9 and 7 come out as 9, 7 and
            // 5. A null result from the service stays null.
            employeePaySlips = employeePaySlips?
                .OrderByDescending(p => p.ActionContextID)
                .ToList();
        }

        // ----------------------
        private void ShowEmployeePaySlips()
        {
            // The count uses the "n0" format, so 1234 shows as "1,234" under an English culture. A
            // null or empty list shows "0".
            uiEmployeePaySlipsToolbar.Subtitle = string.Format(GetString(Resource.String.activityEmployeePaySlips_UiEmployeePaySlipsToolbarSubtitle), (employeePaySlips != null && employeePaySlips.Count > 0 ? employeePaySlips.Count.ToString("n0") : "0"));

            // items
            if (employeePaySlips == null)
            {
                // With no list, the adaptor is detached and dropped, so the next successful load
                // builds a new adaptor and attaches its handlers again.
                uiEmployeePaySlipsItemsList.SetAdapter(null);
                employeePaySlipsItemsAdaptor = null;
            }
            else
            {
                // The adaptor is reused while it stays attached; later loads swap its data source and
                // notify, so the event handlers are not attached twice.
                if (employeePaySlipsItemsAdaptor == null)
                {
                    // set layout manager
                    if (uiEmployeePaySlipsItemsList.GetLayoutManager() == null)
                    {
                        // The layout manager is only created if the list has none, so a rebuilt
                        // adaptor keeps the existing one.
                        LinearLayoutManager layoutManager = new LinearLayoutManager(this);
                        uiEmployeePaySlipsItemsList.SetLayoutManager(layoutManager);
                    }

                    employeePaySlipsItemsAdaptor = new RecyclerViewAdaptor<Models.HumanResources.PaySlip>(employeePaySlips, Resource.Layout.listitem_human_resources_pay_slip);
                    employeePaySlipsItemsAdaptor.CreatingRecyclerViewHolder += employeePaySlipsItemsAdaptor_CreatingRecyclerViewHolder;
                    employeePaySlipsItemsAdaptor.BindingRecyclerViewHolder += employeePaySlipsItemsAdaptor_BindingRecyclerViewHolder;
                    employeePaySlipsItemsAdaptor.ItemClick += employeePaySlipsItemsAdaptor_ItemClick;

                    uiEmployeePaySlipsItemsList.SetAdapter(employeePaySlipsItemsAdaptor);
                }
                else
                {
                    // This swaps in the newly loaded list and redraws the rows without creating a
                    // new adaptor.
                    employeePaySlipsItemsAdaptor.ItemsDataSource = employeePaySlips;
                    employeePaySlipsItemsAdaptor.NotifyDataSetChanged();
                }
            }
        }

        // ----------------------
        private void UiEmployeePaySlipsSwipeRefresh_Refresh(object sender, EventArgs e) => LoadData();

        private void UiTargetEmployeeAvatar_Click(object sender, EventArgs e)
        {
            // Taps are ignored while a load is running.
            if (isLoading == true)
                return;

            // show employee profile
            Helpers.Utils.ShowEmployeeShortProfile(this, targetEmployeeInfo.TargetEmployeeNumber);
        }

        // ----------------------
        private void employeePaySlipsItemsAdaptor_CreatingRecyclerViewHolder(object sender, Android.Views.View itemView, RecyclerViewHolder viewHolder)
        {
            // Each holder looks up its item views once and caches them by key. The keys must match
            // the ones read back in the binding handler.
            viewHolder.ReferencedViews.Add(key: "paySlipIcon", value: itemView.FindViewById<ImageView>(Resource.Id.paySlipIcon));
            viewHolder.ReferencedViews.Add(key: "periodName", value: itemView.FindViewById<TextView>(Resource.Id.periodName));
            viewHolder.ReferencedViews.Add(key: "monthlySalaryValue", value: itemView.FindViewById<TextView>(Resource.Id.monthlySalaryValue));
            viewHolder.ReferencedViews.Add(key: "consilidationSetName", value: itemView.FindViewById<TextView>(Resource.Id.consilidationSetName));
            viewHolder.ReferencedViews.Add(key: "payDate", value: itemView.FindViewById<TextView>(Resource.Id.payDate));
        }

        // ----------------------
        private void employeePaySlipsItemsAdaptor_BindingRecyclerViewHolder(object sender, Models.HumanResources.PaySlip dataItem, RecyclerViewHolder viewHolder)
        {
            var user = Data.CachedDataObjects.User;

            // The cached user is read again on every bind to get the date format and calendar
            // choice; a Hijri user gets the pre-formatted Hijri date string instead of this
            // format.
            var dateFormat = user.DefaultDateFormat;

            ((TextView)viewHolder.ReferencedViews["periodName"]).Text = MelvovanApp.IsArabicLocale ? dataItem.PeriodNameAR : dataItem.PeriodNameEN;
            ((TextView)viewHolder.ReferencedViews["monthlySalaryValue"]).Text = dataItem.MonthlySalary.ToString("n0");
            ((TextView)viewHolder.ReferencedViews["consilidationSetName"]).Text = dataItem.ConsolidationSetName;
            ((TextView)viewHolder.ReferencedViews["payDate"]).Text = user.IsHijriCalendar ? dataItem.DatePaidHijri : dataItem.DatePaid.GetDateString(dateFormat);
        }

        // ----------------------
        private void employeePaySlipsItemsAdaptor_ItemClick(object sender, RecyclerViewHolder viewHolder)
        {
            if (isLoading == true || employeePaySlips == null)
                return;

            // AdapterPosition indexes employeePaySlips, which is the same list the adaptor was
            // last given, so row positions and list indexes match.
            var paySlip = employeePaySlips[viewHolder.AdapterPosition];

            // show pay slip
            Android.Content.Intent intent = new Android.Content.Intent(this, typeof(PaySlipDetailsActivity));
            // Passes the title and the target employee on under the same extra names this activity
            // reads in ReadArguments, along with the chosen slip as JSON.
            intent.PutExtra("dashboardTitle", this.dashboardTitle);
            intent.PutExtra("paySlipJson", paySlip.SerializeObjectJson());
            intent.PutExtra("targetEmployeeInfo", targetEmployeeInfo.SerializeObjectJson());
            this.StartActivity(intent);
        }

        // ****************************************************************************************
        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            // The toolbar's home/up button closes this screen and returns to the previous one.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
