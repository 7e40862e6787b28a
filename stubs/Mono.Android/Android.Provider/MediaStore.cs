// Stand-in for the Android platform: the media store's names (no camera here: an intent to capture
// an image finds no activity).
namespace Android.Provider
{
    public sealed partial class MediaStore
    {
        public const string ActionImageCapture = "android.media.action.IMAGE_CAPTURE";
        public const string ExtraOutput = "output";
    }
}
