/*
 * Shows an employee's short contact profile in a cancelable dialog. OnCreate reads the profile and
 * avatar URLs from the arguments. OnCreateDialog builds the dialog from the inflated layout and
 * starts LoadData without awaiting it. LoadData hides the content behind a progress panel, fetches
 * the profile, fills the fields in Arabic or English according to the locale, loads the avatar and
 * makes the non-blank contact values tappable. Tapping the mobile or phone opens the dialer with a
 * tel: URI; tapping the email opens a mailto: compose screen.
 */
using System;
using System.Text;
using System.Threading.Tasks;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.Widget;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Views;

using Melvovan.Shared.Models;
using Melvovan.Shared.Services;
using Melvovan.Droid.Helpers;
using Newtonsoft.Json;

namespace Melvovan.Droid.Fragments
{
    public class EmployeeShortProfileFragment : Android.App.DialogFragment
    {
        //*************************************
        // Private Members
        //*************************************
        private string employeeShortProfileUrl = "";
        /// <summary>
        /// Avatar URL is used only after the profile fetch succeeds and returns a non-null profile;
        /// until then the default avatar stays.
        /// </summary>
        private string employeeAvatarUrl = "";

        //Layout Controls
        private LinearLayout uiEmployeeShortProfileContainer = null;
        private FrameLayout uiEmployeeHeaderContainer = null;
        private ImageViewAsync uiAbstractImage = null;
        private ImageViewAsync uiEmployeeAvatar = null;
        private TextView uiEmployeeName = null;
        private TextView uiEmployeePosition = null;
        private ImageViewAsync uiEmployeeMobile = null;
        private TextView uiEmployeeMobileValue = null;
        private ImageViewAsync uiEmployeePhone = null;
        private TextView uiEmployeePhoneValue = null;
        private ImageViewAsync uiEmployeeEmail = null;
        private TextView uiEmployeeEmailValue = null;
        private ImageViewAsync uiEmployeeOffice = null;
        private TextView uiEmployeeOfficeValue = null;
        private LinearLayout uiEmployeeShortProfileProgress = null;

        /// <summary>
        /// Inflated dialog content. Controls are looked up on this view rather than on the
        /// fragment's View, because the content lives inside the AlertDialog.
        /// </summary>
        private View rootView = null;
        /// <summary>
        /// Stays null until a fetch returns; ShowEmployeeInformation does nothing while it is null.
        /// </summary>
        private EmployeeShortProfile employeeShortProfile = null;
        private bool isLoading = false;

        //*************************************
        // Public Methods
        //*************************************

        public override void OnCreate(Bundle savedInstanceState)
        {
            // Reading the arguments here means the URLs are already set when OnCreateDialog, which
            // comes later in the lifecycle, starts LoadData.
            base.OnCreate(savedInstanceState);

            //Read the arguments
            ReadArguments();
        }


        /// <summary>
        /// PrepareLayout must run before LoadData, because LoadData changes the visibility of the
        /// controls that PrepareLayout finds. LoadData runs synchronously up to its first await, so
        /// the progress panel is already showing when the dialog is returned.
        /// </summary>
        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            //Prepare the form layout
            var alertDialog = ClientTheme.RegisterDialog(PrepareLayout());

            //Load Data
            LoadData();

            return alertDialog;
        }

