// Stand-in for Android.Provider (Android host): the column names of openable documents and the
// secure settings the app reads.
using System.Collections.Generic;

namespace Android.Provider
{
    public static class OpenableColumns
    {
        public const string DisplayName = "_display_name";
        public const string Size = "_size";
    }

    public sealed class Settings
    {
        private Settings()
        {
        }

        public sealed class Secure
        {
            public const string AndroidId = "android_id";

            private Secure()
            {
            }

            /// <summary>
            /// The device's secure settings by name; the device sets its own id at start.
            /// </summary>
            public static IDictionary<string, string> Values { get; } = new Dictionary<string, string>
            {
                { AndroidId, "5a1d0f6c2b7e4d93" }
            };

            public static string GetString(Android.Content.ContentResolver resolver, string name)
            {
                string value;
                return Values.TryGetValue(name, out value) ? value : null;
            }
        }
    }
}
