/*
 * Describes one appraisal as shown to a user: identifiers and version, purpose and system status
 * in Arabic and English, and period dates with string counterparts. It also carries the string
 * settings that AppraisalUpdateModel has, plus many bool flags for which actions and sections are
 * open, such as appraising, feedback, objective and competence edits, approval and sharing. The
 * class only stores these flags and computes none of them. AppraisalDetailedViewModel holds one of
 * these as its Appraisal.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class AppraisalViewModel
    {
        public long AppraisalID { get; set; }
        public long AppraisalVersion { get; set; }
        public string AppraisalPurposeAR { get; set; }
        public string AppraisalPurposeEN { get; set; }

        public string Type { get; set; }

        public DateTime AppraisalPeriodStartDate { get; set; }
        public string AppraisalPeriodStartDateHijri { get; set; }
        public DateTime AppraisalPeriodEndDate { get; set; }
        public string AppraisalPeriodEndDateHijri { get; set; }

        public string SystemStatusAR { get; set; }
        public string SystemStatusEN { get; set; }
        public long PlanID { get; set; }
        public long PersonID { get; set; }
        public string Status { get; set; }
        public string OverallPerformanceComments { get; set; }
        public long OverallPerformanceLevelID { get; set; }
        public long AssignmentID { get; set; }
        public string PotentialReadinessLevel { get; set; }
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
        public DateTime AppraisalDate { get; set; }
        public DateTime NextAppraisalDate { get; set; }
        /// <summary>
        /// Each Allowed flag defaults to false, so an action stays closed unless whoever fills this
        /// object sets it.
        /// </summary>
        public bool ManagerAppraiseAllowed { get; set; }
        public bool EmployeeAppraiseAllowed { get; set; }
        public bool ManagerFeedbackAllowed { get; set; }
        public bool EmployeeFeedbackAllowed { get; set; }
        public bool ObjectiveInsertAllowed { get; set; }
        public bool ObjectiveUpdateAllowed { get; set; }
        public bool ObjectiveDeleteAllowed { get; set; }
        public bool CompetenceUpdateAllowed { get; set; }
        public bool CompetenceDeleteAllowed { get; set; }
        public bool PeriodAppraiseAllowed { get; set; }
        /// <summary>
        /// These three also appear in AppraisalUpdateModel under the same names and types, so they
        /// can be copied across unchanged.
        /// </summary>
        public string SystemStatus { get; set; }
        public string SystemType { get; set; }
        public string SystemParams { get; set; }
        public bool SendForApprovalAllowed { get; set; }
        public bool ShareWithEmployeeAllowed { get; set; }
        public bool EmployeeApproveAllowed { get; set; }

        /// <summary>
        /// These bools select which sections and scores are visible; like the Allowed flags, they
        /// are false unless set.
        /// </summary>
        public bool StarRatingView { get; set; }
        public bool FillOverallPerformance { get; set; }
        public bool CompetenciesView { get; set; }
        public bool CompetencyViewScore { get; set; }
        public bool ObjectivesView { get; set; }
        public bool ObjectiveViewScore { get; set; }

        /// <summary>
        /// Kept apart from the action flags above, so viewing and acting are set independently.
        /// </summary>
        public bool EmployeeViewAllowed { get; set; }
        public bool ManagerViewAllowed { get; set; }
    }
}
