namespace XPAD.Survey
{
    /// <summary>Intent extras and view tags that the point input panel hands to the screens it opens.</summary>
    public static class XUtils
    {
        /// <summary>The point-selection mode handed to the drawing screen (a TpModeToSelectPoint).</summary>
        public const string PARAM_MODE = "_mode";
        /// <summary>The proposed point name, under the key GPSSurveyPos reads it by (PARAM_POINTNAME).</summary>
        public const string PARAM_TEXT = "_pointname";
        /// <summary>The proposed point name, as TPSSurveyPos reads it.</summary>
        public const string PARAM_FROM_WHERE = "POINT_NAME";
        /// <summary>Tag of a panel's point-name edit.</summary>
        public const string TAG_PANELINPUT_NAME = "_panelinput_name";
    }
}
