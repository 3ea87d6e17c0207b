/*
 * One appraisal status, with its code, AR and EN descriptions, a count of appraisals and a manager
 * feedback flag.
 */
using System;

namespace Melvovan.Models.PerformanceManagement
{
    [Serializable]
    public class AppraisalStatus
    {
        public string StatusCode { get; set; }
        public string StatusDescriptionAR { get; set; }
        public string StatusDescriptionEN { get; set; }
        public int StatusCount { get; set; }
        public bool ManagerFeedbackAllowed { get; set; }
    }
}
