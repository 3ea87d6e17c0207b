/*
 * Sends HTTP requests through a fresh HttpClient per call and maps failures during sending and
 * reading into MelvovanApiException. Each request gets headers from PrepareDefaultHttpHeaders,
 * which builds language, API-code and authorization values from HttpServiceSettings via the
 * overridable GetRequiredHttpHeaders. Caller headers and a random cache-busting query parameter
 * are then added. SendRequestAsync reads the body as text and returns it as a string or a
 * JSON-deserialized T. GetStreamAsync instead hands back the open response stream with its file
 * name and media type, and BuildUri joins an origin, path and query.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace Melvovan.Shared
{
    public class BaseHttpService
    {
        #region Properties

        public BaseHttpService(HttpServiceSettings settings)
        {
            Settings = settings;
        }
        public HttpServiceSettings Settings { get; }

        #endregion

        #region Helpers

        /// <summary>
        /// OracleMCSEnabled picks one of two header layouts. With it on, Authorization holds only
        /// the anonymous Basic key, so the caller's token goes under the separately named external
        /// auth header. With it off, the token goes in Authorization and the API code under
        /// APICodeHeader. Any AuthenticationType other than None and Bearer gives the Basic scheme.
        /// Dictionary.Add throws ArgumentException on a repeated name, so the configured header
        /// names must differ from each other and from Accept-Language and Authorization.
        /// </summary>
        protected virtual Dictionary<string, string> GetRequiredHttpHeaders(Language acceptLanguage)
        {
            // Only Arabic maps to ar-SA; every other Language value falls back to en-GB.
            Dictionary<string, string> headers = new Dictionary<string, string>()
            {
                {"Accept-Language", acceptLanguage == Language.Arabic ? "ar-SA" : "en-GB" }
            };

            if (Settings.OracleMCSEnabled)
            {
                if (!string.IsNullOrWhiteSpace(Settings.OracleMCSAnonymousKey))
                {
                    headers.Add("Authorization", "Basic " + Settings.OracleMCSAnonymousKey);
                }
                headers.Add(Settings.OracleMCSBackEndIDHeader, Settings.OracleMCSBackEndID);
                headers.Add(Settings.OracleMCSExternalAPICodeHeader, Settings.APICode);
                if (Settings.AuthenticationType != AuthenticationHeaderType.None && !string.IsNullOrWhiteSpace(Settings.AccessToken))
                {
                    var authType = Settings.AuthenticationType == AuthenticationHeaderType.Bearer ? "Bearer" : "Basic";
                    headers.Add(Settings.OracleMCSExternalAuthHeader, authType + " " + Settings.AccessToken);
                }
            }
            else
            {
                if (Settings.AuthenticationType != AuthenticationHeaderType.None && !string.IsNullOrWhiteSpace(Settings.AccessToken))
                {
                    var authType = Settings.AuthenticationType == AuthenticationHeaderType.Bearer ? "Bearer" : "Basic";
                    headers.Add("Authorization", authType + " " + Settings.AccessToken);
                }
                headers.Add(Settings.APICodeHeader, Settings.APICode);
            }

            return headers;
        }
        /// <summary>
        /// Clearing first means a reused client loses its earlier default headers.
        /// ConnectionTimeOut is read as whole seconds, so 30 gives a 30-second timeout. HttpClient
        /// rejects zero or negative values and refuses Timeout changes after its first request, so
        /// this must run before sending.
        /// </summary>
        public void PrepareDefaultHttpHeaders(HttpClient client, Language acceptLanguage)
        {
            client.Timeout = new TimeSpan(0, 0, Settings.ConnectionTimeOut);

            var headers = GetRequiredHttpHeaders(acceptLanguage);

            client.DefaultRequestHeaders.Clear();

            foreach (KeyValuePair<string, string> kvp in headers)
            {
                client.DefaultRequestHeaders.Add(kvp.Key, kvp.Value);
            }
        }
        /// <summary>
        /// Joins the pair as 'user:password', UTF-8 encodes it and Base64s the bytes; 'a' and 'b'
        /// give 'YTpi', the form Basic authorization expects.
        /// </summary>
        private static string EncodeCredential(string userName, string password)
        {
            var encoding = Encoding.UTF8;
            string credential = string.Format("{0}:{1}", userName, password);
            return Convert.ToBase64String(encoding.GetBytes(credential));
        }
        #endregion

        #region Requests
        /// <summary>
        /// The catch order sets the mapping: MelvovanApiException passes through unchanged,
        /// HttpRequestException becomes 417 ExpectationFailed, and anything else, including a
        /// cancellation or timeout exception, becomes 500. With convertResponseErrorToApiException
        /// false, a non-empty error body is returned as an ordinary T.
        /// </summary>
        public async Task<T> SendRequestAsync<T>(string url, HttpMethod method, Dictionary<string, string> headerParameters = null,
            Language acceptLanguage = Language.English, HttpContent content = null, CancellationToken cancellationToken = default,
            bool convertResponseErrorToApiException = true, HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead)
        {
            using (var httpClient = new HttpClient())
            {
                // Prepare default headers
                this.PrepareDefaultHttpHeaders(httpClient, acceptLanguage);

                // Prepare the request
                var request = new HttpRequestMessage(method, url) { Content = content };

                // Add required headers
                if (headerParameters != null)
                {
                    foreach (var param in headerParameters)
                    {
                        // Invalid header names or values throw here, before the try block, so they
                        // reach the caller unwrapped.
                        request.Headers.Add(param.Key, param.Value);
                    }
                }

                // Make sure the url is not cached
                var uriBuilder = new UriBuilder(request.RequestUri);
                // Appends a t parameter holding a new GUID so every request URL differs;
                // UriBuilder needs an absolute URL here.
                uriBuilder.Query = string.IsNullOrWhiteSpace(uriBuilder.Query) ? "?t=" + Guid.NewGuid().ToString() : uriBuilder.Query + "&t=" + Guid.NewGuid().ToString();
                request.RequestUri = uriBuilder.Uri;

                // Send the request
                string responseValue = "";
                try
                {
                    // completionOption only decides when SendAsync returns; the body is still read
                    // fully as a string below.
                    var response = await httpClient.SendAsync(request, completionOption,cancellationToken);

                    if (!response.IsSuccessStatusCode)
                    {
                        MelvovanApiException apiException = null;
                        try
                        {
                            // A non-empty error body is parsed as a MelvovanApiException. An empty
                            // one is built from the status instead, so a 404 with reason 'Not
                            // Found' gives ErrorCode 404 and that message.
                            responseValue = await response.Content.ReadAsStringAsync();
                            if (!string.IsNullOrWhiteSpace(responseValue))
                            {
                                if (convertResponseErrorToApiException)
                                {
                                    apiException = JsonConvert.DeserializeObject<MelvovanApiException>(responseValue);
                                }
                                else
                                {
                                    return ProcessResponseValue<T>(responseValue);
                                }
                            }
                            else
                            {
                                apiException = new MelvovanApiException(response.StatusCode, (int)response.StatusCode, response.ReasonPhrase);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Reached when reading or parsing fails, including a failed T
                            // conversion on the non-converting path; the raw body becomes the
                            // message and the parser error the DeveloperMessage.
                            apiException = new MelvovanApiException(response.StatusCode, (int)response.StatusCode, responseValue, developerMessage: ex.ToString());
                        }
                        // The MelvovanApiException catch below rethrows this unchanged; placed
                        // after the general catch, it would be rewrapped as 500.
                        throw apiException;
                    }
                    else
                    {
                        try
                        {
                            // A success status whose body is not valid JSON for T becomes an
                            // exception carrying that success code, such as 200, with the raw body
                            // as message.
                            responseValue = await response.Content.ReadAsStringAsync();
                            return ProcessResponseValue<T>(responseValue);
                        }
                        catch (Exception ex)
                        {
                            throw new MelvovanApiException(response.StatusCode, (int)response.StatusCode, responseValue, developerMessage: ex.ToString());
                        }
                    }
                }
                catch (HttpRequestException ex)
                {
                    // Transport failures such as DNS or connection errors surface as
                    // HttpRequestException.
                    throw new MelvovanApiException(System.Net.HttpStatusCode.ExpectationFailed, (int)System.Net.HttpStatusCode.ExpectationFailed, ex.Message, developerMessage: ex.ToString());
                }
                catch (MelvovanApiException)
                {
                    throw;
                }
                catch (Exception ex)
                {
                    throw new MelvovanApiException(System.Net.HttpStatusCode.InternalServerError, (int)System.Net.HttpStatusCode.InternalServerError, ex.Message, developerMessage: ex.ToString());
                }
            }
        }
        /// <summary>
        /// For T string the body is returned verbatim, so plain-text responses work; any other T
        /// goes through Json.NET deserialization.
        /// </summary>
        private T ProcessResponseValue<T>(string responseValue)
        {
            if (typeof(T) == typeof(string))
            {
                return (T)Convert.ChangeType(responseValue, typeof(string));
            }
            else
            {
                return JsonConvert.DeserializeObject<T>(responseValue);
            }
        }
        /// <summary>
        /// Unlike SendRequestAsync, the body is not buffered, and error bodies always become
        /// exceptions. The caller must dispose the returned stream.
        /// </summary>
        public async Task<FileStreamInfo> GetStreamAsync(string url, HttpMethod method, Dictionary<string, string> headerParameters = null,
            Language acceptLanguage = Language.English, HttpContent content = null, CancellationToken cancellationToken = default)
        {
            // The client is kept alive when a stream is returned, since disposing it can abort that stream.
            var httpClient = new HttpClient();
            // The finally block disposes the client on every path except the successful return.
            bool streamReturned = false;
            // Prepare default headers
            this.PrepareDefaultHttpHeaders(httpClient, acceptLanguage);

            // Prepare the request
            var request = new HttpRequestMessage(method, url) { Content = content };

            // Add required headers
            if (headerParameters != null)
            {
                foreach (var param in headerParameters)
                {
                    request.Headers.Add(param.Key, param.Value);
                }
            }

            // Make sure the url is not cached
            var uriBuilder = new UriBuilder(request.RequestUri);
            uriBuilder.Query = string.IsNullOrWhiteSpace(uriBuilder.Query) ? "?t=" + Guid.NewGuid().ToString() : uriBuilder.Query + "&t=" + Guid.NewGuid().ToString();
            request.RequestUri = uriBuilder.Uri;

            // Send the request
            string responseValue = "";
            try
            {
                HttpResponseMessage response = await httpClient.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cancellationToken);

                if (!response.IsSuccessStatusCode)
                {
                    MelvovanApiException apiException = null;
                    try
                    {
                        responseValue = await response.Content.ReadAsStringAsync();
                        if (!string.IsNullOrWhiteSpace(responseValue))
                        {
                            apiException = JsonConvert.DeserializeObject<MelvovanApiException>(responseValue);
                        }
                        else
                        {
                            apiException = new MelvovanApiException(response.StatusCode, (int)response.StatusCode, response.ReasonPhrase);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Here the read or parse error text, not the body, becomes the message.
                        apiException = new MelvovanApiException(response.StatusCode, (int)response.StatusCode, ex.Message, developerMessage: ex.ToString());
                    }
                    throw apiException;
                }
                else
                {
                    var resourceInfo = new FileStreamInfo();
                    // Empty when the response has no Content-Disposition file name.
                    resourceInfo.FileName = response.Content.Headers.ContentDisposition?.FileName ?? "";
                    resourceInfo.ContentType = response.Content.Headers.ContentType.MediaType;
                    // The client is not disposed on this path, so the stream stays readable;
                    // the caller owns the stream.
                    resourceInfo.FileStream = await response.Content.ReadAsStreamAsync();
                    streamReturned = true;
                    return resourceInfo;
                }
            }
            catch (HttpRequestException ex)
            {
                throw new MelvovanApiException(System.Net.HttpStatusCode.ExpectationFailed, (int)System.Net.HttpStatusCode.ExpectationFailed, ex.Message, developerMessage: ex.ToString());
            }
            catch (MelvovanApiException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new MelvovanApiException(System.Net.HttpStatusCode.InternalServerError, (int)System.Net.HttpStatusCode.InternalServerError, ex.Message, developerMessage: ex.ToString());
            }
            finally
            {
                if (!streamReturned)
                {
                    httpClient.Dispose();
                }
            }
        }
        #endregion

        #region Helpers
        protected string BuildUri(string origin, string path = null, string query = null)
        {
            var fixedOrigin = origin.Replace('\\', '/');
            path = path?.TrimStart('/');
            if (!fixedOrigin.EndsWith("/"))
            {
                fixedOrigin = fixedOrigin + "/";
            }
            UriBuilder uriBuilder = new UriBuilder(fixedOrigin);
            if (!string.IsNullOrEmpty(path))
            {
                uriBuilder.Path += path;
            }
            if (!string.IsNullOrEmpty(query))
            {
                uriBuilder.Query = query;
            }
            return uriBuilder.Uri.ToString();
        }
        #endregion
    }
}
