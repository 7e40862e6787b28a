/*
 * Shows one toast at a time: MakeText cancels the toast it made last, builds a new one, styles it
 * from the shared style manager, and keeps it in m_currToast for the next call; the caller shows
 * it.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Application = Android.App.Application;

namespace MIRITIA.Core
{
    public class Toast
    {
        public static Android.Widget.Toast m_currToast;

        public static Android.Widget.Toast MakeText(Context context, string text, ToastLength length)
        {
            if (m_currToast != null)
            {
                m_currToast.Cancel();
            }

            Android.Widget.Toast toast = Android.Widget.Toast.MakeText(Application.Context, text, length);

            // A style of zero or below keeps the platform's default look; a positive one is
            // applied to the toast's message text.
            if (Common.StyleManager.Toast_Style > 0)
            {
                var _textView = (TextView)toast.View.FindViewById(Android.Resource.Id.Message);
                _textView.SetTextAppearance(Application.Context, Common.StyleManager.Toast_Style);
            }

            m_currToast = toast;
            return toast;
        }
    }
}
