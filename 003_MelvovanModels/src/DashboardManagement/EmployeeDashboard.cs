/*
 * Serializable dashboard descriptor: a code, English and Arabic descriptions, and an availability
 * string whose format this class does not check.
 */
using System;

namespace Melvovan.Models.DashboardManagement
{
    [Serializable]
    public class EmployeeDashboard
    {
        public string DashboardCode { get; set; }
        public string DashboardDescriptionEN { get; set; }
        public string DashboardDescriptionAR { get; set; }
        public string Availability { get; set; }
    }
}
