/*
 * Chart input for a team's appraisal history: legend entries plus one dataset per overall
 * performance level, each holding yearly counts.
 */
using System;
using System.Collections.Generic;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class AppraisalTeamHistoryChartViewModel
    {
        public IEnumerable<LegendViewModel> Legend { get; set; }
        public IEnumerable<AppraisalTeamHistoryDatasetViewModel> AppraisalTeamDataset { get; set; }
        
    }
}
