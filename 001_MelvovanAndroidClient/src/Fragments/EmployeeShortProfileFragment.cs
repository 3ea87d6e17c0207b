/*
 * Shows a cancelable dialog with an employee's short profile: avatar, name, position, mobile,
 * phone, email and office. OnCreate reads the employee number from Arguments before OnCreateDialog
 * builds the dialog. OnCreateDialog then starts LoadData without awaiting it, so the dialog is
 * returned while the progress panel is showing. When the human-resources service returns a
 * profile, ShowEmployeeInformation fills the views, loads the avatar and attaches dial or email
 * handlers only to contact rows that have text. The handlers read the text back from the views
 * when tapped.
 */
using System;
using System.Text;
using System.Threading.Tasks;

using Android.OS;
using Android.Views;
using Android.Widget;
using Android.App;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Models.HumanResources;
using Android.Content.PM;
using Android.Net;
using Android.Content;

namespace Melvovan.AndroidClient.Fragments
{
    public class EmployeeShortProfileFragment : DialogFragment
    {
        private string employeeNumber = "";

        private LinearLayout uiEmployeeShortProfileContainer;
        private FrameLayout uiEmployeeHeaderContainer;
        private ImageView uiAbstractImage;
        private ImageView uiEmployeeAvatar;
        private TextView uiEmployeeName;
        private TextView uiEmployeePosition;
        private ImageView uiEmployeeMobile;
        private TextView uiEmployeeMobileValue;
        private ImageView uiEmployeePhone;
        private TextView uiEmployeePhoneValue;
        private ImageView uiEmployeeEmail;
        private TextView uiEmployeeEmailValue;
        private ImageView uiEmployeeOffice;
        private TextView uiEmployeeOfficeValue;
        private LinearLayout uiEmployeeShortProfileProgress;

        private View rootView;
        private EmployeeShortProfile employeeShortProfile;
        /// <summary>
        /// Set true during LoadData and false again in its finally block.
        /// </summary>
        private bool isLoading;

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            ReadArguments();
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            // The dialog is created before loading starts. LoadData runs synchronously up to its
            // first await, so the container is already hidden and the spinner shown when the
            // dialog is returned.
            var result = PrepareLayout().Create();
            LoadData();
            return result;
        }

        private AlertDialog.Builder PrepareLayout()
        {
            rootView = LayoutInflater.FromContext(Activity).Inflate(Resource.Layout.EmployeeShortProfile_Layout, null, false);
            var builder = new AlertDialog.Builder(Activity);
            Utils.CreateDialogTitle(Context, GetString(Resource.String.employeeShortProfile_Title), Resource.Drawable.info_icon);

            uiEmployeeShortProfileContainer = rootView.FindViewById<LinearLayout>(Resource.Id.uiEmployeeShortProfileContainer);
            uiEmployeeHeaderContainer = rootView.FindViewById<FrameLayout>(Resource.Id.uiEmployeeHeaderContainer);

            uiAbstractImage = rootView.FindViewById<ImageView>(Resource.Id.uiAbstractImage);
            uiEmployeeAvatar = rootView.FindViewById<ImageView>(Resource.Id.uiEmployeeAvatar);
            uiEmployeeName = rootView.FindViewById<TextView>(Resource.Id.uiEmployeeName);
            uiEmployeePosition = rootView.FindViewById<TextView>(Resource.Id.uiEmployeePosition);
            uiEmployeeMobile = rootView.FindViewById<ImageView>(Resource.Id.uiEmployeeMobile);
            uiEmployeeMobileValue = rootView.FindViewById<TextView>(Resource.Id.uiEmployeeMobileValue);
            uiEmployeePhone = rootView.FindViewById<ImageView>(Resource.Id.uiEmployeePhone);
            uiEmployeePhoneValue = rootView.FindViewById<TextView>(Resource.Id.uiEmployeePhoneValue);
            uiEmployeeEmail = rootView.FindViewById<ImageView>(Resource.Id.uiEmployeeEmail);
            uiEmployeeEmailValue = rootView.FindViewById<TextView>(Resource.Id.uiEmployeeEmailValue);
            uiEmployeeOffice = rootView.FindViewById<ImageView>(Resource.Id.uiEmployeeOffice);
            uiEmployeeOfficeValue = rootView.FindViewById<TextView>(Resource.Id.uiEmployeeOfficeValue);
            uiEmployeeShortProfileProgress = rootView.FindViewById<LinearLayout>(Resource.Id.uiEmployeeShortProfileProgress);

            // Defaults are applied before any data arrives, so the header shows the default avatar
            // and colors even if loading fails or no employee number was given.
            uiEmployeeAvatar.SetImageDrawable(Graphics.DefaultAvatarNormal);
            uiEmployeeName.SetTextColor(Graphics.SpecialPrimaryTextColor);
            uiEmployeePosition.SetTextColor(Graphics.SpecialPrimaryTextColor);
            Graphics.SetViewAbstractImageBackground(uiAbstractImage, "shortProfile");

            builder.SetView(rootView);
            // Lets back or an outside touch dismiss the dialog, even while loading is still in
            // progress.
            builder.SetCancelable(true);

            return builder;
        }

        private void ReadArguments()
        {
            // Bundle.GetString returns null for a missing key; LoadData treats null and blank the
            // same and skips the request.
            employeeNumber = Arguments.GetString("employeeNumber");
        }

