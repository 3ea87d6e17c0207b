/*
 * Receives Firebase push messages and token refreshes for the app. OnMessageReceived reads the
 * payload's messageType and routes it. For added items, the items are fetched from the server,
 * posted as grouped local notifications through MelvovanApp.NotificationsSystem and then
 * rebroadcast. Closed and sync messages are only rebroadcast inside the app's own package. Each
 * broadcast uses the NotificationReceived, NotificationDeleted or NotificationsStatusChanged
 * action, whichever of the two accepted names the push used. New tokens go to the notifications
 * system for server registration.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Widget;
using Melvovan.AndroidClient.Data;
using Melvovan.AndroidClient.Helpers;
using Melvovan.Models.Common;
using Melvovan.Models.NotificationsManagement;
using Melvovan.Shared;
using Firebase.Messaging;
using static Android.Support.V4.App.NotificationCompat;

namespace Melvovan.AndroidClient.PushNotifications
{
    [Service]
    [IntentFilter(new[] { "com.google.firebase.MESSAGING_EVENT" })]
    public class PushNotificationsMessagingService : FirebaseMessagingService
    {
        // Runs when Firebase issues a new token. The app is initialized first so that
        // NotificationsSystem exists, and then the token is handed to it for storage and server
        // registration. UpdateRegistrationToken catches its own errors, so this catch covers
        // initialization.
        public override void OnNewToken(string token)
        {
            base.OnNewToken(token);
            try
            {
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

            // Initialization comes before routing because the added-item handler reads MelvovanApp
            // services and cached data.
            MelvovanApp.InitializeApplication(false);

            // A payload with no "messageType" key leaves it null, and the message is ignored.
            message.Data.TryGetValue("messageType", out string messageType);

            // Matching is case-insensitive because both sides are upper-cased, so "workitemadded"
            // selects the same branch as "WorkItemAdded". A type that matches no branch is dropped
            // without any effect.
            if (!string.IsNullOrWhiteSpace(messageType))
            {
                // The older work item names are still taken alongside the broadcast names the app
                // listens for.
                if (messageType.ToUpper() == BroadcastMessageTypes.WorkItemAdded.ToString().ToUpper() || messageType.ToUpper() == BroadcastMessageTypes.NotificationReceived.ToString().ToUpper())
                {
                    // The returned task is not awaited, so this method returns while items are
                    // still being fetched and posted; their errors end in that method's own catch.
                    HandleWorkItemAddedNotification(message);
                }
                else if (messageType.ToUpper() == BroadcastMessageTypes.WorkItemClosed.ToString().ToUpper() || messageType.ToUpper() == BroadcastMessageTypes.NotificationDeleted.ToString().ToUpper())
                {
                    HandleWorkItemClosedNotification(message);
                }
                else if (messageType.ToUpper() == BroadcastMessageTypes.WorkItemsSync.ToString().ToUpper() || messageType.ToUpper() == BroadcastMessageTypes.NotificationsStatusChanged.ToString().ToUpper())
                {
                    HandleWorkItemsSyncdNotification();
                }
            }
        }

        // Shows a local notification for each new work item and then tells the rest of the app
        // about it. Nothing happens unless the payload's userName matches the cached user's name,
        // compared case-insensitively. The items are fetched by the payload's IDs. Each item gets
        // the sender's avatar, its own open intent and the shared delete intent, and all are
        // posted together. Then one NotificationReceived broadcast per item carries it as JSON.
        // Any exception, from a missing key to a failed fetch, is swallowed.
        private async Task HandleWorkItemAddedNotification(RemoteMessage message)
        {
            try
            {

                var notificationIDs = message.Data["notificationIDs"];
                if (message.Data["userName"].ToLower() == CachedDataObjects.User.UserName.ToLower())
                {
                    var user = CachedDataObjects.User;
                    if (user != null)
                    {
                        // The IDs come '#'-separated, so one page as large as their count holds them
                        // all.
                        int notificationsCount = notificationIDs.Split(new[] { '#' }, StringSplitOptions.RemoveEmptyEntries).Length;
                        // Example: "12#34#" splits into two IDs, since the trailing empty piece is
                        // dropped, so 2 items are requested with the raw ID string. A null result
                        // skips both posting and broadcasting.
                        var newWorkItems = await MelvovanApp.NotificationManagementService.GetEmployeeWorkItemsAsync(user.EmployeeNumber, notificationsCount, 1, notificationIDs, Utils.GetDeviceID(this), MelvovanApp.CurrentLanguage);

                        if (newWorkItems != null)
                        {
                            // Keyed by the int notification ID. Add throws on a repeated key,
                            // which the outer catch absorbs before any of the batch is shown.
                            Dictionary<int, Android.App.Notification> LocalNotifications = new Dictionary<int, Android.App.Notification>();
                            var deleteIntent = new Intent(this, typeof(NotificationActionIntent));
                            deleteIntent.SetAction("DeleteNotification");
                            // A single delete intent with request code 0 is shared by every
                            // notification in the batch.
                            var notificationDeleteActionPendingIntent = PendingIntent.GetService(this, 0, deleteIntent, 0);

                            foreach (var newWorkItem in newWorkItems)
                            {
                                string ls_photoUrlWithSize = "";
                                if (newWorkItem != null && !string.IsNullOrWhiteSpace(newWorkItem.FromEmployeeNumber))
                                {
                                    ls_photoUrlWithSize = MelvovanApp.HumanResourcesService.GetEmployeeProfilePicEndpoint(newWorkItem.FromEmployeeNumber, MelvovanApp.CurrentLanguage).Url;
                                }
                                // A blank URL is passed through when the sender has no employee number.
                                var _movieImage = await Graphics.LoadAvatarForPushNotificationAvatar(ls_photoUrlWithSize, new global::Android.Util.Size(100, 100));

                                // Android notification IDs are ints, so an ID above int.MaxValue
                                // is shifted down by int.MaxValue: 2147483650 becomes 3. The same
                                // int serves as the dictionary key and as the open intent's
                                // request code.
                                var notifcationID = newWorkItem.NotificationID > int.MaxValue ? (int)(newWorkItem.NotificationID - int.MaxValue) : (int)(newWorkItem.NotificationID);

                                var resultIntent = new Intent(this, typeof(NotificationActionIntent));
                                resultIntent.SetAction("OpenNotification");
                                // The extra carries the full long ID, not the shifted int.
                                resultIntent.PutExtra("notificationID", newWorkItem.NotificationID);
                                // The notification ID is the request code, so each item keeps its
                                // own pending intent and opens its own details.
                                var resultPendingIntent = PendingIntent.GetService(this, notifcationID, resultIntent, 0);
                                var notificationType = ResolveNotificationType(newWorkItem.NotificationType);

                                // The builder comes from the notifications system, so it uses the
                                // channel for this item's type. Every item joins
                                // WORK_LIST_GROUP_CODE, the group the summary also uses, and
                                // GroupAlertChildren makes the children alert rather than the
                                // summary. Tapping dismisses the notification and sends the open
                                // intent; clearing it sends the delete intent.
                                var _builder = MelvovanApp.NotificationsSystem.GetNotificationBuilder(notificationType)
                                .SetSmallIcon(Resource.Drawable.icon)
                                .SetContentTitle(newWorkItem.FromUser)
                                .SetContentText(newWorkItem.Subject)
                                .SetStyle(new NotificationCompat.BigTextStyle().BigText(newWorkItem.Subject))
                                .SetLargeIcon(_movieImage)
                                .SetColor(Graphics.SpecialPrimaryColor.ToArgb())
                                .SetAutoCancel(true)
                                .SetGroup(NotificationsSystem.WORK_LIST_GROUP_CODE)
                                .SetGroupAlertBehavior(NotificationCompat.GroupAlertChildren)
                                .SetNumber(0)
                                .SetContentIntent(resultPendingIntent)
                                .SetDeleteIntent(notificationDeleteActionPendingIntent);

                                LocalNotifications.Add(notifcationID, _builder.Build());
                            }

                            // Posting starts only after every item is built, and ShowNotifications
                            // then refreshes the summary.
                            MelvovanApp.NotificationsSystem.ShowNotifications(LocalNotifications);

                            // Broadcasts follow the posting, one per item, and SetPackage limits
                            // them to this app. Receivers read the item from the
                            // "notificationInfo" JSON extra.
                            foreach (var newWorkItem in newWorkItems)
                            {
                                Intent workItemAdededNotificationcastIntent = new Intent(BroadcastMessageTypes.NotificationReceived.ToString());
                                workItemAdededNotificationcastIntent.SetPackage(PackageName);
                                workItemAdededNotificationcastIntent.PutExtra("notificationInfo", CommonOperations.SerializeObjectJson(newWorkItem));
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

        // Relays a closed-items push inside the app as a NotificationDeleted broadcast, passing
        // the notificationIDs and userName strings on unparsed. It posts and cancels no
        // notification itself.
        private void HandleWorkItemClosedNotification(RemoteMessage message)
        {
            Intent closeWorkItemIntent = new Intent(BroadcastMessageTypes.NotificationDeleted.ToString());
            closeWorkItemIntent.SetPackage(PackageName);
            closeWorkItemIntent.PutExtra("notificationIDs", message.Data["notificationIDs"]);
            closeWorkItemIntent.PutExtra("userName", message.Data["userName"]);
            SendBroadcast(closeWorkItemIntent);
        }

        // Relays a sync push as a NotificationsStatusChanged broadcast with no extras, so
        // receivers learn only that a sync was asked for.
        private void HandleWorkItemsSyncdNotification()
        {
            Intent syncWorkItemIntent = new Intent(BroadcastMessageTypes.NotificationsStatusChanged.ToString());
            syncWorkItemIntent.SetPackage(PackageName);
            SendBroadcast(syncWorkItemIntent);
        }

        /// <summary>
        /// A new work item is posted on the channel of its own type when the notifications system
        /// made one for it, and on the task assigned channel otherwise.
        /// </summary>
        private WorkItemNotificationType ResolveNotificationType(WorkItemNotificationType workItemNotificationType)
        {
            switch (workItemNotificationType)
            {
                case WorkItemNotificationType.TaskAssigned:
                case WorkItemNotificationType.TaskUpdated:
                case WorkItemNotificationType.TaskEscalation:
                case WorkItemNotificationType.TaskDue:
                case WorkItemNotificationType.HighPriorityWorkItems:
                case WorkItemNotificationType.OldWorkItem:
                    return workItemNotificationType;
            }
            return WorkItemNotificationType.TaskAssigned;
        }
    }
}
