/*
 * Raises OnConnected with null sender and args for each connectivity broadcast that doesn't flag
 * lost connectivity while the active network is connected. It doesn't check which network is
 * active, so the subscriber decides what the connection means.
 */
using Android.Content;
using Android.Net;
using System;

namespace SolriTra
{
	[BroadcastReceiver(Enabled=true, Label="Connectivity Plugin Broadcast Receiver")]
	public class WiFiBroadcastReceiver : BroadcastReceiver
	{
		public event EventHandler OnConnected;
		public WiFiBroadcastReceiver ()
			: base()
		{
			OnConnected = null;
		}	

		public override void OnReceive(Context context, Intent intent)
		{
			if (intent.Action != Android.Net.ConnectivityManager.ConnectivityAction) return;

			var connectivityManager = (ConnectivityManager)context.GetSystemService(Context.ConnectivityService);
			var isNetworkConnectivityLost = intent.GetBooleanExtra(ConnectivityManager.ExtraNoConnectivity, false);

			if (!isNetworkConnectivityLost && connectivityManager.ActiveNetworkInfo != null && connectivityManager.ActiveNetworkInfo.IsConnected)
			{
				if(null != OnConnected)
					OnConnected(null, null);

			}
		}
	}
}
