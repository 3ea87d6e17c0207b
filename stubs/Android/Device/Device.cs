// Stand-in for the Android device itself (device runtime): it installs the UI thread, the
// resources, the inflaters, the activity stack, the web engine, the image loader and the stored
// preferences (JSON files in the device's data folder), creates the app's Application, starts
// its activities, hands it push messages and fingerprint touches, and reports what the user
// would see happen (activities, toasts, snackbars, notifications, intents for other apps).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading.Tasks;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Hardware.Fingerprints;
using Android.Runtime;
using Android.Service.Notification;
using Android.Support.Design.Widget;
using Android.Views;
using Android.Widget;
using FFImageLoading;
using FFImageLoading.Drawables;
using FFImageLoading.Work;

namespace Android.StandIn
{
    public sealed class Device : IDisposable
    {
        private static bool processUsed;

        private readonly EventHandler toastShowing;
        private readonly EventHandler snackbarShowing;
        private readonly EventHandler<StatusBarNotification> notificationPosted;
        private static readonly System.Net.Http.HttpClient imageClient = new System.Net.Http.HttpClient();

        /// <summary>
        /// A device with its data folder (created when missing) running the app in appAssembly.
        /// Only one device runs at a time in a process (the app keeps static state).
        /// </summary>
        public Device(string dataFolder, Assembly appAssembly)
        {
            DataFolder = Path.GetFullPath(dataFolder);
            Directory.CreateDirectory(DataFolder);
            AppAssembly = appAssembly;
            Looper = new UiLooper();
            Looper.Crashed += ex => Report("crash", ex.GetType().FullName + ": " + ex.Message + Environment.NewLine + ex.StackTrace);
            toastShowing = (sender, e) => Report("toast", ((Toast)sender).Text);
            snackbarShowing = (sender, e) => Report("snackbar", ((Snackbar)sender).Text);
            notificationPosted = (sender, n) => Report("notification", Describe(n.Notification));
        }

        public string DataFolder { get; private set; }

        public Assembly AppAssembly { get; private set; }

        public UiLooper Looper { get; private set; }

        public AppResources Resources { get; private set; }

        public LayoutLoader Layouts { get; private set; }

        public ActivityStack Activities { get; private set; }

        public WebLoader Web { get; private set; }

        public Application Application { get; private set; }

        /// <summary>
        /// What the user sees happen: (kind, text). Raised on the thread where it happens.
        /// </summary>
        public event Action<string, string> Event;

        public void Report(string kind, string text)
        {
            Event?.Invoke(kind, text);
        }

        #region "Boot"
        /// <summary>
        /// Installs the device's parts and creates the app's Application (running its OnCreate),
        /// on the UI thread.
        /// </summary>
        public void Boot()
        {
            Looper.Invoke(() =>
            {
                if (processUsed)
                {
                    ResetStaticState();
                }
                processUsed = true;
                Looper.Install();
                string appFolder = Path.GetDirectoryName(AppAssembly.Location);
                Type resourceClass = AppAssembly.GetTypes().First(t => t.Name == "Resource" && !t.IsNested && AppAssembly.GetType(t.FullName + "+String") != null);
                Resources = new AppResources(resourceClass, Path.Combine(appFolder, "Resources"));
                Layouts = new LayoutLoader(Resources, AppAssembly);
                Layouts.Install();
                Activities = new ActivityStack(this);
                ActivityHost.Current = Activities;
                Web = new WebLoader();
                Web.Install();

                var context = new ContextImpl();
                context.SetResources(Resources);
                context.SetPackageInfo(ReadManifest(Path.Combine(appFolder, "Properties", "AndroidManifest.xml")));
                context.LoadPreferences = LoadPreferences;
                context.SavePreferences = SavePreferences;
                ContextImpl.Device = context;
                ((NotificationManager)context.GetSystemService(Context.NotificationService)).Posted += notificationPosted;
                ((DownloadManager)context.GetSystemService(Context.DownloadService)).Enqueued += Download;
                Toast.Showing += toastShowing;
                Snackbar.Showing += snackbarShowing;
                ImageService.LoadImage = LoadImage;

                string tokenFile = Path.Combine(DataFolder, "firebase_token.txt");
                if (File.Exists(tokenFile))
                {
                    Firebase.Iid.FirebaseInstanceId.Instance.Token = File.ReadAllText(tokenFile).Trim();
                }
                else
                {
                    File.WriteAllText(tokenFile, Firebase.Iid.FirebaseInstanceId.Instance.Token);
                }

                Type applicationType = AppAssembly.GetTypes().FirstOrDefault(t => typeof(Application).IsAssignableFrom(t) && !t.IsAbstract);
                Application = applicationType != null
                    ? (Application)Activator.CreateInstance(applicationType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { IntPtr.Zero, JniHandleOwnership.DoNotTransfer }, null)
                    : new Application();
                Application.OnCreate();
            });
        }

