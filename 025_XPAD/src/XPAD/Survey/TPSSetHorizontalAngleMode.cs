namespace XPAD.Survey
{
    /// <summary>How the horizontal angle is set on the backsight of a total-station setup (SurveySettings.SetHorizAngleMode), kept as a short in the job.</summary>
    public enum TPSSetHorizontalAngleMode
    {
        THASetZero = 0,
        THASetAzimuth = 1,
        THASetOverriding = 2,
        ExistingBSCorrection = 3,
        TPS_BS = 4,
        Degs0 = 5,
        Heading = 6,
    }
}
