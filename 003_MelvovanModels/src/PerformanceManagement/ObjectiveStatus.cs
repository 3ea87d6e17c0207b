/*
 * One row of an objective status summary: status code, English and Arabic labels, an objective
 * count and a display colour. ObjectiveStatusViewModel has the same members.
 */
using System;

namespace Melvovan.Models.PerformanceManagement
{
    [Serializable]
    public class ObjectiveStatus
    {
        // Table data
        public string StatusFlagEN { get; set; }
        public string StatusFlagAR { get; set; }
        public int StatusFlagCount { get; set; }
        public string StatusFlagCode { get; set; }
        public string StatusColor { get; set; }
    }
}