        /// <summary>
        /// Starts the app's main activity (Activity attribute with MainLauncher = true).
        /// </summary>
        public void StartMain()
        {
            Start(ActivityStack.FindMainLauncher(AppAssembly), null);
        }

        /// <summary>
        /// Starts an activity of the app by class name (short or full) with string extras, as a
        /// launcher or another app would (a new task).
        /// </summary>
        public void Start(string activityName, IEnumerable<KeyValuePair<string, string>> extras)
        {
            Type type = AppAssembly.GetTypes().FirstOrDefault(t => typeof(Activity).IsAssignableFrom(t) && !t.IsAbstract && (t.FullName == activityName || t.Name == activityName));
            if (type == null)
            {
                throw new ArgumentException("The app has no activity named " + activityName);
            }
            Start(type, extras);
        }

        private void Start(Type type, IEnumerable<KeyValuePair<string, string>> extras)
        {
            var intent = new Intent(Application, type);
            intent.SetAction("android.intent.action.MAIN");
            intent.AddFlags(ActivityFlags.NewTask);
            foreach (var extra in extras ?? new KeyValuePair<string, string>[0])
            {
                PutExtra(intent, extra.Key, extra.Value);
            }
            Looper.Post(() => Activities.Launch(intent, null, -1, false));
        }

        /// <summary>
        /// A string extra, or a typed one when the key ends in :int, :long or :bool ("id:long").
        /// </summary>
        private static void PutExtra(Intent intent, string key, string value)
        {
            int colon = key.LastIndexOf(':');
            string type = colon > 0 ? key.Substring(colon + 1) : "";
            string name = colon > 0 ? key.Substring(0, colon) : key;
            switch (type)
            {
                case "int":
                    intent.PutExtra(name, int.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "long":
                    intent.PutExtra(name, long.Parse(value, System.Globalization.CultureInfo.InvariantCulture));
                    break;
                case "bool":
                    intent.PutExtra(name, bool.Parse(value));
                    break;
                default:
                    intent.PutExtra(key, value);
                    break;
            }
        }

        private static PackageInfo ReadManifest(string path)
        {
            // When no manifest file lies beside the assembly, these fixed values stand, whereas an
            // installed Android app always reports the package name and versions from its own
            // manifest.
            var info = new PackageInfo { PackageName = "net.zone.melvovan", VersionName = "1.0", VersionCode = 1 };
            if (File.Exists(path))
            {
                XElement manifest = XDocument.Load(path).Root;
                XNamespace android = "http://schemas.android.com/apk/res/android";
                info.PackageName = (string)manifest.Attribute("package") ?? info.PackageName;
                info.VersionName = (string)manifest.Attribute(android + "versionName") ?? info.VersionName;
                info.VersionCode = int.Parse((string)manifest.Attribute(android + "versionCode") ?? "1");
            }
            return info;
        }

        /// <summary>
        /// A new process: the static fields of the app go back to their first values (set to
        /// their defaults, then the type initializers run again), and the device's shared parts
        /// are emptied.
        /// </summary>
        private void ResetStaticState()
        {
            foreach (Type type in AppAssembly.GetTypes())
            {
                if (type.ContainsGenericParameters)
                {
                    continue;
                }
                var fields = type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsLiteral && !f.IsInitOnly).ToList();
                if (fields.Count == 0)
                {
                    continue;
                }
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo field in fields)
                {
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
                }
                if (type.TypeInitializer != null)
                {
                    // Reflection does not run a type initializer twice; a call from IL does.
                    var rerun = new DynamicMethod("RerunTypeInitializer", null, Type.EmptyTypes, type.Module, true);
                    ILGenerator il = rerun.GetILGenerator();
                    il.Emit(OpCodes.Call, type.TypeInitializer);
                    il.Emit(OpCodes.Ret);
                    ((Action)rerun.CreateDelegate(typeof(Action)))();
                }
            }
            lock (Toast.Shown)
            {
                Toast.Shown.Clear();
            }
            lock (Snackbar.Shown)
            {
                Snackbar.Shown.Clear();
            }
            ListPopupWindow.Showing.Clear();
            // The handlers the old app added to the unhandled-exception event go with its process.
            typeof(AndroidEnvironment).GetField("UnhandledExceptionRaiser", BindingFlags.Static | BindingFlags.NonPublic)?.SetValue(null, null);
            Android.Webkit.CookieManager.Instance.RemoveAllCookie();
            Firebase.Iid.FirebaseInstanceId.Instance.Token = null;
            Android.Gms.Common.GoogleApiAvailability.Instance.Availability = Android.Gms.Common.ConnectionResult.Success;
            Java.Util.Locale.Default = new Java.Util.Locale("en", "US");
            ImageService.Instance.Initialize(null);
        }
        #endregion

