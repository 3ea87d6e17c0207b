/*
 * Runs the app's launch and sign-in screen. It pings the cached service origin and saves the
 * returned client settings and branding. It then logs out, accepts a still-valid access token, or
 * opens the identity server's login page in an embedded web view. The nested web view client
 * watches each page start for the login or logout callback URL and hands it back to the activity,
 * which exchanges it for the user and token, or revokes the token and starts a fresh login. A
 * valid session goes to fingerprint confirmation when that is enabled and ready, otherwise
 * straight to the target activity. The Busy property, set by both the activity and the web view
 * client, drives one shared progress dialog.
 */
using Android.Graphics;
using System;
using System.Threading.Tasks;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Webkit;
using Melvovan.AndroidClient.Identity;
using Android.Content.PM;
using Android.Content;
using System.Net;
using Melvovan.AndroidClient.Helpers;
using Java.Security;
using Android.Views;
using Android.Support.Design.Widget;
using Android.Hardware.Fingerprints;
using Android.Text;
using Android.Text.Method;
using Melvovan.Models.Common;
using Melvovan.AndroidClient.Data;
using Android.Graphics.Drawables;
using Melvovan.WebAPI.Facade;
using Melvovan.Shared;

namespace Melvovan.AndroidClient.Activities
{
    /// <summary>
    /// Launcher entry point; SingleTask keeps at most one instance in its task, and AdjustPan pans
    /// the window instead of resizing it when the keyboard opens.
    /// </summary>
    [Activity(Theme = "@style/Theme.Melvovan", MainLauncher = true, ScreenOrientation = ScreenOrientation.Portrait
        , LaunchMode = global::Android.Content.PM.LaunchMode.SingleTask, WindowSoftInputMode = SoftInput.AdjustPan)]
    public class LoginActivity : BaseActivity
    {
        #region Colaborators

        /// <summary>
        /// Talks to the identity server; PrepareLayout creates it and StartAuthServiceLogin
        /// replaces it, and the token check, token exchange, logout request and revocation all use
        /// whichever instance the field holds at that moment.
        /// </summary>
        IdentityService identityService;
        ImageView uiClientLogo;
        TextView uiLoginTitle;
        Button uiSignInButton;
        LinearLayout uiLoginSubContainer;
        Android.Webkit.WebView uiLoginWebView;
        /// <summary>
        /// Shared client for the login flow; the logout flow installs a fresh LoginWebViewClient
        /// instead.
        /// </summary>
        LoginWebViewClient loginWebViewClient;

        LinearLayout uiFingerprintAuthentication;
        TextView uiFingerprintAuthenticationSubTitle;
        ImageView uiFingerprintIcon;
        TextView uiFingerprintAuthenticationInstruction;
        TextView uiFingerprintAuthenticationResult;
        Helpers.FingerprintHandler fingerprintManager;

        /// <summary>
        /// Set once fingerprint scanning has been shown; OnResume uses it to restart scanning, and
        /// CheckIfValidToken clears it before each token check.
        /// </summary>
        private bool fingerprintAuthenticationStarted;
        private AlertDialog aquireServiceUrlDialog;
        #endregion

        #region Overridden Methods

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // The layout must be in place before OnPostCreate runs PrepareLayout, which looks up
            // its views.
            SetContentView(Resource.Layout.activity_login);

            // we will reset this value to determine if login afk 
            MelvovanApp.AppWasKilled = false;
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            // Views and the identity service must exist before CheckService, whose later steps
            // fill and toggle them.
            PrepareLayout();
            tempServiceUrl = CachedDataObjects.ServiceOrigin;
            fingerprintManager = new Helpers.FingerprintHandler(this);
            // Handlers are attached here, before any later step can call StartAuthentication.
            fingerprintManager.AuthenticationMessage += FingerprintManager_AuthenticationMessage;
            fingerprintManager.AuthenticationFailed += FingerprintManager_AuthenticationFailed;
            fingerprintManager.AuthenticationSucceeded += FingerprintManager_AuthenticationSucceeded;
            // The returned task is not awaited; CheckService reports its own failures through
            // dialogs.
            CheckService(CachedDataObjects.ServiceOrigin);
        }

