using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Widget;
using Melvovan.Droid.Data;
using Melvovan.Droid.Helpers;
using Melvovan.Shared;
using Melvovan.Shared.Models;
using Melvovan.Shared.Services;
using Firebase.Messaging;
using static Android.Support.V4.App.NotificationCompat;

namespace Melvovan.Droid.PushNotifications
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class PushNotificationsMessagingService : FirebaseMessagingService
    {
        public override void OnNewToken(string token)
        {
            base.OnNewToken(token);
            try
            {
                // Runs before the app's own startup may have done so, because the service can be
                // started while the app is not running.
                MelvovanApp.InitializeApplication(false);
                MelvovanApp.NotificationsSystem.UpdateRegistrationToken(token);
            }
            catch (Exception ex)
            {
            }
        }

        public override void OnMessageReceived(RemoteMessage message)
        {
            base.OnMessageReceived(message);

            // The app state, including the notifications system and cached login, must exist
            // before any handler touches it.
            MelvovanApp.InitializeApplication(false);

            // The indexer throws if the payload has no "messageType" key.
            var messageType = message.Data["messageType"];

            if (!string.IsNullOrWhiteSpace(messageType))
            {
                if (messageType.ToUpper() == BroadcastMessageTypes.WorkItemAdded.ToString().ToUpper())
                {
                    // Not awaited; the work continues after this method returns.
                    HandleWorkItemAddedNotification(message);
                }
                else if (messageType.ToUpper() == BroadcastMessageTypes.WorkItemClosed.ToString().ToUpper())
                {
                    HandleWorkItemClosedNotification(message);
                }
                else if (messageType.ToUpper() == BroadcastMessageTypes.WorkItemsSync.ToString().ToUpper())
                {
                    // Closed and sync messages are only broadcast inside the app package; the
                    // receivers decide what to cancel or reload.
                    HandleWorkItemsSyncdNotification();
                }
            }
        }

        private async Task HandleWorkItemAddedNotification(RemoteMessage message)
        {
            try
            {

                var notificationIDs = message.Data["notificationIDs"];
                // Drops messages meant for another user on a shared device. If no one is logged
                // in, the exception thrown here is swallowed and nothing is shown.
                if (message.Data["userName"].ToLower() == CachedDataObjects.LoginInfo.UserName.ToLower())
                {
                    var loginInfo = CachedDataObjects.LoginInfo;
                    if (loginInfo != null)
                    {
                        var newWorkItems = await EmployeeDataService.GetEmployeeWorkItemsByNotificationIDsAsync(Common.GetLinkUrl(loginInfo.apiLinks, "employeeWorkItems"), MelvovanApp.IsArabicLocale ? "AR" : "EN", notificationIDs);

                        if (newWorkItems != null)
                        {
                            Dictionary<int, Android.App.Notification> LocalNotifications = new Dictionary<int, Android.App.Notification>();
                            var deleteIntent = new Intent(this, typeof(NotificationActionIntent));
                            deleteIntent.SetAction("DeleteNotification");
                            // Every item shares the same delete pending intent, which carries no
                            // item data.
                            var notificationDeleteActionPendingIntent = PendingIntent.GetService(this, 0, deleteIntent, 0);

                            foreach (var newWorkItem in newWorkItems)
                            {
                                string ls_photoUrlWithSize = "";
                                if (newWorkItem != null && newWorkItem.apiLinks != null)
                                {
                                    ls_photoUrlWithSize = Common.GetLinkUrl(newWorkItem.apiLinks, "employeeAvatar");
                                }
                                // A blank URL is passed through when the item has no avatar link.
                                var _movieImage = await Graphics.LoadAvatarForPushNotificationAvatar(ls_photoUrlWithSize, global::Android.App.Application.Context, new global::Android.Util.Size(100, 100));

                                var resultIntent = new Intent(this, typeof(NotificationActionIntent));
                                resultIntent.SetAction("OpenNotification");
                                resultIntent.PutExtra("notificationDetailsUrl", Common.GetLinkUrl(newWorkItem.apiLinks, "notificationDetails"));
                                // Request code 0 with no flags means all items share one pending
                                // intent slot; the system keeps the extras of the first one
                                // created, so later items may open the first item's details URL.
                                var resultPendingIntent = PendingIntent.GetService(this, 0, resultIntent, 0);
                                var notificationType = MelvovanApp.NotificationsSystem.ResolveNotificationType(newWorkItem.NOTIFICATION_TYPE);

                                var _builder = MelvovanApp.NotificationsSystem.GetNotificationBuilder(notificationType)
                                .SetSmallIcon(Resource.Drawable.small_icon)
                                .SetContentTitle(newWorkItem.FROM_USER)
                                .SetContentText(newWorkItem.SUBJECT)
                                .SetStyle(new NotificationCompat.BigTextStyle().BigText(newWorkItem.SUBJECT))
                                .SetLargeIcon(_movieImage)
                                .SetColor(Graphics.ClientPrimaryColor.ToArgb())
                                .SetAutoCancel(true)
                                .SetGroup(NotificationsSystem.WORK_LIST_GROUP_CODE)
                                .SetGroupAlertBehavior(NotificationCompat.GroupAlertChildren)
                                .SetNumber(0)
                                .SetContentIntent(resultPendingIntent)
                                .SetDeleteIntent(notificationDeleteActionPendingIntent);

                                // Maps a 64-bit ID into int range: 2147483650 becomes 3. Values
                                // beyond twice int.MaxValue still overflow. Two items mapping to
                                // the same ID make Add throw, which is swallowed, so the whole
                                // batch is then not shown.
                                var notifcationID = newWorkItem.NOTIFICATION_ID > int.MaxValue ? (int)(newWorkItem.NOTIFICATION_ID - int.MaxValue) : (int)(newWorkItem.NOTIFICATION_ID);
                                LocalNotifications.Add(notifcationID, _builder.Build());
                            }

                            MelvovanApp.NotificationsSystem.ShowNotifications(LocalNotifications);

                            // Broadcasts go out only after the notifications are posted, one per
                            // item, each with the item as JSON, limited to this package.
                            foreach (var newWorkItem in newWorkItems)
                            {
                                Intent workItemAdededNotificationcastIntent = new Intent(BroadcastMessageTypes.WorkItemAdded.ToString());
                                workItemAdededNotificationcastIntent.SetPackage(PackageName);
                                workItemAdededNotificationcastIntent.PutExtra("notificationInfo", Common.SerializeObjectJson(newWorkItem));
                                SendBroadcast(workItemAdededNotificationcastIntent);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        private void HandleWorkItemClosedNotification(RemoteMessage message)
        {
            Intent closeWorkItemIntent = new Intent(BroadcastMessageTypes.WorkItemClosed.ToString());
            closeWorkItemIntent.SetPackage(PackageName);
            closeWorkItemIntent.PutExtra("notificationIDs", message.Data["notificationIDs"]);
            closeWorkItemIntent.PutExtra("userName", message.Data["userName"]);
            SendBroadcast(closeWorkItemIntent);
        }

        private void HandleWorkItemsSyncdNotification()
        {
            Intent syncWorkItemIntent = new Intent(BroadcastMessageTypes.WorkItemsSync.ToString());
            syncWorkItemIntent.SetPackage(PackageName);
            SendBroadcast(syncWorkItemIntent);
        }
    }
}
