// Stand-in for Android.Content.PM (Android host): the package manager with the app's package
// information, permission results, the manifest enums used in activity attributes, and the
// launcher shortcuts.
using System;
using System.Collections.Generic;

namespace Android.Content.PM
{
    public enum Permission
    {
        Denied = -1,
        Granted = 0
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        User = 2,
        Behind = 3,
        Sensor = 4,
        Nosensor = 5
    }

    public enum LaunchMode
    {
        Multiple = 0,
        SingleTop = 1,
        SingleTask = 2,
        SingleInstance = 3
    }

    [Flags]
    public enum PackageInfoFlags
    {
        None = 0
    }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }

        public string VersionName { get; set; }

        public int VersionCode { get; set; }
    }

    /// <summary>
    /// Answers for the one installed package, the app; the device sets its name and version.
    /// </summary>
    public class PackageManager : Java.Lang.Object
    {
        public const string FeatureMicrophone = "android.hardware.microphone";

        public PackageManager(PackageInfo appPackage)
        {
            AppPackage = appPackage;
        }

        public PackageInfo AppPackage { get; private set; }

        /// <summary>
        /// Only the app's own package is known here. Any other name throws NameNotFoundException,
        /// even one installed on a device, where Android looks it up among all packages.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != AppPackage.PackageName)
            {
                throw new NameNotFoundException(packageName);
            }
            return AppPackage;
        }

        public class NameNotFoundException : Android.Util.AndroidException
        {
            public NameNotFoundException(string name)
                : base(name)
            {
            }
        }
    }

    /// <summary>
    /// Keeps the app's dynamic launcher shortcuts.
    /// </summary>
    public class ShortcutManager : Java.Lang.Object
    {
        private readonly List<ShortcutInfo> dynamicShortcuts = new List<ShortcutInfo>();

        public IList<ShortcutInfo> DynamicShortcuts
        {
            get { return new List<ShortcutInfo>(dynamicShortcuts); }
        }

        /// <summary>
        /// This stub always returns true and accepts any number of shortcuts. Android returns false
        /// when the call is rate-limited and throws when the list exceeds the per-activity maximum.
        /// </summary>
        public bool SetDynamicShortcuts(IList<ShortcutInfo> shortcutInfoList)
        {
            dynamicShortcuts.Clear();
            dynamicShortcuts.AddRange(shortcutInfoList);
            return true;
        }

        public void RemoveAllDynamicShortcuts()
        {
            dynamicShortcuts.Clear();
        }
    }

    public sealed class ShortcutInfo : Java.Lang.Object
    {
        private ShortcutInfo()
        {
        }

        public string Id { get; private set; }

        public string ShortLabel { get; private set; }

        public string LongLabel { get; private set; }

        public Android.Graphics.Drawables.Icon Icon { get; private set; }

        public Intent Intent { get; private set; }

        public sealed class Builder : Java.Lang.Object
        {
            private readonly ShortcutInfo info = new ShortcutInfo();

            public Builder(Context context, string id)
            {
                info.Id = id;
            }

            public Builder SetShortLabel(string shortLabel)
            {
                info.ShortLabel = shortLabel;
                return this;
            }

            public Builder SetLongLabel(string longLabel)
            {
                info.LongLabel = longLabel;
                return this;
            }

            public Builder SetIcon(Android.Graphics.Drawables.Icon icon)
            {
                info.Icon = icon;
                return this;
            }

            public Builder SetIntent(Intent intent)
            {
                info.Intent = intent;
                return this;
            }

            public ShortcutInfo Build()
            {
                return info;
            }
        }
    }
}
