namespace Surveying
{
    /// <summary>
    /// The job document's members that the import and export screens use under their own names.
    /// </summary>
    public partial class CommandLineInvoker
    {
        // The drawing export's file, beside the job (a plain name of this build: no file of the
        // app held it).
        public const string ExportFileName = "Export.dxf";

        /// <summary>The job's record file, which the drawing settings are saved to.</summary>
        public RecordFile ActiveDocumentFile { get { return reader; } }

        /// <summary>The exporters' conversion of a geodetic position to the job's grid (E, N, Z).</summary>
        public bool External_CalculateNEZ(double dLat, double dLon, double dHeight, out double dE, out double dN, out MIRITIA.Core.XDouble dZ)
        {
            return GpsStore.GeographicToGrid(dLat, dLon, dHeight, out dE, out dN, out dZ);
        }

        /// <summary>The exporters' conversion of the job's grid coordinates to a geodetic position.</summary>
        public bool External_CalculateLLH(double dE, double dN, MIRITIA.Core.XDouble dZ, out double dLat, out double dLon, out double dHeight)
        {
            return GpsStore.LocalToGeographic(dE, dN, dZ, out dLat, out dLon, out dHeight);
        }
    }
}
