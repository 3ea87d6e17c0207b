/*
 * Holds one licensed module's usage figures and converts them to and from JSON through a single
 * JObject property, which both ToJson and FromJson go through.
 */
using Newtonsoft.Json.Linq;
using System;

namespace Melvovan.Shared
{
    public class LicenseModule
    {
        public string Module { get; set; }
        public int MaxUsers { get; set; }
        public int CurrentUsers { get; set; }
        public bool IsCurrentUserIncluded { get; set; }
        public JObject JObject
        {
            // Builds a new JObject on every read, so edits to the returned object do not reach
            // this instance; a null Module makes the ToString call throw.
            get => new JObject(
                                new JProperty("Module", Module.ToString()),
                                new JProperty("MaxUsers", MaxUsers),
                                new JProperty("CurrentUsers", CurrentUsers),
                                new JProperty("IsCurrentUserIncluded", IsCurrentUserIncluded)
                                );
            set
            {
                if (value == null)
                    throw new ArgumentNullException(nameof(value));
                // Reads the same four key names the getter writes, so the output of ToJson parses
                // back into an equal set of properties.
                Module = value["Module"].Value<string>();
                MaxUsers = value["MaxUsers"].Value<int>();
                CurrentUsers = value["CurrentUsers"].Value<int>();
                IsCurrentUserIncluded = value["IsCurrentUserIncluded"].Value<bool>();
            }
        }
        public string ToJson()
        {
            return JObject.ToString();
        }

        public static LicenseModule FromJson(string json)
        {
            // A null or empty string is rejected before parsing.
            if (String.IsNullOrEmpty(json))
                throw new Exception("Invalid json");
            return new LicenseModule { JObject = JObject.Parse(json) };
        }
    }
}
