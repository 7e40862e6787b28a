/*
 * Holds the helper arithmetic for the Romanian coordinate system. The first two classes are a
 * double stereographic projection on a conformal sphere, one for latitude/longitude (radians) to
 * north/east and one for the inverse; the third is a four-parameter 2D similarity transform. Both
 * projection classes build the same sphere constants in their constructors from the ellipsoid axis
 * and inverse flattening. The origin latitude and longitude, the scale factor 0.99975 and a 500000
 * offset on both axes are fixed in the code and cannot be passed in. Each conversion then reads
 * only those constants.
 */
using System;

namespace MIRITIA.CoordTransf
{
	#region ---------------------------- Class Stereo_FiLa_NE ---------------------------------

	internal class	Stereo_FiLa_NE
	{
		private double a ;
		private double nf;
		private double la0;
		private	double k0; 
		private double ep;
		private	double w;
		private double raza;
		private double n;
		private double c;
		private double hi0;

		public Stereo_FiLa_NE(double ca, double cnf)
		{
			a = ca ;
			nf = cnf;
			// The origin latitude and longitude are fixed here in degrees and converted to
			// radians; Stereo_NE_FiLa uses the same values, and the two classes must agree for a
			// round trip to return the input.
			double fi0 = 46.0 *Math.PI/180.0*1.0;
			la0 = 25.0 *Math.PI/180.0*1.0;
			k0 = 0.99975;
			double f = 1.0 / nf;
			double b = a * (1.0 - f);
			// ep is the first eccentricity itself, not its square, so the formulas below square it
			// where needed.
			ep = Math.Sqrt((a * a -b * b )/(a * a ));
			w = Math.Sqrt(1.0 - ep * ep * Math.Sin(fi0) * Math.Sin(fi0));
			raza = a * (1.0 -ep * ep)/ (w*w*w);
			// raza is √(ρ·ν) at the origin latitude, the radius of the conformal sphere.
			raza = Math.Sqrt(raza * a /w);
			n = Math.Sqrt(1.0 + ep * ep * Math.Cos(fi0) * Math.Cos(fi0) * Math.Cos(fi0) * Math.Cos(fi0) / (1.0 - ep * ep));
			double tv1 = (1.0 + Math.Sin(fi0)) / (1.0 - Math.Sin(fi0));
			double tv2 = (1.0 - ep * Math.Sin(fi0))/ (1.0 + ep * Math.Sin(fi0));
			double tt = Math.Exp(n * Math.Log(tv1*Math.Exp(ep * Math.Log(tv2))));
			// c and hi0 make the origin latitude map to the conformal latitude hi0 on the sphere;
			// the forward and inverse classes must compute them identically.
			c = (n + Math.Sin(fi0)) * (1.0 - (tt-1.0)/(tt+1.0)) / ((n - Math.Sin(fi0))*(1.0 + (tt-1.0)/(tt+1.0)));
			double wk = c * tt;
			hi0 = (wk - 1.0)/(wk + 1.0 );
			hi0 = Math.Atan(hi0 /Math.Sqrt(1.0 - hi0 * hi0));
		}
		
		public void doConversion1(double Fi, double La, out double dNorth, out double dEast)
		{
			double t1 = (1.0 + Math.Sin(Fi)) / (1.0 - Math.Sin(Fi));
			double t2 = (1.0 - ep * Math.Sin(Fi))/ (1.0 + ep * Math.Sin(Fi));
			// Reuses the field w as a scratch value, so the constructor's value is lost after the
			// first call and each call leaves its own value in the field.
			w = c * Math.Exp(n * Math.Log(t1*Math.Exp(ep * Math.Log(t2))));
			double contr1 = (w - 1.0) / (w + 1.0);
			contr1 = contr1 / Math.Sqrt(1 - contr1 * contr1);
			contr1 = Math.Atan(contr1);
			// Longitude differences from la0 are scaled by the sphere constant n before the
			// spherical stereographic step.
			double contr2 = n * (La - la0) + la0;

			double tv1 = 1.0 + Math.Sin(contr1) * Math.Sin(hi0) + Math.Cos(contr1) * Math.Cos(hi0) * Math.Cos(contr2 - la0);
			dEast = 2.0 * raza * k0 * Math.Cos(contr1) * Math.Sin(contr2 - la0) / tv1;
			dNorth = 2.0 * raza * k0 * (Math.Cos(hi0) * Math.Sin(contr1) -Math.Sin(hi0) * Math.Cos(contr1) * Math.Cos(contr2 - la0) ) / tv1;
			// The same fixed offset is added to both axes here and subtracted as fn/fe by
			// Stereo_NE_FiLa.
			dNorth = dNorth + 500000.0;
			dEast  = dEast  + 500000.0;
		}
	}

	#endregion ---------------------------- Class Stereo_FiLa_NE ---------------------------------

	#region ---------------------------- Class Stereo_NE_FiLa ---------------------------------

	internal class Stereo_NE_FiLa
	{

		private double a ;
		private double nf;
		private double la0;
		private double fn ;
		private double fe ;
		private double c ;
		private double h;
		private double g ;
		private double n ;
		private double hi0;
		private double raza;
		private double k0;
		private double ep;
	
