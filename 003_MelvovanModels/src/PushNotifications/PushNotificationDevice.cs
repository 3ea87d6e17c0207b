/*
 * Links a device ID to the registration token used to push notifications to it.
 */
using System;

namespace Melvovan.Models.PushNotifications
{
    [Serializable]
    public class PushNotificationDevice
    {
        public string DeviceID { get; set; }
        public string RegistrationToken { get; set; }
    }
}
