using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Melvovan.Shared
{
    /// <summary>
    /// Date, number and JSON helpers shared by the models and the clients.
    /// Gregorian values use the invariant culture; Hijri values use the Saudi culture with the
    /// Hijri calendar, shifted by the adjustments of the server's custom Hijri dates table.
    /// </summary>
    public static class CommonOperations
    {
        private static readonly HijriCalendar hijriCalendar = new HijriCalendar();
        private static readonly CultureInfo hijriCulture = CreateHijriCulture();
        private static Dictionary<int, int> hijriMonthAdjustments = new Dictionary<int, int>();

        private static CultureInfo CreateHijriCulture()
        {
            var culture = (CultureInfo)CultureInfo.GetCultureInfo("ar-SA").Clone();
            culture.DateTimeFormat.Calendar = hijriCalendar;
            return culture;
        }

        #region Dates
        /// <summary>
        /// Applies the custom Hijri dates table: a flat list of (Hijri year, Hijri month, days)
        /// entries; the dates of a listed month are shown that many days later than the computed
        /// Hijri calendar gives them. A null or empty table clears the adjustments.
        /// </summary>
        public static void AdjustSaudiCultureHijriDates(short[] hijriDatesTable)
        {
            var adjustments = new Dictionary<int, int>();
            for (int i = 0; hijriDatesTable != null && i + 2 < hijriDatesTable.Length; i += 3)
            {
                adjustments[hijriDatesTable[i] * 100 + hijriDatesTable[i + 1]] = hijriDatesTable[i + 2];
            }
            hijriMonthAdjustments = adjustments;
        }

        private static int GetHijriAdjustment(DateTime date)
        {
            int days;
            return hijriMonthAdjustments.TryGetValue(hijriCalendar.GetYear(date) * 100 + hijriCalendar.GetMonth(date), out days) ? days : 0;
        }

        public static string GetDateString(this DateTime date, string format = null, bool isHijriCalendar = false)
        {
            if (isHijriCalendar)
            {
                return date.AddDays(GetHijriAdjustment(date)).ToString(format, hijriCulture);
            }
            return date.ToString(format, CultureInfo.InvariantCulture);
        }

        public static string GetTimeString(this DateTime time, string format = null)
        {
            return time.ToString(string.IsNullOrWhiteSpace(format) ? "HH:mm" : format, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Returns null when the text is not a date; a Hijri text is read in the Hijri calendar and
        /// returned as the Gregorian date it stands for.
        /// </summary>
        public static DateTime? ParseDate(this string value, DateTimeStyles dateTimeStyles = DateTimeStyles.None, bool isHijriCalendar = false)
        {
            DateTime result;
            if (isHijriCalendar)
            {
                if (!DateTime.TryParse(value, hijriCulture, dateTimeStyles, out result))
                {
                    return null;
                }
                return result.AddDays(-GetHijriAdjustment(result));
            }
            return DateTime.TryParse(value, CultureInfo.InvariantCulture, dateTimeStyles, out result) ? result : (DateTime?)null;
        }

        public static DateTime? ParseTime(this string value)
        {
            DateTime result;
            return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.NoCurrentDateDefault, out result) ? result : (DateTime?)null;
        }
        #endregion

        #region Numbers
        public static decimal? ParseNumber(this string value)
        {
            decimal result;
            return decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out result) ? result : (decimal?)null;
        }
        #endregion

        #region Json
        public static string SerializeObjectJson(this object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static T DeserializeObjectJson<T>(this string value)
        {
            return JsonConvert.DeserializeObject<T>(value);
        }
        #endregion
    }
}
