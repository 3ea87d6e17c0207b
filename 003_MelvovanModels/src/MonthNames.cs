/*
 * Extension method that returns a month name for a DateTime in English or Arabic, on the Gregorian
 * or Hijri calendar. Three of the four cases format with the "MMMM" pattern of a fixed culture;
 * English Hijri instead takes the month number from HijriCalendar and looks it up in a fixed
 * table.
 */
using System;
using System.Globalization;

namespace Melvovan.Models
{
    [Serializable]
    public static class MonthNames
    {
        private static readonly CultureInfo arabicGregorianCulture = new CultureInfo("ar-EG");
        private static readonly CultureInfo arabicHijriCulture = new CultureInfo("ar-SA");
        private static readonly CultureInfo englishGregorianCulture = new CultureInfo("en-GB");
        /// <summary>
        /// Index 0 is empty so that HijriCalendar.GetMonth, which returns 1 to 12, can index the
        /// table directly; a month of 9 gives "Ramadan".
        /// </summary>
        private static readonly string[] englishHijriMonthNames = { "", "Muharram", "Safar", "Rabi I", "Rabi II", "Jumada I", "Jumada II", "Rajab", "Shaban", "Ramadan", "Shawwal", "Zulkadah", "Zulhijjah" };

        public static string GetMonthName(this DateTime dateTime, bool isEnglish = true, bool isHijri = false)
        {
            if (!isEnglish)
            {
                return dateTime.ToString("MMMM", isHijri ? arabicHijriCulture : arabicGregorianCulture);
            }
            else
            {
                if (!isHijri)
                {
                    return dateTime.ToString("MMMM", englishGregorianCulture);
                }
                else
                {
                    return englishHijriMonthNames[(new HijriCalendar()).GetMonth(dateTime)];
                }
            }
        }
    }
}
