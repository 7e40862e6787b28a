namespace XPAD.Survey
{
    /// <summary>
    /// How the echo-sounder survey takes a sounding's position (ESounderSurvey's CurrentMethod,
    /// which its angle menu chooses).
    /// </summary>
    public enum ESounderMethod
    {
        None = 0,
        Online = 1,
        Miri = 2,
        TowBoat = 3,
        BoatSoundingModule = 4
    }
}
