namespace XPAD.Survey
{
    public partial class FieldBookMeasActivity
    {
        /// <summary>The names of the positions of the screen's texts in the strings it loads from the language file.</summary>
        private static class CConst
        {
            public const int c_zxcvPointMeasure = 0;
            public const int c_zxcvPoint = 1;
            public const int c_zxcvCode = 2;
            public const int c_zxcvSketch = 3;
            public const int c_zxcvGPSQuality = 4;
            public const int c_zxcvDistDist = 5;
            public const int c_zxcvGPS = 6;
            public const int c_zxcvAlignMeasure = 7;
            public const int c_zxcvTPSMeasure = 8;
            public const int c_zxcvSurveyPoint = 9;
            public const int c_zxcvWarning = 10;
            public const int c_zxcvInvalidPointName = 11;
            public const int cm_PointnamesAllways = 12;
            public const int c_zxcvWarningPointname = 13;
            public const int c_zxcvActivatePointAverage = 14;
            public const int c_zxcvUnitNone = 15;
            public const int c_zxcvOverwritePoint = 16;
        }
    }
}
