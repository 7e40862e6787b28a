using Android.Content;

namespace SolriTra
{
	/// <summary>
	/// Connects the app to a Wi-Fi camera: first the camera's Wi-Fi network (CameraWifiManager),
	/// then the camera on it, found by discovery; OnConnected tells when a camera is ready as
	/// CameraDevice.
	/// </summary>
	public class CameraDeviceManager
	{
		public event EventHandler_CameraConnected OnConnected;

		private Context m_context;
		private SonyCameraHelper m_SonyHelper;

		public CameraWifiManager WifiManager { get; private set; }
		public bool WifiConnected { get; private set; }
		public CameraDevice CameraDevice { get; private set; }

		/// <summary>
		/// Joins the camera's network; WifiManager.Connecting stays true while the attempt runs
		/// and WifiConnected tells the outcome.
		/// </summary>
		public void ConnectWIFI (Context context)
		{
			m_context = context;
			WifiConnected = false;
			if (WifiManager == null) {
				WifiManager = new CameraWifiManager (context);
				WifiManager.OnWIFIConnected += ssid => WifiConnected = true;
			}
			WifiManager.CheckWifiConnection ();
		}

		/// <summary>
		/// Looks for the camera on the joined network; the first camera found becomes
		/// CameraDevice.
		/// </summary>
		public void ConnectCamera ()
		{
			CameraDevice = null;
			m_SonyHelper = new SonyCameraHelper ();
			m_SonyHelper.OnDeviceFound += device => {
				CameraDevice = device;
				if (OnConnected != null)
					OnConnected ();
			};
			m_SonyHelper.Search (m_context);
		}

		public void Dispose ()
		{
			if (CameraDevice != null)
				CameraDevice.StopReceiveEvent ();
			if (WifiManager != null)
				WifiManager.Dispose ();
		}
	}
}
