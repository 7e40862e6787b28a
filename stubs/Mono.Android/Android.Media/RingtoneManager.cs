// Stand-in for the Android platform: RingtoneManager and Ringtone. There is no audio output: the
// default sounds are named by their settings URIs, and a ringtone that is played is heard nowhere.
using Android.Content;

namespace Android.Media
{
    public enum RingtoneType
    {
        Ringtone = 1,
        Notification = 2,
        Alarm = 4,
        All = 7
    }

    public partial class RingtoneManager : Java.Lang.Object
    {
        public static Android.Net.Uri GetDefaultUri(RingtoneType type)
        {
            switch (type)
            {
                case RingtoneType.Notification: return Android.Net.Uri.Parse("content://settings/system/notification_sound");
                case RingtoneType.Alarm: return Android.Net.Uri.Parse("content://settings/system/alarm_alert");
                default: return Android.Net.Uri.Parse("content://settings/system/ringtone");
            }
        }

        public static Ringtone GetRingtone(Context context, Android.Net.Uri ringtoneUri)
        {
            return ringtoneUri == null ? null : new Ringtone(ringtoneUri);
        }
    }

    public partial class Ringtone : Java.Lang.Object
    {
        internal Ringtone(Android.Net.Uri uri) { Uri = uri; }

        public Android.Net.Uri Uri { get; }

        public void Play() { }

        public void Stop() { }
    }
}
