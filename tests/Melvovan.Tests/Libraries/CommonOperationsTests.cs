/*
 * Checks the date, number and time helpers of CommonOperations, with Hijri dates written in Arabic
 * month names. The table of custom Hijri adjustments is process-wide, so these tests join a
 * collection whose parallelization is disabled. The constructor clears the table with null, and
 * xUnit creates a new instance for each test, so every test starts with no adjustment. The one
 * test that sets the table clears it again in finally.
 */
using System;
using Melvovan.Shared;
using Xunit;

namespace Melvovan.Tests.Libraries
{
    /// <summary>
    /// The custom Hijri dates table is process-wide; tests that read or set it run in this
    /// collection, apart from the others.
    /// </summary>
    [CollectionDefinition(Name, DisableParallelization = true)]
    public class HijriDatesTableCollection
    {
        /// <summary>
        /// This name ties the collection definition to the [Collection] attribute below.
        /// </summary>
        public const string Name = "Hijri dates table";
    }

    [Collection(HijriDatesTableCollection.Name)]
    public class CommonOperationsTests
    {
        /// <summary>
        /// Hijri date texts may carry U+200F RIGHT-TO-LEFT MARK; it is removed before the text is
        /// compared with plain digits.
        /// </summary>
        private const char RightToLeftMark = '\u200F';

        public CommonOperationsTests()
        {
            CommonOperations.AdjustSaudiCultureHijriDates(null);
        }

        [Theory]
        [InlineData(false, "15 March 2024")]
        [InlineData(true, "06 رمضان 1445")]
        public void GetDateString_FormatsInTheChosenCalendar(bool isHijriCalendar, string expected)
        {
            // In the unadjusted Hijri calendar, 15 March 2024 is 6 Ramadan 1445.
            Assert.Equal(expected, new DateTime(2024, 3, 15).GetDateString("dd MMMM yyyy", isHijriCalendar));
        }

        [Fact]
        public void ParseDate_ReadsHijriTextBackAsTheGregorianDate()
        {
            var date = new DateTime(2024, 3, 15);
            string shown = date.GetDateString("dd/MM/yyyy", isHijriCalendar: true);

            Assert.Equal("06/09/1445", shown.Replace(RightToLeftMark.ToString(), ""));
            // ParseDate must read the Hijri text back to the same Gregorian date, both with the
            // right-to-left marks and without them.
            Assert.Equal(date, shown.ParseDate(isHijriCalendar: true));
            Assert.Equal(date, "06/09/1445".ParseDate(isHijriCalendar: true));
        }

        [Theory]
        [InlineData("not a date", false)]
        [InlineData("not a date", true)]
        [InlineData("", true)]
        public void ParseDate_GivesNullForTextThatIsNoDate(string text, bool isHijriCalendar)
        {
            // Text that is not a date, and empty Hijri text, give null instead of throwing.
            Assert.Null(text.ParseDate(isHijriCalendar: isHijriCalendar));
        }

        [Fact]
        public void AdjustSaudiCultureHijriDates_ShiftsOnlyTheListedMonth()
        {
            // This date lies outside the listed month and is formatted before the table is set, so
            // the test can show the adjustment leaves it unchanged.
            string rajab = new DateTime(2024, 1, 16).GetDateString("dd MMMM yyyy", true);
            try
            {
                // (Hijri year, Hijri month, days): Ramadan 1445 is seen one day later.
                CommonOperations.AdjustSaudiCultureHijriDates(new short[] { 1445, 9, 1 });

                // With one day added to Ramadan 1445, 15 March 2024 shows as the 7th, 07/09/1445
                // parses back to 15 March, and Gregorian formatting is unaffected.
                Assert.Equal("07 رمضان 1445", new DateTime(2024, 3, 15).GetDateString("dd MMMM yyyy", true));
                Assert.Equal(new DateTime(2024, 3, 15), "07/09/1445".ParseDate(isHijriCalendar: true));
                Assert.Equal(rajab, new DateTime(2024, 1, 16).GetDateString("dd MMMM yyyy", true));
                Assert.Equal("15 March 2024", new DateTime(2024, 3, 15).GetDateString("dd MMMM yyyy"));
            }
            finally
            {
                CommonOperations.AdjustSaudiCultureHijriDates(null);
            }
            // After the reset the same date shows as the 6th again.
            Assert.Equal("06 رمضان 1445", new DateTime(2024, 3, 15).GetDateString("dd MMMM yyyy", true));
        }

        [Theory]
        [InlineData("1,234.50", "1234.50")]
        [InlineData("-12", "-12")]
        [InlineData("12.5.1", null)]
        [InlineData("abc", null)]
        public void ParseNumber_ReadsInvariantNumbersOrGivesNull(string text, string expected)
        {
            // Numbers are read in invariant form: "1,234.50" drops its group separator and gives
            // 1234.50, and "12.5.1", which has two decimal points, gives null.
            Assert.Equal(expected == null ? (decimal?)null : decimal.Parse(expected, System.Globalization.CultureInfo.InvariantCulture), text.ParseNumber());
        }

        [Theory]
        [InlineData("14:30", 14, 30)]
        [InlineData("2:05 PM", 14, 5)]
        [InlineData("later", -1, -1)]
        public void ParseTime_ReadsTheTimeOfDayOrGivesNull(string text, int hour, int minute)
        {
            DateTime? time = text.ParseTime();

            // An hour of -1 marks the cases that expect null.
            if (hour < 0)
            {
                Assert.Null(time);
            }
            else
            {
                // Only the time of day is compared, so "2:05 PM" must give 14:05 whatever the date
                // part holds.
                Assert.Equal(new TimeSpan(hour, minute, 0), time.Value.TimeOfDay);
            }
        }
    }
}
