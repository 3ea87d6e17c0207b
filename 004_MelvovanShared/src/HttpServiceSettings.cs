/*
 * Holds connection settings for an HTTP service client: an API code, service origin, access token,
 * backend ID, anonymous key, authentication type and timeout, plus fixed header-name strings. New
 * instances default to bearer authentication and a connection timeout of 15. The header-name
 * properties are read-only constants, so only the values can change.
 */
namespace Melvovan.Shared
{
    public class HttpServiceSettings
    {

        public HttpServiceSettings()
		{
            AuthenticationType = AuthenticationHeaderType.Bearer;
            ConnectionTimeOut = 15;
        }

        public string APICodeHeader => "apiCode";

        public string APICode { get; set; }
        public string ServiceOrigin { get; set; }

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
