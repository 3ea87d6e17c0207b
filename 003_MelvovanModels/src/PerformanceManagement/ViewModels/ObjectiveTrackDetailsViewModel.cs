using System;
using System.Collections.Generic;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    /// <summary>
    /// These object returned to mange page
    /// </summary>
    [Serializable]
    public class ObjectiveTrackDetailsViewModel
    {
        /// <summary>
        /// The tracked objectives and their monthly timeline, sent together to the page.
        /// </summary>
        public IEnumerable<ObjectiveTrackViewModel> Objectives { get; set; }
        public IEnumerable<ObjectivesTimelineViewModel> ObjectivesTimeline { get; set; }
    }
}
