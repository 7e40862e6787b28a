/*
 * Looks up geoid undulation for Romania from a fixed grid file through a one-dimensional
 * interpolator. CalculateN takes radians, converts them to degrees, and returns false with 0 when
 * the interpolation does not return 0.
 */
using System;


namespace MIRITIA.CoordTransf
{
	public class RomanianGeoid: IDisposable
	{
		private const string GEOID_ROMANIA = "EGG97_QGRJ.GRD";

		private Interpolation_1D int1D;
		private bool disposed;

		public RomanianGeoid(string sMainPath)
		{
			int1D = new Interpolation_1D(sMainPath, GEOID_ROMANIA, false);
		}

		public void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			if( !this.disposed )
			{
				if( disposing ) 
				{
					if (this.int1D != null)
					{
						this.int1D.Dispose();
						this.int1D = null;
					}
				}
			}
			disposed = true;		
		}
	
		~RomanianGeoid()    
		{
			Dispose(false);
		}

		public bool CalculateN(double phi, double la, out double dN)
		{
			// The interpolator is called with degrees, latitude first.
			phi = phi * 180.0 / Math.PI;
			la = la * 180.0 / Math.PI;
			bool bResult;
			if (int1D.doInterpolation(phi, la) == 0 )
			{  	
				dN = int1D.getShift_value1();
				bResult = true; 
			}
			else
			{
				dN = 0.0;
				bResult = false;
			}
			return bResult;
		}
	}
}
