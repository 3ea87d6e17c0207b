/*
 * Wraps the objective, competence, appraisal, lookup and track endpoints as static async calls,
 * each of which hands its URL, HTTP method and payload to CoreHttpService.SendRequest and returns
 * that call's deserialized result unchanged. The class holds no state, so calls can run in any
 * order or in parallel. List reads pass the fixed language "AR", while create, update, delete and
 * single-item views take the language from the caller. Writes turn the caller's dictionary into
 * form-urlencoded content; DeleteCompetenceAsync differs by passing its dictionary in the third
 * argument and sending no body.
 */
using Melvovan.Shared.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Net.Http;

namespace Melvovan.Shared.Services
{
  public  static class EmployeePerformanceDataService
    {
        public static async Task<List<ObjectiveDetails>> GetEmployeeObjectivesAsync(string Url)
        {
            // No query parameters or body are sent, so the caller's URL must already carry any
            // identifiers; the language is always "AR" here.
            var results = await CoreHttpService.SendRequest<List<ObjectiveDetails>>(Url, HttpMethod.Get, null, null, "AR");
            return results;
        }
        public static async Task<List<CompetenceDetails>> GetEmployeeCompetencesAsync(string Url)
        {
            var results = await CoreHttpService.SendRequest<List<CompetenceDetails>>(Url, HttpMethod.Get, null, null, "AR");
            return results;
        }
        public static async Task<List<AppraisalDetails>> GetEmployeeAppraisalAsync(string Url)
        {
            var results = await CoreHttpService.SendRequest<List<AppraisalDetails>>(Url, HttpMethod.Get, null, null, "AR");
            return results;
        }
        public static async Task<List<Lookup>> GetLookupList(string Url)
        {
            var results = await CoreHttpService.SendRequest<List<Lookup>>(Url, HttpMethod.Get, null, null, "AR");
            return results;
        }

        public static async Task<List<ObjectiveStatus>> GetObjectiveStatusAsync(string Url)
        {
            var results = await CoreHttpService.SendRequest<List<ObjectiveStatus>>(Url, HttpMethod.Get, null, null, "AR");
            return results;
        }

        public static async Task<List<ObjectiveTrackDetails>> GetObjectiveTrackAsync(string Url)
        {
            var results = await CoreHttpService.SendRequest<List<ObjectiveTrackDetails>>(Url, HttpMethod.Get, null, null, "AR");
            return results;
        }

        public static async Task<GenericResult> CreateObjectiveAsync(string Url,string language ,Dictionary<string,string> objective)
        {
            // FormUrlEncodedContent joins each pair as key=value with &, escaping special
            // characters, so {"a":"1","b":"x y"} becomes a=1&b=x+y; a null dictionary makes its
            // constructor throw ArgumentNullException before any request is sent.
            var content = new FormUrlEncodedContent(objective);
            var results = await CoreHttpService.SendRequest<GenericResult>(Url, HttpMethod.Post, null, null, language,content);
            return results;
        }
        public static async Task<GenericResult> DeleteObjectiveAsync(string Url, string language, Dictionary<string, string> headers)
        {
            // Unlike DeleteCompetenceAsync, the dictionary travels as a form body on the DELETE
            // request.
            var content = new FormUrlEncodedContent(headers);
            var results = await CoreHttpService.SendRequest<GenericResult>(Url, HttpMethod.Delete, null, null, language, content);
            return results;
        }
        public static async Task<GenericResult> UpdateObjectiveAsync(string Url, string language, Dictionary<string, string> objective)
        {
            var content = new FormUrlEncodedContent(objective);
            // Same encoding as CreateObjectiveAsync, sent with PUT instead of POST.
            var results = await CoreHttpService.SendRequest<GenericResult>(Url, HttpMethod.Put, null, null, language, content);
            return results;
        }
        public static async Task<ObjectiveDetails> ViewObjectiveAsync(string Url, string language)
        {
            // Returns a single ObjectiveDetails rather than a list, in the caller's language.
            var results = await CoreHttpService.SendRequest<ObjectiveDetails>(Url, HttpMethod.Get, null, null, language);
            return results;
        }

        public static async Task<GenericResult> CreateCompetenceAsync(string Url, string language, Dictionary<string, string> objective)
        {
            var content = new FormUrlEncodedContent(objective);
            var results = await CoreHttpService.SendRequest<GenericResult>(Url, HttpMethod.Post, null, null, language, content);
            return results;
        }

        public static async Task<GenericResult> DeleteCompetenceAsync(string Url, string language, Dictionary<string, string> headers)
        {
            // The dictionary goes in the third SendRequest argument, the slot
            // EmployeeSelfServiceDataService fills with query parameters, and no content is sent.
            var results = await CoreHttpService.SendRequest<GenericResult>(Url, HttpMethod.Delete, headers, null, language);
            return results;
        }
        public static async Task<GenericResult> UpdateCompetenceAsync(string Url, string language, Dictionary<string, string> objective)
        {
            var content = new FormUrlEncodedContent(objective);
            var results = await CoreHttpService.SendRequest<GenericResult>(Url, HttpMethod.Put, null, null, language, content);
            return results;
        }
        public static async Task<CompetenceDetails> ViewCompetenceAsync(string Url, string language)
        {
            var results = await CoreHttpService.SendRequest<CompetenceDetails>(Url, HttpMethod.Get, null, null, language);
            return results;
        }
    }
}