        protected override void OnResume()
        {
            base.OnResume();
            // Scanning restarts on return to the foreground only after
            // ShowReadyForFingerprintState has run, and only while fingerprint use is enabled.
            if (CachedDataObjects.UseFingerprint && fingerprintAuthenticationStarted && fingerprintManager != null)
                fingerprintManager.StartAuthentication();
        }

        #endregion

        #region Inits

        /// <summary>
        /// Progress dialog behind Busy; created on the first true and dismissed and cleared when
        /// Busy goes false.
        /// </summary>
        private AlertDialog progress;
        private bool busy;
        private string tempServiceUrl = "";

        public bool Busy
        {
            // Reports busy only while a dialog object is also held, so a dialog that failed to be
            // created reads as not busy.
            get => busy && progress != null;
            set
            {
                try
                {
                    // Setting the same value again does nothing, so many callers can set Busy
                    // freely; for example true, true, false shows one dialog and dismisses it
                    // once.
                    if (busy != value)
                    {
                        if (value)
                        {
                            // The first true creates the dialog; a held but hidden dialog is shown
                            // again rather than recreated.
                            if (progress == null)
                                progress = MelvovanApp.ShowProgressDialog(this, GetString(Resource.String.lbl_processing_request));
                            else if (!progress.IsShowing)
                                progress.Show();
                        }
                        else
                        {
                            if (progress != null)
                            {
                                progress.Dismiss();
                                progress = null;
                            }
                        }
                    }
                }
                catch { }
                // The flag is stored even if showing or dismissing the dialog threw, since those
                // errors are swallowed above.
                busy = value;
            }
        }

        private void PrepareLayout()
        {
            // Created here so CheckIfValidToken and the logout flow have an instance before any
            // login page is opened.
            identityService = new IdentityService(ReservedConfigurations.AuthorityOrigin);
            loginWebViewClient = new LoginWebViewClient(this);

            // Elements
            uiLoginSubContainer = FindViewById<LinearLayout>(Resource.Id.container_login);
            uiLoginWebView = FindViewById<Android.Webkit.WebView>(Resource.Id.webview_login);
            uiClientLogo = FindViewById<ImageView>(Resource.Id.imageView_login_logo);
            uiLoginTitle = FindViewById<TextView>(Resource.Id.text_view_login_title);
            uiSignInButton = FindViewById<Button>(Resource.Id.button_login_signin);

            uiFingerprintAuthentication = FindViewById<LinearLayout>(Resource.Id.container_fingerprint_authentication);
            uiFingerprintAuthenticationSubTitle = FindViewById<TextView>(Resource.Id.textView_fingerprint_authentication_sub_title);
            uiFingerprintIcon = FindViewById<ImageView>(Resource.Id.imageView_fingerprint_authentication);
            uiFingerprintAuthenticationInstruction = FindViewById<TextView>(Resource.Id.textView_fingerprint_authentication_instruction);
            uiFingerprintAuthenticationResult = FindViewById<TextView>(Resource.Id.textView_fingerprint_authentication_result);

            // Events
            uiSignInButton.Click += UiSignInButton_Click;
        }

