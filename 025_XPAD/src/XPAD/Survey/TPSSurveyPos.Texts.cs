namespace XPAD.Survey
{
    public partial class TPSSurveyPos
    {
        /// <summary>The names of the positions of the screen's texts in the message texts it loads from the language file.</summary>
        private enum StringTPS
        {
            IDS_TARGET_HEIGHT = 0,
            IDS_RESET = 1,
            IDS_ANGLES = 2,
            IDS_DISTANCE = 3,
            IDS_X = 4,
            IDS_Y = 5,
            IDS_Z = 6,
            IDS_MEASURE_MODES = 7,
            IDS_MEASURE_MODE = 8,
            IDS_INTERNAL = 9,
            IDS_REFLECTORLESS = 10,
            IDS_EDM_MODE = 11,
        }
    }
}
