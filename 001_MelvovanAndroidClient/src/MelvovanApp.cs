/*
 * Application class that sets up process-wide state and offers static helpers used across
 * activities. OnCreate hooks the unhandled-exception handler and runs InitializeApplication, which
 * configures Calligraphy fonts, theme colors from cached client info, drawables and image loading.
 * It then builds the API facades from the cached HTTP settings into static properties.
 * HandleException routes errors by type to ShowMessage, which shows a dialog, snackbar or toast. A
 * 401 outside the login screen triggers DoLogout, which clears cached images, unregisters push
 * notifications and restarts at LoginActivity; locale helpers, lazy notifications, progress
 * dialogs and launcher shortcuts complete the set.
 */
using System;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Util;
using Android.Widget;
using Melvovan.AndroidClient.Activities;
using Melvovan.AndroidClient.Helpers;
using Melvovan.AndroidClient.PushNotifications;
using Melvovan.Shared;
using Calligraphy;
using Melvovan.WebAPI.Facade;
using Melvovan.AndroidClient.Data;
using Android.Views;
using Android.Text.Method;

namespace Melvovan.AndroidClient
{
    /// <summary>
    /// Debuggable = false is written into the generated manifest entry for this application.
    /// </summary>
    [Application(Debuggable = false)]
    public class MelvovanApp : Application
    {
        /// <summary>
        /// This constructor form lets the Android runtime create the managed application object
        /// from its Java peer.
        /// </summary>
        public MelvovanApp(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }
               
        /// <summary>
        /// Process-wide flag; InitializeApplication sets it even on forced runs, and only a new
        /// process starts it at false again.
        /// </summary>
        private static bool isAppInitialized = false;

        public static bool IsArabicLocale
        {
            // Only the language part of the default locale counts, so ar-EG and ar-SA both match.
            get { return (Java.Util.Locale.Default.Language.ToLower() == "ar"); }
        }

        public static Language CurrentLanguage
        {
            // Every language other than Arabic maps to English.
            get { return (Java.Util.Locale.Default.Language.ToLower() == "ar") ? Language.Arabic : Language.English; }
        }

        public static bool AppWasKilled { get; set; } = false;

        private static Melvovan.AndroidClient.PushNotifications.NotificationsSystem notificationsSystem;
        public static Melvovan.AndroidClient.PushNotifications.NotificationsSystem NotificationsSystem
        {
            // Created on first access with the application context and reused after that.
            get
            {
                if (notificationsSystem == null)
                {
                    notificationsSystem = new NotificationsSystem(Application.Context);
                }
                return notificationsSystem;
            }
        }

        #region "App Services"
        /// <summary>
        /// Each service property is replaced whenever InitializeAppServices runs; the private
        /// setters leave assignment to this class.
        /// </summary>
        public static PingAPI ClientAPIService { get; private set; }

        public static LicenseAPI LicenseAPIService { get; private set; }

        public static HumanResources HumanResourcesService { get; private set; }

        public static DashboardManagement DashboardManagementService { get; private set; }

        public static NotificationManagement NotificationManagementService { get; private set; }

        public static SelfServiceManagement SelfServiceManagementService { get; private set; }

        public static PerformanceManagement PerformanceManagementService { get; private set; }

        public static PushNotificationsManagement PushNotificationsManagementService { get; private set; }
        #endregion

        #region "App Lifecycle"
        public override void OnCreate()
        {
            base.OnCreate();
            // The handler is attached before initialization, so exceptions from the setup steps
            // after it can reach AndroidEnvironment_UnhandledExceptionRaiser.
            AndroidEnvironment.UnhandledExceptionRaiser += AndroidEnvironment_UnhandledExceptionRaiser;
            base.OnCreate();
            InitializeApplication();
        }

        public static void InitializeApplication(bool force = false)
        {
            // Once initialized, the work is skipped unless force is true.
            if (force || !isAppInitialized)
            {
                // Calligraphy
                var calligraphyConfig = new CalligraphyConfig.Builder()
                                            .SetDefaultFontPath(Application.Context.GetString(Melvovan.AndroidClient.Resource.String.font_janna_lt))
                                            .SetFontAttrId(Melvovan.AndroidClient.Resource.Attribute.fontPath)
                                            .Build();
                // Sets the default font path from a string resource and the custom attribute that
                // Calligraphy reads on each view.
                CalligraphyConfig.InitDefault(calligraphyConfig);

                // Assets
                Graphics.InitializeApplicationFonts();
                // Colors come from CachedDataObjects.ClientAPIInfo as cached at call time, so a
                // forced call picks up newer info.
                Graphics.InitalizeApplicationColors(CachedDataObjects.ClientAPIInfo);
                Graphics.InitializeApplicationDrawables();

                Graphics.InitializeImageLoadingComponent();

                // Init API Services
                InitializeAppServices();
            }
            isAppInitialized = true;
        }

