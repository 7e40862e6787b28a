/*
 * Holds the shared table of user-facing dialog strings that the file dialogs index by position.
 * SetStrings fills the table once, from the ProcLanguageLoadStrings callback when one is assigned,
 * or otherwise from built-in English defaults; later calls leave it untouched.
 */
namespace MIRITIA.FileDialogs
{
    public enum FileDataType
    {
        File,
        Message
    }

    public delegate string[] OnLanguageStringsEventHandler();

    public class FileDialogs
    {
        #region Public static properties

        /// <summary>
        /// Supplies localized strings in the same index order as the defaults; it must be assigned
        /// before the first SetStrings call to take effect.
        /// </summary>
        public static OnLanguageStringsEventHandler ProcLanguageLoadStrings;

        /// <summary>
        /// Stays null until SetStrings runs, so readers such as the folder activity call SetStrings
        /// first.
        /// </summary>
        public static string[] strList = null;

        public static void SetStrings()
        {
            if (FileDialogs.strList == null)
            {
                if (FileDialogs.ProcLanguageLoadStrings != null)
                {
                    FileDialogs.strList = FileDialogs.ProcLanguageLoadStrings.Invoke();
                }
                else
                {
                    // Indices are fixed: 6 is the folder dialog title and 7 prefixes the
                    // load-error toast.
                    FileDialogs.strList = new string[14];
                    FileDialogs.strList[0] = "Select file";
                    FileDialogs.strList[1] = "File name";
                    FileDialogs.strList[2] = "Cloud Server";
                    FileDialogs.strList[3] = "File already exists.";
                    FileDialogs.strList[4] = "Do you want to overwrite existing file?";
                    FileDialogs.strList[5] = "No files available.";
                    FileDialogs.strList[6] = "Select folder";
                    FileDialogs.strList[7] = "Problem retrieving contents of";
                    FileDialogs.strList[8] = "Save file";

                    FileDialogs.strList[9] = "Name descending";
                    FileDialogs.strList[10] = "Order by";
                    FileDialogs.strList[11] = "Date ascending";
                    FileDialogs.strList[12] = "Date descending";
                    FileDialogs.strList[13] = "Name ascending";

                }
            }
        }
        #endregion
    }
}
