namespace MIRITIA.Mobile
{
    /// <summary>
    /// The new-surface parameters page's entries of its language form (Labels), in their order,
    /// and its switch for progressive selection, which starts off.
    /// </summary>
    public static class Resources
    {
        public const int Res_UseProgressiveSelection = 0;
        public const int Res_MtrProgressiveSelection = 0;
        public const int Res_MtrByCenterLine = 1;
        public const int Res_MtrLeftPoints = 2;
        public const int Res_MtrNewCLine = 3;
        public const int Res_MtrRightPoints = 4;
        public const int Res_MtrPoints = 5;
    }
}
