/*
 * Describes one dashboard: its code, two descriptions, an availability string and the API links
 * attached to it.
 */
using System.Collections.Generic;

namespace Melvovan.Shared.Models
{
    public class EmployeeDashboard
    {
        public string DASHBOARD_CODE { get; set; }
        public string DASHBOARD_DESC_EN { get; set; }
        public string DASHBOARD_DESC_AR { get; set; }
        public string AVAILABILITY { get; set; }
        public List<ApiLinks> apiLinks { get; set; }
    }
}
