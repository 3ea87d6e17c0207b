/*
 * Holds the mutable configuration that BaseHttpService reads on every request: API code, gateway
 * identifiers and keys, access token, authentication type and timeout.
 */
namespace Melvovan.WebAPI.Facade
{
    public class HttpServiceSettings
    {
        public HttpServiceSettings()
        {
            AuthenticationType = AuthenticationHeaderType.Bearer;
            // In seconds; the default 15 becomes a 15-second HttpClient timeout.
            ConnectionTimeOut = 15;
        }
        /// <summary>
        /// Header names are fixed; only their values can be set.
        /// </summary>
        public string APICodeHeader => "apiCode";
        public string APICode { get; set; }

        public string ServiceOrigin { get; set; }

        // oracle MCS settings
        public bool OracleMCSEnabled { get; set; }

        public string OracleMCSBackEndIDHeader => "oracle-mobile-backend-id";
        public string OracleMCSBackEndID { get; set; }

        public string OracleMCSAnonymousKey { get; set; }

        public string OracleMCSExternalAuthHeader => "oracle-mobile-external-Authorization";
        public string OracleMCSExternalAPICodeHeader => "oracle-mobile-external-apiCode";

        public string AccessToken { get; set; }
        public AuthenticationHeaderType AuthenticationType { get; set; }
        public int ConnectionTimeOut { get; set; }
    }
}