        public static void InitializeAppServices()
        {
            // Each facade is built from CachedDataObjects.HttpServiceSettings as read now; calling
            // again builds new instances from the settings current then.
            ClientAPIService = new PingAPI(CachedDataObjects.HttpServiceSettings);
            LicenseAPIService = new Melvovan.WebAPI.Facade.LicenseAPI(CachedDataObjects.HttpServiceSettings);
            HumanResourcesService = new Melvovan.WebAPI.Facade.HumanResources(CachedDataObjects.HttpServiceSettings);
            DashboardManagementService = new DashboardManagement(CachedDataObjects.HttpServiceSettings);
            NotificationManagementService = new NotificationManagement(CachedDataObjects.HttpServiceSettings);
            SelfServiceManagementService = new SelfServiceManagement(CachedDataObjects.HttpServiceSettings);
            PerformanceManagementService = new PerformanceManagement(CachedDataObjects.HttpServiceSettings);
            PushNotificationsManagementService = new PushNotificationsManagement(CachedDataObjects.HttpServiceSettings);
        }
        #endregion

        #region "App Logic"
        public static string GetAppVersion()
        {
            // Returns the versionName of the installed package; flags 0 request no extra package
            // data.
            return Application.Context.PackageManager.GetPackageInfo(Application.Context.PackageName, 0).VersionName;
        }

        public static void HandleException(Object exception, Context context, AlertDisplayMode mode = AlertDisplayMode.Dialog
                                            , string errorMessage = null, bool enforceLog = false, Action callBack = null)
        {
            // The default message is read before the null check, so context must be non-null even
            // when exception is null.
            string defaultErrorMessage = context.Resources.GetString(Resource.String.message_general_error_message);
            if (exception == null)
                return;

            // Dispatch is by runtime type; only the last branch handles arbitrary objects.
            if (exception is MelvovanApiException)
            {
                HandleMelvovanApiException(exception as MelvovanApiException, context, mode, errorMessage, enforceLog, callBack);
            }
            else if (exception is TaskCanceledException)
            {
                HandleTaskCanceledException(exception as TaskCanceledException, context, mode, errorMessage, enforceLog, callBack);
            }
            else
            {
                // Here the caller's errorMessage is replaced by the exception's own message; a
                // non-Exception object or a blank message falls back to the default text.
                errorMessage = (exception as System.Exception)?.Message;
                if (String.IsNullOrWhiteSpace(errorMessage))
                    errorMessage = defaultErrorMessage;
               
                // The fixed tap-for-more text is the main message, and the error detail goes to
                // the collapsible additional section.
                ShowMessage(context, mode, context.Resources.GetString(Resource.String.message_general_error_title), context.Resources.GetString(Resource.String.message_general_error_tap_for_more), -1, errorMessage, callBack);
            }
        }

        private static void HandleMelvovanApiException(MelvovanApiException ex, Context context, AlertDisplayMode mode, string errorMessage, bool enforceLog, Action callBack = null)
        {
            // A 401 on a screen other than LoginActivity logs the user out and reports through a
            // toast; on the login screen or with a non-Activity context, the unauthorized text is
            // shown instead.
            if (ex.StatusCode == System.Net.HttpStatusCode.Unauthorized)
            {
                Activity activity = context as Activity;
                if (activity != null && !activity.GetType().Equals(typeof(LoginActivity)))
                {
                    mode = AlertDisplayMode.Toast;
                    // DoLogout is not awaited, so the message below is shown while logout is still
                    // running.
                    DoLogout(context, false);
                }
                else
                {
                    errorMessage = context.Resources.GetString(Resource.String.message_http_unauthorized);
                }
            }
            else
            {
                // For other statuses a caller-supplied message wins over the exception's own.
                errorMessage = !String.IsNullOrWhiteSpace(errorMessage) ? errorMessage : ex.Message;
                enforceLog = true;
            }

            ShowMessage(context, mode, context.Resources.GetString(Resource.String.message_general_error_title), context.Resources.GetString(Resource.String.message_general_error_tap_for_more), -1, errorMessage, callBack);
        }

        private static void HandleTaskCanceledException(TaskCanceledException taskCanceledEx, Context context, AlertDisplayMode mode, string errorMessage, bool enforceLog, Action callBack = null)
        {
            // A canceled task whose token was not canceled is treated as a request timeout; a
            // requested cancellation shows nothing.
            if (taskCanceledEx.CancellationToken.IsCancellationRequested == false)
            {
                errorMessage = context.Resources.GetString(Resource.String.message_general_error_request_timeout);
                // Empty additional text means the dialog shows no toggle.
                ShowMessage(context, mode, context.Resources.GetString(Resource.String.message_general_error_title), errorMessage, -1, "", callBack);
            }
        }

