/*
 * Five icon placements around content, with None at value four.
 */
namespace Melvovan.Droid
{
    public enum IconPositionConstants
    {
        Start,

        Top,

        End,

        Bottom,

        None
    }
}
