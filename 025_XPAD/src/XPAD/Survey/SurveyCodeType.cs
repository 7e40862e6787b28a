namespace XPAD.Survey
{
    /// <summary>The type of a survey code (SurveyCode.Type), kept as a short in the code library.</summary>
    public enum SurveyCodeType
    {
        None = 0,
        ctNONE = 1,
        DEFAULT = 2,
        Point = 3,
        Punto = 4,
    }
}
