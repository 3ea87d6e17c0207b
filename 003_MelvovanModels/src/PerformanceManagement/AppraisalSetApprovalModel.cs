/*
 * An approve or reject decision on an appraisal, with comments.
 */
using System;

namespace Melvovan.Models.PerformanceManagement
{
    [Serializable]
    public class AppraisalSetApprovalModel
    {
        public long AppraisalId { get; set; }
        public bool Approve { get; set; }
        public string Comments { get; set; }
    }
}
