// Stand-in for the app's web API (stubs/Server): work items, pending requests and self-services.
// The handlers read the request and hand it to the workflow in ServerState (Workflow.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Newtonsoft.Json;
using Melvovan.Models.Common;
using Melvovan.Models.NotificationsManagement;
using Melvovan.Models.SelfService;

namespace Melvovan.Server
{
    public static class WorkflowEndpoints
    {
        public static void Map(WebApplication app)
        {
            #region Work items and pending requests

            app.MapGet("/Employee/{emp}/Requests/WorkItems", (HttpContext context, ServerState state, string emp) =>
            {
                var problem = Self(context, emp);
                return problem ?? Http.Json(ServerState.Page(state.WorkItems(Http.Caller(context), Http.Param(context.Request, "notificationIDs"), Http.IsArabic(context.Request)),
                    Http.IntParam(context.Request, "pageNumber", 1), Http.IntParam(context.Request, "pageSize", 999999)));
            });
            app.MapGet("/Employee/{emp}/Requests/Pending", (HttpContext context, ServerState state, string emp) =>
            {
                return Self(context, emp) ?? Http.Json(state.PendingRequests(Http.Caller(context), Http.IsArabic(context.Request)));
            });
            app.MapGet("/Employee/{emp}/Requests/{notificationID:long}", (HttpContext context, ServerState state, string emp, long notificationID) =>
            {
                var problem = Self(context, emp);
                if (problem != null)
                    return problem;
                var isPending = string.Equals(Http.Param(context.Request, "isPending"), "true", StringComparison.OrdinalIgnoreCase);
                var info = state.NotificationDetails(Http.Caller(context), notificationID, isPending, Http.IsArabic(context.Request));
                return info == null ? NotificationNotFound(notificationID) : Http.Json(info);
            });
            app.MapPost("/Employee/{emp}/Requests/{notificationID:long}", async (HttpContext context, ServerState state, string emp, long notificationID) =>
            {
                var problem = Self(context, emp);
                if (problem != null)
                    return problem;
                if (state.FindWorkItem(Http.Caller(context), notificationID) == null)
                    return NotificationNotFound(notificationID);
                var action = await Http.ReadBody<WorkItemActionRequest>(context.Request);
                if (action == null)
                    return Http.Error(400, "The action is missing.");
                action.NotificationID = notificationID;
                return Http.Json(new GenericResult() { Result = state.Act(Http.Caller(context), action) });
            });
            app.MapPost("/Employee/{emp}/Requests", async (HttpContext context, ServerState state, string emp) =>
            {
                var problem = Self(context, emp);
                if (problem != null)
                    return problem;
                var actions = await Http.ReadBody<List<WorkItemActionRequest>>(context.Request);
                if (actions == null)
                    return Http.Error(400, "The actions are missing.");
                // One answer per action; an empty ErrorMessage means it was done.
                return Http.Json(actions.Select(a => new OperationError() { ItemID = a.NotificationID.ToString(), ErrorMessage = state.Act(Http.Caller(context), a) }).ToList());
            });
            app.MapPost("/Employee/{emp}/Requests/{notificationID:long}/Escalate", (HttpContext context, ServerState state, string emp, long notificationID) =>
            {
                var problem = Self(context, emp);
                if (problem != null)
                    return problem;
                var result = state.Escalate(Http.Caller(context), notificationID);
                return result == null ? NotificationNotFound(notificationID) : Http.Json(new GenericResult() { Result = result });
            });
            app.MapGet("/Employee/{emp}/Requests/{notificationID:long}/EmployeesList", (HttpContext context, ServerState state, string emp, long notificationID) =>
            {
                var problem = Self(context, emp);
                if (problem != null)
                    return problem;
                if (state.FindWorkItem(Http.Caller(context), notificationID) == null)
                    return NotificationNotFound(notificationID);
                return Http.Json(state.EmployeesList(Http.Caller(context), Http.Param(context.Request, "searchExpression"), Http.Param(context.Request, "searchOperator"),
                    Http.IntParam(context.Request, "pageNumber", 1), Http.IntParam(context.Request, "pageSize", 999999)));
            });

            #endregion

            #region Self-services

            app.MapGet("/Employee/{emp}/SelfService", (HttpContext context, ServerState state, string emp) =>
            {
                EmployeeRecord employee;
                return ApiEndpoints.InLine(context, state, emp, out employee) ?? Http.Json(state.Data.SelfServices.Select(s => s.Service).ToList());
            });
            app.MapPost("/Employee/{emp}/SelfService/{serviceID}/Sync", async (HttpContext context, ServerState state, string emp, string serviceID) =>
            {
                EmployeeRecord employee;
                ServiceRecord service;
                var problem = Service(context, state, emp, serviceID, out employee, out service);
                if (problem != null)
                    return problem;
                var request = await Http.ReadBody<SelfServiceRequest>(context.Request) ?? new SelfServiceRequest();
                return Http.Json(state.Sync(Http.Caller(context), employee, service, request, Http.IsArabic(context.Request)));
            });
            app.MapPost("/Employee/{emp}/SelfService/{serviceID}/Sync/{fieldCode}", (HttpContext context, ServerState state, string emp, string serviceID, string fieldCode) =>
            {
                EmployeeRecord employee;
                ServiceRecord service;
                var problem = Service(context, state, emp, serviceID, out employee, out service);
                if (problem != null)
                    return problem;
                // The body holds the form's values; the lists here do not depend on them.
                var values = state.FieldValues(service, fieldCode, Http.Param(context.Request, "searchExpression"), Http.Param(context.Request, "searchOperator"),
                    Http.IntParam(context.Request, "pageNumber", 1), Http.IntParam(context.Request, "pageSize", 999999), Http.IsArabic(context.Request));
                return values == null ? Http.Error(404, string.Format("Field {0} has no list of values.", fieldCode)) : Http.Json(values);
            });
            app.MapPost("/Employee/{emp}/SelfService/{serviceID}", async (HttpContext context, ServerState state, string emp, string serviceID) =>
            {
                EmployeeRecord employee;
                ServiceRecord service;
                var problem = Service(context, state, emp, serviceID, out employee, out service);
                if (problem != null)
                    return problem;
                var request = await Http.ReadBody<SelfServiceRequest>(context.Request);
                if (request == null)
                    return Http.Error(400, "The request is missing.");
                return Http.Json(state.Submit(Http.Caller(context), employee, service, request));
            });
            app.MapGet("/Employee/{emp}/SelfService/{serviceID}/Attachments/Download/{mediaID:long}", (HttpContext context, ServerState state, string emp, string serviceID, long mediaID) =>
            {
                var attachment = state.FindAttachment(mediaID, Http.Param(context.Request, "selfServiceRequestID"), Http.IntParam(context.Request, "sequence", -1));
                if (attachment == null || attachment.Content == null)
                    return Http.Error(404, "The attachment was not found.");
                return Results.File(attachment.Content, string.IsNullOrWhiteSpace(attachment.Info.ContentType) ? "application/octet-stream" : attachment.Info.ContentType, attachment.Info.FileName);
            });
            app.MapPost("/Employee/{emp}/SelfService/{serviceID}/Attachments/Process", async (HttpContext context, ServerState state, string emp, string serviceID) =>
            {
                EmployeeRecord employee;
                ServiceRecord service;
                var problem = Service(context, state, emp, serviceID, out employee, out service);
                if (problem != null)
                    return problem;
                SelfServiceRequestAttachmentAction action;
                if (!Enum.TryParse(Http.Param(context.Request, "action"), true, out action))
                    return Http.Error(400, "The action must be Add, Update or Delete.");
                if (!context.Request.HasFormContentType)
                    return Http.Error(400, "The attachment must come as multipart form data.");

                var form = await context.Request.ReadFormAsync();
                var info = JsonConvert.DeserializeObject<SelfServiceRequestAttachment>(form["attachment"].ToString());
                var file = form.Files.GetFile("file");
                byte[] content = null;
                if (file != null)
                {
                    using (var stream = new MemoryStream())
                    {
                        await file.CopyToAsync(stream);
                        content = stream.ToArray();
                    }
                }
                return Http.Json(new GenericResult() { Result = state.ProcessAttachment(service, info, action, content, file?.ContentType) });
            });
            app.MapGet("/Employee/{emp}/SelfService/{serviceID}/Transactions", (HttpContext context, ServerState state, string emp, string serviceID) =>
            {
                EmployeeRecord employee;
                ServiceRecord service;
                return Service(context, state, emp, serviceID, out employee, out service) ?? Http.Json(ServerState.Page(state.Transactions(Http.Caller(context), employee, service, Http.IsArabic(context.Request)),
                    Http.IntParam(context.Request, "pageNumber", 1), Http.IntParam(context.Request, "pageSize", 999999)));
            });
            app.MapGet("/Employee/{emp}/SelfService/{serviceID}/Transactions/{transactionID:long}", (HttpContext context, ServerState state, string emp, string serviceID, long transactionID) =>
            {
                EmployeeRecord employee;
                ServiceRecord service;
                var problem = Service(context, state, emp, serviceID, out employee, out service);
                if (problem != null)
                    return problem;
                var transaction = state.Transaction(Http.Caller(context), employee, service, transactionID, Http.IsArabic(context.Request));
                return transaction == null ? Http.Error(404, string.Format("Transaction {0} was not found.", transactionID)) : Http.Json(transaction);
            });

            #endregion
        }

        #region Helpers

        /// <summary>
        /// Work items and pending requests are the signed-in employee's own.
        /// </summary>
        private static IResult Self(HttpContext context, string emp)
        {
            return string.Equals(Http.Caller(context).Number, emp, StringComparison.OrdinalIgnoreCase) ? null : Http.Error(403, "You may only see your own requests and work items.");
        }

        private static IResult NotificationNotFound(long notificationID)
        {
            return Http.Error(404, string.Format("Notification {0} was not found.", notificationID));
        }

        private static IResult Service(HttpContext context, ServerState state, string emp, string serviceID, out EmployeeRecord employee, out ServiceRecord service)
        {
            service = null;
            var problem = ApiEndpoints.InLine(context, state, emp, out employee);
            if (problem != null)
                return problem;
            service = state.FindService(serviceID);
            return service == null ? Http.Error(404, string.Format("Self-service {0} was not found.", serviceID)) : null;
        }

        #endregion
    }
}
