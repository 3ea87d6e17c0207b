using Melvovan.Shared.Models;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Melvovan.Shared.Services
{
    public static class CoreHttpService
    {
        // <summary>
        // The Web API DEFAULT_SERVICE_URL
        // </summary>
        public const string DEFAULT_SERVICE_URL = "https://eservices.example/Service_V_1_1_4";
        /// <summary>
        /// The API code key name.
        /// </summary>
        public const string API_CODE_KEY = "apiCode";
        /// <summary>
        /// The API code value.
        /// </summary>
        public const string API_CODE_VALUE = "YOUR_API_CODE";
        /// <summary>
        /// Web host application language
        /// </summary>
        public const string DEFAULT_LANGUAGE = "ar";
        /// <summary>
        /// MCS Oracle MobileBackend Id header key
        /// </summary>
        public const string MCS_ORACLE_MOBILE_BACKEND_ID_KEY = "oracle-mobile-backend-id";
        /// <summary>
        /// MCS Oracle MobileBackend Id header value
        /// </summary>
        public const string MCS_ORACLE_MOBILE_BACKEND_ID_VALUE = "";
        /// <summary>
        /// MCS Basic Anonymous key String
        /// </summary>
        public const string MCS_ANONYMOUS_KEY_VALUE = "";
        /// <summary>
        /// MCS External Backends Securety Key
        /// </summary>
        public const string MCS_EXTERNAL_AUTHORIZATION_KEY = "oracle-mobile-external-Authorization";
        /// <summary>
        /// MCS External Backends Securety Key
        /// </summary>
        public const string MCS_EXTERNAL_API_CODE_KEY = "oracle-mobile-external-apiCode";
        /// <summary>
        /// The HTTP connection timeout in seconds.
        /// </summary>
        public const int CONNECTION_TIMEOUT = 15;
        /// <summary>
        /// The web API Oracle MCS enabled flag
        /// </summary>
        public static bool oracleMCSEnabled = false;


        // <summary>
        // The authentication token.
        // </summary>
        private static string token = "";
        /// <summary>
        /// The HTTP client.
        /// </summary>
        /// <value>The client.</value>
        private static HttpClient client = new HttpClient();
        private static bool initialized = false;
        public static string Token
        {
            get { return token; }
            // Setting the token rebuilds the shared client's default headers at once, so all later
            // requests carry the new Authorization header. An empty value removes that header.
            set { token = value; PrepareDefaultHttpHeaders(client); }
        }

        public static string NonceUrl { get; set; }



        /// <summary>
        /// Prepares the default http headers.
        /// </summary>
        /// <param name="c">The HttpClient reference</param>
        public static void PrepareDefaultHttpHeaders(HttpClient c)
        {
            // A null argument builds headers on a new local client that is then thrown away. Only
            // the flag is set, and the shared client is left as it was.
            if (c == null)
            {
                c = new HttpClient();
                c.Timeout = new TimeSpan(0, 0, CONNECTION_TIMEOUT);
            }
            var headers = GetRequiredHttpHeaders();
            // Clear before adding, because Add throws on a header name that is already there.
            c.DefaultRequestHeaders.Clear();
            foreach (var h in headers)
            {
                c.DefaultRequestHeaders.Add(h.Key, h.Value);
            }
            initialized = true;
        }

        /// <summary>
        /// Get Returns the required HTTP headers dictionary. if the Oracle MCS requirement is enabled
        /// it should return the headers required to access Oracle MCS api. Otherwise, the default 
        /// headers used by the native api is returned.
        /// </summary>
        /// <returns>A Dictionary including the headers key-value</returns>
        public static Dictionary<string, string> GetRequiredHttpHeaders()
        {
            var headers = new Dictionary<string, string>();
            // The flag is read only when the headers are rebuilt. Changing it later has no effect
            // until the Token setter or PrepareDefaultHttpHeaders runs again.
            if (oracleMCSEnabled)
            {
                // check if there is an MCS authentication token
                if (!string.IsNullOrWhiteSpace(MCS_ANONYMOUS_KEY_VALUE))
                {
                    headers.Add("Authorization", "Basic " + MCS_ANONYMOUS_KEY_VALUE);
                }

                headers.Add(MCS_ORACLE_MOBILE_BACKEND_ID_KEY, MCS_ORACLE_MOBILE_BACKEND_ID_VALUE);
                headers.Add(MCS_EXTERNAL_API_CODE_KEY, API_CODE_VALUE);

                // In MCS mode the bearer token goes under the external authorization key, because
                // the standard Authorization header may carry the Basic anonymous key.
                if (!string.IsNullOrWhiteSpace(token))
                {
                    headers.Add(MCS_EXTERNAL_AUTHORIZATION_KEY, "Bearer " + token);
                }
            }
            else
            {
                if (!string.IsNullOrWhiteSpace(token))
                {
                    headers.Add("Authorization", "Bearer " + token);
                }
                headers.Add(API_CODE_KEY, API_CODE_VALUE);
            }

            return headers;
        }

        /// <summary>
        /// Puts the default HTTP header.
        /// </summary>
        /// <param name="c">The c.</param>
        /// <param name="headerKey">The header key.</param>
        /// <param name="headerValue">The header value.</param>
        private static void PutDefaultHttpHeader(HttpClient c, string headerKey, string headerValue)
        {
            if (!c.DefaultRequestHeaders.Contains(headerKey))
            {
                c.DefaultRequestHeaders.Add(headerKey, headerValue);
            }
        }

        /// <summary>
        /// The utility function to send an HTTP Request and provide a parsed object response of a class given to the function.
        /// This is a single point of access to the web API from any platform.
        /// <param name="url">the HTTP request URL</param>
        /// <param name="method">MAY be SEND for a POST or GET verb</param>
        /// <param name="headerParameters">a dictionary of the parameters to be used for the url header CAN be null</param>
        /// <param name="queryParameters">a dictionary of the parameters to be used for the url query CAN be null</param>
        /// <param name="content">the request body for a POST, null of GET</param>
        /// <returns>Either complete web service GET/POST request returing an object of type T or null in error</returns>
        /// </summary>
        public static async Task<T> SendRequest<T>(string url,
                                                    HttpMethod method,
                                                    Dictionary<string, string> headerParameters = null,
                                                    Dictionary<string, string> queryParameters = null,
                                                    string acceptLanguage = "AR",
                                                    HttpContent content = null,
                                                    HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead,
                                                    CancellationToken cancellationToken = default(CancellationToken))
        {
            // The first request builds the default headers if the Token setter or
            // PrepareDefaultHttpHeaders has not already done so.
            if (!initialized)
                PrepareDefaultHttpHeaders(client);

            var request = new HttpRequestMessage(method, url);
            request.Content = content;

            // A null or blank language sends no Accept-Language header. The default "AR" is used
            // only when the caller leaves the argument out.
            if (!string.IsNullOrWhiteSpace(acceptLanguage))
            {
                request.Headers.Add("Accept-Language", acceptLanguage);
            }

            // adjust the http headers based on the request type
            if (headerParameters != null)
            {
                foreach (var item in headerParameters)
                {
                    // Request.Headers.Add throws on content headers such as Content-Type, so only
                    // request headers can be passed this way.
                    request.Headers.Add(item.Key, item.Value);
                }
            }
            // adjust the http query based on the request type
            if (queryParameters == null)
            {
                queryParameters = new Dictionary<string, string>();
            }

            // A fresh GUID in "t" makes every URL unique, so no cache between app and server can
            // answer with an old response. This means the dictionary passed in by the caller is
            // changed, and a second call with the same dictionary would throw on the duplicate "t"
            // key.
            queryParameters.Add("t", Guid.NewGuid().ToString());

            if (queryParameters != null)
            {
                var sb = new StringBuilder();
                var pagePathWithFilters = new UriBuilder(request.RequestUri);
                foreach (var item in queryParameters)
                {
                    sb.AppendFormat("{0}={1}&", item.Key, item.Value);

                }
                // Keys and values are written without URL encoding and leave a trailing "&". For
                // example, {type: pending} plus the GUID gives "?type=pending&t=<guid>&".
                pagePathWithFilters.Query = (string.IsNullOrWhiteSpace(pagePathWithFilters.Query) ? "" : pagePathWithFilters.Query.TrimStart('?') + "&") + sb.ToString();
                request.RequestUri = pagePathWithFilters.Uri;
            }




            string responseContent = "";
            try
            {
                var response = await client.SendAsync(request, completionOption, cancellationToken);

                // The body is read before the status is checked, so that the error path can parse
                // it as a MelvovanWebAPIError.
                responseContent = await response.Content.ReadAsStringAsync();

                //if the SuccessStatusCode is false an Exception will be thrown with the error code and error message
                if (!response.IsSuccessStatusCode)
                {
                    string errorMessage = response.ReasonPhrase;
                    int errorCode = (int)response.StatusCode;
                    try
                    {

                        if (!string.IsNullOrWhiteSpace(responseContent))
                        {
                            // If the body is JSON but has no error fields, the message and code
                            // take the model's defaults in place of ReasonPhrase and the status
                            // code.
                            var error = JsonConvert.DeserializeObject<MelvovanWebAPIError>(responseContent);
                            errorMessage = error.ErrorMessage;
                            errorCode = error.ErrorCode;
                        }

                    }
                    catch (Exception exp)
                    {
                        errorCode = (int)response.StatusCode;
                        errorMessage = exp.Message;
                    }

                    // A non-success status always ends in HttpCustomException. It is not a
                    // HttpRequestException, so the handler below lets it pass unchanged.
                    throw new HttpCustomException(response.StatusCode, errorCode, errorMessage);
                }
            }
            catch (HttpRequestException exp)
            {
                throw new HttpCustomException(HttpStatusCode.ExpectationFailed, (int)HttpStatusCode.ExpectationFailed, exp.Message);
            }
            // parse the response into an object
            try
            {
                var obj = JsonConvert.DeserializeObject<T>(responseContent);
                return obj;
            }
            catch
            {
                return default(T);
            }
        }

    }
}
