/*
 * Feedback comments on an appraisal; unlike the approval models, its AppraisalId is nullable.
 */
using System;

namespace Melvovan.Models.PerformanceManagement
{
    [Serializable]
    public class AppraisalSetFeedbackModel
    {
        public long? AppraisalId { get; set; }
        public string Comments { get; set; }
    }
}
