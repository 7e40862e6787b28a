namespace XPAD.Stakeout
{
    /// <summary>
    /// The extras that the point stakeout's chooser passes to the GPS and TPS stakeout screens: the
    /// target given as grid coordinates (no fix needed), and whether a point was already staked
    /// from the chooser.
    /// </summary>
    internal static class StakeoutPointBaseActivity
    {
        internal const string ONLY_LLH_UTM = "ONLY_LLH_UTM";
        internal const string DOC = "DOC";
    }
}
