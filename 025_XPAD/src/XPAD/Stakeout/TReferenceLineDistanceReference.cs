namespace XPAD.Stakeout
{
    /// <summary>Where a reference-line stakeout measures its distances from: the front or back end of the line, or the target position.</summary>
    public enum TReferenceLineDistanceReference
    {
        RLDR_FRONT = 0,
        RLDR_BACK = 1,
        fromTargetPosition = 2,
    }
}
