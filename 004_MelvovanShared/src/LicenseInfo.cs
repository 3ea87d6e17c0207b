/*
 * Describes a license: client names, enabled modules with integer values, allowed platforms,
 * free-form custom fields, and an issue date with an optional duration. All of it round-trips
 * through a JSON object built by hand. ModulesAsJObject and CustomFieldsAsJObject convert the two
 * dictionaries to and from JSON objects, and ToJson and FromJson go through them. ExpiryDate and
 * IsExpired are computed on each read and are not serialized.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Melvovan.Shared
{
    public class LicenseInfo
    {
        public string LicenseID { get; set; }
        public LicenseType LicenceType { get; set; }
        public string ClientNameEn { get; set; }
        public string ClientNameAr { get; set; }
        // this is internal used and it supports jobject serialization/deserialization using jobject
        public JObject ModulesAsJObject
        {
            // Keys become the enum member names from ToString, and values stay integers.
            get
            {
                if (Modules == null)
                {
                    return null;
                }
                JObject jModules = new JObject();
                foreach (var item in Modules)
                {
                    jModules.Add(item.Key.ToString(), new JValue(item.Value));
                }
                return jModules;
            }
            set
            {
                if (value == null)
                {
                    this.Modules = null;
                    return;
                }
                // Replaces the dictionary instead of merging into it, so earlier entries are
                // dropped.
                this.Modules = new Dictionary<MelvovanModules, int>();
                foreach (var item in value)
                {
                    // Enum.Parse throws for a name that is not a MelvovanModules member, and it
                    // also accepts numeric strings; a repeated key makes Add throw.
                    Modules.Add((MelvovanModules)Enum.Parse(typeof(MelvovanModules), item.Key), ((JToken)item.Value).Value<int>());

                }

            }
        }

        public Dictionary<MelvovanModules, int> Modules { get; set; }

        /// <summary>
        /// Null means there is no platform list; FromJson also maps an empty JSON array to null.
        /// </summary>
        public List<PlatformType> Platforms { get; set; } = null;

        // this is internal used and it supports jobject serialization/deserialization using jobject
        public JObject CustomFieldsAsJObject
        {
            get
            {
                if (CustomFields == null)
                {
                    return null;
                }
                JObject jobjCustomFields = new JObject();
                foreach (var item in CustomFields)
                {
                    jobjCustomFields.Add(item.Key.ToString(), new JValue(item.Value));
                }
                return jobjCustomFields;
            }
            set
            {
                if (value == null)
                {
                    this.CustomFields = null;
                    return;
                }
                // Replaces the dictionary on every assignment; values are read back as strings.
                this.CustomFields = new Dictionary<string, string>();
                foreach (var item in value)
                {
                    CustomFields.Add(item.Key, ((JToken)item.Value).Value<string>());
                }

            }
        }
        public Dictionary<string, string> CustomFields { get; set; }
        public DateTime IssueDate { get; set; }
        /// <summary>
        /// Null means the license has no fixed duration, so ExpiryDate is null and IsExpired stays
        /// false.
        /// </summary>
        public int? DurationInDays { get; set; }

        public DateTime? ExpiryDate
        {
            get
            {
                if (DurationInDays == null) return null;

                // Example: a license issued at midnight with 30 days and 12 tolerance hours
                // expires at noon, thirty days later.
                return this.IssueDate.AddDays(DurationInDays.Value).AddHours(ToleranceHours);
            }
        }
        public int ToleranceHours { get; set; } = 0;
        public bool IsExpired
        {
            get
            {
                // Lifetime licenses and licenses without a duration never report expiry; all
                // others are compared with the local DateTime.Now.
                if (this.LicenceType != LicenseType.Lifetime && this.ExpiryDate != null)
                {
                    return DateTime.Now > ExpiryDate.Value;
                }
                return false;
            }
        }

        /// <summary>
        /// Stored and serialized only; IsExpired does not consult it.
        /// </summary>
        public bool IsInvalidated { get; set; } = false;

        /// <summary>
        /// FromJson reads LicenceType and each platform back as integers. Null dictionaries and a
        /// null platform list are written as JSON null.
        /// </summary>
        public string ToJson()
        {
            return new JObject(
                new JProperty("LicenseID", LicenseID),
                new JProperty("LicenceType", LicenceType),
                new JProperty("ClientNameEn", ClientNameEn),
                new JProperty("ClientNameAr", ClientNameAr),
                new JProperty("IssueDate", IssueDate),
                new JProperty("DurationInDays", DurationInDays),
                new JProperty("ToleranceHours", ToleranceHours),
                new JProperty("Modules", this.ModulesAsJObject),
                new JProperty("Platforms", Platforms != null ? new JArray(Platforms) : null),
                new JProperty("CustomFields", CustomFieldsAsJObject),
                new JProperty("IsInvalidated", IsInvalidated)
            ).ToString();
        }
        /// <summary>
        /// Every property that ToJson writes must be present: indexing a missing key yields null,
        /// and the access that follows throws.
        /// </summary>
        public static LicenseInfo FromJson(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                throw new System.Exception("Invalid json");
            }
            JObject jsonObj = JObject.Parse(json);
            LicenseInfo licenseInfo = new LicenseInfo
            {
                LicenseID = ((JToken)jsonObj["LicenseID"]).Value<string>(),
                LicenceType = (LicenseType)((JToken)jsonObj["LicenceType"]).Value<int>(),
                ClientNameEn = ((JToken)jsonObj["ClientNameEn"]).Value<string>(),
                ClientNameAr = ((JToken)jsonObj["ClientNameAr"]).Value<string>()
            };

            // HasValues is false both for JSON null and for an empty object, so an empty Modules
            // object comes back as a null dictionary rather than an empty one.
            licenseInfo.ModulesAsJObject = jsonObj["Modules"].HasValues ? (JObject)(jsonObj["Modules"]) : null;
            // Each array element is read as an integer and cast to PlatformType; an empty array
            // gives null, as Modules does.
            licenseInfo.Platforms = jsonObj["Platforms"].HasValues ? ((JToken)jsonObj["Platforms"]).Value<JArray>().Select(t => (PlatformType)((JToken)t).Value<int>()).ToList() : null;
            licenseInfo.CustomFieldsAsJObject = jsonObj["CustomFields"].HasValues ? (JObject)(jsonObj["CustomFields"]) : null;

            licenseInfo.IssueDate = ((JToken)jsonObj["IssueDate"]).Value<DateTime>();
            // A JSON null duration stays null instead of being converted.
            licenseInfo.DurationInDays = jsonObj["DurationInDays"].Type != JTokenType.Null ? ((JToken)jsonObj["DurationInDays"]).Value<int?>() : null;
            licenseInfo.ToleranceHours = ((JToken)jsonObj["ToleranceHours"]).Value<int>();
            // Read last, after the date and duration, so the order of properties in the text does
            // not matter: each one is looked up by name.
            licenseInfo.IsInvalidated = ((JToken)jsonObj["IsInvalidated"]).Value<bool>();

            return licenseInfo;
        }

    }
}
