namespace XPAD.Catasto
{
    /// <summary>
    /// Where dlgSavePF saves the checked fiducial points, and what a saved row holds when the
    /// province's archive has no record of the point: the folder of the cadastral archives (the one
    /// the fiducial points screen opens them from), the code of the archive of saved points, its
    /// table, and the table's column defaults.
    /// </summary>
    public static class Constants_Catasto
    {
        public static string CV_DBTAF_FILE { get { return Surveying.StringTable.GetString2(49401); } }
        public const string CV_DBTAF_FILE_TAX = "TAX";
        public const string CV_DBTAF_TABLEPF = DBTaf.TABLE_TAF;
        public const string CV_PART_DEFAULT = "", CV_DEFCATA_DEFAULT = " ", CV_DEFCAUAT_DEFAULT = " ";
        public const int CV_ATTCATA_DEFAULT = 0, CV_ATTCAUAT_DEFAULT = 0;
    }
}