        #region "Preferences"
        private string PreferencesPath(string name)
        {
            // Android keeps each preferences file as XML at shared_prefs/<name>.xml; this device
            // writes JSON with a type tag per key instead, so a preferences file taken from a real
            // device cannot be used here as it is.
            return Path.Combine(DataFolder, "shared_prefs", name + ".json");
        }

        /// <summary>
        /// A preferences file: {"key": {"type": "string|int|long|float|bool", "value": ...}}.
        /// </summary>
        private IDictionary<string, object> LoadPreferences(string name)
        {
            var values = new Dictionary<string, object>();
            string path = PreferencesPath(name);
            if (!File.Exists(path))
            {
                return values;
            }
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
            {
                foreach (JsonProperty property in document.RootElement.EnumerateObject())
                {
                    JsonElement value = property.Value.GetProperty("value");
                    switch (property.Value.GetProperty("type").GetString())
                    {
                        case "int":
                            values[property.Name] = value.GetInt32();
                            break;
                        case "long":
                            values[property.Name] = value.GetInt64();
                            break;
                        case "float":
                            values[property.Name] = value.GetSingle();
                            break;
                        case "bool":
                            values[property.Name] = value.GetBoolean();
                            break;
                        default:
                            values[property.Name] = value.GetString();
                            break;
                    }
                }
            }
            return values;
        }

        private void SavePreferences(string name, IDictionary<string, object> values)
        {
            var stored = new SortedDictionary<string, object>();
            foreach (var pair in values)
            {
                string type = pair.Value is int ? "int" : pair.Value is long ? "long" : pair.Value is float ? "float" : pair.Value is bool ? "bool" : "string";
                stored[pair.Key] = new Dictionary<string, object> { { "type", type }, { "value", pair.Value } };
            }
            string path = PreferencesPath(name);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            lock (this)
            {
                File.WriteAllText(path, JsonSerializer.Serialize(stored, new JsonSerializerOptions { WriteIndented = true }));
            }
        }
        #endregion

        #region "Images"
        /// <summary>
        /// Fetches a URL image with the app's configured client (a failed fetch throws, so the
        /// error placeholder shows); every image is a blank drawable recording its source.
        /// </summary>
        private static async Task<SelfDisposingBitmapDrawable> LoadImage(TaskParameter parameters)
        {
            if (parameters.Source == ImageSource.Url)
            {
                var client = ImageService.Instance.Config?.HttpClient ?? imageClient;
                using (var response = await client.GetAsync(parameters.Path))
                {
                    response.EnsureSuccessStatusCode();
                    await response.Content.ReadAsByteArrayAsync();
                }
            }
            // Unlike FFImageLoading, which decodes the fetched bytes into a bitmap, this loader
            // discards them. Only URL sources are fetched: file, asset and resource sources are
            // never opened, so a missing file still yields a drawable and does not bring up the
            // error placeholder.
            return SelfDisposingBitmapDrawable.CreateBlank(parameters.Path, parameters.Source, parameters);
        }
        #endregion

        #region "Host actions"
        /// <summary>
        /// A finger on the sensor: a matching one or not.
        /// </summary>
        public void Finger(bool matches)
        {
            Looper.Invoke(() =>
            {
                var manager = (FingerprintManager)ContextImpl.Device.GetSystemService(Context.FingerprintService);
                if (!manager.IsAuthenticating)
                {
                    throw new InvalidOperationException("No fingerprint authentication is waiting for a finger");
                }
                manager.Touch(matches);
            });
        }

