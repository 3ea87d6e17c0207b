/*
 * One chart legend entry: Arabic and English names, a code, a count and a colour.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class LegendViewModel
    {
        public string NameAr { get; set; }
        public string NameEn { get; set; }
        public string Code { get; set; }
        public int Count { get; set; }
        public string Color { get; set; }
    }
}
