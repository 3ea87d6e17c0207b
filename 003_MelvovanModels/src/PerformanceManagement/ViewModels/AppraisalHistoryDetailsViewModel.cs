/*
 * One appraisal in a history grid: its overall performance level with Arabic and English
 * descriptions and a colour, plus the appraisal year in both year fields.
 */
using System;
using System.Dynamic;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class AppraisalHistoryDetailsViewModel
    {
        
        public long AppraisalID { get; set; }
        public long OverallPerformanceLevelID { get; set; }
        public string OverallPerformanceLevelDescriptionAR { get; set; }
        public string OverallPerformanceLevelDescriptionEN { get; set; }
        public string OverallPerformanceLevelColor { get; set; }
        public int AppraisalYear { get; set; }
        public int AppraisalYearHijri { get; set; }

    }
}
