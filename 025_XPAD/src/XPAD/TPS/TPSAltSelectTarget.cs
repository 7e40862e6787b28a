namespace XPAD.TPS
{
    /// <summary>
    /// The extra of the target choice (TPSSelectTarget) that enables its target height item;
    /// the stakeout screens send it and TPSSelectTarget reads it.
    /// </summary>
    public static class TPSAltSelectTarget
    {
        public const string PARAM_ALTCONFIG = "altconfig";
    }
}
