/*
 * Generic chart input that pairs legend entries with a dataset whose row type T the caller
 * chooses.
 */
using System;
using System.Collections.Generic;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class StatusChartViewModel<T>
    {
        public IEnumerable<LegendViewModel> Legend { get; set; }
        public IEnumerable<T> Dataset { get; set; }
    }
}
