/*
 * Compact work item entry: notification ID, sender user, role and employee number, subject, begin
 * and due dates with Hijri strings, message type, notification kind, module and a list of action
 * buttons.
 */
using Melvovan.Models.Common;
using Melvovan.Shared;
using System;
using System.Collections.Generic;

namespace Melvovan.Models.NotificationsManagement
{
    [Serializable]
    public class WorkItem
    {
        public long NotificationID { get; set; }
        public string FromUser { get; set; }
        public string FromRole { get; set; }
        public string FromEmployeeNumber { get; set; }
        public string Subject { get; set; }
        public DateTime BeginDate { get; set; }
        public string BeginDateHijri { get; set; }
        public DateTime DueDate { get; set; }
        public string DueDateHijri { get; set; }
        public string MessageType { get; set; }
        public WorkItemNotificationType NotificationType { get; set; }
        public MelvovanModules Module { get; set; }
        /// <summary>
        /// Has no initializer, so it is null until assigned rather than empty.
        /// </summary>
        public List<NotificationButton> ActionButtons { get; set; }
    }
}
