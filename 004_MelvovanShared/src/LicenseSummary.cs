/*
 * Models the license summary the server returns, with modules and platforms keyed by integer ids.
 * Its two AsJObject properties map those dictionaries to JSON objects whose keys are the ids
 * written as strings. ToJson and FromJson use these properties in both directions. Setting either
 * property to null clears the matching dictionary, and a null dictionary reads back as null.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

namespace Melvovan.Shared
{
    public class LicenseSummary
    {
        public string ClientNameEn { get; set; }
        public string ClientNameAr { get; set; }
        public Dictionary<int, LicenseModule> Modules { get; set; }
        public JObject ModulesAsJObject
        {
            get
            {
                // A null dictionary gives null here, which ToJson writes as a JSON null value.
                if (Modules == null)
                {
                    return null;
                }
                else
                {
                    var jModules = new JObject();
                    foreach (var module in Modules)
                    {
                        // Each entry becomes a property named by its key; for example, key 3
                        // becomes "3" holding that module's JObject.
                        jModules.Add(module.Key.ToString(), module.Value.JObject);
                    }
                    return jModules;
                }
            }
            set
            {
                if (value == null)
                {
                    Modules = null;
                }
                else
                {
                    // A fresh dictionary replaces the old one. Each property name is parsed back
                    // to an int, so a name such as "3" yields key 3, and a non-numeric name
                    // throws.
                    Modules = new Dictionary<int, LicenseModule>();
                    foreach (var module in value)
                    {
                        // The cast expects every module value to be a JSON object.
                        Modules.Add(int.Parse(module.Key), new LicenseModule { JObject = (JObject)module.Value });
                    }
                }
            }
        }
        public Dictionary<int, string> Platforms { get; set; }
        public JObject PlatformsAsJObject
        {
            get
            {
                if (Platforms == null)
                {
                    return null;
                }
                else
                {
                    var jModules = new JObject();
                    foreach (var module in Platforms)
                    {
                        jModules.Add(module.Key.ToString(), module.Value);
                    }
                    return jModules;
                }
            }
            set
            {
                if (value == null)
                {
                    Platforms = null;
                }
                else
                {
                    Platforms = new Dictionary<int, string>();
                    foreach (var platform in value)
                    {
                        // Each platform value is stored as a string under its parsed integer key.
                        Platforms.Add(int.Parse(platform.Key), platform.Value.Value<string>());
                    }
                }
            }
        }
        public string LicenseStatus { get; set; }
        public string CurrentUserName { get; set; }

        public string ToJson()
        {           
            var json = new JObject
                        (
                            new JProperty("ClientNameEn", ClientNameEn),
                            new JProperty("ClientNameAr", ClientNameAr),
                            new JProperty("Modules", ModulesAsJObject),
                            new JProperty("Platforms", PlatformsAsJObject),
                            new JProperty("LicenseStatus", LicenseStatus),
                            new JProperty("CurrentUserName", CurrentUserName)
                        );
            // Calling ToString on a JToken without arguments produces indented JSON.
            return json.ToString();
        }

        public static LicenseSummary FromJson(string json)
        {
            if (String.IsNullOrEmpty(json))
                throw new Exception("Invalid json");
            var json_Settings = JObject.Parse(json);
            // If Modules or Platforms is absent from the input, the cast gives null and the setter
            // leaves that dictionary null.
            return new LicenseSummary
            {
                ClientNameEn = json_Settings["ClientNameEn"].Value<string>(),
                ClientNameAr = json_Settings["ClientNameAr"].Value<string>(),
                ModulesAsJObject = (JObject)(json_Settings["Modules"]),
                PlatformsAsJObject = (JObject)(json_Settings["Platforms"]),
                LicenseStatus = json_Settings["LicenseStatus"].Value<string>(),
                CurrentUserName = json_Settings["CurrentUserName"].Value<string>()
            };
        }

    }
}
