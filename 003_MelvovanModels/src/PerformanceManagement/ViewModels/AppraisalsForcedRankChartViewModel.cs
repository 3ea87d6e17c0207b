/*
 * Forced-rank chart input: legend entries and a single AppraisalsForcedRankModel dataset rather
 * than a collection.
 */
using System;
using System.Collections.Generic;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class AppraisalsForcedRankChartViewModel
    {
        public IEnumerable<LegendViewModel> Legend { get; set; }
        public AppraisalsForcedRankModel Dataset { get; set; }
    }
}
