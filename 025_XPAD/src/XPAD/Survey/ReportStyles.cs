namespace XPAD.Survey
{
    /// <summary>
    /// Positions in the field book report's style list (XPADReport.StyleData), as the station
    /// setup writer reads them: the number in each name is the position that BuildReportStyles and
    /// WriteLocalizationReport give the style by the order they add it (12 is the localization's
    /// empty-cell style).
    /// </summary>
    internal static class ReportStyles
    {
        public const int Cell4 = 4;
        public const int Header5 = 5;
        public const int Data6 = 6;
        public const int Cell6 = 6;
        public const int Data7 = 7;
        public const int Header7 = 7;
        public const int Cell8 = 8;
        public const int Data10 = 10;
        public const int Row10 = 10;
        public const int Data11 = 11;
        public const int Row11 = 11;
        public const int Data12 = 12;
        public const int Row12 = 12;
    }
}
