/*
 * Three int counts split by time bucket: this week, this month and later.
 */
using System;

namespace Melvovan.Models.LearningManagement
{
    [Serializable]
    public class ScheduledCoursesDashbaordEntry
    {
        public int ThisWeek { get; set; }
        public int ThisMonth { get; set; }
        public int Later { get; set; }
    }
}
