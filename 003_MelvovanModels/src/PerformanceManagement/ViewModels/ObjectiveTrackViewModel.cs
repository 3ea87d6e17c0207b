/*
 * Holds one tracking entry for an objective as plain serializable properties. Nothing here ties
 * each date to its string form, or each code to its AR/EN texts.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class ObjectiveTrackViewModel
    {
        public string Comments { get; set; }
        public DateTime ActionDate { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime TargetDate { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value reads as 0, unlike the nullable values in
        /// ObjectiveViewModel.
        /// </summary>
        public Int64 ActualValue { get; set; }
        public Int64 TargetValue { get; set; }
        public string UOMCode { get; set; }
        public string UOMSymbolAR { get; set; }
        public string UOMSymbolEN { get; set; }
        public string StartDateHijri { get; set; }
        public string TargetDateHijri { get; set; }
        public string ActionDateHijri { get; set; }
        public string StatusFlagCode { get; set; }
        public string StatusFlagAR { get; set; }
        public string StatusFlagEN { get; set; }
        public string StatusColor { get; set; }

    }
}
