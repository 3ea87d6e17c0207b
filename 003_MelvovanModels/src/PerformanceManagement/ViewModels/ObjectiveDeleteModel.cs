/*
 * Identifies an objective to delete by its identifier, owning appraisal and version, plus a
 * Validate switch.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class ObjectiveDeleteModel
    {
        public long ObjectiveID { get; set; }
        public long AppraisalID { get; set; }
        public long ObjectiveVersion { get; set; }
        public bool Validate { get; set; }
    }
}
