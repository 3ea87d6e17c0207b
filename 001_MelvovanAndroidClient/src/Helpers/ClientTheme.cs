/*
 * Declares an empty theme class with a parameterless constructor and no state.
 */
using Melvovan.Shared;

namespace Melvovan.AndroidClient.Helpers
{
    public class ClientTheme
    {
        public ClientTheme()
        {
        }
    }
}
