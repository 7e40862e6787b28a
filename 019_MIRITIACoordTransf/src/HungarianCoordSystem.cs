using System;

namespace MIRITIA.CoordTransf
{
    /// <summary>
    /// Hungarian EOV grid: the IUGG67 ellipsoid onto the Gauss sphere, then the oblique
    /// cylindrical (Mercator) projection about Gellérthegy. Latitude and longitude are in radians
    /// on the local (HD72) ellipsoid; E is the EOV Y and N the EOV X. Heights pass through.
    /// </summary>
    public class HungarianCoordSystem : ExternalCoordSystem
    {
        private const double E2 = 0.00669460532856;
        private const double N_SPHERE = 1.000719704936;
        private const double K_SPHERE = 1.003110007693;
        private const double R_SPHERE = 6379743.001;
        private const double M0 = 0.99993;
        private const double FALSE_E = 650000;
        private const double FALSE_N = 200000;
        private static readonly double LAT0_SPHERE = (47 + 7 / 60.0 + 20.0578 / 3600) * Math.PI / 180;
        private static readonly double LONG0 = (19 + 2 / 60.0 + 54.8584 / 3600) * Math.PI / 180;

        public override bool Active()
        {
            return true;
        }

        public override bool CalculateNE(double dLat, double dLong, double dHeight, out double dE, out double dN, out double dZ)
        {
            double e = Math.Sqrt(E2);
            double es = e * Math.Sin(dLat);
            double latS = 2 * Math.Atan(K_SPHERE * Math.Pow(Math.Tan(Math.PI / 4 + dLat / 2), N_SPHERE) * Math.Pow((1 - es) / (1 + es), N_SPHERE * e / 2)) - Math.PI / 2;
            double longS = N_SPHERE * (dLong - LONG0);
            double latO = Math.Asin(Math.Sin(latS) * Math.Cos(LAT0_SPHERE) - Math.Cos(latS) * Math.Sin(LAT0_SPHERE) * Math.Cos(longS));
            double longO = Math.Asin(Math.Cos(latS) * Math.Sin(longS) / Math.Cos(latO));
            dE = R_SPHERE * M0 * longO + FALSE_E;
            dN = R_SPHERE * M0 * Math.Log(Math.Tan(Math.PI / 4 + latO / 2)) + FALSE_N;
            dZ = dHeight;
            return true;
        }

        public override bool CalculateLL(double dE, double dN, double dZ, out double dLat, out double dLong, out double dHeight)
        {
            double e = Math.Sqrt(E2);
            double longO = (dE - FALSE_E) / (R_SPHERE * M0);
            double latO = 2 * Math.Atan(Math.Exp((dN - FALSE_N) / (R_SPHERE * M0))) - Math.PI / 2;
            double latS = Math.Asin(Math.Sin(latO) * Math.Cos(LAT0_SPHERE) + Math.Cos(latO) * Math.Sin(LAT0_SPHERE) * Math.Cos(longO));
            double longS = Math.Asin(Math.Cos(latO) * Math.Sin(longO) / Math.Cos(latS));
            dLong = LONG0 + longS / N_SPHERE;
            // The sphere latitude fixes the ellipsoid one only through its own sine, so it is
            // iterated from the sphere value.
            double t = Math.Pow(Math.Tan(Math.PI / 4 + latS / 2) / K_SPHERE, 1 / N_SPHERE);
            dLat = latS;
            for (int i = 0; i < 20; i++)
            {
                double es = e * Math.Sin(dLat);
                double next = 2 * Math.Atan(t * Math.Pow((1 + es) / (1 - es), e / 2)) - Math.PI / 2;
                bool bDone = Math.Abs(next - dLat) < 1e-14;
                dLat = next;
                if (bDone) break;
            }
            dHeight = dZ;
            return true;
        }
    }
}
