/*
 * Action kinds in which New, Edit and Delete alias Create, Update and DeleteApproved.
 */
namespace Melvovan.Models.Common
{
    public enum SelfServiceRequestActionType
    {
        View, // 0
        Create, // 1
        Update, // 2
        UpdateApproved, // 3
        DeleteApproved, // 4
        /// <summary>
        /// Delegate continues at 5 and Save at 6, so Delete equals 4.
        /// </summary>
        Delegate,
        Save,
        New = Create,
        Edit = Update,
        Delete = DeleteApproved
    }
}
