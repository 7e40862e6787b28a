// Stand-in for the Android platform: PendingIntent, an intent kept to be sent later.
using Android.Content;

namespace Android.App
{
    public sealed partial class PendingIntent : Java.Lang.Object
    {
        PendingIntent(Context context, Intent intent) { Context = context; Intent = intent; }
        public Context Context { get; }
        public Intent Intent { get; }

        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, int flags) => new PendingIntent(context, intent);
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, int flags) => new PendingIntent(context, intent);

        /// <summary>Sends the kept intent as a broadcast.</summary>
        public void Send() => Context.SendBroadcast(Intent);
    }
}
