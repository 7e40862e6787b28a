// Stand-in for the camera remote's MJPEG stream view (SolriTra.Components): a view that would show
// a camera's live MJPEG stream at a set resolution; no camera streams on this host, so nothing is shown.
using Android.Content;
using Android.Widget;

namespace SolriTra.Components
{
    public class MjpegView : ImageView
    {
        public MjpegView(Context context) : base(context) { }

        /// <summary>The size the stream's frames would be shown at; no frames come here.</summary>
        public void SetResolution(int width, int height)
        {
        }
    }
}
