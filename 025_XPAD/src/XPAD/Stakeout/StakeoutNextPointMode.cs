namespace XPAD.Survey
{
    /// <summary>
    /// How the next point to stake out is picked from the job's list: by hand, the nearest to the
    /// current position, or the next or previous one in the list (SurveyDocument.GetNextPointToStakeout).
    /// </summary>
    public enum StakeoutNextPointMode
    {
        NoMode = 0,
        spmNearest = 1,
        spmNext = 2,
        spmPrevious = 3,
        NextPointToStakeoutMode_Manual = NoMode,
        NextPointToStakeoutMode_Distance = spmNearest,
        NextPointToStakeoutMode_WorkingOrder = spmNext,
        NextPointToStakeoutMode_InsertionOrder = spmPrevious,
    }
}
