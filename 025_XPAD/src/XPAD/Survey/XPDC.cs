namespace XPAD.Survey
{
    /// <summary>The positions of the store-point screen's captions in the strings it loads from the language file (StorePoint.Strings).</summary>
    internal static class XPDC
    {
        public const int SpPointName = 0;
        public const int SpPtPoleGPSHeight = 1;
        public const int SpPtAntennaGPSHeight = 2;
        public const int Code = 3;
        public const int SpDescription = 4;
        public const int SpTime = 5;
    }
}
