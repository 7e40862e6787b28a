namespace MIRITIA
{
    /// <summary>
    /// The numbers the road axis builder (TAxisList) works with: a right angle, the length under
    /// which a segment counts as none, and the height that marks a vertical vertex without curve.
    /// </summary>
    public static partial class Constants
    {
        public const double PI_05 = System.Math.PI / 2.0;
        public const double ZERO = 0.0;
        public const double INFINITO = double.PositiveInfinity;
        /// <summary>The separator of the column titles in a stakeout report's label.</summary>
        public const char SEP_CHAR = ';';
    }
}

namespace XPAD.Roads
{
    /// <summary>
    /// The smallest step in X between two vertices of a cross-section surface that tells which way
    /// the surface runs (TAxisList); shorter steps are passed over.
    /// </summary>
    public static class XKeyData
    {
        public const double NORD_OVEST_TOLLERANCE = 0.001;
    }
}

namespace XPAD.Roads
{
    /// <summary>The bottom padding (pixels) of the offset page's "+" labels (OffsetFragment).</summary>
    public static class NXPad
    {
        public const int iFDP = 0;
    }

    /// <summary>The request code under which the offset page opens the cross-section screen.</summary>
    public static class StaticValues
    {
        public const int REQUEST_ACTIVITY_SHOW_CROSSSECTIONSCREEN = 7010;
    }
}

namespace XPAD.Roads
{
    /// <summary>
    /// The extras with which the station page of the road stakeout (StationFragment) opens the
    /// position screens: the code key is the GPS position screen's own; the store command's value
    /// asks for the position only, without storing a point.
    /// </summary>
    public static class dlgSurveyPos
    {
        public const string SURVEYPOS_CODE = XPAD.Survey.GPSSurveyPos.PARAM_CODE;
        public const string SURVEYPOS_STAKEOUT = "_stakeout";
        public const string SURVEYPOS_STORE_CMD = "_storeCmd";
        public const int SURVEYPOS_GETONLY = 0;
        public const string SURVEYPOS_SHOW_PROGRESS = "_showProgress";
        public const string SURVEYPOS_USE_LEVELER = "_useLeveler";
        public const string SURVEYPOS_CHANGE_POINT_CODE = "_changePointCode";
    }

    /// <summary>The request codes under which the station page starts the position and station list screens.</summary>
    public static class dlgStakeoutAxis
    {
        public const int XDLG_RILIEVO_TPS_REQUEST_CODE = 7011;
        public const int XDLG_RILIEVO_GPS_REQUEST_CODE = 7012;
        public const int XDLG_ELENCO_STATIONS_REQUEST_CODE = 7013;
    }
}
