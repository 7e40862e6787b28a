// Stand-in for the Android platform: TextPaint, the paint a TextView measures its text with.
namespace Android.Text
{
    public partial class TextPaint : Android.Graphics.Paint
    {
        public TextPaint() { }
        public TextPaint(Android.Graphics.PaintFlags flags) : base(flags) { }
    }
}

namespace Android.Widget
{
    public partial class TextView
    {
        Android.Text.TextPaint paint;
        /// <summary>The paint of the text, at the view's text size and colour.</summary>
        public Android.Text.TextPaint Paint { get { paint ??= new Android.Text.TextPaint(); paint.TextSize = TextSize; paint.Color = CurrentTextColor; return paint; } }
    }
}
