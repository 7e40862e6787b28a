namespace XPAD.Survey
{
    public partial class JobSurveyDataActivity
    {
        /// <summary>
        /// The request code under which the code selection screen (SelectSurveyCode) opens job
        /// survey data and reloads its pages when it returns; apart from SelectSurveyCode's own codes (100-102).
        /// </summary>
        public const int CALL_QUICK_CODE = 103;
    }
}
