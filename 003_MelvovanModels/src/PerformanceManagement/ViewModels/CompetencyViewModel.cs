/*
 * One competency as shown and as submitted in an evaluation: identifiers, name, comments, nullable
 * scale, proficiency and rating values, version, type texts, ProfOrPerfCode and behavioural
 * indicator.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class CompetencyViewModel
    {
        public long CompetenceId { get; set; }
        public long CompetenceElementID { get; set; }
        public long PartyId { get; set; }
        public string Name { get; set; }
        public string Comments { get; set; }
        /// <summary>
        /// Named WeighingScale here but WeightingLevel in CompetencyAddModel, so copying members by
        /// name will skip it.
        /// </summary>
        public long? WeighingScale { get; set; }
        public long? ProficiencyLevel { get; set; }
        public long CompetencyVersion { get; set; }
        public long? PerformanceRating { get; set; }
        public string TypeAR { get; set; }
        public string TypeEN { get; set; }
        public string ProfOrPerfCode { get; set; }
        public string BehavioralIndicator { get; set; }
    }
}
