/*
 * Adds the objective's ID and version to ObjectiveAddModel's fields, with no added behaviour.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class ObjectiveUpdateModel:ObjectiveAddModel
    {
        public Int64 ObjectiveId { get; set; }
        public Int64 ObjectiveVersion { get; set; }
    }
}
