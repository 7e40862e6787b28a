/*
 * Reads distances and angles out of GSI data words and converts geodetic positions between
 * latitude/longitude/height and earth-centred Cartesian (ECEF) coordinates. The parameterless
 * LLH2ECEF and ECEF2LLH overloads supply the shared ellipsoid constants and defer to the general
 * overloads, which take any semi-major axis and squared eccentricity. Angles go in and come out in
 * radians and lengths in metres. Distance2D is a flat, spherical approximation built on the same
 * EARTH_RADIUS. The two GSI readers share one parsing scheme and differ only in how the parsed
 * integer is scaled.
 */
using System;
using Android.Media;
using Android.Util;
using Android.Content.Res;

namespace MIRITIA.Core
{
    //Common mathematical routines
    public class MathsTopo
    {
        public const double EARTH_RADIUS = 6378137.0;	//semi-major earth axis in meter

        /// <summary>
        /// Returns 0.0, meaning no correction, unless both temperature and pressure hold values.
        /// </summary>
        public static double CalcAtmosphereCorrection(XDouble dTemp, XDouble dPress)
        {
            if (dTemp.IsValue && dPress.IsValue)
                return CalcAtmosphereCorrection(dTemp.Value, dPress.Value);
            else
                return 0.0;
        }

        public static double CalcAtmosphereCorrection(double dTemp, double dPress)
        {
            // Returns a scale factor rather than ppm, because the bracket is divided by one
            // million. For example, dTemp = 0 and dPress = 1000 give 281.5 - 290.35 = -8.85, so
            // the result is -8.85e-6.
            double dK = (281.5 - 0.29035 * dPress / (1.0 + 0.00366 * dTemp)) / (1000000.0);//atm corr
            return dK;
        }

        public static double ReadGSIValue(string sData)
        {
            double dValue = 0.0;
            // Only 15- or 23-character words are parsed; any other length returns 0.0. Character 5
            // holds the unit code, character 6 the sign, and the value digits follow from index 7.
            if ((sData.Length == 23) || (sData.Length == 15))
            {//Read a value of 16 or 8 characters
                int iMaxLength;
                if (sData.Length == 23)
                    iMaxLength = 16;
                else
                    iMaxLength = 8;
                int dSign = 1;
                if (sData[6] == '-')
                    dSign = -1;
                string sValue = sData.Substring(7, iMaxLength);
                for (int n = 0; n < sValue.Length; n++)
                {
                    // Strips leading zeros before parsing. A field made only of zeros stays
                    // unchanged and parses to 0.
                    if (sValue[n]!='0')
                    {
                        sValue = sValue.Substring(n);
                        break;
                    }
                }
                dValue = Common.StringToDouble(sValue) * dSign;
                // Scales the raw integer by unit code, e.g. code '0' with digits 00012345 gives
                // 12.345 m. Codes not listed here leave the parsed integer unscaled.
                if (sData[5] == '0')
                    dValue /= 1000.0;	//Distance in mm
                else if (sData[5] == '1')
                    dValue = Maths.FeetToMeter(dValue / 1000.0);	//Distance in feet
                else if (sData[5] == '2')
                    dValue = Maths.GradsToRadians(dValue / 100000.0);	//Angle in gons
                else if (sData[5] == '3')
                    dValue = Maths.DegreesToRadians(dValue / 100000.0);	//Angle in decimal degrees
                else if (sData[5] == '4')
                {	//Angle in dms
                    // Takes the last 8 digits of the value field as DDDMMSSs, with seconds in
                    // tenths, and recomputes from the string, ignoring the parsed dValue. For
                    // example, 12030150 gives 120° 30' 15.0".
                    int iDms = 7 + iMaxLength - 8;
                    double h = Common.StringToDouble(sData.Substring(iDms, 3));
                    double m = Common.StringToDouble(sData.Substring(iDms + 3, 2));
                    double s = Common.StringToDouble(sData.Substring(iDms + 5, 3)) / 10.0;
                    dValue = Maths.DegreesToRadians((h + (m / 60.0) + (s / 3600.0)) * dSign);
                }
                else if (sData[5] == '6')
                    dValue /= 10000.0;
                else if (sData[5] == '7')
                    dValue = Maths.FeetToMeter(dValue / 10000.0);	//3dp
                else if (sData[5] == '8')
                    dValue /= 100000.0;
            }
            return dValue;
        }

        public static TGPSPositionECEF LLH2ECEF(GPSPosition pos)
        {
            //WGS84 constants for elipsoid
    	    double ex = 0.0033528106647474805; //1/298.257223563
            // Turns the flattening into the squared eccentricity with e² = 2f - f².
            double ex2 = 2 * ex - (ex * ex);
            return LLH2ECEF(pos, EARTH_RADIUS, ex2);
        }


