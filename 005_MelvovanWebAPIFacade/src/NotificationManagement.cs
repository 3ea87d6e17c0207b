/*
 * Wraps the notification and work-item request endpoints of the web API for one target employee.
 * It reads paged work items, one notification's details, pending requests and an employee picker
 * list, and it posts actions and escalations. Read calls send GET with no content. Action calls
 * serialize their request objects to JSON with Newtonsoft.Json and pass them as UTF-8
 * application/json content to the same inherited SendRequestAsync. The class keeps no state of its
 * own, so no call order is required here.
 */
using Melvovan.Models.Common;
using Melvovan.Models.NotificationsManagement;
using Melvovan.Shared;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Melvovan.WebAPI.Facade
{
    /// <summary>
    /// Service Library for communication with the Notifications Melvovan Web API
    /// </summary>
    public class NotificationManagement : BaseHttpService
    {
        #region Constructor

        public NotificationManagement(HttpServiceSettings settings) : base(settings) { }

        #endregion

        public async Task<List<WorkItem>> GetEmployeeWorkItemsAsync(string targetEmployeeNumber, int pageSize, int pageNumber, string notificationIDs = "", string deviceID = "", Language language = Language.English, CancellationToken cancellationToken = default)
        {
            // The parameters are ordered pageSize before pageNumber, the reverse of the query
            // string, so positional callers pass the size first. For example, pageSize 20 and
            // pageNumber 2 with the defaults give
            // pageNumber=2&pageSize=20&notificationIDs=&deviceID=, because the empty defaults
            // still emit their keys.
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/Requests/WorkItems", $"pageNumber={pageNumber}&pageSize={pageSize}&notificationIDs={notificationIDs}&deviceID={deviceID}");
            return await SendRequestAsync<List<WorkItem>>(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }

        public async Task<NotificationInfo> GetNotificationDetailsAsync(string targetEmployeeNumber, long notificationID, bool isPending, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            // A bool interpolates as True or False, so isPending true yields ?isPending=True.
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/Requests/{notificationID}", $"?isPending={isPending}");
            return await SendRequestAsync<NotificationInfo>(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }

        public async Task<GenericResult> SubmitWorkItemActionAsync(string targetEmployeeNumber, long notificationID, WorkItemActionRequest workItemActionRequest, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            // Writing the route's notificationID into the request object keeps the route and the
            // serialized body in agreement for this call. This changes the caller's object, and a
            // null request throws here before any request is sent.
            workItemActionRequest.NotificationID = notificationID;

            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/Requests/{notificationID}");
            var jsonToSerialize = JsonConvert.SerializeObject(workItemActionRequest);
            // The content goes in the argument slot that GET calls leave null, paired with
            // HttpMethod.Post.
            var content = new StringContent(jsonToSerialize, Encoding.UTF8, "application/json");

            return await SendRequestAsync<GenericResult>(requestUri, HttpMethod.Post, null, language, content, cancellationToken).ConfigureAwait(false);
        }

        public async Task<List<OperationError>> SubmitWorkItemsMultipleActionsAsync(string targetEmployeeNumber,List<WorkItemActionRequest> workItemActionRequests,
            Language language = Language.English, CancellationToken cancellationToken = default)
        {
            var requestUri = BuildUri(Settings.ServiceOrigin, $"Employee/{targetEmployeeNumber}/Requests");
            // The whole list is serialized as one JSON array and sent in a single POST. Unlike the
            // single-action call, no NotificationID is stamped onto the elements, so each must
            // already carry its own. The server's reply is read as a list of OperationError.
            var jsonToSerialize = JsonConvert.SerializeObject(workItemActionRequests);
            var content = new StringContent(jsonToSerialize, Encoding.UTF8, "application/json");

            return await SendRequestAsync<List<OperationError>>(requestUri, HttpMethod.Post, null, language, content, cancellationToken).ConfigureAwait(false);
        }

        public async Task<List<PendingRequest>> GetEmployeePendingRequestsAsync(string targetEmployeeNumber, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/Requests/Pending");
            return await SendRequestAsync<List<PendingRequest>>(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }


        public async Task<GenericResult> EscalatePendingRequestsAsync(string targetEmployeeNumber, long notificationID, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/Requests/{notificationID}/Escalate");
            // Escalation is a POST with no content; the route alone names the notification.
            return await SendRequestAsync<GenericResult>(requestUri, HttpMethod.Post, null, language, null, cancellationToken).ConfigureAwait(false);
        }

        public async Task<List<EmployeeListEntry>> GetEmployeeListAsync(string targetEmployeeNumber, long notificationID, string action, string searchExpression, SearchOperatorType searchOperator,
            int pageNumber = 1, int pageSize = 999999, Language language = Language.English, CancellationToken cancellationToken = default)
        {
            // searchOperator is an enum and interpolates as its member name; action and
            // searchExpression go in as given. The defaults, page 1 and size 999999, ask for the
            // first page.
            var requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/Requests/{notificationID}/EmployeesList", 
                $"?action={action}&searchExpression={searchExpression}&searchOperator={searchOperator}&pageNumber={pageNumber}&pageSize={pageSize}");

            return await SendRequestAsync<List<EmployeeListEntry>>(requestUri, HttpMethod.Get, null, language, null, cancellationToken).ConfigureAwait(false);
        }
    }
}
