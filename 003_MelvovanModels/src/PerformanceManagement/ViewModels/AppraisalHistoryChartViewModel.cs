/*
 * Chart input for one employee's appraisal history: performance-level lookups plus one
 * AppraisalHistoryViewModel per appraisal as the data series.
 */
using Melvovan.Models.Common;
using System;
using System.Collections.Generic;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class AppraisalHistoryChartViewModel
    {
        public IEnumerable<Lookup> PerformanceLookup { get; set; }
        public IEnumerable<AppraisalHistoryViewModel> AppraisalDataset { get; set; }
        
    }
}
