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
    }
}
