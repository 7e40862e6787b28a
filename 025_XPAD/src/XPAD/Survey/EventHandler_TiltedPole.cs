namespace XPAD.Survey
{
    /// <summary>
    /// The handler of the tilted-pole menu of the e-bubble (EBubbleClick.OnCalibrateTiltedPole and
    /// OnExecuteAPK); it is handed the menu that raised it.
    /// </summary>
    public delegate void EventHandler_TiltedPole(EBubbleClick sender);
}
