using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace MIRITIA.Core
{
    public class Graphics
    {
        /// <summary>
        /// Divides by the display density and adds 0.5 before truncating, so the result rounds to
        /// the nearest dp. At density 2, 100 px gives 50 dp.
        /// </summary>
        public static int PixelToDP(Context context, int pixels)
        {
            return (int)(pixels / context.Resources.DisplayMetrics.Density + 0.5f);
        }

        /// <summary>
        /// Adds 0.5 before truncating, so the result rounds to the nearest pixel, e.g. 10 dp at
        /// density 1.5 gives 15 px.
        /// </summary>
        public static int DPToPixel(Context context, int dp)
        {
            return (int)(dp * context.Resources.DisplayMetrics.Density + 0.5f);
        }

        /// <summary>The display's size in pixels (X the width, Y the height).</summary>
        public static Android.Graphics.Point GetDeviceSize(Context context)
        {
            Android.Util.DisplayMetrics metrics = context.Resources.DisplayMetrics;
            return new Android.Graphics.Point(metrics.WidthPixels, metrics.HeightPixels);
        }
    }
}
