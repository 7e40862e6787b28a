namespace XPAD
{
    public static partial class Utility
    {
        /// <summary>The gap between two values on a field book row's second line (one less than MIRITIA.Core.Common.sVS4's indent).</summary>
        public static string getVS3()
        {
            return "   ";
        }
    }
}
