/*
 * Header of one pay slip: context and assignment IDs, consolidation set, employee number and name,
 * bilingual period name, float totals and monthly salary, and the paid date with its Hijri string.
 */
using System;

namespace Melvovan.Models.HumanResources
{
    [Serializable]
    public class PaySlip
    {
        public long ActionContextID { get; set; }
        public long AssignmentID { get; set; }
        public string ConsolidationSetName { get; set; }
        public string EmployeeNumber { get; set; }
        public string FullName { get; set; }
        public string PeriodNameEN { get; set; }
        public string PeriodNameAR { get; set; }
        public float TotalEarnings { get; set; }
        public float TotalDeduction { get; set; }
        public float MonthlySalary { get; set; }
        /// <summary>
        /// DatePaid and DatePaidHijri are set separately; nothing here derives one from the other.
        /// </summary>
        public DateTime DatePaid { get; set; }
        public string DatePaidHijri { get; set; }
    }
}