        /// <summary>
        /// Conversion from LLH coordinates to ECEF coordinates. Input:GPSPosition(lat,lon,hei);Output:TGPSPositionECEF(X,Y,Z) 
        /// (调用该函数时确保GPSPosition pos中Latitude和Longitude是弧度制的，参见下面的例子）
        /// Example:GPSPosition TheAGDPos=new GPSPosition(Maths.DegreesToRadians(37.78848),Maths.DegreesToRadians(-122.40295),0);
        /// </summary>
        public static TGPSPositionECEF LLH2ECEF(GPSPosition pos, double dAx, double dEx2)
        {
            TGPSPositionECEF p = new TGPSPositionECEF();

            // dAx / v is the prime-vertical radius of curvature at this latitude. It is reused in
            // X and Y, and Z scales it by (1 - e²).
            double v = Math.Sqrt(1.0 - (dEx2 * Math.Sin(pos.Latitude) * Math.Sin(pos.Latitude)));

            p.X = (dAx / v + pos.Height) *
                Math.Cos(pos.Latitude) * Math.Cos(pos.Longitude);
            p.Y = (dAx / v + pos.Height) *
                Math.Cos(pos.Latitude) * Math.Sin(pos.Longitude);
            p.Z = ((dAx * (1.0 - dEx2) / v) + pos.Height) * Math.Sin(pos.Latitude);

            return p;
        }


        public static GPSPosition ECEF2LLH(TGPSPositionECEF pos)
        {
            double dAx = EARTH_RADIUS;			//WGS84 constants
            // The square of this value is passed as the squared eccentricity.
            double b = 0.081819190842622;
            return ECEF2LLH(pos, dAx, b * b);
        }

        public static GPSPosition ECEF2LLH(TGPSPositionECEF pos, double dAx, double dEx2)
        {	//	dAx = semi-major earth axis in meter
	        //	dEx2 = eccentricity squared
            GPSPosition xLLH = new GPSPosition();

            //	b = semi-minor earth axis in meter
            double b = Math.Sqrt(dAx * dAx * (1.0 - dEx2));
            // Second eccentricity and auxiliary angle th for a single closed-form (non-iterative)
            // latitude estimate.
            double e = Math.Sqrt((dAx * dAx - b * b) / (b * b));
            double p = Math.Sqrt(pos.X * pos.X + pos.Y * pos.Y);
            double th = Math.Atan2(dAx * pos.Z, b * p);
            xLLH.Longitude = Math.Atan2(pos.Y, pos.X);
            xLLH.Latitude = Math.Atan2((pos.Z + e * e * b * Math.Sin(th) * Math.Sin(th) * Math.Sin(th)), (p - dEx2 * dAx * Math.Cos(th) * Math.Cos(th) * Math.Cos(th)));
            // v is the prime-vertical radius at the computed latitude. Height is the distance
            // along the normal beyond it.
            double v = dAx / Math.Sqrt(1.0 - dEx2 * Math.Sin(xLLH.Latitude) * Math.Sin(xLLH.Latitude));
            xLLH.Height = p / Math.Cos(xLLH.Latitude) - v;
            return xLLH;
        }

        public static double Distance2D(GPSPosition p1, GPSPosition p2)
        {
            return Distance2D(p1.Latitude, p1.Longitude, p2.Latitude, p2.Longitude);
        }

        public static double Distance2D(double dLat1, double dLon1, double dLat2, double dLon2)
        {
            double dLat = (dLat2 - dLat1);
            double dLong = (dLon2 - dLon1);
            // Points closer than 1e-9 radians in both axes count as identical and return exactly
            // 0.
            if (Math.Abs(dLat) < 1e-9 && Math.Abs(dLong) < 1e-9)
                return 0.0;
            // Shrinks the longitude difference by the cosine of the mean latitude, then takes a
            // planar hypotenuse in radians times EARTH_RADIUS. Inputs must be in radians.
            dLong *= Math.Cos((dLat2 + dLat1) / 2.0);
            return Math.Abs(Math.Sqrt(dLong * dLong + dLat * dLat) * EARTH_RADIUS);
        }

        //GSI8: Distance to Angle
        public static double ReadGSIDistoAngle(string sData)
        {
            double dValue = 0.0;
            if ((sData.Length == 23) || (sData.Length == 15))
            {//Read a value of 16 or 8 characters
                int iMaxLength;
                if (sData.Length == 23)
                    iMaxLength = 16;
                else
                    iMaxLength = 8;
                int dSign = 1;
                if (sData[6] == '-')
                    dSign = -1;
                string sValue = sData.Substring(7, iMaxLength);
                for (int n = 0; n < sValue.Length; n++)
                {
                    if (sValue[n]!='0')
                    {
                        sValue = sValue.Substring(n);
                        break;
                    }
                }
                dValue = Common.StringToDouble(sValue) * dSign;

                // Unlike ReadGSIValue, the unit code is ignored and the integer is always read as
                // hundredths of a gon, e.g. 12345 becomes 123.45 gon before conversion to radians.
                dValue = Maths.GradsToRadians(dValue / 100.0);	//Angle in gons
            }
            return dValue;
        }

    }
}
