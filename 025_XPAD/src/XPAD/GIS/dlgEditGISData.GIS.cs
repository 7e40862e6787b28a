namespace XPAD.GIS
{
    public partial class dlgEditGISData
    {
        // Extras the editor reads whose callers do not set them yet (the point to start from, and
        // whether the finish buttons show): their own names.
        public const string PARAM_ISPOINTSETTING = "_isPointSetting";
        public const string PARAM_BUTFINISHVISIBLE = "_butFinishVisible";

        /// <summary>The bottom bar's buttons by position (back, get data, send data, next).</summary>
        static class TBOTTOMBAR_BUTTON
        {
            internal const int BUTTON_2 = 2, BUTTON_3 = 3;
        }
    }
}

namespace XPAD.Survey
{
    /// <summary>The request code under which the GIS editor opens the survey's points list.</summary>
    public enum TREQUESTS
    {
        Survey = 1
    }
}
