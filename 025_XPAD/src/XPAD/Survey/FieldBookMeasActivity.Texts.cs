namespace XPAD.Survey
{
    public partial class FieldBookMeasActivity
    {
        /// <summary>The names of the positions of the screen's texts in the strings it loads from the language file.</summary>
        private static class CConst
        {
            public const int c_PointMeasure = 0;
            public const int c_Point = 1;
            public const int c_Code = 2;
            public const int c_Sketch = 3;
            public const int c_GPSQuality = 4;
            public const int c_DistDist = 5;
            public const int c_GPS = 6;
            public const int c_AlignMeasure = 7;
            public const int c_TPSMeasure = 8;
            public const int c_SurveyPoint = 9;
            public const int c_Warning = 10;
            public const int c_InvalidPointName = 11;
            // The survey option bit that makes every point name unique: the first bit after TSurveyOptions' own.
            public const TSurveyOptions cm_PointnamesAllways = (TSurveyOptions)0x40000;
            public const int c_WarningPointname = 13;
            public const int c_ActivatePointAverage = 14;
            // The separator between the point's values as GetPointData joins them.
            public const string c_UnitNone = ";";
            public const int c_OverwritePoint = 16;
        }

        /// <summary>
        /// The extras of this screen's intent and result: the index of the field book entry and
        /// whether the screen stays open. The callers' keys are hidden (StringTable), so these are
        /// plain names of this build.
        /// </summary>
        private static class AConst
        {
            public const string PARAM_LAYER = "_layer";
            public const string PARAM_FINISHED = "_finished";
        }

        /// <summary>The entry index taken when the intent gives none: the first.</summary>
        private static class TLayer
        {
            public const int DefaultLayer = 0;
        }

        /// <summary>The request code of the keyboard that names a sketch's text.</summary>
        private const int REQUEST_FIELDCODE_SETTINGS = 4;

        // The page titles that the screen reads by name, after the positions above.
        private const int GPSSettingWithPara = 17;
        private const int GPSSettingLeft = 18;
        private const int TPSOffsetPoint1H_A = 19;
        private const int SurveyPointH_A = 20;
        private const int TPSOffsetPointV_A = 21;
        private const int SurveyPointV_A = 22;
        private const int F1 = 23;
        private const int F2 = 24;
        private const int SurveyPointH_V = 25;
        private const int TPSOffset = 26;
    }

    /// <summary>The positions of the code page's texts in the measure screen's strings, after the screen's own.</summary>
    internal enum TSurveyCodeStr
    {
        scsFieldEntityPt = 27,
        scsFieldEntityPtDescription = 28,
        scs3DArtwork = 29,
        scsEnterText = 30
    }
}
