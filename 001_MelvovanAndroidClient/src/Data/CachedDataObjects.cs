/*
 * Keeps app-wide settings and session objects in a static in-memory dictionary backed by
 * persistent Preferences under the same keys. Each setter writes both stores, and each getter
 * reads memory first, loading from Preferences on a miss or a null entry and caching the result.
 * Setting User also initializes image loading and app services, and setting the Hijri table
 * adjusts Hijri culture dates, so those setters do more than store. HttpServiceSettings is rebuilt
 * on every read from the current origin, API code, user token and timeout.
 */
using Melvovan.AndroidClient.CustomControls;
using Melvovan.AndroidClient.Helpers;
using Melvovan.AndroidClient.Identity;
using Melvovan.Models.Common;
using Melvovan.Shared;
using System;
using System.Collections.Generic;

namespace Melvovan.AndroidClient.Data
{
    public static class CachedDataObjects
    {
        /// <summary>
        /// Keys here match the preference keys, so one string names the same value in both stores.
        /// </summary>
        private static Dictionary<string, object> cachedData = new Dictionary<string, object>();

        public static string ServiceOrigin
        {
            // A non-blank ReservedConfigurations.ServiceOrigin always wins; a value set through
            // this property is stored but only read back when the reserved origin is blank.
            get { return string.IsNullOrWhiteSpace(ReservedConfigurations.ServiceOrigin) ?  RetreiveFromCache<string>("serviceOrigin") : ReservedConfigurations.ServiceOrigin; }
            set
            {
                CacheData("serviceOrigin", value);
                Preferences.SetPreference("serviceOrigin", value);
            }
        }
        public static Language Language
        {
            // With nothing cached or stored, the getter returns
            // ReservedConfigurations.DefaultLanguage.
            get { return RetreiveFromCache<Language>("language", ReservedConfigurations.DefaultLanguage); }
            set
            {
                CacheData("language", value);
                Preferences.SetPreference("language", value);
            }
        }
        public static bool UseFingerprint
        {
            get { return RetreiveFromCache<bool>("useFingerprint", false); }
            set
            {
                CacheData("useFingerprint", value);
                Preferences.SetPreference("useFingerprint", value);
            }
        }
        public static ClientAPIInfo ClientAPIInfo
        {
            get { return RetreiveFromCache<ClientAPIInfo>("clientAPIInfo"); }
            set
            {
                CacheData("clientAPIInfo", value);
                Preferences.SetPreference("clientAPIInfo", value);
            }
        }
        public static List<MelvovanModules> ClientModules
        {
            get { return RetreiveFromCache<List<MelvovanModules>>("clientModules"); }
            set
            {
                CacheData("clientModules", value);
                Preferences.SetPreference("clientModules", value);
            }
        }
        public static User User
        {
            get { return RetreiveFromCache<User>("user"); }
            set
            {
                CacheData("user", value);
                Preferences.SetPreference("user", value);
                // Runs after the new user has been cached and persisted.
                Graphics.InitializeImageLoadingComponent();
                MelvovanApp.InitializeAppServices();
            }
        }
        public static short[] HijriDateMappingTable
        {
            get { return RetreiveFromCache<short[]>("hijriDateMappingTable"); }
            set
            {
                CacheData("hijriDateMappingTable", value);
                Preferences.SetPreference("hijriDateMappingTable", value);
                // After storing, the new table is passed on to adjust the Hijri dates used by the
                // Saudi culture.
                CommonOperations.AdjustSaudiCultureHijriDates(value);
            }
        }
        public static HttpServiceSettings HttpServiceSettings
        {
            get
            {
                return new HttpServiceSettings()
                {
                    ServiceOrigin = ServiceOrigin,
                    APICode = ReservedConfigurations.APICode,
                    AccessToken = User?.Token.AccessToken,
                    ConnectionTimeOut = ReservedConfigurations.HttpClientTimeOut
                };
            }
        }

        /// <summary>
        /// Adds the key or replaces its existing value.
        /// </summary>
        private static void CacheData(string key, object data)
        {
            if (cachedData.ContainsKey(key))
                cachedData[key] = data;
            else
                cachedData.Add(key, data);
        }
        /// <summary>
        /// A missing or null entry is loaded from Preferences with defaultValue and cached. For
        /// example, the first UseFingerprint read loads "useFingerprint" with default false and
        /// keeps it. The result passes through Convert.ChangeType, so the stored value must already
        /// be a T or convertible to one.
        /// </summary>
        private static T RetreiveFromCache<T>(string key, T defaultValue = default)
        {
            if (!(cachedData.ContainsKey(key) && cachedData[key] != null))
            {
                cachedData[key] = Helpers.Preferences.GetPreference<T>(key, defaultValue);
            }
            return (T)Convert.ChangeType(cachedData[key], typeof(T));
        }
        /// <summary>
        /// Drops only the in-memory entry, so the next read for that key reloads from Preferences.
        /// </summary>
        private static void RemoveFromCache(string key)
        {
            if (cachedData.ContainsKey(key))
                cachedData.Remove(key);
        }
    }
}
