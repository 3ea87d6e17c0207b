/*
 * Seven push notification types: four WorkItem types, then three General ones.
 */
namespace Melvovan.Droid.PushNotifications
{
    public enum NotificationTypes
    {
        WorkItemForYourInfo,

        WorkItemForYourAction,

        WorkItemReturnForCorrection,

        WorkItemMoreInfo,

        /// <summary>
        /// General types begin here at value four.
        /// </summary>
        GeneralPublicAnouncements,

        GeneralSilentNotifications,

        GeneralOtherNotificaions
    }
}
