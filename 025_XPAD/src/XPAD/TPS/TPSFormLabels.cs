using System;

namespace XPAD.TPS
{
    /// <summary>
    /// The strings of the "TPS" form by the names that the prism lock reads them under: each name
    /// stands for the form's line at its place in Keys, an empty string when the language file
    /// has no such line.
    /// </summary>
    internal class TPSFormLabels
    {
        static readonly string[] Keys =
        {
            "OPERATION_MEASURE_DISTANCE", "USE_360_PRISM", "MESSAGE_PERMIT_CHANGE_PRISM", "MESSAGE_UNLOCK_PRISM",
            "MESSAGE_USE_GPS", "MESSAGE_ESTABLISH_LOCK", "MESSAGE_PLEASE_WAIT"
        };

        readonly string[] strings;

        public TPSFormLabels(string[] strings)
        {
            this.strings = strings;
        }

        public string this[string key]
        {
            get
            {
                int index = Array.IndexOf(Keys, key);
                return index >= 0 && index < strings.Length ? strings[index] : "";
            }
        }
    }
}
