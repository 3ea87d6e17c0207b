/*
 * Checks whether Google Play Services can be used on the device and returns an empty string when
 * it can. Otherwise it returns Google's own message for a user-resolvable error, or the app's
 * NoGooglePlayServicesSult string for any other error.
 */
using Android.Content;
using Android.Gms.Common;

namespace Melvovan.Droid.PushNotifications
{
    public class GooglePlayServices
    {
      public static string IsPlayServicesAvailable(Context context)
        {
            int googlePlayServicesCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(context);

            if (googlePlayServicesCode != ConnectionResult.Success)
            {
                if (GoogleApiAvailability.Instance.IsUserResolvableError(googlePlayServicesCode))
                    return GoogleApiAvailability.Instance.GetErrorString(googlePlayServicesCode);
                else
                    return context.GetString(Resource.String.NoGooglePlayServicesSult);
            }

            return "";
        }
    }
}
