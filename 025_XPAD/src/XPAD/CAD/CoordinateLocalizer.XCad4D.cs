namespace Surveying
{
    public partial class CoordinateLocalizer
    {
        /// <summary>
        /// Whether the localization fits a spline to the job's lines (the camera view then asks
        /// for the parcels and drawing lines). None of the localization's horizontal or vertical
        /// modes is a spline fit, so it never does.
        /// </summary>
        public bool IsSplineFit()
        {
            return false;
        }
    }
}
