// Stand-in for the Android namespace (Android host): the platform permission names and the
// platform resource ids (android.R) that the app refers to.
namespace Android
{
    public sealed class Manifest
    {
        public static class Permission
        {
            public const string UseFingerprint = "android.permission.USE_FINGERPRINT";
        }
    }

    /// <summary>
    /// Platform resource ids; the values are those of android.R.
    /// </summary>
    public sealed class Resource
    {
        public static class Attribute
        {
            public const int DisabledAlpha = 16842803;
            public const int StateFocused = 16842908;
            public const int StateEnabled = 16842910;
            public const int StateChecked = 16842912;
            public const int StateSelected = 16842913;
            public const int StatePressed = 16842919;
            public const int StateActivated = 16843518;
        }

        public static class Color
        {
            public const int Transparent = 17170445;
        }

        public static class Id
        {
            public const int Content = 16908290;
            public const int Home = 16908332;
        }
    }
}
