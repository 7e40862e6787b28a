namespace MIRITIA.Cad
{
    /// <summary>
    /// Stored as a short, so values must fit in 16 bits; members take implicit values counting up
    /// from zero.
    /// </summary>
    public enum DrawingMode : short
    {
        cdmNormal,
        cdmDelete,
        cdmSelected,
        cdmNormal2,
        cdmNormalRemoveSel,
        cdmNormalNoCalcExt,
        cdmDirection,
        // The app's entities ask for these: snap markers while snapping and on the point found,
        // a point drawn but not selectable, and a point selected from its properties screen.
        Snapping,
        SnapFound,
        DRAW_ONLY,
        PROPPERTIES_SELECTION,
    }
}