        //*************************************
        // Private Methods
        //*************************************
        private AlertDialog.Builder PrepareLayout()
        {
            //Content View
            rootView = ClientTheme.InflateThemedContent(this.Activity, Resource.Layout.employee_short_profile, null);

            //Alert Dialog
            Android.App.AlertDialog.Builder alertDialogBuilder = new Android.App.AlertDialog.Builder(this.Activity);

            //Custom Tile View
            Utils.CreateDialogTitle(this.Context, GetString(Resource.String.EmployeeProfileForm_Heading), Resource.Drawable.employee_profile_dialog_icon);

            //Get the layout controls
            uiEmployeeShortProfileContainer = rootView.FindViewById<LinearLayout>(Resource.Id.uiEmployeeShortProfileContainer);
            uiEmployeeHeaderContainer = rootView.FindViewById<FrameLayout>(Resource.Id.uiEmployeeHeaderContainer);
            uiAbstractImage = rootView.FindViewById<ImageViewAsync>(Resource.Id.uiAbstractImage);
            uiEmployeeAvatar = rootView.FindViewById<ImageViewAsync>(Resource.Id.uiEmployeeAvatar);
            uiEmployeeName = rootView.FindViewById<TextView>(Resource.Id.uiEmployeeName);
            uiEmployeePosition = rootView.FindViewById<TextView>(Resource.Id.uiEmployeePosition);
            uiEmployeeMobile = rootView.FindViewById<ImageViewAsync>(Resource.Id.uiEmployeeMobile);
            uiEmployeeMobileValue = rootView.FindViewById<TextView>(Resource.Id.uiEmployeeMobileValue);
            uiEmployeePhone = rootView.FindViewById<ImageViewAsync>(Resource.Id.uiEmployeePhone);
            uiEmployeePhoneValue = rootView.FindViewById<TextView>(Resource.Id.uiEmployeePhoneValue);
            uiEmployeeEmail = rootView.FindViewById<ImageViewAsync>(Resource.Id.uiEmployeeEmail);
            uiEmployeeEmailValue = rootView.FindViewById<TextView>(Resource.Id.uiEmployeeEmailValue);
            uiEmployeeOffice = rootView.FindViewById<ImageViewAsync>(Resource.Id.uiEmployeeOffice);
            uiEmployeeOfficeValue = rootView.FindViewById<TextView>(Resource.Id.uiEmployeeOfficeValue);
            uiEmployeeShortProfileProgress = rootView.FindViewById<LinearLayout>(Resource.Id.uiEmployeeShortProfileProgress);

            //Default avatar
            uiEmployeeAvatar.SetImageDrawable(Graphics.DefaultAvatarNormal);

            //Background image and color
            Graphics.SetViewAbstractImageBackground(uiAbstractImage, "shortProfile");

            //Dialog Properties
            alertDialogBuilder.SetView(rootView);
            // Back or an outside tap dismisses the dialog, even while loading.
            alertDialogBuilder.SetCancelable(true);

            // Returned unbuilt so OnCreateDialog can hand it to ClientTheme.RegisterDialog, which
            // produces the Dialog.
            return alertDialogBuilder;
        }

        private void ReadArguments()
        {
            // A missing key gives null, which LoadData treats as blank and skips the fetch.
            employeeShortProfileUrl = Arguments.GetString("employeeShortProfileUrl");
            employeeAvatarUrl = Arguments.GetString("employeeAvatarUrl");
        }

        /// <summary>
        /// With a blank profile URL nothing is fetched, and the finally block still reveals the
        /// container with empty fields. Errors are shown as a dialog through
        /// MelvovanApp.HandleException.
        /// </summary>
        private async Task LoadData()
        {
            try
            {
                isLoading = true;

                //Toggle the loading
                uiEmployeeShortProfileContainer.Visibility = ViewStates.Gone;
                uiEmployeeShortProfileProgress.Visibility = ViewStates.Visible;

                //Start Loading
                if (!string.IsNullOrWhiteSpace(employeeShortProfileUrl))
                {
                    employeeShortProfile = await EmployeeDataService.GetEmployeeShortProfileAsync(employeeShortProfileUrl);

                    ShowEmployeeInformation();
                }

            }
            catch (Exception ex)
            {
                //Handle the exception
                MelvovanApp.HandleException(ex, this.Activity, AlertDisplayMode.Dialog, null);
            }
            finally
            {
                isLoading = false;

                //Toggle the loading
                uiEmployeeShortProfileContainer.Visibility = ViewStates.Visible;
                uiEmployeeShortProfileProgress.Visibility = ViewStates.Gone;
            }
        }

