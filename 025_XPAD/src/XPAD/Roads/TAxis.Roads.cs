using Surveying;

namespace XPAD.Roads
{
    public partial class TAxis
    {
        /// <summary>
        /// The station a new template position starts at in the template dialog: the job's
        /// settings hold no default station, so it is the start of the chainage, 0.
        /// </summary>
        public static double DefaultHBskToDisplay(MeasurementSettings settings)
        {
            return 0.0;
        }
    }
}
