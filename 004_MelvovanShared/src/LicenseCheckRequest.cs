/*
 * Carries a license check for one module, platform and user name, converting it to and from a flat
 * JSON object. Both enums are written and read as integers, so their numeric values must match on
 * both ends. An integer with no matching enum member is cast through unchanged.
 */
using System;
using Newtonsoft.Json.Linq;

namespace Melvovan.Shared
{
    public class LicenseCheckRequest
    {
        public MelvovanModules Module { get; set; }
        public PlatformType Platform { get; set; }
        public string UserName { get; set; }
        public string ToJson()
        {
            return new JObject(
                new JProperty("Module", (int)Module),
                new JProperty("Platform", (int)Platform),
                new JProperty("UserName", UserName)
            ).ToString();
        }
        /// <summary>
        /// Throws for null or empty text, for malformed JSON, or when any of the three properties
        /// is missing.
        /// </summary>
        public static LicenseCheckRequest FromJson(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                throw new System.Exception("Invalid json");
            }
            JObject jsonObj = JObject.Parse(json);
            return new LicenseCheckRequest
            {
                Module = (MelvovanModules)((JToken)jsonObj["Module"]).Value<int>(),
                Platform = (PlatformType)((JToken)jsonObj["Platform"]).Value<int>(),
                UserName = ((JToken)jsonObj["UserName"]).Value<string>()
            };
        }
    }
}
