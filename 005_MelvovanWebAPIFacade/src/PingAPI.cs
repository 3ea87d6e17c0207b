/*
 * Wraps the ping and image endpoints under Settings.ServiceOrigin. PingAsync and
 * GetCustomHijriDatesTableAsync send GET requests through the inherited SendRequestAsync. The
 * three image methods send nothing: they return a URL plus the headers from
 * GetRequiredHttpHeaders, so the caller's own downloader can fetch the file. The language argument
 * is forwarded on every call, either with the request or in the returned headers.
 */
#nullable enable
using Melvovan.Models.Common;
using Melvovan.Shared;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Melvovan.WebAPI.Facade
{
    public class PingAPI : BaseHttpService
    {
        public PingAPI(HttpServiceSettings settings) : base(settings) { }

        /// <summary>
        /// appVersion is the only query parameter. It is handed to the base class as a dictionary,
        /// not as a query string built here.
        /// </summary>
        public async Task<ClientAPIInfo> PingAsync(string appVersion, Language language = Language.English,
            CancellationToken cancellationToken = default)
        {
            string requestUri = BuildUri(Settings.ServiceOrigin, "Ping");

            Dictionary<string, string> queryStringParams = new()
            {
                { "appVersion", appVersion }
            };

            return await SendRequestAsync<ClientAPIInfo>(requestUri, HttpMethod.Get,
                       queryStringParams, language, null, cancellationToken)
                ;
        }

        /// <summary>
        /// No request is made here. The returned endpoint pairs the image URL with the same headers
        /// a normal call would carry, so the caller has to send them when downloading.
        /// </summary>
        public FileDownloadEndpointInfo GetClientLogoEndpoint(Language language = Language.English)
        {
            string requestUri = BuildUri(Settings.ServiceOrigin, "img/ClientLogo.png");

            return new FileDownloadEndpointInfo
            {
                Url = requestUri,
                Headers = GetRequiredHttpHeaders(language)
            };
        }

        public FileDownloadEndpointInfo GetAppLogoEndpoint(Language language = Language.English)
        {
            string requestUri = BuildUri(Settings.ServiceOrigin, "img/AppLogo.png");

            return new FileDownloadEndpointInfo
            {
                Url = requestUri,
                Headers = GetRequiredHttpHeaders(language)
            };
        }

        public FileDownloadEndpointInfo GetAbstractImageEndpoint(Language language = Language.English)
        {
            string requestUri = BuildUri(Settings.ServiceOrigin, "img/AbstractImage.png");

            return new FileDownloadEndpointInfo
            {
                Url = requestUri,
                Headers = GetRequiredHttpHeaders(language)
            };
        }

        /// <summary>
        /// Sends a GET with no query parameters and no body, and returns the response read as a
        /// short array.
        /// </summary>
        public async Task<short[]> GetCustomHijriDatesTableAsync(Language language = Language.English,
            CancellationToken cancellationToken = default)
        {
            string requestUri = BuildUri(Settings.ServiceOrigin, "Ping/CustomHijriDatesTable");

            return await SendRequestAsync<short[]>(requestUri, HttpMethod.Get,
                       null, language, null, cancellationToken)
                ;
        }
    }
}
