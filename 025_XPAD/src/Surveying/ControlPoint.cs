/*
 * Holds one control point for a coordinate fit: an integer ID, source X/Y/Z, target X/Y/Z and a
 * weight. The constructor copies its eight arguments into public fields, and the read-only
 * properties return those same fields under other names, so code may read either form.
 */
namespace Surveying {
	public class ControlPoint {
		
		#region Variables membro privat
		public int m_iID;
        public double m_dXOr, m_dYOr, m_dZOr, m_dXDest, m_dYDest, m_dZDest, m_dWeight;

        // The estimators read the same values under these names (the order of AddObservation).
        public double SourceX { get { return m_dXOr; } }
        public double SourceY { get { return m_dYOr; } }
        public double SourceZ { get { return m_dZOr; } }
        public double TargetX { get { return m_dXDest; } }
        public double TargetY { get { return m_dYDest; } }
        public double TargetZ { get { return m_dZDest; } }
        /// <summary>
        /// Accuracy returns the weight field unchanged, with no conversion applied.
        /// </summary>
        public double Accuracy { get { return m_dWeight; } }

		#endregion

		#region Constructor
		public ControlPoint(int iID, double dXOr, double dYOr, double dZOr, double dXDest, double dYDest, double dZDest, double dWeight) {
            m_iID = iID;
            m_dXOr = dXOr;
            m_dYOr = dYOr;
            m_dZOr = dZOr;
            m_dXDest = dXDest;
            m_dYDest = dYDest;
            m_dZDest = dZDest;
            m_dWeight = dWeight;
		}

		#endregion
	}
}
