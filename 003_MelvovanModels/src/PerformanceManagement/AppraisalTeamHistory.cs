/*
 * Team summary row: how many appraisals fell in one overall performance level for one year, given
 * in both calendars.
 */
using System;

namespace Melvovan.Models.PerformanceManagement
{
    [Serializable]
    public class AppraisalTeamHistory
    {
        public string OverallPerformanceLevelDescription { get; set; }
        public int OverallPerformanceLevelCount { get; set; }
        public long OverallPerformanceLevelID { get; set; }
        public int AppraisalYear { get; set; }
        public int AppraisalYearHijri { get; set; }
    }
}
