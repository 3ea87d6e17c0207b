/*
 * Two ripple styles: Bordered, value zero, and Borderless, value one.
 */
namespace Melvovan.Droid.Helpers
{
    public enum RippleMode
    {
        Bordered,

        Borderless
    }
}
