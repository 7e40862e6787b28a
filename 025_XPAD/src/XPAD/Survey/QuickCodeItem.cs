namespace XPAD.Survey
{
    /// <summary>The quick-code pages of the code picker (SelectSurveyCode's tabs after the code list), in tab order.</summary>
    public static class QuickCodeItem
    {
        public const int MANT_CODE = 0;
        public const int SPRE_CODE = 1;
        public const int POST_CODE = 2;
    }
}