        /// <summary>
        /// Validates the service origin before any login. A non-null ping response is cached as
        /// ClientAPIInfo, and only then does the login flow start. Each ping failure ends in a
        /// dialog whose callback finishes the activity, while a failure in the later display or
        /// login steps shows a dialog and keeps the activity open.
        /// </summary>
        async Task CheckService(string url = null)
        {
            bool errors = false;

            // A logout launch skips the ping and goes straight to StartLoginProcess with the
            // cached settings.
            if (!Intent.GetBooleanExtra("USER_LOGOUT", false))
            {
                Busy = true;
                try
                {
                    url = url.Trim();
                    var pingApi = new PingAPI(new HttpServiceSettings() { APICode = ReservedConfigurations.APICode, ServiceOrigin = url });
                    var response = await pingApi.PingAsync(MelvovanApp.GetAppVersion(), MelvovanApp.CurrentLanguage);
                    // A null response counts as a failed ping and is raised as an exception.
                    if (response == null)
                        throw new Models.Common.HttpCustomException(System.Net.HttpStatusCode.ServiceUnavailable);

                    // The origin is saved only after a successful ping, so a bad URL never
                    // replaces a working one.
                    CachedDataObjects.ServiceOrigin = url;
                    // Colors are compared before the cached info is overwritten; otherwise the new
                    // settings would be compared with themselves.
                    var needToRefreshColors = NeedToRefreshClientColors(CachedDataObjects.ClientAPIInfo, response);
                    CachedDataObjects.ClientAPIInfo = response;

                    MelvovanApp.InitializeApplication(force: true);

                    // Recreate restarts the activity with the new settings already cached.
                    // Returning stops this instance from going on. The rebuilt instance pings
                    // again and proceeds to login if the server returns the same colors.
                    if (needToRefreshColors)
                    {
                        Busy = false;
                        Recreate();
                        return;
                    }

                    // A failed Hijri table download is ignored and leaves the cached table as it
                    // was.
                    if (CachedDataObjects.ClientAPIInfo.RequiresCustomHijriDatesMapping)
                    {
                        try { CachedDataObjects.HijriDateMappingTable = await MelvovanApp.ClientAPIService.GetCustomHijriDatesTableAsync(MelvovanApp.CurrentLanguage); }
                        catch (Exception) { }
                    }
                }
                catch (MelvovanApiException ex)
                {
                    errors = true;
                    Busy = false;

                    // A 400 from the ping is reported as an unsupported service; any other API
                    // status is reported as an invalid origin.
                    if (ex.StatusCode == System.Net.HttpStatusCode.BadRequest)
                        MelvovanApp.HandleException(ex, this, AlertDisplayMode.Dialog
                            , GetString(Resource.String.err_service_not_supported)
                            , false
                            , callBack: HandleServiceConnectionFailure);
                    else
                        MelvovanApp.HandleException(ex, this, AlertDisplayMode.Dialog
                            , GetString(Resource.String.err_service_origin_invalid)
                            , false
                            , callBack: HandleServiceConnectionFailure);
                }
                catch (System.InvalidOperationException ex)
                {
                    // An InvalidOperationException during the ping is reported as a badly
                    // formatted service URL.
                    errors = true;
                    Busy = false;
                    MelvovanApp.HandleException(ex, this, AlertDisplayMode.Dialog, GetString(Resource.String.err_service_url_bad_format), false, callBack: HandleServiceConnectionFailure);
                }
                catch (System.Exception ex)
                {
                    // Any other failure is reported as an unreachable service, and the activity
                    // closes after the dialog.
                    errors = true;
                    Busy = false;
                    MelvovanApp.HandleException(ex, this, AlertDisplayMode.Dialog, GetString(Resource.String.err_service_unreachable_label), true, callBack: HandleServiceConnectionFailure);
                }
            }
            // Runs after a successful ping or on a logout launch.
            if (!errors)
            {
                try
                {
                    await DisplayClientInfo();
                    await StartLoginProcess();
                }
                catch (Exception ex)
                {
                    Busy = false;
                    MelvovanApp.HandleException(ex, this, AlertDisplayMode.Dialog);
                }
            }
        }

        /// <summary>
        /// Callback for ping failure dialogs: closes the login screen instead of going on without a
        /// service.
        /// </summary>
        void HandleServiceConnectionFailure() => Finish();

        /// <summary>
        /// Example: no cached info and a new response gives true. A null new response always gives
        /// false. Otherwise the result is true when any of the five client color fields differs.
        /// </summary>
        bool NeedToRefreshClientColors(ClientAPIInfo originalSettings, ClientAPIInfo newSettings)
        {
            if (originalSettings == null && newSettings != null)
                return true;
            else if (newSettings != null)
            {
                if (originalSettings.ClientPrimaryColorDark != newSettings.ClientPrimaryColorDark ||
                    originalSettings.ClientPrimaryColor != newSettings.ClientPrimaryColor ||
                    originalSettings.ClientPrimaryTextColor != newSettings.ClientPrimaryTextColor ||
                    originalSettings.ClientAccentColor != newSettings.ClientAccentColor ||
                    originalSettings.ClientAccentTextColor != newSettings.ClientAccentTextColor)
                    return true;
            }
            return false;
        }

        async Task DisplayClientInfo()
        {
            // The logo view stays hidden until its image has loaded.
            await Graphics.LoadImageFromUrl(MelvovanApp.ClientAPIService.GetAppLogoEndpoint().Url, uiClientLogo);
            uiClientLogo.Visibility = ViewStates.Visible;
            uiLoginTitle.Text = GetString(Resource.String.app_name);
            uiLoginTitle.Visibility = ViewStates.Visible;

            // No view is passed for the abstract image, so this screen only waits for the load to
            // finish.
            await Graphics.LoadImageFromUrl(MelvovanApp.ClientAPIService.GetAbstractImageEndpoint().Url, null);
        }

