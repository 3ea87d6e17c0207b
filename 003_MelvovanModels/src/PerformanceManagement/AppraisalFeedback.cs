/*
 * One feedback comment on an appraisal, with its date as both DateTime and Hijri string, the
 * employee who gave it (numeric ID plus string number and EN and AR names), and its type.
 */
using System;

namespace Melvovan.Models.PerformanceManagement
{
    [Serializable]
    public class AppraisalFeedback
    {
        public long AppraisalID { get; set; }
        public string Comment { get; set; }
        public DateTime FeedbackDate { get; set; }
        public string FeedbackDateHijri { get; set; }
        public long EmployeeId { get; set; }
        public string EmployeeNumber { get; set; }
        public string EmployeeNameAR { get; set; }
        public string EmployeeNameEN { get; set; }
        public string FeedbackType { get; set; }

    }
}
