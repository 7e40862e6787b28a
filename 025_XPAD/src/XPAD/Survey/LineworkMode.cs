namespace XPAD.Survey
{
    /// <summary>What the linework of the current code does with the next point: nothing, draw a new line, continue the line, or go on in the same direction.</summary>
    public enum LineworkMode
    {
        NONE = 0,
        DRAW = 1,
        CONTINUE = 2,
        lmSameDirection = 3,
    }
}
