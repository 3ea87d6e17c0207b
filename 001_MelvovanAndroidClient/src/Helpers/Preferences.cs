/*
 * Stores app settings as JSON strings in one private SharedPreferences file, with a dictionary in
 * memory in front of it. All keys are upper-cased before use, so keys that differ only in case
 * refer to the same entry. The first read or write loads the whole file into the cache. After
 * that, reads are served from the cache and writes update the file and the cache together.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Melvovan.AndroidClient;
using Melvovan.Shared;

namespace Melvovan.AndroidClient.Helpers
{
    public static class Preferences
    {
        #region Properties
        private const string PREF_FILE_NAME = "melvovan_preferences";
        static ISharedPreferences prefs = null;
        static ISharedPreferencesEditor editor = null;
        /// <summary>
        /// Values keep the runtime type they were stored or read with. The typed getters cast, so
        /// reading a cached key through a getter of another type throws InvalidCastException.
        /// </summary>
        static Dictionary<string, object> preferencesCache = new Dictionary<string, object>();
        #endregion

        #region Preferences public generic methods
        /// <summary>
        /// A stored value that is missing, empty or whitespace returns defaultValue. Since
        /// SetPreference stores "" for null, clearing a key this way makes later reads return the
        /// default.
        /// </summary>
        public static T GetPreference<T>(string key, T defaultValue = default)
        {
            var preferenceValue = GetString(key);
            if (string.IsNullOrWhiteSpace(preferenceValue))
            {
                return defaultValue;
            }
            else
            {
                return CommonOperations.DeserializeObjectJson<T>(preferenceValue);
            }
        }

        public static void SetPreference(string key, object value)
        {
            if (value == null)
            {
                PutString(key, "");
            }
            else 
            {
                // Serialize Object
                PutString(key, CommonOperations.SerializeObjectJson(value));
            }
        }
        #endregion

        #region Preferences low-level genertic methods
        private static void InitializePreferences()
        {
            if (prefs == null)
            {
                // The application context is used, so this works without an activity. A single
                // editor is kept for all later writes.
                prefs = Android.App.Application.Context.GetSharedPreferences(PREF_FILE_NAME, FileCreationMode.Private);
                editor = prefs.Edit();
                preferencesCache.Clear();
                foreach (var keyValue in prefs.All)
                {
                    // Keys are upper-cased here to match the form every Put and Get method looks
                    // up.
                    preferencesCache.Add(keyValue.Key.ToUpper(), keyValue.Value);
                }
            }
        }

        /// <summary>
        /// Inserts or replaces a value. Callers must already have upper-cased the key.
        /// </summary>
        private static void UpdateCache(string key, object value)
        {
            if (preferencesCache.ContainsKey(key))
                preferencesCache[key] = value;
            else
                preferencesCache.Add(key, value);
        }

        private static void PutString(string key, string value)
        {
            key = key.ToUpper();
            if (value == null) value = "";
            InitializePreferences();
            editor.PutString(key, value);
            // Apply writes to disk in the background. The cache is updated right away, so reads
            // see the new value immediately.
            editor.Apply();

            UpdateCache(key, value);
        }

        private static void PutInt(string key, int value)
        {
            key = key.ToUpper();
            InitializePreferences();
            editor.PutInt(key, value);
            editor.Apply();

            UpdateCache(key, value);
        }

        private static void PutLong(string key, long value)
        {
            key = key.ToUpper();
            InitializePreferences();
            editor.PutLong(key, value);
            editor.Apply();

            UpdateCache(key, value);
        }

        private static void PutFloat(string key, float value)
        {
            key = key.ToUpper();
            InitializePreferences();
            editor.PutFloat(key, value);
            editor.Apply();

            UpdateCache(key, value);
        }

        private static void PutPutBoolean(string key, bool value)
        {
            key = key.ToUpper();
            InitializePreferences();
            editor.PutBoolean(key, value);
            editor.Apply();

            UpdateCache(key, value);
        }

        private static string GetString(string key, string defaultValue = "")
        {
            key = key.ToUpper();
            // On a cache miss, the value read from the file is cached, including the default for
            // an absent key. Later reads return that cached value without going back to the file.
            if (!preferencesCache.ContainsKey(key))
            {
                InitializePreferences();
                UpdateCache(key, prefs.GetString(key, defaultValue));
            }

            return (string)preferencesCache[key];
        }

        private static long GetLong(string key, long defaultValue = -1)
        {
            key = key.ToUpper();
            if (!preferencesCache.ContainsKey(key))
            {
                InitializePreferences();
                UpdateCache(key, prefs.GetLong(key, defaultValue));
            }

            return (long)preferencesCache[key];
        }

        private static int GetInt(string key, int defaultValue = -1)
        {
            key = key.ToUpper();
            if (!preferencesCache.ContainsKey(key))
            {
                InitializePreferences();
                UpdateCache(key, prefs.GetInt(key, defaultValue));
            }

            return (int)preferencesCache[key];
        }

        private static float GetFloat(string key, float defaultValue = -1)
        {
            key = key.ToUpper();
            if (!preferencesCache.ContainsKey(key))
            {
                InitializePreferences();
                UpdateCache(key, prefs.GetFloat(key, defaultValue));
            }

            return (float)preferencesCache[key];
        }

        private static bool GetBoolean(string key, bool defaultValue = false)
        {
            key = key.ToUpper();
            if (!preferencesCache.ContainsKey(key))
            {
                InitializePreferences();
                UpdateCache(key, prefs.GetBoolean(key, defaultValue));
            }

            return (bool)preferencesCache[key];
        }
        #endregion
    }
}
