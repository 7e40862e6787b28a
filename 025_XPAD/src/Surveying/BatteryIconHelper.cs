/*
 * Picks one of five battery drawables for an image button from a battery percentage.
 */
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;

using MIRITIA.Components.UI;

using XPAD;

namespace Surveying
{
    internal class BatteryIconHelper
    {
        public BatteryIconHelper()
        {
        }

        public static void SetBatteryIcon(ImageButton imagebutton1, int batterylevel)
        {
            // Bands are tested from highest down, so a level takes the first band it reaches: 80
            // fails 90, passes 75 and gets battery75, while 24 or any negative value gets
            // battery0.
            if (batterylevel >= 90)
                imagebutton1.SetImageResource(Resource.Drawable.battery100);
            else if (batterylevel >= 75)
                imagebutton1.SetImageResource(Resource.Drawable.battery75);
            else if (batterylevel >= 50)
                imagebutton1.SetImageResource(Resource.Drawable.battery50);
            else if (batterylevel >= 25)
                imagebutton1.SetImageResource(Resource.Drawable.battery25);
            else
                imagebutton1.SetImageResource(Resource.Drawable.battery0);
        }

    }
}
