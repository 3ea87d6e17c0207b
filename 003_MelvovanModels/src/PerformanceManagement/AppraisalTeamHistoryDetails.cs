/*
 * Holds one appraisal record together with the appraised employee's number and Arabic and English
 * names. It is a plain serializable carrier with no logic. Unset value-type members read as 0 or
 * DateTime.MinValue, not null.
 */
using System;

namespace Melvovan.Models.PerformanceManagement
{
    [Serializable]
    public class AppraisalTeamHistoryDetails
    {
        public long     AppraisalID                     { get; set; }
        public long     OverallPerformanceLevelID       { get; set; }
        public DateTime AppraisalDate                   { get; set; }
        /// <summary>
        /// This string sits beside AppraisalDate but nothing here keeps the two in step, so whoever
        /// fills one must fill the other.
        /// </summary>
        public string   AppraisalDateHijri              { get; set; }
        public DateTime AppraisalPeriodStartDate        { get; set; }
        public string   AppraisalPeriodStartDateHijri   { get; set; }
        public DateTime AppraisalCreateDate             { get; set; }
        public string   AppraisalCreateDateHijri        { get; set; }
        public int      AppraisalYear                   { get; set; }
        public int      AppraisalYearHijri              { get; set; }

        // Employee
        public string EmployeeNumber    { get; set; }
        public string EmployeeNameAR    { get; set; }
        public string EmployeeNameEN    { get; set; }
    }
}
