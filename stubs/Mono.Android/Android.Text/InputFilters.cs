// Stand-in for the Android platform: the input filters (all caps, length), TextUtils and the
// password transformation. Filters run on each text a TextView is given, as on Android.
namespace Android.Text
{
    public partial class InputFilterAllCaps : Java.Lang.Object, IInputFilter
    {
        public Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            var s = source.ToString().Substring(start, end - start);
            var u = s.ToUpperInvariant();
            return u == s ? null : new Java.Lang.String(u);
        }
    }

    public partial class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max) { Max = max; }
        public int Max { get; }
        public Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend)
        {
            int keep = Max - ((dest?.Length() ?? 0) - (dend - dstart));
            if (keep <= 0) return new Java.Lang.String("");
            if (keep >= end - start) return null;
            // The cut may split a surrogate pair; Android's LengthFilter steps back one char to
            // avoid that.
            return new Java.Lang.String(source.ToString().Substring(start, keep));
        }
    }

    public static partial class TextUtils
    {
        public enum TruncateAt { Start, Middle, End, Marquee }
        public static bool IsEmpty(string str) => string.IsNullOrEmpty(str);
    }
}

namespace Android.Text.Method
{
    public partial class PasswordTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        static PasswordTransformationMethod instance;
        public static PasswordTransformationMethod Instance => instance ??= new PasswordTransformationMethod();
        /// <summary>
        /// A fixed run of dots for the source's length now; Android's follows later edits and can
        /// briefly show the last typed character.
        /// </summary>
        public Java.Lang.ICharSequence GetTransformationFormatted(Java.Lang.ICharSequence source, Android.Views.View view) => new Java.Lang.String(new string('•', source?.Length() ?? 0));
    }

    /// <summary>Keys a field takes; the stand-in's typed text is not filtered by it.</summary>
    public partial class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        public static DigitsKeyListener GetInstance(string accepted) => new DigitsKeyListener();
    }

    public partial class HideReturnsTransformationMethod : Java.Lang.Object, ITransformationMethod
    {
        static HideReturnsTransformationMethod instance;
        public static HideReturnsTransformationMethod Instance => instance ??= new HideReturnsTransformationMethod();
    }
}
