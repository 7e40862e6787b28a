namespace Surveying
{
    public partial struct ShortMatrix
    {
        // The job's decimals under the names the smart-glasses document and the drawing's info texts read them by.
        public short AngleDecs { get { return M21; } set { M21 = value; } }
        public short AreasDecs { get { return M31; } set { M31 = value; } }
        public short Area { get { return M31; } set { M31 = value; } }
        public short Slope { get { return M23; } set { M23 = value; } }
        public short CoordsDecs { get { return M13; } set { M13 = value; } }
        public short DistanceDecs { get { return M11; } set { M11 = value; } }
        public short ElevationDecs { get { return M12; } set { M12 = value; } }
    }
}
