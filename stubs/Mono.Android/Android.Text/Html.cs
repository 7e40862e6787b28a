// Stand-in for the Android platform: Html.FromHtml, SpannedString and LinkMovementMethod. Spans are
// not kept (nothing is drawn): the text is the HTML's plain text, with <br> and </p> as new lines.
using System.Net;
using System.Text.RegularExpressions;

namespace Android.Text
{
    public partial class SpannedString : Java.Lang.Object, ISpanned
    {
        readonly string text;
        public SpannedString(Java.Lang.ICharSequence source) { text = source?.ToString() ?? ""; }
        public override string ToString() => text;
        public char CharAt(int index) => text[index];
        public int Length() => text.Length;
        public Java.Lang.ICharSequence SubSequenceFormatted(int start, int end) => new Java.Lang.String(text.Substring(start, end - start));
    }

    public static partial class Html
    {
        public static ISpanned FromHtml(string source)
        {
            string text = Regex.Replace(source ?? "", @"<br\s*/?>|</p\s*>", "\n", RegexOptions.IgnoreCase);
            text = Regex.Replace(text, "<[^>]*>", "");
            return new SpannedString(new Java.Lang.String(WebUtility.HtmlDecode(text)));
        }
    }
}

namespace Android.Text.Method
{
    public partial class LinkMovementMethod : Java.Lang.Object, IMovementMethod
    {
        public static LinkMovementMethod Instance { get; } = new LinkMovementMethod();
    }
}
