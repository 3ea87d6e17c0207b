/*
 * Authentication header schemes for requests, numbered 0 to 2 in order.
 */
namespace Melvovan.Shared
{
    public enum AuthenticationHeaderType
    {
        None,
        Basic,
        Bearer
    }
}
