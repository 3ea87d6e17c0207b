/*
 * Chooses the scheme word put before the access token in a header, or no token header at all.
 */
namespace Melvovan.WebAPI.Facade
{
    public enum AuthenticationHeaderType
    {
        None,
        Basic,
        Bearer
    }
}
