namespace XPAD.Survey
{
    /// <summary>When an automatic survey stores a point (SurveySettings.AutoMode): by time, by 2D or 3D distance, stop and go, by depth, or not at all.
    /// The settings page maps its combo positions 0, 1, 2 to time, 2D and 3D distance.</summary>
    public enum TSurveyAutoMode
    {
        sam_EveryTime = 0,
        sam_EveryDistance2D = 1,
        sam_EveryDistance3D = 2,
        sam_StopAndGo = 3,
        FixedDepth = 4,
        Off = 5,
        TimeRoam = sam_EveryTime,
        AutomOnTime = sam_EveryTime,
        Distance2DRoam = sam_EveryDistance2D,
        Distance3DRoam = sam_EveryDistance3D,
    }
}
