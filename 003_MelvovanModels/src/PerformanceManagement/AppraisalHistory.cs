/*
 * One past appraisal of an employee: its ID, year in both calendars, and the overall performance
 * level ID and description.
 */
using System;

namespace Melvovan.Models.PerformanceManagement
{
    [Serializable]
    public class AppraisalHistory
    {
        public string OverallPerformanceLevelDescription { get; set; }
        public int AppraisalYear { get; set; }
        public int AppraisalYearHijri { get; set; }
        public long OverallPerformanceLevelID { get; set; }
        public long AppraisalID { get; set; }
    }
}
