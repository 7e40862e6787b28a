/*
 * Finds and joins a camera's Wi-Fi network. CheckWifiConnection turns Wi-Fi on and, if the current
 * SSID already contains one of two marker substrings, reports it at once through OnWIFIConnected.
 * Otherwise it registers a connectivity receiver and scans for a matching network, which is joined
 * only if the phone already has a saved configuration for it. A join starts a 15-second timer, and
 * the receiver callback or the timer, whichever comes first, clears the shared Connecting flag.
 * Static helpers add a saved network, pick the highest-priority saved camera network, or scan for
 * a camera SSID without joining.
 */
using Android.Content;
using Android.Net;
using Android.Net.Wifi;
using System;
using System.Collections.Generic;
using System.Threading;
using Timer = System.Timers;

namespace SolriTra
{
	public delegate void EventHandler_WIFIConnected(string ssid);
	public class CameraWifiManager
	{
		/// <summary>
		/// Raised from CheckWifiConnection when the current network already matches, or from
		/// WiFiBroadcastReceiver_OnConnected after a join.
		/// </summary>
		public event EventHandler_WIFIConnected OnWIFIConnected = null;

		private Context m_context = null;		//Context
		private WifiManager m_WifiManager = null;	//WIFI connect/disconnect to/from devices
		/// <summary>
		/// Guards both directions: CheckWifiConnection registers the receiver once, and Dispose
		/// unregisters only a receiver that is registered, since Android throws when an
		/// unregistered receiver is removed.
		/// </summary>
		private bool  m_bWiFiBroadcastReceiverRegistered = false;
		private WiFiBroadcastReceiver m_WiFiBroadcastReceiver = null;
		/// <summary>
		/// Bounds one join attempt; when it fires, Connecting is cleared without raising
		/// OnWIFIConnected.
		/// </summary>
		private Timer.Timer m_tmTimeOut = null;

		/// <summary>
		/// True from the start of a scan until a join succeeds, times out, finds no camera network
		/// or finds no saved configuration; it is written from the caller's thread, the timer
		/// thread and the receiver callback.
		/// </summary>
		public bool Connecting = false;

		public CameraWifiManager(Context context)
		{
			m_context = context;

			m_WifiManager = (WifiManager)context.GetSystemService(Context.WifiService);

			m_bWiFiBroadcastReceiverRegistered = false;
			m_WiFiBroadcastReceiver = new WiFiBroadcastReceiver();
			// Created stopped; ConnectToWiFi starts it, and either Elapsed or the receiver
			// callback stops it, so each attempt ends on the first of the two.
			m_tmTimeOut = new Timer.Timer ();
			m_tmTimeOut.Interval = 15000;
			m_tmTimeOut.Enabled = false;
			m_tmTimeOut.Elapsed += m_tmTimeOut_Elapsed;
		}

		/// <summary>
		/// Only the receiver is released; the timer and event subscriptions stay as they are.
		/// Exceptions are swallowed, and if UnregisterReceiver throws, the flag keeps its value.
		/// </summary>
		public void Dispose(){
			try{
				if(null != m_WiFiBroadcastReceiver){
					if(m_bWiFiBroadcastReceiverRegistered){
						m_context.UnregisterReceiver(m_WiFiBroadcastReceiver);
					}
				}

				m_bWiFiBroadcastReceiverRegistered = false;


			}catch{ 
			}
		}

		public Context Context{
			get { return m_context; }
		}

		void m_tmTimeOut_Elapsed (object sender, Timer.ElapsedEventArgs e)
		{
			// The timer auto-resets by default, so it is stopped first to keep it from firing
			// again for the same attempt.
			m_tmTimeOut.Stop ();
			Connecting = false;
		}

		/// <summary>
		/// SetWifiEnabled only requests the change, so the following state check can still see
		/// Wi-Fi off; the method then returns without scanning and leaves Connecting unchanged.
		/// </summary>
		public void CheckWifiConnection(){
			if(WifiState.Enabled != m_WifiManager.WifiState )
				m_WifiManager.SetWifiEnabled(true);

			//find camera device w-fi
			if(WifiState.Enabled == m_WifiManager.WifiState ){
				if(null != m_WifiManager.ConnectionInfo){
					// Substring match: an SSID that contains either marker anywhere counts as a
					// camera, so the current network is treated as already joined and no scan
					// runs.
					if(m_WifiManager.ConnectionInfo.SSID.IndexOf("PIXPRO") >= 0 || m_WifiManager.ConnectionInfo.SSID.IndexOf("DIRECT") >= 0){
						Connecting = false;
						if(null != OnWIFIConnected)
							OnWIFIConnected(m_WifiManager.ConnectionInfo.SSID);

						return;
					}										
				}

				// Set before the receiver is registered and the scan starts; SelectWifi or
				// ConnectToWiFi clears it again when no join begins.
				Connecting = true;
				if(!m_bWiFiBroadcastReceiverRegistered){
					m_context.RegisterReceiver(m_WiFiBroadcastReceiver, new IntentFilter(Android.Net.ConnectivityManager.ConnectivityAction));
					m_bWiFiBroadcastReceiverRegistered = true;
				}

				// Blocks the calling thread for at least one second per scan, up to two scans.
				SelectWifi(m_context);
			}	
		}

