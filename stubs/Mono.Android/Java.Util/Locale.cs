// Stand-in for the Android platform: Java.Util.Locale over CultureInfo.
using System.Globalization;

namespace Java.Util
{
    public sealed partial class Locale : Java.Lang.Object
    {
        public Locale(string language) { Language = language ?? ""; Country = ""; }
        public Locale(string language, string country) { Language = language ?? ""; Country = country ?? ""; }
        public string Language { get; }
        public string Country { get; }
        /// <summary>
        /// This gives the code itself, such as "en", where Java gives the language's name,
        /// "English"; Default starts as en_US whatever the machine's locale is.
        /// </summary>
        public string DisplayLanguage => Language;
        public static Locale Default { get; set; } = new Locale("en", "US");
        public static readonly Locale English = new Locale("en");
        public static readonly Locale Us = new Locale("en", "US");
        public static readonly Locale Italian = new Locale("it");
        public static readonly Locale Italy = new Locale("it", "IT");
        public static Locale GetDefault() => Default;
        public static void SetDefault(Locale l) => Default = l;
        public override string ToString() => Country == "" ? Language : Language + "_" + Country;
    }
}
