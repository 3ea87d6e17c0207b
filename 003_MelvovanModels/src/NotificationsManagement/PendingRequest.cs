/*
 * One pending request: notification ID, employee number and name, process name, creation date with
 * Hijri string, item key, pending-with string, a day count and its module.
 */
using Melvovan.Shared;
using System;

namespace Melvovan.Models.NotificationsManagement
{
    [Serializable]
    public class PendingRequest
    {
        public long NotificationID { get; set; }
        public string EmployeeNumber { get; set; }
        public string EmployeeName { get; set; }
        public string ProcessName { get; set; }
        public DateTime CreationDate { get; set; }
        public string CreationDateHijri { get; set; }
        public string ItemKey { get; set; }
        public string PendingWith { get; set; }
        /// <summary>
        /// Days is stored, not computed from CreationDate.
        /// </summary>
        public long Days { get; set; }
        public MelvovanModules Module { get; set; }
    }
}
