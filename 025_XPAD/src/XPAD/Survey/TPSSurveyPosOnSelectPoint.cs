namespace XPAD.Survey
{
    /// <summary>
    /// Called by the total-station survey screen with the point picked in its point input
    /// (TPSSurveyPos.OnSelectPoint), so that a station setup can take it.
    /// </summary>
    public delegate void TPSSurveyPosOnSelectPoint(TTopoPoint point);
}
