/*
 * Flat record describing one appraisal: the appraised employee and the appraiser, the template,
 * type, status and period, the assignment, organization, job, position and grade, and a long set
 * of permission flags. Most descriptive values come as EN and AR pairs. Dates are held both as
 * DateTime and as a separate Hijri string, and no code here derives one from the other. The class
 * has no logic, so unset numbers stay 0, flags stay false and dates stay DateTime.MinValue.
 */
using System;

namespace Melvovan.Models.PerformanceManagement
{
    [Serializable]
    public class AppraisalDetails
    {
        /// <summary>
        /// The appraised employee and the appraiser each carry a numeric employee number, a full
        /// name and EN and AR names; person IDs for both come further down.
        /// </summary>
        public long AppraisedEmployeeNumber { get; set; }
        public string AppraisedEmployeeFullName { get; set; }
        public string AppraisedEmployeeNameEN { get; set; }
        public string AppraisedEmployeeNameAR { get; set; }
        public long AppraiserEmployeeNumber { get; set; }
        public string AppraiserEmployeeFullName { get; set; }
        public string AppraiserEmployeeNameEN { get; set; }
        public string AppraiserEmployeeNameAR { get; set; }
        /// <summary>
        /// AppraisalTemplate and Type are free strings kept alongside the numeric template ID and
        /// the EN and AR type texts.
        /// </summary>
        public long AppraisalID { get; set; }
        public long AppraisalTemplateID { get; set; }
        public string AppraisalTemplate { get; set; }
        public string Type { get; set; }
        public string AppraisalTypeEN { get; set; }
        public string AppraisalTypeAR { get; set; }
        /// <summary>
        /// Each DateTime below has a Hijri string twin. Setting one leaves the other unchanged, so
        /// both must be filled together.
        /// </summary>
        public DateTime AppraisalDate { get; set; }
        public string AppraisalDateHijri { get; set; }
        public DateTime NextAppraisalDate { get; set; }
        public string NextAppraisalDateHijri { get; set; }
        public DateTime AppraisalPeriodStartDate { get; set; }
        public string AppraisalPeriodStartDateHijri { get; set; }
        public DateTime AppraisalPeriodEndDate { get; set; }
        public string AppraisalPeriodEndDateHijri { get; set; }
        public string Status { get; set; }
        public DateTime CreationDate { get; set; }
        public string CreationDateHijri { get; set; }
        public string AppraisalSystemStatusEN { get; set; }
        public string AppraisalSystemStatusAR { get; set; }
        public long AssignmentID { get; set; }
        public string OrganizationNameEN { get; set; }
        public string OrganizationNameAR { get; set; }
        public string JobNameEN { get; set; }
        public string JobNameAR { get; set; }
        public string PositionNameEN { get; set; }
        public string PositionNameAR { get; set; }
        public string GradeNameEN { get; set; }
        public string GradeNameAR { get; set; }
        public string PotentialReadinessLevel { get; set; }
        /// <summary>
        /// These Show and Update settings, and ProvideOverallFeedback, are strings rather than
        /// bools, so their values are whatever text the filler supplies.
        /// </summary>
        public string ShowCompetencyRating { get; set; }
        public string ShowOverallRating { get; set; }
        public string UpdateAppraisal { get; set; }
        public string ProvideOverallFeedback { get; set; }
        public string ShowObjectiveRating { get; set; }
        public string ShowParticipantDetails { get; set; }
        public string ShowParticipantName { get; set; }
        public string ShowParticipantRating { get; set; }
        public string ShowParticipantComments { get; set; }
        public string AppraisedComments { get; set; }
        public long PlanID { get; set; }
        public string OfflineStatus { get; set; }
        public string RetentionPotential { get; set; }
        public string PeriodCode { get; set; }
        public string PeriodDescriptionAR { get; set; }
        public string PeriodDescriptionEN { get; set; }
        /// <summary>
        /// Person IDs are separate values from the employee numbers declared above.
        /// </summary>
        public long AppraiserPersonID { get; set; }
        public long AppraiseePersonID { get; set; }
        public long OverallPerformanceLevelID { get; set; }
        public string OverallPerformanceComments { get; set; }
        public long ObjectVersionNumber { get; set; }

        /// <summary>
        /// From here on every permission is a bool that defaults to false, so an unset flag reads
        /// as not allowed.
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
        /// AppraisalSystemStatus holds the status itself, next to its EN and AR texts declared
        /// earlier.
        /// </summary>
        public string AppraisalSystemStatus { get; set; }
        public string SystemType { get; set; }
        public string SystemParams { get; set; }
        public bool SendForApprovalAllowed { get; set; }
        public bool ShareWithEmployeeAllowed { get; set; }
        public bool EmployeeApproveAllowed { get; set; }

        /// <summary>
        /// Each objective and competency permission also has a Status variant, kept as an
        /// independent flag.
        /// </summary>
        public bool ObjectiveViewScore { get; set; }
        public bool ObjectivesView { get; set; }
        public bool ObjectiveInsertStatusAllowed { get; set; }
        public bool ObjectiveUpdateStatusAllowed { get; set; }
        public bool ObjectiveDeleteStatusAllowed { get; set; }
        public bool ObjectiveStatusViewScore { get; set; }
        public bool CompetencyViewScore { get; set; }
        public bool CompetenciesView { get; set; }
        public bool CompetenceUpdateStatusAllowed { get; set; }
        public bool CompetenceDeleteStatusAllowed { get; set; }
        public bool CompetencyStatusViewScore { get; set; }

        /// <summary>
        /// Manager and employee each get their own view, create, update and delete flags.
        /// </summary>
        public bool ManagerViewAllowed { get; set; }
        public bool ManagerCreateAllowed { get; set; }
        public bool ManagerUpdateAllowed { get; set; }
        public bool ManagerDeleteAllowed { get; set; }

        public bool EmployeeViewAllowed { get; set; }
        public bool EmployeeCreateAllowed { get; set; }
        public bool EmployeeUpdateAllowed { get; set; }
        public bool EmployeeDeleteAllowed { get; set; }

        public bool FillOverallPerformance { get; set; }

    }
}
