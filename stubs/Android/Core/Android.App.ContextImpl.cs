// Stand-in for the device's base context (Android host, android.app.ContextImpl): resources,
// assets, system services, shared preferences kept in memory, broadcasts to registered
// receivers, and the services the device starts. The device runtime fills in its parts.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.OS;

namespace Android.App
{
    public sealed class ContextImpl : Context
    {
        private readonly Dictionary<string, Java.Lang.Object> systemServices = new Dictionary<string, Java.Lang.Object>();
        private readonly Dictionary<string, SharedPreferencesImpl> sharedPreferences = new Dictionary<string, SharedPreferencesImpl>();
        private readonly List<KeyValuePair<BroadcastReceiver, IntentFilter>> receivers = new List<KeyValuePair<BroadcastReceiver, IntentFilter>>();
        private readonly ContentResolver contentResolver = new ContentResolver();
        private Resources resources = new Resources();
        private AssetManager assets;
        private PackageManager packageManager;

        public ContextImpl()
        {
            // The package the app's activity names are in.
            packageManager = new PackageManager(new PackageInfo { PackageName = "net.zone.melvovan", VersionName = "1.0", VersionCode = 1 });
            assets = new AssetManager(System.IO.Path.Combine(AppContext.BaseDirectory, "Assets"));
        }

        /// <summary>
        /// The device's context, under the application and every activity and service.
        /// </summary>
        public static ContextImpl Device { get; set; } = new ContextImpl();

        #region "Device side"
        /// <summary>
        /// Loads a preferences file the first time the app opens it: name to stored values.
        /// </summary>
        public Func<string, IDictionary<string, object>> LoadPreferences { get; set; }

        /// <summary>
        /// Stores a preferences file after each apply: name and all its values.
        /// </summary>
        public Action<string, IDictionary<string, object>> SavePreferences { get; set; }

        /// <summary>
        /// Permissions the user refused; every other one is granted.
        /// </summary>
        public ISet<string> DeniedPermissions { get; } = new HashSet<string>();

        public void SetResources(Resources value)
        {
            resources = value ?? throw new ArgumentNullException("value");
        }

        public void SetAssets(AssetManager value)
        {
            assets = value ?? throw new ArgumentNullException("value");
        }

        public void SetPackageInfo(PackageInfo value)
        {
            packageManager = new PackageManager(value ?? throw new ArgumentNullException("value"));
        }

        /// <summary>
        /// Puts a system service under its Context name, replacing the built-in one.
        /// </summary>
        public void SetSystemService(string name, Java.Lang.Object service)
        {
            lock (systemServices)
            {
                systemServices[name] = service;
            }
        }

        /// <summary>
        /// Creates a service of the app and runs its OnCreate.
        /// </summary>
        public Service CreateService(Type serviceType)
        {
            var service = (Service)Activator.CreateInstance(serviceType, true);
            service.PerformCreate(this);
            return service;
        }

        /// <summary>
        /// Starts the service an intent names and hands it the intent.
        /// </summary>
        public void StartService(Intent intent)
        {
            if (intent.ComponentType == null)
            {
                throw new Java.Lang.IllegalArgumentException("Service Intent must be explicit: " + intent);
            }
            // Each call creates a new service and runs its OnCreate before handing over the
            // intent. On Android, a service that is already running is not created again, and
            // later starts only reach its OnStartCommand.
            CreateService(intent.ComponentType).PerformStart(intent);
        }
        #endregion

        public override Resources Resources
        {
            get { return resources; }
        }

        public override Resources.Theme Theme
        {
            get { return resources.NewTheme; }
        }

        public override AssetManager Assets
        {
            get { return assets; }
        }

        public override ContentResolver ContentResolver
        {
            get { return contentResolver; }
        }

        public override PackageManager PackageManager
        {
            get { return packageManager; }
        }

        public override string PackageName
        {
            get { return PackageManager.AppPackage.PackageName; }
        }

        /// <summary>
        /// The application, once the device created it; broadcasts go to receivers with it.
        /// </summary>
        internal Context ApplicationContext
        {
            get { return Application.Current != null ? (Context)Application.Current : this; }
        }

        public override Java.Lang.Object GetSystemService(string name)
        {
            lock (systemServices)
            {
                Java.Lang.Object service;
                if (!systemServices.TryGetValue(name, out service))
                {
                    service = CreateSystemService(name);
                    if (service != null)
                    {
                        systemServices[name] = service;
                    }
                }
                return service;
            }
        }

        private Java.Lang.Object CreateSystemService(string name)
        {
            switch (name)
            {
                case NotificationService:
                    return new NotificationManager();
                case KeyguardService:
                    return new KeyguardManager();
                case FingerprintService:
                    return new Android.Hardware.Fingerprints.FingerprintManager();
                case DownloadService:
                    return new DownloadManager();
                case ShortcutService:
                    return new ShortcutManager();
                case InputMethodService:
                    return new Android.Views.InputMethods.InputMethodManager();
                // Any other name gives null in this stub. Android returns a manager for each of
                // its system services, such as the connectivity or clipboard service.
                default:
                    return null;
            }
        }

        /// <summary>
        /// The mode is ignored in this stub. On Android, the world-readable and world-writable
        /// modes throw a SecurityException on newer versions.
        /// </summary>
        public override ISharedPreferences GetSharedPreferences(string name, FileCreationMode mode)
        {
            lock (sharedPreferences)
            {
                SharedPreferencesImpl preferences;
                if (!sharedPreferences.TryGetValue(name, out preferences))
                {
                    preferences = new SharedPreferencesImpl(LoadPreferences?.Invoke(name));
                    preferences.Committed += values => SavePreferences?.Invoke(name, values);
                    sharedPreferences.Add(name, preferences);
                }
                return preferences;
            }
        }

