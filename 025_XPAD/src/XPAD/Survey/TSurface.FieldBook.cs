namespace XPAD.Surfaces
{
    public partial class TSurface
    {
        /// <summary>
        /// The job data screen's mode in which the field book lists its notes and opens an entry's menu
        /// on a tap (else it filters the entries to pick from). The points lists test their same
        /// mode with hidden values, which give 0: it is the screen's plain mode, Points (0).
        /// </summary>
        public static class SurveyStepInfo
        {
            public const XPAD.Survey.JobSurveyDataType คะแนนเทียบพิกัด = XPAD.Survey.JobSurveyDataType.Points;
        }
    }
}
