using Melvovan.AndroidClient.Helpers;
using Melvovan.Shared;

using System.Net.Http;

namespace Melvovan.AndroidClient.Data
{
    public class DefaultConfigurations
    {
        public static string AuthorityOrigin => "https://portal.example:5000";

        public static string ClientID => "Melvovan.AndroidClient";

        /// <summary>
        /// Sent together with ClientID when signing in against AuthorityOrigin.
        /// </summary>
        public static string ClientSecret => "YOUR_CLIENT_SECRET";

        public static string LoginCallbackUrl => "http://MelvovanAndroidClient/login";

        public static string LogoutCallbackUrl => "http://MelvovanAndroidClient/logout";

        public static string APIScope => "Melvovan.WebAPI";

        /// <summary>
        /// Base address for the API; the chatbot user data also carries
        /// CachedDataObjects.ServiceOrigin.
        /// </summary>
        public static string ServiceOrigin => "https://portal.example:5001";

        /// <summary>
        /// the api code that will be sent with every API request.
        /// </summary>
        public static string APICode => "SS1";

        public static Language DefaultLanguage => Language.Arabic;

        /// <summary>
        /// Value is in seconds, so 120 means a two-minute limit.
        /// </summary>
        public static int HttpClientTimeOut => 120; //seconds

        public static string MelvovanBotAppID => "YOUR_BOT_APP_ID";
        /// <summary>
        /// While this is false, InitBot does nothing and every ChatBot call that needs an
        /// initialized SDK is skipped.
        /// </summary>
        public static bool MelvovanBotEnabled => false;
        public static bool MelvovanBotVoiceEnabled => false;

        /// <summary>
        /// if this enabled an additional layer will be added to the final UI 
        /// to cover the Chat bot copyright text 'Powered by Oracle Cloud'
        /// </summary>
        public static bool OverrideCopyright => true;
}
}
