/*
 * Gathers what is shown for one appraisal: the appraisal itself, its scored objectives and
 * competencies, feedback entries and lookup types from the Common models. It also holds score and
 * weighting totals, which are nullable and stay null unless computed by the filler.
 */
using Melvovan.Models.Common;
using System;
using System.Collections.Generic;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class AppraisalDetailedViewModel
    {
        public AppraisalViewModel Appraisal { get; set; }
        public IEnumerable<ObjectiveAppraisalViewModel> Objectives { get; set; }
        public IEnumerable<CompetencyAppraisalViewModel> Competencies { get; set; }
        public IEnumerable<AppraisalFeedback> FeedbackList { get; set; }
        public IEnumerable<LookupType> Lookups { get; set; }
        public int? AppraisalScore { get; set; }
        public int? TotalObjectivesScore { get; set; }
        public int? TotalCompetenciesScore { get; set; }
        public long? TotalObjectivesWeightingScale { get; set; }
        public long? TotalCompetenciesWeightingScale { get; set; }
    }
}
