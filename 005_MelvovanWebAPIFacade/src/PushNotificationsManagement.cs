/*
 * Enrolls or unenrolls a push notification device for one employee. Each call POSTs the device as
 * UTF-8 JSON to /Employee/{number}/PushNotifications/Enroll or /UnEnroll under
 * Settings.ServiceOrigin. Both methods go through the inherited SendRequestAsync with no query
 * parameters, and neither returns data to the caller.
 */
using Melvovan.Models.HumanResources;
using Melvovan.Models.Common;
using Melvovan.Models.PushNotifications;
using Melvovan.Shared;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace Melvovan.WebAPI.Facade
{
    public class PushNotificationsManagement : BaseHttpService
    {
        public PushNotificationsManagement(HttpServiceSettings settings) : base(settings) { }

        public async Task EnrollDeviceAsync(string targetEmployeeNumber, PushNotificationDevice pushNotificationDevice,
            Language language = Language.English, CancellationToken cancellationToken = default)
        {
            // targetEmployeeNumber is put into the path as given. For example, 'E100' gives
            // /Employee/E100/PushNotifications/Enroll.
            string requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PushNotifications/Enroll");

            HttpContent requestContent = new StringContent(JsonConvert.SerializeObject(pushNotificationDevice),
                Encoding.UTF8, "application/json");

            await SendRequestAsync<Employee>(requestUri, HttpMethod.Post,
                       null, language, requestContent, cancellationToken)
                ;
        }

        /// <summary>
        /// Works the same way as EnrollDeviceAsync, with the same JSON device body. The only
        /// difference is the UnEnroll path segment.
        /// </summary>
        public async Task UnEnrollDeviceAsync(string targetEmployeeNumber, PushNotificationDevice pushNotificationDevice,
            Language language = Language.English, CancellationToken cancellationToken = default)
        {
            string requestUri = BuildUri(Settings.ServiceOrigin, $"/Employee/{targetEmployeeNumber}/PushNotifications/UnEnroll");

            HttpContent requestContent = new StringContent(JsonConvert.SerializeObject(pushNotificationDevice),
                Encoding.UTF8, "application/json");

            await SendRequestAsync<Employee>(requestUri, HttpMethod.Post,
                       null, language, requestContent, cancellationToken)
                ;
        }
    }
}
