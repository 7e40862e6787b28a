/*
 * Each member is one bit, so options combine with | and are tested with &. The highest, 0x20000,
 * is bit 17, which fits well inside the int the job keeps.
 */
namespace XPAD.Survey
{
    /// <summary>The survey option bits (SurveySettings.Options), kept as an int in the job.</summary>
    [System.Flags]
    public enum TSurveyOptions
    {
        /// <summary>
        /// None has no bits set, and HasFlag(None) is always true, so test for it with == instead.
        /// </summary>
        None = 0,
        FORCE_DAM = 0x1,
        soAreaAveraging = 0x2,
        SuCheckFixedPosition = 0x4,
        SuCheckLocalizationArea = 0x8,
        SuDisplayEastNorth = 0x10,
        SuCheckRMS = 0x20,
        SuCheckDOP = 0x40,
        SuCheckSatellites = 0x80,
        SuCheckEBubble = 0x100,
        SuCheckEBubbleAndCompass = 0x200,
        SurveyManual = 0x400,
        PPSurveyManual = 0x800,
        StakeoutMultiplier = 0x1000,
        DisplayReferenceSurvey = 0x2000,
        SuCheckSensorsModeAuto = 0x4000,
        SuCheckSensorsModeUp = 0x8000,
        SuCheckSensorsModeDown = 0x10000,
        SuCOGOMainDrawing = 0x20000,
    }
}
