/*
 * A serializable WorkItem that adds client-side state: a selection flag, extended notification
 * buttons and the chosen one, comments, a new responder's id, number and name, and an error
 * message.
 */
using Melvovan.Models.NotificationsManagement;
using System;
using System.Collections.Generic;

namespace Melvovan.AndroidClient.Data
{
    [Serializable]
    public class WorkItemExtended : WorkItem
    {
        public bool IsWorkItemSelected { get; set; }
        public List<NotificationButtonExtended> NotificationButtons { get; set; }
        public NotificationButtonExtended SelectedNotificationButton { get; set; }

        public string Comments { get; set; }
        
        public long NewResponder { get; set; }
        public string NewResponderNumber { get; set; }
        public string NewResponderName { get; set; }

        public string Error { get; set; }

        public WorkItemExtended() : base()
        {
           
        }
    }
}
