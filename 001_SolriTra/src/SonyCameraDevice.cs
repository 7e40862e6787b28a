/*
 * Controls a networked camera over HTTP using JSON requests, each with a method name, params, an
 * id from an ever-increasing counter and version "1.0". Every request goes to the action-list URL
 * registered for the "camera" service plus "/camera", so services must be added with AddApiService
 * before Initialize, or the URL is just "/camera". Initialize then loads the supported method
 * names, the 4:3 still sizes and the current size. A capture stops live view and then either
 * reports at once or hands the picture URL to a WaitingDialogTask that saves it to disk and
 * restarts live view. A background CameraEventThread repeatedly calls getEvent and writes the
 * status and current still size fields inherited from CameraDevice.
 */
using System;
using Android.Content;
using Android.OS;
using Java.Lang;
using Org.Json;
using Android.Graphics;
using Android.Util;

using MJpegViewer;

using MIRITIA.Dialogs;
using SolriTra.Components;

using Newtonsoft.Json;
using System.Collections.Generic;

namespace SolriTra
{
	/// <summary>
	/// Sony-specific CameraDevice: the base class owns m_CameraResolution, m_CurrentStillSize,
	/// m_Status and m_IsMonitoringEvent, which the methods below read and write.
	/// </summary>
	public class SonyCameraDevice : CameraDevice
	{
		public const string DEFAULT_SSID_NAME = "DIRECT";

		/// <summary>
		/// Request counter, raised by RequestID before each request, so the first request carries
		/// id 1; callers and the event thread share it.
		/// </summary>
		private int m_RequestId;
		private CameraEventThread m_EventThread;
		/// <summary>
		/// Registered services in insertion order; duplicates are allowed, and GetApiService
		/// returns the first match while FindActionListUrl uses the last.
		/// </summary>
		private List<ApiService> mApiServices;
		/// <summary>
		/// Method names reported by the camera; StartReceiveEvent only starts polling if "getEvent"
		/// is among them.
		/// </summary>
		protected List<string> m_MethodTypes;
		/// <summary>
		/// URL of the most recent capture, or empty when the last capture gave none; DownloadPhoto
		/// depends on it.
		/// </summary>
		private string m_sLastTakePhotoURL;

		public string DDUrl;
		public string FriendlyName;
		public string ModelName;
		public string Manufacter;
		public string UDN;
		public string IconUrl;

		public SonyCameraDevice()
		{
			m_RequestId = 0;
			m_EventThread = null;
			mApiServices = new List<ApiService> ();
			m_MethodTypes = new List<string> ();
			m_sLastTakePhotoURL = "";
		}

		/// <summary>
		/// The order matters: the supported sizes are appended to m_CameraResolution before the
		/// current resolution is requested, and the method list is ready before StartReceiveEvent
		/// can check it.
		/// </summary>
		public override void Initialize ()
		{
			base.Initialize ();

			GetCameraMethodTypes ();

			GetAvailableResolution ();
			GetCurrentCameraResolution ();
		}

		public List<ApiService> GetApiServices() {
			return mApiServices;
		}

		/// <summary>
		/// Linear search; while the list is empty, for example after a failed GetCameraMethodTypes,
		/// every method counts as unavailable.
		/// </summary>
		private bool IsAvailableMethod(string method) {
			return m_MethodTypes.IndexOf (method) >= 0;
		}

		/// <summary>
		/// Returns the first string of the first inner array of "result", e.g.
		/// {"result":[["1.0","1.1"]]} gives "1.0". An empty result or a reply that is not the
		/// expected JSON gives "1.0", and any other failure, such as the HTTP post throwing, gives
		/// "".
		/// </summary>
		protected override string GetAPIVersion()
		{
			try {
				string service = "camera";
				string reqMessage = @"{""method"": ""getVersions"","
					+ @"""params"": [],"
					+ @" ""id"":" + RequestID() + ","
					+ @"""version"": ""1.0""}";
				string url = FindActionListUrl(service) + "/" + service;
				string strRes = HttpClientHelper.httpPost (url, reqMessage);

				try {
					JSONObject obj = new JSONObject(strRes);
					JSONArray result = obj.GetJSONArray("result");
					if(result.Length() > 0){	
						return result.GetJSONArray(0).GetString(0);
					}
					return "1.0";
				}
				catch (JSONException ex) {
					return "1.0";
				}

			} catch (System.Exception ex) {
				return "";
			}
		}

