/*
 * Serializable view of one subordinate and that person's manager, each with nominal and actual job
 * and organization names in English and Arabic, plus the subordinate's contact details and
 * position short names. A flag from NativeManagerFlags and a vacant position flag complete it.
 */
using Melvovan.Models.Common;
using System;

namespace Melvovan.Models.HumanResources
{
    [Serializable]
    public class Subordinate
    {
        public string EmployeeNumber { get; set; }
        public string FullNameEN { get; set; }
        public string FullNameAR { get; set; }
        public string JobNameEN { get; set; }
        public string JobNameAR { get; set; }
        /// <summary>
        /// Actual job and organization fields are kept apart from the nominal ones above, so the
        /// two may differ.
        /// </summary>
        public string ActualJobNameEN { get; set; }
        public string ActualJobNameAR { get; set; }
        public string JobOrganizationNameEN { get; set; }
        public string JobOrganizationNameAR { get; set; }
        public string ActualJobOrganizationNameEN { get; set; }
        public string ActualJobOrganizationNameAR { get; set; }
        public string Mobile { get; set; }
        public string Phone { get; set; }
        public string ExtensionNumber { get; set; }
        public string OfficeNumber { get; set; }
        public string Email { get; set; }
        public string ManagerNumber { get; set; }
        public string ManagerNameEN { get; set; }
        public string ManagerNameAR { get; set; }
        public string ManagerJobNameEN { get; set; }
        public string ManagerJobNameAR { get; set; }
        public string ManagerActualJobNameEN { get; set; }
        public string ManagerActualJobNameAR { get; set; }
        public string ManagerJobOrganizationNameEN { get; set; }
        public string ManagerJobOrganizationNameAR { get; set; }
        public string ManagerActualJobOrganizationNameEN { get; set; }
        public string ManagerActualJobOrganizationNameAR { get; set; }
        public string PositionShortNameEN { get; set; }
        public string PositionShortNameAR { get; set; }

        /// <summary>
        /// Defaults to NativeManager, the enum's zero member, when not set.
        /// </summary>
        public NativeManagerFlags NativeManagerFlag { get; set; }

        /// <summary>
        /// Defaults to false when not set.
        /// </summary>
        public bool IsVacantPosition { get; set; }
    }
}
