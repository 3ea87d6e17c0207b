/*
 * Lets the user choose the app language and toggle fingerprint use, writing both straight into
 * CachedDataObjects. PrepareLayout finds the views before InitializeSettings fills and wires them,
 * and leaving by back or up reports Result.Ok.
 */
namespace Melvovan.AndroidClient.Activities
{
	using System;

	using Android.App;
	using Android.Content.PM;
	using Android.OS;
	using Android.Support.Design.Widget;
	using Android.Support.V7.Widget;
	using Android.Views;
	using Android.Widget;

	using Melvovan.Shared;

	using Melvovan.AndroidClient.Data;
	using Melvovan.AndroidClient.Helpers;

	using Toolbar = Android.Support.V7.Widget.Toolbar;

	[Activity(Theme = "@style/Theme.Melvovan", ScreenOrientation = ScreenOrientation.Portrait)]
	public class SettingsActivity : BaseActivity
	{
		private AppBarLayout uiSettingsAppBar = null;
		private Toolbar uiSettingsToolbar = null;
		private CardView uiGeneralSettingsCardLayout = null;
		private Spinner uiLanguageSpinner = null;
		private Switch uiFingerprintSwitch = null;
		private TextView uiFingerprintError = null;

		protected override void OnCreate(Bundle savedInstanceState)
		{
			base.OnCreate(savedInstanceState);

			SetContentView(Resource.Layout.Settings);
		}

		protected override void OnPostCreate(Bundle savedInstanceState)
		{
			base.OnPostCreate(savedInstanceState);

			PrepareLayout();
			InitializeSettings();
		}

		private void PrepareLayout()
		{
			uiSettingsAppBar = FindViewById<AppBarLayout>(Resource.Id.uiSettingsAppBar);
			uiSettingsToolbar = FindViewById<Toolbar>(Resource.Id.uiSettingsToolbar);
			uiGeneralSettingsCardLayout = FindViewById<CardView>(Resource.Id.uiGeneralSettingsCardLayout);
			uiLanguageSpinner = FindViewById<Spinner>(Resource.Id.uiLanguageSpinner);
			uiFingerprintSwitch = FindViewById<Switch>(Resource.Id.uiFingerprintSwitch);
			uiFingerprintError = FindViewById<TextView>(Resource.Id.uiFingerprintError);
		}

		private void CloseSettings()
		{
			// Ok is reported whether or not any setting changed.
			SetResult(Result.Ok);

			Finish();
		}

		private void InitializeSettings()
		{
			try
			{
				// Position 0 is Arabic and 1 is English; both the initial selection and the
				// handler depend on this order.
				uiLanguageSpinner.Adapter = new ArrayAdapter<string>(this, Resource.Layout.SimpleSpinnerViewForRTL, new string[] { GetString(Resource.String.text_language_ar), GetString(Resource.String.text_language_en) });
				uiLanguageSpinner.SetSelection(MelvovanApp.IsArabicLocale ? 0 : 1);
				// The handler compares the choice with the cached language, so a selection that
				// equals it, such as the initial one, does nothing.
				uiLanguageSpinner.ItemSelected += UiLanguageSpinner_ItemSelected;

				FingerprintHandler fingerprintHandler = new FingerprintHandler(this);

				uiFingerprintSwitch.Checked = CachedDataObjects.UseFingerprint;
				// The switch keeps the saved value but can be changed only when fingerprint
				// support is ReadyToUse; the error text is shown exactly when it is disabled.
				uiFingerprintSwitch.Enabled = fingerprintHandler.GetFingerprintSupportStatus() == FingerprintSupportStatus.ReadyToUse;
				uiFingerprintSwitch.CheckedChange += UiFingerprintSwitch_CheckedChange;

				uiFingerprintError.Visibility = uiFingerprintSwitch.Enabled ? ViewStates.Gone : ViewStates.Visible;
			}
			catch (Exception ex)
			{
				MelvovanApp.HandleException(ex, this);
			}
		}

		#region EVENT HANDLERS: ACTION BAR

		public override bool OnOptionsItemSelected(IMenuItem item)
		{
			if (item.ItemId == Android.Resource.Id.Home)
			{
				CloseSettings();

				return true;
			}
			else
			{
				return base.OnOptionsItemSelected(item);
			}
		}

		#region EVENT HANDLERS - BACK NAVIGATION

		public override void OnBackPressed()
		{
			CloseSettings();
		}

		#endregion
		#endregion

		private void UiLanguageSpinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			Language language = e.Position == 0 ? Language.Arabic : Language.English;

			if (language != CachedDataObjects.Language)
			{
				CachedDataObjects.Language = language;

				// Recreate rebuilds this activity after the new language is stored, and push
				// notifications are then registered again.
				Recreate();

				MelvovanApp.NotificationsSystem.RegisterForPushNotifications();
			}
		}

		private void UiFingerprintSwitch_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
		{
			// Each toggle is saved at once, with no confirmation step.
			CachedDataObjects.UseFingerprint = uiFingerprintSwitch.Checked;
		}
	}
}
