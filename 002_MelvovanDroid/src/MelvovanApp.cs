/*
 * Android application object that sets up process-wide state and offers static helpers that
 * activities share. OnCreate hooks uncaught managed exceptions, configures the chat bot, then
 * calls InitializeApplication, which loads fonts, colors, drawables, the HTTP token and the nonce
 * link from cached data; a static flag lets later entry points call it cheaply or force it to run
 * again. HandleException sends an exception to an HTTP or cancellation handler, which picks the
 * text and calls ShowMessage to show a dialog, snackbar or toast. DoLogout clears shortcuts, image
 * caches, push registration and login data before reopening the login screen, and an HTTP 401
 * outside the login screen triggers it.
 */
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using Android.Provider;
using Android.Graphics.Drawables;

using FFImageLoading;
using FFImageLoading.Cache;
using FFImageLoading.Config;
using FFImageLoading.Transformations;
using FFImageLoading.Views;

using Melvovan.Droid.Data;
using Melvovan.Droid.PushNotifications;
using Melvovan.Droid.Helpers;
using Melvovan.Droid.Activities;

using Melvovan.Shared.Services;
using Melvovan.Shared.ServicesModels;

using System;
using System.Text;
using System.Threading.Tasks;

using Firebase;
using Firebase.Messaging;
using Firebase.Iid;
using Android.Support.V4.App;
using Android.OS;
using Calligraphy;
using Melvovan.Shared;


namespace Melvovan.Droid
{
    [Application]
    public class MelvovanApp : Application
    {
        public const string PLATFORM_ANDROID = "AOID";


        /// <summary>
        /// Xamarin.Android needs this JNI constructor so the runtime can create the managed wrapper
        /// for the Java application object.
        /// </summary>
        public MelvovanApp(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
		{ 
		}

        #region Properties
        /// <summary>
        /// Reads the default locale on each access, so a locale change shows up at once; the
        /// language is lowercased first, so "AR" also matches.
        /// </summary>
        public static bool IsArabicLocale => Java.Util.Locale.Default.Language.ToLower() == "ar";
        /// <summary>
        /// Starts true for each new process; nothing in this file sets it to false.
        /// </summary>
        public static bool AppWasKilled { get => appWasKilled; set => appWasKilled = value; }
        /// <summary>
        /// Built from Application.Context on the first read and reused after that.
        /// </summary>
        public static NotificationsSystem NotificationsSystem => notificationsSystem = notificationsSystem ?? new NotificationsSystem(Application.Context);
        #endregion
        #region Attributes
        /// <summary>
        /// Set at the end of InitializeApplication even when a forced run did the work, so only the
        /// first unforced call does anything.
        /// </summary>
        static bool isAppInitialized = false;
        static NotificationsSystem notificationsSystem = null;
        static bool appWasKilled = true;
        #endregion


        #region Helpers
        public override void OnCreate()
        {
            base.OnCreate();

            // Routes uncaught managed exceptions to the handler below, which shows a toast instead
            // of letting the process end.
            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;
            base.OnCreate();

            // Configure and init default bot
            ChatBot.InitBot(this);

            // Make sure to always inite the first time only, afterwards, initialize from different app entry points (i.e. services, notifications, ...)
            InitializeApplication();
        }

        /// <summary>
        /// The first unforced call, normally from OnCreate, does the setup; later unforced calls
        /// return at once, and force true runs the setup again, for example after cached client
        /// data has changed.
        /// </summary>
        public static void InitializeApplication(bool force = false)
        {
            if (force == true ||  isAppInitialized == false)
            {
                // Sets the default font from a string resource and names the attribute that views
                // use to pick another font.
                CalligraphyConfig.InitDefault(new CalligraphyConfig.Builder()
                    .SetDefaultFontPath(Application.Context.GetString(Resource.Font.DefaultRegularFontName))
                    .SetFontAttrId(Resource.Attribute.fontPath)
                    .Build());
                Graphics.InitializeApplicationFonts(Application.Context);
                // Colors come from the cached client API info, which may be null before any data
                // has been cached.
                Graphics.InitalizeApplicationColors(Application.Context, CachedDataObjects.ClientAPIInfo);
                Graphics.InitializeApplicationDrawables(Application.Context);

                // The null-conditional leaves the token null when no login is cached, so requests
                // go out without one.
                CoreHttpService.Token = CachedDataObjects.LoginInfo?.Token;
                // Looks up the link keyed "nonce" in the cached API links; a missing ClientAPIInfo
                // passes null to the lookup.
                CoreHttpService.NonceUrl = Melvovan.Shared.Common.GetLinkUrl(CachedDataObjects.ClientAPIInfo?.apiLinks, "nonce");
                Graphics.InitializeImageLoadingComponent();
            }

            isAppInitialized = true;
        }

        #endregion
        #region Common App Actions
        /// <summary>
        /// Flags 0 asks the package manager for basic package info, which is enough for
        /// VersionName.
        /// </summary>
        public static string GetAppVersion()
        {
            return Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).VersionName;
        }

