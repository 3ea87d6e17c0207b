/*
 * Serializable data holder for one notification button: its sequence, action, English and Arabic
 * labels, icon settings and flags. It holds no logic of its own.
 */
using System;

namespace Melvovan.Models.NotificationsManagement
{
    [Serializable()]
    public class NotificationButton
    {
        public int Sequence { get; set; }
        public string Action { get; set; }
        public string LabelEN { get; set; }
        public string LabelAR { get; set; }
        public string Availability { get; set; }
        public string IconCode { get; set; }
        public string IconColor { get; set; }
        public bool MassAvailability { get; set; }
        public bool NewResponder { get; set; }
        public bool SubmitAgain { get; set; }
    }
}
