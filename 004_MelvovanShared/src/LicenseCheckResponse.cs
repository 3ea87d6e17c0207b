/*
 * Carries the answer to a license check: the module, platform and user it concerns, an error
 * message and a signature string. It is serialized to and from flat JSON with the enums as
 * integers. Access is implied rather than stored: HasAccess is true exactly when ErrorMessage is
 * null or empty, and HasAccess is never written to JSON.
 */
using System;
using Newtonsoft.Json.Linq;

namespace Melvovan.Shared
{
    public class LicenseCheckResponse
    {
        public MelvovanModules Module { get; set; }
        public PlatformType Platform { get; set; }
        public string UserName { get; set; }
        public string ErrorMessage { get; set; }
        /// <summary>
        /// Example: an ErrorMessage of "" grants access just as null does, while any non-empty
        /// text, even a single space, denies it.
        /// </summary>
        public bool HasAccess
        {
            get
            {
                return String.IsNullOrEmpty(ErrorMessage);
            }
        }
        /// <summary>
        /// This class neither produces nor checks the signature; it only carries it through ToJson
        /// and FromJson.
        /// </summary>
        public string Signature { get; set; }
        public string ToJson()
        {
            return new JObject(
                new JProperty("Module", (int)Module),
                new JProperty("Platform", (int)Platform),
                new JProperty("UserName", UserName),
                new JProperty("ErrorMessage", ErrorMessage),
                new JProperty("Signature", Signature)
            ).ToString();
        }
        /// <summary>
        /// Any missing property makes this throw. A JSON null message reads back as null, which
        /// still means access.
        /// </summary>
        public static LicenseCheckResponse FromJson(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                throw new System.Exception("Invalid json");
            }
            JObject jsonObj = JObject.Parse(json);
            return new LicenseCheckResponse
            {
                Module = (MelvovanModules)((JToken)jsonObj["Module"]).Value<int>(),
                Platform = (PlatformType)((JToken)jsonObj["Platform"]).Value<int>(),
                UserName = ((JToken)jsonObj["UserName"]).Value<string>(),
                ErrorMessage = ((JToken)jsonObj["ErrorMessage"]).Value<string>(),
                Signature = ((JToken)jsonObj["Signature"]).Value<string>()
            };
        }
    }
}
