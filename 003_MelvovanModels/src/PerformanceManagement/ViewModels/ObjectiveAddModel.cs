/*
 * Input for creating an objective under an appraisal for a person. StartDate is required by its
 * type and is DateTime.MinValue if unset. Target and review dates, weighting, target value, score
 * card and performance level are nullable and stay null when left out.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class ObjectiveAddModel
    {
        public string Name { get; set; }
        public long AppraisalID { get; set; }
        public string GroupCode { get; set; }
        public string PriorityCode { get; set; }
        public int? WeightingPercent { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? TargetDate { get; set; }
        public DateTime? NextReviewDate { get; set; }
        public string MeasurementStyleCode { get; set; }
        public string MeasureName { get; set; }
        public string UOMCode { get; set; }
        public string MeasureTypeCode { get; set; }
        /// <summary>
        /// int? here, narrower than the long? TargetValue in ObjectiveDetails.
        /// </summary>
        public int? TargetValue { get; set; }
        public string MeasureComments { get; set; }
        public string Details { get; set; }
        public string SuccessCriteria { get; set; }
        public string Comments { get; set; }
        public long PersonID { get; set; }
        public long? ScoreCardID { get; set; }
        public int? PerformanceLevelID { get; set; }
    }
}