        /// <summary>
        /// Null returns before any UI is shown. HTTP and cancellation exceptions go to their own
        /// handlers with the caller's arguments. Any other exception shows a generic error whose
        /// details are the exception text.
        /// </summary>
        public static void HandleException(Object exception, Context context, AlertDisplayMode mode = AlertDisplayMode.Dialog, string errorMessage = null, bool enforceLog = false, Action callBack = null)
        {
            string unknownErrorText = context.Resources.GetString(Resource.String.strAPIUnknownErrorMessage);

            // Nothing to handle
            if (exception == null)
            {
                return;
            }


            if (exception is HttpCustomException)
            {
                HandleHttpCustomException(exception as HttpCustomException, context, mode, errorMessage, enforceLog, callBack);
            }
            else if (exception is TaskCanceledException)
            {
                HandleTaskCanceledException(exception as TaskCanceledException, context, mode, errorMessage, enforceLog, callBack);
            }
            else
            {
                // The caller's errorMessage is replaced here, so the details always show the
                // exception type, message and stack trace.
                errorMessage = exception.ToString();

                if (string.IsNullOrWhiteSpace(errorMessage))
                {
                    errorMessage = unknownErrorText;
                }

                // The generic message is the main text and the exception text goes into the
                // collapsible details, or after a line break in a toast.
                MelvovanApp.ShowMessage(context, mode, context.Resources.GetString(Resource.String.strAlertErrorTitle), 
                                        context.Resources.GetString(Resource.String.strAlertErrorMessage), -1, errorMessage, callBack);
            }
        }
        /// <summary>
        /// A 401 outside the login screen starts a logout and turns the alert into a toast. A 401
        /// on the login screen reports invalid credentials. Any other status shows its reason
        /// phrase, or the unknown-error text when the phrase is blank; for example, a 500 with
        /// "Internal Server Error" shows that phrase as the details.
        /// </summary>
        private static void HandleHttpCustomException(HttpCustomException httpEx, Context context, AlertDisplayMode mode, string errorMessage, bool enforceLog, Action callBack = null)
        {
            string unknownErrorText = "";

            // Token Expired. Force the user back to the login page.
            if ((int)httpEx.StatusCode == 401)
            {
                // The exact type is compared, so only LoginActivity itself counts as the login
                // screen.
                if (context is Activity && context.GetType().Equals(typeof(LoginActivity)) == false)
                {
                    mode = AlertDisplayMode.Toast;
                    // Not awaited: the toast below appears while the logout runs.
                    MelvovanApp.DoLogout(context, false);
                }
                else
                {
                    unknownErrorText = context.Resources.GetString(Resource.String.strAPIInvalidCredentialsMessage);
                }
            }
            else
            {
                unknownErrorText = (string.IsNullOrWhiteSpace(httpEx.ReasonPhrase) == false ? httpEx.ReasonPhrase : context.Resources.GetString(Resource.String.strAPIUnknownErrorMessage));
                enforceLog = true;
            }



            // A message passed by the caller wins over the text chosen above; on the logout path
            // the fallback is an empty string.
            if (string.IsNullOrWhiteSpace(errorMessage))
            {
                errorMessage = unknownErrorText;
            }

            MelvovanApp.ShowMessage(context, mode, context.Resources.GetString(Resource.String.strAlertErrorTitle), context.Resources.GetString(Resource.String.strAlertErrorMessage), -1, errorMessage, callBack);
        }
        /// <summary>
        /// If the token reports that cancellation was requested, it is treated as a user cancel and
        /// nothing is shown. Otherwise, as when an HTTP client times out, a timeout message
        /// replaces any caller text.
        /// </summary>
        private static void HandleTaskCanceledException(TaskCanceledException taskCanceledEx, Context context, AlertDisplayMode mode, string errorMessage, bool enforceLog, Action callBack = null)
        {
            bool isTimedOut = taskCanceledEx.CancellationToken != null && taskCanceledEx.CancellationToken.IsCancellationRequested == false;
            bool isCancelledByUser = taskCanceledEx.CancellationToken != null && taskCanceledEx.CancellationToken.IsCancellationRequested == true;

            if (isCancelledByUser == false)
            {
                errorMessage = context.Resources.GetString(Resource.String.strAPITimeoutOrCancelledMessage);

                // An empty additional message means the dialog shows no details toggle.
                MelvovanApp.ShowMessage(context, mode, context.Resources.GetString(Resource.String.strAlertErrorTitle), errorMessage, -1, "", callBack);
            }
        }

