/*
 * Four cache states, InProgress through DoesNotExist, numbered 0 to 3 in declared order.
 */
namespace Melvovan.Models.Common
{
    public enum PageLayoutCacheStatus
    {
        InProgress,
        Failed,
        Completed,
        DoesNotExist
    }
}
