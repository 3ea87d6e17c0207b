/*
 * Maps employee profile, balance, payroll, history, work-item and dashboard endpoints onto
 * CoreHttpService.SendRequest, one static method per endpoint with no state of its own. Most reads
 * are bare GETs whose URL the caller builds. Optional filters go out as request headers through
 * SendRequest's header dictionary, and only the notification-details call uses the query
 * dictionary. Actions are POSTed as URL-encoded forms. Errors arrive as HttpCustomException, and a
 * body that does not parse into the expected type yields null.
 */
using Melvovan.Shared.Models;
using System.Collections.Generic;
using System.Globalization;
using System.Net.Http;
using System.Threading.Tasks;

namespace Melvovan.Shared.Services
{
    public static class EmployeeDataService
    {
        /// <summary>
        /// Bare GETs like this one send only the client's default headers, the default
        /// Accept-Language of AR and the t query value.
        /// </summary>
        public static async Task<Employee> GetEmployeeProfileAsync(string Url)
        {
            return await CoreHttpService.SendRequest<Employee>(Url, HttpMethod.Get);
        }

        public static async Task<EmployeeShortProfile> GetEmployeeShortProfileAsync(string Url)
        {
            return await CoreHttpService.SendRequest<EmployeeShortProfile>(Url, HttpMethod.Get);
        }

        public static async Task<List<EmployeeAccrualBalances>> GetEmployeeAccrualBalancesAsync(string Url, string date = "")
        {
            Dictionary<string, string> parameters = null;
            // An empty or whitespace date leaves the dictionary null, so no date header is sent at
            // all.
            if (!string.IsNullOrWhiteSpace(date))
            {
                parameters = new Dictionary<string, string>();
                parameters.Add("date", date);
            }
            return await CoreHttpService.SendRequest<List<EmployeeAccrualBalances>>(Url, HttpMethod.Get, parameters);
        }

        public static async Task<List<PaySlip>> GetEmployeePaySlipsAsync(string Url)
        {
            return await CoreHttpService.SendRequest<List<PaySlip>>(Url, HttpMethod.Get);
        }

        public static async Task<List<PaySlipDetails>> GetEmployeePaySlipDetailsAsync(string Url)
        {
            return await CoreHttpService.SendRequest<List<PaySlipDetails>>(Url, HttpMethod.Get);
        }

        public static async Task<List<EmployeeAbsenceHistory>> GetEmployeeAbsenceHistoryAsync(string Url)
        {
            return await CoreHttpService.SendRequest<List<EmployeeAbsenceHistory>>(Url, HttpMethod.Get);
        }

        public static async Task<List<EmployeeAppraisalHistory>> GetEmployeeAppraisalHistoryAsync(string Url)
        {
            return await CoreHttpService.SendRequest<List<EmployeeAppraisalHistory>>(Url, HttpMethod.Get);
        }

        public static async Task<List<EmployeeTrainingHistory>> GetEmployeeTrainingHistoryAsync(string Url)
        {
            return await CoreHttpService.SendRequest<List<EmployeeTrainingHistory>>(Url, HttpMethod.Get);
        }

        public static async Task<List<EmployeeBasicSalaryHistory>> GetEmployeeBasicSalaryHistoryAsync(string Url)
        {
            return await CoreHttpService.SendRequest<List<EmployeeBasicSalaryHistory>>(Url, HttpMethod.Get);
        }

        public static async Task<List<Subordinate>> GetEmployeeSubordinatesAsync(string Url)
        {

            return await CoreHttpService.SendRequest<List<Subordinate>>(Url, HttpMethod.Get);
        }

        /// <summary>
        /// The notification IDs go out as one header value, exactly as the caller joined them;
        /// nothing here splits or validates them.
        /// </summary>
        public static async Task<List<WorkItem>> GetEmployeeWorkItemsByNotificationIDsAsync(string Url, string language, string notificationIDs)
        {
            Dictionary<string, string> parameters = null;

            parameters = new Dictionary<string, string>();
            parameters.Add("notificationIDs", notificationIDs);

            return await CoreHttpService.SendRequest<List<WorkItem>>(Url, HttpMethod.Get, parameters, null, language);
        }

        public static async Task<List<WorkItem>> GetEmployeeWorkItemsAsync(string Url, string language, string deviceID = "")
        {
            Dictionary<string, string> parameters = null;
            // The deviceID header is added only for a non-blank ID; language is forwarded as
            // Accept-Language, and a null language drops that header.
            if (!string.IsNullOrWhiteSpace(deviceID))
            {
                parameters = new Dictionary<string, string>();
                parameters.Add("deviceID", deviceID);
            }
            return await CoreHttpService.SendRequest<List<WorkItem>>(Url, HttpMethod.Get, parameters, null, language);
        }

        public static async Task<List<PendingRequest>> GetEmployeePendingRequestsAsync(string Url, string language)
        {
            return await CoreHttpService.SendRequest<List<PendingRequest>>(Url, HttpMethod.Get, null, null, language);
        }

