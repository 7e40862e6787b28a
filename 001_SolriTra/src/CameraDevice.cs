using System;
using System.Collections;
using Android.Content;

namespace SolriTra
{
	/// <summary>
	/// Base of the Wi-Fi cameras: their status, the still sizes they offer and the current one,
	/// and the events of a photo taken or downloaded and of the live view. Each camera kind
	/// implements the calls over its own protocol.
	/// </summary>
	public abstract class CameraDevice
	{
		protected internal CameraDeviceStatus m_Status = CameraDeviceStatus.NotReady;
		protected internal bool m_IsMonitoringEvent;
		protected ArrayList m_CameraResolution = new ArrayList ();
		protected int m_CurrentStillSize;

		public event EventHandler_TakePicture TakePicture;
		public event EventHandler_DownloadPicture DownloadPicture;
		public event EventHandler_LiveViewStatusChanged LiveViewStatusChanged;

		public string SSID { get; set; } = "";
		public CameraDeviceManufacter CameraDeviceManufacter { get; set; }
		public CameraDeviceStatus Status { get { return m_Status; } }
		public string APIVersion { get; private set; } = "";

		/// <summary>
		/// The still sizes as "aspect - size" texts.
		/// </summary>
		public ArrayList CameraResolution { get { return m_CameraResolution; } }

		/// <summary>
		/// Reads the protocol version and the still sizes; without any from the camera the
		/// camera kind's defaults are used.
		/// </summary>
		public virtual void Initialize ()
		{
			APIVersion = GetAPIVersion ();
			m_CameraResolution.Clear ();
			m_CurrentStillSize = 0;
		}

		/// <summary>
		/// Asks the camera for its current still size and gives it as text ("" when unknown).
		/// </summary>
		public string GetCurrentCameraResolution ()
		{
			if (m_CameraResolution.Count == 0)
				GetDefaultResolution ();
			int index = GetStillSize ();
			if (index >= 0 && index < m_CameraResolution.Count) {
				m_CurrentStillSize = index;
				return m_CameraResolution [index].ToString ();
			}
			return "";
		}

		protected abstract string GetAPIVersion ();
		protected abstract void GetDefaultResolution ();
		protected abstract void GetAvailableResolution ();
		public abstract void TakePhoto (Context context, string fileName, bool downloadAfterCapture);
		public abstract void DownloadPhoto (Context context, string fileName);
		public abstract void StartRecMode ();
		public abstract int GetStillSize ();
		public abstract bool SetStillSize (int index);
		public abstract void StartReceiveEvent ();
		public abstract void StartLiveImaging (object liveview);
		public abstract void StopLiveImaging (object liveview);
		public abstract void PauseLiveImaging (object liveview, bool value);

		/// <summary>
		/// Ends the event loop; the camera's status is then no longer followed.
		/// </summary>
		public virtual void StopReceiveEvent ()
		{
			m_IsMonitoringEvent = false;
		}

		protected void OnTakePicture (bool bComplete)
		{
			if (TakePicture != null)
				TakePicture (bComplete);
		}

		protected void OnDownloadPicture (bool bComplete)
		{
			if (DownloadPicture != null)
				DownloadPicture (bComplete);
		}

		protected void OnLiveViewStatusChanged (bool bReady)
		{
			if (LiveViewStatusChanged != null)
				LiveViewStatusChanged (bReady);
		}
	}
}
