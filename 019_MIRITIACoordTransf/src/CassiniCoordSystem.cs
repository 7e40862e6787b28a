/*
 * Converts between geographic latitude/longitude and Cassini-Soldner easting/northing on an
 * ellipsoid built from a semi-major axis and inverse flattening. The constructor stores the
 * projection origin and false offsets, and precomputes the squared eccentricity and the meridian
 * arc to the origin latitude. CalculateNE and CalculateLL then use only this stored state, so they
 * can be called in any order and any number of times. Angles are used directly in Math.Sin,
 * Math.Cos and Math.Tan, so they must be in radians. Heights pass through unchanged.
 */
using System;


namespace MIRITIA.CoordTransf
{
	public class CassiniCoordSystem: ExternalCoordSystem
	{
		private double m_dFalseEast;
		private double m_dFalseNorth;
		private double m_dSemiMajorAxis;
		/// <summary>
		/// Squared first eccentricity e², not e; every series below is a polynomial in this value.
		/// </summary>
		private double m_dEs;
		private double m_dLonOr;
		private double m_dLatOr;
		/// <summary>
		/// Meridian arc length from the equator to m_dLatOr; both directions measure northing
		/// relative to it.
		/// </summary>
		private double m_dM0;

		public CassiniCoordSystem(double dSemiAxisMajor, double dInvFlat, double dLatOr, double dLonOr, double dFalseE, double dFalseN)
		{
			m_dLatOr = dLatOr;  m_dLonOr = dLonOr;
			m_dFalseEast = dFalseE;
			m_dFalseNorth = dFalseN;

			m_dSemiMajorAxis = dSemiAxisMajor;
			// Example: a = 6378137 with dInvFlat = 298.257222101 gives b ≈ 6356752.314 and e² ≈
			// 0.00669438. A dInvFlat of 0 divides by zero and gives invalid values.
			double dSemiMinorAxis = (1.0 - 1.0 / dInvFlat) * m_dSemiMajorAxis;
			m_dEs = 1.0 - Math.Pow(dSemiMinorAxis / m_dSemiMajorAxis, 2.0);
			// Same meridian-arc series as m in CalculateNE, evaluated at the origin latitude; the
			// two must stay identical, or the origin no longer maps to the false northing.
			m_dM0 = m_dSemiMajorAxis * (
						(1.0 - m_dEs / 4.0 - 3.0 * m_dEs * m_dEs / 64.0 - 5.0 * m_dEs * m_dEs * m_dEs / 256.0) * m_dLatOr
						- (3.0 * m_dEs / 8.0 + 3.0 * m_dEs * m_dEs / 32.0 + 45.0 * m_dEs * m_dEs * m_dEs / 1024.0) * Math.Sin(2.0 * m_dLatOr) 
						+ (15.0 * m_dEs * m_dEs / 256.0 + 45.0 * m_dEs * m_dEs * m_dEs / 1024.0) * Math.Sin(m_dLatOr * 4.0) 
						- 35.0 * m_dEs * m_dEs * m_dEs / 3072.0 * Math.Sin(6.0 * m_dLatOr));
		}

		public override void Dispose()
		{
			base.Dispose();
		}

		/// <summary>
		/// No resources are held, so disposing only sets the base class flag.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			this.disposed = true;		
		}

		public override bool Active()
		{
			// Needs no grid file or external data, so it always reports itself ready.
			return true;
		}

