/*
 * Lets the user change the app language, the stored service URL and whether fingerprint sign-in is
 * used, writing each choice to CachedDataObjects as soon as it is made. The layout is set in
 * OnCreate, then OnPostCreate looks up the views, sets up the toolbar and fills the controls from
 * cached values before attaching their change handlers. Leaving by the toolbar home button or the
 * back key returns Result.Ok to the caller. Confirming the service URL dialog also returns
 * Result.Ok, with an intent whose REQUEST_CHANGE_SERVICE_URL extra is true.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Provider;
using Android.Views;
using Android.Widget;
using Melvovan.Droid.Data;
using Melvovan.Droid.Helpers;
using System;
using System.Threading.Tasks;
using Android.Graphics;
using Android.Content;

namespace Melvovan.Droid.Activities
{
    /// <summary>
    /// The screen is locked to portrait, so a rotation does not rebuild the activity; only a
    /// language change calls Recreate.
    /// </summary>
    [Activity(Theme = "@style/Theme.Melvovan", ScreenOrientation = ScreenOrientation.Portrait)]
    public class SettingsActivity : BaseActivity
    {
        /// <summary>
        /// These view references are null until PrepareLayout runs from OnPostCreate, so no handler
        /// can run before they are set.
        /// </summary>
        private AppBarLayout uiSettingsAppBar;
        private Android.Support.V7.Widget.Toolbar uiSettingsToolbar;
        private Android.Support.V7.Widget.CardView uiGeneralSettingsCardLayout;
        private Spinner uiLanguageSpinner;
        private TextView uiServiceUrlValue;
        private ImageButton uiServiceUrlChange;
        private Switch uiFingerprintSwitch;
        private TextView uiFingerprintError;

        // Lifecycle callbacks.
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.AC_Settings);
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);

            // The views exist only after SetContentView in OnCreate, so the lookups must come
            // before InitializeSettings reads the controls.
            PrepareLayout();

            InitializeSettings();
        }

        private void PrepareLayout()
        {
            uiSettingsAppBar = FindViewById<AppBarLayout>(Resource.Id.ui_settings_app_bar);
            uiSettingsToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.ui_settings_toolbar);
            uiGeneralSettingsCardLayout = FindViewById<CardView>(Resource.Id.ui_general_settings_card_layout);
            uiLanguageSpinner = FindViewById<Spinner>(Resource.Id.ui_language_spinner);
            uiServiceUrlValue = FindViewById<TextView>(Resource.Id.ui_service_url_value);
            uiServiceUrlChange = FindViewById<ImageButton>(Resource.Id.ui_service_url_change);
            uiFingerprintSwitch = FindViewById<Switch>(Resource.Id.ui_fingerprint_switch);
            uiFingerprintError = FindViewById<TextView>(Resource.Id.ui_fingerprint_error);

            SetToolbar();
        }

        private void SetToolbar()
        {
            Utils.SetupToolbar(uiSettingsToolbar, GetDrawable(Resource.Drawable.Back_Arrow), this);
        }

        /// <summary>
        /// Notifies the main activity and closes settings.
        /// </summary>
        private void CloseSettings()
        {
            // Notify main activity that settings were modified.
            SetResult(Result.Ok);

            // OnBackPressed calls this method without calling the base method, so every exit by
            // back or home goes through here and reports Result.Ok.
            Finish();
        }

        /// <summary>
        /// Set language, service url and fingerprint.
        /// </summary>
        private async Task InitializeSettings()
        {
            try
            {
                // Show list of languages.
                uiLanguageSpinner.Adapter = new ArrayAdapter<string>(this, Resource.Layout.DI_Simple_Spinner, new string[] { "العربية", "English" });
                // Index 0 is Arabic and index 1 is English, the same order the handler maps back
                // to "ar" and "en", so the array and both mappings must change together.
                uiLanguageSpinner.SetSelection(MelvovanApp.IsArabicLocale ? 0 : 1);
                // The selection is set before the handler is attached. If the spinner later
                // reports the current position, the handler finds the language unchanged and does
                // nothing.
                uiLanguageSpinner.ItemSelected += UiLanguageSpinner_ItemSelected;

                // Set service url.
                uiServiceUrlValue.Text = CachedDataObjects.ServiceUrl;
                uiServiceUrlChange.Visibility = string.IsNullOrWhiteSpace("https://portal.example/Service_V_1_1_4") ? ViewStates.Visible : ViewStates.Gone;
                uiServiceUrlChange.Click += UiServiceUrlChange_Click;

                // Set fingerprint.        
                var fingerprintHandler = new FingerprintHandler(this);
                // The saved value is applied before CheckedChange is attached, so loading the
                // screen does not write the setting back.
                uiFingerprintSwitch.Checked = CachedDataObjects.UseFingerprint;
                // The switch can be changed only when the device reports the ReadyToUse status; in
                // every other status it still shows the saved value but is locked.
                uiFingerprintSwitch.Enabled = fingerprintHandler.GetFingerprintSupportStatus() == FingerprintSupportStatus.ReadyToUse;
                uiFingerprintSwitch.CheckedChange += UiFingerprintSwitch_CheckedChange;
                // The error text shows exactly when the switch is disabled, so the user sees why
                // it cannot be changed.
                uiFingerprintError.Visibility = uiFingerprintSwitch.Enabled ? ViewStates.Gone : ViewStates.Visible;
            }
            catch (Exception ex)
            {
                // Any failure while filling the controls goes to the app-wide handler with this
                // activity as its context, and the handlers not yet attached stay unattached.
                MelvovanApp.HandleException(ex, this);
            }
        }

        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            switch (item.ItemId)
            {
                case Android.Resource.Id.Home:
                    CloseSettings();
                    return true;
            }
            return base.OnOptionsItemSelected(item);
        }

        public override void OnBackPressed()
        {
            CloseSettings();
        }

        /// <summary>
        /// Saves the selected language and recreate activity.
        /// </summary>
        private void UiLanguageSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // The position maps directly to a key: 0 gives "ar", and any other position gives
            // "en".
            var newLanguageKey = e.Position == 0 ? "ar" : "en";

            // Choosing the language that is already saved skips the recreate and the push
            // registration.
            if (newLanguageKey != CachedDataObjects.Language)
            {
                CachedDataObjects.Language = newLanguageKey;

                // Recreate rebuilds this activity, after which ManageLocalization and the push
                // notification registration still run in this handler.
                Recreate();

                ManageLocalization();

                // Update push notifications registration.
                MelvovanApp.NotificationsSystem.RegisterForPushNotifications();
            }
        }

        /// <summary>
        /// Shows ServiceUrlForm dialog and set result to MainActivity to execute a logout.
        /// </summary>        
        private void UiServiceUrlChange_Click(object sender, EventArgs e)
        {
            AlertDialog.Builder builder = new AlertDialog.Builder(this);
            builder.SetCustomTitle(Utils.CreateDialogTitle(this, GetString(Resource.String.Change_Service_Base_URL), Resource.Drawable.adoption));

            var messageLayout = (LinearLayout)ClientTheme.InflateThemedContent(this, Resource.Layout.DC_AlertDialog_Text, null, false);
            var messageView = messageLayout.FindViewById<TextView>(Resource.Id.ui_alert_message);
            messageView.Text = GetString(Resource.String.Redirect_To_Login);
            builder.SetView(messageLayout);

            builder.SetPositiveButton(GetString(Resource.String.OK), (okSender, okArgs) =>
            {
                var result = new Intent();
                // The caller reads this flag to tell a service URL change apart from a plain
                // close, which returns Result.Ok with no intent.
                result.PutExtra("REQUEST_CHANGE_SERVICE_URL", true);

                SetResult(Result.Ok, result);

                Finish();
            });

            builder.SetNegativeButton(GetString(Resource.String.Cancel), (cancelSender, cancelArgs) =>
            {
                // Cancel does nothing, so the user stays on the settings screen with no result
                // set.
                return;
            });

            ClientTheme.RegisterDialog(builder, false).Show();
        }

        /// <summary>
        /// Sets use fingerprint.
        /// </summary>       
        private void UiFingerprintSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // The new state is read from the switch itself and stored at once, with no
            // confirmation step.
            CachedDataObjects.UseFingerprint = uiFingerprintSwitch.Checked;
        }
    }
}
