using System;
using Melvovan.Shared;

namespace Melvovan.AndroidClient
{
    public class ReservedConfigurations
    {
        public static String AuthorityOrigin
        {
            get { return "http://localhost:5000"; }
        }

        public static String ClientID
        {
            get { return "Melvovan.AndroidClient"; }
        }

        public static String ClientSecret
        {
            get { return "YOUR_CLIENT_SECRET"; }
        }

        public static String LoginCallbackUrl
        {
            get { return "http://MelvovanAndroidClient/login"; }
        }

        public static String LogoutCallbackUrl
        {
            get { return "http://MelvovanAndroidClient/logout"; }
        }

        public static String APIScope
        {
            get { return "Melvovan.WebAPI"; }
        }

        public static String ServiceOrigin
        {
            get { return "http://localhost:5001"; }
        }

        public static string APICode
        {
            get { return "YOUR_API_CODE"; }
        }

        /// <summary>
        /// This default is fixed, unlike MelvovanApp.CurrentLanguage, which follows the device
        /// locale.
        /// </summary>
        public static Language DefaultLanguage
        {
            get { return Language.English; }
        }

        public static int HttpClientTimeOut
        {
            get { return 120; }
        }

        public static string MelvovanBotAppID
        {
            get { return ""; }
        }

        public static bool MelvovanBotEnabled
        {
            get { return false; }
        }

        public static bool MelvovanBotVoiceEnabled
        {
            get { return false; }
        }

        public static bool OverrideCopyright
        {
            get { return false; }
        }
    }
}
