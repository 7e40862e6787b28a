// Stand-in for the Android platform: a view's drawing cache, a bitmap of the view's size that the
// view draws itself into (nothing is drawn, so it stays blank). DrawingCacheEnabled is in ViewMeasure.cs.
using Android.Graphics;

namespace Android.Views
{
    public partial class View
    {
        Bitmap drawingCache;


        public void BuildDrawingCache(bool autoScale)
        {
            drawingCache = Bitmap.CreateBitmap(System.Math.Max(1, Width), System.Math.Max(1, Height), Bitmap.Config.Argb8888);
            Draw(new Canvas(drawingCache));
        }

        public Bitmap GetDrawingCache(bool autoScale)
        {
            if (drawingCache == null && DrawingCacheEnabled) BuildDrawingCache(autoScale);
            return drawingCache;
        }

        public void DestroyDrawingCache() { drawingCache = null; }
    }
}
