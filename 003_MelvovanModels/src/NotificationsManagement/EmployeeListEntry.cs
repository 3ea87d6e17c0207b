/*
 * Holds one employee row for notification lists, with job and organization names in English and
 * Arabic. Each name comes as an assigned value and an "actual" value. Two computed properties join
 * them into a position label.
 */
using System;

namespace Melvovan.Models.NotificationsManagement
{
    [Serializable()]
    public class EmployeeListEntry
    {
        public long UserID { get; set; }
        public string EmployeeNumber { get; set; }
        public string EmployeeName { get; set; }
        public string EmailAddress { get; set; }
        public string JobNameEN { get; set; }
        public string JobNameAR { get; set; }
        public string ActualJobNameEN { get; set; }
        public string ActualJobNameAR { get; set; }
        public string JobOrganizationNameEN { get; set; }
        public string JobOrganizationNameAR { get; set; }
        public string ActualJobOrganizationNameEN { get; set; }
        public string ActualJobOrganizationNameAR { get; set; }

        /// <summary>
        /// Each part falls back on its own: an actual name that is null, empty or whitespace gives
        /// way to the assigned one. For example, ActualJobNameEN "Analyst", a blank
        /// ActualJobOrganizationNameEN and JobOrganizationNameEN "Finance" give "Analyst, Finance".
        /// Null parts concatenate as empty, so all-null yields ", ".
        /// </summary>
        public string EmployeePositionNameEN
        {
            get
            {
                return (string.IsNullOrWhiteSpace(this.ActualJobNameEN) ? this.JobNameEN : this.ActualJobNameEN) + ", " + (string.IsNullOrWhiteSpace(this.ActualJobOrganizationNameEN) ? this.JobOrganizationNameEN : this.ActualJobOrganizationNameEN);
            }
        }


        /// <summary>
        /// Applies the same per-part fallback as the English label, using only the AR fields.
        /// </summary>
        public string EmployeePositionNameAR
        {
            get
            {
                return (string.IsNullOrWhiteSpace(this.ActualJobNameAR) ? this.JobNameAR : this.ActualJobNameAR) + ", " + (string.IsNullOrWhiteSpace(this.ActualJobOrganizationNameAR) ? this.JobOrganizationNameAR : this.ActualJobOrganizationNameAR);
            }
        }

    }
}
