/*
 * Holds an employee count for one gender, with two gender label strings.
 */
namespace Melvovan.Shared.Models
{
    public class EmployeeByGenderDashboardEntry
    {
        public long EMP_CNT { get; set; }
        public string GENDER_AR { get; set; }
        public string GENDER_US { get; set; }
    }
}
