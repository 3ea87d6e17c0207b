/*
 * Forwards every broadcast it receives to the MessageReceived event, with the receiving context as
 * sender and the intent as data.
 */
using Android.App;
using Android.Content;
using System;

namespace Melvovan.AndroidClient.Helpers
{
    [BroadcastReceiver(Enabled = true)]
    public class GenericBroadcastReciever : BroadcastReceiver
    {
        public event EventHandler<Intent> MessageReceived;

        public override void OnReceive(Context context, Intent intent)
        {
            MessageReceived?.Invoke(context, intent);
        }
    }
}
