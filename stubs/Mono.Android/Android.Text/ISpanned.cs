// Stand-in for the Android platform: ISpanned, text with style spans (the spans are not kept; the text is).
namespace Android.Text
{
    public partial interface ISpanned : Java.Lang.ICharSequence { }
}
