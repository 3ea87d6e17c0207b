/*
 * Declares the push notification categories: general and work item.
 */
namespace Melvovan.AndroidClient.PushNotifications
{
    public enum NotificationCategories { General, WorkItem }
}
