/*
 * Carries the editable fields of one appraisal for an update request. It mirrors the matching
 * members of AppraisalViewModel without the display texts or permission flags. Its DateTime
 * members are non-nullable, so any date the caller leaves unset is sent as DateTime.MinValue.
 */
using System;
using System.Dynamic;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class AppraisalUpdateModel
    { 

        public long AppraisalID { get; set; }
        /// <summary>
        /// Sent alongside AppraisalID, as ObjectiveVersion and CompetencyVersion are in the delete
        /// models.
        /// </summary>
        public long AppraisalVersion { get; set; }
        public long PlanID { get; set; }
        public long PersonID { get; set; }
        public DateTime AppraisalDate { get; set; }
        public DateTime AppraisalPeriodEndDate { get; set; }
        public DateTime AppraisalPeriodStartDate { get; set; }
        public string Type { get; set; }
        public DateTime NextAppraisalDate { get; set; }
        public string Status { get; set; }
        public string OverallPerformanceComments { get; set; }
        public long OverallPerformanceLevelID { get; set; }
        public long AssignmentID { get; set; }
        public string PotentialReadinessLevel { get; set; }
        /// <summary>
        /// These Show switches and the settings after them are strings, not bools, so their
        /// accepted values are fixed by whatever reads them.
        /// </summary>
        public string ShowCompetencyRating { get; set; }
        public string ShowObjectiveRating { get; set; }
        public string ShowParticipantDetails { get; set; }
        public string ShowParticipantRating { get; set; }
        public string ShowParticipantName { get; set; }
        public string ShowOverallRating { get; set; }
        public string UpdateAppraisal { get; set; }
        public string ProvideOverallFeedback { get; set; }
        public string AppraisedComments { get; set; }
        public string OfflineStatus { get; set; }
        public string RetentionPotential { get; set; }
        public string ShowParticipantComments { get; set; }
        public string SystemStatus { get; set; }
        public string SystemType { get; set; }
        public string SystemParams { get; set; }

    }
}
