namespace MIRITIA
{
    public static partial class Constants
    {
        /// <summary>No index (an intent extra that is missing).</summary>
        public const int C_INT_NIL = -1;
        public const char C_CHAR_SPACE = ' ';
    }
}
