/*
 * Input for adding a competency to an appraisal; null in the three nullable level fields means no
 * value given. CompetencyUpdateModel extends it.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class CompetencyAddModel
    {
        public long AppraisalID { get; set; }
        public string Name { get; set; }
        public string Comments { get; set; }
        public long? PerformanceRating { get; set; }
        public long? ProficiencyLevel { get; set; }
        public long? WeightingLevel { get; set; }
    }
}
