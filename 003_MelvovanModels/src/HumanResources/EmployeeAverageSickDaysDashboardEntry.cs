/*
 * Dashboard row giving a whole-number long count of absence days for one organization, named in
 * English and Arabic.
 */
using System;

namespace Melvovan.Models.HumanResources
{
    [Serializable]
    public class EmployeeAverageSickDaysDashboardEntry
    {
        public long AbsenceDays { get; set; }
        public string OrganizationNameEN { get; set; }
        public string OrganizationNameAR { get; set; }
    }
}
