/*
 * Serializable lookup entry with a code, English and Arabic descriptions and symbols, an integer
 * star-rate order and an optional long value.
 */
using System;

namespace Melvovan.Models.Common
{
    [Serializable]
    public class Lookup
    {
        public string LookupCode { get; set; }
        public string LookupDescriptionEN { get; set; }
        public string LookupDescriptionAR { get; set; }
        public string LookupSymbolAR { get; set; }
        public string LookupSymbolEN { get; set; }
        /// <summary>
        /// Plain int; this class does not sort by it.
        /// </summary>
        public int StarRateOrder { get; set; }

        // In case this is a values lookup
        public long LookupValue { get; set; }
    }
}
