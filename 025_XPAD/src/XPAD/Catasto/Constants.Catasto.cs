namespace MIRITIA
{
    /// <summary>
    /// The symbols of a fiducial point's attribute column as ProvinceActivity stores it: the one that
    /// marks a geodetic point (the file's flag '7' kept as it is) and the one it is padded with.
    /// </summary>
    public static partial class Constants
    {
        public const char C_SYMBOL_GEODETIC = '7';
        public const char C_FILL_SYMBOL = ' ';
    }
}
