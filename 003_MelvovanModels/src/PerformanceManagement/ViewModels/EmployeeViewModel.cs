/*
 * Display details of one employee: number, plus full names and short position names in English and
 * Arabic.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class EmployeeViewModel
    {
        public string Number { get; set; }
        public string FullNameEN { get; set; }
        public string FullNameAR { get; set; }
        public string PositionShortNameEN { get; set; }
        public string PositionShortNameAR { get; set; }
    }
}
