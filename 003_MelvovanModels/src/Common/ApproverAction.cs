/*
 * Two-member enum in which Approve is an alias of ForYourAction, so both equal 1.
 */
namespace Melvovan.Models.Common
{
    public enum ApproverAction
    {
        ForYourInformation,
        ForYourAction,
        Approve = ForYourAction
    }
}