        /// <summary>
        /// mode selects a dialog, a snackbar, or a toast for every other value; -1 as
        /// iconDrawableResId stands for the warning icon.
        /// </summary>
        public static void ShowMessage(Context context, AlertDisplayMode mode, string title, string message, int iconDrawableResId = -1, string additionalMessage = "", Action callBack = null)
        {
            if (iconDrawableResId == -1)
                iconDrawableResId = Melvovan.AndroidClient.Resource.Drawable.warning;

            switch (mode)
            {
                case AlertDisplayMode.Dialog:
                    Android.App.AlertDialog.Builder builder = new Android.App.AlertDialog.Builder(context);
                    View uiGenericDialog_Title = Utils.CreateDialogTitle(context, title, iconDrawableResId);
                    LinearLayout uiGenereicDialog_FantasyDialogLayout = (LinearLayout)LayoutInflater.FromContext(context).Inflate(Melvovan.AndroidClient.Resource.Layout.FantasyDialog, null, false);
                    TextView uiGenericDialogMessage = uiGenereicDialog_FantasyDialogLayout.FindViewById<TextView>(Melvovan.AndroidClient.Resource.Id.uiGenericDialog_Message);
                    TextView uiGenericDialogAdditionalMessageToggle = uiGenereicDialog_FantasyDialogLayout.FindViewById<TextView>(Melvovan.AndroidClient.Resource.Id.uiGenericDialog_AdditionalMessage_Toggle);
                    View uiGenericDialogAdditionalMessageLine = uiGenereicDialog_FantasyDialogLayout.FindViewById<View>(Melvovan.AndroidClient.Resource.Id.uiGenericDialog_AdditionalMessage_Line);
                    TextView uiGenericDialogAdditionalMessage = uiGenereicDialog_FantasyDialogLayout.FindViewById<TextView>(Melvovan.AndroidClient.Resource.Id.uiGenericDialog_AdditionalMessage);
                    uiGenericDialogMessage.Text = message;
                    // The extra text starts collapsed behind a toggle; each tap flips the text and
                    // its divider together and relabels the toggle Hide or Show.
                    if (!String.IsNullOrWhiteSpace(additionalMessage))
                    {
                        uiGenericDialogAdditionalMessageToggle.Visibility = ViewStates.Visible;
                        uiGenericDialogAdditionalMessage.Text = additionalMessage;
                        uiGenericDialogAdditionalMessage.Visibility = ViewStates.Gone;
                        uiGenericDialogAdditionalMessageLine.Visibility = ViewStates.Gone;
                        uiGenericDialogAdditionalMessageToggle.Click += (s, e) =>
                        {
                            uiGenericDialogAdditionalMessage.Visibility = (uiGenericDialogAdditionalMessage.Visibility == ViewStates.Visible) ? ViewStates.Gone : ViewStates.Visible;
                            uiGenericDialogAdditionalMessageLine.Visibility = uiGenericDialogAdditionalMessage.Visibility;
                            uiGenericDialogAdditionalMessageToggle.Text = (uiGenericDialogAdditionalMessage.Visibility == ViewStates.Visible) ? context.Resources.GetString(Melvovan.AndroidClient.Resource.String.ButtonHide) : context.Resources.GetString(Melvovan.AndroidClient.Resource.String.ButtonShow);
                        };
                    }
                    builder.SetCustomTitle(uiGenericDialog_Title);
                    builder.SetView(uiGenereicDialog_FantasyDialogLayout);
                    // The callback runs only from the OK button, and SetCancelable(false) keeps
                    // back presses and outside taps from closing the dialog.
                    builder.SetPositiveButton(context.GetString(Melvovan.AndroidClient.Resource.String.ButtonOk), (o, e) => { callBack?.Invoke(); });
                    builder.SetCancelable(false);
                    builder.Create().Show();
                    break;
                case AlertDisplayMode.SnackBar:
                    // A snackbar needs an Activity whose content view exists, otherwise nothing is
                    // shown; title, additional message and callback are not used here.
                    if (context != null && context is Activity)
                    {
                        View rootView = (context as Activity).FindViewById(Android.Resource.Id.Content);
                        if (rootView != null)
                        {
                            Snackbar.Make(rootView, message, Snackbar.LengthShort).Show();
                        }
                    }
                    break;
                default:
                    // Any other mode shows a long toast with the additional message on its own
                    // line, so Timeout and Server busy appear as two lines; the callback is not
                    // run.
                    Android.Widget.Toast.MakeText(context, message + ((!String.IsNullOrWhiteSpace(additionalMessage) ? "\r\n" + additionalMessage : "")), Android.Widget.ToastLength.Long).Show();
                    break;
            }
        }

