/*
 * Calls the employee self-service endpoints under /Employee/{number}/SelfService. It lists
 * services, reads one, syncs a request or a single field, submits a request, handles attachments
 * and reads transactions. Each method builds its URI from Settings.ServiceOrigin with BuildUri and
 * passes the call to the inherited SendRequestAsync or GetStreamAsync. Request bodies are
 * serialized to UTF-8 JSON with Newtonsoft, except attachments, which go as multipart form data.
 * Only GetEmployeeAvailableSelfServices does work on the client, filtering and ordering the list
 * it receives.
 */
using Melvovan.Models.Common;
using Melvovan.Models.SelfService;
using Melvovan.Shared;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Melvovan.WebAPI.Facade
{
    public class SelfServiceManagement : BaseHttpService
    {
        public SelfServiceManagement(HttpServiceSettings settings) : base(settings) { }

        /// <summary>
        /// Fetches the whole list for the employee, then narrows it locally. A null, empty or
        /// whitespace parentID or searchExpression is ignored, so the defaults return every
        /// service.
        /// </summary>
        public async Task<List<EmployeeSelfService>?> GetEmployeeAvailableSelfServices(string targetEmployeeNumber, string parentID = "",
            string searchExpression = "", Language language = Language.English,
            CancellationToken cancellationToken = default)
        {
            string requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/SelfService");

            List<EmployeeSelfService> selfServices = await SendRequestAsync<List<EmployeeSelfService>>(requestUri, HttpMethod.Get,
                null, language, null, cancellationToken);

            // A null response is returned as null, not as an empty list.
            if (selfServices != null)
            {
                if (!string.IsNullOrWhiteSpace(parentID))
                {
                    // ParentID is compared with ordinal, case-sensitive string equality, so only
                    // services whose ParentID exactly equals parentID are kept.
                    selfServices = selfServices.Where(service => service.ParentID == parentID).ToList();
                }

                if (!string.IsNullOrWhiteSpace(searchExpression))
                {
                    // Only the description in the requested language is searched: Arabic checks
                    // DescriptionAR, and any other language checks DescriptionEN. Both sides are
                    // lowercased, so 'leave' matches 'Annual Leave' as a substring.
                    if (language == Language.Arabic)
                    {
                        selfServices = selfServices.Where(service => service.DescriptionAR.ToLower().Contains(searchExpression.ToLower())).ToList();
                    }
                    else
                    {
                        selfServices = selfServices.Where(service => service.DescriptionEN.ToLower().Contains(searchExpression.ToLower())).ToList();
                    }
                }

                // Sorting by Sequence runs after filtering. OrderBy is stable, so services with
                // equal Sequence keep the order in which the server sent them.
                selfServices = selfServices.OrderBy(service => service.Sequence).ToList();
            }

            return selfServices;
        }

        public async Task<EmployeeSelfService?> GetEmployeeSelfServiceDetails(string targetEmployeeNumber, string selfServiceID,
            Language language = Language.English, CancellationToken cancellationToken = default)
        {
            string requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/SelfService/{selfServiceID}");

            return await SendRequestAsync<EmployeeSelfService>(requestUri, HttpMethod.Get,
                       null, language, null, cancellationToken)
                ;
        }

        /// <summary>
        /// Has the same URI as SubmitSelfServiceRequestAsync plus a /Sync suffix. The reply is read
        /// as SelfServiceRequestSync instead of SelfServiceResponse.
        /// </summary>
        public async Task<SelfServiceRequestSync?> SyncSelfServiceRequestAsync(string targetEmployeeNumber, string selfServiceID,
            SelfServiceRequest selfServiceRequest, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            string requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/SelfService/{selfServiceID}/Sync");

            var requestContent = new StringContent(JsonConvert.SerializeObject(selfServiceRequest),
                Encoding.UTF8, "application/json");

            return await SendRequestAsync<SelfServiceRequestSync>(requestUri, HttpMethod.Post,
                null, language, requestContent, cancellationToken);
        }

        /// <summary>
        /// All current field values are posted as a JSON dictionary, the queried field is named by
        /// fieldCode in the path, and the search and paging options go in the query string.
        /// </summary>
        public async Task<List<ListOfValuesEntry>?> SyncSelfServiceRequestFieldAsync(string targetEmployeeNumber, string selfServiceID,
            string fieldCode, Dictionary<string, RequestField> requestFields, string searchExpression = "",
            SearchOperatorType searchOperator = SearchOperatorType.Like, int pageNumber = 1, int pageSize = 999999,
            string contextFieldValue = "", Language language = Language.English, CancellationToken cancellationToken = default)
        {
            // Values are interpolated as they are, and the enum prints by name. With the defaults
            // the query is
            // ?searchExpression=&searchOperator=Like&pageNumber=1&pageSize=999999&contextFieldValue=.
            string requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/SelfService/{selfServiceID}/Sync/{fieldCode}",
                $"?searchExpression={searchExpression}&searchOperator={searchOperator}&pageNumber={pageNumber}&pageSize={pageSize}&contextFieldValue={contextFieldValue}");

            var requestContent = new StringContent(JsonConvert.SerializeObject(requestFields),
                Encoding.UTF8, "application/json");

            return await SendRequestAsync<List<ListOfValuesEntry>>(requestUri, HttpMethod.Post,
                null, language, requestContent, cancellationToken);
        }

        /// <summary>
        /// Uses the same URI as GetEmployeeSelfServiceDetails; POST rather than GET is the only
        /// difference in the request line.
        /// </summary>
        public async Task<SelfServiceResponse?> SubmitSelfServiceRequestAsync(string targetEmployeeNumber, string selfServiceID,
            SelfServiceRequest selfServiceRequest, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            string requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/SelfService/{selfServiceID}");

            var requestContent = new StringContent(JsonConvert.SerializeObject(selfServiceRequest),
                Encoding.UTF8, "application/json");

            return await SendRequestAsync<SelfServiceResponse>(requestUri, HttpMethod.Post,
                null, language, requestContent, cancellationToken);
        }

        /// <summary>
        /// Builds the download URL without sending anything. With mediaID 42 and the defaults, it
        /// ends /Attachments/Download/42?selfServiceRequestID=&amp;sequence=-1.
        /// </summary>
        public FileDownloadEndpointInfo GetAttachmentEndpoint(string targetEmployeeNumber, string selfServiceID, long mediaID, string selfServiceRequestID = "",
            int sequence = -1, Language language = Language.English)
        {
            string requestUri = BuildUri(Settings.ServiceOrigin,
                $"/Employee/{targetEmployeeNumber}/SelfService/{selfServiceID}/Attachments/Download/{mediaID}",
                $"?selfServiceRequestID={selfServiceRequestID}&sequence={sequence}");

            return new FileDownloadEndpointInfo
            {
                Url = requestUri,
                Headers = GetRequiredHttpHeaders(language)
            };
        }

        /// <summary>
        /// Uses the same URI as GetAttachmentEndpoint, but fetches it here through GetStreamAsync
        /// and returns a nullable FileStreamInfo.
        /// </summary>
        public async Task<FileStreamInfo?> GetAttachmentAsync(string targetEmployeeNumber, string selfServiceID, long mediaID, string selfServiceRequestID = "",
            int sequence = -1, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            string requestUri = BuildUri(Settings.ServiceOrigin,
                $"/Employee/{targetEmployeeNumber}/SelfService/{selfServiceID}/Attachments/Download/{mediaID}",
                $"?selfServiceRequestID={selfServiceRequestID}&sequence={sequence}");

            return await GetStreamAsync(requestUri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        /// <summary>
        /// The action enum goes in the query string by name. The attachment metadata and the
        /// optional file go as multipart parts named attachment and file.
        /// </summary>
        public async Task<GenericResult?> ProcessAttachmentAsync(string targetEmployeeNumber, string selfServiceID, SelfServiceRequestAttachment attachment,
            SelfServiceRequestAttachmentAction action, Stream attachmentFileContent = null, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            string requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/SelfService/{selfServiceID}/Attachments/Process",
                $"?action={action}");

            // The request ID is used as the multipart boundary string when it is valid as a
            // boundary; a blank or over-long ID falls back to a generated boundary.
            MultipartFormDataContent multipartContent =
                string.IsNullOrWhiteSpace(attachment.SelfServiceRequestID) || attachment.SelfServiceRequestID.Length > 70
                    ? new MultipartFormDataContent()
                    : new MultipartFormDataContent(attachment.SelfServiceRequestID);

            // The metadata part is built without an explicit encoding or media type, so it carries
            // StringContent's default text/plain type rather than application/json.
            multipartContent.Add(new StringContent(JsonConvert.SerializeObject(attachment)), "attachment");

            // When no stream is given, only the metadata part is sent. StreamContent wraps the
            // caller's stream and reads it when the request body is written.
            if (attachmentFileContent != null)
            {
                multipartContent.Add(new StreamContent(attachmentFileContent), "file", attachment.FileName);
            }

            return await SendRequestAsync<GenericResult>(requestUri, HttpMethod.Post, null,
                language, multipartContent, cancellationToken);
        }

        /// <summary>
        /// The paging values go into the query; with the defaults it is
        /// ?pageNumber=1&amp;pageSize=999999.
        /// </summary>
        public async Task<List<EmployeeTransaction>> GetEmployeeSelfServiceTransactions(string targetEmployeeNumber, string selfServiceID,
            int pageNumber = 1, int pageSize = 999999, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            string requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/SelfService/{selfServiceID}/Transactions",
                $"?pageNumber={pageNumber}&pageSize={pageSize}");

            return await SendRequestAsync<List<EmployeeTransaction>>(requestUri, HttpMethod.Get,
                       null, language, null, cancellationToken)
                ;
        }

        /// <summary>
        /// Fetches one transaction by its numeric ID, appended after the same /Transactions path
        /// that the list call uses.
        /// </summary>
        public async Task<EmployeeTransaction?> GetEmployeeSelfServiceTransactionDetails(string targetEmployeeNumber, string selfServiceID, long transactionID,
            Language language = Language.English, CancellationToken cancellationToken = default)
        {
            string requestUri = BuildUri(Settings.ServiceOrigin,
                $"/Employee/{targetEmployeeNumber}/SelfService/{selfServiceID}/Transactions/{transactionID}");

            return await SendRequestAsync<EmployeeTransaction>(requestUri, HttpMethod.Get, null, language, null, cancellationToken);
        }
    }
}
