/*
 * Places a date in the previous, current or next range.
 */
namespace Melvovan.Droid.Helpers
{
    public enum DatePosition
    {
        InPreviousRange,

        InCurrentRange,

        InNextRange
    }
}
