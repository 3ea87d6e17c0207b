/*
 * Four forced-rank series, a standard minimum, a standard maximum, an organization series and the
 * actual ranking, each a sequence of ForcedRankModel items paired with a color string for display.
 */
using System;
using System.Collections.Generic;

namespace Melvovan.Models.PerformanceManagement
{
    [Serializable]
    public class AppraisalsForcedRankModel
    {
        public IEnumerable<ForcedRankModel> ForcedRankStandardMin { get; set; }
        public string ForcedRankStandardMinColor { get; set; }
        public IEnumerable<ForcedRankModel> ForcedRankStandardMax { get; set; }
        public string ForcedRankStandardMaxColor { get; set; }
        public IEnumerable<ForcedRankModel> ForcedRankOrganization { get; set; }
        public string ForcedRankOrganizationColor { get; set; }
        public IEnumerable<ForcedRankModel> ForcedRank { get; set; }
        public string ForcedRankColor { get; set; }
    }
}