        /// <summary>
        /// The dialog is shown before returning and the caller must dismiss it; outside touches
        /// never cancel it, and back cancels it only when calncelable is true.
        /// </summary>
        public static Android.App.ProgressDialog ShowProgressDialog(Context context, string message, bool calncelable = false)
        {
            var dialog = new Android.App.ProgressDialog(context);
            dialog.SetMessage(message);
            dialog.SetCancelable(calncelable);
            dialog.SetCanceledOnTouchOutside(false);
            dialog.Show();
            return dialog;
        }

        public static void CreateAppShorcuts()
        {
            ShortcutManager shortcutManager = (ShortcutManager)Application.Context.GetSystemService(Context.ShortcutService);
            // Existing dynamic shortcuts are removed first, so the single self-services shortcut
            // becomes the whole set.
            shortcutManager.RemoveAllDynamicShortcuts();

            Drawable drawable = Helpers.Graphics.SetDrawableTint(Application.Context.GetDrawable(Melvovan.AndroidClient.Resource.Drawable.ic_self_services_list_24), Helpers.Graphics.DefaultPrimaryColor.ToArgb());
            // The primary-tinted drawable is rendered into a 100 by 100 bitmap, which is the form
            // the shortcut icon is built from.
            Bitmap drawableBitmap = Graphics.ConvertDrawableToBitmap(drawable, new Android.Util.Size(100, 100));
            ShortcutInfo shortcutMainInfo = new ShortcutInfo.Builder(Application.Context, "shortcutSelfServicesList")
                .SetShortLabel(Application.Context.GetString(Melvovan.AndroidClient.Resource.String.label_self_services_main))
                .SetLongLabel(Application.Context.GetString(Melvovan.AndroidClient.Resource.String.label_self_services_list))
                .SetIcon(Android.Graphics.Drawables.Icon.CreateWithBitmap(drawableBitmap))
                .SetIntent(new Intent(Application.Context, typeof(SelfServicesListActivity)).SetAction("SelfServicesList"))
                .Build();

            shortcutManager.SetDynamicShortcuts(new ShortcutInfo[] { shortcutMainInfo });
        }

        public static void DeleteAppShortcuts()
        {
            ShortcutManager shortcutManager = (ShortcutManager)Application.Context.GetSystemService(Context.ShortcutService);
            // The null-conditional call makes this a no-op when the shortcut service is
            // unavailable.
            shortcutManager?.RemoveAllDynamicShortcuts();
        }

        /// <summary>
        /// Clears all cached images and unregisters push notifications before opening login in a
        /// fresh task. If either step throws, the progress dialog is closed and the error is
        /// reported against the given context, and the user stays signed in on the current
        /// screen.
        /// </summary>
        public static async Task DoLogout(Context context, bool requestChangeServiceUrl)
        {
            // The user cannot cancel this progress dialog, so it stays until one of the two
            // Dismiss calls below.
            var progress = Melvovan.AndroidClient.MelvovanApp.ShowProgressDialog(context, context.GetString(Melvovan.AndroidClient.Resource.String.message_progress_loading), false);
            try
            {
                //Clear cached images
                await Graphics.ClearCachedImagesAsync(FFImageLoading.Cache.CacheType.All);

                //UnRegister Notifications
                await MelvovanApp.NotificationsSystem.UnRegisterFromPushNotifications();

                Intent intent = new Intent(context, typeof(Melvovan.AndroidClient.Activities.LoginActivity));
                // ClearTask together with NewTask removes the current back stack, so Back cannot
                // return to signed-in screens.
                intent.SetFlags(ActivityFlags.ClearTask | ActivityFlags.NewTask);
                // The extras record that this start comes from a logout and whether a new service
                // URL was requested.
                intent.PutExtra("REQUEST_CHANGE_SERVICE_URL", requestChangeServiceUrl);
                intent.PutExtra("USER_LOGOUT", true);
                context.StartActivity(intent);
                progress.Dismiss();
                // An Activity context is finished after the new task starts; other contexts have
                // nothing to finish.
                if (context is Activity)
                {
                    ((Activity)context).Finish();
                }
            }
            catch (System.Exception ex)
            {
                progress.Dismiss();
                Melvovan.AndroidClient.MelvovanApp.HandleException(ex, context);
            }
        }
        #endregion

        #region "UnHandled Exception"
        /// <summary>
        /// Every unhandled managed exception is shown as a toast with the full exception text and
        /// marked handled, so the process keeps running.
        /// </summary>
        void AndroidEnvironment_UnhandledExceptionRaiser(object sender, global::Android.Runtime.RaiseThrowableEventArgs e)
        {
            // Toast mode is the one that works with the application context, which cannot host a
            // dialog window.
            MelvovanApp.HandleException(e.Exception, Application.Context, AlertDisplayMode.Toast, e.Exception.ToString(), true);
            e.Handled = true;
        }
        #endregion
    }
}
