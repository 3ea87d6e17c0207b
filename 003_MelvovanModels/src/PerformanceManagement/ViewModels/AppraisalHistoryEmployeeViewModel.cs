/*
 * Groups one employee's names and number with that employee's appraisals.
 * AppraisalTeamHistoryDetailsViewModel lists one of these per employee.
 */
using System;
using System.Collections.Generic;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class AppraisalHistoryEmployeeViewModel
    {
        public string EmployeeNameAR { get; set; }
        public string EmployeeNameEN { get; set; }
        public string EmployeeNumber { get; set; }
        public IEnumerable<AppraisalHistoryDetailsViewModel> Appraisals { get; set; }
    }
}
