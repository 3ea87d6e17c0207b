/*
 * Shows the dashboard of another employee, passed as JSON in the targetEmployeeInfo intent extra,
 * under a collapsing toolbar with the employee's name, position and avatar. OnPostCreate first
 * reads the extra, then finds the views and adds an EmployeeDashboardFragement that receives the
 * same employee re-serialized as its argument, and finally fills the header. The header fades with
 * the app bar's scroll offset and becomes invisible when fully collapsed. Back and the up button
 * both just finish the activity.
 */
using System;

using Android.App;
using Android.Content.PM;
using Android.Support.Design.Widget;
using Android.Support.V4.App;
using Android.Support.V7.Widget;
using Android.Widget;
using Android.OS;

using Melvovan.AndroidClient.Fragments;
using Melvovan.Models.HumanResources;
using Melvovan.Shared;

namespace Melvovan.AndroidClient.Activities
{
    [Activity(Label = "SubordinateDashboardsActivity", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SubordinateDashboardsActivity : BaseActivity
    {
        AppBarLayout uiSubordinateDashboardAppBar;
        CollapsingToolbarLayout uiSubordinateDashboardCollapsingToolbarLayout;
        Android.Support.V7.Widget.Toolbar uiSubordinateDashboardToolbar;
        RelativeLayout uiSubordinateDashboardToolbarHeader;
        ImageView uiSubordinateDashboardToolbarHeaderAvatar;
        TextView uiSubordinateDashboardToolbarHeaderSubtitle;

        /// <summary>
        /// This is null when the extra is missing or blank; ShowEmployeeInfo reads its members, so
        /// the extra must be present.
        /// </summary>
        TargetEmployee targetEmployeeInfo;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.SubordinateDashboards);
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);

            ReadArguments();
            PrepareLayout();
            ShowEmployeeInfo();
        }

        /// <summary>
        /// Closes the page directly rather than going through the base back handling.
        /// </summary>
        public override void OnBackPressed()
        {
            Finish();
        }

        void PrepareLayout()
        {
            uiSubordinateDashboardAppBar = FindViewById<AppBarLayout>(Resource.Id.uiSubordinateDashboardAppBar);
            uiSubordinateDashboardCollapsingToolbarLayout = FindViewById<CollapsingToolbarLayout>(Resource.Id.uiSubordinateDashboardCollapsingToolbarLayout);

            uiSubordinateDashboardToolbarHeader = FindViewById<RelativeLayout>(Resource.Id.uiSubordinateDashboardToolbarHeader);
            uiSubordinateDashboardToolbarHeaderAvatar = FindViewById<ImageView>(Resource.Id.uiSubordinateDashboardToolbarHeaderAvatar);
            uiSubordinateDashboardToolbarHeaderSubtitle = FindViewById<TextView>(Resource.Id.uiSubordinateDashboardToolbarHeaderSubtitle);

            uiSubordinateDashboardToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.uiSubordinateDashboardToolbar);

            uiSubordinateDashboardAppBar.OffsetChanged += UiSubordinateDashboardAppBar_OffsetChanged;

            uiSubordinateDashboardToolbarHeaderAvatar.SetImageDrawable(Helpers.Graphics.DefaultAvatarLarge);

            AddDashboardsFragment();
        }

        void ReadArguments()
        {
            targetEmployeeInfo = !string.IsNullOrWhiteSpace(Intent.GetStringExtra("targetEmployeeInfo")) ? CommonOperations.DeserializeObjectJson<TargetEmployee>(Intent.GetStringExtra("targetEmployeeInfo")) : null;
        }

        void AddDashboardsFragment()
        {
            var employeeDashboardFragment = new EmployeeDashboardFragement();
            employeeDashboardFragment.Arguments = new Bundle();
            // The fragment receives the employee as a JSON string in its arguments, the same form
            // this activity received it in.
            employeeDashboardFragment.Arguments.PutString("targetEmployeeInfo", CommonOperations.SerializeObjectJson(targetEmployeeInfo));

            SupportFragmentManager.BeginTransaction().Add(Resource.Id.uiSubordinateDashboardContent, employeeDashboardFragment).Commit();

            employeeDashboardFragment.LoadData();
        }

        void ShowEmployeeInfo()
        {
            // Runs only when the collapsing toolbar layout exists in the inflated layout.
            if (uiSubordinateDashboardCollapsingToolbarLayout != null)
            {
                uiSubordinateDashboardCollapsingToolbarLayout.Title = "";
                uiSubordinateDashboardToolbarHeaderSubtitle.Text = "";

                uiSubordinateDashboardToolbarHeaderAvatar.SetImageDrawable(Helpers.Graphics.DefaultAvatarLarge);

                // A blank name or position falls back to a single space.
                uiSubordinateDashboardCollapsingToolbarLayout.Title = !string.IsNullOrWhiteSpace(targetEmployeeInfo.TargetEmployeeName) ? targetEmployeeInfo.TargetEmployeeName : " ";
                uiSubordinateDashboardToolbarHeaderSubtitle.Text = !string.IsNullOrWhiteSpace(targetEmployeeInfo.TargetEmployeePosition) ? targetEmployeeInfo.TargetEmployeePosition : " ";

                // The default avatar set just above is already in place when the profile picture
                // for this employee number and the current language is requested.
                Helpers.Graphics.LoadAvatar(MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(targetEmployeeInfo.TargetEmployeeNumber, MelvovanApp.CurrentLanguage).Url, uiSubordinateDashboardToolbarHeaderAvatar, Helpers.AvatarSizeConstants.Large, (int)Helpers.Graphics.SpecialPrimaryTextColorAlpha);
            }
        }

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            if (item.ItemId == Android.Resource.Id.Home) 
            {
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }

        void UiSubordinateDashboardAppBar_OffsetChanged(object sender, AppBarLayout.OffsetChangedEventArgs e)
        {
            // Alpha falls linearly as the bar collapses. For example, with a scroll range of 300,
            // an offset of -150 gives 1 - 150/300 = 0.5, and -300 gives 0.
            uiSubordinateDashboardToolbarHeader.Alpha = 1 - (float)Math.Abs(e.VerticalOffset) / (float)uiSubordinateDashboardAppBar.TotalScrollRange;
            // The header is Visible when expanded or part-way collapsed and Invisible only at full
            // collapse; Invisible hides it but keeps its space in the layout.
            if (e.VerticalOffset == 0)
            {
                uiSubordinateDashboardToolbarHeader.Visibility = Android.Views.ViewStates.Visible;
            }
            else if (Math.Abs(e.VerticalOffset) >= uiSubordinateDashboardAppBar.TotalScrollRange)
            {
                uiSubordinateDashboardToolbarHeader.Visibility = Android.Views.ViewStates.Invisible;
            }
            else
            {
                uiSubordinateDashboardToolbarHeader.Visibility = Android.Views.ViewStates.Visible;
            }
        }
    }
}
