/*
 * Converts between latitude/longitude and easting/northing for Ireland by direct grid lookup: one
 * Netherlands grid maps (long, lat) to (E, N), and another maps (E, N) back to (long, lat). Height
 * passes through unchanged, and the object is active only when both grids are.
 */
using System;

namespace MIRITIA.CoordTransf
{
    public class TIrelandCoordSystem : ExternalCoordSystem
    {
        private Netherlands vGridEN;
        private Netherlands vGridLL;

        public TIrelandCoordSystem(string sMainPath) : base()
        {
            vGridEN = new Netherlands(sMainPath, "IrelandIG-EN");
            vGridLL = new Netherlands(sMainPath, "IrelandIG-LL");
        }

        public override void Dispose()
        {
            base.Dispose();
        }

        /// <summary>
        /// Releases both grids only when disposing is true; after the first call, later calls
        /// release nothing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    if (vGridEN != null)
                    {
                        vGridEN.Dispose();
                        vGridEN = null;
                    }
                    if (vGridLL != null)
                    {
                        vGridLL.Dispose();
                        vGridLL = null;
                    }
                }
            }
            this.disposed = true;
        }

        public override bool Active()
        {
            return vGridEN.Active() && vGridLL.Active();
        }

        public override bool CalculateNE(double dLat, double dLong, double dHeight, out double dE, out double dN, out double dZ)
        {
            dZ = dHeight;

            // по определению положительный результат CalcEN уменьшает исходные координаты
            if (vGridEN.GetENCorrections(dLong, dLat, out dE, out dN))
            {
                // GetENCorrections has already negated its sum, so negating again returns the
                // interpolated grid values themselves.
                dE = -dE;
                dN = -dN;
                return true;
            }
            else
            {
                dE = 0;
                dN = 0;
                return false;
            }
        }
        public override Boolean CalculateLL(double dE, double dN, double dZ, out double dLat, out double dLong, out double dHeight)
        {
            dHeight = dZ;

            // по определению положительный результат CalcEN уменьшает исходные координаты
            if (vGridLL.GetENCorrections(dE, dN, out dLong, out dLat))
            {
                // The grid's east output becomes longitude and its north output becomes latitude,
                // and both are negated back to the interpolated values.
                dLat = -dLat;
                dLong = -dLong;
                return true;
            }
            else
            {
                dLat = 0;
                dLong = 0;
                return false;
            }
        }
    }
}