        /// <summary>
        /// With pendingNotification set, type=pending is written into the URL's query ahead of
        /// SendRequest's t value, e.g. ...?type=pending&amp;t=&lt;guid&gt;&amp;; otherwise only t
        /// is added.
        /// </summary>
        public static async Task<NotificationInfo> GetNotificationDetailsAsync(string Url, string language, bool pendingNotification = false)
        {

            Dictionary<string, string> parameters = null;
            if (pendingNotification)
            {
                // A new dictionary is needed on each call because SendRequest adds a t key to the
                // one it receives, and a reused dictionary would throw on that duplicate key.
                parameters = new Dictionary<string, string>();
                parameters.Add("type", "pending");
            }
            return await CoreHttpService.SendRequest<NotificationInfo>(Url, HttpMethod.Get, null, parameters, language);
        }

        public static async Task<GenericResult> EscalatePendingAction(string Url)
        {
            // The empty form still gives the POST a URL-encoded content body rather than no
            // content at all.
            var content = new FormUrlEncodedContent(new Dictionary<string, string>());
            return await CoreHttpService.SendRequest<GenericResult>(Url, HttpMethod.Post, null, null,null, content);
        }

        /// <summary>
        /// This method sends a request to submit an action for a given subscription ID where new responder may or may not be set
        /// </summary>
        /// <param name="Url">The web API request URL</param>
        /// <param name="action">The button action</param>
        /// <param name="comments">The comments</param>
        /// <param name="newResponder">The new responder Id set to zero for no new reponders</param>
        /// <param name="platform">The submit action platform use framework agnostic constants Constants.Platforms.ANDROID</param>
        /// <returns>A GenericResult result including the result for the action</returns>
        public static async Task<GenericResult> SubmitNotificationAction(string Url, string language,
            string action,
            string comments,
            long newResponder,
            string platform)
        {
            // newResponder is posted as its decimal text, so the no-new-responder case sends
            // newResponder=0.
            var content = new FormUrlEncodedContent(new Dictionary<string, string>()
                                                        {
                                                            { "action", action },
                                                            { "comments", comments },
                                                            { "newResponder", newResponder.ToString() },
                                                            { "platform", platform }
                                                        });


            return await CoreHttpService.SendRequest<GenericResult>(Url, HttpMethod.Post, null, null, language ,content);
        }

        public static async Task<List<OperationError>> SubmitMultipleNotificationAction(string Url, string language,
            List<WorkItemExtended> selectedWorkItems,
            string platform)
        {
            // Builds a repeated-key form rather than a dictionary: a single leading platform pair
            // is followed, for each work item, by its notificationID, action, comments and
            // newResponder in that order. With two items the body reads platform, then the four
            // fields of the first item, then the four fields of the second, so values are tied to
            // their item only by position.
            List<KeyValuePair<string, string>> values = new List<KeyValuePair<string, string>>();
            values.Add(new KeyValuePair<string, string>("platform", platform));
            foreach (var workItem in selectedWorkItems)
            {
                // Invariant culture keeps the ID's text independent of the device's regional
                // settings.
                values.Add(new KeyValuePair<string, string>("notificationID", workItem.NOTIFICATION_ID.ToString(CultureInfo.InvariantCulture)));
                values.Add(new KeyValuePair<string, string>("action", workItem.SelectedNotificationButton.ACTION));
                values.Add(new KeyValuePair<string, string>("comments", workItem.Comments));
                values.Add(new KeyValuePair<string, string>("newResponder", workItem.NewResponder.ToString()));
            }
            // An empty selection still posts a form that contains only the platform pair.
            var content = new FormUrlEncodedContent(values);
            return await CoreHttpService.SendRequest<List<OperationError>>(Url, HttpMethod.Post, null, null, language,content);
        }

        public static async Task<List<ConcurrentOutput>> GetEmployeeConcurrentOutputAsync(string Url, string language,
            int pageSize = -1, int pageNumber = -1, System.Threading.CancellationToken taskCancelToken = default(System.Threading.CancellationToken))
        {
            // Both paging values are always sent as headers; with the defaults they arrive as
            // pageSize: -1 and pageNumber: -1.
            var parameters = new Dictionary<string, string>();
            parameters.Add("pageSize", pageSize.ToString(CultureInfo.InvariantCulture));
            parameters.Add("pageNumber", pageNumber.ToString(CultureInfo.InvariantCulture));
            // The cancellation token is passed through to HttpClient.SendAsync so the caller can
            // abandon the request; ResponseContentRead fills the positional slot before it.
            return await CoreHttpService.SendRequest<List<ConcurrentOutput>>(Url, HttpMethod.Get, parameters, null, language, null, HttpCompletionOption.ResponseContentRead, taskCancelToken);
        }

        /// <summary>
        /// A plain GET with the default headers and Accept-Language AR, the same as the two
        /// dashboard calls that follow.
        /// </summary>
        public static async Task<List<EmployeeAverageSickDaysDashboardEntry>> GetEmployeeAverageSickDays(string Url)
        {
            return await CoreHttpService.SendRequest<List<EmployeeAverageSickDaysDashboardEntry>>(Url, HttpMethod.Get);
        }
        public static async Task<List<EmployeeByGenderDashboardEntry>> GetEmployeeByGender(string Url)
        {
            return await CoreHttpService.SendRequest<List<EmployeeByGenderDashboardEntry>>(Url, HttpMethod.Get);
        }

        public static async Task<List<EmployeeDisiplineDashboardEntry>> GetEmployeeDisipline(string Url)
        {
            return await CoreHttpService.SendRequest<List<EmployeeDisiplineDashboardEntry>>(Url, HttpMethod.Get);
        }

    }
}
