namespace XPAD.CAD
{
    /// <summary>
    /// The input state of the drawing screen: which of its confirm buttons are shown and what
    /// it waits for. Each state also stands under the other names its callers use.
    /// </summary>
    public enum CADInputButtons
    {
        None = 0, NONE = None, ButtonNone = None, cibNONE = None,
        ButtonOK = 1, Ok = ButtonOK,
        ButtonCancel = 2,
        WaitPoint = 3,
        WaitWeakGPS = 4,
        WaitAllGPS = 5,
        cibDaumNumSearchRadius = 6,
        cibDaumNumSearchRadiusEx = 7
    }

    /// <summary>What the drawing screen was opened to select (the CAD_SELECTION extra).</summary>
    public enum CADSelectionMode : short
    {
        NOTDEFINED = -1,
        NONE = 0
    }

    /// <summary>Redraws a running task's own entities after the drawing is regenerated.</summary>
    public delegate void EventOnExternalTaskRegen();
}
