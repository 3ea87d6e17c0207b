using System.Collections.Generic;
using Android.App;
using Android.Content;
using Melvovan.Shared;

namespace Melvovan.Droid.Helpers
{
    /// <summary>
    /// Wraps one private SharedPreferences file with an in-memory cache. Keys are stored
    /// upper-cased, so "Lang" and "LANG" refer to the same value.
    /// </summary>
    public static class Preferences
    {
        static ISharedPreferences prefs = null;
        static ISharedPreferencesEditor editor = null;
        static Dictionary<string, object> preferencesCache = new Dictionary<string, object>();

        const string PREF_FILE_NAME = "melvovan_preferences";

        /// <summary>
        /// Gets a complex object from the store
        /// </summary>
        /// <typeparam name="T">The type of return object</typeparam>
        /// <param name="key">The key to use when storing</param>
        /// <returns>A complex object</returns>
        public static T GetPreference<T>(string key)
        {
            // A missing key reads as an empty string, and both empty and whitespace values give
            // default(T).
            var preference = GetString(key, "");

            if (string.IsNullOrWhiteSpace(preference))
            {
                return default(T);
            }

            return Common.DeserializeObjectJson<T>(preference);
        }

        /// <summary>
        /// Sets a string or complex value to the store
        /// Notes: all objects are stored as a serialized JSON
        /// </summary>
        /// <param name="key">The key to use when storing</param>
        /// <param name="value">The object to store; accepts any object, and type</param>
        public static void SetPreference(string key, object value)
        {
            // Null is stored as an empty string, and it reads back as default(T).
            if (value == null)
            {
                PutString(key, "");
            }
            else
            {
                var jsonValue = Common.SerializeObjectJson(value);

                PutString(key, jsonValue);
            }
        }

        private static void InitializePreferences()
        {
            // Runs only once. The cache is loaded from the file with upper-cased keys, so two
            // stored keys that differ only in case would make Add throw.
            if (null == prefs)
            {
                prefs = Application.Context.GetSharedPreferences(PREF_FILE_NAME, FileCreationMode.Private);
                editor = prefs.Edit();

                preferencesCache.Clear();

                foreach (var preference in prefs.All)
                {
                    preferencesCache.Add(preference.Key.ToUpper(), preference.Value);
                }

            }
        }

        private static void UpdateCache(string key, object value)
        {
            if (preferencesCache.ContainsKey(key))
            {
                preferencesCache[key] = value;
            }
            else
            {
                preferencesCache.Add(key, value);
            }
        }

        private static void PutString(string key, string value)
        {
            /* Convert the key to all upper case to prevent case sensitivity */ 
            key = key.ToUpper();

            if (value == null)
            {
                value = "";
            }

            InitializePreferences();

            editor.PutString(key, value);
            // Apply writes to disk in the background, and the cache is updated right away so reads
            // see the new value.
            editor.Apply();

            UpdateCache(key, value);
        }

        private static void PutInt(string key, int value)
        {
            /* Convert the key to all upper case to prevent case sensitivity */ 
            key = key.ToUpper();

            InitializePreferences();

            editor.PutInt(key, value);
            editor.Apply();

            UpdateCache(key, value);
        }

        private static void PutLong(string key, long value)
        {
            /* Convert the key to all upper case to prevent case sensitivity */ 
            key = key.ToUpper();

            InitializePreferences();

            editor.PutLong(key, value);
            editor.Apply();

            UpdateCache(key, value);
        }

        private static void PutFloat(string key, float value)
        {
            /* Convert the key to all upper case to prevent case sensitivity */ 
            key = key.ToUpper();

            InitializePreferences();

            editor.PutFloat(key, value);
            editor.Apply();

            UpdateCache(key, value);
        }

        private static void PutPutBoolean(string key, bool value)
        {
            /* Convert the key to all upper case to prevent case sensitivity */ 
            key = key.ToUpper();

            InitializePreferences();

            editor.PutBoolean(key, value);
            editor.Apply();

            UpdateCache(key, value);
        }

        private static string GetString(string key, string defaultValue = "")
        {
            /* Convert the key to all upper case to prevent case sensitivity */ 
            key = key.ToUpper();

            // Values are read from the file once and then served from the cache, so a default
            // value is cached as if it had been stored.
            if (!preferencesCache.ContainsKey(key))
            {
                InitializePreferences();
                UpdateCache(key, prefs.GetString(key, defaultValue));
            }

            // The cast throws if the key was stored as a different type.
            return (string)preferencesCache[key];
        }

        private static long GetLong(string key, long defaultValue = -1)
        {
            /* Convert the key to all upper case to prevent case sensitivity */ 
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
            /* Convert the key to all upper case to prevent case sensitivity */ 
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
            /* Convert the key to all upper case to prevent case sensitivity */ 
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
            /* Convert the key to all upper case to prevent case sensitivity */ 
            key = key.ToUpper();

            if (!preferencesCache.ContainsKey(key))
            {
                InitializePreferences();
                UpdateCache(key, prefs.GetBoolean(key, defaultValue));
            }

            return (bool)preferencesCache[key];
        }
    }
}
