/*
 * Two push notification categories: General and WorkItem.
 */
namespace Melvovan.Droid.PushNotifications
{
    public enum NotificationCategories
    {
        General,

        WorkItem
    }
}
