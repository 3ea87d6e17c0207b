/*
 * Three strings for a target employee: number, display name and position.
 */
using System;

namespace Melvovan.Models.HumanResources
{
    [Serializable]
    public class TargetEmployee
    {
        public string TargetEmployeeNumber { get; set; }
        public string TargetEmployeeName { get; set; }
        public string TargetEmployeePosition { get; set; }
    }
}
