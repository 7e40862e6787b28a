namespace XPAD.Stakeout
{
    /// <summary>Which view an object stakeout screen shows: none, the stakeout panel or the CAD drawing.</summary>
    public enum ViewState
    {
        Off = 0,
        Stakeout = 1,
        Cad = 2,
    }
}
