/*
 * Names six broadcast message kinds for work items, requests and transactions.
 */
namespace Melvovan.Droid
{
    public enum BroadcastMessageTypes
    {
        WorkItemAdded,

        WorkItemClosed,

        WorkItemsSync,

        RequestSubmitted,

        TransactionUpdated,

        TransactionDeleted
    }
}
