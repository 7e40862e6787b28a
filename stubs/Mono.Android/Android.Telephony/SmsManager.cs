// Stand-in for the Android platform: SmsManager on a tablet without telephony; no message can be sent,
// so sending throws as it does on such a device.
namespace Android.Telephony
{
    public sealed partial class SmsManager : Java.Lang.Object
    {
        public static SmsManager Default { get; } = new SmsManager();

        public void SendTextMessage(string destinationAddress, string scAddress, string text, Android.App.PendingIntent sentIntent, Android.App.PendingIntent deliveryIntent)
            => throw new Java.Lang.UnsupportedOperationException("no telephony on this device");
    }
}
