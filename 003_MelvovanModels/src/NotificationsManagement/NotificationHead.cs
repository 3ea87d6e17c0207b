/*
 * Serializable header of one notification: its ID, recipient, begin, due and end dates, subject,
 * priority, status, comments, forwarding, sender and receiver details, message type, notification
 * kind, module, target employee, requester, transaction ID and an error message. NotificationType
 * takes a WorkItemNotificationType, Module is typed MelvovanModules, and TargetEmployee embeds a
 * full Employee object, so serializing a head also serializes that employee.
 */
using Melvovan.Models.Common;
using Melvovan.Models.HumanResources;
using Melvovan.Shared;
using System;

namespace Melvovan.Models.NotificationsManagement
{
    [Serializable]
    public class NotificationHead
    {
        public long NotificationID { get; set; }
        public string TargetEmployeeNumber { get; set; }
        public string ReceipientRole { get; set; }
        /// <summary>
        /// BeginDate and DueDate have Hijri strings below, but EndDate does not.
        /// </summary>
        public DateTime BeginDate { get; set; }
        public DateTime DueDate { get; set; }
        public string BeginDateHijri { get; set; }
        public string DueDateHijri { get; set; }
        public string Subject { get; set; }
        /// <summary>
        /// Priority is a plain long; this class sets no range for it.
        /// </summary>
        public long Priority { get; set; }
        public string Status { get; set; }
        public DateTime EndDate { get; set; }
        public string UserComment { get; set; }
        public string LastApproverComment { get; set; }
        public string ForwardFromDisplayName { get; set; }
        public string ForwardToDisplayName { get; set; }
        public string MoreInfoRole { get; set; }
        public string FromUser { get; set; }
        public string FromRole { get; set; }
        public string FromUserEmployeeNumber { get; set; }
        public string ToUser { get; set; }
        public string ToUserEmployeeNumber { get; set; }
        public string AccessKey { get; set; }
        public string Language { get; set; }
        public string Responder { get; set; }
        public string DisplayName { get; set; }
        public string MessageType { get; set; }
        public WorkItemNotificationType NotificationType { get; set; }
        public MelvovanModules Module { get; set; }
        /// <summary>
        /// TargetEmployee and TargetPersonID are separate members; nothing here keeps them
        /// consistent.
        /// </summary>
        public Employee TargetEmployee { get; set; }
        public long TargetPersonID { get; set; }
        public long RequesterPersonID { get; set; }
        public string RequesterUserName { get; set; }
        public long TransactionID { get; set; }
        public string ErrorMessage { get; set; }
    }
}
