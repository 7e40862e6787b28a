using System;
using Android.Content;
using Android.Util;
using Android.Widget;
using SolriTra;

namespace MJpegViewer
{
	/// <summary>
	/// View of a camera's live view: an MJPEG stream that the camera's device starts. Paused, it
	/// keeps the stream but shows no new frame.
	/// </summary>
	public abstract class LiveImageView : ImageView
	{
		protected LiveImageView (Context context) : base (context)
		{
		}

		protected LiveImageView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public CameraDevice CameraDevice { get; set; }
		public bool IsLiveImaging { get; protected set; }
		public bool Pause { get; set; }

		public abstract void StartLiveImaging ();
		public abstract void StopLiveImaging ();
	}
}

namespace SolriTra
{
	/// <summary>
	/// Live view of a Sony camera: starting it asks the camera for the live view and keeps the
	/// stream's URL; stopping it ends the camera's live view.
	/// </summary>
	public class SonyCameraLiveImageView : MJpegViewer.LiveImageView
	{
		public SonyCameraLiveImageView (Context context) : base (context)
		{
		}

		public SonyCameraLiveImageView (Context context, IAttributeSet attrs) : base (context, attrs)
		{
		}

		public string StreamUrl { get; private set; }

		public override void StartLiveImaging ()
		{
			var device = CameraDevice as SonyCameraDevice;
			var response = device == null ? null : device.StartLiveView () as StartLiveViewResponse;
			StreamUrl = response != null && response.result != null && response.result.Count > 0 ? response.result [0] : null;
			IsLiveImaging = StreamUrl != null;
		}

		public override void StopLiveImaging ()
		{
			if (IsLiveImaging && CameraDevice is SonyCameraDevice)
				((SonyCameraDevice)CameraDevice).StopLiveView ();
			IsLiveImaging = false;
			StreamUrl = null;
		}
	}
}
