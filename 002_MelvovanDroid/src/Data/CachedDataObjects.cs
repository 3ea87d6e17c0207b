/*
 * Keeps app settings and session objects in a static in-memory dictionary backed by Preferences.
 * Getters read the dictionary, and on a missing or null entry they load the value from Preferences
 * and cache it. Most setters write to both the dictionary and Preferences, but the two
 * previous-request lists are kept only in memory. Setting LoginInfo also passes its token to
 * CoreHttpService and then reinitializes image loading.
 */
using System.Collections.Generic;
using Melvovan.Shared.Models;
using Melvovan.Shared.Services;
using Melvovan.Droid.Helpers;

namespace Melvovan.Droid.Data
{
    public static class CachedDataObjects
    {
        /// <summary>
        /// Shared by every property; each key is the same string used as its preference key, so a
        /// cache miss can be filled from Preferences.
        /// </summary>
        static Dictionary<string, object> cachedData = new Dictionary<string, object>();

        public static string ServiceUrl
        {
            get
            {
                if (!string.IsNullOrWhiteSpace("https://eservices.example/Service_V_1_1_4"))
                {
                    return "https://eservices.example/Service_V_1_1_4";
                }

                return RetreiveFromCache<string>("serviceUrl");
            }
            set
            {
                CacheData("serviceUrl", value);
                Preferences.SetPreference("serviceUrl", value);
            }
        }

        public static string Language
        {
            get
            {
                // A missing, empty or whitespace language falls back to "ar"; the second lookup
                // below is served from the cache that the first lookup filled.
                if (string.IsNullOrWhiteSpace(RetreiveFromCache<string>("language")))
                {
                    return "ar";
                }
                else
                {
                    return RetreiveFromCache<string>("language");
                }
            }
            set
            {
                CacheData("language", value);
                Preferences.SetPreference("language", value);
            }
        }

        public static bool UseFingerprint
        {
            get
            {
                return RetreiveFromCache<bool>("useFingerprint");
            }
            set
            {
                CacheData("useFingerprint", value);
                Preferences.SetPreference("useFingerprint", value);
            }
        }

        public static ClientAPIInfo ClientAPIInfo
        {
            get
            {
                return RetreiveFromCache<ClientAPIInfo>("clientAPIInfo");
            }
            set
            {
                CacheData("clientAPIInfo", value);
                Preferences.SetPreference("clientAPIInfo", value);
            }
        }

        public static LoginInfo LoginInfo
        {
            get
            {
                return RetreiveFromCache<LoginInfo>("loginInfo");
            }
            set
            {
                CacheData("loginInfo", value);
                Preferences.SetPreference("loginInfo", value);
                // A null LoginInfo sets the token to an empty string; the token is set before
                // image loading is reinitialized.
                CoreHttpService.Token = value != null ? value.Token : "";
                Graphics.InitializeImageLoadingComponent();
            }
        }

        public static List<RequestField> PreviousRequestFields
        {
            get
            {
                return RetreiveFromCache<List<RequestField>>("previousRequestFields");
            }
            set
            {
                // Only the in-memory entry is set; while it is null or absent, the getter reads
                // Preferences under the same key.
                CacheData("previousRequestFields", value);
            }
        }

        public static List<Attachment> PreviousRequestAttachments
        {
            get
            {
                return RetreiveFromCache<List<Attachment>>("previousRequestAttachments");
            }
            set
            {
                CacheData("previousRequestAttachments", value);
            }
        }

        /// <summary>
        /// Inserts or overwrites, so repeated sets for one key keep a single entry.
        /// </summary>
        static void CacheData(string key, object data)
        {
            if (cachedData.ContainsKey(key))
            {
                cachedData[key] = data;
            }
            else
            {
                cachedData.Add(key, data);
            }
        }

        static T RetreiveFromCache<T>(string key)
        {
            // A stored null counts as a miss, so a null entry is read from Preferences again on
            // every access; the loaded value is cached even when it is null.
            if (cachedData.ContainsKey(key) && cachedData[key] != null)
            {
                return (T)cachedData[key];
            }
            else
            {
                CacheData(key, Preferences.GetPreference<T>(key));
                return (T)cachedData[key];
            }
        }

        static void RemoveFromCache(string key)
        {
            if (cachedData.ContainsKey(key))
            {
                cachedData.Remove(key);
            }
        }
    }
}
