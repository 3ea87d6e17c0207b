/*
 * One step in a notification's history: sequence number, notification ID, sender and receiver
 * user, role and employee number, action, comment, and action date with its Hijri string.
 */
using System;

namespace Melvovan.Models.NotificationsManagement
{
    [Serializable]
    public class NotificationHistory
    {
        /// <summary>
        /// Sequence is a plain long; this class neither assigns it nor orders by it.
        /// </summary>
        public long Sequence { get; set; }
        public long NotificationID { get; set; }
        public string FromUser { get; set; }
        public string FromRole { get; set; }
        public string FromUserEmployeeNumber { get; set; }
        public string ToUser { get; set; }
        public string ToRole { get; set; }
        public string ToUserEmployeeNumber { get; set; }
        public string Action { get; set; }
        public string Comment { get; set; }
        public DateTime ActionDate { get; set; }
        public string ActionDateHijri { get; set; }
    }
}
