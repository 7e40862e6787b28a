namespace XPAD.Survey
{
    public partial class FieldBookFragment
    {
        /// <summary>
        /// The report writers read their column and row labels as ColumnLabels.Labels: the strings
        /// of the hosting screen (JobSurveyDataActivity.PageTitles).
        /// </summary>
        private JobSurveyDataActivity ColumnLabels { get { return SurveyActivity; } }
    }

    public partial class JobSurveyDataActivity
    {
        internal string[] Labels { get { return PageTitles; } }
        /// <summary>The name of the field book's report written beside the job: the job's report name.</summary>
        internal string SurveyMeasureReportFileName { get { return Surveying.CommandLineInvoker.ReportFileName; } }
    }
}
