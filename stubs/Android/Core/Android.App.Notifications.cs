// Stand-in for the notification and system-manager parts of Android.App (Android host):
// notifications, channels and the notification manager that keeps the posted ones, pending
// intents and task stacks, the keyguard and the download manager; and StatusBarNotification.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using Android.OS;

namespace Android.App
{
    #region "Notifications"
    public enum NotificationImportance
    {
        Unspecified = -1000,
        None = 0,
        Min = 1,
        Low = 2,
        Default = 3,
        High = 4,
        Max = 5
    }

    public enum NotificationVisibility
    {
        Secret = -1,
        Private = 0,
        Public = 1
    }

    /// <summary>
    /// A posted or built notification. NotificationCompat.Builder fills it; title and text are in
    /// Extras under "android.title" and "android.text", as on a device.
    /// </summary>
    public class Notification : Java.Lang.Object
    {
        public const string ExtraTitle = "android.title";
        public const string ExtraText = "android.text";

        public Bundle Extras { get; set; } = new Bundle();

        public string ChannelId { get; set; }

        public int Icon { get; set; }

        public int Color { get; set; }

        public int Number { get; set; }

        public string Group { get; set; }

        public bool IsGroupSummary { get; set; }

        public bool AutoCancel { get; set; }

        public PendingIntent ContentIntent { get; set; }

        public PendingIntent DeleteIntent { get; set; }
    }

    public class NotificationChannelGroup : Java.Lang.Object
    {
        public NotificationChannelGroup(string id, string name)
        {
            Id = id;
            Name = name;
        }

        public string Id { get; private set; }

