/*
 * Pairs one objective with a nullable score, the same shape as CompetencyAppraisalViewModel.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class ObjectiveAppraisalViewModel
    {
        public ObjectiveViewModel Objective { get; set; }
        public int? Score { get; set; }
    }
}
