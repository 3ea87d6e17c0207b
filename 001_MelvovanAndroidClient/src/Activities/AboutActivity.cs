using Android.App;
using Android.Content.PM;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Support.Design.Widget;
using Android.Support.V7.Widget;
using Android.Widget;
using Melvovan.AndroidClient.Data;
using Melvovan.Models.Common;
using Melvovan.Shared;
using System;
using System.Threading.Tasks;

namespace Melvovan.AndroidClient.Activities
{
    [Activity(Theme = "@style/Theme.Melvovan", ScreenOrientation = ScreenOrientation.Portrait)]
    public class AboutActivity : BaseActivity
    {
        Android.Support.V7.Widget.Toolbar uiAboutToolbar;
        TextView uiAppVersion, uiClientName, uiCopyright;
        ImageView uiCopyrightLogo;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.About);
        }

        protected override void OnPostCreate(Bundle savedInstanceState)
        {
            base.OnPostCreate(savedInstanceState);
            PrepareLayout();
            DisplayInfo();
        }
        private void PrepareLayout()
        {
            uiAboutToolbar = FindViewById<Android.Support.V7.Widget.Toolbar>(Resource.Id.uiAboutToolbar);
            uiAppVersion = FindViewById<TextView>(Resource.Id.uiAppVersion);
            uiClientName = FindViewById<TextView>(Resource.Id.uiClientName);
            uiCopyright = FindViewById<TextView>(Resource.Id.uiCopyright);
            uiCopyrightLogo = FindViewById<ImageView>(Resource.Id.uiCopyrightLogo);
        }
        private void DisplayInfo()
        {
            ClientAPIInfo clientInfo = CachedDataObjects.ClientAPIInfo;
            // The appVersionInfo resource is a format string, and the version from
            // MelvovanApp.GetAppVersion fills its placeholder.
            uiAppVersion.Text = string.Format(GetString(Resource.String.appVersionInfo), MelvovanApp.GetAppVersion());
            // The Arabic or English client name is chosen by the app-wide locale flag.
            uiClientName.Text =  MelvovanApp.IsArabicLocale ? clientInfo.ClientNameAR : clientInfo.ClientNameEN;

            // The logo is cleared first because in the override branch the image arrives later,
            // and the old drawable would show until then.
            uiCopyrightLogo.SetImageDrawable(null);
            if (ReservedConfigurations.OverrideCopyright)
            {
                uiCopyright.Text = "";
                uiCopyright.Visibility = Android.Views.ViewStates.Gone;
                // The logo endpoint is always requested for English, whatever the current locale.
                var clientLogoUrl = MelvovanApp.ClientAPIService.GetClientLogoEndpoint(Language.English).Url;
                // This load is not awaited, so DisplayInfo returns at once and the logo appears
                // only when LoadImageFromUrl completes.
                Task.Run(async () =>
                {
                    await Helpers.Graphics.LoadImageFromUrl(clientLogoUrl, uiCopyrightLogo);
                });
            }
            else
            { 
                // The year comes from the device clock each time the screen is shown.
                uiCopyright.Text = string.Format(GetString(Resource.String.copyright), DateTime.Now.Year.ToString());
                uiCopyright.Visibility = Android.Views.ViewStates.Visible;
                uiCopyrightLogo.SetImageDrawable(GetDrawable(Resource.Drawable.android_cs_logo));
            }
        }
        public override bool OnOptionsItemSelected(Android.Views.IMenuItem item)
        {
            // Android.Resource.Id.Home is the toolbar's up button; finishing returns to the
            // previous activity, and returning true marks the item as handled.
            if (item.ItemId == Android.Resource.Id.Home)
            {
                Finish();
                return true;
            }

            return base.OnOptionsItemSelected(item);
        }
    }
}
