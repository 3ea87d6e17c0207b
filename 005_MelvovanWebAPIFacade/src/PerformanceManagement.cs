/*
 * Exposes the performance-management endpoints of a remote HTTP API as async client methods for
 * objectives, appraisals, competencies, scores, reporting charts, approvals and feedback. Each
 * method does two steps. First it builds a URI from Settings.ServiceOrigin, a path rooted at
 * /Employee/{targetEmployeeNumber}/PerformanceManagement and, for some reads, a query string. Then
 * it hands that URI to the inherited SendRequestAsync with an HTTP verb, the caller's language and
 * the cancellation token. Reads use GET with no body, and writes use POST with the model
 * serialized to UTF-8 JSON by Newtonsoft.Json. The class holds no fields of its own, so the only
 * state its methods share is the settings given to the constructor, and the class itself imposes
 * no order of calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

using Newtonsoft.Json;

using Melvovan.Models.Common;
using Melvovan.Models.PerformanceManagement;
using Melvovan.Models.PerformanceManagement.ViewModels;
using Melvovan.Shared;

namespace Melvovan.WebAPI.Facade
{
    /// <summary>
    /// Derives from BaseHttpService, which supplies Settings, BuildUri and SendRequestAsync. This
    /// class adds only endpoint paths, query strings and JSON payloads, so a new endpoint is added
    /// by copying the GET or POST pattern of a neighbouring method.
    /// </summary>
    public class PerformanceManagement : BaseHttpService
    {
        /// <summary>
        /// Passes the settings straight to the base class. The Settings.ServiceOrigin that every
        /// method reads comes from this object, so all requests from one instance go to the same
        /// origin.
        /// </summary>
        public PerformanceManagement(HttpServiceSettings settings) : base(settings) { }

        #region Objectives
        // GET Objectives
        public async Task<IEnumerable<ObjectiveViewModel>> GetObjectivesAsync(string targetEmployeeNumber, long? appraisalId, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // The optional appraisalId becomes the query argument. A value of 42 gives
            // "?appraisalId=42", while null passes string.Empty, so the request carries no
            // appraisal filter. Callers must still pass the argument explicitly, because it has no
            // default here.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Objectives", appraisalId.HasValue ? $"?appraisalId={appraisalId}" : string.Empty);
            // GET with no body, since the content argument is null. The generic argument fixes the
            // awaited result type, and the cancellation token is forwarded so the caller can
            // abandon the request.
            return await SendRequestAsync<IEnumerable<ObjectiveViewModel>>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // GET Objective
        public async Task<ObjectiveViewModel> GetObjectiveAsync(string targetEmployeeNumber, long objectiveId, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // The required objectiveId is interpolated as a path segment, so an id of 7 yields
            // ".../PerformanceManagement/Objectives/7" with no query string.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Objectives/{objectiveId}");
            return await SendRequestAsync<ObjectiveViewModel>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // GET MyEmployeesObjectives
        public async Task<IEnumerable<ObjectiveGroupViewModel>> GetMyEmployeesObjectivesAsync(string targetEmployeeNumber, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Passes null for the query argument, where sibling methods pass string.Empty or omit
            // it. How BuildUri treats these cases is decided in the base class, so keep the form
            // consistent when editing.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Objectives/MyTeam", null);
            return await SendRequestAsync<IEnumerable<ObjectiveGroupViewModel>>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // GET MyEmployeesObjectives Status Chart
        public async Task<StatusChartViewModel<ObjectiveStatusViewModel>> GetMyEmployeesObjectivesStatusChartAsync(string targetEmployeeNumber, long? appraisalId, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Team view of the objective status chart. It differs from
            // GetObjectivesStatusChartAsync only in the MyTeamStatusChart segment and shares the
            // same optional appraisalId query and result type.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Objectives/MyTeamStatusChart", appraisalId.HasValue ? $"?appraisalId={appraisalId}" : string.Empty);
            return await SendRequestAsync<StatusChartViewModel<ObjectiveStatusViewModel>>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // GET Objectives Status Chart
        public async Task<StatusChartViewModel<ObjectiveStatusViewModel>> GetObjectivesStatusChartAsync(string targetEmployeeNumber, long? appraisalId, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Status chart for the target employee's own objectives. A null appraisalId drops the
            // query entirely, just as in GetObjectivesAsync.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Objectives/StatusChart", appraisalId.HasValue ? $"?appraisalId={appraisalId}" : string.Empty);
            return await SendRequestAsync<StatusChartViewModel<ObjectiveStatusViewModel>>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // GET Objective Track
        public async Task<ObjectiveTrackDetailsViewModel> GetObjectiveTrackAsync(string targetEmployeeNumber, long objectiveId, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // The path segment is Timeline, although the method and result type speak of a track.
            // Both this read and SetObjectiveTrackAsync address the objective by its id segment.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Objectives/{objectiveId}/Timeline");
            return await SendRequestAsync<ObjectiveTrackDetailsViewModel>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // POST Set Objective Track
        public async Task<string> SetObjectiveTrackAsync(string targetEmployeeNumber, ObjectiveTrackSetModel model, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // The objective id is read from model.ObjectiveId, so a null model throws
            // NullReferenceException here, before any request is built or sent.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Objectives/{model.ObjectiveId}/SetTrack");

            // The whole model is serialized, so ObjectiveId travels both in the path and in the
            // JSON body. The body is UTF-8 encoded with the application/json media type.
            HttpContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            // POST with the JSON body. The response is requested as a string and returned
            // unchanged to the caller.
            return await SendRequestAsync<string>(uri, HttpMethod.Post, null, language, content, cancellationToken);
        }
        #endregion

        #region Appraisals
        // GET Appraisals
        public async Task<IEnumerable<AppraisalViewModel>> GetAppraisalsAsync(string targetEmployeeNumber, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Lists every appraisal the service returns for the employee. It takes no filter and
            // no query string.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Appraisals");
            return await SendRequestAsync<IEnumerable<AppraisalViewModel>>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // GET Current Appraisal
        public async Task<AppraisalViewModel> GetCurrentAppraisalAsync(string targetEmployeeNumber, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Fixed Current segment. It reaches the same path that GetAppraisalAsync builds when
            // its appraisalId is null.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Appraisals/Current");
            return await SendRequestAsync<AppraisalViewModel>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // GET Appraisal
        public async Task<AppraisalViewModel> GetAppraisalAsync(string targetEmployeeNumber, long? appraisalId, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // The conditional picks the last segment. For 42 the path ends ".../Appraisals/42/"
            // with a trailing slash, and for null it ends ".../Appraisals/Current", matching
            // GetCurrentAppraisalAsync.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Appraisals/{(appraisalId.HasValue ? $"{appraisalId}/" : "Current")}");
            return await SendRequestAsync<AppraisalViewModel>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // GET Appraisal Detailed View
        public async Task<AppraisalDetailedViewModel> GetAppraisalDetailedViewAsync(string targetEmployeeNumber, long? appraisalId, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // An id adds a segment plus a slash before DetailedView. For 42 the path is
            // ".../Appraisals/42/DetailedView", and for null it is ".../Appraisals/DetailedView".
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Appraisals/{(appraisalId.HasValue ? $"{appraisalId}/" : "")}DetailedView");
            return await SendRequestAsync<AppraisalDetailedViewModel>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // POST Update Appraisal
        public async Task<object> UpdateAppraisalAsync(string targetEmployeeNumber, AppraisalUpdateModel model, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Takes the id from model.AppraisalID, spelled with capital ID in this model. The
            // model must therefore be non-null before the URI can be built.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Appraisals/{model.AppraisalID}/Update");

            // Serializes the full update model as the UTF-8 JSON request body.
            HttpContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            // The request is typed as string, but the method is declared Task<object>. The awaited
            // string is returned as object, so callers that need text must cast it.
            return await SendRequestAsync<string>(uri, HttpMethod.Post, null, language, content, cancellationToken);
        }
        #endregion

        #region Competencies

        // GET Competencies
        public async Task<IEnumerable<CompetencyViewModel>> GetCompetenciesAsync(string targetEmployeeNumber, long? appraisalId = null, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Here appraisalId defaults to null, so callers may omit it. An omitted or null value
            // sends no query, and a value of 5 sends "?appraisalId=5".
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Competencies", appraisalId.HasValue ? $"?appraisalId={appraisalId}" : string.Empty);
            return await SendRequestAsync<IEnumerable<CompetencyViewModel>>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // GET Competency
        public async Task<CompetencyViewModel> GetCompetencyAsync(string targetEmployeeNumber, long competenceElementId, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Fetches one competency by its element id, placed as the final path segment.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Competencies/{competenceElementId}");
            return await SendRequestAsync<CompetencyViewModel>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // POST Add Objective
        public async Task<string> AddObjectiveAsync(string targetEmployeeNumber, ObjectiveAddModel model, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Sits in the Competencies region but posts to the Objectives/Add path. No id appears
            // in the path, so the new objective is described only by the JSON body.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Objectives/Add");

            // The add model is serialized in full as UTF-8 JSON.
            HttpContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            return await SendRequestAsync<string>(uri, HttpMethod.Post, null, language, content, cancellationToken);
        }

        // POST Update Objective
        public async Task<object> UpdateObjectiveAsync(string targetEmployeeNumber, ObjectiveUpdateModel model, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Update and Rate take the same ObjectiveUpdateModel and differ only in the final
            // Update or Rate segment. Picking the wrong method sends the same body to the other
            // endpoint.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Objectives/{model.ObjectiveId}/Update");

            // The update body is the full serialized model.
            HttpContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            // Returns the string response typed as object, as UpdateAppraisalAsync does.
            return await SendRequestAsync<string>(uri, HttpMethod.Post, null, language, content, cancellationToken);
        }

        // POST Rate Objective
        public async Task<object> RateObjectiveAsync(string targetEmployeeNumber, ObjectiveUpdateModel model, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Rating goes to the Rate segment with an ObjectiveUpdateModel body, so any rating
            // data must live on that model.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Objectives/{model.ObjectiveId}/Rate");

            // Serializes the rating payload as UTF-8 JSON.
            HttpContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            return await SendRequestAsync<string>(uri, HttpMethod.Post, null, language, content, cancellationToken);
        }

        // POST Delete Objective
        public async Task<string> DeleteObjectiveAsync(string targetEmployeeNumber, ObjectiveDeleteModel model, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Deletion is sent as a POST to a Delete segment, not with the HTTP DELETE verb. The
            // id comes from model.ObjectiveID, spelled differently from ObjectiveId on the other
            // objective models.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Objectives/{model.ObjectiveID}/Delete");

            // The delete model itself is serialized and sent as the request body.
            HttpContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            return await SendRequestAsync<string>(uri, HttpMethod.Post, null, language, content, cancellationToken);
        }

        // POST Update Competency
        public async Task<object> UpdateCompetencyAsync(string targetEmployeeNumber, CompetencyUpdateModel model, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Update and Rate for competencies share CompetencyUpdateModel and its CompetencyId
            // property. They differ only in the final path segment.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Competencies/{model.CompetencyId}/Update");

            // Serializes the competency update as UTF-8 JSON.
            HttpContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            return await SendRequestAsync<string>(uri, HttpMethod.Post, null, language, content, cancellationToken);
        }

        // POST Rate Competency
        public async Task<object> RateCompetencyAsync(string targetEmployeeNumber, CompetencyUpdateModel model, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Rating reuses the update model, so the rating fields travel on
            // CompetencyUpdateModel.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Competencies/{model.CompetencyId}/Rate");

            // Sends the full model body for the rating request.
            HttpContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            return await SendRequestAsync<string>(uri, HttpMethod.Post, null, language, content, cancellationToken);
        }

        // POST Delete Competency
        public async Task<string> DeleteCompetencyAsync(string targetEmployeeNumber, CompetencyDeleteModel model, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // The delete model exposes CompetencyElementID rather than CompetencyId, and that
            // value becomes the path segment. Like the objective delete, this request is a POST.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Competencies/{model.CompetencyElementID}/Delete");

            // Serializes the competency delete model as the request body.
            HttpContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            return await SendRequestAsync<string>(uri, HttpMethod.Post, null, language, content, cancellationToken);
        }
        #endregion

        // GET Lookups
        public async Task<IEnumerable<Lookup>> GetLookupsAsync(string targetEmployeeNumber, string lookupType, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // lookupType is inserted as a path segment exactly as given. A null value leaves the
            // path ending in "Lookups/".
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Lookups/{lookupType}");
            return await SendRequestAsync<IEnumerable<Lookup>>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        #region Actions

        // GET Appraisal Actions
        public async Task<AppraisalActions> GetAppraisalActionsAsync(string targetEmployeeNumber, long appraisalId, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Uses the Period/AppraisalActions path with a required long id. Unlike most appraisal
            // reads, this path does not sit under Appraisals.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Period/AppraisalActions/{appraisalId}");
            return await SendRequestAsync<AppraisalActions>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // POST Submit Mid Evaluation
        public async Task<string> SubmitMidEvaluationAsync(string targetEmployeeNumber, EvaluationSubmitModel model, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // The path carries no appraisal id, so the EvaluationSubmitModel body alone identifies
            // what is submitted. The same model type is used for the final submission.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/SubmitMidEvaluation");

            // Serializes the evaluation model as the UTF-8 JSON body.
            HttpContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            return await SendRequestAsync<string>(uri, HttpMethod.Post, null, language, content, cancellationToken);
        }

        // POST Submit Evaluation
        public async Task<string> SubmitEvaluationAsync(string targetEmployeeNumber, EvaluationSubmitModel model, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Differs from SubmitMidEvaluationAsync only in the SubmitEvaluation segment, with the
            // same model type and the same string result.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/SubmitEvaluation");

            // Serializes the same EvaluationSubmitModel shape for the final evaluation.
            HttpContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            return await SendRequestAsync<string>(uri, HttpMethod.Post, null, language, content, cancellationToken);
        }

        // GET Appraisal Plan Period
        public async Task<string> GetAppraisalPlanPeriodAsync(string targetEmployeeNumber, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // GET whose result is requested as a plain string rather than a view model.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Appraisals/PlanPeriod");
            return await SendRequestAsync<string>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // GET Appraisal Score
        public async Task<int?> GetAppraisalScoreAsync(string targetEmployeeNumber, long appraisalId, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // The score is requested as int?, so a null result can reach the caller instead of a
            // number. Callers must check HasValue before use.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Appraisals/{appraisalId}/Score");
            return await SendRequestAsync<int?>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // GET Objective Score
        public async Task<int?> GetObjectiveScoreAsync(string targetEmployeeNumber, long objectiveId, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Per-objective score for an objective id placed in the path, returned as int?.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Objectives/{objectiveId}/Score");
            return await SendRequestAsync<int?>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // GET Objectives Score
        public async Task<int?> GetObjectivesTotalScoreAsync(string targetEmployeeNumber, long? appraisalId = null, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Total objectives score. Here appraisalId defaults to null, which omits the query,
            // while 3 adds "?appraisalId=3".
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Objectives/TotalScore", appraisalId.HasValue ? $"?appraisalId={appraisalId}" : string.Empty);
            return await SendRequestAsync<int?>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // GET Competency Score
        public async Task<int?> GetCompetencyScoreAsync(string targetEmployeeNumber, long competenceElementId, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Per-competency score keyed by the competence element id. The result is nullable, as
            // with the other score reads.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Competencies/{competenceElementId}/Score");
            return await SendRequestAsync<int?>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // GET Competencies Score
        public async Task<int?> GetCompetenciesTotalScoreAsync(string targetEmployeeNumber, long? appraisalId = null, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Total competencies score, with the same optional appraisalId query rule as
            // GetObjectivesTotalScoreAsync.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Competencies/TotalScore", appraisalId.HasValue ? $"?appraisalId={appraisalId}" : string.Empty);
            return await SendRequestAsync<int?>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }
        #endregion

        #region Reporting

        // GET Appraisal History
        public async Task<AppraisalHistoryChartViewModel> GetAppraisalHistoryChartAsync(string targetEmployeeNumber, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Appraisal history chart for the target employee. It takes no query arguments.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Appraisals/HistoryChart");
            return await SendRequestAsync<AppraisalHistoryChartViewModel>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // GET Appraisal Team History
        public async Task<AppraisalTeamHistoryChartViewModel> GetAppraisalTeamHistoryChartAsync(string targetEmployeeNumber, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Team counterpart of the history chart, served from the TeamHistoryChart segment.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Appraisals/TeamHistoryChart");
            return await SendRequestAsync<AppraisalTeamHistoryChartViewModel>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // GET Appraisal Team Status Chart
        public async Task<StatusChartViewModel<AppraisalStatusViewModel>> GetAppraisalTeamStatusChartAsync(string targetEmployeeNumber, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Reuses StatusChartViewModel with AppraisalStatusViewModel entries, the same generic
            // chart shape that the objective status charts use.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Appraisals/TeamStatusChart");
            return await SendRequestAsync<StatusChartViewModel<AppraisalStatusViewModel>>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // GET Appraisal Team History Details
        public async Task<AppraisalTeamHistoryDetailsViewModel> GetAppraisalTeamHistoryDetailsAsync(string targetEmployeeNumber, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Detail rows behind the team history chart, returned as a single view model.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Appraisals/TeamHistoryDetails");
            return await SendRequestAsync<AppraisalTeamHistoryDetailsViewModel>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // GET Appraisal Team Status Details
        public async Task<IEnumerable<AppraisalStatusDetails>> GetAppraisalTeamStatusDetailsAsync(string targetEmployeeNumber, string statusCode, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // The status code is appended by plain concatenation, exactly as given. "OPEN" yields
            // "?statusCode=OPEN", and a null statusCode yields "?statusCode=" with no value.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Appraisals/TeamStatusDetails", "?statusCode=" + statusCode);
            return await SendRequestAsync<IEnumerable<AppraisalStatusDetails>>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }
        #endregion

        #region Approvals

        // POST Request Appraisal Approval
        public async Task<string> RequestAppraisalApprovalAsync(string targetEmployeeNumber, AppraisalRequestApprovalModel model, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Approval request addressed by model.AppraisalId in the path.
            // ShareAppraisalForApprovalAsync and SendAppraisalForApprovalAsync use the same model
            // type.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Appraisals/{model.AppraisalId}/RequestApproval");

            // Serializes the approval request model as UTF-8 JSON.
            HttpContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            return await SendRequestAsync<string>(uri, HttpMethod.Post, null, language, content, cancellationToken);
        }

        // POST Set Appraisal Approval
        public async Task<string> SetAppraisalApprovalAsync(string targetEmployeeNumber, AppraisalSetApprovalModel model, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Posts the approval decision to the SetApproval segment of the appraisal named in the
            // model.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Appraisals/{model.AppraisalId}/SetApproval");

            // The approval model is sent in full as the JSON body.
            HttpContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            return await SendRequestAsync<string>(uri, HttpMethod.Post, null, language, content, cancellationToken);
        }
        #endregion

        #region Feedback

        // GET Appraisal Feedback
        public async Task<IEnumerable<AppraisalFeedback>> GetAppraisalFeedbackAsync(string targetEmployeeNumber, long? appraisalId, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // The nullable id is interpolated directly. A value of 42 yields
            // ".../Appraisals/42/Feedback", and null yields an empty segment, so the path reads
            // ".../Appraisals//Feedback".
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Appraisals/{appraisalId}/Feedback");
            return await SendRequestAsync<IEnumerable<AppraisalFeedback>>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }

        // POST Set Appraisal Employee Feedback
        public async Task<string> SetAppraisalEmployeeFeedbackAsync(string targetEmployeeNumber, AppraisalSetFeedbackModel model, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // model.AppraisalId is nullable. For 42 the path is
            // ".../Appraisals/42/SetEmployeeFeedback", and for null the conditional inserts "",
            // giving ".../Appraisals//SetEmployeeFeedback".
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Appraisals/{(model.AppraisalId.HasValue ? model.AppraisalId.ToString() : "")}/SetEmployeeFeedback");

            // Serializes the feedback model, including its possibly null AppraisalId, as the body.
            HttpContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            return await SendRequestAsync<string>(uri, HttpMethod.Post, null, language, content, cancellationToken);
        }

        // POST Set Appraisal Manager Feedback
        public async Task<string> SetAppraisalManagerFeedbackAsync(string targetEmployeeNumber, AppraisalSetFeedbackModel model, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Plain interpolation of the same nullable AppraisalId produces the same text as the
            // conditional in SetAppraisalEmployeeFeedbackAsync, because a null Nullable
            // interpolates as an empty string.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Appraisals/{model.AppraisalId}/SetManagerFeedback");

            // Manager feedback uses the same AppraisalSetFeedbackModel as employee feedback. Only
            // the endpoint segment tells the two apart.
            HttpContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            return await SendRequestAsync<string>(uri, HttpMethod.Post, null, language, content, cancellationToken);
        }
        #endregion




        // POST Share appraisal for approval
        public async Task<string> ShareAppraisalForApprovalAsync(string targetEmployeeNumber, AppraisalRequestApprovalModel model, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Reuses AppraisalRequestApprovalModel with the ShareForApproval segment. The body is
            // identical to RequestAppraisalApprovalAsync, so the endpoint alone selects the
            // action.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Appraisals/{model.AppraisalId}/ShareForApproval");

            // Serializes the shared approval model as UTF-8 JSON.
            HttpContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            return await SendRequestAsync<string>(uri, HttpMethod.Post, null, language, content, cancellationToken);
        }

        // POST Send appraisal for approval
        public async Task<string> SendAppraisalForApprovalAsync(string targetEmployeeNumber, AppraisalRequestApprovalModel model, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Same model and body shape again, sent to the SendForApproval segment.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Appraisals/{model.AppraisalId}/SendForApproval");

            // The full approval model becomes the request body.
            HttpContent content = new StringContent(JsonConvert.SerializeObject(model), Encoding.UTF8, "application/json");

            return await SendRequestAsync<string>(uri, HttpMethod.Post, null, language, content, cancellationToken);
        }



        /// <summary>
        /// Fetches the forced rank chart for appraisals visible to the target employee number. Like
        /// the other reporting reads, it sends a GET with no query string.
        /// </summary>
        public async Task<AppraisalsForcedRankChartViewModel> GetForcedRankChartAsync(string targetEmployeeNumber, Language language = default(Language), CancellationToken cancellationToken = default(CancellationToken))
        {
            // Fixed ForcedRankChart path under Appraisals, with no id or filter segment.
            var uri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PerformanceManagement/Appraisals/ForcedRankChart");
            return await SendRequestAsync<AppraisalsForcedRankChartViewModel>(uri, HttpMethod.Get, null, language, null, cancellationToken);
        }
    }
}
