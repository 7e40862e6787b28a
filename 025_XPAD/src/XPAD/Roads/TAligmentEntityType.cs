namespace XPAD.Roads
{
    /// <summary>
    /// The kinds of alignment element that the station list names: horizontal straight, arc and
    /// spiral, vertical grade, parabola and curve.
    /// </summary>
    public enum TAligmentEntityType
    {
        kLT2L = 1,
        kARC = 2,
        kESP = 3,
        kLTVL = 4,
        kPAR = 5,
        kCLO = 6,
    }
}
