namespace XPAD.Survey
{
    public partial class HiddenPointsAlignOff_ResultFragment
    {
        /// <summary>
        /// The drawing values that the result's plan and map read under Settings (no file of the
        /// app holds them): the lines' style is the plain default (0, a continuous line in the
        /// view's first style), and the CAD option that widens lines is the one the drawing screen
        /// widens them by, with its factor (XCad4DActivity: AllLinesOneWidth, 2).
        /// </summary>
        private static class Settings
        {
            public const short LOBM_APP_DEF_LINETYPE = 0;
            public const short LOBM_LTYPEINDEX_BYLAYER = 0;
            public const XPAD.CAD.CADOptions UOPT_SHOW_SYMB_ALT = XPAD.CAD.CADOptions.AllLinesOneWidth;
            public const int LINE_WIDTH_FACTOR = 2;
        }
    }
}
