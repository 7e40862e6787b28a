using MIRITIA.Core;

namespace XPAD.CoordSystems
{
    /// <summary>
    /// Contains two raw points from the touch screen and the local coordinates
    /// of a calibration point. The class can indicate whether horizontal and/or vertical adjustment
    /// shall be used.
    /// </summary>
    public class TCalibrationPoint
    {
        /// <summary>
        /// Both flags start false, so a new point takes part in neither the horizontal nor the
        /// vertical adjustment until a caller sets them.
        /// </summary>
        private bool FUseHoriz;
        private bool FUseVert;
        private TPointSP FPointCT;
        private TPointSP FPointRP;
        private XYZPoint FLocalPoint;

        /// <summary>
		/// Constructor
		/// </summary>
        public TCalibrationPoint()
        {
            // All three points are created here so the getters never return null for a new
            // instance; a setter can still replace them with null.
            FPointCT = new TPointSP();
            FPointRP = new TPointSP();
            FLocalPoint = new XYZPoint();
        }

        /// <summary>
        /// Flag indicating whether the horizontal adjustment will apply to this point.
        /// </summary>
        public bool UseHoriz
        {
            get { return FUseHoriz; }
            set { FUseHoriz = value; }
        }

        /// <summary>
        /// Flag indicating whether the vertical adjustment will apply to this point.
        /// </summary>
        public bool UseVert
        {
            get { return FUseVert; }
            set { FUseVert = value; }
        }

        /// <summary>
        /// Raw digitizer coordinates of point under the cross-hair.
        /// </summary>
        public TPointSP PointCT
        {
            // The setter stores the reference it is given rather than a copy, so later changes to
            // that object show up in this point.
            set { FPointCT = value; }
            get { return FPointCT; }
        }

        /// <summary>
        /// Raw digitizer coordinates of point under the reference point.
        /// </summary>
        public TPointSP PointRP
        {
            set { FPointRP = value; }
            get { return FPointRP; }
        }

        /// <summary>
        /// Local coordinates of calibration point.
        /// </summary>
        public XYZPoint LocalPoint
        {
            set { FLocalPoint = value; }
            get { return FLocalPoint; }
        }

    }
}
