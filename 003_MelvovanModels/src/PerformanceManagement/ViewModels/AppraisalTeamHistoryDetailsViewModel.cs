/*
 * Team history table: the covered years as two int arrays, one per year form, plus legend entries
 * and each employee with their appraisals.
 */
using Melvovan.Models.HumanResources;
using System;
using System.Collections.Generic;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class AppraisalTeamHistoryDetailsViewModel
    {
        public int[] Years { get; set; }
        public int[] YearsHijri { get; set; }
        public IEnumerable<LegendViewModel> Legend { get; set; }
        public IEnumerable<AppraisalHistoryEmployeeViewModel> Employees { get; set; }
    }
}
