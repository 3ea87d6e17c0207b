/*
 * Manages work-item notifications on Android: it checks whether Google Play services can deliver
 * push messages, enrolls or unenrolls the device's Firebase token with a backend service, and
 * creates notification channels and groups on Android 8.0 and later. It also keeps one grouped
 * summary notification in step with the others. NotificationsSystem registers every channel as
 * soon as it is constructed with a Context, so builders requested later point at channels that
 * already exist. Showing or hiding a notification, and each intent handled by
 * NotificationActionIntent, ends in UpdateNotificationsSummary. That method rebuilds the summary
 * under id 0 from the other active notifications, or cancels it when none are left.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Gms.Common;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;
using Melvovan.AndroidClient.Activities;
using Melvovan.AndroidClient.Data;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Models.Common;
using Melvovan.Models.PushNotifications;
using Firebase.Iid;
using Java.Lang;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Melvovan.AndroidClient.PushNotifications
{
    public class GooglePlayServices
    {
        /// <summary>
        /// Returns an empty string when Play services is usable. Otherwise it returns a message:
        /// the library's own error text when the user can fix the problem, or a localized app
        /// string when they cannot.
        /// </summary>
        public static string IsPlayServicesAvailable(Context context)
        {
            int resultCode = GoogleApiAvailability.Instance.IsGooglePlayServicesAvailable(context);
            if (resultCode != ConnectionResult.Success)
            {
                if (GoogleApiAvailability.Instance.IsUserResolvableError(resultCode))
                    return GoogleApiAvailability.Instance.GetErrorString(resultCode);
                else
                    return context.GetString(Resource.String.there_is_a_problem_of_receiving_notification_Device_cannot_receive_google_Notifications);
            }
            return "";
        }
    }

    /// <summary>
    /// Not exported, so other apps cannot start it directly. Each intent it receives is handled on
    /// a worker thread.
    /// </summary>
    [Service(Exported = false)]
    public class NotificationActionIntent : IntentService
    {
        protected override void OnHandleIntent(Intent intent)
        {
            // The summary is refreshed first, so it is brought up to date even when the action is
            // missing or not recognized.
            MelvovanApp.NotificationsSystem.UpdateNotificationsSummary();
            if (!string.IsNullOrWhiteSpace(intent.Action))
            {
                // The action is compared after upper-casing, so "openNotification" matches as
                // well.
                if (intent.Action.ToUpperInvariant() == "OPENNOTIFICATION")
                {
                    Intent notificationDetailsIntent = new Intent(this, typeof(Activities.NotificationDetails));
                    // The ID is forwarded as a long. When the incoming intent has no such extra,
                    // the details screen receives -1.
                    notificationDetailsIntent.PutExtra("notificationID", intent.GetLongExtra("notificationID", -1));

                    // The task stack builder adds the parent activities declared for the details
                    // screen, so Back leads up through the app. UpdateCurrent with request code 0
                    // replaces the extras of an existing matching pending intent, and Send fires
                    // it immediately.
                    Android.App.TaskStackBuilder.Create(this).AddNextIntentWithParentStack(notificationDetailsIntent).GetPendingIntent(0, PendingIntentFlags.UpdateCurrent).Send();
                }
            }
        }
    }

    public class NotificationsSystem : Java.Lang.Object    
    {
        /// <summary>
        /// Group key for the summary notification. Notifications posted with this same key are
        /// bundled under that summary.
        /// </summary>
        public const string WORK_LIST_GROUP_CODE = "WorkListGroup";
        public NotificationsSystem(Context context)
        {
            // A null context is rejected before any channel work, since creating channels and
            // looking up strings both need it.
            _context = context ?? throw new ArgumentNullException("context");
            IntializeNotificationsSystem();
        }

        Context _context;
        NotificationManager _notificationManager;
        string pushNotificationsError = "";
        /// <summary>
        /// Fetched from the context on first access and cached for later calls.
        /// </summary>
        public NotificationManager NotifictionManager
        {
            get
            {
                if (_notificationManager is null)
                {
                    _notificationManager = (NotificationManager)_context.GetSystemService(Context.NotificationService);
                }
                return _notificationManager;
            }
        }

        public string PushNotificationsToken { get; set; }


        /// <summary>
        /// Calls GetNotificationChannel for its side effect of registering all seven channels. On
        /// Android versions below 8.0 nothing is created. The Play services check result is then
        /// stored in pushNotificationsError.
        /// </summary>
        private void IntializeNotificationsSystem()
        {
            this.GetNotificationChannel(WorkItemNotificationType.TaskAssigned);
            this.GetNotificationChannel(WorkItemNotificationType.TaskUpdated);
            this.GetNotificationChannel(WorkItemNotificationType.TaskEscalation);

            this.GetNotificationChannel(WorkItemNotificationType.HighPriorityWorkItems);
            this.GetNotificationChannel(WorkItemNotificationType.OldWorkItem);
            this.GetNotificationChannel(WorkItemNotificationType.WorkItemSummaryNotification);
            this.GetNotificationChannel(WorkItemNotificationType.TaskDue);

            pushNotificationsError = GooglePlayServices.IsPlayServicesAvailable(_context);
        }

        string pushNotificationsToken = "";
        bool isPushNotificationsTokenSent = true;

        /// <summary>
        /// The token is stored even when no user is cached. The service is contacted only when a
        /// user is cached, enrolling the device ID and token under that user's employee number. Any
        /// exception, including a failed request, is caught here, so callers never see it.
        /// </summary>
        public async Task UpdateRegistrationToken(string token)
        {
            try
            {
                this.PushNotificationsToken = token;
                if (CachedDataObjects.User != null)
                {
                    PushNotificationDevice device = new PushNotificationDevice()
                    {
                        DeviceID = Utils.GetDeviceID(_context),
                        RegistrationToken = this.PushNotificationsToken
                    };
                    await MelvovanApp.PushNotificationsManagementService.EnrollDeviceAsync(CachedDataObjects.User.EmployeeNumber, device, MelvovanApp.CurrentLanguage);
                }
            }
            catch(System.Exception ex)
            {
            }
        }

        public void RegisterForPushNotifications()
        {
            try
            {
                // The returned task is not awaited, so this method returns before enrollment
                // finishes. The try block covers only reading the token and starting the call.
                UpdateRegistrationToken(FirebaseInstanceId.Instance.Token);
            }
            catch(System.Exception ex)
            {
            }
        }

        public async Task UnRegisterFromPushNotifications()
        {
            try
            {
                if (CachedDataObjects.User != null)
                {
                    PushNotificationDevice device = new PushNotificationDevice()
                    {
                        DeviceID = Utils.GetDeviceID(_context),
                        RegistrationToken = this.PushNotificationsToken
                    };
                    // The device is identified the same way as at enrollment: device ID plus the
                    // currently stored token.
                    await MelvovanApp.PushNotificationsManagementService.UnEnrollDeviceAsync(CachedDataObjects.User.EmployeeNumber, device, MelvovanApp.CurrentLanguage);
                    // The token is cleared only after the unenroll call completes. If the call
                    // throws, the stored token is kept.
                    this.PushNotificationsToken = "";
                }
            }
            catch (System.Exception ex)
            {
            }
        }

        /// <summary>
        /// Maps each type to one of two groups: the three task types go to General, and the four
        /// work-item types go to WorkItem. The group ID is the enum name. Returns null below
        /// Android 8.0.
        /// </summary>
        private NotificationChannelGroup GetNotificationChannelGroup(WorkItemNotificationType notificationType)
        {
            NotificationChannelGroup group = null;
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O)
            {
                if (notificationType == WorkItemNotificationType.TaskAssigned || notificationType == WorkItemNotificationType.TaskUpdated || notificationType == WorkItemNotificationType.TaskEscalation)
                {
                    group = new NotificationChannelGroup(NotificationCategories.General.ToString(), _context.GetString(Resource.String.notifications_general_category));

                }
                else if (notificationType == WorkItemNotificationType.OldWorkItem || notificationType == WorkItemNotificationType.HighPriorityWorkItems || notificationType == WorkItemNotificationType.TaskDue || notificationType == WorkItemNotificationType.WorkItemSummaryNotification)
                {
                    group = new NotificationChannelGroup(NotificationCategories.WorkItem.ToString(), _context.GetString(Resource.String.notifications_workitems_category));
                }

                // This runs once per channel, so the same group is created several times. Android
                // treats creating a group with an existing ID as an update.
                NotifictionManager.CreateNotificationChannelGroup(group);

                return group;
            }
            return null;
        }

        /// <summary>
        /// Each channel ID is the enum name, for example "TaskAssigned". Importance varies by type:
        /// TaskUpdated is Low, while OldWorkItem, the summary and TaskDue are Max.
        /// </summary>
        private NotificationChannel GetNotificationChannel(WorkItemNotificationType notificationType, bool showBadge = true, NotificationVisibility visibility = NotificationVisibility.Public, bool enableLights = true)
        {
            NotificationChannel channel = null;
            // The group is fetched before the version check because GetNotificationChannelGroup
            // performs its own check and returns null on older versions.
            NotificationChannelGroup group = GetNotificationChannelGroup(notificationType);
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.O)
            {
                switch (notificationType)
                {
                    case WorkItemNotificationType.TaskAssigned:
                        {
                            channel = new NotificationChannel(WorkItemNotificationType.TaskAssigned.ToString(), _context.GetString(Resource.String.notifications_taskassigned), NotificationImportance.High);
                        }
                        break;
                    case WorkItemNotificationType.TaskUpdated:
                        {
                            channel = new NotificationChannel(WorkItemNotificationType.TaskUpdated.ToString(), _context.GetString(Resource.String.notifications_taskupdated), NotificationImportance.Low);
                        }
                        break;
                    case WorkItemNotificationType.TaskEscalation:
                        {
                            channel = new NotificationChannel(WorkItemNotificationType.TaskEscalation.ToString(), _context.GetString(Resource.String.notifications_taskescalation), NotificationImportance.Default);
                        }
                        break;
                    case WorkItemNotificationType.HighPriorityWorkItems:
                        {
                            channel = new NotificationChannel(WorkItemNotificationType.HighPriorityWorkItems.ToString(), _context.GetString(Resource.String.notifications_highpriority), NotificationImportance.High);
                        }
                        break;
                    case WorkItemNotificationType.OldWorkItem:
                        {
                            channel = new NotificationChannel(WorkItemNotificationType.OldWorkItem.ToString(), _context.GetString(Resource.String.notifications_oldworkitems), NotificationImportance.Max);
                        }
                        break;

                    case WorkItemNotificationType.WorkItemSummaryNotification:
                        {
                            channel = new NotificationChannel(WorkItemNotificationType.WorkItemSummaryNotification.ToString(), _context.GetString(Resource.String.notifications_worklistsummary), NotificationImportance.Max);
                        }
                        break;

                    case WorkItemNotificationType.TaskDue:
                        {
                            channel = new NotificationChannel(WorkItemNotificationType.TaskDue.ToString(), _context.GetString(Resource.String.notification_duetaskalert), NotificationImportance.Max);
                        }
                        break;

                    default:
                        break;

                }
                // Falls back to an empty group ID when no group was produced.
                channel.Group = group?.Id ?? "";
                channel.SetShowBadge(showBadge);
                channel.LockscreenVisibility = visibility;
                channel.EnableLights(enableLights);
                // When a channel ID already exists, Android keeps the user's settings for it.
                // Creating it again updates only some of its properties, so later calls with
                // different options may not change it.
                NotifictionManager.CreateNotificationChannel(channel);
            }
            return channel;
        }

        /// <summary>
        /// Below Android 8.0 there is no channel, so the builder uses a fixed fallback ID, which
        /// older versions ignore.
        /// </summary>
        public NotificationCompat.Builder GetNotificationBuilder(WorkItemNotificationType notificationType, bool showBadge = true, NotificationVisibility visibility = NotificationVisibility.Public, bool enableLights = true)
        {
            NotificationCompat.Builder notificationBuilder = null;
            var channel = GetNotificationChannel(notificationType, showBadge, visibility, enableLights);
            if (channel != null)
            {
                notificationBuilder = new NotificationCompat.Builder(_context, channel.Id);

            }
            else
            {
                notificationBuilder = new NotificationCompat.Builder(_context, "MelvovanChannel");
            }
            notificationBuilder = notificationBuilder.SetBadgeIconType(NotificationCompat.BadgeIconLarge);
            return notificationBuilder;
        }

        /// <summary>
        /// Each dictionary key becomes the notification ID, and reusing an ID replaces that
        /// notification. Key 0 would collide with the summary.
        /// </summary>
        public void ShowNotifications(Dictionary<int, Android.App.Notification> notifications)
        {
            foreach (var notification in notifications)
            {
                NotifictionManager.Notify(notification.Key, notification.Value);
            }
            // The summary is rebuilt once, after every notification has been posted.
            UpdateNotificationsSummary();
        }

        public void HideNotification(int notificationID)
        {
            NotifictionManager.Cancel(notificationID);
            UpdateNotificationsSummary();
        }

        /// <summary>
        /// The summary is built and posted only on Android 7.0 and later; on older versions this
        /// method does nothing.
        /// </summary>
        public void UpdateNotificationsSummary()
        {
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.N)
            {
                var activeNotifications = NotifictionManager.GetActiveNotifications()?.ToList();
                if (activeNotifications != null)
                {
                    // Drops the summary itself (ID 0) so that it is not counted or listed.
                    activeNotifications = activeNotifications.Where(n => n.Id != 0).ToList();
                    if (activeNotifications.Count == 0)
                    {
                        // Removes a stale summary when no other notifications remain.
                        NotifictionManager.Cancel(0);
                        return;
                    }

                    NotificationCompat.InboxStyle inbox = new NotificationCompat.InboxStyle();

                    string title = "";
                    // Each inbox line is the title, two spaces, then the text. For example, title
                    // "Task 12" and text "Due today" give "Task 12  Due today". A notification
                    // with neither adds no line but still counts toward the total.
                    foreach (var n in activeNotifications)
                    {
                        title = "";
                        if (n.Notification.Extras.ContainsKey("android.title"))
                            title = n.Notification.Extras.GetString("android.title", "");
                        if (n.Notification.Extras.ContainsKey("android.text"))
                            title += "  " + n.Notification.Extras.GetString("android.text", "");

                        if (!string.IsNullOrWhiteSpace(title))
                            inbox.AddLine(title);
                    }


                    // Built through the TaskUpdated builder, so on Android 8.0 and later the
                    // summary goes to that low-importance channel. The "n0" format groups digits
                    // by the current culture, for example 1234 becomes "1,234" in English.
                    var summaryNotification = GetNotificationBuilder(WorkItemNotificationType.TaskUpdated)
                        .SetSmallIcon(Resource.Drawable.icon)
                        .SetContentTitle(string.Format(_context.GetString(Resource.String.notificationlist_openlist), activeNotifications.Count.ToString("n0")))
                        .SetContentText("")
                        .SetColor(Graphics.DefaultPrimaryColor.ToArgb())
                        .SetStyle(inbox)
                        .SetGroup(WORK_LIST_GROUP_CODE)
                        .SetGroupSummary(true)
                        .Build();

                    // Posting again with ID 0 replaces the previous summary instead of adding a
                    // second one.
                    NotifictionManager.Notify(0, summaryNotification);

                }
            }
        }
    }
}
