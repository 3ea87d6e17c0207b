/*
 * Holds one employee row for a list: user id, employee number, name, email, assigned and actual
 * job and organization names in EN and AR forms, and API links. Two computed properties build a
 * position string from these names. Each part prefers the actual name and falls back to the
 * assigned one.
 */
using System.Collections.Generic;

namespace Melvovan.Shared.Models
{
    public class EmployeeList
    {
        public long USER_ID { get; set; }
        public string EMP_NO { get; set; }
        public string EMP_NAME { get; set; }
        public string EMAIL_ADDRESS { get; set; }

        public string JOB_NAME_AR { get; set; }
        public string JOB_NAME_EN { get; set; }
        public string ACTUAL_JOB_NAME_AR { get; set; }
        public string ACTUAL_JOB_NAME_EN { get; set; }

        public string JOB_ORG_NAME_AR { get; set; }
        public string JOB_ORG_NAME_EN { get; set; }

        public string ACTUAL_ORG_NAME_AR { get; set; }
        public string ACTUAL_ORG_NAME_EN { get; set; }
        public List<ApiLinks> apiLinks { get; set; }
        /// <summary>
        /// A null, empty or whitespace actual name counts as missing. For example, blank
        /// ACTUAL_JOB_NAME_EN, JOB_NAME_EN "Clerk" and ACTUAL_ORG_NAME_EN "Finance" give "Clerk,
        /// Finance". If both the actual and the assigned value are null, that part concatenates as
        /// empty, leaving a bare leading or trailing ", ".
        /// </summary>
        public string EMPLOYEE_POSITION_EN
        {
            get
            {
                return (string.IsNullOrWhiteSpace(ACTUAL_JOB_NAME_EN) ? JOB_NAME_EN : ACTUAL_JOB_NAME_EN) + ", " + (string.IsNullOrWhiteSpace(ACTUAL_ORG_NAME_EN) ? JOB_ORG_NAME_EN : ACTUAL_ORG_NAME_EN);
            }
        }
        /// <summary>
        /// Same fallback rule as EMPLOYEE_POSITION_EN, applied to the _AR fields.
        /// </summary>
        public string EMPLOYEE_POSITION_AR
        {
            get
            {
                return (string.IsNullOrWhiteSpace(ACTUAL_JOB_NAME_AR) ? JOB_NAME_AR : ACTUAL_JOB_NAME_AR) + ", " + (string.IsNullOrWhiteSpace(ACTUAL_ORG_NAME_AR) ? JOB_ORG_NAME_AR : ACTUAL_ORG_NAME_AR);
            }
        }

    }
}
