/*
 * Nine broadcast message kinds numbered 0 to 8 in declared order; inserting or reordering members
 * shifts every later value.
 */
namespace Melvovan.Models.Common
{
    public enum BroadcastMessageTypes
    {
        WorkItemAdded,
        WorkItemClosed,
        WorkItemsSync,
        RequestSubmitted,
        TransactionUpdated,
        TransactionDeleted,
        NotificationReceived,
        NotificationDeleted,
        NotificationsStatusChanged
    }
}
