/*
 * Describes one past appraisal of a single employee: start and end dates with string counterparts,
 * and type, status and rate with English and Arabic descriptions.
 */
using System;

namespace Melvovan.Models.PerformanceManagement
{
    [Serializable]
    public class EmployeeAppraisalHistory
    {
        public DateTime AppraisalStartDate { get; set; }
        public string AppraisalStartDateHijri { get; set; }

        public DateTime AppraisalEndDate { get; set; }
        public string AppraisalEndDateHijri { get; set; }

        public string TypeEN { get; set; }
        public string TypeAR { get; set; }

        public string StatusDescriptionEN { get; set; }
        public string StatusDescriptionAR { get; set; }

        /// <summary>
        /// Held as a string, so any numeric use needs parsing by the reader.
        /// </summary>
        public string AppraisalRate { get; set; }
        public string AppraisalRateDescriptionEN { get; set; }
        public string AppraisalRateDescriptionAR { get; set; }
    }
}
