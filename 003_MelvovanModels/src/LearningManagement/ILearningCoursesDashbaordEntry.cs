/*
 * Dashboard row pairing a bilingual status description with an int count for that status.
 */
using System;

namespace Melvovan.Models.LearningManagement
{
    [Serializable]
    public class ILearningCoursesDashbaordEntry
    {
        public string StatusDescriptionEN { get; set; }
        public string StatusDescriptionAR { get; set; }
        public int StatusCount { get; set; }
    }
}
