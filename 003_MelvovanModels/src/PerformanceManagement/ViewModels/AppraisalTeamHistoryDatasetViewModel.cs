/*
 * One series of the team history chart: an overall performance level with its descriptions,
 * StarRateOrder and colour. Its per-year entries give that level's count for each year.
 */
using System;
using System.Collections.Generic;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class AppraisalTeamHistoryDatasetViewModel
    {
        public long OverallPerformanceLevelID { get; set; }
        public string OverallPerformanceLevelDescriptionAR { get; set; }
        public string OverallPerformanceLevelDescriptionEN { get; set; }
        public int StarRateOrder { get; set; }
        public string Color { get; set; }
        public IEnumerable<AppraisalTeamHistoryViewModel> AppraisalTeamHistory { get; set; }
    }
}
