/*
 * Carries one objective's data for display as settable, serializable properties with no logic.
 * Several facts appear twice, such as EmployeeID beside the Employee object and each date beside a
 * string form, and nothing keeps these pairs in step.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class ObjectiveViewModel
    {
        public Int64 ObjectiveID { get; set; }

        public string Name { get; set; }
        /// <summary>
        /// Nullable, so an objective with no numeric target or result can be told apart from one
        /// whose value is 0.
        /// </summary>
        public Int64? TargetValue { get; set; }
        public Int64? ActualValue { get; set; }
        public DateTime StartDate { get; set; }
        public string StartDateHijri { get; set; }
        /// <summary>
        /// Only StartDate and EffectiveDate are required dates. The target, review and achievement
        /// dates may be null, and their string fields are set separately rather than derived here.
        /// </summary>
        public DateTime? TargetDate { get; set; }
        public string TargetDateHijri { get; set; }
        public DateTime? NextReviewDate { get; set; }
        public string NextReviewDateHijri { get; set; }
        public DateTime? AchievementDate { get; set; }
        public string AchievementDateHijri { get; set; }
        public string StatusFlagEN { get; set; }        
        public string StatusFlagAR { get; set; }
        public string StatusFlagCode { get; set; }
        public string StatusColor { get; set; }
        public string MeasurementTypeCode { get; set; }
        public string MeasurementTypeDescriptionEN { get; set; }
        public string MeasurementTypeDescriptionAR { get; set; }
        public string MeasurementStyleCode { get; set; }
        public string MeasurementStyleDescriptionEN { get; set; }
        public string MeasurementStyleDescriptionAR { get; set; }
        public string MeasurementComments { get; set; }
        public string MeasureName { get; set; }
        public string UOMCode { get; set; }
        public string UOMDescriptionEN { get; set; }
        public string UOMDescriptionAR { get; set; }
        public string Comments { get; set; }
        public Int64 ObjectiveVersion { get; set; }
        public Int64 AppraisalID { get; set; }

        /// <summary>
        /// Employee and EmployeeID are independent, so setting one leaves the other unchanged.
        /// </summary>
        public EmployeeViewModel Employee { get;set; }
        public DateTime EffectiveDate { get; set; }
        public int? PerformanceLevelID { get; set; }

        public Int64 EmployeeID { get; set; }
        public string GroupCode { get; set; }
        public string PriorityCode { get; set; }
        public int? WeightingScale { get; set; }
        public  int? CompletePercent { get; set; }
        public  string Details { get; set; }
        public string SuccessCriteria { get; set; }
        public Int64? ScoreCardID { get; set; }
        public string UOMSymbolAR { get; set; }            
        public string UOMSymbolEN { get; set; }

        /// <summary>
        /// Defaults to false, so neither tracking flag allows tracking unless the producer sets it.
        /// </summary>
        public bool TrackManagerAllowed { get; set; }

        public bool TrackEmployeeAllowed { get; set; }

    }
}
