// Stand-in for the Android platform: the frame of an AlertDialog, as the platform's alert layout
// gives it: the title view (internal id "alertTitle"), the message view (android.R.id.message) and
// the three buttons (android.R.id.button1 positive, button2 negative, button3 neutral).
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public partial class AlertDialog
    {
        internal const int AlertTitleId = 16909230;
        TextView titleView, messageView;

        protected override View FrameViewById(int id)
        {
            switch (id)
            {
                case AlertTitleId:
                    titleView ??= new TextView(Context);
                    titleView.Text = Title;
                    return titleView;
                case Android.Resource.Id.Message:
                    if (Message == null)
                        return null;
                    messageView ??= new TextView(Context);
                    messageView.Text = Message;
                    return messageView;
                case Android.Resource.Id.Button1: return GetButton((int)DialogButtonType.Positive);
                case Android.Resource.Id.Button2: return GetButton((int)DialogButtonType.Negative);
                case Android.Resource.Id.Button3: return GetButton((int)DialogButtonType.Neutral);
            }
            return null;
        }
    }
}
