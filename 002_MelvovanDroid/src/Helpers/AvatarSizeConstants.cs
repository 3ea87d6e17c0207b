/*
 * Orders four avatar sizes, from XSmall at zero to Large at three.
 */
namespace Melvovan.Droid.Helpers
{
    public enum AvatarSizeConstants
    {
        XSmall,

        Small,

        Normal,

        Large
    }
}
