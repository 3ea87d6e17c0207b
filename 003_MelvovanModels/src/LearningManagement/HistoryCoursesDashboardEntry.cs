/*
 * Dashboard row pairing an event type and a bilingual status description with an int count for
 * that status.
 */
using System;

namespace Melvovan.Models.LearningManagement
{
    [Serializable]
    public class HistoryCoursesDashboardEntry
    {
        public string EventType { get; set; }
        public string StatusDescriptionEN { get; set; }
        public string StatusDescriptionAR { get; set; }
        public int StatusCount { get; set; }
    }
}
