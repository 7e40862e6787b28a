namespace XPAD.Survey
{
    /// <summary>What a multiple selection in the job survey data lists is made for (JobSurveyDataActivity.ActiveSelectionMode).</summary>
    public enum MultiSelectCommand
    {
        None = 0,
        export_txt = 1,
        export_dxf = 2,
        inv_append_rp_pf = 3,
    }
}