        /// <summary>
        /// A push message arrives: the app's FirebaseMessagingService gets it on a worker thread,
        /// as Firebase delivers it.
        /// </summary>
        public void Push(IEnumerable<KeyValuePair<string, string>> data)
        {
            Type serviceType = AppAssembly.GetTypes().FirstOrDefault(t => typeof(Firebase.Messaging.FirebaseMessagingService).IsAssignableFrom(t) && !t.IsAbstract);
            if (serviceType == null)
            {
                throw new InvalidOperationException("The app has no FirebaseMessagingService");
            }
            var builder = new Firebase.Messaging.RemoteMessage.Builder("device");
            foreach (var pair in data)
            {
                builder.AddData(pair.Key, pair.Value);
            }
            var message = builder.Build();
            Looper.BeginWork();
            Task.Run(() =>
            {
                try
                {
                    var service = (Firebase.Messaging.FirebaseMessagingService)ContextImpl.Device.CreateService(serviceType);
                    service.OnMessageReceived(message);
                }
                catch (Exception ex)
                {
                    Report("crash", ex.GetType().FullName + ": " + ex.Message + Environment.NewLine + ex.StackTrace);
                }
                finally
                {
                    Looper.EndWork();
                }
            });
        }

        /// <summary>
        /// The push service gives the device a new registration token (a made one unless given):
        /// FirebaseInstanceId keeps it and the app's FirebaseMessagingService gets it in OnNewToken
        /// on a worker thread.
        /// </summary>
        public string NewToken(string token = null)
        {
            Type serviceType = AppAssembly.GetTypes().FirstOrDefault(t => typeof(Firebase.Messaging.FirebaseMessagingService).IsAssignableFrom(t) && !t.IsAbstract);
            if (serviceType == null)
            {
                throw new InvalidOperationException("The app has no FirebaseMessagingService");
            }
            // When no token is given, the made one is two GUIDs without hyphens, 64 hexadecimal
            // characters.
            token = string.IsNullOrWhiteSpace(token) ? Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N") : token;
            Firebase.Iid.FirebaseInstanceId.Instance.Token = token;
            Looper.BeginWork();
            Task.Run(() =>
            {
                try
                {
                    var service = (Firebase.Messaging.FirebaseMessagingService)ContextImpl.Device.CreateService(serviceType);
                    service.OnNewToken(token);
                }
                catch (Exception ex)
                {
                    Report("crash", ex.GetType().FullName + ": " + ex.Message + Environment.NewLine + ex.StackTrace);
                }
                finally
                {
                    Looper.EndWork();
                }
            });
            return token;
        }
        #endregion

        #region "Downloads"
        /// <summary>
        /// The download manager fetches an enqueued request with its headers and stores the file
        /// in the app's external files folder (files/ in the data folder).
        /// </summary>
        private void Download(object sender, DownloadManager.Request request)
        {
            Looper.BeginWork();
            Task.Run(async () =>
            {
                try
                {
                    using (var message = new System.Net.Http.HttpRequestMessage(System.Net.Http.HttpMethod.Get, request.Uri.ToString()))
                    {
                        foreach (var header in request.Headers)
                        {
                            message.Headers.TryAddWithoutValidation(header.Key, header.Value);
                        }
                        using (var response = await imageClient.SendAsync(message))
                        {
                            response.EnsureSuccessStatusCode();
                            string path = Path.Combine(DataFolder, "files", request.DestinationDirectory ?? "", request.DestinationFileName ?? request.Uri.LastPathSegment);
                            Directory.CreateDirectory(Path.GetDirectoryName(path));
                            File.WriteAllBytes(path, await response.Content.ReadAsByteArrayAsync());
                            Report("download", Path.GetRelativePath(DataFolder, path));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Report("download", "failed " + request.Uri + ": " + ex.Message);
                }
                finally
                {
                    Looper.EndWork();
                }
            });
        }
        #endregion

        private static string Describe(Notification notification)
        {
            string title = notification.Extras.GetString(Notification.ExtraTitle);
            string text = notification.Extras.GetString(Notification.ExtraText);
            return (title ?? "") + (text != null ? " - " + text : "");
        }

        public void Dispose()
        {
            Toast.Showing -= toastShowing;
            Snackbar.Showing -= snackbarShowing;
            try
            {
                ((NotificationManager)ContextImpl.Device.GetSystemService(Context.NotificationService)).Posted -= notificationPosted;
                ((DownloadManager)ContextImpl.Device.GetSystemService(Context.DownloadService)).Enqueued -= Download;
            }
            catch (Exception)
            {
            }
            Web?.Dispose();
            Looper.Dispose();
            if (ActivityHost.Current == Activities)
            {
                ActivityHost.Current = new RecordingActivityHost();
            }
            LayoutInflater.CreateViewHook = null;
            MenuInflater.InflateHook = null;
        }
    }
}