		public override bool CalculateNE(	 double dLat		// IN
																		,double dLong		 // IN
																		,double dHeight	 //In
																		,out double dE		// OUT
																		,out double dN	// OUT
																		,out double dZ)	// OUT
		{
			// a is the longitude difference scaled by cos φ, c is tan²φ, v is the prime-vertical
			// radius and d is e²cos²φ/(1−e²); both output series are built from these four values.
			double a = (dLong - m_dLonOr) * Math.Cos(dLat);
			double c = Math.Tan(dLat) * Math.Tan(dLat);
			double v = m_dSemiMajorAxis / Math.Sqrt(1.0 - this.m_dEs * Math.Sin(dLat) * Math.Sin(dLat)); 
			double d = m_dEs * Math.Cos(dLat) * Math.Cos(dLat) / (1.0 - this.m_dEs); 
			double m = m_dSemiMajorAxis * (
						(1.0 - m_dEs / 4.0 - 3.0 * m_dEs * m_dEs / 64.0 - 5.0 * m_dEs * m_dEs * m_dEs / 256.0) * dLat
						- (3.0 * m_dEs / 8.0 + 3.0 * m_dEs * m_dEs / 32.0 + 45.0 * m_dEs * m_dEs * m_dEs / 1024.0) * Math.Sin(2.0 * dLat) 
						+ (15.0 * m_dEs * m_dEs / 256.0 + 45.0 * m_dEs * m_dEs * m_dEs / 1024.0) * Math.Sin(dLat * 4.0) 
						- 35.0 * m_dEs * m_dEs * m_dEs / 3072.0 * Math.Sin(6.0 * dLat)); 
			// At the origin (dLat = m_dLatOr, dLong = m_dLonOr) a is 0 and m equals m_dM0, so f is
			// 0 and the result is exactly (m_dFalseEast, m_dFalseNorth).
			double f = m - m_dM0 + v * Math.Tan(dLat) * (a * a / 2.0 + ( 5.0 - c + 6.0 * d) * Math.Pow(a, 4.0) / 24.0);
			dN = m_dFalseNorth + f;
			dE = m_dFalseEast + v * (a - c * Math.Pow(a, 3.0) / 6.0 - ( 8.0 - c + 8.0 * d) * c * Math.Pow(a, 5.0) / 120.0);
			dZ = dHeight;
			return true;
		}
		
		public override bool CalculateLL(	 double dE		// IN
																		,double dN		 // IN
																		,double dZ		 //In
																		,out double dLat	// OUT
                                                                        ,out double dLong		 // OUT
                                                                        ,out double dHeight)	 // OUT
		{
			// Out parameters are zeroed first, so every path leaves them assigned.
			dLat=0.0; dLong=0.0; dHeight=0.0;
			// Rebuilds the meridian arc of the footpoint by undoing the false northing and adding
			// back the origin arc.
			double mi = (dN - m_dFalseNorth) + m_dM0;
			double lat0 = mi / (m_dSemiMajorAxis * ( 1.0 - m_dEs / 4.0 - 3.0 * m_dEs * m_dEs / 64.0 - 5.0 * Math.Pow(m_dEs, 3.0) / 256.0));
			// psi is (1−√(1−e²))/(1+√(1−e²)). It drives the series that turns the rectifying
			// latitude lat0 into the footpoint latitude Fid.
			double psi = (1.0 - Math.Pow(1.0 -m_dEs, 0.5)) / (1.0 + Math.Pow(1.0 -m_dEs, 0.5));
			double Fid = lat0 + (3.0 * psi / 2.0 - 27.0 * Math.Pow(psi, 3.0) / 32.0) * Math.Sin(2.0 * lat0) 
							+ (21.0 * psi * psi / 16.0 - 55.0 * Math.Pow(psi, 4.0) / 32.0) * Math.Sin(4.0 * lat0) 
							+ 151.0 * Math.Pow(psi, 3.0) / 96.0 * Math.Sin(6.0 * lat0);
			double tan2 = Math.Tan(Fid) * Math.Tan(Fid);
			double nus = m_dSemiMajorAxis / Math.Pow(1.0 - m_dEs * Math.Sin(Fid) * Math.Sin(Fid) , 0.5);
			double psil = (dE - m_dFalseEast) / nus;

			double ros = (m_dSemiMajorAxis * (1.0 - m_dEs)) / Math.Pow(1.0 - m_dEs * Math.Sin(Fid) * Math.Sin(Fid) , 1.5);
		
			// psil is the false-easting-free easting divided by the prime-vertical radius at Fid.
			// When dE equals m_dFalseEast, psil is 0, so dLat is Fid and dLong is m_dLonOr.
			dLat = Fid - (nus * Math.Tan(Fid) / ros) * ((psil * psil / 2.0) - (1.0 + 3.0 * tan2) * Math.Pow(psil, 4.0) / 24.0);
			
			dLong = m_dLonOr + (psil - tan2 * Math.Pow(psil, 3.0) / 3.0 + (1.0 + 3.0 * tan2) * tan2 * Math.Pow(psil , 5.0) / 15.0) / Math.Cos(Fid); 
		
			dHeight = dZ;
			return true;
		}
	}
}
