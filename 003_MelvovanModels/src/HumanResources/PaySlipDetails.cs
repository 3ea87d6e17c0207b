/*
 * One pay slip line: a bilingual element name, a classification name and its float value.
 */
using System;

namespace Melvovan.Models.HumanResources
{
    [Serializable]
    public class PaySlipDetails
    {
        public string ElementNameEN { get; set; }
        public string ElementNameAR { get; set; }
        public string ClassificationName { get; set; }
        public float Value { get; set; }
    }
}
