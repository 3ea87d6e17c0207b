/*
 * Holds one salary period: start and end as DateTime values and as strings, a whole-number amount
 * and a floating-point delta.
 */
using System;

namespace Melvovan.Shared.Models
{
    public class EmployeeBasicSalaryHistory
    {
        public DateTime START_DATE { get; set; }
        public string START_DATE_H { get; set; }
        public DateTime END_DATE { get; set; }
        public string END_DATE_H { get; set; }

        public long AMOUNT { get; set; }
        public float DELTA { get; set; }

    }
}
