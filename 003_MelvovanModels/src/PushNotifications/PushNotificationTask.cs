/*
 * One pending push notification: its row and notification IDs, message type, three string
 * parameters, and the target device, platform, language, registration ID and user name.
 */
using Melvovan.Models.Common;
using Melvovan.Shared;
using System;

namespace Melvovan.Models.PushNotifications
{
    [Serializable]
    public class PushNotificationTask
    {
        public Int32 RowSerial { get; set; }
        public Int64 PushNotificationID { get; set; }
        public BroadcastMessageTypes MessageType { get; set; }
        /// <summary>
        /// The three parameters are free strings with no structure enforced here.
        /// </summary>
        public string Param1 { get; set; }
        public string Param2 { get; set; }
        public string Param3 { get; set; }
        public string DeviceID { get; set; }
        public PlatformType Platform { get; set; }
        public Language Language { get; set; }
        public string PushNotificationRegistrationID { get; set; }
        public string UserName { get; set; }
    }
}
