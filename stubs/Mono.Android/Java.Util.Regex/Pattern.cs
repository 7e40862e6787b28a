// Stand-in for the Android platform: Java.Util.Regex Pattern and Matcher over .NET regular
// expressions (the common syntax of both).
using System.Text.RegularExpressions;

namespace Java.Util.Regex
{
    public sealed partial class Pattern : Java.Lang.Object
    {
        readonly System.Text.RegularExpressions.Regex regex;
        Pattern(string pattern) { regex = new System.Text.RegularExpressions.Regex(pattern); }
        public static Pattern Compile(string regex) => new Pattern(regex);
        public Matcher Matcher(string input) => new Matcher(regex, input);
        public Matcher Matcher(Java.Lang.ICharSequence input) => new Matcher(regex, input.ToString());
    }

    public sealed partial class Matcher : Java.Lang.Object
    {
        readonly System.Text.RegularExpressions.Regex regex;
        readonly string input;
        Match match;

        internal Matcher(System.Text.RegularExpressions.Regex regex, string input) { this.regex = regex; this.input = input; }

        public bool Find()
        {
            match = match == null ? regex.Match(input) : match.NextMatch();
            return match.Success;
        }
        public bool Matches()
        {
            // The first match found from index 0 must span the whole input, so "a|ab" on "ab"
            // gives false here, where Java, which fits the pattern to the whole input, gives true.
            match = regex.Match(input);
            return match.Success && match.Index == 0 && match.Length == input.Length;
        }
        public int GroupCount() => regex.GetGroupNumbers().Length - 1;
        public string Group() => Group(0);
        public string Group(int group) => match.Groups[group].Success ? match.Groups[group].Value : null;
        public int Start() => Start(0);
        public int Start(int group) => match.Groups[group].Index;
        public int End() => End(0);
        public int End(int group) => match.Groups[group].Index + match.Groups[group].Length;
    }
}
