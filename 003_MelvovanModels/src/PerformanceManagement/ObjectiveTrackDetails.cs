/*
 * Holds a tracking snapshot of one objective, with nearly the same members as ObjectiveDetails
 * plus ActionDate and StatusPercentFlag. Unlike ObjectiveDetails, its dates, percentages and
 * target and actual values are non-nullable. A missing value therefore arrives as
 * DateTime.MinValue or 0 and cannot be told apart from a real zero.
 */
using System;

namespace Melvovan.Models.PerformanceManagement
{
    [Serializable]
    public class ObjectiveTrackDetails
    {
        public long ObjectiveID { get; set; }
        public string Name { get; set; }
        public DateTime TargetDate { get; set; }
        public string TargetDateHijri { get; set; }
        public DateTime StartDate { get; set; }
        public string StartDateHijri { get; set; }
        public DateTime NextReviewDate { get; set; }
        public string NextReviewDateHijri { get; set; }
        public string GroupCode { get; set; }
        public string GroupDescriptionEN { get; set; }
        /// <summary>
        /// ObjectiveDetails names this GroupDescriptionNameAR, so copying members by name will skip
        /// it.
        /// </summary>
        public string GroupDescriptionAR { get; set; }
        /// <summary>
        /// Named PriorityFlag here but PriorityCode in ObjectiveDetails and ObjectiveAddModel, so
        /// mapping between these types must pair them by hand.
        /// </summary>
        public string PriorityFlag { get; set; }
        public string PriorityDescriptionEN { get; set; }
        public string PriorityDescriptionAR { get; set; }
        public long WeightingPercent { get; set; }
        public long CompletePercent { get; set; }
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
        public long TargetValue { get; set; }
        public long ActualValue { get; set; }
        public long OwningPersonID { get; set; }
        public DateTime AchievementDate { get; set; }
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
        public string StatusPercentFlag { get; set; }
        /// <summary>
        /// Has no counterpart in ObjectiveDetails, so it cannot be filled by copying from that
        /// type.
        /// </summary>
        public DateTime ActionDate { get; set; }
        public string ActionDateHijri { get; set; }
        public string StatusFlagCode { get; set; }
    }
}
