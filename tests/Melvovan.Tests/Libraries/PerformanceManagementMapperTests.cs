/*
 * Checks the performance mapper's conversions from server records to screen models. Track entries
 * become a monthly timeline and an oldest-first list. An objective takes its colour from its
 * status flag and its unit symbol from the lookup list. Team history rows keep their year pairs
 * and counts. Each test builds its input in memory and calls one static mapper method, and the
 * only shared data is the read-only unit lookup, so the tests need no particular order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Melvovan.Models.Common;
using Melvovan.Models.ObjectMappers;
using Melvovan.Models.PerformanceManagement;
using Xunit;

namespace Melvovan.Tests.Libraries
{
    /// <summary>
    /// The view models behind the performance screens: objective cards and their status colours,
    /// the progress timeline and the team history chart.
    /// </summary>
    public class PerformanceManagementMapperTests
    {
        /// <summary>
        /// Unit lookup passed to every mapping call. A unit code that is not in it, such as KM
        /// below, is expected to leave the symbols null rather than make the mapping fail.
        /// </summary>
        private static readonly List<Lookup> uomLookup = new List<Lookup>
        {
            new Lookup { LookupCode = "PCT", LookupSymbolEN = "%", LookupSymbolAR = "٪" },
            new Lookup { LookupCode = "SAR", LookupSymbolEN = "SAR", LookupSymbolAR = "ر.س" }
        };

        [Fact]
        public void MapObjectivesTrack_TimelineHasOnePointPerMonthNamedInBothLanguagesAndCalendars()
        {
            // Two of the three entries fall in the same month, so the timeline is expected to have
            // two points. That month's point is expected to carry 30, not the sum 40 and not the
            // first value 10. The entry with 30 is the later one both by date and by version
            // number.
            var track = new List<ObjectiveTrackDetails>
            {
                new ObjectiveTrackDetails { ActionDate = new DateTime(2024, 3, 12), ObjectVersionNumber = 1, ActualValue = 10, StatusFlagCode = "ONGOING" },
                new ObjectiveTrackDetails { ActionDate = new DateTime(2024, 4, 25), ObjectVersionNumber = 2, ActualValue = 40, StatusFlagCode = "ONGOING" },
                new ObjectiveTrackDetails { ActionDate = new DateTime(2024, 3, 20), ObjectVersionNumber = 3, ActualValue = 30, StatusFlagCode = "ONGOING" }
            };

            var timeline = PerformanceManagementMapper.MapObjectivesTrack(track, uomLookup).ObjectivesTimeline.ToList();

            Assert.Equal(2, timeline.Count);
            var march = timeline.Single(t => t.MonthNameEN == "March");
            Assert.Equal(30, march.Value);
            Assert.Equal("مارس", march.MonthNameAR);
            Assert.Equal("Ramadan", march.MonthNameHijriEN);
            Assert.Equal("رمضان", march.MonthNameHijriAR);
            var april = timeline.Single(t => t.MonthNameEN == "April");
            Assert.Equal(40, april.Value);
            Assert.Equal("أبريل", april.MonthNameAR);
            Assert.Equal("Shawwal", april.MonthNameHijriEN);
            Assert.Equal("شوال", april.MonthNameHijriAR);
        }

        [Fact]
        public void MapObjectivesTrack_ListsEntriesOldestFirstWithStatusColourAndUnitSymbol()
        {
            // The entries are given out of date order, and the expected values 20, 35, 80 follow
            // their dates rather than their list positions. The third entry has an empty status
            // flag and a unit code that is missing from the lookup.
            var track = new List<ObjectiveTrackDetails>
            {
                new ObjectiveTrackDetails { ActionDate = new DateTime(2024, 5, 2), ActualValue = 80, UOMCode = "PCT", StatusFlagCode = "COMPLETED" },
                new ObjectiveTrackDetails { ActionDate = new DateTime(2024, 2, 1), ActualValue = 20, UOMCode = "PCT", StatusFlagCode = "ONGOING" },
                new ObjectiveTrackDetails { ActionDate = new DateTime(2024, 3, 1), ActualValue = 35, UOMCode = "KM", StatusFlagCode = "" }
            };

            var entries = PerformanceManagementMapper.MapObjectivesTrack(track, uomLookup).Objectives.ToList();

            Assert.Equal(new long[] { 20, 35, 80 }, entries.Select(e => e.ActualValue));
            // An empty status flag is expected to give black, the same colour the theory below
            // expects for a null flag.
            Assert.Equal(new[] { "#ffbb33", "black", "#00C851" }, entries.Select(e => e.StatusColor));
            // The middle entry gets null because its unit is not in the lookup. The Arabic symbol
            // is checked only for the first entry.
            Assert.Equal(new[] { "%", null, "%" }, entries.Select(e => e.UOMSymbolEN));
            Assert.Equal("٪", entries[0].UOMSymbolAR);
        }

        /// <summary>
        /// Each row pairs a status flag with the colour the mapper is expected to give. Two numeric
        /// flag codes are expected to share colours with named statuses, one with the deleted
        /// colour and one with the completed colour. A null flag falls back to black.
        /// </summary>
        [Theory]
        [InlineData("COMPLETED", "#00C851")]
        [InlineData("DELETED", "#ff4444")]
        [InlineData("TRANSFER_OUT", "#3B3838")]
        [InlineData("1005", "#ff4444")]
        [InlineData("1009", "#00C851")]
        [InlineData("NOT_STARTED_YET", "#b0b9be")]
        [InlineData("FORCED_TEAM", "#ffbb33")]
        [InlineData(null, "black")]
        public void MapObjective_GivesTheStatusColourTheChartsDraw(string statusFlagCode, string expectedColor)
        {
            // SAR is in the lookup with the same symbol in English, so the unit check holds in
            // every row whatever the status.
            var objective = new ObjectiveDetails { ObjectiveID = 7, Name = "Close the audit", StatusFlagCode = statusFlagCode, UOMCode = "SAR" };

            var view = PerformanceManagementMapper.MapObjective(objective, uomLookup);

            Assert.Equal(expectedColor, view.StatusColor);
            Assert.Equal("SAR", view.UOMSymbolEN);
        }

        [Fact]
        public void MapTeamAppraisalHistory_KeepsBothYearsAndTheCount()
        {
            var history = new List<AppraisalTeamHistory>
            {
                new AppraisalTeamHistory { AppraisalYear = 2023, AppraisalYearHijri = 1444, OverallPerformanceLevelCount = 4, OverallPerformanceLevelID = 1 },
                new AppraisalTeamHistory { AppraisalYear = 2024, AppraisalYearHijri = 1445, OverallPerformanceLevelCount = 6, OverallPerformanceLevelID = 1 }
            };

            // A null second argument is passed, and the mapping is still expected to keep each
            // row's Gregorian year, Hijri year and count in input order.
            var view = PerformanceManagementMapper.MapTeamAppraisalHistory(history, null).ToList();

            Assert.Equal(new[] { 2023, 2024 }, view.Select(v => v.AppraisalYear));
            Assert.Equal(new[] { 1444, 1445 }, view.Select(v => v.AppraisalYearHijri));
            Assert.Equal(new[] { 4, 6 }, view.Select(v => v.OverallPerformanceLevelCount));
        }
    }
}
