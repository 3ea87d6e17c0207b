/*
 * Submits an evaluation for one employee number: the objectives and competencies to record, an
 * overall rating held as a long, and overall comments.
 */
using System;
using System.Collections.Generic;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class EvaluationSubmitModel
    {
        public IEnumerable<ObjectiveViewModel> Objectives { get; set; }
        public IEnumerable<CompetencyViewModel> Competencies { get; set; }
        public string EmployeeNumber { get; set; }
        public long OverallRating { get; set; }
        public string OverallComments { get; set; }
    }
}
