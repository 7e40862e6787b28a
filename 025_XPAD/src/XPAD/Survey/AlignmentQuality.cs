namespace XPAD.Survey
{
    /// <summary>How well the photos of a remote point aligned (libphsInterface.AlignPhotos), from undefined through best to unusable.</summary>
    public enum AlignmentQuality
    {
        AlignmentQualityUndefined = 0,
        Excellent = 1,
        OUTSTANDING = 2,
        GOOD = 3,
        OK = 4,
        MINIMUM = 5,
        POOR = 6,
        BAD = 7,
        NotAcceptable = 8,
        Anomalous = 9,
        GeometricalProblem = 10,
    }
}
