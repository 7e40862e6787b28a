namespace MIRITIA.Cad
{
    /// <summary>
    /// Specifica il tipo di sprite da utilizzare
    /// </summary>
    public enum PointSpriteMode
    {
        /// <summary>
        /// Values are explicit and not contiguous; 1 is unused, so casts from integers may yield
        /// undefined members.
        /// </summary>
        SimplePoint = -1,
        TopoPoint = 0,
        StakeoutTarget = 2,
        CurrentPoint = 3,
    }
}
