/*
 * One basic salary period with start and end dates and their Hijri strings, a whole-number long
 * amount and a float delta.
 */
using System;

namespace Melvovan.Models.HumanResources
{
    [Serializable]
    public class EmployeeBasicSalaryHistory
    {
        public DateTime StartDate { get; set; }
        public string StartDateHijri { get; set; }
        public DateTime EndDate { get; set; }
        public string EndDateHijri { get; set; }
        public long Amount { get; set; }
        public float Delta { get; set; }
    }
}
