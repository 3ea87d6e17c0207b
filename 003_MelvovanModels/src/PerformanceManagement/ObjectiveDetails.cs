/*
 * Holds the full record of one performance objective. It covers identifiers, dates with string
 * counterparts, group, priority, measurement and unit codes with English and Arabic descriptions,
 * target and actual values, status, and copy and alignment links. It also embeds an
 * EmployeeShortProfile from the HumanResources models. Optional values such as TargetDate,
 * NextReviewDate, WeightingPercent, TargetValue and ScoreCardID are nullable. StartDate and
 * EffectiveDate always carry a value, which is DateTime.MinValue if never set.
 */
using System;
using Melvovan.Models.HumanResources;

namespace Melvovan.Models.PerformanceManagement
{
    [Serializable]
    public class ObjectiveDetails
    {
        public long ObjectiveID { get; set; }
        public long EmployeeID { get; set; }
        public string Name { get; set; }
        public DateTime? TargetDate { get; set; }
        public string TargetDateHijri { get; set; }
        public DateTime StartDate { get; set; }
        public string StartDateHijri { get; set; }
        public DateTime? NextReviewDate { get; set; }
        public string NextReviewDateHijri { get; set; }
        public string GroupCode { get; set; }
        public string GroupDescriptionEN { get; set; }
        public string GroupDescriptionNameAR { get; set; }
        public string PriorityCode { get; set; }
        public string PriorityDescriptionEN { get; set; }
        public string PriorityDescriptionAR { get; set; }
        /// <summary>
        /// Nullable int percentages: null means not given, which differs from 0, and nothing here
        /// limits them to 0 through 100.
        /// </summary>
        public int? WeightingPercent { get; set; }
        public int? CompletePercent { get; set; }
        public string MeasurementStyleCode { get; set; }
        public string MeasurementStyleDescriptionEN { get; set; }
        public string MeasurementStyleDescriptionAR { get; set; }
        public string UOMCode { get; set; }
        public string UOMDescriptionEN { get; set; }
        public string UOMDescriptionAR { get; set; }
        public string MeasureTypeCode { get; set; }
        public string MeasureTypeDescriptionEN { get; set; }
        public string MeasureTypeDescriptionAR { get; set; }
        public string MeasureComments { get; set; }
        public string MeasureName { get; set; }
        /// <summary>
        /// Typed long? here, while ObjectiveAddModel.TargetValue is int?. A value above
        /// 2,147,483,647 therefore cannot pass through the add model unchanged.
        /// </summary>
        public long? TargetValue { get; set; }
        public long? ActualValue { get; set; }
        public long OwningPersonID { get; set; }
        public DateTime? AchievementDate { get; set; }
        public string AchievementDateHijri { get; set; }
        public long AppraisalID { get; set; }
        public string SuccessCriteria { get; set; }
        public string Comments { get; set; }
        public string Details { get; set; }
        public long BusinessGroupID { get; set; }
        public long ObjectVersionNumber { get; set; }
        public string SharingSuccessCode { get; set; }
        public string AppraiseFlag { get; set; }
        public string StatusFlagEN { get; set; }
        public string StatusFlagAR { get; set; }
        public string StatusFlagCode { get; set; }
        public DateTime EffectiveDate { get; set; }
        /// <summary>
        /// Validate is a long here but a bool in ObjectiveDeleteModel and CompetencyDeleteModel, so
        /// it cannot be assigned across without a conversion.
        /// </summary>
        public long Validate { get; set; }
        public long? ScoreCardID { get; set; }
        public long CopiedFromLibraryID { get; set; }
        public long CopiedFromObjectiveID { get; set; }
        public long AlignedWithObjectiveID { get; set; }
        public bool Verified { get; set; }
        public int? PerformanceLevelID { get; set; }

        // Employee information
        public EmployeeShortProfile EmployeeShortProfile { get; set; }
        public Int64 PersonID { get; set; }
        public string UOMSymbolAR { get; set; }
        public string UOMSymbolEN { get; set; }
        public bool TrackManagerAllowed { get; set; }
        public bool TrackEmployeeAllowed { get; set; }
    }
}
