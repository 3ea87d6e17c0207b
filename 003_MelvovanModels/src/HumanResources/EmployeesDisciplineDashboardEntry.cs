/*
 * Dashboard row giving a long employee count for one organization, named in English and Arabic.
 */
using System;

namespace Melvovan.Models.HumanResources
{
    [Serializable]
    public class EmployeesDisciplineDashboardEntry
    {
        public long EmployeesCount { get; set; }
        public string OrganizationNameEN { get; set; }
        public string OrganizationNameAR { get; set; }
    }
}
