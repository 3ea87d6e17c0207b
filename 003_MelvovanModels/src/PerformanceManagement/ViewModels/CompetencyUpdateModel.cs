/*
 * Extends CompetencyAddModel with competency and element identifiers and a version. profOrPerfCode
 * keeps its lower-case first letter.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class CompetencyUpdateModel : CompetencyAddModel
    {
        public long CompetencyId { get; set; }
        public long CompetencyElementId { get; set; }
        public long CompetencyVersion { get; set; }
        public string profOrPerfCode { get; set; }
    }
}
