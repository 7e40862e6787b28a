using Android.App;
using XPAD.CoordSystems;

namespace Surveying
{
    /// <summary>
    /// The localization's members that the coordinate systems screens read: the local height
    /// datum of the vertical step, the mode list's images, the cartographic system's reset and
    /// its export beside the job.
    /// </summary>
    public partial class CoordinateLocalizer
    {
        /// <summary>The local height datum that the vertical step shows and writes back.</summary>
        public double LocalYDatum;

        /// <summary>
        /// The image of a horizontal mode's row in the mode list. Nothing in the source names the
        /// images, so every mode has none (empty).
        /// </summary>
        public string GetImageResource(LocalizationHorizMode mode)
        {
            return "";
        }

        /// <summary>
        /// Undoes the cartographic set-up of a localization pass by putting the horizontal mode
        /// back to the given one (the job's mode); nothing in the source says more.
        /// </summary>
        public void ResetCartographicSystem(LocalizationHorizMode mode)
        {
            HorizontalMode = mode;
        }

        /// <summary>Writes the job's coordinate system file (SaveProjectXml) with the job's grid
        /// average elevation and scale factor.</summary>
        public void ExportCoordSystem_Latthex(Activity context, CommandLineInvoker document, string fileName)
        {
            SaveProjectXml(context, fileName, document.SurveyConfig.AverageElevation, document.SurveyConfig.ScaleFactor);
        }
    }
}
