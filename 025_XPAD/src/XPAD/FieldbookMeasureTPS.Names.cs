namespace XPAD
{
    public partial class FieldbookMeasureTPS
    {
        /// <summary>The layout version its Save writes: the newest, so Load reads every field back.</summary>
        const ushort kRECORD_CODE = MIRITIA.Constants.kVersReflInfo;

        /// <summary>The language forms (by number) of the target types' and the measure types' names.</summary>
        static class Language
        {
            public const int izLS040 = 40;
            public const int izLS055 = 55;
        }
    }

    /// <summary>The entity type of a total-station measure (EntityType), the code the exporters of 026 compare it with.</summary>
    public enum FieldbookCadType
    {
        EtFBTPS = FieldbookMeasure.FieldbookMeasure_TPS
    }

    /// <summary>
    /// The measure types that the survey hands the exporters (External_MeasBookType): the
    /// fieldbook entities' types, as 026's ImportExport codes them (RECTYPE_FBMEASUREGPS,
    /// RECTYPE_FBMEASURETPS); no entry has the invalid type.
    /// </summary>
    public static class FieldbookMeasure
    {
        public const int FieldbookMeasure_Invalid = -1;
        public const int FieldbookMeasure_GPS = 302;
        public const int FieldbookMeasure_TPS = 306;
    }

    /// <summary>The state handed out for a measure that has none (no state flag set).</summary>
    public static class MeasureState
    {
        public const int State_Undef = 0;
    }
}

namespace MIRITIA
{
    public static partial class Constants
    {
        /// <summary>The length of the ray drawn for a total-station azimuth with no target point.</summary>
        public const double kTPSMaxDistance = 1000.0;
        /// <summary>A millimetre, in metres: a shorter sight gives no vertical angle.</summary>
        public const double kTPSMillimeter = 0.001;
        /// <summary>
        /// The layout versions of a total-station measure record that added, in turn, the
        /// instrument and target models, the prism constant and PPM, the stakeout point, and the
        /// prism aim mode.
        /// </summary>
        public const ushort kVersOffset = 1, kVersPrismInfo = 2, kVersPrismInfo2 = 3, kVersReflInfo = 4;
        /// <summary>The handle of a record not yet stored: the one a new entity starts with (CadEntity).</summary>
        public static readonly long kIDNone = Surveying.ResourceIds.GetInt(41360);
        /// <summary>The length given when a measure record is appended (the standard record's).</summary>
        public const uint kLEN_RECORD = Surveying.RecordFile.MIN_STD_REC;
    }
}
