using System;
using Surveying;

namespace MIRITIA.Instruments
{
    /// <summary>
    /// The instruments' words that the station setup report (FieldBookFragment.WriteSetupToReport)
    /// labels the target's columns with. Each word is one of the app's hidden strings
    /// (Surveying.StringTable), taken by its number in its list.
    /// </summary>
    public static class Language
    {
        public enum TPSInstrumentMessagesLanguage { TargetType, PrismConstant }

        public static readonly Words InstrumentMessagesLanguageGlobal = new Words();

        public sealed class Words
        {
            public string GetWord(Enum word)
            {
                return StringTable.GetString2(Convert.ToInt32(word));
            }
        }
    }
}