        public override void StartActivity(Intent intent)
        {
            ActivityHost.Current.StartActivity(this, intent, -1);
        }

        /// <summary>
        /// Delivers the intent on the UI thread to every receiver whose filter matches.
        /// </summary>
        public override void SendBroadcast(Intent intent)
        {
            List<KeyValuePair<BroadcastReceiver, IntentFilter>> matching = new List<KeyValuePair<BroadcastReceiver, IntentFilter>>();
            lock (receivers)
            {
                foreach (var entry in receivers)
                {
                    if (entry.Value.Matches(intent))
                    {
                        matching.Add(entry);
                    }
                }
            }
            var broadcast = new Intent(intent);
            foreach (var entry in matching)
            {
                var receiver = entry.Key;
                new Handler(Looper.MainLooper).Post(() =>
                {
                    // A receiver unregistered since the send no longer gets it.
                    bool registered;
                    lock (receivers)
                    {
                        registered = receivers.Contains(entry);
                    }
                    if (registered)
                    {
                        // Every receiver gets the application context here. On Android, a receiver
                        // registered at run time gets the context it was registered with.
                        receiver.OnReceive(ApplicationContext, broadcast);
                    }
                });
            }
        }

        public override Intent RegisterReceiver(BroadcastReceiver receiver, IntentFilter filter)
        {
            lock (receivers)
            {
                receivers.Add(new KeyValuePair<BroadcastReceiver, IntentFilter>(receiver, filter));
            }
            // Always null in this stub, which keeps no sticky broadcasts. Android returns the last
            // sticky intent that matches the filter, if there is one.
            return null;
        }

        public override void UnregisterReceiver(BroadcastReceiver receiver)
        {
            lock (receivers)
            {
                if (receivers.RemoveAll(entry => entry.Key == receiver) == 0)
                {
                    throw new Java.Lang.IllegalArgumentException("Receiver not registered: " + receiver);
                }
            }
        }

        /// <summary>
        /// A permission not listed as denied counts as granted, even if the manifest does not
        /// declare it. On Android, an undeclared permission is always denied.
        /// </summary>
        public override Permission CheckSelfPermission(string permission)
        {
            return DeniedPermissions.Contains(permission) ? Permission.Denied : Permission.Granted;
        }
    }

    /// <summary>
    /// A preferences file held in memory; edits take effect on Apply, and Committed
    /// reports the new contents so the device can store them.
    /// </summary>
    public sealed class SharedPreferencesImpl : Java.Lang.Object, ISharedPreferences
    {
        private readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public SharedPreferencesImpl(IDictionary<string, object> initialValues)
        {
            if (initialValues != null)
            {
                foreach (var pair in initialValues)
                {
                    values[pair.Key] = pair.Value;
                }
            }
        }

        public event Action<IDictionary<string, object>> Committed;

        public IDictionary<string, object> All
        {
            get
            {
                lock (values)
                {
                    return new Dictionary<string, object>(values);
                }
            }
        }

        public ISharedPreferencesEditor Edit()
        {
            return new Editor(this);
        }

        public string GetString(string key, string defValue)
        {
            return Get(key, defValue);
        }

        public int GetInt(string key, int defValue)
        {
            return Get(key, defValue);
        }

        public long GetLong(string key, long defValue)
        {
            return Get(key, defValue);
        }

        public float GetFloat(string key, float defValue)
        {
            return Get(key, defValue);
        }

        public bool GetBoolean(string key, bool defValue)
        {
            return Get(key, defValue);
        }

        /// <summary>
        /// A value stored with another type throws ClassCastException, as on a device.
        /// </summary>
        private T Get<T>(string key, T defValue)
        {
            object value;
            lock (values)
            {
                if (!values.TryGetValue(key, out value))
                {
                    return defValue;
                }
            }
            if (value is T)
            {
                return (T)value;
            }
            throw new Java.Lang.ClassCastException(value.GetType().Name + " cannot be cast to " + typeof(T).Name);
        }

        private void Apply(Dictionary<string, object> changes)
        {
            Dictionary<string, object> snapshot;
            lock (values)
            {
                foreach (var change in changes)
                {
                    if (change.Value == null)
                    {
                        values.Remove(change.Key);
                    }
                    else
                    {
                        values[change.Key] = change.Value;
                    }
                }
                snapshot = new Dictionary<string, object>(values);
            }
            Committed?.Invoke(snapshot);
        }

        private sealed class Editor : Java.Lang.Object, ISharedPreferencesEditor
        {
            private readonly SharedPreferencesImpl preferences;
            private readonly Dictionary<string, object> changes = new Dictionary<string, object>();

            public Editor(SharedPreferencesImpl preferences)
            {
                this.preferences = preferences;
            }

            public ISharedPreferencesEditor PutString(string key, string value)
            {
                // As on Android, putting null removes the key.
                changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor PutInt(string key, int value)
            {
                changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor PutLong(string key, long value)
            {
                changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor PutFloat(string key, float value)
            {
                changes[key] = value;
                return this;
            }

            public ISharedPreferencesEditor PutBoolean(string key, bool value)
            {
                changes[key] = value;
                return this;
            }

            /// <summary>
            /// The editor's changes are applied once; the editor then starts empty, as the app
            /// keeps one editor for all its writes.
            /// </summary>
            public void Apply()
            {
                Dictionary<string, object> pending;
                lock (changes)
                {
                    pending = new Dictionary<string, object>(changes);
                    changes.Clear();
                }
                preferences.Apply(pending);
            }
        }
    }
}