        /// <summary>
        /// Name and position use the _AR or _EN fields depending on MelvovanApp.IsArabicLocale.
        /// Contact fields are shown as they come, with no localisation.
        /// </summary>
        private void ShowEmployeeInformation()
        {
            //Check if the object is available
            if (employeeShortProfile != null)
            {
                //Set the controls
                uiEmployeeName.Text = MelvovanApp.IsArabicLocale ? employeeShortProfile.EMPLOYEE_FULL_NAME_AR : employeeShortProfile.EMPLOYEE_FULL_NAME_EN;
                uiEmployeePosition.Text = MelvovanApp.IsArabicLocale ? employeeShortProfile.POS_SHORT_NAME_AR : employeeShortProfile.POS_SHORT_NAME_EN;
                uiEmployeeMobileValue.Text = employeeShortProfile.MOBILE;
                // Phone and extension are joined with three spaces. Example: PHONE "1234" and
                // EXTENSION_NO "56" give "1234   56", which is also the text the phone handler
                // puts into the tel: URI. If both are null the text is only spaces, so the click
                // wiring below skips it.
                uiEmployeePhoneValue.Text = employeeShortProfile.PHONE + "   " + employeeShortProfile.EXTENSION_NO;
                uiEmployeeEmailValue.Text = employeeShortProfile.EMAIL;
                uiEmployeeOfficeValue.Text = employeeShortProfile.OFFICE_NO;

                //Load the employee avatar
                if (!string.IsNullOrWhiteSpace(employeeAvatarUrl))
                {
                    Graphics.LoadAvatar(employeeAvatarUrl, uiEmployeeAvatar, AvatarSizeConstants.Normal, false);
                }

                //Wire up the events
                if (!string.IsNullOrWhiteSpace(uiEmployeeMobileValue.Text))
                {
                    uiEmployeeMobile.Click += UiEmployeeMobile_Click;
                    uiEmployeeMobileValue.Click += UiEmployeeMobile_Click;
                }

                if (!string.IsNullOrWhiteSpace(uiEmployeePhoneValue.Text))
                {
                    uiEmployeePhone.Click += UiEmployeePhone_Click;
                    uiEmployeePhoneValue.Click += UiEmployeePhone_Click;
                }

                if (!string.IsNullOrWhiteSpace(uiEmployeeEmailValue.Text))
                {
                    uiEmployeeEmail.Click += UiEmployeeEmail_Click;
                    uiEmployeeEmailValue.Click += UiEmployeeEmail_Click;
                }
            }
        }

        /// <summary>
        /// The handler checks the text again before acting. ActionDial opens the dialer with the
        /// number filled in and does not place the call itself.
        /// </summary>
        private void UiEmployeeMobile_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(uiEmployeeMobileValue.Text))
            {
                Android.Content.Intent intent = new Android.Content.Intent(Intent.ActionDial);
                intent.SetData(Android.Net.Uri.Parse(string.Format("tel:{0}", uiEmployeeMobileValue.Text)));
                StartActivity(intent);
            }
        }

        /// <summary>
        /// Dials the whole displayed phone text, extension part included.
        /// </summary>
        private void UiEmployeePhone_Click(object sender, EventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(uiEmployeePhoneValue.Text))
            {
                Android.Content.Intent intent = new Android.Content.Intent(Intent.ActionDial);
                intent.SetData(Android.Net.Uri.Parse(string.Format("tel:{0}", uiEmployeePhoneValue.Text)));
                StartActivity(intent);
            }
        }

        private void UiEmployeeEmail_Click(object sender, EventArgs e)
        {
            //Check if the Email Value is available
            if (!string.IsNullOrWhiteSpace(uiEmployeeEmailValue.Text))
            {
                // ActionSendto with a mailto: URI targets apps that handle email. The address is
                // given both in the URI and as the ExtraEmail extra.
                Android.Content.Intent intent = new Android.Content.Intent(Intent.ActionSendto);
                intent.SetData(Android.Net.Uri.Parse(string.Format("mailto:{0}", uiEmployeeEmailValue.Text)));
                intent.PutExtra(Intent.ExtraEmail, uiEmployeeEmailValue.Text);
                StartActivity(intent);
            }
        }
    }
}
