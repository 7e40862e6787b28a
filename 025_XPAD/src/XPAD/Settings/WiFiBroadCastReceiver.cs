/*
 * Broadcast receiver that turns connectivity-change broadcasts into an OnConnected event for the
 * screen that registers it. It raises the event when the broadcast does not report lost
 * connectivity and the active network is connected, whichever network that is.
 */
using System;
using Android.App;
using Android.Content;
using Android.Net;

namespace XPAD.Settings
{
    [BroadcastReceiver(Label = "Connectivity Plugin Broadcast Receiver", Enabled = true)]
    public class WiFiBroadcastReceiver : BroadcastReceiver
    {
        public event EventHandler OnConnected;

        public WiFiBroadcastReceiver()
        {
            OnConnected = null;
        }

        public override void OnReceive(Context context, Intent intent)
        {

            // Broadcasts with any other action are ignored.
            if (intent.Action != ConnectivityManager.ConnectivityAction)
            {
                return;
            }

            ConnectivityManager connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
            bool noConnectivity = intent.GetBooleanExtra(ConnectivityManager.ExtraNoConnectivity, false);
            if (!noConnectivity && connectivityManager.ActiveNetworkInfo != null)
            {
                if (connectivityManager.ActiveNetworkInfo.IsConnected)
                {
                    // Listeners receive a null sender and null arguments.
                    if (OnConnected != null)
                        OnConnected(null, null);
                }
            }
        }
    }
}