        #endregion

        #region Core Methods

        /// <summary>
        /// Starts authentication flow
        /// </summary>
        async Task StartLoginProcess()
        {
            // The logout flag wins over a cached token; an invalid or missing token falls back to
            // the web login.
            if (Intent.GetBooleanExtra("USER_LOGOUT", false))
                StartAuthServiceLogout();
            else if (await CheckIfValidToken())
                OnValidToken();
            else
                StartAuthServiceLogin();
        }

        /// <summary>
        /// Check if the access to the resource server is alive using the current token is valid
        /// </summary>
        async Task<bool> CheckIfValidToken()
        {
            // Cleared so OnResume does not restart scanning until OnValidToken shows the
            // fingerprint state again.
            fingerprintAuthenticationStarted = false;

            if (CachedDataObjects.User != null && CachedDataObjects.User.Token != null)
            {
                try
                {
                    // Any successful user-info call counts as proof that the access token still
                    // works.
                    await identityService.GetUserInfo(CachedDataObjects.User.Token.AccessToken);
                    return true; // this means that the token is still valid
                }
                catch (Exception ex)
                {
                    Busy = false;
                    // A 401 silently leads to a new login. Other errors show a dialog and then
                    // also fall through to false, so the web login opens after it.
                    if (ex is MelvovanApiException && (ex as MelvovanApiException).StatusCode == HttpStatusCode.Unauthorized)
                        return false; // the token expired
                    else
                        MelvovanApp.HandleException(ex, this, AlertDisplayMode.Dialog, GetString(Resource.String.err_unknown_general_label), false);
                }
            }

            return false;
        }

        #endregion

        #region Identity Server Login

        /// <summary>
        /// Start login process by call IdentityServer
        /// </summary>
        private void StartAuthServiceLogin()
        {
            // A fresh service instance is built for each login; OnAuthServiceLoginCompleted later
            // uses this same field to exchange the callback.
            identityService = new IdentityService(ReservedConfigurations.AuthorityOrigin);
            // Clearing the disk cache as well keeps pages from an earlier session from being
            // reused.
            uiLoginWebView.ClearCache(includeDiskFiles: true);
            uiLoginWebView.SetWebViewClient(loginWebViewClient);
            // The identity server's pages get script and DOM storage; wide viewport with overview
            // mode fits the page to the screen width.
            uiLoginWebView.Settings.JavaScriptEnabled = true;
            uiLoginWebView.Settings.DomStorageEnabled = true;
            uiLoginWebView.Settings.LoadsImagesAutomatically = true;
            uiLoginWebView.Settings.UseWideViewPort = true;
            uiLoginWebView.Settings.LoadWithOverviewMode = true;
            uiLoginWebView.LoadUrl("about:blank"); // to refresh the cached data on the webview

            // The branding container and sign-in button hide while the web view takes the screen;
            // the completion and error handlers reverse this.
            uiLoginSubContainer.Visibility = ViewStates.Gone;
            uiLoginWebView.Visibility = ViewStates.Visible;
            uiSignInButton.Visibility = ViewStates.Gone;

            // From here on, LoginWebViewClient watches page starts for the login callback URL.
            uiLoginWebView.LoadUrl(identityService.CreateAuthorizationRequest());
        }

        /// <summary>
        /// When the service calls back the app, that means that the user login was validated
        /// </summary>
        public async Task OnAuthServiceLoginCompleted(string rawUrl)
        {
            // rawUrl is the callback URL as the web view received it, not URL-decoded.
            uiLoginSubContainer.Visibility = ViewStates.Visible;
            uiLoginWebView.Visibility = ViewStates.Gone;

            try
            {
                // Extract the token and the user info
                CachedDataObjects.User = await identityService.RequestTokenAndUserInfo(rawUrl);

                // On successfull login
                OnValidToken();
            }
            catch (Exception ex)
            {
                MelvovanApp.HandleException(ex, this, AlertDisplayMode.Dialog, GetString(Resource.String.err_unknown_general_label), false);
                // The sign-in button is shown again so the user can retry the web login.
                uiSignInButton.Visibility = ViewStates.Visible;
            }
        }

