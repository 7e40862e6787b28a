namespace XPAD
{
    public partial class FieldbookMeasureGPS
    {
        /// <summary>The state flag that the report (ReportWriter) tests before it writes the
        /// measure's dependency point with its grid coordinates: the point has them.</summary>
        public const MeasureGPSState Update = MeasureGPSState.PointOK;
    }
}
