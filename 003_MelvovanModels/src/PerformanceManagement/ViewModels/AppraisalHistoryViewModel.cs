/*
 * One data point for the history chart: appraisal, overall performance level, both year fields,
 * and an integer StarRateOrder, which AppraisalTeamHistoryDatasetViewModel also carries.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class AppraisalHistoryViewModel
    {
        // Performance lookup data
        public long AppraisalID { get; set; }
        public long OverallPerformanceLevelID { get; set; }
        public int AppraisalYear { get; set; }
        public int AppraisalYearHijri { get; set; }
        public int StarRateOrder { get; set; }
    }
}