        /// <summary>
        /// Restores the branding screen and sign-in button so the user can retry after a failed
        /// page load.
        /// </summary>
        public void OnAuthServiceError(string url, string errorMessage)
        {
            uiLoginSubContainer.Visibility = ViewStates.Visible;
            uiLoginWebView.Visibility = ViewStates.Gone;
            uiSignInButton.Visibility = ViewStates.Visible;
            MelvovanApp.ShowMessage(this, AlertDisplayMode.Dialog, GetString(Resource.String.login_error_title), errorMessage);
        }

        /// <summary>
        /// Valid token mean that user request is authorized
        /// </summary>
        private void OnValidToken()
        {
            // Clears the progress dialog left from the token check or the web login.
            Busy = false;
            // Any other fingerprint status (not supported, no permission, not enrolled, no lock
            // screen) skips the scan and opens the target directly.
            if (CachedDataObjects.UseFingerprint && fingerprintManager.GetFingerprintSupportStatus() == FingerprintSupportStatus.ReadyToUse)
                ShowReadyForFingerprintState();
            else
                StartTargetActivity();
        }

        /// <summary>
        /// Start Logout process by calling IdentityServer
        /// </summary>
        private void StartAuthServiceLogout()
        {
            // With no cached user or token nothing loads, and the screen stays as it is.
            if (CachedDataObjects.User != null && CachedDataObjects.User.Token != null)
            {
                // Clear webview cache to clear logout session
                uiLoginWebView.ClearCache(includeDiskFiles: true);
                // Logout gets its own client instance; both instances route callbacks to this
                // activity.
                uiLoginWebView.SetWebViewClient(new LoginWebViewClient(this));
                uiLoginWebView.Settings.JavaScriptEnabled = true;
                uiLoginWebView.Settings.DomStorageEnabled = true;
                uiLoginWebView.Settings.LoadsImagesAutomatically = true;

                uiLoginWebView.LoadUrl("about:blank"); // to refresh the cached data on the webview

                uiLoginSubContainer.Visibility = ViewStates.Gone;
                uiLoginWebView.Visibility = ViewStates.Visible;
                uiSignInButton.Visibility = ViewStates.Gone;

                // The ID token goes with the logout request; the logout callback URL then triggers
                // OnAuthServiceLogoutCompleted.
                uiLoginWebView.LoadUrl(identityService.CreateLogoutRequest(CachedDataObjects.User.Token.IdToken));
            }
        }

        /// <summary>
        /// When logout process is completed, call backutil
        /// </summary>
        public async Task OnAuthServiceLogoutCompleted(string rawUrl)
        {
            try
            {
                // A failed revocation is reported but does not stop the local logout that follows.
                await identityService.RevokeAccessToken(CachedDataObjects.User.Token.AccessToken);
            }
            catch (Exception ex)
            {
                MelvovanApp.HandleException(ex, this, AlertDisplayMode.Dialog, GetString(Resource.String.err_unknown_general_label), false);
            }
            // The local user and web cookies are cleared before a fresh login page opens, so the
            // next sign-in cannot reuse the old session cookies.
            CachedDataObjects.User = null;
            CookieManager.Instance.RemoveAllCookie();
            StartAuthServiceLogin();
        }
        #endregion

        #region Fingerprint Helpers

        void ShowReadyForFingerprintState()
        {
            uiSignInButton.Visibility = ViewStates.Gone;
            uiFingerprintAuthentication.Visibility = ViewStates.Visible;
            // Set before scanning starts so OnResume can restart it if the activity is paused.
            fingerprintAuthenticationStarted = true;
            fingerprintManager.StartAuthentication();
        }

        #endregion

        #region Core Helpers

        private void StartTargetActivity()
        {
            var targetActivityType = GetTargetActivityType();
            Intent i = new Intent(this, targetActivityType);

            // The launching intent's extras and action are passed on, so the target receives the
            // data this screen was started with.
            if (Intent.Extras != null)
            {
                i.PutExtras(Intent.Extras);
                i.Extras.Remove("redirectTo");
            }

            i.SetAction(Intent.Action);
            // The target is sent with its declared parent stack built beneath it; request code 0
            // with UpdateCurrent refreshes the extras of any matching pending intent. This
            // activity then finishes so Back does not return to login.
            TaskStackBuilder.Create(this).AddNextIntentWithParentStack(i).GetPendingIntent(0, PendingIntentFlags.UpdateCurrent).Send();
            Finish();
        }