        public string Name { get; private set; }
    }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance)
        {
            Id = id;
            Name = name;
            Importance = importance;
        }

        public string Id { get; private set; }

        public string Name { get; private set; }

        public NotificationImportance Importance { get; private set; }

        public string Group { get; set; }

        public NotificationVisibility LockscreenVisibility { get; set; }

        public bool CanShowBadge { get; private set; } = true;

        public bool ShouldShowLights { get; private set; }

        public void SetShowBadge(bool showBadge)
        {
            CanShowBadge = showBadge;
        }

        public void EnableLights(bool lights)
        {
            ShouldShowLights = lights;
        }
    }

    /// <summary>
    /// Keeps the channels, groups and posted notifications. As on a device, a channel that
    /// exists keeps its settings when the app creates it again.
    /// </summary>
    public class NotificationManager : Java.Lang.Object
    {
        private readonly Dictionary<string, NotificationChannel> channels = new Dictionary<string, NotificationChannel>();
        private readonly Dictionary<string, NotificationChannelGroup> groups = new Dictionary<string, NotificationChannelGroup>();
        private readonly List<Android.Service.Notification.StatusBarNotification> active = new List<Android.Service.Notification.StatusBarNotification>();

        /// <summary>
        /// Device side: raised after a notification is posted or replaced.
        /// </summary>
        public event EventHandler<Android.Service.Notification.StatusBarNotification> Posted;

        public IList<NotificationChannel> NotificationChannels
        {
            get
            {
                lock (channels)
                {
                    return new List<NotificationChannel>(channels.Values);
                }
            }
        }

        public void CreateNotificationChannelGroup(NotificationChannelGroup group)
        {
            lock (channels)
            {
                groups[group.Id] = group;
            }
        }

        public void CreateNotificationChannel(NotificationChannel channel)
        {
            lock (channels)
            {
                if (!channels.ContainsKey(channel.Id))
                {
                    channels.Add(channel.Id, channel);
                }
            }
        }

        /// <summary>
        /// Posts a notification; one with the same id replaces it.
        /// </summary>
        public void Notify(int id, Notification notification)
        {
            var posted = new Android.Service.Notification.StatusBarNotification(id, notification);
            lock (active)
            {
                active.RemoveAll(n => n.Id == id);
                active.Add(posted);
            }
            Posted?.Invoke(this, posted);
        }

        public void Cancel(int id)
        {
            lock (active)
            {
                active.RemoveAll(n => n.Id == id);
            }
        }

        public Android.Service.Notification.StatusBarNotification[] GetActiveNotifications()
        {
            lock (active)
            {
                return active.ToArray();
            }
        }
    }
    #endregion

    #region "Pending intents and task stacks"
    [Flags]
    public enum PendingIntentFlags
    {
        UpdateCurrent = 134217728,
        CancelCurrent = 268435456,
        NoCreate = 536870912,
        OneShot = 1073741824
    }

    /// <summary>
    /// An intent (or a stack of activity intents) that the system sends later for the app.
    /// </summary>
    public sealed class PendingIntent : Java.Lang.Object
    {
        private readonly Context context;
        private readonly Intent[] intents;
        private readonly bool forService;

        private PendingIntent(Context context, Intent[] intents, bool forService)
        {
            this.context = context;
            this.intents = intents;
            this.forService = forService;
        }

        public static PendingIntent GetService(Context context, int requestCode, Intent intent, PendingIntentFlags flags)
        {
            return new PendingIntent(context, new[] { new Intent(intent) }, true);
        }

        internal static PendingIntent GetActivities(Context context, int requestCode, Intent[] intents, PendingIntentFlags flags)
        {
            var copies = Array.ConvertAll(intents, i => new Intent(i));
            return new PendingIntent(context, copies, false);
        }

        /// <summary>
        /// Starts the service, or the stack of activities, as the system would.
        /// </summary>
        public void Send()
        {
            if (forService)
            {
                ContextImpl.Device.StartService(new Intent(intents[0]));
            }
            else
            {
                ActivityHost.Current.StartActivities(context, Array.ConvertAll(intents, i => new Intent(i)));
            }
        }
    }

    /// <summary>
    /// Builds the back stack for an activity from the ParentActivity of its Activity attribute.
    /// </summary>
    public sealed class TaskStackBuilder : Java.Lang.Object
    {
        private readonly Context context;
        private readonly List<Intent> intents = new List<Intent>();

        private TaskStackBuilder(Context context)
        {
            this.context = context;
        }

        public static TaskStackBuilder Create(Context context)
        {
            return new TaskStackBuilder(context);
        }

        public TaskStackBuilder AddNextIntentWithParentStack(Intent nextIntent)
        {
            var parents = new List<Intent>();
            var type = nextIntent.ComponentType;
            while (type != null)
            {
                var attribute = type.GetCustomAttribute<ActivityAttribute>(false);
                type = attribute?.ParentActivity;
                if (type != null)
                {
                    parents.Insert(0, new Intent(context, type));
                }
            }
            intents.AddRange(parents);
            intents.Add(nextIntent);
            return this;
        }

        /// <summary>
        /// As on a device, the first intent of the stack starts a new task that replaces the
        /// current one.
        /// </summary>
        public PendingIntent GetPendingIntent(int requestCode, PendingIntentFlags flags)
        {
            if (intents.Count == 0)
            {
                throw new Java.Lang.IllegalStateException("No intents added to TaskStackBuilder; cannot getPendingIntent");
            }
            var stack = intents.ToArray();
            stack[0] = new Intent(stack[0]).AddFlags(ActivityFlags.NewTask | ActivityFlags.ClearTask);
            return PendingIntent.GetActivities(context, requestCode, stack, flags);
        }
    }
    #endregion

    #region "System managers"
    /// <summary>
    /// The lock screen; the device has a secure one unless the host says otherwise.
    /// </summary>
    public class KeyguardManager : Java.Lang.Object
    {
        public bool IsKeyguardSecure { get; set; } = true;
    }

    public enum DownloadVisibility
    {
        Visible = 0,
        VisibleNotifyCompleted = 1,
        Hidden = 2,
        VisibleNotifyOnlyCompletion = 3
    }

    /// <summary>
    /// Keeps the download requests the app enqueues; the device fetches them.
    /// </summary>
    public class DownloadManager : Java.Lang.Object
    {
        private readonly List<Request> requests = new List<Request>();
        private long lastId = 0;

        /// <summary>
        /// Device side: raised for each enqueued request.
        /// </summary>
        public event EventHandler<Request> Enqueued;

        public IList<Request> Requests
        {
            get
            {
                lock (requests)
                {
                    return new List<Request>(requests);
                }
            }
        }

        public long Enqueue(Request request)
        {
            lock (requests)
            {
                request.Id = ++lastId;
                requests.Add(request);
            }
            Enqueued?.Invoke(this, request);
            return request.Id;
        }

        public class Request : Java.Lang.Object
        {
            private readonly Dictionary<string, string> headers = new Dictionary<string, string>();

            public Request(Android.Net.Uri uri)
            {
                Uri = uri;
            }

            public long Id { get; internal set; }

            public Android.Net.Uri Uri { get; private set; }

            public IDictionary<string, string> Headers
            {
                get { return headers; }
            }

            public string Title { get; private set; }

            public string Description { get; private set; }

            public DownloadVisibility NotificationVisibility { get; private set; }

            /// <summary>
            /// The folder under the app's external files directory, and the file name.
            /// </summary>
            public string DestinationDirectory { get; private set; }

            public string DestinationFileName { get; private set; }

            public bool IsScannedByMediaScanner { get; private set; }

            public Request AddRequestHeader(string header, string value)
            {
                headers[header] = value;
                return this;
            }

            public Request SetTitle(string title)
            {
                Title = title;
                return this;
            }

            public Request SetDescription(string description)
            {
                Description = description;
                return this;
            }

            public Request SetNotificationVisibility(DownloadVisibility visibility)
            {
                NotificationVisibility = visibility;
                return this;
            }

            public Request SetDestinationInExternalFilesDir(Context context, string dirType, string subPath)
            {
                DestinationDirectory = dirType;
                DestinationFileName = subPath;
                return this;
            }

            public void AllowScanningByMediaScanner()
            {
                IsScannedByMediaScanner = true;
            }
        }
    }
    #endregion
}

namespace Android.Service.Notification
{
    /// <summary>
    /// A notification as posted, with its id.
    /// </summary>
    public class StatusBarNotification : Java.Lang.Object
    {
        public StatusBarNotification(int id, Android.App.Notification notification)
        {
            Id = id;
            Notification = notification;
        }

        public int Id { get; private set; }

        public Android.App.Notification Notification { get; private set; }
    }
}
