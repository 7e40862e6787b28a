using MIRITIA.Instruments.GPS;
using XPAD;

namespace Surveying
{
    /// <summary>
    /// The names that the job's text file (SurveyExporter's writers and LoadFile's readers) is
    /// read and written by. Where the writer gives the same thing from StringTable, the name hands
    /// on to that entry; the marks that the readers switch on must be constants, so they are plain
    /// distinct values (README lists them).
    /// </summary>
    internal partial class SurveyExporter
    {
        /// <summary>The separator of a line's fields: the writer's plain lines ("-POINT;",
        /// "-POINTDATA;EPOCHS;") end their fields with ';'.</summary>
        private static class Constantes
        {
            public const char c_sepMessageChar = ';';
        }

        /// <summary>The number formats of the standard format's point lines, as the exporter's
        /// plain GPS lines give them: four decimals for a length, nine for a latitude or longitude.</summary>
        private static class Constants
        {
            public const string DataSchema_DecimalDigit = "F4";
            public const string DataSchema_LatLon_0 = "F9";
        }

        /// <summary>Where a settings field holds its mark and where its value starts (right
        /// after the mark).</summary>
        private static class XPADConstants
        {
            public const int SectionMarkStart = 0;
            public const int SectionMarkSubLength = 2;
            public const int KeyValueStart = SectionMarkSubLength;
        }

        /// <summary>The marks of the settings fields (axis names, elevation and scale, the
        /// localization modes, the reference station): case labels, so plain numbered marks.</summary>
        private static class XPADPropertyNames
        {
            public const string LAYER_OPTIONS_COORDINATE_SYSTEM_NORTHING = "01";
            public const string LAYER_OPTIONS_COORDINATE_SYSTEM_EASTING = "02";
            public const string LAYER_OPTIONS_COORDINATE_SYSTEM_ELEVATION = "03";
            public const string LAYER_OPTIONS_COORDINATE_SYSTEM_ORDER = "04";
            public const string LAYER_OPTIONS_FEATURES_SETTINGS_AVERAGE_ELEVATION_IS_VALUE = "05";
            public const string LAYER_OPTIONS_FEATURES_SETTINGS_AVERAGE_ELEVATION_DOUBLE_VALUE = "06";
            public const string LAYER_OPTIONS_FEATURES_SETTINGS_SCALE_FACTOR_IS_VALUE = "07";
            public const string LAYER_OPTIONS_FEATURES_SETTINGS_SCALE_FACTOR_DOUBLE_VALUE = "08";
            public const string LAYER_OPTIONS_LOCALIZATION_HORIZ_MODE = "09";
            public const string LAYER_OPTIONS_LOCALIZATION_VERT_MODE = "10";
            public const string LAYER_OPTIONS_LOCALIZATION_LOCATION_MODE_NAME = "11";
            public const string LAYER_OPTIONS_LOCALIZATION_LOCATION_MODE_LATITUDE = "12";
            public const string LAYER_OPTIONS_LOCALIZATION_LOCATION_MODE_LONGITUDE = "13";
            public const string LAYER_OPTIONS_LOCALIZATION_LOCATION_MODE_ELEVATION = "14";
            public const string LAYER_OPTIONS_LOCALIZATION_LOCATION_MODE_ADDRESS = "15";
        }

        /// <summary>The settings values, as the writer (WriteSettings, WriteLocalizationSettings) gives them:
        /// the on flag, the XY order and the horizontal and vertical modes' labels.</summary>
        private static class XPADPropertyValues
        {
            public static string ON { get { return StringTable.GetString2(2815); } }
            public static string XY { get { return StringTable.GetString2(29927); } }
            public static string HORIZ_MODE_GPS { get { return StringTable.GetString2(29957); } }
            public static string HORIZ_MODE_CAMERA2D { get { return StringTable.GetString2(29970); } }
            public static string HORIZ_MODE_PHYSENS { get { return StringTable.GetString2(29981); } }
            public static string HORIZ_MODE_LINECHAIN { get { return StringTable.GetString2(29998); } }
            public static string VERT_MODE_GPS { get { return StringTable.GetString2(30023); } }
            public static string VERT_MODE_ELEV_2D { get { return StringTable.GetString2(30034); } }
            public static string VERT_MODE_ELEVCAMERA { get { return StringTable.GetString2(30045); } }
        }

        /// <summary>The tags of the standard format's point and note lines: they stand with the
        /// format's other tags, which the code reads from StringTable, so they are empty here.</summary>
        private static class TDataChuncks
        {
            public const string TXPADD_POINT = "";
            public const string TXPADD_NOTE = "";
        }

        /// <summary>The fieldbook entries' types that WriteFieldbook tells apart: the numbers that
        /// each record's EntityType gives (the same entries, so they compile where the records'
        /// files are still out of the build).</summary>
        private static class TFieldbookType
        {
            public static int TFieldbookNote { get { return ResourceIds.GetInt(116398); } }
            public static int TFieldbookMeasureGPS { get { return ResourceIds.GetInt(117174); } }
            public static int TFieldbookMeasureGPSDistDist { get { return ResourceIds.GetInt(117454); } }
            public const int TFieldbookMeasureGPSAlignOffset = (int)FieldbookIDs.MeasureGPSAlignOffsetRecord;
            public const int TFieldbookMeasureTPS = (int)FieldbookCadType.EtFBTPS;
            public static int TFieldbookTPSSetup { get { return ResourceIds.GetInt(118786); } }
        }

        /// <summary>The cave notes' kinds: no screen makes such a note, so they lie past every
        /// FieldbookNoteType member.</summary>
        private static class TNoteStyle
        {
            public const FieldbookNoteType TNoteCaveAlarm = (FieldbookNoteType)3;
            public const FieldbookNoteType TNoteCaveGPSBoreHole = (FieldbookNoteType)4;
            public const FieldbookNoteType TNoteCaveRenameStation = (FieldbookNoteType)5;
        }

        /// <summary>A GPS measure's states and fix qualities as the receiver log lines name them.</summary>
        private static class Measure
        {
            /// <summary>The point has grid coordinates.</summary>
            public const MeasureGPSState STATE_XYZ = MeasureGPSState.PositionXYZ;

            public static class qualityGPS
            {
                // FIX and FLOAT without RTK: the precise point solution, converged or converging.
                public const GPSFixQuality FIX = GPSFixQuality.PPP;
                public const GPSFixQuality FIXFAST = GPSFixQuality.fqQuickFix;
                public const GPSFixQuality FIXRTK = GPSFixQuality.fqRTKFixed;
                public const GPSFixQuality FLOAT = GPSFixQuality.PPPConv;
                public const GPSFixQuality FLOATRTK = GPSFixQuality.fqRTKFloat;
            }
        }
    }
}
