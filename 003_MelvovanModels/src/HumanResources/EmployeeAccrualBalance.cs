/*
 * One accrual balance: a bilingual description with a float value that can hold fractions such as
 * 2.5.
 */
using System;

namespace Melvovan.Models.HumanResources
{
    [Serializable]
    public class EmployeeAccrualBalance
    {
        public string AccrualDescriptionEN { get; set; }
        public string AccrualDescriptionAR { get; set; }
        public float AccrualValue { get; set; }
    }
}
