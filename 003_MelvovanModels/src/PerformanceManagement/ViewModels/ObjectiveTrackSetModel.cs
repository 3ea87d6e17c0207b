/*
 * Like ObjectiveTrackModel plus an achievement date and an int completion percent. Both are
 * non-nullable, so unset means MinValue or 0.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class ObjectiveTrackSetModel
    {
        public long ObjectiveId { get; set; }
        public DateTime AchievementDate { get; set; }
        public string Comments { get; set; }
        public long ActualValue { get; set; }
        public int CompletePercent { get; set; }
    }
}
