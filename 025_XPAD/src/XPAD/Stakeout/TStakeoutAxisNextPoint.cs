namespace XPAD.Stakeout
{
    /// <summary>
    /// How the axis stakeout moves on after a point: handed back as an int from the object
    /// stakeout screens to the axis stakeout dialog, which steps the station or the offset vertex.
    /// </summary>
    public enum TStakeoutAxisNextPoint
    {
        None = 0,
    }
}
