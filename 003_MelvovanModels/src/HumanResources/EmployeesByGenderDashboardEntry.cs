/*
 * Dashboard row giving a long employee count for one gender, labelled in English and Arabic.
 */
using System;

namespace Melvovan.Models.HumanResources
{
    [Serializable]
    public class EmployeesByGenderDashboardEntry
    {
        public long EmployeesCount { get; set; }
        public string GenderEN { get; set; }
        public string GenderAR { get; set; }
    }
}
