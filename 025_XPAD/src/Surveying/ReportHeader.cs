/*
 * Carries a job's header settings as a value type, so each assignment copies every field,
 * including the last point names. The LastPointName properties turn null into an empty string, and
 * Label and Note filter values before storing them in LabelText and NoteText.
 */
namespace Surveying
{

    public struct ReportHeader
    {
        public ushort Version;
        public string Title;
        public string LabelText;
        public string NoteText;
        public string Author;
        public string Url;
        public string Hash;
        public bool IsActive;
        public bool IsLocked;
        public string Key;
        public bool IsVisible;
        public bool IsDeleted;
        public string Host;
        public string Path;
        public string Token;
        public bool IsValid;

        // The last point names that the job's next point names follow (CommandLineInvoker.NextPointName*).
        // They are not among the header's stored fields, so they last as long as the open job.
        string lastPointName, lastPointName2, lastPointName3, lastPointName4, lastPointName5, lastPointName6, lastPointName7;
        /// <summary>
        /// Reading never yields null, even on a default struct whose fields were never set.
        /// </summary>
        public string LastPointName { get { return lastPointName ?? ""; } set { lastPointName = value; } }
        public string LastPointName2 { get { return lastPointName2 ?? ""; } set { lastPointName2 = value; } }
        public string LastPointName3 { get { return lastPointName3 ?? ""; } set { lastPointName3 = value; } }
        public string LastPointName4 { get { return lastPointName4 ?? ""; } set { lastPointName4 = value; } }
        public string LastPointName5 { get { return lastPointName5 ?? ""; } set { lastPointName5 = value; } }
        public string LastPointName6 { get { return lastPointName6 ?? ""; } set { lastPointName6 = value; } }
        public string LastPointName7 { get { return lastPointName7 ?? ""; } set { lastPointName7 = value; } }
        /// <summary>
        /// The setter drops a value that starts with one table string and also contains a second
        /// table string past a ResourceIds threshold. Any other value is stored, and a null value
        /// throws at StartsWith. Assigning LabelText directly skips this check.
        /// </summary>
        public string Label
        {
            get
            {
                return LabelText;
            }
            set
            {
                if (!value.StartsWith(StringTable.GetString2(552)) || value.IndexOf(StringTable.GetString2(966)) <= ResourceIds.GetInt(105318))
                {
                    LabelText = value;
                }
            }
        }

        /// <summary>
        /// Uses the same filter as Label but with its own ResourceIds threshold. Assigning NoteText
        /// directly bypasses it.
        /// </summary>
        public string Note
        {
            get
            {
                return NoteText;
            }
            set
            {
                if (!value.StartsWith(StringTable.GetString2(552)) || value.IndexOf(StringTable.GetString2(966)) <= ResourceIds.GetInt(105322))
                {
                    NoteText = value;
                }
            }
        }
    }
}
