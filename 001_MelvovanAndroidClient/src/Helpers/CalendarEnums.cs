/*
 * Declares enums for calendar type, date position relative to the shown range, navigation
 * direction, and navigation mode for custom calendar tables.
 */
namespace Melvovan.AndroidClient.Helpers
{
    #region Calendar Main Control

    public enum CalendarType { Gregorian, Hijri }

    public enum DatePosition { InPreviousRange = 0, InCurrentRange = 1, InNextRange = 2 }

    public enum CalendarNavigationDirection { Previous = -1, None = 0, Next = 1 }

    #endregion

    #region Custom Calendar Tables

    public enum CalendarNavigationMode { Months, Years }

    #endregion

}
