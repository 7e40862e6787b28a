// Stand-in for the Kodak Wi-Fi camera device of the camera remote (SolriTra): no such camera is
// ever connected on this host, so it holds no still sizes, takes no photo and never shows a live view.
using Android.Content;

namespace SolriTra
{
    public class KodakCameraDevice : CameraDevice
    {
        public KodakCameraDevice()
        {
            CameraDeviceManufacter = CameraDeviceManufacter.Kodak;
        }

        /// <summary>Whether the camera's live view runs; with no camera it never does.</summary>
        public bool IsLiveImaging { get { return false; } }

        protected override string GetAPIVersion() { return ""; }
        protected override void GetDefaultResolution() { }
        protected override void GetAvailableResolution() { }
        public override void TakePhoto(Context context, string fileName, bool downloadAfterCapture) { OnTakePicture(false); }
        public override void DownloadPhoto(Context context, string fileName) { OnDownloadPicture(false); }
        public override void StartRecMode() { }
        public override int GetStillSize() { return -1; }
        public override bool SetStillSize(int index) { return false; }
        public override void StartReceiveEvent() { }
        public override void StartLiveImaging(object liveview) { }
        public override void StopLiveImaging(object liveview) { }
        public override void PauseLiveImaging(object liveview, bool value) { }
    }
}
