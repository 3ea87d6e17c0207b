/*
 * One point on an objectives timeline: the month name in four label forms and a long value for
 * that month.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class ObjectivesTimelineViewModel
    {
        // Timeline data
        public string MonthNameAR { get; set; }
        public string MonthNameEN { get; set; }
        public string MonthNameHijriAR { get; set; }
        public string MonthNameHijriEN { get; set; }
        public long Value { get; set; }
    }
}
