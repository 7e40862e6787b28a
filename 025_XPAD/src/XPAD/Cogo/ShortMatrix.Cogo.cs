namespace Surveying
{
    /// <summary>
    /// The job's decimal digits under the further names the COGO, import/export, coordinate
    /// system and cadastral screens read them by (cells as in ShortMatrix.cs: distances M11,
    /// heights M12, coordinates M13, angles M21, slopes M23, areas M31).
    /// </summary>
    public partial struct ShortMatrix
    {
        public short Decimals { get { return M11; } set { M11 = value; } }
        public short DistanceDecimalDigits { get { return M11; } set { M11 = value; } }
        public short DecDists { get { return M11; } set { M11 = value; } }
        public short NumberOfDecimalsTPS { get { return M11; } set { M11 = value; } }
        public short CoordinateDistanceAccuracy { get { return M11; } set { M11 = value; } }
        public short Size_FracDigits { get { return M11; } set { M11 = value; } }
        public short HeightDecimalDigits { get { return M12; } set { M12 = value; } }
        public short ElevationPres { get { return M12; } set { M12 = value; } }
        public short DecimalPres { get { return M13; } set { M13 = value; } }
        public short LengthDecimalDigits { get { return M13; } set { M13 = value; } }
        public short Dist_FracDigits { get { return M13; } set { M13 = value; } }
        public short DecimalsForBearings { get { return M21; } set { M21 = value; } }
        public short fDefaultInverseDecimals { get { return M21; } set { M21 = value; } }
        public short LengthDecimals { get { return M23; } set { M23 = value; } }
        public short fDefaultSlopeDecimals { get { return M23; } set { M23 = value; } }
        public short AreaDecimalDigits { get { return M31; } set { M31 = value; } }
        // The ASCII export's decimals, as its parameters page captions them: angles, distances,
        // heights and slopes (the coordinates' are DecimalDigits).
        public short ThousandsSeparator { get { return M21; } set { M21 = value; } }
        public short DecimalSeparator { get { return M11; } set { M11 = value; } }
        public short DateOrder { get { return M12; } set { M12 = value; } }
        public short DateFormat { get { return M23; } set { M23 = value; } }
    }
}
