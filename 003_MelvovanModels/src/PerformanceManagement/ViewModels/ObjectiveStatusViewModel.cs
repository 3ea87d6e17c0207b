/*
 * View-side copy of ObjectiveStatus with identical member names and types, so values can be copied
 * member by member.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class ObjectiveStatusViewModel
    {
        // Table data
        public string StatusFlagEN { get; set; }
        public string StatusFlagAR { get; set; }
        public int StatusFlagCount { get; set; }
        public string StatusFlagCode { get; set; }
        public string StatusColor { get; set; }
    }
}
