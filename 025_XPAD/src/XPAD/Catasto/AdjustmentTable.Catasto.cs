using MIRITIA.Core;

namespace Surveying
{
    public partial class AdjustmentTable
    {
        /// <summary>Local plane (east, north) to geographic through the fitted transformation; the height is kept.</summary>
        public bool ToGeographic(double east, double north, XDouble elevation, out double latitude, out double longitude, out double height)
        {
            return TryReverseTransform(north, east, elevation, out latitude, out longitude, out height);
        }

        /// <summary>Vertical constraint of the fit (set beside the horizontal one, as FirstPoints' UseHorizontal/UseVertical).</summary>
        public bool UseHardConstraints { get { return UseVertical; } set { UseVertical = value; } }
        public bool UseHardConstraintsHoriz { get { return UseHorizontal; } set { UseHorizontal = value; } }
    }
}
