/*
 * Marks whether a calendar view sits at its start, end or between.
 */
namespace Melvovan.Droid.Helpers
{
    public enum CalendarViewBoundary
    {
        StartOfCalendar,
        InBetween,
        EndOfCalendar
    }
}
