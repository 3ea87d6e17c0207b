/*
 * One appraisal status bucket: code, Arabic and English descriptions, an integer count, a display
 * colour and a ManagerFeedbackAllowed flag, which is false unless set.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class AppraisalStatusViewModel
    {
        public string StatusCode { get; set; }
        public string StatusDescriptionAR { get; set; }
        public string StatusDescriptionEN { get; set; }
        public int StatusCount { get; set; }
        public string StatusColor { get; set; }
        public bool ManagerFeedbackAllowed { get; set; }
    }
}
