namespace XPAD.GPS
{
    /// <summary>
    /// The RTK settings' limits that the GPS panel reads (the edit control itself is not in the
    /// source): BETA_LIMIT is the age of corrections, in seconds, up to which the panel's delay
    /// clock blinks yellow; older corrections show it red. No file gives its value; 5 s is a plain
    /// choice (see README).
    /// </summary>
    public partial class EditRTKSettingsControl
    {
        public const short BETA_LIMIT = 5;
    }
}
