/*
 * Maps an integer signal level onto one of five battery drawables shown on an image button.
 */
using Android.Widget;
using XPAD;

namespace Surveying
{
    class SignalIndicator
    {
        /// <summary>
        /// The checks run from the top down: 100 or more gets the full image, 3 to 99 (e.g. 50)
        /// gets level 3, and zero or below gets the empty image.
        /// </summary>
        public static void SetSignalImage(ImageButton imageMode, int value)
        {
            if (value >= 100)
            {
                imageMode.SetImageResource(Resource.Drawable.ic_battery_100);
            }
            else if (value >= 3)
            {
                imageMode.SetImageResource(Resource.Drawable.ic_battery_3);
            }
            else if (value >= 2)
            {
                imageMode.SetImageResource(Resource.Drawable.ic_battery_2);
            }
            else if (value >= 1)
            {
                imageMode.SetImageResource(Resource.Drawable.ic_battery_1);
            }
            else
            {
                imageMode.SetImageResource(Resource.Drawable.ic_battery_0);
            }
        }
    }
}
