/*
 * Declares device status and manufacturer enums with integer values, plus delegate signatures for
 * battery, download, capture, live-view and connection callbacks.
 */
using Android.Content;
using Android.Graphics;
using Android.Net.Wifi;
using Android.OS;
using Newtonsoft.Json;

namespace SolriTra
{
	public enum CameraDeviceStatus{
		Ready = 0,
		NotReady=1,
		ServerError=2
	}

	public enum CameraDeviceManufacter{
		None = 0,
		Sony,
		Kodak
	}

	public delegate void EventHandler_BatteryLevel(string status, int level);
	public delegate void EventHandler_DownloadPicture(bool bComplete);
	public delegate void EventHandler_TakePicture(bool bComplete);
	public delegate void EventHandler_LiveViewStatusChanged(bool bReady);
	public delegate void EventHandler_CameraConnected();
}