        private async Task LoadData()
        {
            try
            {
                isLoading = true;
                uiEmployeeShortProfileContainer.Visibility = ViewStates.Gone;
                uiEmployeeShortProfileProgress.Visibility = ViewStates.Visible;

                // With a blank employee number no request is made, and the finally block still
                // reveals the container with only the layout's defaults.
                if (!String.IsNullOrWhiteSpace(employeeNumber))
                {
                    var employeeShortProfile = await MelvovanApp.HumanResourcesService.GetEmployeeShortProfileAsync(employeeNumber, MelvovanApp.CurrentLanguage);
                    // The awaited result goes into a local that shadows the field, then is copied
                    // to the field because ShowEmployeeInformation reads the field.
                    this.employeeShortProfile = employeeShortProfile;

                    ShowEmployeeInformation();
                }
            }
            catch (Exception e)
            {
                // Errors are handed to MelvovanApp.HandleException with the hosting Activity
                // rather than rethrown, so the dialog stays open.
                MelvovanApp.HandleException(e, Activity);
            }
            finally
            {
                // Runs after success, failure or a skipped request alike, so the spinner never
                // stays up once loading ends.
                isLoading = false;
                uiEmployeeShortProfileContainer.Visibility = ViewStates.Visible;
                uiEmployeeShortProfileProgress.Visibility = ViewStates.Gone;
            }
        }

        private void ShowEmployeeInformation()
        {
            // A null profile from the service leaves every view at its default and attaches no
            // click handlers.
            if (employeeShortProfile != null)
            {
                // Arabic locales use the AR name and position fields; all others use the EN
                // fields.
                this.uiEmployeeName.Text = MelvovanApp.IsArabicLocale ? employeeShortProfile.FullNameAR : employeeShortProfile.FullNameEN;
                this.uiEmployeePosition.Text = MelvovanApp.IsArabicLocale ? employeeShortProfile.PositionShortNameAR : employeeShortProfile.PositionShortNameEN;
                this.uiEmployeeMobileValue.Text = employeeShortProfile.Mobile;
                // Phone and extension are joined with three spaces. When both are null the text is
                // just "   ", which IsNullOrWhiteSpace treats as blank, so no phone handler is
                // attached below.
                this.uiEmployeePhoneValue.Text = employeeShortProfile.Phone + "   " + employeeShortProfile.ExtensionNumber;
                this.uiEmployeeEmailValue.Text = employeeShortProfile.Email;
                this.uiEmployeeOfficeValue.Text = employeeShortProfile.OfficeNumber;

                if (!String.IsNullOrWhiteSpace(employeeNumber))
                {
                    // The avatar URL is built from the employee number and current language,
                    // loaded at the normal size with the header text color's alpha cast to int.
                    Graphics.LoadAvatar(MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(employeeNumber, MelvovanApp.CurrentLanguage).Url, uiEmployeeAvatar, AvatarSizeConstants.Normal, (int)Graphics.SpecialPrimaryTextColorAlpha);
                }

                // Each check reads the text the view now holds, not the profile field. The handler
                // goes on both the icon and the value, so tapping either one acts.
                if (!String.IsNullOrWhiteSpace(uiEmployeeMobileValue.Text))
                {
                    uiEmployeeMobile.Click += UiEmployeeMobile_Click;
                    uiEmployeeMobileValue.Click += UiEmployeeMobile_Click;
                }

                if (!String.IsNullOrWhiteSpace(uiEmployeePhoneValue.Text))
                {
                    uiEmployeePhone.Click += UiEmployeePhone_Click;
                    uiEmployeePhoneValue.Click += UiEmployeePhone_Click;
                }

                if (!String.IsNullOrWhiteSpace(uiEmployeeEmailValue.Text))
                {
                    uiEmployeeEmail.Click += UiEmployeeEmail_Click;
                    uiEmployeeEmailValue.Click += UiEmployeeEmail_Click;
                }
            }
        }

        /// <summary>
        /// Rechecks the text at tap time and opens the dialer with a tel: URI of the shown mobile
        /// text; the user still has to place the call.
        /// </summary>
        private void UiEmployeeMobile_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrWhiteSpace(uiEmployeeMobileValue.Text))
            {
                Intent intent = new Intent(Intent.ActionDial);
                intent.SetData(Android.Net.Uri.Parse(string.Format("tel:{0}", uiEmployeeMobileValue.Text)));
                StartActivity(intent);
            }
        }

        private void UiEmployeePhone_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrWhiteSpace(uiEmployeePhoneValue.Text))
            {
                // The URI is built from the whole displayed phone text, extension and spacing
                // included.
                Intent intent = new Intent(Intent.ActionDial);
                intent.SetData(Android.Net.Uri.Parse(string.Format("tel:{0}", uiEmployeePhoneValue.Text)));
                StartActivity(intent);
            }
        }

        private void UiEmployeeEmail_Click(object sender, EventArgs e)
        {
            if (!String.IsNullOrWhiteSpace(uiEmployeeEmailValue.Text))
            {
                // ActionSendto with a mailto: URI targets email apps; the address is also passed
                // as the ExtraEmail extra, as a single string.
                Intent intent = new Intent(Intent.ActionSendto);
                intent.SetData(Android.Net.Uri.Parse(string.Format("mailto:{0}", uiEmployeeEmailValue.Text)));
                intent.PutExtra(Android.Content.Intent.ExtraEmail, uiEmployeeEmailValue.Text);
                StartActivity(intent);
            }
        }
    }
}