        /// <summary>
        /// redirectTo must hold a JSON-serialized Type. A missing, unparseable, abstract,
        /// non-Activity or foreign-assembly type falls back to HomeActivity; for example, a type
        /// from another assembly deserializes but still yields HomeActivity.
        /// </summary>
        private Type GetTargetActivityType()
        {
            var redirectTo = Intent.GetStringExtra("redirectTo");
            if (string.IsNullOrWhiteSpace(redirectTo))
                return typeof(HomeActivity);

            Type targetType = null;
            // Parse failures are swallowed and leave targetType null, which the check below turns
            // into HomeActivity.
            try { targetType = CommonOperations.DeserializeObjectJson<Type>(redirectTo); }
            catch (Exception) { }

            // Only concrete Activity types from this assembly are accepted, so the redirect can
            // only reach screens the app defines.
            if (targetType == null || targetType.IsAbstract
                || !typeof(Activity).IsAssignableFrom(targetType)
                || targetType.Assembly != typeof(LoginActivity).Assembly)
                return typeof(HomeActivity);

            return targetType;
        }
        #endregion

        #region UI Events

        private void UiSignInButton_Click(object sender, EventArgs e)
        {
            StartAuthServiceLogin();
        }

        private void FingerprintManager_AuthenticationSucceeded(object sender, FingerprintManager.AuthenticationResult e)
        {
            // Success tints the icon and text with the check color before leaving for the target
            // activity.
            uiFingerprintIcon.ImageTintList = Graphics.CreateUniColorStateList(GetColor(Resource.Color.colorBlueCheckColor));
            uiFingerprintAuthenticationResult.SetTextColor(Graphics.GetColorObject(GetColor(Resource.Color.colorBlueCheckColor)));
            uiFingerprintAuthenticationResult.Text = GetString(Resource.String.fingerprint_scan_success_label);
            StartTargetActivity();
        }

        private void FingerprintManager_AuthenticationFailed(object sender, EventArgs e)
        {
            // A failed scan only updates the icon and text; no navigation happens and the
            // fingerprint screen stays up.
            uiFingerprintIcon.ImageTintList = Graphics.CreateUniColorStateList(GetColor(Resource.Color.colorRedStatusColor));
            uiFingerprintAuthenticationResult.SetTextColor(Graphics.GetColorObject(GetColor(Resource.Color.colorRedStatusColor)));
            uiFingerprintAuthenticationResult.Text = GetString(Resource.String.fingerprint_scan_error_label);
        }

        private void FingerprintManager_AuthenticationMessage(object sender, FingerprintState e)
        {
            // Messages from the handler show the same red state as a failure, but with the
            // invalid-scan text.
            uiFingerprintIcon.ImageTintList = Graphics.CreateUniColorStateList(GetColor(Resource.Color.colorRedStatusColor));
            uiFingerprintAuthenticationResult.SetTextColor(Graphics.GetColorObject(GetColor(Resource.Color.colorRedStatusColor)));
            uiFingerprintAuthenticationResult.Text = GetString(Resource.String.fingerprint_scan_invalid_label);
        }

        internal class LoginWebViewClient : WebViewClient
        {
            /// <summary>
            /// The activity whose Busy flag and callback handlers this client drives.
            /// </summary>
            LoginActivity loginActivity;

            public LoginWebViewClient(LoginActivity activity)
            {
                loginActivity = activity;
            }

            public override void OnReceivedError(Android.Webkit.WebView view, IWebResourceRequest request, WebResourceError error)
            {
                // Unknown errors return before touching Busy or showing anything.
                if (error.ErrorCode == ClientError.Unknown)
                    return; // force terminate

                loginActivity.Busy = false;
                // Errors on the login or logout callback URLs are not reported, since
                // OnPageStarted stops those loads and hands them to the activity.
                if (!WebUtility.UrlDecode(request.Url.ToString()).ToLower().StartsWith(ReservedConfigurations.LoginCallbackUrl.ToLower()) &&
                    !WebUtility.UrlDecode(request.Url.ToString()).ToLower().StartsWith(ReservedConfigurations.LogoutCallbackUrl.ToLower()))
                    loginActivity.OnAuthServiceError(request.Url.ToString(), GetLoginWebViewError(error));
            }

