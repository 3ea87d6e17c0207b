// Stand-in for Firebase.Iid and Firebase.Messaging (Android host): the instance id whose token the
// device makes, and the messaging service with the messages the host hands to it.
using System;
using System.Collections.Generic;

namespace Firebase.Iid
{
    public sealed class FirebaseInstanceId : Java.Lang.Object
    {
        private static readonly FirebaseInstanceId instance = new FirebaseInstanceId();

        private FirebaseInstanceId()
        {
        }

        public static FirebaseInstanceId Instance
        {
            get { return instance; }
        }

        /// <summary>
        /// The registration token, made on the device the first time it is read; the host may set
        /// its own.
        /// </summary>
        public string Token
        {
            get
            {
                lock (this)
                {
                    if (token == null)
                    {
                        token = Guid.NewGuid().ToString("N") + Guid.NewGuid().ToString("N");
                    }
                    return token;
                }
            }
            set
            {
                lock (this)
                {
                    token = value;
                }
            }
        }

        private string token;
    }
}

namespace Firebase.Messaging
{
    /// <summary>
    /// A push message; the app reads its data pairs.
    /// </summary>
    public sealed class RemoteMessage : Java.Lang.Object
    {
        private RemoteMessage(IDictionary<string, string> data)
        {
            Data = data;
        }

        public IDictionary<string, string> Data { get; private set; }

        public sealed class Builder : Java.Lang.Object
        {
            private readonly Dictionary<string, string> data = new Dictionary<string, string>();

            public Builder(string to)
            {
            }

            public Builder AddData(string key, string value)
            {
                data[key] = value;
                return this;
            }

            public RemoteMessage Build()
            {
                return new RemoteMessage(new Dictionary<string, string>(data));
            }
        }
    }

    /// <summary>
    /// The app's receiver of push messages and new tokens. The device creates it (ContextImpl
    /// CreateService) and calls OnMessageReceived or OnNewToken.
    /// </summary>
    public class FirebaseMessagingService : Android.App.Service
    {
        public virtual void OnMessageReceived(RemoteMessage message)
        {
        }

        public virtual void OnNewToken(string token)
        {
        }
    }
}
