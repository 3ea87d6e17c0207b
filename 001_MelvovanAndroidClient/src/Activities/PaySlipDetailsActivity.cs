using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Widget;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Shared;

namespace Melvovan.AndroidClient.Activities
{
    // ==========================================================================================
    /// <summary>
    /// One pay slip picked in PaySlipsActivity, shown as the dashboard's pay slip card: totals,
    /// grade and pay date, then one row per element of the slip.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.Melvovan")]
    public class PaySlipDetailsActivity : BaseActivity
    {
        // members -----------------------
        private AppBarLayout uiEmployeePaySlipDetailsAppBar;
        private Android.Support.V7.Widget.Toolbar uiEmployeePaySlipDetailsToolbar;
        private Android.Support.V4.Widget.SwipeRefreshLayout uiEmployeePaySlipDetailsSwipeRefresh;
        private LinearLayout uiTargetEmployeeInfo;
        private ImageView uiTargetEmployeeAvatar;
        private TextView uiTargetEmployeeName;
        private TextView uiTargetEmployeePosition;
        private Android.Support.V7.Widget.CardView uiPaySlipCardLayout;

        // data
        private Models.HumanResources.PaySlip paySlip = null;
        private System.Collections.Generic.List<Models.HumanResources.PaySlipDetails> employeePaySlipDetails;
        private Models.HumanResources.TargetEmployee targetEmployeeInfo = null;

        // states
        private bool isLoading;
        private string dashboardTitle = "";

        // ****************************************************************************************
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.layout_pay_slip_details);
        }

        // ----------------------
        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);

            // Arguments must be read before PrepareLayout, because the toolbar title comes from
            // dashboardTitle and the subtitle from the pay slip.
            ReadArguments();
            PrepareLayout();
            // Not awaited, so the activity finishes creating while the request runs; the spinner
            // and isLoading show the pending state.
            LoadData();
        }

        // ----------------------
        private void PrepareLayout()
        {
            // find views
            uiEmployeePaySlipDetailsAppBar = FindViewById<AppBarLayout>(Resource.Id.uiEmployeePaySlipDetailsAppBar);
            uiEmployeePaySlipDetailsToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.uiEmployeePaySlipDetailsToolbar);
            uiEmployeePaySlipDetailsSwipeRefresh = FindViewById<Android.Support.V4.Widget.SwipeRefreshLayout>(Resource.Id.uiEmployeePaySlipDetailsSwipeRefresh);
            uiTargetEmployeeInfo = FindViewById<LinearLayout>(Resource.Id.uiTargetEmployeeInfo);
            uiTargetEmployeeAvatar = FindViewById<ImageView>(Resource.Id.uiTargetEmployeeAvatar);
            uiTargetEmployeeName = FindViewById<TextView>(Resource.Id.uiTargetEmployeeName);
            uiTargetEmployeePosition = FindViewById<TextView>(Resource.Id.uiTargetEmployeePosition);
            uiPaySlipCardLayout = FindViewById<Android.Support.V7.Widget.CardView>(Resource.Id.uiPaySlipCardLayout);

            // attach event handlers
            uiEmployeePaySlipDetailsSwipeRefresh.Refresh += UiEmployeePaySlipDetailsSwipeRefresh_Refresh;
            uiEmployeePaySlipDetailsSwipeRefresh.SetColorSchemeResources(Resource.Color.colorPrimary);
            uiTargetEmployeeAvatar.Click += UiTargetEmployeeAvatar_Click;

            // toolbar
            uiEmployeePaySlipDetailsToolbar.Title = dashboardTitle;
            uiEmployeePaySlipDetailsToolbar.Subtitle = paySlip != null ? (MelvovanApp.IsArabicLocale ? paySlip.PeriodNameAR : paySlip.PeriodNameEN) : "";

            // The card stays hidden until the dashboard helper has filled it.
            uiPaySlipCardLayout.Visibility = Android.Views.ViewStates.Gone;
        }

        // ----------------------
        private void ReadArguments()
        {
            dashboardTitle = Intent.GetStringExtra("dashboardTitle");

            // the picked pay slip
            var paySlipJson = Intent.GetStringExtra("paySlipJson");
            paySlip = !string.IsNullOrWhiteSpace(paySlipJson) ? paySlipJson.DeserializeObjectJson<Models.HumanResources.PaySlip>() : null;

            // target employee info
            var targetEmployeeInfoJson = Intent.GetStringExtra("targetEmployeeInfo");
            // PaySlipsActivity sends the JSON of null for the signed-in user's own slips, which
            // gives a null target and hides the employee header.
            targetEmployeeInfo = !string.IsNullOrWhiteSpace(targetEmployeeInfoJson) ? targetEmployeeInfoJson.DeserializeObjectJson<Models.HumanResources.TargetEmployee>() : null;
        }

        // ----------------------
        private async Task LoadData()
        {
            try
            {
                isLoading = true;
                // Posted to the refresh view rather than set directly, because setting Refreshing
                // before the view has been laid out may not show the spinner.
                uiEmployeePaySlipDetailsSwipeRefresh.Post(new CustomRunnable(ShowLoadingProgress));

                ShowTargetEmployeeInfo();
                await LoadEmployeePaySlipDetails();
                ShowEmployeePaySlipDetails();
            }
            catch (Exception ex)
            {
                MelvovanApp.HandleException(ex, this);
            }
            finally
            {
                // Runs after both success and failure, so the spinner always stops.
                uiEmployeePaySlipDetailsSwipeRefresh.Post(new CustomRunnable(HideLoadingProgress));
                isLoading = false;
            }
        }

        // ----------------------
        private void ShowLoadingProgress() => uiEmployeePaySlipDetailsSwipeRefresh.Refreshing = true;
        private void HideLoadingProgress() => uiEmployeePaySlipDetailsSwipeRefresh.Refreshing = false;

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
        private async Task LoadEmployeePaySlipDetails()
        {
            // Cleared first so that if the request throws, the card is not shown with old rows.
            employeePaySlipDetails = null;

            // Without a pay slip there is nothing to ask for.
            if (paySlip == null)
                return;

            // load the elements of the picked slip
            employeePaySlipDetails = await MelvovanApp.DashboardManagementService.GetEmployeePaySlipDetailsAsync(targetEmployeeInfo != null ? targetEmployeeInfo.TargetEmployeeNumber : Data.CachedDataObjects.User?.EmployeeNumber,
                                                                                                               paySlip.ActionContextID, paySlip.AssignmentID, MelvovanApp.CurrentLanguage);
        }

        // ----------------------
        private void ShowEmployeePaySlipDetails()
        {
            if (paySlip == null)
                return;

            // The same card as the dashboard's pay slip card: the helper fills the header, makes the
            // card visible and rebuilds the elements table when details came back.
            Dashboard.CreatePaySlipDashboard(paySlip, employeePaySlipDetails, uiPaySlipCardLayout, dashboardTitle);
        }

        // ----------------------
        private void UiEmployeePaySlipDetailsSwipeRefresh_Refresh(object sender, EventArgs e) => LoadData();

        private void UiTargetEmployeeAvatar_Click(object sender, EventArgs e)
        {
            if (isLoading == true || targetEmployeeInfo == null)
                return;

            // show employee profile
            Helpers.Utils.ShowEmployeeShortProfile(this, targetEmployeeInfo.TargetEmployeeNumber);
        }

        // ****************************************************************************************
        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            // The toolbar home button closes this screen and returns to the pay slips list.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
