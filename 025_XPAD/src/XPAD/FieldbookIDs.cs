namespace XPAD
{
    /// <summary>
    /// Entity type numbers of fieldbook records that the source names (EntityType). The other
    /// records take theirs from ResourceIds, whose values are not in the source; this one has
    /// the same default.
    /// </summary>
    public enum FieldbookIDs
    {
        MeasureGPSAlignOffsetRecord = 0
    }
}