		/// <summary>
		/// Waits 1 s after each StartScan before reading ScanResults, then joins the first result
		/// whose SSID contains a marker. A second scan runs only when the first returned results
		/// and none matched; a failed first StartScan or an empty result list skips it. Connecting
		/// is cleared here only when no camera was found; otherwise ConnectToWiFi decides.
		/// </summary>
		private void SelectWifi(Context context){
			WifiManager wifiManager = (WifiManager)context.GetSystemService(Context.WifiService);
			bool bfindcamera = false;
			if(wifiManager.StartScan()){
				System.Threading.Thread.Sleep (1000);
				if(wifiManager.ScanResults.Count > 0){
					bfindcamera = false;
					// The index is passed on instead of the result itself, so ConnectToWiFi reads
					// ScanResults again and takes the SSID at that same index.
					List<ScanResult> wifilist = new List<ScanResult>(wifiManager.ScanResults);
					for (int item = 0; item < wifilist.Count; item++) {
						if(wifilist[item].Ssid.IndexOf("PIXPRO") >= 0|| wifilist[item].Ssid.IndexOf("DIRECT") >= 0){
								bfindcamera = true;
								ConnectToWiFi(context, item);
								break;
						}
					}
					if (!bfindcamera) {
						if (wifiManager.StartScan ()) {
							System.Threading.Thread.Sleep (1000);
							if(wifiManager.ScanResults.Count > 0){
								bfindcamera = false;
								wifilist = new List<ScanResult>(wifiManager.ScanResults);
								for (int item = 0; item < wifilist.Count; item++) {
									if(wifilist[item].Ssid.IndexOf("PIXPRO") >= 0 || wifilist[item].Ssid.IndexOf("DIRECT") >= 0){
											bfindcamera = true;
											ConnectToWiFi(context, item);
											break;
									}
								}
							}
						}
					}
				}
			}
			if(!bfindcamera)
				Connecting = false;
		}

		/// <summary>
		/// Looks up the saved configuration for the scan SSID, drops the current connection,
		/// enables that network with the other networks disabled (second argument true), and
		/// reconnects. An index outside ScanResults does nothing and leaves Connecting as it was.
		/// </summary>
		private void ConnectToWiFi(Context context, int selectedItemIndex) {
			WifiManager wifiManager = (WifiManager)context.GetSystemService(Context.WifiService);
			if(selectedItemIndex >= 0 && selectedItemIndex < wifiManager.ScanResults.Count){
				// The handler is removed again in WiFiBroadcastReceiver_OnConnected; a connection
				// that times out leaves it attached, so it is removed first to attach it once.
				m_WiFiBroadcastReceiver.OnConnected -= WiFiBroadcastReceiver_OnConnected;
				m_WiFiBroadcastReceiver.OnConnected += WiFiBroadcastReceiver_OnConnected;
				string networkSSID = wifiManager.ScanResults[selectedItemIndex].Ssid;
				WifiConfiguration wifiConfig = GetWIFIConfiguration(context, networkSSID);
				// Only networks already saved on the phone can be joined; an unsaved camera
				// network ends the attempt.
				if(null == wifiConfig)
					Connecting = false;
				if(null != wifiConfig){
					// Started before the disconnect, so the whole disconnect-enable-reconnect
					// sequence is bounded. Any connected-network broadcast, not only one for this
					// network, stops the timer through the receiver.
					m_tmTimeOut.Start ();
					wifiManager.Disconnect();
					wifiManager.EnableNetwork(wifiConfig.NetworkId, true);
   	 				wifiManager.Reconnect();
				}
            }						
		}

		/// <summary>
		/// Detaches itself, so each ConnectToWiFi gets one report. The SSID passed on is whatever
		/// ConnectionInfo shows at this moment, not necessarily the network that was enabled.
		/// </summary>
		void WiFiBroadcastReceiver_OnConnected (object sender, EventArgs e)
		{
			m_tmTimeOut.Stop ();
			m_WiFiBroadcastReceiver.OnConnected -= WiFiBroadcastReceiver_OnConnected;

			if(null != OnWIFIConnected)
				OnWIFIConnected(m_WifiManager.ConnectionInfo.SSID);
			Connecting = false;
		}

