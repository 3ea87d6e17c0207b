/*
 * Owns the app's Android notifications: channels and channel groups, the Firebase push token and
 * its server registration, and a group summary notification. The constructor creates a channel for
 * each of seven notification types on API 26 and above, and records any Play Services problem. A
 * token reaches UpdateRegistrationToken either from Firebase, through RegisterForPushNotifications
 * and OnComplete, or from outside callers, and it is sent to the server when login info is cached.
 * Callers get builders from GetNotificationBuilder and then post or cancel through
 * ShowNotifications or HideNotification. Each of those rebuilds the summary at ID 0 from the
 * notifications currently active.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Gms.Tasks;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Widget;
using Melvovan.Droid.Data;
using Melvovan.Droid.Helpers;
using Melvovan.Shared;
using Melvovan.Shared.Services;
using Firebase.Iid;
using static Android.Support.V4.App.NotificationCompat;

namespace Melvovan.Droid.PushNotifications
{
    public class NotificationsSystem :Java.Lang.Object, IOnCompleteListener
    {
        /// <summary>
        /// Group key shared by the work item notifications and the summary, which is what bundles
        /// them together.
        /// </summary>
        public const string WORK_LIST_GROUP_CODE = "WorkListGroup";

        #region Fields
        private Context _context;
        private NotificationManager _notificationManager;

        public NotificationsSystem(Context context)
        {
            // A null context throws at once, before any channel is created.
            _context = context ?? throw new ArgumentNullException("context");
            IntializeNotificationsSystem();
        }

        #endregion Fields

        #region Public Properties

        /// <summary>
        /// Looked up from the context on first use and cached for later calls.
        /// </summary>
        public NotificationManager NotifictionManager
        {
            get
            {
                if (_notificationManager == null)
                    _notificationManager = (NotificationManager)_context.GetSystemService(Context.NotificationService);
                return _notificationManager;
            }
        }

        #endregion Public Properties

        #region Methods

        /// <summary>
        /// Creates the three general channels and the four work item channels, each inside its
        /// group. Only their creation matters here, because the returned channels are discarded.
        /// Below API 26 every call returns null and nothing is created.
        /// </summary>
        private void IntializeNotificationsSystem()
        {
            var publicAnounouncementsNthat = GetNotificationChannel(NotificationTypes.GeneralPublicAnouncements, true, NotificationVisibility.Public, true);
            var silentNotificationsChannel = GetNotificationChannel(NotificationTypes.GeneralSilentNotifications, true, NotificationVisibility.Public, true);
            var otherNotificationChannels = GetNotificationChannel(NotificationTypes.GeneralOtherNotificaions, true, NotificationVisibility.Public, true);

            var fyiWorkItemsChannel = GetNotificationChannel(NotificationTypes.WorkItemForYourInfo, true, NotificationVisibility.Public, true);
            var fyaWorkItemsChannel = GetNotificationChannel(NotificationTypes.WorkItemForYourAction, true, NotificationVisibility.Public, true);
            var rfcWorkItemsChannel = GetNotificationChannel(NotificationTypes.WorkItemReturnForCorrection, true, NotificationVisibility.Public, true);
            var moreInfoWorkItemsChannel = GetNotificationChannel(NotificationTypes.WorkItemMoreInfo, true, NotificationVisibility.Public, true);

            // Empty when Play Services is usable; otherwise holds the message from
            // GooglePlayServices.
            pushNotificationsError = GooglePlayServices.IsPlayServicesAvailable(_context);
        }

        /// <summary>
        /// The token is stored first, so it is kept even when the user is not logged in or the
        /// server call fails. Registration needs cached login info and a non-blank
        /// employeePushNotificationsRegister link. It sends the token, the device ID, "AOID", and
        /// "AR" or "EN" according to the locale. Every exception is swallowed.
        /// </summary>
        public async System.Threading.Tasks.Task UpdateRegistrationToken(string token)
        {
            try
            {
                PushNotificationsToken = token;
                if (CachedDataObjects.LoginInfo != null)
                {
                    var pushNotificationsRegistrationLink = Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeePushNotificationsRegister");
                    if (!string.IsNullOrWhiteSpace(pushNotificationsRegistrationLink))
                    {
                        await EmployeeAccountDataService.RegisterUserForPushNotificationsAsync(pushNotificationsRegistrationLink, PushNotificationsToken, Utils.GetDeviceID(_context), "AOID", MelvovanApp.IsArabicLocale ? "AR" : "EN");
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        public void RegisterForPushNotifications()
        {
            try
            {
                // This object receives the result in OnComplete. If the request throws
                // synchronously, the failure is ignored and no token arrives.
                FirebaseInstanceId.Instance.GetInstanceId().AddOnCompleteListener(this);
            }
            catch { }
        }

        public void OnComplete(Android.Gms.Tasks.Task task)
        {
            if (task.IsSuccessful)
            {
                // The task result is a plain Java object, so it must be cast through JavaCast
                // before the token can be read.
                var result = task.Result.JavaCast<IInstanceIdResult>();
                string newToken = result.Token;
                // Not awaited; errors stay inside the catch in UpdateRegistrationToken.
                // Unsuccessful tasks are ignored.
                this.UpdateRegistrationToken(newToken);
            }
        }

        public async System.Threading.Tasks.Task UnRegisterFromPushNotifications()
        {
            try
            {
                // Needs cached login info. Without it, or when the server call fails, the
                // exception is swallowed and the stored token is left as it was.
                var pushNotificationsUnRegisterLink = Common.GetLinkUrl(CachedDataObjects.LoginInfo.apiLinks, "employeePushNotificationsUnRegister");
                if (!string.IsNullOrWhiteSpace(pushNotificationsUnRegisterLink))
                {
                    await EmployeeAccountDataService.UnRegisterUserFromPushNotificationsAsync(pushNotificationsUnRegisterLink, Utils.GetDeviceID(_context));
                    // Cleared only after the server call returns, and only when the unregister
                    // link exists.
                    PushNotificationsToken = "";
                }
            }
            catch (Exception ex)
            {
            }
        }

        // Create the NotificationChannelGroup, but only on API 26+ because
        // the NotificationChannelGroup class is new and not in the support library
        private NotificationChannelGroup GetNotificationChannelGroup(NotificationTypes notificationType)
        {
            NotificationChannelGroup notificationGroup = null;
            // Below API 26 no group is made and null is returned.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                if (notificationType == NotificationTypes.GeneralPublicAnouncements ||
                    notificationType == NotificationTypes.GeneralSilentNotifications ||
                    notificationType == NotificationTypes.GeneralOtherNotificaions
                    )
                {
                    notificationGroup = new NotificationChannelGroup(NotificationCategories.General.ToString(), _context.GetString(Resource.String.GeneralNotificationsChannelTitle));
                }
                else if (notificationType == NotificationTypes.WorkItemForYourInfo ||
                    notificationType == NotificationTypes.WorkItemForYourAction ||
                    notificationType == NotificationTypes.WorkItemReturnForCorrection ||
                    notificationType == NotificationTypes.WorkItemMoreInfo
                    )
                {
                    notificationGroup = new NotificationChannelGroup(NotificationCategories.WorkItem.ToString(), _context.GetString(Resource.String.WorkItemssChannelTitle));
                }
                NotifictionManager.CreateNotificationChannelGroup(notificationGroup);

                return notificationGroup;
            }
            return notificationGroup;
        }

        private NotificationChannel GetNotificationChannel(NotificationTypes notificationType, bool showBadge = true, NotificationVisibility visibility = NotificationVisibility.Public, bool enableLights = true)
        {
            NotificationChannel notificationChannel = null;
            // The group is created first so that the channel can reference its id.
            var group = GetNotificationChannelGroup(notificationType);
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                // The channel ID is the enum name. Importance is High for public announcements and
                // FYI, Low for silent, Default for other, and Max for FYA, return for correction
                // and more info.
                switch (notificationType)
                {
                    case NotificationTypes.GeneralPublicAnouncements:
                        notificationChannel = new NotificationChannel(NotificationTypes.GeneralPublicAnouncements.ToString(), _context.GetString(Resource.String.GeneralPublicAnouncementsChannelTitle), NotificationImportance.High);
                        break;
                    case NotificationTypes.GeneralSilentNotifications:
                        notificationChannel = new NotificationChannel(NotificationTypes.GeneralSilentNotifications.ToString(), _context.GetString(Resource.String.GeneralSilentNotificationsChannelTitle), NotificationImportance.Low);
                        break;
                    case NotificationTypes.GeneralOtherNotificaions:
                        notificationChannel = new NotificationChannel(NotificationTypes.GeneralOtherNotificaions.ToString(), _context.GetString(Resource.String.GeneralOtherNotificationsChannelTitle), NotificationImportance.Default);
                        break;
                    case NotificationTypes.WorkItemForYourInfo:
                        notificationChannel = new NotificationChannel(NotificationTypes.WorkItemForYourInfo.ToString(), _context.GetString(Resource.String.WorkItemsFYIChannelTitle), NotificationImportance.High);
                        break;
                    case NotificationTypes.WorkItemForYourAction:
                        notificationChannel = new NotificationChannel(NotificationTypes.WorkItemForYourAction.ToString(), _context.GetString(Resource.String.WorkItemsFYAChannelTitle), NotificationImportance.Max);
                        break;
                    case NotificationTypes.WorkItemReturnForCorrection:
                        notificationChannel = new NotificationChannel(NotificationTypes.WorkItemReturnForCorrection.ToString(), _context.GetString(Resource.String.WorkItemsRFCChannelTitle), NotificationImportance.Max);
                        break;
                    case NotificationTypes.WorkItemMoreInfo:
                        notificationChannel = new NotificationChannel(NotificationTypes.WorkItemMoreInfo.ToString(), _context.GetString(Resource.String.WorkItemsMoreInfoChannelTitle), NotificationImportance.Max);
                        break;
                }
                // A type with no group gets an empty group id.
                notificationChannel.Group = group != null ? group.Id : "";
                notificationChannel.SetShowBadge(showBadge);
                notificationChannel.LockscreenVisibility = visibility;
                notificationChannel.EnableLights(enableLights);

                // Creating a channel whose ID already exists does not change its importance, so
                // the importance set above takes effect only the first time.
                NotifictionManager.CreateNotificationChannel(notificationChannel);
            }

            // Returns null below API 26, and GetNotificationBuilder then falls back to a fixed
            // channel id.
            return notificationChannel;
        }

        /// <summary>
        /// Creates or refreshes the channel on every call, then builds against its id; before API
        /// 26 the id "MelvovanChannel" is passed and has no effect.
        /// </summary>
        public NotificationCompat.Builder GetNotificationBuilder(NotificationTypes notificationType, bool showBadge = true, NotificationVisibility visibility = NotificationVisibility.Public, bool enableLights = true)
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
        /// Each key is the Android notification ID, and posting an ID that is already shown
        /// replaces that notification.
        /// </summary>
        public void ShowNotifications(Dictionary<int, Android.App.Notification> notifications)
        {
            foreach (var notification in notifications)
            {
                NotifictionManager.Notify(notification.Key, notification.Value);
            }
            // The summary is rebuilt once after the whole batch.
            UpdateNotificationsSummary();
        }

        public void HideNotification(int notificationID)
        {
            NotifictionManager.Cancel(notificationID);
            UpdateNotificationsSummary();
        }

        public void UpdateNotificationsSummary()
        {
            // Below API 24 no summary is posted or cancelled.
            if ((int)Build.VERSION.SdkInt >= 24)
            {
                // Lists this app's notifications currently shown; a null list skips the update.
                var activeNotifications = NotifictionManager.GetActiveNotifications()?.ToList();
                if (activeNotifications != null)
                {
                    // ID 0 belongs to the summary itself, so it is left out of the count: active
                    // IDs 0, 5 and 9 give a count of 2.
                    activeNotifications = activeNotifications.Where(n => n.Id != 0).ToList();
                    if (activeNotifications.Count == 0)
                    {
                        // With only the summary left, or nothing at all, the summary is removed.
                        NotifictionManager.Cancel(0);
                        return;
                    }

                    // Creates an inbox style notification
                    NotificationCompat.InboxStyle inboxStyle = new NotificationCompat.InboxStyle();

                    string singleTitle = "";
                    // Each line is the title, two spaces and then the text, so title "A" and text
                    // "B" give "A  B". A notification with neither adds no line.
                    foreach (var item in activeNotifications)
                    {
                        singleTitle = "";
                        if (item.Notification.Extras.ContainsKey("android.title"))
                        {
                            singleTitle = item.Notification.Extras.GetString("android.title", "");
                        }
                        if (item.Notification.Extras.ContainsKey("android.text"))
                        {
                            singleTitle += "  " + item.Notification.Extras.GetString("android.text", "");
                        }

                        if (!string.IsNullOrWhiteSpace(singleTitle))
                        {
                            inboxStyle.AddLine(singleTitle);
                        }
                    }

                    // Built on the silent channel and marked as the group summary of
                    // WORK_LIST_GROUP_CODE. The count includes every other active notification of
                    // the app, whatever its group. It is formatted with "n0", so 1234 reads as
                    // "1,234" in an English culture.
                    var summaryNotification = GetNotificationBuilder(NotificationTypes.GeneralSilentNotifications)
                            .SetSmallIcon(Resource.Drawable.small_icon)
                            .SetContentTitle(string.Format(_context.GetString(Resource.String.GeneralBadgeNotifications), (activeNotifications.Count()).ToString("n0")))
                            .SetContentText("")
                            .SetColor(Graphics.ClientPrimaryColor.ToArgb())
                        .SetStyle(inboxStyle)
                        .SetGroup(WORK_LIST_GROUP_CODE)
                        .SetGroupSummary(true)
                        .Build();

                    // The fixed ID 0 makes each call replace the previous summary.
                    NotifictionManager.Notify(0, summaryNotification);
                }
            };
        }

        #endregion Methods

        public string PushNotificationsToken { get; set; }
        /// <summary>
        /// Filled by the constructor from the Play Services check.
        /// </summary>
        private string pushNotificationsError = "";
        private string pushNotificationsToken = "";
        private bool isPushNotificationsTokenSent = true;

        /// <summary>
        /// Maps a type string by prefix after upper-casing it: "fya-leave" becomes "FYA-LEAVE" and
        /// gives WorkItemForYourAction. Null, blank or unknown strings fall to
        /// GeneralOtherNotificaions, and no string maps to the silent channel.
        /// </summary>
        public NotificationTypes ResolveNotificationType(string notificationType)
        {
            notificationType = !string.IsNullOrWhiteSpace(notificationType) ? notificationType.ToUpper() : "";
            if (notificationType.StartsWith("FYI"))
            {
                return NotificationTypes.WorkItemForYourInfo;
            }
            else if (notificationType.StartsWith("FYA"))
            {
                return NotificationTypes.WorkItemForYourAction;
            }
            else if (notificationType.StartsWith("RFC"))
            {
                return NotificationTypes.WorkItemReturnForCorrection;
            }
            else if (notificationType.StartsWith("MOREINFO"))
            {
                return NotificationTypes.WorkItemMoreInfo;
            }
            else if (notificationType.StartsWith("PUBLICANNOUNCEMENT"))
            {
                return NotificationTypes.GeneralPublicAnouncements;
            }
            return NotificationTypes.GeneralOtherNotificaions;
        }
    }
}
