// Stand-in for the Android platform: TelephonyManager. This machine has no phone radio, so the
// telephony service is absent (GetSystemService gives null) and a manager has no device id.
namespace Android.Telephony
{
    public partial class TelephonyManager : Java.Lang.Object
    {
        public string DeviceId => null;
    }
}
