/*
 * A serializable NotificationButton that adds a CurrentColor string and no behaviour.
 */
using Melvovan.Models.NotificationsManagement;
using System;

namespace Melvovan.AndroidClient.Data
{
    [Serializable]
    public class NotificationButtonExtended : NotificationButton
    {
        public string CurrentColor { get; set; }

        public NotificationButtonExtended() : base()
        {
            
        }
    }
}
