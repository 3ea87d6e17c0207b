/*
 * Languages numbered 0 to 2 in order, with UnDefined last.
 */
namespace Melvovan.Shared
{
    public enum Language
    {
        English,
        Arabic,
        UnDefined
    }
}
