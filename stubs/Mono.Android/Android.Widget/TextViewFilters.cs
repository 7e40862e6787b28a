// Stand-in for the Android platform: TextView's input filters, compound drawables and the
// cursor, ellipsis and select-on-focus settings (kept as state).
using Android.Text;

namespace Android.Widget
{
    public partial class TextView
    {
        /// <summary>
        /// Each filter gets a null destination Spanned here, while Android's TextView passes an
        /// empty Spanned, so a filter that reads dest fails in this stub.
        /// </summary>
        IInputFilter[] inputFilters = new IInputFilter[0];
        readonly Android.Graphics.Drawables.Drawable[] compoundDrawables = new Android.Graphics.Drawables.Drawable[4];
        public IInputFilter[] GetFilters() => inputFilters;
        string ApplyFilters(string value)
        {
            foreach (var f in inputFilters)
            {
                var r = f.FilterFormatted(new Java.Lang.String(value), 0, value.Length, null, 0, 0);
                if (r != null) value = r.ToString();
            }
            return value;
        }
        public TextUtils.TruncateAt Ellipsize { get; set; }
        public bool IsCursorVisible { get; private set; } = true;
        public void SetCursorVisible(bool visible) => IsCursorVisible = visible;
        public bool SelectAllOnFocus { get; private set; }
        public void SetSelectAllOnFocus(bool selectAllOnFocus) => SelectAllOnFocus = selectAllOnFocus;
        public Android.Graphics.Drawables.Drawable[] GetCompoundDrawables() => (Android.Graphics.Drawables.Drawable[])compoundDrawables.Clone();
        public void SetText(Java.Lang.ICharSequence text, BufferType type) => Text = text?.ToString();
        public void SetText(ISpanned text, BufferType type) => Text = text?.ToString();
    }
}
