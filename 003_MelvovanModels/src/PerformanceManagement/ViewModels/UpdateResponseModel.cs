/*
 * Returns an update's state string, the version after the update, and an untyped result value.
 */
using System;

namespace Melvovan.Models.PerformanceManagement.ViewModels
{
    [Serializable]
    public class UpdateResponseModel
    {
        public String State { get; set; }
        public Int64 NewVersion { get; set; }
        public object ReturnValue { get; set; }
    }
}
