using MIRITIA.Core;
using System;

namespace MIRITIA.Instruments.GPS
{
    /// <summary>
    /// Classe pour le calcul de la position apparente (élévation, azimut) du soleil
    /// </summary>
	public static class Sun
	{
        /// <summary>
        /// Calcule de la luminosité / du risque d'éblouissement en fonction 
        /// de l'angle d'élévation du soleil / l'horizon
        /// </summary>
        /// <param name="dElevAngleFromHorizon">Angle d'élévation du soleil en radians</param>
        /// <returns></returns>
		public static double SunRadiance(double dElevAngleFromHorizon)
		{
			// Ranges from 0 at the horizon to 1 at the zenith; for example, 30° gives (1 + 2 ×
			// 0.5) / 3 ≈ 0.667.
			double lfacteur = (1 + 2 * Math.Sin(dElevAngleFromHorizon)) / 3;
			// Below -30° the sine term goes under -0.5 and the factor would turn negative, so it
			// is held at 0 for a sun well below the horizon.
			if (lfacteur < 0) lfacteur = 0;
			return lfacteur;
		}

        /// <summary>
        /// Calcul de la direction du Soleil (azimut et inclinaison) en fonction du lieu et de la date/heure
        /// </summary>
        /// <param name="dateTime">Date et heure pour la prédiction</param>
        /// <param name="latitude">Latitude en radians</param>
        /// <param name="longitude">Longitude en radians</param>
        /// <param name="dSunAzimuth">Azimut du soleil (en radians)</param>
        /// <param name="dSunElev">Élévation du soleil (en radians)</param>
		public static void SunPosition(DateTime dateTime, double latitude, double longitude, out double dSunAzimuth, out double dSunElev)
		{
            // Day count from the date alone, with the month folded by integer divisions; the time
            // of day is added only later, so Theta uses the day's start.
            double N = 367 * dateTime.Year - (int)(1.75 * (dateTime.Year + (int)((dateTime.Month + 9) / 12))) + (int)(275 * dateTime.Month / 9) + dateTime.Day - 730531.5;
            double T = N / 36525;
            double Theta_0 = 6.6974 + 2400.0513 * T;
            // Sidereal time in hours: 0h value for the day plus the elapsed UT hours scaled by the
            // sidereal-to-solar rate.
            double Theta = Theta_0 + 1.0027379092558308 * dateTime.TimeOfDay.TotalHours;
            // Hours times 15 gives degrees; adding the east-positive longitude converted from
            // radians gives the local sidereal angle in degrees.
            double LongitudeEnDegres = Theta * 15d + longitude * 1.8e2 / Math.PI;
            // The time of day is assumed to be UT; a local DateTime would shift the sun by the
            // zone offset.
            N += dateTime.TimeOfDay.TotalHours / 24; // rajout de l'heure (en TU)
            T = N / 36525; // nouveau siecle julien
            double M = Maths.AdjustAngle((280.466 + 36000.77 * T) * Math.PI / 1.8e2, AngleType.atRadians);   // moyen soleil , en radians
            double g = Maths.AdjustAngle((357.529 + 35999.05 * T) * Math.PI / 1.8e2, AngleType.atRadians);   // anomalie moyenne du soleil
            // Equation of centre, in degrees before conversion, so that M + c is the true ecliptic
            // longitude.
            double c = ((1.915d - 0.005d * T) * Math.Sin(g) + 0.02d * Math.Sin(2 * g)) * Math.PI / 1.8e2;
            double Lambda = Maths.AdjustAngle(M + c, AngleType.atRadians);                       // longitude écliptique
            double epsilon = (23.439d - 0.013d * T) * Math.PI / 1.8e2;       // obliquité de l'écliptique
            // Atan2 keeps the right ascension in the same quadrant as Lambda, which a plain Atan
            // would lose.
            double Alpha = Math.Atan2(Math.Cos(epsilon) * Math.Sin(Lambda), Math.Cos(Lambda));  // ascension droite
            double Delta = Math.Asin(Math.Sin(Lambda) * Math.Sin(epsilon));                   // déclinaison
            // Maths.AdjustAngle normalises the sidereal angle before Alpha (in -π..π) is
            // subtracted, so h can fall outside -π..π and is folded once below.
            double h = Maths.AdjustAngle(LongitudeEnDegres * Math.PI / 1.8e2, AngleType.atRadians) - Alpha;        // angle horaire
            if (h > Math.PI) h -= 2 * Math.PI;
            // Elevation in -π/2..π/2; negative values mean the sun is below the horizon.
            dSunElev = Math.Asin(Math.Sin(latitude) * Math.Sin(Delta) + Math.Cos(latitude) * Math.Cos(Delta) * Math.Cos(h));  // hauteur
            double azimutY = -Math.Sin(h);
            double azimutX = Math.Tan(Delta) * Math.Cos(latitude) - Math.Sin(latitude) * Math.Cos(h);
            // Atan only covers -π/2..π/2; the branches below restore the quadrant so the azimuth
            // ends in 0..2π. A zero azimutX gives an infinite ratio, and Atan then returns ±π/2.
            dSunAzimuth = Math.Atan(azimutY / azimutX);
            if (azimutX < 0)
            {
                dSunAzimuth += Math.PI;
            }
            else
            {
                if (azimutY < 0) dSunAzimuth += 2 * Math.PI;
            }
        }
    }
}
