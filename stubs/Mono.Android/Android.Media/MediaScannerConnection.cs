// Stand-in for the Android platform: MediaScannerConnection. No media store is here to index
// files, so a scan adds nothing; each file's scan completes at once with no content URI.
namespace Android.Media
{
    public partial class MediaScannerConnection : Java.Lang.Object
    {
        public interface IOnScanCompletedListener
        {
            void OnScanCompleted(string path, Android.Net.Uri uri);
        }

        public static void ScanFile(Android.Content.Context context, string[] paths, string[] mimeTypes, IOnScanCompletedListener callback)
        {
            if (paths == null || callback == null)
                return;
            foreach (string path in paths)
                callback.OnScanCompleted(path, null);
        }
    }
}
