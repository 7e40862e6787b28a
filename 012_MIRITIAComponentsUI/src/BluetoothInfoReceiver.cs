/*
 * Listens for Bluetooth discovery results. When a found device's name equals the activity's
 * BluetoothDeviceName, it passes that device's signal strength to the activity and stops the scan.
 */
using System;

using Android.Content;
using Android.Bluetooth;

using Android.OS;
using Java.IO;
using Java.Util;
using MIRITIA.Core;

namespace MIRITIA.Components.UI {
	class BluetoothInfoReceiver : BroadcastReceiver {

		BaseActivity m_activity;
		public BluetoothInfoReceiver(BaseActivity activity) {
			m_activity = activity;
		}
		public override void OnReceive(Context context, Intent intent)
		{
			string action = intent.Action;

			if (action == BluetoothDevice.ActionFound) {
								
				string sDeviceName = intent.GetStringExtra (BluetoothDevice.ExtraName);
				if (sDeviceName == m_activity.BluetoothDeviceName) {
					// If the intent carries no RSSI extra, the activity receives short.MinValue
					// instead of 0.
					short rssi = intent.GetShortExtra (BluetoothDevice.ExtraRssi, short.MinValue);
					m_activity.OnBluetoothRSSI (rssi);
					// Cancelling discovery after the first match means no further results are
					// reported until discovery is started again.
					if (BluetoothAdapter.DefaultAdapter.IsDiscovering)
						BluetoothAdapter.DefaultAdapter.CancelDiscovery ();
				}
			}
		}
	}
}
