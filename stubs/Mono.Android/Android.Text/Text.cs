// Stand-in for the Android platform: Android.Text (watchers, input types, editable text).
using System;

namespace Android.Text
{
    [Flags]
    public enum InputTypes { Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4, TextVariationNormal = 0, NumberFlagSigned = 4096, NumberFlagDecimal = 8192, TextVariationPassword = 128, TextVariationEmailAddress = 32, TextFlagCapWords = 8192, TextFlagCapSentences = 16384, TextVariationVisiblePassword = 144, TextFlagCapCharacters = 4096, TextFlagMultiLine = 131072, TextFlagNoSuggestions = 524288, NumberVariationPassword = 16, DatetimeVariationDate = 16, DatetimeVariationTime = 32 }

    public interface ITextWatcher : Android.Runtime.IJavaObject
    {
        void AfterTextChanged(IEditable s);
        void BeforeTextChanged(Java.Lang.ICharSequence s, int start, int count, int after);
        void OnTextChanged(Java.Lang.ICharSequence s, int start, int before, int count);
    }

    /// <summary>
    /// Declares nothing beyond ICharSequence, unlike Android's Editable, which adds append, insert,
    /// delete, replace and clear.
    /// </summary>
    public interface IEditable : Java.Lang.ICharSequence { }
    public interface IInputFilter : Android.Runtime.IJavaObject
    {
        /// <summary>The replacement for source[start..end) put into dest[dstart..dend), or null to keep it.</summary>
        Java.Lang.ICharSequence FilterFormatted(Java.Lang.ICharSequence source, int start, int end, ISpanned dest, int dstart, int dend);
    }
    /// <summary>
    /// Declares no members, unlike Android's TransformationMethod with getTransformation and
    /// onFocusChanged.
    /// </summary>
    public interface ITransformationMethod : Android.Runtime.IJavaObject { }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string text, int start, int before, int after) { Text = text; Start = start; BeforeCount = before; AfterCount = after; }
        public System.Collections.Generic.IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }
}

namespace Android.Text.Method
{
    public interface IMovementMethod : Android.Runtime.IJavaObject { }
    public interface IKeyListener : Android.Runtime.IJavaObject { }
}