            public override void OnPageStarted(Android.Webkit.WebView view, string url, Bitmap favicon)
            {
                var decodedUrl = WebUtility.UrlDecode(url);
                if (decodedUrl.ToLower().StartsWith(ReservedConfigurations.LoginCallbackUrl.ToLower()))
                {
                    // Loading stops so the web view never fetches the callback URL, and the raw,
                    // undecoded URL goes to the activity. The returned task is not awaited;
                    // OnAuthServiceLoginCompleted catches its own errors.
                    view.StopLoading();
                    loginActivity.Busy = false;
                    loginActivity.OnAuthServiceLoginCompleted(url);
                    return;
                }
                else if (decodedUrl.ToLower().StartsWith(ReservedConfigurations.LogoutCallbackUrl.ToLower()))
                {
                    view.StopLoading();
                    loginActivity.Busy = false;
                    // Not awaited; OnAuthServiceLogoutCompleted handles its own errors.
                    loginActivity.OnAuthServiceLogoutCompleted(url);
                    return;
                }
                else
                {
                    // Any other page shows the progress dialog until OnPageFinished clears it.
                    loginActivity.Busy = true;
                    base.OnPageStarted(view, url, favicon);
                }
            }

            public override void OnPageFinished(Android.Webkit.WebView view, string url)
            {
                loginActivity.Busy = false;
                base.OnPageFinished(view, url);
            }

            /// <summary>
            /// Maps the web view's error code to a localized message; codes not listed here give an
            /// empty message.
            /// </summary>
            private string GetLoginWebViewError(WebResourceError error)
            {
                string errorMessage = "";
                if (error.ErrorCode == ClientError.Authentication)
                    errorMessage = loginActivity.GetString(Resource.String.err_bad_auth_type_message);
                else if (error.ErrorCode == ClientError.BadUrl)
                    errorMessage = loginActivity.GetString(Resource.String.err_bad_url_message);
                else if (error.ErrorCode == ClientError.Connect)
                    errorMessage = loginActivity.GetString(Resource.String.err_connect_message);
                else if (error.ErrorCode == ClientError.FailedSslHandshake)
                    errorMessage = loginActivity.GetString(Resource.String.err_failed_ssl_handshake_message);
                else if (error.ErrorCode == ClientError.File)
                    errorMessage = loginActivity.GetString(Resource.String.err_file_message);
                else if (error.ErrorCode == ClientError.FileNotFound)
                    errorMessage = loginActivity.GetString(Resource.String.err_file_not_found_message);
                else if (error.ErrorCode == ClientError.HostLookup)
                    errorMessage = loginActivity.GetString(Resource.String.err_host_lookup_message);
                else if (error.ErrorCode == ClientError.Io)
                    errorMessage = loginActivity.GetString(Resource.String.err_io_message);
                else if (error.ErrorCode == ClientError.ProxyAuthentication)
                    errorMessage = loginActivity.GetString(Resource.String.err_proxy_authentication_message);
                else if (error.ErrorCode == ClientError.RedirectLoop)
                    errorMessage = loginActivity.GetString(Resource.String.err_redirect_loop_message);
                else if (error.ErrorCode == ClientError.Timeout)
                    errorMessage = loginActivity.GetString(Resource.String.err_timeout_message);
                else if (error.ErrorCode == ClientError.TooManyRequests)
                    errorMessage = loginActivity.GetString(Resource.String.err_too_many_requests_message);
                else if (error.ErrorCode == ClientError.Unknown)
                    errorMessage = loginActivity.GetString(Resource.String.err_unknown_message);
                else if (error.ErrorCode == ClientError.UnsafeResource)
                    errorMessage = loginActivity.GetString(Resource.String.err_unsafe_resource_message);
                else if (error.ErrorCode == ClientError.UnsupportedAuthScheme)
                    errorMessage = loginActivity.GetString(Resource.String.err_unsupported_message);
                else if (error.ErrorCode == ClientError.UnsupportedScheme)
                    errorMessage = loginActivity.GetString(Resource.String.err_unsupported_scheme_message);

                return errorMessage;
            }
        }

        #endregion
    }
}