		public Stereo_NE_FiLa(double ca, double cnf)
		{
			a = ca ;
			nf = cnf;
			double fi0 = 46.0 *Math.PI/180.0*1.0;
			la0 = 25.0 *Math.PI/180.0*1.0;
			k0 = 0.99975;
			double f = 1.0 / nf;

			double tv1,tv2,tt ,wp ,wk;
			double b = a * (1.0 - f);
			ep = Math.Sqrt((a * a - b * b )/(a * a ));
			wk = Math.Sqrt(1.0 - ep * ep *Math.Sin(fi0) * Math.Sin(fi0));
			raza = a * (1.0 - ep * ep) / (wk * wk * wk);
			raza = Math.Sqrt(raza * a /wk);
			n = ep * ep * Math.Cos(fi0) * Math.Cos(fi0) * Math.Cos(fi0) * Math.Cos(fi0) / (1.0 - ep * ep);
			n = Math.Sqrt(1.0 + n);
			tv1 = (1.0 + Math.Sin(fi0)) / (1.0 - Math.Sin(fi0));
			tv2 = (1.0 - ep * Math.Sin(fi0))/ (1.0 + ep * Math.Sin(fi0));
			tt = Math.Exp(n * Math.Log(tv1*Math.Exp(ep * Math.Log(tv2))));
			c = (n + Math.Sin(fi0)) * (1.0 - (tt-1.0)/(tt+1.0)) / ((n - Math.Sin(fi0))*(1.0 + (tt-1.0)/(tt+1.0)));
			wp = c * tt;
			hi0 = (wp - 1.0)/(wp + 1.0 );
			hi0 = Math.Atan(hi0 /Math.Sqrt(1.0 - hi0 * hi0));
			// g and h are constants of the inverse spherical stereographic formulas and depend
			// only on the origin.
			g = 2.0 * raza * k0 * Math.Tan(Math.PI/4.0 - hi0/2.0);
			h = 4.0 * raza * k0 * Math.Tan(hi0) + g;
			fn = 500000.0; fe = 500000.0;
		}
		
		public void doConversion2(double North, double East, out double dLat, out double dLong)
		{
			int i;
			// Inputs are first reduced by the 500000 offsets; the two arctangents recover the
			// scaled longitude, which is then divided by n.
			double contr1 = Math.Atan((East - fe) / (h + (North - fn)));
			double contr2 =Math.Atan((East - fe) / (g - (North - fn))) - contr1 ;
			double contr3 = contr2 + 2.0 * contr1 + la0;
			dLong = la0 + (contr3 -la0) / n;
			// contr4 is the conformal-sphere latitude and contr5 the matching isometric latitude,
			// which becomes the target value of the iteration.
			double contr4 = hi0 + 2.0 * Math.Atan((North - fn - (East - fe) * Math.Tan(contr2/2.0))/(2.0 * raza * k0));
			double contr5 = 0.5 * Math.Log((1.0 + Math.Sin(contr4)) / (c * (1.0 - Math.Sin(contr4)))) / n;
			dLat = 2.0 * Math.Atan(Math.Exp(contr5)) - Math.PI/2.0;
			i=0;
			double epsi = 0.000001;
			double dif=100.0;
			double tv1;
			// Refines dLat by Newton-style steps until the change is at most 1e-6 arcseconds, or
			// stops after 50 passes. If the limit is reached, the last estimate is returned
			// without any signal.
			while (dif> epsi && i<50)
			{
				i++;
				double lat1=dLat;
				tv1 = Math.Log(Math.Tan(dLat/2.0 + Math.PI/4.0) * Math.Exp(ep/2.0 * Math.Log( (1.0 - ep * Math.Sin(dLat)) / (1.0 + ep * Math.Sin(dLat)))));
				dLat = dLat-(tv1 - contr5) * Math.Cos(dLat) * (1.0 - ep * ep * Math.Sin(dLat)*Math.Sin(dLat)) / (1.0 - ep * ep);
				// The change is converted from radians to arcseconds (×180·3600/π), so epsi is
				// measured in arcseconds.
				dif = Math.Abs(dLat*180.0*60.0*60.0/Math.PI - lat1 * 180.0*60.0*60.0/Math.PI);
			}
		}

	}
	#endregion ---------------------------- Class Stereo_NE_FiLa ---------------------------------
	
	#region -------------------------- Class Helmert2D --------------------------
	internal class Helmert2D
	{ 
		private double tE;
		private double tN;
		private double dm;
		private double Rz;
		
		public Helmert2D(double ctE, double ctN, double cdm, double cRz)
		{
			tE = ctE;
			tN = ctN;
			// cdm is in parts per million. For example, 0.11559991 gives a scale of
			// 1.00000011559991.
			dm = 1.0 + cdm * 0.000001;
			// cRz is in arcseconds; 648000 arcseconds make π radians.
			Rz = cRz * Math.PI /648000.00;
		}

		public void doTransformation(double Easts, double Norths, out double dE, out double dN)
		{
			// Rotates by Rz and scales by dm about the origin, then adds the translation; the
			// inverse direction needs its own parameter set.
			dE = Easts * dm * Math.Cos(Rz) - Norths * dm * Math.Sin(Rz) + tE;
			dN = Norths * dm * Math.Cos(Rz) + Easts * dm * Math.Sin(Rz) + tN;
		}
	}
	#endregion -------------------------- Class Helmert2D --------------------------
}
