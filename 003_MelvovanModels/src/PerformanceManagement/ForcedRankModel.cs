/*
 * Pairs one overall performance level, with Arabic and English descriptions, with an integer
 * Percentage for that level.
 */
using System;

namespace Melvovan.Models.PerformanceManagement
{
    [Serializable]
    public class ForcedRankModel
    {
        // Appraisal level
        public Int32 OverallPerformanceLevelID { get; set; }
        public string OverallPerformanceLevelDescriptionAR { get; set; }
        public string OverallPerformanceLevelDescriptionEN { get; set; }

        // Analytical data
        public Int32 Percentage { get; set; }
    }
}
