/*
 * A progress update for one objective: its identifier, comments and a non-nullable actual value.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class ObjectiveTrackModel
    {
        public long ObjectiveId { get; set; }
        public string Comments { get; set; }
        public long ActualValue { get; set; }        
    }
}
