/*
 * Three calendar enums: kind, navigation unit and navigation direction.
 */
namespace Melvovan.Droid.Helpers
{
    public enum CalendarType
    {
        Gregorian,

        Hijri
    }

    public enum CalendarNavigationMode
    {
        Months,

        Years
    }

    /// <summary>
    /// Direction values are signed steps: +1, 0 and -1.
    /// </summary>
    public enum CalendarNavigationDirection
    {
        Next = 1,

        None = 0,

        Previous = -1
    }
}