        /// <summary>
        /// -1 stands for "no icon given" and becomes the info drawable. Dialog mode builds a
        /// themed, non-cancelable alert with optional collapsible details. SnackBar needs an
        /// Activity. Any other mode falls back to a long toast.
        /// </summary>
        public static void ShowMessage(Context context, AlertDisplayMode mode, string title, string message, int iconDrawableResId = -1, string additionalMessage = "", Action callBack = null)
        {
            if (iconDrawableResId == -1)
            {
                iconDrawableResId = Resource.Drawable.info;
            }

            switch (mode)
            {
                case AlertDisplayMode.Dialog:
                    AlertDialog.Builder dlgAlert = new AlertDialog.Builder(context);
                    View dialogTitleView = Utils.CreateDialogTitle(context, title, iconDrawableResId);
                    // Inflated with a null parent because the builder attaches the view to the
                    // dialog.
                    LinearLayout dialogContentView = (LinearLayout)ClientTheme.InflateThemedContent(context, Resource.Layout.uiAlertDialogLayout, null);

                    TextView uiGenericDialogMessage = dialogContentView.FindViewById<TextView>(Resource.Id.uiGenericDialogMessage);
                    TextView uiGenericDialogAdditionalMessageToggle = dialogContentView.FindViewById<TextView>(Resource.Id.uiGenericDialogAdditionalMessageToggle);
                    View uiGenericDialogAdditionalMessageLine = dialogContentView.FindViewById<View>(Resource.Id.uiGenericDialogAdditionalMessageLine);
                    TextView uiGenericDialogAdditionalMessage = dialogContentView.FindViewById<TextView>(Resource.Id.uiGenericDialogAdditionalMessage);


                    // Set defaults
                    uiGenericDialogMessage.Text = message;

                    // Set click handler for additional message toggle
                    if (!string.IsNullOrWhiteSpace(additionalMessage))
                    {
                        // The details text is filled in but starts hidden; only the toggle is
                        // visible until it is tapped.
                        uiGenericDialogAdditionalMessageToggle.Visibility = ViewStates.Visible;
                        uiGenericDialogAdditionalMessage.Text = additionalMessage;
                        uiGenericDialogAdditionalMessage.Visibility = ViewStates.Gone;
                        uiGenericDialogAdditionalMessageLine.Visibility = ViewStates.Gone;

                        // Each tap flips the details and their divider together and swaps the
                        // label between "hide" and "show".
                        uiGenericDialogAdditionalMessageToggle.Click += (s, e) => {
                            uiGenericDialogAdditionalMessage.Visibility = (uiGenericDialogAdditionalMessage.Visibility == ViewStates.Visible ? ViewStates.Gone : ViewStates.Visible);
                            uiGenericDialogAdditionalMessageLine.Visibility = uiGenericDialogAdditionalMessage.Visibility;
                            uiGenericDialogAdditionalMessageToggle.Text = (uiGenericDialogAdditionalMessage.Visibility == ViewStates.Visible ? context.Resources.GetString(Resource.String.strAlertDetailsHide) : context.Resources.GetString(Resource.String.strAlertDetailsShow));
                        };
                    }


                    // Wiring and displaying the dialog
                    dlgAlert.SetCustomTitle(dialogTitleView);
                    dlgAlert.SetView(dialogContentView);

                    // The callback runs only from this button. Because the dialog cannot be
                    // cancelled, pressing it is the only way to close the dialog.
                    dlgAlert.SetPositiveButton(context.GetString(Resource.String.strAlertButtonText), (object o, DialogClickEventArgs e) => {
                                                    callBack?.Invoke();
                                                   });

                    dlgAlert.SetCancelable(false);
                    // Registered with the client theme before it is shown so the dialog gets the
                    // themed look.
                    ClientTheme.RegisterDialog(dlgAlert).Show();
                    break;

                case AlertDisplayMode.SnackBar:
                    // Without an Activity nothing appears. This path also drops the additional
                    // message and never calls the callback.
                    if (context != null && context is Activity)
                    {
                        View view = (context as Activity).FindViewById(Android.Resource.Id.Content);
                        if(view != null)
                        {
                            // The activity's content root is used as the anchor view for the
                            // snackbar.
                            Android.Support.Design.Widget.Snackbar.Make(view, message, Android.Support.Design.Widget.Snackbar.LengthShort).Show();
                        }
                    }
                    break;

                default: //Toast
                    // The details are added after a CRLF. The toast path never calls the callback.
                    Toast.MakeText(context, message + (!string.IsNullOrWhiteSpace(additionalMessage) ? "\r\n" + additionalMessage : ""), ToastLength.Long).Show();
                    break;
            }
        }

