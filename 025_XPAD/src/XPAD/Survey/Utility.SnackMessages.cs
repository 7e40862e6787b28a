using Android.Content;
using Android.Views;
using Android.Widget;

namespace XPAD
{
    /// <summary>The app's short messages at the foot of a screen.</summary>
    public static partial class Utility
    {
        /// <summary>Shows the text for a long time over the screen of the view.</summary>
        public static void SnackMessageLong(View view, Context context, string text)
        {
            Toast.MakeText(context, text, ToastLength.Long).Show();
        }
    }
}
