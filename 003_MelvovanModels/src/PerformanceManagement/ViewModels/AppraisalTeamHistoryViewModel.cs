/*
 * A count for one year inside a team history series, with that year in both forms.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class AppraisalTeamHistoryViewModel
    {
        public int OverallPerformanceLevelCount { get; set; }
        public int AppraisalYear { get; set; }
        public int AppraisalYearHijri { get; set; }
    }
}
