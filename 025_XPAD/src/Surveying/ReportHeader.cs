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
        /// <summary>
        /// The setter drops values that fail the check without raising an error, so a read after a
        /// set may return the older text.
        /// </summary>
        public string Label
        {
            get
            {
                return LabelText;
            }
            set
            {
                // A null value throws here, because StartsWith is called on it.
                if (!value.StartsWith(StringTable.GetString2(552)) || value.IndexOf(StringTable.GetString2(966)) <= ResourceIds.GetInt(105318))
                {
                    LabelText = value;
                }
            }
        }

        public string Note
        {
            get
            {
                return NoteText;
            }
            // Note uses the same rule as Label but with its own index limit. Because this is a
            // struct, setting it on a copy leaves the original unchanged.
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