        /// <summary>
        /// Touching outside never dismisses the dialog, while the back key does so only when the
        /// cancel flag is true. The caller owns the returned dialog and must call Dismiss.
        /// </summary>
        public static Android.App.ProgressDialog ShowProgressDialog(Context context, string message, bool calncelable)
        {
            Android.App.ProgressDialog progressDialog = new Android.App.ProgressDialog(context);

            progressDialog.SetMessage(message);
            progressDialog.SetCancelable(calncelable);
            progressDialog.SetCanceledOnTouchOutside(false);
            ClientTheme.RegisterDialog(progressDialog, true);
            progressDialog.Show();

            return progressDialog;
        }

        /// <summary>
        /// Replaces all dynamic shortcuts with one that opens the self-services list. Its icon is
        /// tinted with the primary color and drawn into a 100x100 bitmap.
        /// </summary>
        public static void CreateAppShorcuts()
        {
            Android.Content.PM.ShortcutManager shortcutManager = (Android.Content.PM.ShortcutManager)Application.Context.GetSystemService(Android.Content.Context.ShortcutService);
            shortcutManager.RemoveAllDynamicShortcuts();

            Bitmap shortcutIcon = Graphics.ConvertDrawableToBitmap(Graphics.SetDrawableTint(Application.Context.GetDrawable(Resource.Drawable.maintenance_tickets), TintOption.PrimaryColor), new Android.Util.Size(100, 100));

            ShortcutInfo welcomeShortcut = new ShortcutInfo.Builder(Application.Context, "shortcutSelfServicesList")
                                                            .SetShortLabel(Application.Context.GetString(Resource.String.strAppShortcutSelfServicesListShortLabel))
                                                            .SetLongLabel(Application.Context.GetString(Resource.String.strAppShortcutSelfServicesListLongLabel))
                                                            .SetIcon(Android.Graphics.Drawables.Icon.CreateWithBitmap(shortcutIcon))
                                                            .SetIntent(new Intent(Application.Context, typeof(SelfServicesListActivity)).SetAction("SelfServicesList"))
                                                            .Build();

            shortcutManager.SetDynamicShortcuts(new[] { welcomeShortcut });
        }
        /// <summary>
        /// The null-conditional makes this a no-op when the shortcut service is unavailable.
        /// </summary>
        public static void DeleteAppShortcuts()
        {
            Android.Content.PM.ShortcutManager shortcutManager = (Android.Content.PM.ShortcutManager)Application.Context.GetSystemService(Android.Content.Context.ShortcutService);

            shortcutManager?.RemoveAllDynamicShortcuts();
        }

        /// <summary>
        /// The steps run in order: shortcuts, cached images, push unregistration, cached login and
        /// bot session, then the login screen. If a step throws, the later steps are skipped, so
        /// login data may survive a failure before it is cleared.
        /// </summary>
        public static async Task DoLogout(Context context, bool requestChangeServiceUrl)
        {
            // Not cancelable, so the user cannot leave the screen in the middle of a logout.
            Android.App.ProgressDialog progress = ShowProgressDialog(context, context.GetString(Resource.String.strAppLogoutProcessText), false);

            try
            {
                MelvovanApp.DeleteAppShortcuts();
                await Graphics.ClearCachedImagesAsync(CacheType.All);
                await MelvovanApp.NotificationsSystem.UnRegisterFromPushNotifications();

                CachedDataObjects.LoginInfo = null;
                ChatBot.LogUserOut();

                Intent intent = new Intent(context, typeof(LoginActivity));
                // ClearTask with NewTask starts the login screen in a fresh task and drops the
                // back stack, so Back cannot return to signed-in screens.
                intent.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                // These extras tell the login screen whether to ask for a new service URL and that
                // the user logged out.
                intent.PutExtra("REQUEST_CHANGE_SERVICE_URL", requestChangeServiceUrl);
                intent.PutExtra("USER_LOGOUT", true);

                context.StartActivity(intent);
                progress.Dismiss();

                if (context is Activity)
                {
                    (context as Activity).Finish();
                }
            }
            catch (System.Exception ex)
            {
                // The progress dialog is dismissed on both paths before any error dialog is shown.
                progress.Dismiss();
                MelvovanApp.HandleException((object)ex, context, AlertDisplayMode.Dialog);
            }
        }

        /// <summary>
        /// Uses the application context because no activity is at hand when the runtime raises this
        /// event.
        /// </summary>
        private void AndroidEnvironment_UnhandledExceptionRaiser(object sender, RaiseThrowableEventArgs e)
        {
            // The full exception text is appended to the toast, which needs no activity window.
            MelvovanApp.HandleException((object)e.Exception, Application.Context, AlertDisplayMode.Toast, e.Exception.ToString(), true);
            // Marking it handled stops the runtime from ending the process; the error is shown as
            // a toast instead.
            e.Handled = true;
        }
        #endregion
    }
}
