/*
 * Wraps the account endpoints as thin calls to CoreHttpService.SendRequest, which supplies the
 * client's default headers and a fresh t query value on every request. Form posts send their
 * fields as URL-encoded bodies. A non-success status surfaces as HttpCustomException, and a body
 * that fails to parse into the expected type yields null. Nonce retrieval reads
 * CoreHttpService.NonceUrl, so that property must be set before a nonce can be fetched.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Melvovan.Shared.Models;
using System.Net.Http;


namespace Melvovan.Shared.Services
{
    public static class EmployeeAccountDataService
    {
        public static async Task<LoginInfo> LoginAsync(string Url, string userName, string password, string platform, string nonce, string ldapWebClientSecret = "")
        {
            var content = new FormUrlEncodedContent(new[]
        {
            new KeyValuePair<string, string>("userName", userName),
            new KeyValuePair<string, string>("password", password),
            new KeyValuePair<string, string>("platform", platform),
            new KeyValuePair<string, string>("ldapWebClientSecret", ldapWebClientSecret),
            new KeyValuePair<string, string>("nonce", nonce)
        });
            // Passing null for the language skips the Accept-Language header entirely, whereas
            // leaving the argument out would send "AR".
            return await CoreHttpService.SendRequest<LoginInfo>(Url, HttpMethod.Post, null, null, null, content);
        }

        /// <summary>
        /// The verification method is posted as the enum member's name from ToString, not as its
        /// numeric value.
        /// </summary>
        public static async Task<LoginInfo> RequestVerificationCodeAsync(string Url, string userName, VerificationMethods method, string platform, string language, string nonce)
        {
            var content = new FormUrlEncodedContent(new[]
         {
            new KeyValuePair<string, string>("userName", userName),
            new KeyValuePair<string, string>("method", method.ToString()),
            new KeyValuePair<string, string>("platform", platform),
            new KeyValuePair<string, string>("nonce", nonce)
        });

            // Unlike login, this call forwards the caller's language as Accept-Language.
            return await CoreHttpService.SendRequest<LoginInfo>(Url, HttpMethod.Post, null, null, language, content);
        }

        public static async Task<LoginInfo> CheckVerificationCodeAsync(string Url, string userName, string verificationCode, string platform, string nonce)
        {
            var content = new FormUrlEncodedContent(new[]
        {
            new KeyValuePair<string, string>("userName", userName),
            new KeyValuePair<string, string>("verifyCode", verificationCode),
            new KeyValuePair<string, string>("platform", platform),
            new KeyValuePair<string, string>("nonce", nonce)
        });

            return await CoreHttpService.SendRequest<LoginInfo>(Url, HttpMethod.Post, null, null, null, content);

        }

        public static async Task<LoginInfo> ValidateTokenAsync(string Url)
        {
            // Sends no body and no extra headers; any bearer token set through
            // CoreHttpService.Token reaches the server through the client's default headers.
            return await CoreHttpService.SendRequest<LoginInfo>(Url, HttpMethod.Get);
        }

        public static async Task<GenericResult> RegisterUserForPushNotificationsAsync(string Url, string pushNotificationRegistrationToken, string deviceID, string platform, string language)
        {
            var content = new FormUrlEncodedContent(new[]
           {
            new KeyValuePair<string, string>("pushNotificationRegistrationToken", pushNotificationRegistrationToken),
            new KeyValuePair<string, string>("deviceID", deviceID),
            new KeyValuePair<string, string>("platform", platform)
        });

            return await CoreHttpService.SendRequest<GenericResult>(Url, HttpMethod.Post, null, null, language, content);
        }


        public static async Task<GenericResult> UnRegisterUserFromPushNotificationsAsync(string Url, string deviceID)
        {
            var content = new FormUrlEncodedContent(new[]
            {
            new KeyValuePair<string, string>("deviceID", deviceID)
        });

            return await CoreHttpService.SendRequest<GenericResult>(Url, HttpMethod.Post, null, null, null, content);
        }

        public static async Task<string> GetNonceFromServer()
        {
            // Without a configured NonceUrl no request is made, and an empty nonce is returned.
            if (string.IsNullOrWhiteSpace(CoreHttpService.NonceUrl))
                return "";
            var nonce = await CoreHttpService.SendRequest<GenericResult>(CoreHttpService.NonceUrl, HttpMethod.Get);
            // An unparsable response deserializes to null and becomes an empty string here, but an
            // error status still throws from SendRequest.
            return nonce != null ? nonce.Result : "";
        }

    }
}