		/// <summary>
		/// Saved configurations hold SSIDs wrapped in double quotes, so a scan SSID of Cam1 is
		/// compared with "Cam1" by exact match. Returns null when no saved entry matches.
		/// </summary>
		private static WifiConfiguration GetWIFIConfiguration(Context context, string sSSID)
		{
			WifiConfiguration wc = null;

			WifiManager wifiManager = (WifiManager)context.GetSystemService(Context.WifiService);
			List<WifiConfiguration> listWC = new List<WifiConfiguration>(wifiManager.ConfiguredNetworks);
			for(int i = 0; i < listWC.Count; i++){
				if(listWC[i].Ssid == "\"" +  sSSID + "\""){
					wc = listWC[i];
					break;
				}
			}
			return wc;

		}

		/// <summary>
		/// Sorts the saved networks with WIFISortClass, highest Priority first, and returns the
		/// first whose SSID contains a marker, so of two matching entries with priorities 10 and 90
		/// the 90 one is returned. Any exception gives null.
		/// </summary>
		public static WifiConfiguration GetWIFIConfiguration(Context context){
			WifiConfiguration wc = null;
			try{
				WifiManager wifiManager = (WifiManager)context.GetSystemService(Context.WifiService);
				if(WifiState.Enabled != wifiManager.WifiState )
					wifiManager.SetWifiEnabled(true);

				List<WifiConfiguration> listWC = new List<WifiConfiguration>(wifiManager.ConfiguredNetworks);
				IComparer<WifiConfiguration> wsort = new WIFISortClass();
				listWC.Sort(wsort);
				for(int i = 0; i < listWC.Count; i++){
					if(listWC[i].Ssid.ToString().IndexOf("DIRECT") >= 0 || listWC[i].Ssid.ToString().IndexOf("PIXPRO") >= 0){
						wc = listWC[i];
						break;
					}
				}
				return wc;

			}catch{
				return null;
			}
		}

		/// <summary>
		/// The SSID and key are wrapped in double quotes, as the platform expects for text values,
		/// before the cipher, protocol and key-management bits are set. Returns true only when
		/// AddNetwork accepts the entry; exceptions give false.
		/// </summary>
		public static bool AddWIFIConfiguration(Context context, string sSSID, string sPswKey){
			bool bResult = false;
			try{
				WifiManager wifiManager = (WifiManager)context.GetSystemService(Context.WifiService);


				WifiConfiguration wifiConfig = new WifiConfiguration();
				wifiConfig.Ssid = "\"" +  sSSID + "\"";
				wifiConfig.PreSharedKey = "\"" + sPswKey + "\"";

				wifiConfig.AllowedGroupCiphers.Set(0);
				wifiConfig.AllowedGroupCiphers.Set(1);
				wifiConfig.AllowedGroupCiphers.Set(2);
				wifiConfig.AllowedGroupCiphers.Set(3);

				wifiConfig.AllowedPairwiseCiphers.Set(1);
				wifiConfig.AllowedPairwiseCiphers.Set(2);

				wifiConfig.AllowedProtocols.Set(0);
				wifiConfig.AllowedProtocols.Set(1);

				wifiConfig.AllowedKeyManagement.Set(1);

				wifiConfig.Priority = 90;

				int wfnet = wifiManager.AddNetwork(wifiConfig);

				// AddNetwork returns -1 on failure; SaveConfiguration persists the new entry.
				if(wfnet > -1){
					wifiManager.SaveConfiguration ();
					bResult = true;
				}
			}catch{
			}
			return bResult;
		}

		/// <summary>
		/// Scans once, waits 2 s and returns the first SSID that contains a marker, without joining
		/// it. Returns an empty string when StartScan fails or nothing matches.
		/// </summary>
		public static string GetWIFISSID(Context context){
			string sSSID = "";
			WifiManager wifiManager = (WifiManager)context.GetSystemService(Context.WifiService);
			if(wifiManager.StartScan()){
				System.Threading.Thread.Sleep (2000);
				List<ScanResult> wifilist = new List<ScanResult>(wifiManager.ScanResults);
				for (int item = 0; item < wifilist.Count; item++) {
					if(wifilist[item].Ssid.ToString().IndexOf("DIRECT") >= 0 || wifilist[item].Ssid.ToString().IndexOf("PIXPRO") >= 0){
						sSSID = wifilist[item].Ssid.ToString();
						break;
					}
				}
			}
			return sSSID;

		}
	}

	/// <summary>
	/// Orders by descending Priority: a lower Priority on x returns 1, so x sorts after y.
	/// List.Sort isn't stable, so entries with equal priority keep no particular order.
	/// </summary>
	public class WIFISortClass : IComparer<WifiConfiguration>
	{
		#region IComparer<WifiConfiguration> Members

		int IComparer<WifiConfiguration>.Compare(WifiConfiguration x, WifiConfiguration y)
		{
			WifiConfiguration wifix = (WifiConfiguration)x; 
			WifiConfiguration wifiy = (WifiConfiguration)y;       

			if (wifix.Priority < wifiy.Priority)
				return 1;
			else if(wifix.Priority > wifiy.Priority)
				return -1;
			else
				return 0;
		}

		#endregion
	}

}
