/*
 * Pairs one competency with a nullable score; the competency reference is null unless assigned.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class CompetencyAppraisalViewModel
    {
        public int? Score { get; set; }
        public CompetencyViewModel Competency { get; set; }
    }
}
