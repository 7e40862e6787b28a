namespace XPAD
{
    /// <summary>
    /// The fieldbook entries' types as the ASCII export preview tests them (EntityType) before it
    /// reads an entry as the record of that type.
    /// </summary>
    public static class FieldbookConstants
    {
        public static class Types
        {
            /// <summary>The total station monitoring measure's type (FieldbookMeasureMonitorTPS.EntityType).</summary>
            public static readonly int MeasureTPS = new FieldbookMeasureMonitorTPS().EntityType();
        }
    }
}
