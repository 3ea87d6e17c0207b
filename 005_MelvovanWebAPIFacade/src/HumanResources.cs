using Melvovan.Models.Common;
using Melvovan.Models.HumanResources;
using Melvovan.Shared;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Melvovan.WebAPI.Facade
{
    /// <summary>
    /// Service Library for communication with the Human Resources Melvovan Web API
    /// </summary>
    public class HumanResources : BaseHttpService
    {
        #region Constructor

        public HumanResources(HttpServiceSettings settings) : base(settings) { }

        #endregion

        #region Employee

        /// <summary>
        /// Fetches an employee's profile detailed information
        /// </summary>
        /// <param name="targetEmployeeNumber">Target employee number.</param>
        /// <param name="language">Defines the current language for the api results.</param>
        /// <param name="cancellationToken"></param>
        public async Task<Employee> GetEmployeeProfileAsync(string targetEmployeeNumber, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}");
            return await SendRequestAsync<Employee>(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Builds the rest endpoint for the employee profile image download.
        /// </summary>
        /// <param name="targetEmployeeNumber">Target employee number.</param>
        /// <param name="language">Defines the current language for the api results.</param>
        public FileDownloadEndpointInfo GetEmployeeProfilePicEndpoint(string targetEmployeeNumber, Language language = Language.English)
        {
            // A null, empty or blank number is replaced, so the URL never contains an empty path
            // segment.
            if (string.IsNullOrWhiteSpace(targetEmployeeNumber))
            {
                // The value "-1" asks the server for its stock image instead of a specific
                // employee's photo.
                targetEmployeeNumber = "-1"; //fallback to the stock fetch on the server
            }
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/Avatar");

            // The caller performs the download itself, so it gets the same headers the service
            // would send, including the language. Without them the request would lack what the
            // service expects.
            return new FileDownloadEndpointInfo
            {
                Url = requestUri,
                Headers = GetRequiredHttpHeaders(language)
            };
        }

        /// <summary>
        /// Fetches the employee profile image
        /// </summary>
        /// <param name="targetEmployeeNumber">Target employee number.</param>
        /// <param name="language">Defines the current language for the api results.</param>
        /// <param name="cancellationToken"></param>
        public async Task<FileStreamInfo> GetEmployeeProfilePicAsync(string targetEmployeeNumber, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            // Unlike the endpoint builder above, this method has no fallback for a blank number,
            // so a blank value is sent as it stands.
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/Avatar");

            // The response is read as a stream rather than deserialized from JSON, because the
            // body is image data.
            return await GetStreamAsync(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Fetches the employee's <see cref="EmployeeShortProfile"/>.
        /// </summary>
        /// <param name="targetEmployeeNumber">Target employee number.</param>
        /// <param name="language">Defines the current language for the api results.</param>
        /// <param name="cancellationToken"></param>
        public async Task<EmployeeShortProfile> GetEmployeeShortProfileAsync(string targetEmployeeNumber, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/ShortProfile");
            return await SendRequestAsync<EmployeeShortProfile>(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }


        /// <summary>
        /// Fetches the employee's <see cref="Subordinate"/>s.
        /// </summary>
        /// <param name="targetEmployeeNumber">Target employee number.</param>
        /// <param name="language">Defines the current language for the api results.</param>
        /// <param name="cancellationToken"></param>
        public async Task<List<Subordinate>> GetEmployeeSubordinatesAsync(string targetEmployeeNumber, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/Subordinates");
            return await SendRequestAsync<List<Subordinate>>(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Fetches the employee's full concurrent output requests.
        /// </summary>
        /// <param name="targetEmployeeNumber">Target employee number.</param>
        /// <param name="pageNumber">The page number to be fetched to avoid large result sets.</param>
        /// <param name="pageSize">Page size to avoid large result sets.</param>
        /// <param name="language">Defines the current language for the api results.</param>
        /// <param name="cancellationToken"></param>
        public async Task<List<ConcurrentOutput>> GetEmployeeConcurrentOutputAsync(string targetEmployeeNumber, int pageNumber = 1, int pageSize = 999999, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            // By default the first page is requested with a page size of 999999, which in practice
            // asks for everything in one call. Lower the page size when result sets can be large.
            // This query string starts with "?", while the ones in other files do not, so how
            // BuildUri joins the two parts decides whether both forms work.
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/ConcurrentOutput", $"?pageNumber={pageNumber}&pageSize={pageSize}");
            return await SendRequestAsync<List<ConcurrentOutput>>(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }

        /// <summary>
        /// Builds the rest endpoint for the concurrent output request paysilp.
        /// </summary>
        /// <param name="targetEmployeeNumber">Target employee number.</param>
        /// <param name="requestID">The unique ID of the concurrent output request.</param>
        public FileDownloadEndpointInfo GetEmployeeConcurrentOutputDetailsEndpoint(string targetEmployeeNumber, long requestID, Language language = Language.English)
        {
            // This builds the same path that GetEmployeeConcurrentOutputDetailsAsync requests.
            // Keep the two in step so a client-side download hits the same resource.
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/ConcurrentOutput/{requestID}");

            return new FileDownloadEndpointInfo
            {
                Url = requestUri,
                Headers = GetRequiredHttpHeaders(language)
            };
        }

        /// <summary>
        /// Fetches the employee's concurrent output request PaySlip.
        /// </summary>
        /// <param name="targetEmployeeNumber">Target employee number.</param>
        /// <param name="requestID">The unique ID of the concurrent output request.</param>
        /// <param name="language">Defines the current language for the api results.</param>
        /// <param name="cancellationToken"></param>
        public async Task<FileStreamInfo> GetEmployeeConcurrentOutputDetailsAsync(string targetEmployeeNumber, long requestID, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/ConcurrentOutput/{requestID}");
            // The output is returned as a raw stream, because its content is a file and not JSON.
            return await GetStreamAsync(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }
        #endregion Employee
    }
}
