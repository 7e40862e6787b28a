namespace XPAD.Roads
{
    /// <summary>The kinds of horizontal alignment element that the station list names: straight, arc and spiral.</summary>
    public enum TAligmentEntityType
    {
        kLT2L = 1,
        kARC = 2,
        kESP = 3,
    }
}
