// Stand-in for the Android platform: Binder, a token object (a window's token here).
namespace Android.OS
{
    public partial class Binder : Java.Lang.Object, IBinder { }
}
