// Stand-in for the Android platform: Android.Net.Uri over System.Uri.
using System;

namespace Android.Net
{
    public abstract partial class Uri : Java.Lang.Object
    {
        sealed class Plain : Uri { public Plain(string s) : base(s) { } }
        readonly string text;
        protected Uri(string text) { this.text = text ?? ""; }

        /// <summary>
        /// A null string becomes an empty Uri here; Android's parse throws NullPointerException for
        /// it.
        /// </summary>
        public static Uri Parse(string uriString) => new Plain(uriString);
        public static Uri FromFile(Java.IO.File file) => new Plain("file://" + file.AbsolutePath);
        /// <summary>
        /// Null gives an empty string here, where Android's encode and decode return null.
        /// </summary>
        public static string Encode(string s) => System.Uri.EscapeDataString(s ?? "");
        public static string Decode(string s) => System.Uri.UnescapeDataString(s ?? "");

        System.Uri Sys => System.Uri.TryCreate(text, UriKind.Absolute, out var u) ? u : null;
        public string Scheme => Sys?.Scheme ?? (text.Contains(":") ? text.Substring(0, text.IndexOf(':')) : null);
        public string Path => Sys != null ? System.Uri.UnescapeDataString(Sys.AbsolutePath) : text;
        public string EncodedPath => Sys != null ? Sys.AbsolutePath : text;
        public string Host => Sys?.Host;
        public int Port => Sys?.Port ?? -1;
        public string LastPathSegment => System.IO.Path.GetFileName(Path.TrimEnd('/'));
        public string Query => Sys?.Query.TrimStart('?');
        public override string ToString() => text;
        public override bool Equals(object obj) => obj is Uri u && u.text == text;
        public override int GetHashCode() => text.GetHashCode();
    }
}