		public void GetCameraMethodTypes() {
			// Cleared first, so a failed request leaves the list empty rather than stale.
			m_MethodTypes.Clear ();

			try {
				string service = "camera";
				string reqMessage = @"{""method"": ""getMethodTypes"","
					+ @"""params"": [""1.0""],"
					+ @" ""id"":" + RequestID() + ","
					+ @"""version"": ""1.0""}";
				string url = FindActionListUrl(service) + "/" + service;
				string strRes = HttpClientHelper.httpPost (url, reqMessage);

				try {
					JSONObject obj = new JSONObject(strRes);
					// Reads the "results" key; each entry is an array whose first element is a
					// method name, e.g. [["getEvent","bool","json","1.0"]] adds "getEvent".
					JSONArray results = obj.GetJSONArray("results");
					for(int i = 0, n = results.Length();i < n;++i){
						m_MethodTypes.Add (results.GetJSONArray(i).GetString(0));
					}
				}
				catch (JSONException ex) {
				}
			}
			catch (System.Exception) {
			}
		}

		/*
		 * TakePhoto
		 */
		public override void TakePhoto (Context context, string fileName, bool downloadAfterCapture) 
		{
			// Cleared before the request so that a failed capture leaves DownloadPhoto nothing to
			// fetch.
			m_sLastTakePhotoURL = "";

			string service="camera";
			string reqMessage = @"{""method"": ""actTakePicture"","
				+ @"""params"": [],"
				+ @" ""id"":" + RequestID() + ","
				+ @"""version"": ""1.0""}";
			string url = FindActionListUrl(service) + "/" + service;

			try {
				string strRes = HttpClientHelper.httpPost(url, reqMessage);
				GenericResponse genericResponse = JsonConvert.DeserializeObject<GenericResponse>(strRes);
				if (genericResponse != null) {
					// retrieve image URL
					string newInPictureURL = "";
					// The picture URL is result[0][0]; if it is missing the URL stays empty and
					// the download step returns false. A null result list throws and lands in the
					// catch below.
					if (genericResponse.result.Count > 0 && genericResponse.result[0].Count > 0) {
						newInPictureURL = genericResponse.result[0][0];
					}
					m_sLastTakePhotoURL = newInPictureURL;
					if (downloadAfterCapture) {
						// Parameter order is URL then file name, matching the indices read in
						// SavePhotoToDiskProc.
						Java.Lang.String[] taskParams = {new Java.Lang.String (newInPictureURL), new Java.Lang.String (fileName)};
						// download image and save to disk
						StopLiveView ();
						// This branch reports through OnDownloadPicture, by way of
						// SavePhotoToDiskCompleteProc, rather than through OnTakePicture.
						WaitingDialogTask savePhototask = new WaitingDialogTask (context, "PicPoint", "Save photo in progress...", SavePhotoToDiskProc, SavePhotoToDiskCompleteProc);
						savePhototask.Execute (taskParams);
					}
					else {
						StopLiveView ();
						OnTakePicture (true);
					}
				}
				else {
					// A null deserialization, such as from an empty reply, counts as a failed
					// capture and, when requested, a failed download as well.
					OnTakePicture (false);
					if (downloadAfterCapture) {
						OnDownloadPicture (false);
					}
				}
			}catch{
				// Any failure, whether in the HTTP post or in deserializing, is reported the same
				// way as a null response.
				OnTakePicture (false);
				if (downloadAfterCapture) {
					OnDownloadPicture (false);
				}
			}
		}

		public override void DownloadPhoto (Context context, string fileName)
		{
			// Works only after a capture that returned a URL; unlike TakePhoto, it does not stop
			// live view first.
			if (m_sLastTakePhotoURL.Length > 0) {
				Java.Lang.String[] taskParams = { new Java.Lang.String (m_sLastTakePhotoURL), new Java.Lang.String (fileName) };
				// download image and save to disk
				WaitingDialogTask savePhototask = new WaitingDialogTask (context, "PicPoint", "Save photo in progress...", SavePhotoToDiskProc, SavePhotoToDiskCompleteProc);
				savePhototask.Execute (taskParams);
			} else {
				OnDownloadPicture (false);
			}
		}

		/*
		 * Helper method to run in a thread. Downloads the picture from a URL, saves it
		 * to the given file and returns whether it succeeded.
		 */
		private bool SavePhotoToDiskProc(WaitingDialogTaskUpdateMessage procUpdateProgress, params Java.Lang.String[] @params) {
			// Both values come from the task parameters built in TakePhoto or DownloadPhoto: index
			// 0 is the URL and index 1 the target path.
			string picURL = @params [0].ToString ();
			string fileName = @params [1].ToString ();

			try {
				if (picURL.Length > 0) {									
					Java.Net.URL url = new Java.Net.URL (picURL);
					Java.IO.BufferedInputStream bis = new Java.IO.BufferedInputStream (url.OpenStream ());

					// The false argument truncates any existing file at that path.
					Java.IO.FileOutputStream fos = new Java.IO.FileOutputStream (fileName, false);

					int size = bis.Available();
					var buffArray = new byte[1024 * 4];
					long total = 0;
					int count;
					// Copies in 4 KB chunks until Read returns -1 at end of stream, so a
					// 10,000-byte picture takes three reads of 4096, 4096 and 1808 bytes.
					while ((count=bis.Read(buffArray)) != -1)
					{
						total += count;

						fos.Write(buffArray, 0, count);
					}

					fos.Close();

					bis.Close();

					// restart live view
					StartLiveView();

					return true;
				} else {
					return false;
				}
			} catch {
				return false;
			}
		}

		private void SavePhotoToDiskCompleteProc(bool bResult) {
			OnDownloadPicture (bResult);
		}

		public bool HasApiService(string serviceName) {
			// A null name matches nothing instead of throwing in Equals.
			if (serviceName == null) return false;
			foreach (ApiService service in mApiServices) {
				if (serviceName.Equals (service.GetName ())) {
					return true;
				}
			}
			return false;
		}

		public ApiService GetApiService(string serviceName) {
			if (serviceName == null) return null;
			foreach (ApiService service in mApiServices) {
				if (serviceName.Equals (service.GetName ())) {
					return service;
				}
			}
			return null;
		}

		/// <summary>
		/// No duplicate check; adding a name twice keeps both entries.
		/// </summary>
		public void AddApiService(string name, string actionUrl) {
			ApiService service = new ApiService (name, actionUrl);
			mApiServices.Add (service);
		}

		/// <summary>
		/// The reply is discarded and every error is swallowed, so callers get no signal of
		/// failure.
		/// </summary>
		public override void StartRecMode() {
			try {
				string service="camera";
				string reqMessage = @"{""method"": ""startRecMode"", "
					+ @"""params"": [],"
					+ @" ""id"":" + RequestID() + ","
					+ @"""version"": ""1.0""}";
				string url = FindActionListUrl(service) + "/" + service;

				HttpClientHelper.httpPost(url, reqMessage);
			}catch{
			}
		}

		/// <summary>
		/// Parses result[0] as a JSON object and rebuilds the "aspect - size" key used by
		/// GetAvailableResolution, e.g. "4:3" and "18M" give "4:3 - 18M", which is index 0 in the
		/// default list. A size that is not in the list gives -1; an empty list or any error gives
		/// 0.
		/// </summary>
		public override int GetStillSize() {
			string service="camera";
			try {
				JSONArray requestParams= new JSONArray();
				JSONObject reqJson = new JSONObject().Put("method", "getStillSize").Put("params", requestParams).Put("id", RequestID()).Put("version", "1.0");
				string url = FindActionListUrl(service) + "/" + service;
				string strRes = HttpClientHelper.httpPost(url, reqJson.ToString());
				JSONArray result = new JSONObject(strRes).GetJSONArray("result");
				JSONObject stillSize = new JSONObject(result.GetString(0));
				string aspect = stillSize.GetString("aspect");
				string size = stillSize.GetString("size");

				if (m_CameraResolution != null && m_CameraResolution.Count > 0) {
					return m_CameraResolution.IndexOf (aspect + " - " + size);
				}

				return 0;
			}
			catch {
				return 0;
			}
		}

		public override bool SetStillSize (int index)
		{
			bool bResult = false;

			// m_CurrentStillSize changes as soon as the index is in range, before the camera
			// accepts the request.
			if (index >= 0 && index < m_CameraResolution.Count) {
				m_CurrentStillSize = index;

				string item = m_CameraResolution [index].ToString ();
				// Splits on '-', e.g. "4:3 - 18M" gives "4:3 " and " 18M", which are trimmed into
				// the two params.
				var items = item.Split (new char[] { '-' });
				if (items.Length >= 2) {

					string service = "camera";
					try {
						JSONArray requestParams = new JSONArray ();
						requestParams.Put (items [0].Trim ());
						requestParams.Put (items [1].Trim ());
						JSONObject reqJson = new JSONObject ().Put ("method", "setStillSize").Put ("params", requestParams).Put ("id", RequestID ()).Put ("version", "1.0");
						string url = FindActionListUrl (service) + "/" + service;
						string strRes = HttpClientHelper.httpPost (url, reqJson.ToString ());
						JSONArray result = new JSONObject (strRes).GetJSONArray ("result");
						// A first result value of 0 counts as success.
						bResult = (result.GetInt (0) == 0);
					} catch {
						bResult = false;
					}
				} else {
					return false;
				}
			} else {
				return false;
			}

			return bResult;
		}

		/// <summary>
		/// Fallback entries in the same "aspect - size" format that the lookups depend on.
		/// </summary>
		protected override void GetDefaultResolution() {
			m_CameraResolution.Add ("4:3 - 18M");
			m_CameraResolution.Add ("4:3 - 5M");
		}

		/// <summary>
		/// Each element of result[0] is a string holding a JSON object; only aspects containing
		/// "4:3" are kept, so {"aspect":"16:9",...} is skipped. Entries are appended to whatever
		/// the list already holds, and errors leave it as it is.
		/// </summary>
		protected override void GetAvailableResolution(){
			string service = "camera";
			try {
				JSONArray requestParams= new JSONArray();
				JSONObject reqJson = new JSONObject().Put("method", "getSupportedStillSize").Put("params", requestParams).Put("id", RequestID()).Put("version", "1.0");
				string url = FindActionListUrl(service) + "/" + service;
				string strRes = HttpClientHelper.httpPost(url, reqJson.ToString());
				JSONArray result = new JSONObject(strRes).GetJSONArray("result");
				if (result.Length() > 0) {
					JSONArray temp = result.GetJSONArray (0);
					for (int i = 0, count = temp.Length (); i < count; i++) {
						JSONObject option = new JSONObject (temp.GetString (i));
						string aspect = option.GetString ("aspect");
						// filter by aspect
						if (aspect.IndexOf ("4:3") >= 0) {
						  m_CameraResolution.Add (option.GetString ("aspect") + " - " + option.GetString ("size"));
						}
					}
				}
			}
			catch {
			}
		}

		/// <summary>
		/// Returns the deserialized reply as an object, or null on any failure.
		/// </summary>
		public object StartLiveView() {
			try {
				string service="camera";
				string reqMessage = @"{""method"": ""startLiveview"", "
					+ @"""params"": [],"
					+ @" ""id"":" + RequestID() + ","
					+ @"""version"": ""1.0""}";
				string url = FindActionListUrl(service) + "/" + service;

				string strRes = HttpClientHelper.httpPost(url, reqMessage);

				StartLiveViewResponse startliveviewResponse = JsonConvert.DeserializeObject<StartLiveViewResponse>(strRes);

				return startliveviewResponse; 
			}catch{
				return null;
			}
		}

		public void StopLiveView() {
			try {
				string service="camera";
				string reqMessage = @"{""method"": ""stopLiveview"", "
					+ @"""params"": [],"
					+ @" ""id"":" + RequestID() + ","
					+ @"""version"": ""1.0""}";
				string url = FindActionListUrl(service) + "/" + service;
				HttpClientHelper.httpPost(url, reqMessage);
			}catch{
			}
		}

		/*
		 * StartRecievEvent
		 */
		public override void StartReceiveEvent() {
			// Needs GetCameraMethodTypes to have run; the monitoring flag is set by the thread
			// itself once Run starts.
			if (IsAvailableMethod ("getEvent") && !m_IsMonitoringEvent) {
				Log.Info ("CameraDevice", "StartReceiveEvent");
				m_EventThread = new CameraEventThread (this);
				m_EventThread.Start ();
			}
		}

		public override void StopReceiveEvent() {
			Log.Info ("CameraDevice", "StopReceiveEvent");
			base.StopReceiveEvent ();
		}

		/// <summary>
		/// The first call sends false with an 8000 timeout value, and later calls send true with
		/// 20000. Any failure returns null, which FindErrorCode turns into error code 1.
		/// </summary>
		private JSONObject GetEvent(bool polling){
			string service = "camera";
			try {
				JSONObject reqJson = new JSONObject().Put("method", "getEvent").Put("params", new JSONArray().Put(polling)).Put("id", RequestID()).Put("version", "1.0");
				string url = FindActionListUrl(service) + "/" + service;
				int timeout = polling ? 20000 : 8000;
				string strRes = HttpClientHelper.httpPost(url, reqJson.ToString(), timeout);
				JSONObject json = new JSONObject(strRes);
				return json;
			}
			catch {
				return null;
			}
		}

		private void CameraStatus(JSONObject replyJson) {
			// Set to Ready before parsing, so a reply with no entry at index 1, or one of a
			// different type, leaves the status as Ready; a parse error gives NotReady.
			m_Status = CameraDeviceStatus.Ready;

			try {
				JSONArray array = replyJson.GetJSONArray ("result");
				if (!array.IsNull (1)) {
					JSONObject obj = array.GetJSONObject (1);
					string type = obj.GetString ("type");
					if ("cameraStatus".Equals (type)) {
						if (obj.GetString ("cameraStatus") == "Error") {
							m_Status = CameraDeviceStatus.ServerError;
						} else if (obj.GetString ("cameraStatus") == "NotReady") {
							m_Status = CameraDeviceStatus.NotReady;
						} else {
							m_Status = CameraDeviceStatus.Ready;
						}
					}
				}
			}
			catch {
				m_Status = CameraDeviceStatus.NotReady;
			}
		}

		private void CameraCurrentStillSize(JSONObject replyJson) {
			try {
				JSONArray array = replyJson.GetJSONArray ("result");
				// Reads the entry at index 14 of the result array; a size missing from
				// m_CameraResolution falls back to index 0, and errors leave the current index
				// unchanged.
				if (!array.IsNull (14)) {
					JSONObject obj = array.GetJSONObject (14);
					string type = obj.GetString ("type");
					if ("stillSize".Equals (type)) {
						string aspect = obj.GetString ("currentAspect");
						string size = obj.GetString ("currentSize");
						if (m_CameraResolution != null && m_CameraResolution.Count > 0) {
							m_CurrentStillSize = m_CameraResolution.IndexOf (aspect + " - " + size);
							if (m_CurrentStillSize < 0) {
								m_CurrentStillSize = 0;
							}
						}
					}
				}
			}
			catch {
			}
		}

		private void LiveViewStatus(JSONObject replyJson) {
			try {
				JSONArray array = replyJson.GetJSONArray("result");
				// Reads the entry at index 3 and passes its boolean to OnLiveViewStatusChanged.
				if (!array.IsNull(3)) {
					JSONObject obj = array.GetJSONObject (3);
					string type = obj.GetString("type");
					if ("liveviewStatus".Equals(type)) {
						bool status = obj.GetBoolean ("liveviewStatus");
						Log.Info ("SonyCameraDevice", "LiveViewStatus:" + status.ToString ());
						OnLiveViewStatusChanged (status);
					}
				}
			}
			catch {
			}
		}

		private int RequestID() {
			m_RequestId++;
			return m_RequestId;
		}

		/// <summary>
		/// Keeps scanning after a match, so the last service with that name wins; no match gives
		/// "".
		/// </summary>
		internal string FindActionListUrl(string service) {
			string actionUrl = "";
			List<ApiService> services = GetApiServices ();
			foreach (ApiService apiService in services) {
				if (apiService.GetName ().Equals (service)) {
					actionUrl = apiService.GetActionListUrl ();
				}
			}
			return actionUrl;
		}

		private class CameraEventThread : Java.Lang.Thread {

			private SonyCameraDevice m_camera;

			public CameraEventThread(SonyCameraDevice camera)
			{
				this.m_camera = camera;
			}

			public override void Run()
			{
				// Guards against a second thread taking over an event loop that is already
				// running.
				if (m_camera.m_IsMonitoringEvent) return;

				bool first = true;
				m_camera.m_IsMonitoringEvent = true;
				while (m_camera.m_IsMonitoringEvent) {
					// The first pass asks for the current state without waiting; later passes use
					// the polling form with the longer timeout.
					bool polling = !first;
					try {
						JSONObject replyJson = m_camera.GetEvent(polling);
						int errorCode = FindErrorCode(replyJson);
						// Codes 1 (which includes a null reply) and 12 stop the loop with
						// ServerError. Code 2 retries at once, and because continue skips the line
						// setting first to false, the retry is again non-polling. Code 40402 waits
						// 5 s and retries, and an interruption ends the loop. Any other code,
						// including 0, refreshes the status and the still size.
						switch (errorCode) {
						case 1:
						case 12:
							m_camera.m_Status = CameraDeviceStatus.ServerError;
							m_camera.m_IsMonitoringEvent = false;
							// CameraStatus resets m_Status from the reply, so ServerError is set
							// again after it.
							m_camera.CameraStatus(replyJson);
							m_camera.CameraCurrentStillSize(replyJson);
							m_camera.m_Status = CameraDeviceStatus.ServerError;
							break;
						case 2:
							continue;
						case 40402:
							try {
								Thread.Sleep(5000);
							} catch (InterruptedException e) {
								m_camera.m_Status = CameraDeviceStatus.ServerError;
								m_camera.m_IsMonitoringEvent = false;
							}
							continue;
						default:
							m_camera.CameraStatus(replyJson);
							m_camera.CameraCurrentStillSize(replyJson);
							break;
						}
					} catch {
						m_camera.m_Status = CameraDeviceStatus.ServerError;
						m_camera.m_IsMonitoringEvent = false;
					}
					first = false;
				}
				// Cleared on every way out of the loop, so StartReceiveEvent can start a new
				// thread.
				m_camera.m_IsMonitoringEvent = false;
			}

			/// <summary>
			/// A null reply gives 1, a reply with an "error" array gives its first element, e.g.
			/// {"error":[40402,"..."]} gives 40402, and anything else gives 0.
			/// </summary>
			private int FindErrorCode(JSONObject replyJson) {
				int errorCode = 0;

				if (replyJson != null) {
					if (replyJson.Has("error")) {
						JSONArray error = replyJson.GetJSONArray("error");
						errorCode = error.GetInt(0);
					}
				} else {
					errorCode = 1;
				}
				return errorCode;
			}
		}

		/// <summary>
		/// Sends actTakePicture on its own thread and pulls the picture URL into a local variable;
		/// only IO and JSON exceptions are caught in Run.
		/// </summary>
		private class TakePhotoThread : Java.Lang.Thread
		{
			private SonyCameraDevice m_Device;
			private string CR = '\r' + "\n";

			public TakePhotoThread(SonyCameraDevice device) 
			{
				this.m_Device = device;
			}

			public override void Run()
			{
				try {
					string newInPictureURL = null;
					GenericResponse genericResponse = DoTakePicture();
					if (genericResponse != null) {
						// retrieve image URL
						if (genericResponse.result.Count > 0 && genericResponse.result [0].Count > 0) {
							newInPictureURL = genericResponse.result [0] [0];
						}
					}
				}
				catch(System.IO.IOException ex) {
				}catch(JsonException e) {
				}
			}

			/// <summary>
			/// Returns null on an IOException; other exceptions reach the caller.
			/// </summary>
			public GenericResponse DoTakePicture()
			{
				try {
					string service="camera";
					string reqMessage = @"{""method"": ""actTakePicture"","
						+ @"""params"": [],"
						+ @" ""id"":" + m_Device.RequestID() + ","
						+ @"""version"": ""1.0""}";
					string url = m_Device.FindActionListUrl(service) + "/" + service;

					string strRes = HttpClientHelper.httpPost(url, reqMessage);
					GenericResponse genericResponse = JsonConvert.DeserializeObject<GenericResponse>(strRes);

					return genericResponse;
				}
				catch(System.IO.IOException ioe) {
					return null;
				}
			}
		}

		/// <summary>
		/// Sends actZoom on its own thread, with direction and movement placed as given into the
		/// params array; all errors are swallowed.
		/// </summary>
		private class ZoomThread : Java.Lang.Thread
		{
			private SonyCameraDevice m_Device;
			private string m_direction;
			private string m_movement;
			private string CR = '\r' + "\n";

			public ZoomThread(SonyCameraDevice device, string direction, string movement) 
			{
				this.m_Device = device;
				this.m_direction = direction;
				this.m_movement = movement;
			}

			public override void Run()
			{
				try {
					DoZoom (m_direction, m_movement);
				} catch {
				}
			}

			public void DoZoom(string direction, string movement)
			{
				try {
					string service="camera";
					string reqMessage = @"{""method"": ""actZoom"","
						+ @"""params"": [""" + direction + @""",""" + movement + @"""],"
						+ @" ""id"":" + m_Device.RequestID() + ","
						+ @"""version"": ""1.0""}";
					string url = m_Device.FindActionListUrl(service) + "/" + service;

					HttpClientHelper.httpPost(url, reqMessage);
				}
				catch(System.Exception e) {
				}
			}
		}

		/// <summary>
		/// Waits 200 ms and then starts imaging, but only if the surface already has a camera
		/// device.
		/// </summary>
		private class StartLiveViewThread : Java.Lang.Thread {
			private LiveImageView m_LiveviewSurface;

			public StartLiveViewThread(LiveImageView liveviewSurface) {
				this.m_LiveviewSurface = liveviewSurface;
			}

			public override void Run() {
				try {
					if (m_LiveviewSurface.CameraDevice != null ) {
						Thread.Sleep (200);
						m_LiveviewSurface.StartLiveImaging ();
					}
				} catch {
				}
			}
		}

		/*
		 * Sony Camera Live Image View
		 */
		public override void StartLiveImaging(object liveview) {

			// Only SonyCameraLiveImageView is handled; other views are ignored. A view bound to
			// another device is stopped and rebound before starting, and a view that is already
			// imaging is not restarted.
			if (liveview is SonyCameraLiveImageView) {
				SonyCameraLiveImageView sonyliveview = (SonyCameraLiveImageView)liveview;

				if (sonyliveview.CameraDevice != this) {
					sonyliveview.StopLiveImaging ();
					sonyliveview.CameraDevice = this;
				}
				if (!sonyliveview.IsLiveImaging) {
					sonyliveview.StartLiveImaging ();
				}
			}
		}

		public override void StopLiveImaging(object liveview) {
			if (liveview is SonyCameraLiveImageView) {
				SonyCameraLiveImageView sonyliveview = (SonyCameraLiveImageView)liveview;

				sonyliveview.StopLiveImaging ();
			}
		}

		/// <summary>
		/// Sets Pause on the view without stopping or restarting it.
		/// </summary>
		public override void PauseLiveImaging(object liveview, bool value) {
			if (liveview is SonyCameraLiveImageView) {
				SonyCameraLiveImageView sonyliveview = (SonyCameraLiveImageView)liveview;

				sonyliveview.Pause = value;
			}
		}
	}

	/// <summary>
	/// Property names are lowercase so that Newtonsoft maps them directly onto the reply keys.
	/// </summary>
	public class MethodTypeResponse
	{
		public List<List<object>> result { get; set; }

		public int id { get; set; }
	}

	/// <summary>
	/// Shape of an actTakePicture reply, whose result[0][0] TakePhoto reads as the picture URL.
	/// </summary>
	public class GenericResponse
	{
		public List<List<string>> result { get; set; }

		public int id { get; set; }
	}

	public class StartLiveViewResponse
	{
		public List<string> result { get; set; }
		public int id { get; set; }
	}

	public class StillSizeReposnse
	{
		public List<int> result { get; set; }
		public int id { get; set; }
	}

}
