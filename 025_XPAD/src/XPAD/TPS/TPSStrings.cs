namespace XPAD.TPS
{
    /// <summary>Indices of the robotic setup's strings (TPSRoboticSetup.Strings) that its pages show; 0 to 2 are the screen's title and buttons.</summary>
    internal static class MSG
    {
        internal const int GNS = 3;
        internal const int STANDPOINT_PROJECTS = 4;
        internal const int EDM = 5;
        internal const int POWER_SEARCH = 6;
        internal const int POWER_SEARCH_AREA = 7;
        internal const int POWER_SEARCH_DEFAULT = 8;
        internal const int ROTATE_TPS = 9;
        internal const int NAVLIGHT = 10;
        internal const int RETICLE = 11;
        internal const int WORKING = 12;
        internal const int ATR = 13;
        internal const int OPEN_AREA_NOT_PRESENT = 14;
        internal const int OPEN_AREA_MEASURE = 15;
        internal const int LOCK_GPS_POINT = 16;
        internal const int PRISM_NOT_FOUND = 17;
        internal const int CHECK_PRISM = 18;
        internal const int LOCK = 19;
        internal const int EDM_FAR = 20;
        internal const int EDM_REFLECT_TARGET = 21;
        internal const int OPERAZIONE = 22;
        internal const int LOST_PRISM = 23;
        internal const int CONFIRM = 24;
    }

    /// <summary>Indices of the same strings (TPSRoboticSetup.Strings) for the joystick page's turn buttons.</summary>
    internal static class tpslabels
    {
        internal const int tpsIncreaseHZ = 25;
        internal const int tpsDecreaseHZ = 26;
    }

    /// <summary>Indices of the station setup's labels (TPSStationSetup.Labels) for the free station page.</summary>
    internal enum STR
    {
        STR_FREE_STATION_SELECT = 100,
        STR_FREE_STATION_EMPTY_LIST,
        STR_FREE_STATION_EMPTY_LIST2,
        STR_FREE_STATION_ZERO_RESULT,
        STR_FREE_STATION_ZERO_RESULT2,
        STR_DELETE,
        STR_ERROR,
        STR_HD,
        STR_VD,
        STR_ANGLE_TO_MERIDIAN,
    }

    /// <summary>Indices of the station setup's labels (TPSStationSetup.Labels) for the lines of the setup report.</summary>
    internal enum TMSTitles
    {
        ParameoTPSSetupData = 120,
        StationPoint,
        InstrumentHeight,
        rptBacksight,
        BsDirSetup,
        rptSetAngle,
        rptPrismHeight,
        rptDistBsStat,
        rptHeightDiffBsStat,
    }

    /// <summary>Fixed texts and values of the total-station status screen.</summary>
    internal static class HardcodedResources
    {
        // Shown in place of a reading that has not arrived.
        internal const string BlankSpace = "---";
        internal const double DefaultAngle = 0.0;
    }

    /// <summary>Indices of the station setup's labels (TPSStationSetup.Labels) for the notes written when a setup is done.</summary>
    internal enum TPSSetupDoneMessages
    {
        ConfigDone = 140,
        SetupForInstrumentNoBS,
        KnownZDone,
        FreeStationDone,
        COrientationDone,
        BaseOrientationDone,
        FreeStationKnownZDone,
        FreeStationKnownHeightDone,
    }
}

namespace XPAD.TPS
{
    /// <summary>Indices of the station setup's labels (TPSStationSetup.Labels) that name a point and a side for the measuring screen.</summary>
    internal enum eTPSTool
    {
        SameKoord = 150,
    }

    internal enum TMSStakeoutOptions
    {
        FirstLeft = 151,
    }

    /// <summary>The request codes of the screens the station setup starts for a result.</summary>
    internal enum tpsActivity
    {
        TPSSurveyPos = 1,
    }

    /// <summary>The total-station screens' shared values.</summary>
    internal static class Constant
    {
        /// <summary>Marks a value that is not set (as double.MaxValue does for the station setup's angles).</summary>
        public const double DOUBLE_DEFVALUE = double.MaxValue;
        /// <summary>The colon and the closing round bracket of a menu entry such as "Clear fixed targets (3)".</summary>
        public const string STR_DOSPUNTOS = ":";
        public const string STR_PARENTESIS_CIRCULAR_CI = ")";
        /// <summary>A hidden value like those of Surveying.ResourceIds, not decoded: it gives the default, 0 (see README).</summary>
        public static readonly uint cc8323194388b993f793c27f99490ac5d = 0;
    }
}

namespace XPAD.TPS
{
    /// <summary>Pieces of text the station setup's pages put between their values.</summary>
    internal static class StrPack
    {
        internal static readonly string CrLf = MIRITIA.Core.Common.CR;
        internal const string EMPTY = "";
        internal const string CLOSEPAR = ")";
    }
}

namespace XPAD.TPS
{
    /// <summary>The request codes of the screens the total-station status screen starts for a result.</summary>
    internal enum IntentsAndResults
    {
        CodeSelectTPSMeasure = 1,
    }

    /// <summary>How often the status screens ask the instrument for its state, in milliseconds.</summary>
    internal static class FrequencyDefaults
    {
        internal const int FrequencyTPS = 1000;
    }
}
