namespace XPAD.Survey
{
    /// <summary>The job file's record type of the survey settings (SurveySettings.Save).</summary>
    public enum TDBCodes : short
    {
        // Past the record types that the job's opening reads (ReadRecord00-40) and those of 41-43.
        DBSurveySetting = 44,
    }
}
