/*
 * Request to send an appraisal, identified by its ID, for approval with comments.
 */
using System;

namespace Melvovan.Models.PerformanceManagement
{
    [Serializable]
    public class AppraisalRequestApprovalModel
    {
        public long AppraisalId { get; set; }
        public string Comments { get; set; }
    }
}
