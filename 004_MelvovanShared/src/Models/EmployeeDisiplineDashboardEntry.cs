/*
 * Holds an employee count for one organization, with the organization's name as two strings.
 */
namespace Melvovan.Shared.Models
{
    public class EmployeeDisiplineDashboardEntry
    {
        public long EMP_CNT { get; set; }
        public string ORG_NAME_AR { get; set; }
        public string ORG_NAME_US { get; set; }
    }
}
