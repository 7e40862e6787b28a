using MIRITIA;

namespace XPAD.Catasto
{
    /// <summary>
    /// The app's words by number within a form of its language files (DatiStatistici's default
    /// qualification is word 1182 of form "LOR"); empty where the language file holds no such word.
    /// </summary>
    public static class XPWLanguageDictionary
    {
        public static string GetString(string id, string form)
        {
            string[] words = LanguageManager.LoadStrings(form);
            int index;
            return int.TryParse(id, out index) && index >= 0 && index < words.Length ? words[index] : "";
        }
    }
}
