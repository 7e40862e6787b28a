// Stand-in for the Android platform: android.net.Uri is Parcelable, so it goes into an intent's extras (EXTRA_STREAM).
namespace Android.Net
{
    public abstract partial class Uri : Android.OS.IParcelable { }
}
