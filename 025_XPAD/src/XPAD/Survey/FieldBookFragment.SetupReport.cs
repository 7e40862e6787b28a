using System;
using MIRITIA.Report;
using Surveying;

namespace XPAD.Survey
{
    public partial class FieldBookFragment
    {
        /// <summary>
        /// A list of the words that the station setup report (WriteSetupToReport) labels its rows
        /// and columns with. Each word is one of the app's hidden strings (Surveying.StringTable),
        /// taken by its number in its list.
        /// </summary>
        private sealed class WordList
        {
            public string GetWord(Enum word)
            {
                return StringTable.GetString2(Convert.ToInt32(word));
            }
        }

        private static readonly WordList TPSMessagesLanguageGlobal = new WordList();
        private static readonly WordList BaseLanguageGlobal = new WordList();
        private static readonly WordList DeviceCommonLanguageGlobal = new WordList();

        private static class Tools
        {
            public static readonly WordList StationBaseLanguageGlobal = new WordList();
            public static readonly WordList BackSightLanguageGlobal = new WordList();
            public static readonly WordList BearingGroundLanguageGlobal = new WordList();
            public static readonly WordList ControlLanguageGlobal = new WordList();
            public static readonly WordList CoordinatesLanguageGlobal = new WordList();
        }

        private enum TPSMessagesLanguage { Hz, V, HV, H, DH, Height, CorrectionAzimuta, ObservedAngle, ObservedDistance, ObservedElevationDifference, NorthStandardDeviation, EastStandardDeviation, ElevationStandardDeviation }
        private enum BaseLanguage { Point, Code }
        private enum DeviceCommonLanguage { Date, Type }
        private enum StationBaseLanguage { Name, Model, Height }
        private enum BackSightLanguage { BackSight }
        private enum BearingGroundLanguage { Bearing }
        private enum ControlLanguage { ControlPoint, ControlPoints }
        private enum CoordinatesLanguage { CoordinateSystem, InstrumentOrientation }

        /// <summary>
        /// The kinds of station setup that the report writes a block for, by the setup modes of
        /// the job (TPSSetup.SetupType) they stand for. As in the text export, a free station
        /// gets the control-point block with its deviations, and a known station the block with
        /// only the azimuth correction.
        /// </summary>
        private enum TPSSetupType
        {
            StationControl = XPAD.Document.TPSSetupMode.FreeStation,
            StationFreeStation = XPAD.Document.TPSSetupMode.FreeStation,
            StationFreeStationFrame = XPAD.Document.TPSSetupMode.FreeStation3D,
            StationFrame = XPAD.Document.TPSSetupMode.tpsStandPoint,
            FreeStation = XPAD.Document.TPSSetupMode.Known,
            BackSight = XPAD.Document.TPSSetupMode.BackSightOrientationZero,
            BearingGround = XPAD.Document.TPSSetupMode.tsmKnownAzimuth
        }

        /// <summary>
        /// The offsets of a measurement that the report writes columns for, by the measure modes
        /// (FieldbookMeasureTPS.MeasureMode) they stand for.
        /// </summary>
        private enum OffsetMode
        {
            OffsetDistance = XPAD.TPSMeasureMode.OffsetDistance,
            OffsetOffset = XPAD.TPSMeasureMode.tmmOffsetOffset,
            OffsetVertical = XPAD.TPSMeasureMode.OffsetVA,
            OffsetReflector = XPAD.TPSMeasureMode.tmmOffsetLine
        }
    }

    /// <summary>The side of its cell that a value of the station setup report is set to.</summary>
    internal enum ReportCellTextAlignment
    {
        Left,
        Right
    }

    /// <summary>
    /// The forms in which the station setup report adds its rows and cells: a row with the
    /// styles of its row and its cells, a cell aligned to one side, and the setup's date and time.
    /// </summary>
    internal static class SetupReportExtensions
    {
        public static void AddRow(this XPADReport report, ReportStyle rowStyle, ReportStyle cellStyle)
        {
            report.AddRow(true, false);
        }

        public static void AddCell(this XPADReport report, ReportCellDataType dataType, string value, ReportStyle style, ReportCellTextAlignment alignment)
        {
            report.AddCell(dataType, value, style);
        }

        public static string DateToStringShort(this DateTime date)
        {
            return MIRITIA.Core.Common.DateToStringShort(date);
        }

        public static string TimeToStringLong(this DateTime date)
        {
            return MIRITIA.Core.Common.TimeToStringLong(date);
        }

        public static string GetWord(this Enum word)
        {
            return StringTable.GetString2(Convert.ToInt32(word));
        }
    }
}
