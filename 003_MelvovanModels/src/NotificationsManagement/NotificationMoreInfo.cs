/*
 * Holds one more-info question as a single string.
 */
using System;

namespace Melvovan.Models.NotificationsManagement
{
    [Serializable]
    public class NotificationMoreInfo
    {
        public string MoreInfoQuestion { get; set; }
    }
}
