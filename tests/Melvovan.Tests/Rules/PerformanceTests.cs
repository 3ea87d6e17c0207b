using System.Collections.Generic;
using Java.Util;
using Melvovan.AndroidClient.Fragments;
using Melvovan.Models.Common;
using Melvovan.Tests.Support;
using MikePhil.Charting.Formatter;
using Xunit;

namespace Melvovan.Tests.Rules
{
    /// <summary>
    /// How My performance labels its appraisal history chart: the year on the X axis and, on the
    /// Y axis, the rating whose order the point sits at, in the user's language.
    /// </summary>
    [Collection(AppCollection.Name)]
    public class PerformanceTests
    {
        private static readonly List<Lookup> ratings = new List<Lookup>
        {
            new Lookup { StarRateOrder = 1, LookupDescriptionEN = "Needs improvement", LookupDescriptionAR = "يحتاج إلى تحسين" },
            new Lookup { StarRateOrder = 2, LookupDescriptionEN = "Meets expectations", LookupDescriptionAR = "يلبي التوقعات" }
        };

        [Fact]
        public void AppraisalHistoryAxes_ShowTheYearAndTheRatingOfEachWholeOrder()
        {
            Locale device = Locale.Default;
            try
            {
                Locale.Default = new Locale("en");
                Assert.Equal("2024", ChartAxes.Years().GetFormattedValue(2024f, null));
                Assert.Equal("Meets expectations", ChartAxes.Ratings(ratings).GetFormattedValue(2f, null));
                Assert.Equal("", ChartAxes.Ratings(ratings).GetFormattedValue(1.5f, null));
                Assert.Equal("", ChartAxes.Ratings(ratings).GetFormattedValue(3f, null));

                Locale.Default = new Locale("ar");
                Assert.Equal("يحتاج إلى تحسين", ChartAxes.Ratings(ratings).GetFormattedValue(1f, null));
            }
            finally
            {
                Locale.Default = device;
            }
        }

        /// <summary>
        /// Reaches the fragment's own axis formatters, which it keeps as protected classes.
        /// </summary>
        private class ChartAxes : MyPerformanceFragment
        {
            public static IAxisValueFormatter Years()
            {
                return new AppraisalHistoryXAxisFormatter();
            }

            public static IAxisValueFormatter Ratings(IEnumerable<Lookup> lookup)
            {
                return new AppraisalHistoryYAxisFormatter(lookup);
            }
        }
    }
}
