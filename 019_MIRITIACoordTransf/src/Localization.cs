/*
 * Holds the shared localized string table, loaded once from ProcLanguageLoadStrings when that
 * handler is set, and otherwise from three built-in English defaults.
 */
using MIRITIA.Core;

namespace MIRITIA.CoordTransf
{
    public class Localization
    {
        /// <summary>
        /// Load language strings
        /// </summary>
        public static OnLanguageStringsEventHandler ProcLanguageLoadStrings;

        public static string[] strList = null;
        /// <summary>
        /// Load strings into the array
        /// </summary>
        public static void LoadStrings()
        {
            // Once strList is filled it is kept, so a handler assigned later has no effect.
            if (strList == null)
            {
                if (ProcLanguageLoadStrings != null)
                {
                    strList = ProcLanguageLoadStrings();
                    return;
                }
                strList = new string[3];
                strList[0] = "** USER **";
                strList[1] = "< not definded >";
                strList[2] = "Grid File has not been found.";
            }
        }
    }
}
