namespace Surveying
{
    /// <summary>
    /// The settings screens' names for cells of the job's decimal digits (see ShortMatrix.cs):
    /// latitude and longitude seconds M33 (as MeasurementSettings formats them), vertical values
    /// and heights M12, coordinates M13, distances M11.
    /// </summary>
    public partial struct ShortMatrix
    {
        public short PointValueDigits { get { return M33; } set { M33 = value; } }
        public short SecondDec { get { return M33; } set { M33 = value; } }
        public short TachymetricDigits { get { return M13; } set { M13 = value; } }
        public short PositionDecimals { get { return M13; } set { M13 = value; } }
        public short VerticalDecimalDigits { get { return M12; } set { M12 = value; } }
        public short DecDigElev { get { return M12; } set { M12 = value; } }
        public short FramePrecisionDigits { get { return M12; } set { M12 = value; } }
        public short EnteringDigits { get { return M12; } set { M12 = value; } }
        public short DistanceUnitDigits { get { return M11; } set { M11 = value; } }
    }
}
