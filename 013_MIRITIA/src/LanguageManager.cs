using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace MIRITIA
{
    /// <summary>
    /// The program's language strings. Each language is a text file that the app ships as an
    /// embedded resource named "&lt;base name&gt;.&lt;language suffix&gt;.txt" (for example
    /// Resources.Strings.en.txt). A file holds sections: a line "[form]" starts the strings of a
    /// form (named, or numbered by its form id), and each following line is one string, "\n"
    /// standing for a line break. The section [Language] holds the language's own name.
    /// </summary>
    public static partial class LanguageManager
    {
        public const string LANGUAGE_ENGLISH = "en";
        public const string LANGUAGE_ITALIAN = "it";
        public const string LANGUAGE_GERMAN = "de";
        public const string LANGUAGE_FRENCH = "fr";
        public const string LANGUAGE_SPANISH = "es";
        public const string LANGUAGE_PORTUGUESE = "pt";
        public const string LANGUAGE_DUTCH = "nl";
        public const string LANGUAGE_CZECH = "cs";
        public const string LANGUAGE_SLOVAKIA = "sk";
        public const string LANGUAGE_POLISH = "pl";
        public const string LANGUAGE_HUNGARIAN = "hu";
        public const string LANGUAGE_RUSSIAN = "ru";
        public const string LANGUAGE_BULGARIAN = "bg";
        public const string LANGUAGE_ALBANIAN = "sq";
        public const string LANGUAGE_TURKISH = "tr";
        public const string LANGUAGE_LATVIAN = "lv";
        public const string LANGUAGE_LITUANIAN = "lt";
        public const string LANGUAGE_FINLAND = "fi";
        public const string LANGUAGE_NORWAY = "no";
        public const string LANGUAGE_SWEDISH = "sv";
        public const string LANGUAGE_KOREAN = "ko";

        // Each language's own name, as the [Language] section of its file gives it.
        public const string LanguageEnglish = "English";
        public const string LanguageItalian = "Italiano";
        public const string LanguageGerman = "Deutsch";
        public const string LanguageFrench = "Français";
        public const string LanguageSpanish = "Español";
        public const string LanguagePortuguese = "Português";
        public const string LanguageDutch = "Nederlands";
        public const string LanguageCZech = "Čeština";
        public const string LanguagePolish = "Polski";
        public const string LanguageHungarian = "Magyar";
        public const string LanguageRussian = "Русский";
        public const string LanguageBulgarian = "Български";
        public const string LanguageAlbanian = "Shqip";
        public const string LanguageTurkish = "Türkçe";
        public const string LanguageLatvian = "Latviešu";
        public const string LanguageLituanian = "Lietuvių";
        public const string LanguageFinnish = "Suomi";
        public const string LanguageNorvegian = "Norsk";
        public const string LanguageSwedish = "Svenska";
        public const string LanguageKorean = "한국어";

        const string LanguageSection = "Language";

        static Assembly resourceAssembly;
        static string resourceBaseName;
        static string currentLanguage = LANGUAGE_ENGLISH;
        static Dictionary<string, string[]> forms;
        static string[] lastStrings = new string[0];

        /// <summary>
        /// Names the assembly and base name of the language files and loads the file of the
        /// language given; a language without a file falls back to English.
        /// </summary>
        public static void InitializeLanguageManager(Assembly assembly, string baseName, string language)
        {
            resourceAssembly = assembly;
            resourceBaseName = baseName;
            currentLanguage = string.IsNullOrEmpty(language) ? LANGUAGE_ENGLISH : language;
            forms = ReadFile(currentLanguage) ?? ReadFile(LANGUAGE_ENGLISH) ?? new Dictionary<string, string[]>();
        }

        // The texts of the GPS profile wizard's RTK page (form profile_new_5), by their place in the form.
        public static string profile_new_5_text_001 { get { return FormText("profile_new_5", 0); } }
        public static string profile_new_5_text_002 { get { return FormText("profile_new_5", 1); } }
        public static string profile_new_5_text_003 { get { return FormText("profile_new_5", 2); } }

        /// <summary>One string of a form; empty when the language file does not hold it.</summary>
        static string FormText(string form, int index)
        {
            string[] strings;
            if (forms == null || !forms.TryGetValue(form, out strings) || index >= strings.Length)
                return "";
            return strings[index];
        }

        /// <summary>The strings of a form; an empty array when the language file has no such form.</summary>
        public static string[] LoadStrings(string form)
        {
            string[] strings;
            if (forms == null || form == null || !forms.TryGetValue(form, out strings))
                strings = new string[0];
            lastStrings = strings;
            return strings;
        }

        public static string[] LoadStrings(int formId)
        {
            return LoadStrings(formId.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        /// <summary>The first string of each of the named forms.</summary>
        public static string[] LoadStrings(string[] formNames)
        {
            string[] result = new string[formNames.Length];
            for (int i = 0; i < formNames.Length; i++)
            {
                string[] strings = LoadStrings(formNames[i]);
                result[i] = strings.Length > 0 ? strings[0] : "";
            }
            lastStrings = result;
            return result;
        }

        /// <summary>The strings that the last LoadStrings call gave.</summary>
        public static string[] GetLastStrings()
        {
            return lastStrings;
        }

        /// <summary>
        /// A number of its own for one more form that a screen opens, which the screen takes as the
        /// request code of that form; LoadLastFormID gives the last number handed out.
        /// </summary>
        public static int _getNextFormID()
        {
            return System.Threading.Interlocked.Increment(ref lastFormId);
        }

        public static int LoadLastFormID()
        {
            return lastFormId;
        }

        private static int lastFormId;

        /// <summary>
        /// Lists the languages that have a file: their names and suffixes, and the index of the
        /// current one (-1 when it is not among them). The arrays are replaced.
        /// </summary>
        public static void GetLanguagesList(ref string[] languages, ref string[] languageIds, string current, out int index)
        {
            List<string> names = new List<string>();
            List<string> ids = new List<string>();
            foreach (string suffix in AvailableLanguages())
            {
                Dictionary<string, string[]> file = ReadFile(suffix);
                string[] name;
                names.Add(file != null && file.TryGetValue(LanguageSection, out name) && name.Length > 0 ? name[0] : suffix);
                ids.Add(suffix);
            }
            languages = names.ToArray();
            languageIds = ids.ToArray();
            index = ids.IndexOf(current);
        }

        static IEnumerable<string> AvailableLanguages()
        {
            List<string> suffixes = new List<string>();
            if (resourceAssembly == null)
                return suffixes;
            string marker = resourceBaseName + ".";
            foreach (string name in resourceAssembly.GetManifestResourceNames())
            {
                int start = name.IndexOf(marker, StringComparison.Ordinal);
                if (start < 0 || !name.EndsWith(".txt", StringComparison.Ordinal))
                    continue;
                start += marker.Length;
                suffixes.Add(name.Substring(start, name.Length - 4 - start));
            }
            suffixes.Sort(StringComparer.Ordinal);
            return suffixes;
        }

        static Dictionary<string, string[]> ReadFile(string suffix)
        {
            if (resourceAssembly == null)
                return null;
            string ending = resourceBaseName + "." + suffix + ".txt";
            foreach (string name in resourceAssembly.GetManifestResourceNames())
            {
                if (!name.EndsWith(ending, StringComparison.Ordinal))
                    continue;
                using (Stream stream = resourceAssembly.GetManifestResourceStream(name))
                using (StreamReader reader = new StreamReader(stream))
                {
                    return Parse(reader);
                }
            }
            return null;
        }

        static Dictionary<string, string[]> Parse(TextReader reader)
        {
            Dictionary<string, string[]> result = new Dictionary<string, string[]>();
            string form = null;
            List<string> strings = new List<string>();
            string line;
            while ((line = reader.ReadLine()) != null)
            {
                if (line.StartsWith("[", StringComparison.Ordinal) && line.EndsWith("]", StringComparison.Ordinal))
                {
                    if (form != null)
                        result[form] = strings.ToArray();
                    form = line.Substring(1, line.Length - 2);
                    strings.Clear();
                }
                else if (form != null)
                {
                    strings.Add(line.Replace("\\n", "\n"));
                }
            }
            if (form != null)
                result[form] = strings.ToArray();
            return result;
        }
    }
}
