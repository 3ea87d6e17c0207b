/*
 * Single-member enum whose only category, WorkItems, has value 0.
 */
namespace Melvovan.Models.Common
{
    public enum BroadcastMessageCategories
    {
        WorkItems
    }
}
