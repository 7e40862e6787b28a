namespace XPAD.CAD
{
    /// <summary>
    /// The drawing info screen's own values: the extras it hands the point entry screen that the
    /// entry screen does not read (their own names), the size a symbol takes when the entry screen
    /// gives none, and the separator of an info row's texts as the drawing screen writes the rows
    /// (AppendPointLines).
    /// </summary>
    internal static class XPADConstantes
    {
        public const string PARAM_INCLUDEATTR = "_includeAttr";
        public const string PARAM_SUCCESIVE = "_successive";

        /// <summary>A symbol drawn at its own size.</summary>
        public const float PointMinSymbolSize = 1f;

        public static readonly string PARAM_SEP = Surveying.StringTable.GetString2(2983);
    }
}
