/*
 * Builds query-string dictionaries or form bodies for the self-service endpoints and forwards them
 * to CoreHttpService.SendRequest, returning its deserialized result unchanged. The class keeps no
 * state, and each method creates a fresh dictionary per call except SubmitSelfServiceRequest,
 * which adds to the caller's. Numbers and dates are formatted with the invariant culture so the
 * query text does not depend on the device culture. The search methods share one scheme: pageSize,
 * pageNumber, a Base64 searchExpression and the operator's enum name.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Melvovan.Shared.Models;
using System.Collections.Generic;
using System.Globalization;

namespace Melvovan.Shared.Services
{
    public static class EmployeeSelfServiceDataService
    {


        public static async Task<List<EmployeeSelfService>> GetEmployeeAvailableSelfServicesAsync( string url,  string platform)
        {
            Dictionary<string, string> queryParameters = new Dictionary<string, string>();
            // The platform is added even when null or empty, since nothing checks it.
            queryParameters.Add("platform", platform);
            
            var results = await CoreHttpService.SendRequest<List<EmployeeSelfService>>(url, HttpMethod.Get, queryParameters, null, "AR");

            return results;
        }

        public static async Task<EmployeeSelfService> GetEmployeeSelfServicesDetails(string url, string platform)
        {
            Dictionary<string, string> queryParameters = new Dictionary<string, string>();
            queryParameters.Add("platform", platform);

            var results = await CoreHttpService.SendRequest<EmployeeSelfService>(url, HttpMethod.Get, queryParameters, null, "AR");

            return results;
        }

        public static async Task<List<DynamicSelfServiceColumn>> GetEmployeeSelfServicePageLayoutAsync(string url, DateTime effectiveDate, string contextFieldValue = "")
        {
            Dictionary<string, string> queryParams = new Dictionary<string, string>();
            // The invariant culture plus the fixed yyyy-MM-dd pattern keep the Gregorian calendar;
            // under a culture whose default calendar differs, the same pattern would print a
            // different year.
            queryParams.Add("effectiveDate", effectiveDate.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture));
            // Null or whitespace-only values are left out entirely rather than sent as an empty
            // parameter.
            if (!string.IsNullOrWhiteSpace(contextFieldValue))
            {   
                queryParams.Add("contextFieldValue", contextFieldValue);
            }

            var result = await CoreHttpService.SendRequest<List<DynamicSelfServiceColumn>>(url, HttpMethod.Get, queryParams, null, "AR");
            return result;
        }
        public static async Task<GenericResult> GetEmployeeSelfServicePageLayoutInstructionMessageAsync(string url, string appCode, string messageCode, string language)
        {
            Dictionary<string, string> queryParameters = new Dictionary<string, string>();
            queryParameters.Add("appCode", appCode);
            queryParameters.Add("messageCode", messageCode);
            // Unlike the other lookups here, the language comes from the caller.
            var results = await CoreHttpService.SendRequest<GenericResult>(url, HttpMethod.Get, queryParameters, null, language);

            return results;
        }
        public static async Task<ListOfValuesEntry> GetSelfServicePageColumnDefaultValue(string url, string language, Dictionary<string, string> defaultValueParams)
        {

            // defaultValueParams is handed over as-is as the query dictionary, with no null check
            // here.
            var result = await CoreHttpService.SendRequest<ListOfValuesEntry>(url, HttpMethod.Get, defaultValueParams, null, language);
            return result;
        }

        public static async Task<List<ListOfValuesEntry>> GetSelfServicePageColumnFlexValueSetEntries(string url, string language, Dictionary<string, string> flexValueSetParams, int pageSize = -1, int pageNumber = -1, string searchExpression = "", SearchOperatorType operatorType = SearchOperatorType.Equals, CancellationToken taskCancelToken = default(CancellationToken))
        {
            // A null dictionary is replaced so the merge loop below does not throw; the
            // replacement is local, and the caller's variable stays null.
            if (flexValueSetParams == null)
                flexValueSetParams = new Dictionary<string, string>();

            Dictionary<string, string> queryParams = new Dictionary<string, string>();
            // Defaults of -1 are sent as the text "-1"; the invariant culture keeps the minus sign
            // a plain hyphen.
            queryParams.Add("pageSize", pageSize.ToString(CultureInfo.InvariantCulture));
            queryParams.Add("pageNumber", pageNumber.ToString(CultureInfo.InvariantCulture));
            // The expression is UTF-8 encoded and then Base64'd, so "ab" is sent as "YWI=" and the
            // default empty string as ""; a null searchExpression makes GetBytes throw
            // ArgumentNullException.
            queryParams.Add("searchExpression", Convert.ToBase64String(Encoding.UTF8.GetBytes(searchExpression)));
            // Sends the member name, for example "Equals" for the default; a value with no defined
            // member yields null from Enum.GetName.
            queryParams.Add("searchOperator", Enum.GetName(typeof(SearchOperatorType), operatorType));
            foreach (var item in flexValueSetParams)
            {
                // Add throws ArgumentException if a caller key repeats one already set, such as
                // pageSize or searchOperator, so those names are reserved.
                queryParams.Add(item.Key, item.Value);
            }

            var result = await CoreHttpService.SendRequest<List<ListOfValuesEntry>>(url, HttpMethod.Get, queryParams, null, language,null, HttpCompletionOption.ResponseContentRead, taskCancelToken);
            return result;
        }


        public static async Task<List<EmployeeList>> GetEmployeesList(string url, long notificationID, string action, string language, int pageSize = -1, int pageNumber = -1, string searchExpression = "", SearchOperatorType operatorType = SearchOperatorType.Equals, CancellationToken taskCancelToken = default(CancellationToken))
        {
          
            Dictionary<string, string> queryParams = new Dictionary<string, string>();
            // Uses the same paging and search encoding as
            // GetSelfServicePageColumnFlexValueSetEntries, plus notificationID and action; no
            // caller dictionary is merged, so keys cannot collide.
            queryParams.Add("notificationID", notificationID.ToString(CultureInfo.InvariantCulture));
            queryParams.Add("action", action);
            queryParams.Add("pageSize", pageSize.ToString(CultureInfo.InvariantCulture));
            queryParams.Add("pageNumber", pageNumber.ToString(CultureInfo.InvariantCulture));
            queryParams.Add("searchExpression", Convert.ToBase64String(Encoding.UTF8.GetBytes(searchExpression)));
            queryParams.Add("searchOperator", Enum.GetName(typeof(SearchOperatorType), operatorType));

            var result = await CoreHttpService.SendRequest<List<EmployeeList>>(url, HttpMethod.Get, queryParams, null, language,null, HttpCompletionOption.ResponseContentRead, taskCancelToken);
            return result;
        }

        public static async Task<List<EmployeeTransaction>> GetEmployeeTransactions(string url, string platform, string language, int pageSize = -1, int pageNumber = -1, CancellationToken taskCancelToken = default(CancellationToken))
        {
            Dictionary<string, string> queryParams = new Dictionary<string, string>();
            // Paged like the search methods, but with no searchExpression or searchOperator
            // parameters.
            queryParams.Add("platform", platform);
            queryParams.Add("pageSize", pageSize.ToString(CultureInfo.InvariantCulture));
            queryParams.Add("pageNumber", pageNumber.ToString(CultureInfo.InvariantCulture));
            var result = await CoreHttpService.SendRequest<List<EmployeeTransaction>>(url, HttpMethod.Get, queryParams, null, language, null, HttpCompletionOption.ResponseContentRead, taskCancelToken);
            return result;
        }

        public static async Task<List<Attachment>> GetTransactionAttachments(string url, string platform)
        {
            Dictionary<string, string> queryParameters = new Dictionary<string, string>();
            queryParameters.Add("platform", platform);

            var results = await CoreHttpService.SendRequest<List<Attachment>>(url, HttpMethod.Get, queryParameters, null, "AR");

            return results;
        }
        public static async Task<SelfServiceResponse> SubmitSelfServiceRequest(string Url, string language, Dictionary<string, string> selfServiceFields, string platform)
        {
            // The caller's dictionary is changed in place: platform is added only when absent, so
            // a value the caller already set wins and the argument is ignored; a null dictionary
            // throws NullReferenceException here.
            if (!selfServiceFields.ContainsKey("platform"))
            {
                selfServiceFields.Add("platform", platform);
            }


            // Encodes all fields, including any added platform, as an
            // application/x-www-form-urlencoded POST body.
            var content = new FormUrlEncodedContent(selfServiceFields);
            var result = await CoreHttpService.SendRequest<SelfServiceResponse>(Url, HttpMethod.Post, null, null, language, content);
            return result;
        }



    }
}
