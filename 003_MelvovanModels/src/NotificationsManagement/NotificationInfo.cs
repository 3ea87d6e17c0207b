using Melvovan.Models.SelfService;
using System;
using System.Collections.Generic;

namespace Melvovan.Models.NotificationsManagement
{
    /// <summary>
    /// Everything a client needs to render one notification: head, trail, request contents, buttons
    /// and attachments.
    /// </summary>
    [Serializable]
    public class NotificationInfo
    {
        public NotificationHead Head { get; set; } // information about the notification
        public List<NotificationHistory> History { get; set; } // history of the notification
        public List<RequestField> Fields { get; set; } // elements of an self service request
        public List<RequestRow> DetailsTable { get; set; } // columns of details table in an self service request
        public List<NotificationButton> ActionButtons { get; set; } // action buttons of the notification
        public List<NotificationMoreInfo> MoreInfo { get; set; } // more information requested on the notification
        public List<Attachment> Attachments { get; set; } // list of attachments in a self service request
        /// <summary>
        /// Free text of the notification body.
        /// </summary>
        public string Text { get; set; }
        public string PageCode { get; set; } // self service page code of the notification
        public string PageName { get; set; } // self service page name (english/arabic) of the notification
        public string DetailsPageCode { get; set; } // if the request has a details part, this is the details page code
    }
}
