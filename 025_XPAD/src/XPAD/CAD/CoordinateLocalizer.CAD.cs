namespace Surveying
{
    public partial class CoordinateLocalizer
    {
        /// <summary>The correction added to the tablet's compass azimuth where the 3D view draws
        /// the current position (degrees; none unless set).</summary>
        public double GPSXAdjust;
    }
}
