namespace XPAD.Stakeout
{
    public partial class GPSStakeoutObject
    {
        // The object stakeout's own names: its section of the language strings, the index of its
        // battery button on the title bar, the weight of its cancel button, and the image of the
        // plan view's auto-zoom button when off (as the reference line stakeout gives it).
        private const string GlobalStrings = "GPSStakeoutObject";
        private const int GlobalSystemButtonID = 0;
        private const int GlobalCancel = 0;
        private static readonly int CadViewAutoZoomText = MIRITIACad.Resource.Drawable.ic_autozoom;
    }
}
