// Stand-in for Android.Gms.Common (Android host): Google Play services, which the device has.
using Android.Content;

namespace Android.Gms.Common
{
    public class ConnectionResult : Java.Lang.Object
    {
        public const int Success = 0;
        public const int ServiceMissing = 1;
        public const int ServiceVersionUpdateRequired = 2;
        public const int ServiceDisabled = 3;
    }

    public class GoogleApiAvailability : Java.Lang.Object
    {
        private static readonly GoogleApiAvailability instance = new GoogleApiAvailability();

        public static GoogleApiAvailability Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// Device side: what IsGooglePlayServicesAvailable answers; Success unless the host
        /// changes it.
        /// </summary>
        public int Availability { get; set; } = ConnectionResult.Success;

        /// <summary>
        /// The context is ignored and the answer is whatever Availability holds, whereas the real
        /// service inspects the Google Play services package installed on the device.
        /// </summary>
        public int IsGooglePlayServicesAvailable(Context context)
        {
            return Availability;
        }

        public bool IsUserResolvableError(int errorCode)
        {
            return errorCode == ConnectionResult.ServiceMissing
                || errorCode == ConnectionResult.ServiceVersionUpdateRequired
                || errorCode == ConnectionResult.ServiceDisabled;
        }

        public string GetErrorString(int errorCode)
        {
            switch (errorCode)
            {
                case ConnectionResult.Success:
                    return "SUCCESS";
                case ConnectionResult.ServiceMissing:
                    return "SERVICE_MISSING";
                case ConnectionResult.ServiceVersionUpdateRequired:
                    return "SERVICE_VERSION_UPDATE_REQUIRED";
                case ConnectionResult.ServiceDisabled:
                    return "SERVICE_DISABLED";
                default:
                    return "UNKNOWN_ERROR_CODE(" + errorCode + ")";
            }
        }
    }
}
