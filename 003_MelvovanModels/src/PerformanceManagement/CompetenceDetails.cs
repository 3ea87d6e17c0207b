/*
 * Carries one competence element row: its identifiers, dates, scores, proficiency and rating
 * levels, and English and Arabic texts for job, organization, position, grade, type and status. It
 * has no behaviour; values are set by whoever maps the data in and read by whoever builds views
 * from it. Its DateTime members are non-nullable, so a missing date shows as DateTime.MinValue.
 * ProficiencyLevelID, RatingLevelID and WeightingLevelID are nullable and stay null when absent.
 */
using System;

namespace Melvovan.Models.PerformanceManagement
{
    /// <summary>
    /// Marks the type for .NET runtime serialization. The backing field of every auto-property is
    /// included, so any member added later is serialized too and must itself be serializable.
    /// </summary>
    [Serializable]
    public class CompetenceDetails
    {
        public DateTime AchievedDate { get; set; }
        public string AchievedDateHijri { get; set; }
        public long ActivityVersionID { get; set; }
        public long ApprLineScore { get; set; }
        public long AssessmentID { get; set; }
        public long AssessmentTypeID { get; set; }
        public long BusinessGroupID { get; set; }
        public DateTime CertificationDate { get; set; }
        public string CertificationDateHijri { get; set; }
        public string CertificationMethod { get; set; }
        public string Comments { get; set; }
        public long CompetenceElementID { get; set; }
        public long CompetenceID { get; set; }
        public long CompetenceSetID { get; set; }

        /// <summary>
        /// The unsuffixed CompetenceType is a separate value from its EN and AR variants and is not
        /// filled from them here.
        /// </summary>
        public string CompetenceType { get; set; }
        public string CompetenceTypeEN { get; set; }
        public string CompetenceTypeAR { get; set; }

        public DateTime EffectiveDateFrom { get; set; }
        public string EffectiveDateFromHijri { get; set; }
        public DateTime EffectiveDateTo { get; set; }
        public string EffectiveDateToHijri { get; set; }
        /// <summary>
        /// Typed long here, while AppraisalTeamHistoryDetails holds EmployeeNumber as a string, so
        /// copying between the two needs a conversion that fails on non-numeric text.
        /// </summary>
        public long EmployeeNumber { get; set; }
        public long EnterpriseID { get; set; }
        public long HighProficiencyLevelID { get; set; }
        public long JobID { get; set; }
        // Job
        public string JobNameEN { get; set; }
        public string JobNameAR { get; set; }
        public long LineScore { get; set; }
        public long Mandatory { get; set; }
        public long MemberCompetenceSetID { get; set; }
        public string Name { get; set; }
        public DateTime NextCertificationDate { get; set; }
        public string NextCertificationDateHijri { get; set; }
        public long NormalElapseDuration { get; set; }
        public string NormalElapseDurationUnit { get; set; }
        public long ObjectVersionNumber { get; set; }
        public long OrganizationID { get; set; }
        // Organization
        public string OrganizationNameEN { get; set; }
        public string OrganizationNameAR { get; set; }
        public long ParentCompetenceElementID { get; set; }
        public long PersonID { get; set; }
        public long PositionID { get; set; }
        // Position
        public string PositionNameEN { get; set; }
        public string PositionNameAR { get; set; }
        /// <summary>
        /// Nullable, unlike HighProficiencyLevelID, so null means not set while 0 is a distinct
        /// value.
        /// </summary>
        public long? ProficiencyLevelID { get; set; }
        public long? RatingLevelID { get; set; }
        public long SequenceNumber { get; set; }
        public string SourceOfProficiencyLevel { get; set; }

        public string Type { get; set; }
        public string TypeEN { get; set; }
        public string TypeAR { get; set; }

        // ValidGrade
        public long ValidGradeID { get; set; }
        public string ValidGradeEN { get; set; }
        public string ValidGradeAR { get; set; }

        public long? WeightingLevelID { get; set; }

        public long WorkItemID { get; set; }
        public string GroupCompetenceType { get; set; }

        public string Status { get; set; }
        public string StatusDescriptionEn { get; set; }
        public string StatusDescriptionAr { get; set; }
        public long PartyID { get; set; }
        public string ObjectID { get; set; }
        public string ObjectName { get; set; }
        public string ProfOrPerfFlag { get; set; }
        public string BehavioralIndicator { get; set; }

    }
}
