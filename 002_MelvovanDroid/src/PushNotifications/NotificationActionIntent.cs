/*
 * Handles the intents sent by notification taps. IntentService runs OnHandleIntent on a worker
 * thread, one intent at a time. Every intent, whatever its action, first refreshes the summary
 * notification. For an OpenNotification action, matched case-insensitively, it opens
 * NotificationDetails with its parent back stack and forwards the notificationDetailsUrl extra.
 */
using Android.Content;
using Android.App;
using static Android.Support.V4.App.NotificationCompat;

namespace Melvovan.Droid.PushNotifications
{
    [Service(Exported = false)]
    public class NotificationActionIntent : IntentService
    {
        protected override void OnHandleIntent(Intent intent)
        {
            MelvovanApp.NotificationsSystem.UpdateNotificationsSummary();
            if (!string.IsNullOrWhiteSpace(intent.Action))
            {
                if (intent.Action.ToUpperInvariant() == "OPENNOTIFICATION")
                {
                    Intent detailsIntent = new Android.Content.Intent(this, typeof(Activities.NotificationDetails));
                    detailsIntent.PutExtra("notificationDetailsUrl", intent.GetStringExtra("notificationDetailsUrl"));

                    // Build the synthetic back stack
                    TaskStackBuilder stackBuilder = TaskStackBuilder.Create(this);
                    stackBuilder.AddNextIntentWithParentStack(detailsIntent);
                    // Send launches the built stack from this service. UpdateCurrent refreshes the
                    // extras of any existing pending intent with request code 0.
                    stackBuilder.GetPendingIntent(0, PendingIntentFlags.UpdateCurrent).Send();
                }
                else if (intent.Action.ToUpper() == "DELETENOTIFICATION")
                {
                }
            }
        }
    }
}
