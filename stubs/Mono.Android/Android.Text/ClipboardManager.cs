// Stand-in for the Android platform: the text clipboard (Android.Text.ClipboardManager); it keeps
// the text put on it.
namespace Android.Text
{
    public partial class ClipboardManager : Java.Lang.Object
    {
        public virtual string Text { get; set; }
        public virtual bool HasText => !string.IsNullOrEmpty(Text);
    }
}
