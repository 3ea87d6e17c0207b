/*
 * Add, Update and Delete are 0 to 2; Remove aliases Delete, so it equals 2.
 */
namespace Melvovan.Models.Common
{
    public enum SelfServiceRequestAttachmentAction
    {
        Add, // 0
        Update, // 1
        Delete,
        Remove = Delete
    }
}
