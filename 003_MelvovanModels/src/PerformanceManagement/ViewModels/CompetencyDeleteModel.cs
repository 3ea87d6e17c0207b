/*
 * Identifies a competency element to delete, with its version, owning appraisal and a Validate
 * switch.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class CompetencyDeleteModel
    {
        public long CompetencyElementID { get; set; }
        public long CompetencyVersion { get; set; }
        public long AppraisalID { get; set; }
        public bool Validate { get; set; }
    }
}
