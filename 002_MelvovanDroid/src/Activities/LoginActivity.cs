/*
 * Runs the app's launcher login screen. It first checks a service URL by calling its Echo
 * endpoint, caches the returned client info, and recreates the screen when the client colours
 * change. It then either reuses a cached token or shows the credentials form. When no URL is
 * stored, or the launching intent asks for a change, a non-cancelable dialog collects one, typed
 * or scanned as a QR code with ZXing. Sign-in encrypts the credentials with a server nonce and
 * yields either a token or a chain of second-level verification dialogs. Once a token exists, an
 * optional fingerprint check runs, and then the target activity is launched and this one finishes.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Widget;
using FFImageLoading.Views;
using Android.Graphics;
using Android.Graphics.Drawables;
using System.Threading.Tasks;
using Melvovan.Shared.Services;
using Melvovan.Shared.Models;
using System.Net;
using Melvovan.Shared;
using Melvovan.Droid.Helpers;
using Melvovan.Droid.Data;
using Android.Text;
using Android.Views;
using Android.Support.Design.Widget;
using Android.Views.Animations;
using Android.Hardware.Fingerprints;
using ZXing.Mobile;
using ZXing;
using ZXing.Common;
using ZXing.Oned;
using FFImageLoading;
using FFImageLoading.Drawable;

namespace Melvovan.Droid.Activities
{
    /// <summary>
    /// Entry point of the app, fixed to portrait. SingleInstance keeps this activity alone in its
    /// task, and StartTargetActivity reaches the next screen through a TaskStackBuilder pending
    /// intent.
    /// </summary>
    [Activity(Theme = "@style/Theme.Melvovan", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait, LaunchMode = LaunchMode.SingleInstance)]
    public class LoginActivity : BaseActivity
    {
        /// <summary>
        /// Picks the fallback message in the default branch of HandleLoginException. Authentication
        /// falls back to the exception's own message, and the other two values use fixed string
        /// resources.
        /// </summary>
        enum LoginOperationType
        {
            Authentication,
            CodeRequest,
            CodeCheck
        }

        /// <summary>
        /// Read only by HandleServiceConnectionFailure. Because this constant is not blank, that
        /// method takes its Finish branch after a failed service check.
        /// </summary>
        const string DefaultServiceUrl = "https://eservices.example/Api_V_1_1_4";

        /// <summary>
        /// View references are bound in PrepareLayout and stay null until OnPostCreate has run it.
        /// </summary>
        LinearLayout uiLoginMainContainer;
        ImageViewAsync uiClientLogo;
        TextView uiLoginTitle;
        LinearLayout uiUserCredentials, uiLoginInfo;
        TextInputLayout uiUserNameLayout, uiPasswordLayout;
        EditText uiUserName, uiPassword;
        Button uiSignInButton;
        LinearLayout uiFingerprintAuthentication;
        TextView uiFingerprintAuthenticationSubTitle;
        ImageViewAsync uiFingerprintIcon;
        TextView uiFingerprintAuthenticationInstruction;
        TextView uiFingerprintAuthenticationResult;

        /// <summary>
        /// Set by the OK handler of the verification-options dialog, and read by
        /// RequestVerificationCode and by the code-entry dialog. It is reset to null each time the
        /// options dialog is built.
        /// </summary>
        SecondLevelAuthentication selectedMethod;
        /// <summary>
        /// Replaced with a fresh handler, with its three events wired, on every CheckIfValidToken
        /// call. OnReceiveValidToken reuses the instance from the last call.
        /// </summary>
        FingerprintHandler fingerprintManager;
        /// <summary>
        /// True once a token is valid but a fingerprint is still required. StartLoginProcess and
        /// OnResume both use it to show or restart fingerprint scanning.
        /// </summary>
        bool fingerprintAuthenticationStarted = false;
        /// <summary>
        /// Set when the user submits a URL from the dialog or a scan. From then on, CheckService
        /// ignores the REQUEST_CHANGE_SERVICE_URL and USER_LOGOUT intent extras.
        /// </summary>
        bool userTriedToConnect = false;
        MobileBarcodeScanner qrScanner;
        /// <summary>
        /// Kept in a field so a successful QR scan can dismiss the dialog that launched it.
        /// </summary>
        AlertDialog aquireServiceUrlDialog;
        /// <summary>
        /// Holds the last URL handed to CheckService. The URL dialog is prefilled from it, so the
        /// user sees and can edit the value that was rejected.
        /// </summary>
        string tempServiceUrl = "";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.uiLoginActivity);
            // Clears the app-wide AppWasKilled flag every time this activity is created.
            MelvovanApp.AppWasKilled = false;
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            // Views must be bound before CheckService runs, because its success and failure paths
            // both touch them or open dialogs over them.
            PrepareLayout();
            tempServiceUrl = CachedDataObjects.ServiceUrl;
            // Starts with the cached URL. A blank value sends the flow straight to the URL dialog.
            CheckService(CachedDataObjects.ServiceUrl);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Restarts fingerprint listening whenever the activity returns to the foreground while
            // it is waiting for a fingerprint. Nothing is started before a token has been
            // validated.
            if (CachedDataObjects.UseFingerprint && fingerprintAuthenticationStarted && fingerprintManager != null)
            {
                fingerprintManager.StartAuthentication();
            }
        }


        void PrepareLayout()
        {
            // Each lookup needs a matching id in the uiLoginActivity layout. A missing id leaves
            // the field null and fails later where it is used.
            uiLoginMainContainer = FindViewById<LinearLayout>(Resource.Id.upiLoginMainContainer);
            uiClientLogo = FindViewById<ImageViewAsync>(Resource.Id.uiClientLogo);
            uiLoginTitle = FindViewById<TextView>(Resource.Id.uiLoginTitle);
            uiUserCredentials = FindViewById<LinearLayout>(Resource.Id.uiUserCredentials);
            uiLoginInfo = FindViewById<LinearLayout>(Resource.Id.uiLoginInfo);
            uiUserNameLayout = FindViewById<TextInputLayout>(Resource.Id.uiUserNameLayout);
            uiPasswordLayout = FindViewById<TextInputLayout>(Resource.Id.uiPasswordLayout);
            uiUserName = FindViewById<EditText>(Resource.Id.uiUserName);
            uiPassword = FindViewById<EditText>(Resource.Id.uiPassword);
            uiSignInButton = FindViewById<Button>(Resource.Id.uiSignInButton);
            uiFingerprintAuthentication = FindViewById<LinearLayout>(Resource.Id.uiFingerprintAuthentication);
            uiFingerprintAuthenticationSubTitle = FindViewById<TextView>(Resource.Id.uiFingerprintAuthenticationSubTitle);
            uiFingerprintIcon = FindViewById<ImageViewAsync>(Resource.Id.uiFingerprintIcon);
            uiFingerprintAuthenticationInstruction = FindViewById<TextView>(Resource.Id.uiFingerprintAuthenticationInstruction);
            uiFingerprintAuthenticationResult = FindViewById<TextView>(Resource.Id.uiFingerprintAuthenticationResult);

            // One scanner instance serves every QR scan started from the URL dialog's icon.
            qrScanner = new MobileBarcodeScanner();

            // Aligns the password text to the view end under the Arabic locale and to the view
            // start otherwise.
            uiPassword.TextAlignment = MelvovanApp.IsArabicLocale ? Android.Views.TextAlignment.ViewEnd : Android.Views.TextAlignment.ViewStart;

            uiPasswordLayout.Typeface = Graphics.DefaultFontNormal;

            // This click handler is the only path into DoLogin.
            uiSignInButton.Click += UiSignInButton_Click;
        }

        /// <summary>
        /// Builds and shows a non-cancelable dialog for entering the service URL. The field is
        /// prefilled from tempServiceUrl, and its end icon starts a QR scan. The dialog is left
        /// only through a non-empty submission or a scan result, both of which feed CheckService.
        /// </summary>
        void AquireServiceUrl()
        {
            aquireServiceUrlDialog = null;
            View unaquireServiceUrlDialogTitle = Utils.CreateDialogTitle(this, GetString(Resource.String.aquireServiceUrlDialogTitle), Resource.Drawable.ServiceConnection);
            LinearLayout uiUserContentView = (LinearLayout)ClientTheme.InflateThemedContent(this, Resource.Layout.uiServiceUrlDialog, null);
            AdvancedEditText uiServiceURL = uiUserContentView.FindViewById<AdvancedEditText>(Resource.Id.uiServiceURL);

            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetCustomTitle(unaquireServiceUrlDialogTitle);
            builder.SetView(uiUserContentView);
            builder.SetCancelable(false);

            // The builder's handler stays empty. The real handler is attached after the dialog is
            // shown and replaces the button's default listener, so an empty field leaves the
            // dialog open instead of dismissing it.
            builder.SetPositiveButton(GetString(Resource.String.generalConnect), (o, e) =>
            {
                return;
            });

            uiServiceURL.Text = tempServiceUrl;
            uiServiceURL.IconClick += UiServiceURL_IconClick;
            aquireServiceUrlDialog = ClientTheme.RegisterDialog(builder, false);
            // The positive button exists only after the dialog is shown, so its click handler is
            // attached from ShowEvent.
            aquireServiceUrlDialog.ShowEvent += (d, dArgs) =>
            {
                aquireServiceUrlDialog.GetButton((int)DialogButtonType.Positive).Click += (b, bArgs) =>
                {
                    if (!string.IsNullOrEmpty(uiServiceURL.Text))
                    {
                        DismissDialog(aquireServiceUrlDialog);
                        // The flag must be set before CheckService runs. Otherwise a
                        // REQUEST_CHANGE_SERVICE_URL extra would reopen this dialog in a loop.
                        userTriedToConnect = true;
                        CheckService(uiServiceURL.Text);
                    }
                };
            };
            aquireServiceUrlDialog.Show();
        }

        /// <summary>
        /// Only the icon at the End position starts a scan, and taps on other icon positions are
        /// ignored. Any exception during the scan shows a generic error dialog and leaves the URL
        /// dialog as it was.
        /// </summary>
        async void UiServiceURL_IconClick(object sender, IconPositionConstants iconLocation)
        {
            try
            {
                if (iconLocation == IconPositionConstants.End)
                {
                    qrScanner.UseCustomOverlay = false;
                    qrScanner.TopText = Android.App.Application.Context.GetString(Resource.String.scanningQRCodeInstructionText);
                    qrScanner.BottomText = Android.App.Application.Context.GetString(Resource.String.scanningQRCodeErrorText);

                    // The scan is awaited with default options and the built-in overlay, whose top
                    // and bottom texts were just set.
                    var scanResult = await qrScanner.Scan(this, new MobileBarcodeScanningOptions()
                    );
                    HandleScanResult(scanResult);
                }
            }
            catch
            {
                MelvovanApp.ShowMessage(this, AlertDisplayMode.Dialog, GetString(Resource.String.generalError), GetString(Resource.String.scanningQRCodeText), -1);
            }
        }

        /// <summary>
        /// A null or empty scan result does nothing, so the URL dialog stays open for typing or
        /// another scan. A usable result closes it and is checked like a typed URL.
        /// </summary>
        void HandleScanResult(ZXing.Result result)
        {
            if (result != null && !string.IsNullOrEmpty(result.Text))
            {
                aquireServiceUrlDialog?.Dismiss();
                userTriedToConnect = true;
                CheckService(result.Text);
            }
           
        }

        /// <summary>
        /// Validates a service URL and, when no error occurred, moves on to
        /// OnSuccessfulServiceChecking. It is reached from OnPostCreate, the URL dialog and QR
        /// scans. Every failure is reported through HandleException with
        /// HandleServiceConnectionFailure as the callback.
        /// </summary>
        async Task CheckService(string url = null)
        {
            bool errors = false;
            // This is true only while the intent requests a URL change and the user has not yet
            // submitted one here. For example, with REQUEST_CHANGE_SERVICE_URL set, the
            // OnPostCreate call opens the dialog even though a cached URL exists. The call after
            // submission then proceeds.
            bool needServiceUrl = this.Intent.GetBooleanExtra("REQUEST_CHANGE_SERVICE_URL", false) && !userTriedToConnect;
            tempServiceUrl = url;

            // A blank URL or a pending change request opens the dialog and returns. The dialog
            // later calls back into this method.
            if (string.IsNullOrWhiteSpace(url) | needServiceUrl)
            {
                AquireServiceUrl();
                return;
            }

            // After a logout (USER_LOGOUT extra) with no new URL, the Echo check is skipped.
            // errors stays false, so the flow continues with the client info already cached.
            if (!this.Intent.GetBooleanExtra("USER_LOGOUT", false) || userTriedToConnect)
            {
                ProgressDialog progress = MelvovanApp.ShowProgressDialog(this, Resources.GetString(Resource.String.retrievingClientInformation));
                try
                {
                    // The URL is trimmed before "/Echo" is appended. For example, " host/api "
                    // becomes "host/api", the request goes to "host/api/Echo", and "host/api" is
                    // what gets cached.
                    url = url.Trim();
                    ClientAPIInfo clientInfo = await ClientDataService.CheckServiceAsync(url + "/Echo", MelvovanApp.GetAppVersion());
                    if (clientInfo == null)
                    {
                        // A null response is turned into a ServiceUnavailable HttpCustomException.
                        // It therefore lands in the non-BadRequest branch below, with the general
                        // connection message.
                        throw new HttpCustomException(HttpStatusCode.ServiceUnavailable, 0, "");
                    }
                    // The URL is cached only after the service has answered. A failed URL never
                    // replaces the stored one.
                    CachedDataObjects.ServiceUrl = url;
                    // The old and new info must be compared before the cache is overwritten on the
                    // next line.
                    bool needToRefreshClientColors = NeedToRefreshClientColors(CachedDataObjects.ClientAPIInfo, clientInfo);
                    CachedDataObjects.ClientAPIInfo = clientInfo;
                    MelvovanApp.InitializeApplication(true);
                    if (needToRefreshClientColors)
                    {
                        // Recreate rebuilds the activity so the new client colours apply. This
                        // method still continues to dismiss the progress dialog and, with no
                        // errors, proceeds to the login steps.
                        Recreate();
                    }
                    DismissDialog(progress);
                }
                catch (HttpCustomException httpEx)
                {
                    errors = true;
                    DismissDialog(progress);

                    // A BadRequest status gets the invalid-URL message, and every other status
                    // gets the general service-connection message.
                    if (httpEx.StatusCode == HttpStatusCode.BadRequest)
                    {
                        MelvovanApp.HandleException(httpEx, this, AlertDisplayMode.Dialog, GetString(Resource.String.serviceConnectionInvalidUrlText), false, HandleServiceConnectionFailure);
                    }
                    else
                    {
                        MelvovanApp.HandleException(httpEx, this, AlertDisplayMode.Dialog, GetString(Resource.String.serviceConnectionText), false, HandleServiceConnectionFailure);
                    }
                }
                catch(InvalidOperationException wrongAgrEx)
                {
                    errors = true;
                    DismissDialog(progress);
                    MelvovanApp.HandleException(wrongAgrEx, this, AlertDisplayMode.Dialog, GetString(Resource.String.serviceConnectionInvalidserverText), false, HandleServiceConnectionFailure);
                }
                catch (Exception ex)
                {
                    errors = true;
                    DismissDialog(progress);
                    MelvovanApp.HandleException(ex, this, AlertDisplayMode.Dialog, GetString(Resource.String.serviceConnectionGeneralFailText), true, HandleServiceConnectionFailure);
                }
            }

            // Only an error in the Echo check stops the flow here. Both the successful check and
            // the skipped check proceed.
            if (!errors)
            {
                await OnSuccessfulServiceChecking();
            }
        }

        /// <summary>
        /// Shows one progress dialog while branding is loaded and the login state is decided. Any
        /// exception from either step closes it and is reported as a dialog.
        /// </summary>
        async Task OnSuccessfulServiceChecking()
        {
            ProgressDialog progress = MelvovanApp.ShowProgressDialog(this, Resources.GetString(Resource.String.processingLoginRequest));

            try
            {
                await DisplayClientInfo();
                await StartLoginProcess();
                DismissDialog(progress);
            }
            catch (Exception ex)
            {
                DismissDialog(progress);
                MelvovanApp.HandleException(ex, this, AlertDisplayMode.Dialog);
            }
        }

        /// <summary>
        /// Runs after a connection-failure message. A blank default URL would reopen the URL
        /// dialog, and otherwise the activity finishes.
        /// </summary>
        void HandleServiceConnectionFailure()
        {
            if (string.IsNullOrWhiteSpace(DefaultServiceUrl))
            {
                AquireServiceUrl();
            }
            else
            {
                Finish();
            }
        }

        /// <summary>
        /// Decides whether the screen must be recreated for new colours. With no cached info and a
        /// new one it returns true, and with no new info it returns false. Otherwise it returns
        /// true if any of the five colour values differ. For example, only ClientAccentColor
        /// changing is enough for true.
        /// </summary>
        bool NeedToRefreshClientColors(ClientAPIInfo originalSettings, ClientAPIInfo newSettings)
        {
            if(originalSettings == null && newSettings != null)
            {
                return true;
            }
            if(newSettings != null)
            {
                if (originalSettings.ClientPrimaryColorDark != newSettings.ClientPrimaryColorDark ||
                    originalSettings.ClientPrimaryColor != newSettings.ClientPrimaryColor ||
                    originalSettings.ClientPrimaryTextColor != newSettings.ClientPrimaryTextColor ||
                    originalSettings.ClientAccentColor != newSettings.ClientAccentColor ||
                    originalSettings.ClientAccentTextColor != newSettings.ClientAccentTextColor)
                {
                    return true;
                }
            }
            
            return false;
        }

        /// <summary>
        /// Reads the link list from the cached client info, so it must run after CheckService has
        /// stored that info. The logo is loaded with the bundled logo as a placeholder, and the
        /// background image is loaded last.
        /// </summary>
        async Task DisplayClientInfo()
        {
            Drawable clientLogoPlaceHolder = GetDrawable(Resource.Drawable.logo);

            //Client Logo
            var clientLogoUrl = Shared.Common.GetLinkUrl(CachedDataObjects.ClientAPIInfo.apiLinks, "clientLogo");
            await Graphics.LoadImageFromUrl(this, clientLogoUrl, uiClientLogo, clientLogoPlaceHolder);
            uiClientLogo.Visibility = ViewStates.Visible;

            //Login title
            uiLoginTitle.Text = GetString(Resource.String.loginLoginInSettings);
            uiLoginTitle.Visibility = ViewStates.Visible;

            //Login background
            await Graphics.LoadImageFromUrl(this, Shared.Common.GetLinkUrl(CachedDataObjects.ClientAPIInfo.apiLinks, "abstractImage"));
        }

        /// <summary>
        /// Has three outcomes. A valid token without a fingerprint requirement launches the target
        /// activity directly. A valid token that needs a fingerprint shows the fingerprint panel.
        /// Anything else shows the credentials form.
        /// </summary>
        async Task StartLoginProcess()
        {
            bool validToken = await CheckIfValidToken();

            if (validToken)
            {
                StartTargetActivity();
            }
            else
            {
                if (fingerprintAuthenticationStarted)
                {
                    ShowReadyForFingerprintState();
                }
                else
                {
                    ShowReadyForLoginState();
                }
            }
        }

        /// <summary>
        /// Returns true only when the cached token validates and no fingerprint step is required.
        /// When fingerprint is enabled and ready, it returns false with
        /// fingerprintAuthenticationStarted set, and StartLoginProcess reads that flag to pick the
        /// fingerprint state.
        /// </summary>
        async Task<bool> CheckIfValidToken()
        {
            fingerprintManager = new FingerprintHandler(this);
            fingerprintManager.AuthenticationMessage += FingerprintManager_AuthenticationMessage;
            fingerprintManager.AuthenticationFailed += FingerprintManager_AuthenticationFailed;
            fingerprintManager.AuthenticationSucceeded += FingerprintManager_AuthenticationSucceeded;
            // Reset on every call, so only this validation can put the screen into the fingerprint
            // state.
            fingerprintAuthenticationStarted = false;

            LoginInfo loginInfo = CachedDataObjects.LoginInfo;
            if (loginInfo != null && !string.IsNullOrWhiteSpace(loginInfo.Token))
            {
                try
                {
                    // The cached token is placed on the shared HTTP service before the validation
                    // call is made.
                    CoreHttpService.Token = loginInfo.Token;
                    loginInfo = await EmployeeAccountDataService.ValidateTokenAsync(Shared.Common.GetLinkUrl(CachedDataObjects.ClientAPIInfo.apiLinks, "login"));
                    // The validated login info replaces the cached copy.
                    CachedDataObjects.LoginInfo = loginInfo;

                    if (CachedDataObjects.UseFingerprint && fingerprintManager.GetFingerprintSupportStatus() == FingerprintSupportStatus.ReadyToUse)
                    {
                        fingerprintAuthenticationStarted = true;
                    }
                    else
                    {
                        return true;
                    }
                }
                catch (Exception)
                {

                }
            }
            // Reached when there is no token, when validation throws (the exception is swallowed),
            // or when a fingerprint check is still pending.
            return false;
        }

        /// <summary>
        /// Brings back the credentials form, which the login and verification steps hide while they
        /// run. The username field takes focus.
        /// </summary>
        void ShowReadyForLoginState()
        {
            uiUserCredentials.Visibility = ViewStates.Visible;
            uiFingerprintAuthentication.Visibility = ViewStates.Gone;
            uiLoginInfo.Visibility = ViewStates.Visible;
            uiUserName.RequestFocus();
        }

        /// <summary>
        /// Hides the keyboard and the credential fields, then starts listening for a fingerprint.
        /// The handler's events drive the result text from there.
        /// </summary>
        void ShowReadyForFingerprintState()
        {
            Utils.HideKeyboardFrom(this, uiUserName);
            uiUserCredentials.Visibility = ViewStates.Gone;
            uiFingerprintAuthentication.Visibility = ViewStates.Visible;
            fingerprintManager.StartAuthentication();
        }

        /// <summary>
        /// Opens the screen requested in the "redirectTo" extra, or HomeActivity, and then closes
        /// this activity. The other incoming extras and the incoming action are carried over.
        /// </summary>
        void StartTargetActivity()
        {
            // The redirectTo extra holds a JSON-serialized Type. A missing or blank extra selects
            // HomeActivity.
            Type targetActivityClass = !string.IsNullOrWhiteSpace(this.Intent.GetStringExtra("redirectTo")) ?
                                   Shared.Common.DeserializeObjectJson<Type>(this.Intent.GetStringExtra("redirectTo")) :
                                   typeof(HomeActivity);
            // Falls back to HomeActivity whenever the deserialized type is null, is not an
            // Activity, or comes from another assembly.
            if (!IsOwnActivityType(targetActivityClass))
            {
                targetActivityClass = typeof(HomeActivity);
            }

            Intent targetActivityIntent = new Intent(this, targetActivityClass);
            if (this.Intent.Extras != null)
            {
                targetActivityIntent.PutExtras(this.Intent.Extras);
                // redirectTo is removed after the copy, so the extra does not travel on to the
                // next screen.
                targetActivityIntent.Extras.Remove("redirectTo");
            }
            targetActivityIntent.SetAction(Intent.Action);

            // Sends the intent through a TaskStackBuilder pending intent, so the target starts
            // with its declared parent activities in the back stack.
            TaskStackBuilder.Create(this)
                .AddNextIntentWithParentStack(targetActivityIntent)
                .GetPendingIntent(0, PendingIntentFlags.UpdateCurrent)
                .Send();

            Finish();
        }

        /// <summary>
        /// Accepts only Activity subclasses defined in this app's assembly. typeof(HomeActivity)
        /// passes, while null, typeof(string), or an Activity type from another assembly fail.
        /// </summary>
        static bool IsOwnActivityType(Type type)
        {
            return type != null
                && typeof(Activity).IsAssignableFrom(type)
                && type.Assembly == typeof(LoginActivity).Assembly;
        }

        /// <summary>
        /// Signs in with the typed credentials. A token in the response goes to
        /// OnReceiveValidToken, and a response without one starts verification. Errors are reported
        /// and the form is shown again.
        /// </summary>
        async Task DoLogin()
        {
            LoginInfo loginInfo = null;
            string loginUrl = Shared.Common.GetLinkUrl(CachedDataObjects.ClientAPIInfo.apiLinks, "login");
            ProgressDialog progress = MelvovanApp.ShowProgressDialog(this, Resources.GetString(Resource.String.processingAuthenticationRequest));
            // The info area stays hidden while the request runs and returns only through
            // ShowReadyForLoginState.
            uiLoginInfo.Visibility = ViewStates.Gone;
            bool success = false;


            try
            {
                var username = uiUserName.Text.Trim();
                var password = uiPassword.Text;
              
                username = uiUserName.Text;
                // Encyption
                var nounceKey = await EmployeeAccountDataService.GetNonceFromServer();

                // A fresh server nonce is fetched per request and prepended to each value before
                // encryption. The same nonce is then sent alongside the encrypted values.
                username = AesCryptoHelper.Encrypt(nounceKey + username);
                password = AesCryptoHelper.Encrypt(nounceKey + password);
                loginInfo = await EmployeeAccountDataService.LoginAsync(loginUrl, username, password, "AOID", nounceKey);
                success = true;
                DismissDialog(progress);
            }
           
            catch (HttpCustomException httpEx)
            {
                DismissDialog(progress);
                HandleLoginException(httpEx, LoginOperationType.Authentication);
            }
            catch (Exception ex)
            {
                DismissDialog(progress);
                MelvovanApp.HandleException(ex, this, AlertDisplayMode.Dialog);
            }
            finally
            {
                // Runs after any catch has already shown its error. success is true only when
                // LoginAsync returned, so loginInfo is set whenever it is read here.
                if (success)
                {
                    if (!string.IsNullOrWhiteSpace(loginInfo.Token))
                    {
                        OnReceiveValidToken(loginInfo);
                    }
                    else
                    {
                         OnRequestVerificationCode(loginInfo);
                    }
                }
                else
                {
                    ShowReadyForLoginState();
                }
            }
        }

        /// <summary>
        /// Accepts ProgressDialog too, since it derives from AlertDialog. Skips dialogs that are
        /// null or not showing, and swallows any exception from Dismiss so cleanup never throws.
        /// </summary>
        void DismissDialog(AlertDialog alertDialog)
        {
            try
            {
                if (alertDialog != null && alertDialog.IsShowing)
                {
                    alertDialog.Dismiss();
                }
            }
            catch { }
        }

        /// <summary>
        /// Caches the new login info. If fingerprint is enabled and ready, it switches to the
        /// fingerprint panel, whose success event later launches the target. Otherwise it launches
        /// the target immediately.
        /// </summary>
        void OnReceiveValidToken(LoginInfo loginInfo)
        {
            CachedDataObjects.LoginInfo = loginInfo;

            //Authenticate with fingerprint if needed
            if (CachedDataObjects.UseFingerprint && fingerprintManager.GetFingerprintSupportStatus() == FingerprintSupportStatus.ReadyToUse)
            {
                fingerprintAuthenticationStarted = true;
                ShowReadyForFingerprintState();
            }
            else
            {
                StartTargetActivity();
            }
        }

        /// <summary>
        /// Shows a non-cancelable dialog listing the Email and SMS verification options from the
        /// login response, with each radio button labelled with its destination. Any error while
        /// building the dialog is reported and the progress dialog is closed.
        /// </summary>
        void OnRequestVerificationCode(LoginInfo loginInfo)
        {
            ProgressDialog progress = MelvovanApp.ShowProgressDialog(this, Resources.GetString(Resource.String.processingVerificationCodeRequest));
            uiLoginInfo.Visibility = ViewStates.Gone;
            try
            {
                selectedMethod = null;
                // A null or empty option list counts as having no methods. The dialog then shows
                // only the not-applicable message, with no radio group and no Cancel button.
                bool noVeficationMethods = loginInfo.SecondLevelAuthOptions == null || loginInfo.SecondLevelAuthOptions.Count == 0;

                View verifyMethodOptionTitle = Utils.CreateDialogTitle(this, GetString(Resource.String.verifyMethodOptionsTitle), Resource.Drawable.SystemMessages);
                LinearLayout verifyMethodOptionContentView = (LinearLayout)ClientTheme.InflateThemedContent(this, Resource.Layout.uiVerifyMethodOptionsDialog, null);

                TextView uiusernameValue = verifyMethodOptionContentView.FindViewById<TextView>(Resource.Id.uiusernameValue);
                RadioGroup radioGroup = verifyMethodOptionContentView.FindViewById<RadioGroup>(Resource.Id.uiMethodsRadioGroup);
                RadioButton uiVerifyMethodEmail = verifyMethodOptionContentView.FindViewById<RadioButton>(Resource.Id.uiVerifyMethodEmail);
                RadioButton uiVerifyMethodSMS = verifyMethodOptionContentView.FindViewById<RadioButton>(Resource.Id.uiVerifyMethodSMS);

                uiusernameValue.Text = noVeficationMethods ? GetString(Resource.String.loginVerificationMethodNotApplicable) : GetString(Resource.String.loginOptionsMessage);
                if (loginInfo.SecondLevelAuthOptions != null && !noVeficationMethods)
                {
                    var optionMail = loginInfo.SecondLevelAuthOptions.Find(s => s.Method == VerificationMethods.Email);
                    var optionSMS = loginInfo.SecondLevelAuthOptions.Find(s => s.Method == VerificationMethods.SMS);
                    if (optionMail != null)
                    {
                        uiVerifyMethodEmail.Text = string.Format("{0} {1}", GetString(Resource.String.loginEmailVerificationMethod), optionMail.Destination);
                        // Email is checked by default when it is offered.
                        uiVerifyMethodEmail.Checked = true;
                    }
                    else
                    {
                        uiVerifyMethodEmail.Visibility = ViewStates.Gone;
                    }

                    if (optionSMS != null)
                    {
                        uiVerifyMethodSMS.Text = string.Format("{0} {1}", GetString(Resource.String.loginSMSVerificationMethod), optionSMS.Destination);
                        // SMS is pre-checked only when no email option exists.
                        uiVerifyMethodSMS.Checked = optionMail == null;
                    }
                    else
                    {
                        uiVerifyMethodSMS.Visibility = ViewStates.Gone;
                    }
                }
                else
                {
                    radioGroup.Visibility = ViewStates.Gone;
                }

                AlertDialog.Builder builder = new AlertDialog.Builder(this);
                builder.SetCustomTitle(verifyMethodOptionTitle);
                builder.SetView(verifyMethodOptionContentView);
                builder.SetCancelable(false);

                // The choice is read through visibility and the checked state, so a hidden button
                // can never be selected. With no methods, OK only closes the dialog.
                builder.SetPositiveButton(GetString(Resource.String.generalOk), (o, e) =>
                                                            {
                                                                if (!noVeficationMethods)
                                                                {
                                                                    if (uiVerifyMethodEmail.Visibility == ViewStates.Visible && uiVerifyMethodEmail.Checked)
                                                                    {
                                                                        selectedMethod = loginInfo.SecondLevelAuthOptions.Find(s => s.Method == VerificationMethods.Email);
                                                                        // Started without being awaited.
                                                                        // RequestVerificationCode reports its own failures
                                                                        // through its catch blocks.
                                                                        RequestVerificationCode();
                                                                    }
                                                                    else if (uiVerifyMethodSMS.Visibility == ViewStates.Visible && uiVerifyMethodSMS.Checked)
                                                                    {
                                                                        selectedMethod = loginInfo.SecondLevelAuthOptions.Find(s => s.Method == VerificationMethods.SMS);
                                                                        RequestVerificationCode();
                                                                    }
                                                                }
                                                            });
                if (!noVeficationMethods)
                {
                    builder.SetNegativeButton(GetString(Resource.String.generalCancel), (o, e) =>
                                                                {
                                                                    ShowReadyForLoginState();
                                                                });
                }

                // The progress dialog is closed just before the options dialog appears, so the two
                // are never shown together.
                DismissDialog(progress);
                AlertDialog verifyMethodOptionsDialog = ClientTheme.RegisterDialog(builder, false);
                verifyMethodOptionsDialog.Show();
            }
            catch (Exception ex)
            {
                DismissDialog(progress);
                MelvovanApp.HandleException(ex, this, AlertDisplayMode.Dialog);
            }
        }

        /// <summary>
        /// Asks the server to send a code through selectedMethod, passing AR or EN according to the
        /// locale. It is used by the options dialog and by the Resend button. Errors are reported
        /// and the credentials form is shown again.
        /// </summary>
        async Task RequestVerificationCode()
        {
            LoginInfo loginInfo = null;
            ProgressDialog progress = MelvovanApp.ShowProgressDialog(this, Resources.GetString(Resource.String.verifyMethodProcessing));
            uiLoginInfo.Visibility = ViewStates.Gone;

            try
            {
                string verifyCodeRequestUrl = Shared.Common.GetLinkUrl(CachedDataObjects.ClientAPIInfo.apiLinks, "login");

                // Encyption
                var verifyUsername = uiUserName.Text;
                // As in DoLogin, a new nonce is fetched and prepended to the username before
                // encryption.
                var nounceKeys = await EmployeeAccountDataService.GetNonceFromServer();
                verifyUsername = AesCryptoHelper.Encrypt(nounceKeys + verifyUsername);
                loginInfo = await EmployeeAccountDataService.RequestVerificationCodeAsync(verifyCodeRequestUrl, verifyUsername, selectedMethod.Method, "AOID", MelvovanApp.IsArabicLocale ? "AR" : "EN", nounceKeys);
                DismissDialog(progress);
                if (loginInfo.SecondLevelAuthOptions != null || loginInfo.SecondLevelAuthOptions.Find(s => s.Method == selectedMethod.Method) != null)
                {
                    OnSendingdVerificationCode();
                }
            }
            catch (HttpCustomException httpEx)
            {
                DismissDialog(progress);
                // The CodeRequest type makes unmapped errors show the verification-request failure
                // text.
                HandleLoginException(httpEx, LoginOperationType.CodeRequest);
                ShowReadyForLoginState();
            }
            catch (Exception ex)
            {
                DismissDialog(progress);
                MelvovanApp.HandleException(ex, this, AlertDisplayMode.Dialog);
                ShowReadyForLoginState();
            }
        }

        /// <summary>
        /// Shows a non-cancelable code-entry dialog with three buttons. OK submits the code, Resend
        /// requests a new code with the same method, and Cancel returns to the credentials form.
        /// </summary>
        void OnSendingdVerificationCode()
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            LinearLayout verificationCodeContentView = (LinearLayout)ClientTheme.InflateThemedContent(this, Resource.Layout.uiVerificationCodeDialog, null);

            EditText uiverifyCodeValue = verificationCodeContentView.FindViewById<EditText>(Resource.Id.uiverifyCodeValue);
            // Limits input to 20 characters and requests a numeric keyboard.
            uiverifyCodeValue.SetFilters(new Android.Text.IInputFilter[] { new InputFilterLengthFilter(20) });
            uiverifyCodeValue.InputType = Android.Text.InputTypes.ClassNumber;

            builder.SetView(verificationCodeContentView);
            builder.SetCancelable(false);

            builder.SetPositiveButton(GetString(Resource.String.generalOk), (o, e) =>
            {
                // Passes the field selectedMethod as chosen in the options dialog.
                // SendVerificationCode does not use it in its request.
                SendVerificationCode(selectedMethod, uiverifyCodeValue.Text);
            });


            builder.SetNeutralButton(GetString(Resource.String.resendCode2), (o, e) =>
            {
                RequestVerificationCode();
            });

            builder.SetNegativeButton(GetString(Resource.String.generalCancel), (o, e) =>
            {
                ShowReadyForLoginState();
            });

            AlertDialog alertMailMessageDialog = ClientTheme.RegisterDialog(builder, false);
            alertMailMessageDialog.Show();

        }

        /// <summary>
        /// Submits the typed code with a freshly encrypted username. A returned token completes
        /// sign-in through OnReceiveValidToken, and an empty token shows a failure message.
        /// </summary>
        async Task SendVerificationCode(SecondLevelAuthentication selectedMethod, string verificationCode)
        {
            LoginInfo loginInfo = null;
            ProgressDialog progress = MelvovanApp.ShowProgressDialog(this, Resources.GetString(Resource.String.verificationCodeSubmitProcessing));
            uiLoginInfo.Visibility = ViewStates.Gone;

            try
            {
                string verifyCodeSendUrl = Shared.Common.GetLinkUrl(CachedDataObjects.ClientAPIInfo.apiLinks, "login");

                // Encyption
                var verifyUsername = uiUserName.Text;
                var nounceKey = await EmployeeAccountDataService.GetNonceFromServer();
                verifyUsername = AesCryptoHelper.Encrypt(nounceKey + verifyUsername);
                loginInfo = await EmployeeAccountDataService.CheckVerificationCodeAsync(verifyCodeSendUrl, verifyUsername, verificationCode, "AOID", nounceKey);

                DismissDialog(progress);
                if (!string.IsNullOrWhiteSpace(loginInfo.Token))
                {
                    OnReceiveValidToken(loginInfo);
                }
                else
                {
                    MelvovanApp.ShowMessage(this, AlertDisplayMode.Dialog, GetString(Resource.String.generalError), GetString(Resource.String.verificationCodeFailedText));
                }

            }
            catch (HttpCustomException httpEx)
            {
                DismissDialog(progress);
                HandleLoginException(httpEx, LoginOperationType.CodeRequest);
                // For error code 401003 the form is not restored. The OK button of
                // HandleLoginException reopens the code-entry dialog instead.
                if (httpEx.errorCode != 401003)
                {
                    ShowReadyForLoginState();
                }
            }
            catch (Exception ex)
            {
                DismissDialog(progress);
                MelvovanApp.HandleException(ex, this, AlertDisplayMode.Dialog);
                ShowReadyForLoginState();
            }
        }

        /// <summary>
        /// Maps a server error code to a localized message and shows it in an error dialog. Codes
        /// with no mapping fall back to a message chosen by operation type.
        /// </summary>
        void HandleLoginException(HttpCustomException httpEx, LoginOperationType operationType)
        {
            string errMessage = "";

            switch (httpEx.errorCode)
            {
                case 401001:
                    errMessage = GetString(Resource.String.loginFailedtext);
                    break;
                case 401002:
                    errMessage = GetString(Resource.String.loginLockedAccountText);
                    break;
                case 401003:
                    errMessage = GetString(Resource.String.loginIncorrectPasswordText);
                    break;
                case 401004:
                    errMessage = GetString(Resource.String.loginRetryAllowedPasswordMessage);
                    break;
                case 401005:
                    errMessage = GetString(Resource.String.loginVerificationMethodNotApplicable);
                    break;
                case 401006:
                    errMessage = GetString(Resource.String.noLoginInfoText);
                    break;
                case 401007:
                    errMessage = GetString(Resource.String.loginMailMissionUserText);
                    break;
                case 401008:
                    errMessage = GetString(Resource.String.loginSMSChannelUnavailable);
                    break;
                case 401009:
                    errMessage = GetString(Resource.String.loginEmployeeCellNotFound);
                    break;
                case 401010:
                    errMessage = GetString(Resource.String.loginRequestServiceExpired);
                    break;
                case 401011:
                    errMessage = GetString(Resource.String.loginInvalidPortalType);
                    break;
                case 401012:
                    errMessage = GetString(Resource.String.loginInvalidLanguageId);
                    break;
                case 401013:
                    errMessage = GetString(Resource.String.InvalidVerificationProcessText);
                    break;
                case 401014:
                    errMessage = GetString(Resource.String.InvalidVerificationPeriodText);
                    break;
                case 400001:
                    errMessage = GetString(Resource.String.loginErrorCode400001);
                    break;
                case 400002:
                    errMessage = GetString(Resource.String.loginErrorCode400002);
                    break;
                case 400003:
                    errMessage = GetString(Resource.String.loginErrorCode400003);
                    break;
                case 403001:
                    errMessage = GetString(Resource.String.loginErrorCode403001);
                    break;
                case 403002:
                    errMessage = GetString(Resource.String.loginErrorCode403002);
                    break;
                case 403003:
                    errMessage = GetString(Resource.String.loginErrorCode403003);
                    break;

                default:
                    if (operationType == LoginOperationType.CodeRequest)
                    {
                        errMessage = GetString(Resource.String.loginVerificationCodeRequestFail);
                    }                        
                    else if (operationType == LoginOperationType.CodeCheck)
                    {
                        errMessage = GetString(Resource.String.loginVerificationCodeSubmitFail);
                    }
                    else
                    {
                        // For Authentication, unmapped codes show the exception's own message.
                        errMessage = httpEx.Message;
                    }
                    break;
            }

            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            View alertMessageDialogTitle = Utils.CreateDialogTitle(this, GetString(Resource.String.generalError), Resource.Drawable.alertdialogerror);
            LinearLayout uiAlertMessageContent = (LinearLayout)ClientTheme.InflateThemedContent(this, Resource.Layout.uiAlertMessage, null);
            TextView messageBody = uiAlertMessageContent.FindViewById<TextView>(Resource.Id.uiAlertMessageBody);

            messageBody.Text = errMessage;

            builder.SetCustomTitle(alertMessageDialogTitle);
            builder.SetView(uiAlertMessageContent);

            builder.SetPositiveButton(GetString(Resource.String.generalOk), (o, e) =>
            {
                // After error code 401003, pressing OK reopens the code-entry dialog from
                // whichever flow raised the error, keeping the current selectedMethod.
                if (httpEx.errorCode == 401003)
                {
                    OnSendingdVerificationCode();
                }
            });

            AlertDialog alertMailMessageDialog = ClientTheme.RegisterDialog(builder, false);
            alertMailMessageDialog.Show();
        }

        void UiSignInButton_Click(object sender, EventArgs e)
        {
            // Runs without being awaited. DoLogin handles its own errors and restores the form
            // itself.
            DoLogin();
        }

        /// <summary>
        /// Tints the icon and result text green, then launches the target activity, which finishes
        /// this screen.
        /// </summary>
        void FingerprintManager_AuthenticationSucceeded(object sender, FingerprintManager.AuthenticationResult e)
        {
            uiFingerprintIcon.ImageTintList = Graphics.CreateUniColorStateList(TintOption.Custom, GetColor(Resource.Color.LightGreenColor));
            uiFingerprintAuthenticationResult.SetTextColor(Graphics.GetColorObject(GetColor(Resource.Color.LightGreenColor)));
            uiFingerprintAuthenticationResult.Text = GetString(Resource.String.loginFingerprintSuccessText);
            StartTargetActivity();
        }

        /// <summary>
        /// Tints the icon and result text red and shows the not-authenticated text. Scanning itself
        /// is left to the handler.
        /// </summary>
        void FingerprintManager_AuthenticationFailed(object sender, EventArgs e)
        {
            uiFingerprintIcon.ImageTintList = Graphics.CreateUniColorStateList(TintOption.Custom, GetColor(Resource.Color.LightRedColor));
            uiFingerprintAuthenticationResult.SetTextColor(Graphics.GetColorObject(GetColor(Resource.Color.LightRedColor)));
            uiFingerprintAuthenticationResult.Text = GetString(Resource.String.loginFingerprintNotAuthenticatedText);
        }

        /// <summary>
        /// Every message state is shown the same way, in red with the same fixed text. The value of
        /// e is not read.
        /// </summary>
        void FingerprintManager_AuthenticationMessage(object sender, FingerprintState e)
        {
            uiFingerprintIcon.ImageTintList = Graphics.CreateUniColorStateList(TintOption.Custom, GetColor(Resource.Color.LightRedColor));
            uiFingerprintAuthenticationResult.SetTextColor(Graphics.GetColorObject(GetColor(Resource.Color.LightRedColor)));
            uiFingerprintAuthenticationResult.Text = GetString(Resource.String.loginFingerprintEmptyText);
        }
    }


}
