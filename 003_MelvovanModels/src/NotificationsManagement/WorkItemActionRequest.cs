using System;

namespace Melvovan.Models.NotificationsManagement
{
    /// <summary>
    /// Sent by a client to act on a notification, keyed by NotificationID.
    /// </summary>
    [Serializable]
    public class WorkItemActionRequest
    {
        public long NotificationID { get; set; }
        /// <summary>
        /// Action as a free string, so its accepted values are not checked by this type.
        /// </summary>
        public string Action { get; set; }
        public string Comments { get; set; }
        public long NewResponderUserID { get; set; } // in case of delegating the current notification to someone else, this is his userid
    }
}
