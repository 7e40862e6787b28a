using System;

namespace MIRITIA.CoordTransf
{
    /// <summary>
    /// Belgian grid conversion through two correction grids, as for Ireland: "Belgium-EN" for
    /// lat/long to east/north and "Belgium-LL" for the reverse. Heights pass through unchanged.
    /// </summary>
    public class TBelgiumCoordSystem : ExternalCoordSystem
    {
        private Netherlands vGridEN;
        private Netherlands vGridLL;

        public TBelgiumCoordSystem(string sMainPath) : base()
        {
            vGridEN = new Netherlands(sMainPath, "Belgium-EN");
            vGridLL = new Netherlands(sMainPath, "Belgium-LL");
        }

        protected override void Dispose(bool disposing)
        {
            if (!disposed && disposing)
            {
                vGridEN.Dispose();
                vGridLL.Dispose();
            }
            this.disposed = true;
        }

        public override bool Active()
        {
            return vGridEN.Active() && vGridLL.Active();
        }

        /// <summary>
        /// GetENCorrections returns the grid values negated; negating again gives east/north.
        /// </summary>
        public override bool CalculateNE(double dLat, double dLong, double dHeight, out double dE, out double dN, out double dZ)
        {
            dZ = dHeight;
            bool bResult = vGridEN.GetENCorrections(dLong, dLat, out dE, out dN);
            dE = -dE;
            dN = -dN;
            return bResult;
        }

        public override bool CalculateLL(double dE, double dN, double dZ, out double dLat, out double dLong, out double dHeight)
        {
            dHeight = dZ;
            bool bResult = vGridLL.GetENCorrections(dE, dN, out dLong, out dLat);
            dLat = -dLat;
            dLong = -dLong;
            return bResult;
        }
    }
}
