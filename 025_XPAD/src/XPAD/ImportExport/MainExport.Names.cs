namespace XPAD.ImportExport
{
    public partial class MainExport
    {
        /// <summary>The two versions of the LSS report, in the order its menu (ShowLssMenu) lists them.</summary>
        enum YearExport { Year_2007 = 0, Year_2012 = 1 }

        /// <summary>
        /// The captions of the export pages (the formats of the job and the drawing formats), at
        /// the places after EXPORTSTANDARD_en.FILENAME in the screen's language form; empty where the
        /// form does not hold them.
        /// </summary>
        internal string[] TabsCaption
        {
            get
            {
                string[] captions = new string[2];
                for (int i = 0; i < captions.Length; i++)
                    captions[i] = messages != null && EXPORTSTANDARD_en.FILENAME + 1 + i < messages.Length ? messages[EXPORTSTANDARD_en.FILENAME + 1 + i] : "";
                return captions;
            }
        }
    }
}
