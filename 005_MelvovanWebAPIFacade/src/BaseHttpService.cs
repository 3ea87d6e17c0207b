/*
 * Builds and sends HTTP requests to a web API and turns every failure into a MelvovanApiException.
 * Each call creates its own HttpClient. PrepareDefaultHttpHeaders sets that client's timeout and
 * default headers from the shared HttpServiceSettings, using GetRequiredHttpHeaders. The call then
 * adds per-call headers and a unique t query parameter before sending. SendRequestAsync reads the
 * whole body and returns it as a string or a JSON-parsed object. GetStreamAsync returns the body
 * as a stream, with its file name and media type.
 */
using Melvovan.Models.Common;
using Melvovan.Shared;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Melvovan.WebAPI.Facade
{
    /// <summary>
    /// The header builder is virtual, so a derived service can change which default headers every
    /// request carries.
    /// </summary>
    public class BaseHttpService
    {
        /// <summary>
        /// Keeps the given settings object itself, so later changes to its properties apply to the
        /// next request prepared.
        /// </summary>
        public BaseHttpService(HttpServiceSettings settings)
        {
            Settings = settings;
        }

        public HttpServiceSettings Settings { get; }

        /// <summary>
        /// With OracleMCSEnabled, Authorization carries the anonymous key and the access token and
        /// API code move to the external header names; otherwise they go in Authorization and
        /// apiCode. Any language other than Arabic maps to en-GB.
        /// </summary>
        protected virtual Dictionary<string, string> GetRequiredHttpHeaders(Shared.Language acceptLanguage)
        {
            var headers = new Dictionary<string, string>
            {
                { "Accept-Language", acceptLanguage == Shared.Language.Arabic ? "ar-SA" : "en-GB" }
            };
            if (Settings.OracleMCSEnabled)
            {
                if (!string.IsNullOrWhiteSpace(Settings.OracleMCSAnonymousKey))
                {
                    headers.Add("Authorization", "Basic " + Settings.OracleMCSAnonymousKey);
                }
                headers.Add(Settings.OracleMCSBackEndIDHeader, Settings.OracleMCSBackEndID);
                headers.Add(Settings.OracleMCSExternalAPICodeHeader, Settings.APICode);
                // Example: Bearer type with token abc gives oracle-mobile-external-Authorization:
                // Bearer abc; a None type or a blank token adds no token header.
                if (Settings.AuthenticationType != AuthenticationHeaderType.None && !string.IsNullOrWhiteSpace(Settings.AccessToken))
                {
                    string authType = Settings.AuthenticationType == AuthenticationHeaderType.Bearer ? "Bearer" : "Basic";
                    headers.Add(Settings.OracleMCSExternalAuthHeader, authType + " " + Settings.AccessToken);
                }
            }
            else
            {
                if (Settings.AuthenticationType != AuthenticationHeaderType.None && !string.IsNullOrWhiteSpace(Settings.AccessToken))
                {
                    string authType = Settings.AuthenticationType == AuthenticationHeaderType.Bearer ? "Bearer" : "Basic";
                    // The token is sent exactly as stored; for Basic it is not Base64-encoded
                    // here, so it must already hold the encoded credential.
                    headers.Add("Authorization", authType + " " + Settings.AccessToken);
                }
                headers.Add(Settings.APICodeHeader, Settings.APICode);
            }
            return headers;
        }

        /// <summary>
        /// ConnectionTimeOut is in whole seconds, so 15 gives a 15-second timeout; HttpClient
        /// rejects zero or negative values. HttpClient also refuses Timeout changes after its first
        /// request, so this must run before sending.
        /// </summary>
        public void PrepareDefaultHttpHeaders(HttpClient c, Shared.Language acceptLanguage)
        {
            c.Timeout = new TimeSpan(0, 0, Settings.ConnectionTimeOut);
            Dictionary<string, string> headers = GetRequiredHttpHeaders(acceptLanguage);
            // Clearing first lets the method run again on the same client without
            // DefaultRequestHeaders.Add appending second values.
            c.DefaultRequestHeaders.Clear();
            foreach (var kvp in headers)
            {
                c.DefaultRequestHeaders.Add(kvp.Key, kvp.Value);
            }
        }

        /// <summary>
        /// Joins user name and password with a colon and Base64-encodes the UTF-8 bytes: user a and
        /// password b give a:b, then YTpi.
        /// </summary>
        private static string EncodeCredential(string userName, string password)
        {
            Encoding encoding = Encoding.UTF8;
            string credentials = string.Format("{0}:{1}", userName, password);
            return Convert.ToBase64String(encoding.GetBytes(credentials));
        }

        /// <summary>
        /// Sends one request on a new HttpClient and returns the body as T; a string T gets the raw
        /// text, any other type is parsed from JSON. Failures arrive as MelvovanApiException.
        /// </summary>
        public async Task<T> SendRequestAsync<T>(
            string url,
            HttpMethod method,
            Dictionary<string, string> headerParameters = null,
            Shared.Language acceptLanguage = Shared.Language.English,
            HttpContent content = null,
            CancellationToken cancellationToken = default,
            bool convertResponseErrorToApiException = true,
            HttpCompletionOption completionOption = HttpCompletionOption.ResponseContentRead)
        {
            // Disposing the client at the end is fine here because the body is fully read into a
            // string before the method returns.
            using (var httpClient = new HttpClient())
            {
                PrepareDefaultHttpHeaders(httpClient, acceptLanguage);
                var httpRequestMessage = new HttpRequestMessage(method, url)
                {
                    Content = content
                };
                // These headers apply to this request only; content headers such as Content-Type
                // throw here and belong on the HttpContent.
                if (headerParameters != null)
                {
                    foreach (var header in headerParameters)
                    {
                        httpRequestMessage.Headers.Add(header.Key, header.Value);
                    }
                }
                // Adds t with a fresh GUID so every request URL differs: a URL with no query gets
                // ?t=<guid>, and an existing query gets &t=<guid> appended.
                UriBuilder uriBuilder = new UriBuilder(httpRequestMessage.RequestUri);
                uriBuilder.Query = String.IsNullOrWhiteSpace(uriBuilder.Query) ? "?t=" + Guid.NewGuid().ToString() : uriBuilder.Query + "&t=" + Guid.NewGuid().ToString();
                httpRequestMessage.RequestUri = uriBuilder.Uri;
                string responseValue = "";
                try
                {
                    var response = await httpClient.SendAsync(httpRequestMessage, completionOption, cancellationToken);

                    // On an error status, a non-empty body is parsed from JSON into the exception.
                    // An empty body yields one built from the status code and reason phrase. If
                    // reading or parsing throws, the raw body text becomes the message.
                    if (!response.IsSuccessStatusCode)
                    {
                        MelvovanApiException apiException = null;
                        try
                        {
                            responseValue = await response.Content.ReadAsStringAsync();
                            if (!String.IsNullOrWhiteSpace(responseValue))
                            {
                                // With conversion off, a non-empty error body is returned as a
                                // normal result, so callers must tell failure from the payload; an
                                // empty body still throws.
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
                                apiException = new MelvovanApiException(response.StatusCode, (int)response.StatusCode, response.ReasonPhrase, null, "");
                            }
                        }
                        catch (Exception ex)
                        {
                            apiException = new MelvovanApiException(response.StatusCode, (int)response.StatusCode, responseValue, null, ex.ToString());
                        }
                        throw apiException;
                    }
                    // A success body that fails to read or deserialize is rethrown here and reported
                    // through the catches below.
                    try
                    {
                        responseValue = await response.Content.ReadAsStringAsync();
                        return ProcessResponseValue<T>(responseValue);
                    }
                    catch
                    {
                        throw;
                    }
                }
                catch (HttpRequestException ex)
                {
                    // Network-level send failures are reported as 417 ExpectationFailed carrying
                    // the original message.
                    throw new MelvovanApiException(HttpStatusCode.ExpectationFailed, (int)HttpStatusCode.ExpectationFailed, ex.Message, null, ex.ToString());
                }
                catch (MelvovanApiException ex)
                {
                    // API exceptions built from the status check pass through without being
                    // wrapped again.
                    throw ex;
                }
                catch (Exception ex)
                {
                    // Anything else becomes 500 InternalServerError. This includes a
                    // TaskCanceledException from a timeout or a cancelled token, and invalid JSON
                    // in a success body.
                    throw new MelvovanApiException(HttpStatusCode.InternalServerError, (int)HttpStatusCode.InternalServerError, ex.Message, null, ex.ToString());
                }
                return default(T);
            }
        }

        /// <summary>
        /// A string T gets the text unchanged; any other T is parsed with Json.NET, where malformed
        /// JSON throws.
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
        /// Sends with ResponseHeadersRead so the body is not buffered, then returns the open
        /// response stream. Error handling matches SendRequestAsync, with two differences. An error
        /// body is always parsed as an exception, and a failed read or parse uses the exception
        /// message instead of the body text.
        /// </summary>
        public async Task<FileStreamInfo> GetStreamAsync(
            string url,
            HttpMethod method,
            Dictionary<string, string> headerParameters = null,
            Shared.Language acceptLanguage = Shared.Language.English,
            HttpContent content = null,
            CancellationToken cancellationToken = default)
        {
            // The client stays open on success so the returned stream keeps its connection; it is
            // disposed when the request fails.
            var httpClient = new HttpClient();
            PrepareDefaultHttpHeaders(httpClient, acceptLanguage);
            var httpRequestMessage = new HttpRequestMessage(method, url)
            {
                Content = content
            };
            if (headerParameters != null)
            {
                foreach (var header in headerParameters)
                {
                    httpRequestMessage.Headers.Add(header.Key, header.Value);
                }
            }
            UriBuilder uriBuilder = new UriBuilder(httpRequestMessage.RequestUri);
            uriBuilder.Query = String.IsNullOrWhiteSpace(uriBuilder.Query) ? "?t=" + Guid.NewGuid().ToString() : uriBuilder.Query + "&t=" + Guid.NewGuid().ToString();
            httpRequestMessage.RequestUri = uriBuilder.Uri;
            string responseValue = "";
            try
            {
                var response = await httpClient.SendAsync(httpRequestMessage, HttpCompletionOption.ResponseHeadersRead, cancellationToken);

                if (!response.IsSuccessStatusCode)
                {
                    MelvovanApiException apiException = null;
                    try
                    {
                        responseValue = await response.Content.ReadAsStringAsync();
                        if (!String.IsNullOrWhiteSpace(responseValue))
                        {
                            apiException = JsonConvert.DeserializeObject<MelvovanApiException>(responseValue);
                        }
                        else
                        {
                            apiException = new MelvovanApiException(response.StatusCode, (int)response.StatusCode, response.ReasonPhrase, null, "");
                        }
                    }
                    catch (Exception ex)
                    {
                        apiException = new MelvovanApiException(response.StatusCode, (int)response.StatusCode, ex.Message, null, ex.ToString());
                    }
                    throw apiException;
                }
                // FileName falls back to an empty string when there is no Content-Disposition
                // header or it has no file name.
                return new FileStreamInfo()
                {
                    FileName = response.Content.Headers.ContentDisposition?.FileName ?? "",
                    ContentType = response.Content.Headers.ContentType.MediaType,
                    FileStream = await response.Content.ReadAsStreamAsync()
                };
            }
            catch (HttpRequestException ex)
            {
                httpClient.Dispose();
                throw new MelvovanApiException(HttpStatusCode.ExpectationFailed, (int)HttpStatusCode.ExpectationFailed, ex.Message, null, ex.ToString());
            }
            catch (MelvovanApiException ex)
            {
                httpClient.Dispose();
                throw ex;
            }
            catch (Exception ex)
            {
                httpClient.Dispose();
                throw new MelvovanApiException(HttpStatusCode.InternalServerError, (int)HttpStatusCode.InternalServerError, ex.Message, null, ex.ToString());
            }
        }

    }
}
