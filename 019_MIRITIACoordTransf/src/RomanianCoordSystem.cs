/*
 * Converts latitude/longitude to Romanian stereographic easting/northing and back, with a choice
 * between two Helmert parameter sets and grid files. The forward path projects onto the
 * stereographic plane, applies the forward Helmert transform and then adds an interpolated grid
 * shift. The inverse path undoes these steps in reverse order. Both directions succeed only when
 * the grid interpolation returns 0; otherwise they return false with zeroed outputs. Heights are
 * not carried through: the height output stays 0.
 */
using System;


namespace MIRITIA.CoordTransf
{
	public class RomanianCoordSystem: ExternalCoordSystem
	{
		public static string		NameFilegrd_R="ETRS89_KRASOVSCHI42_2DJ.GRD";
		public static string		NameFilegrd_B="ETRS89_Stereo30_2DJ.GRD";
		public static double		A_ETRS89=	6378137.000;	//major semiaxa ETRS89
		public static double		INV_F_ETRS89=298.257222101;	//1/f ETRS89

		//Helmert parameters from ETRS89 to StereoRomania 1970
		public static double		tE_OS_St70=119.7358;
		public static double		tN_OS_St70=31.8051;
		public static double		dm_OS_St70=0.11559991;
		public static double		Rz_OS_St70=-0.22739706;
		//Helmert parameters from StereoRomania 1970 to ETRS89
		public static double		tE_St70_OS=-119.7358;
		public static double		tN_St70_OS=-31.8051;
		public static double		dm_St70_OS=-0.11559991;
		public static double		Rz_St70_OS=0.22739706;
		/////////////////////////////////////////////////////////////////////

		//Helmert parameters from ETRS89 to Stereo30
		public static double		tE_OS_St30=-32701.361;
		public static double		tN_OS_St30=13962.1632;
		public static double		dm_OS_St30=13.97707176;
		public static double		Rz_OS_St30=-1006.26886396;
		//Helmert parameters from Stereo30 to ETRS89
		public static double		tE_St30_OS=32768.6284;
		public static double		tN_St30_OS=-13802.2702;
		public static double		dm_St30_OS=-13.97689927;
		public static double		Rz_St30_OS=1006.26886393;
		/////////////////////////////////////////////////////////////////////

		private bool disposed;
		/// <summary>
		/// Both projection objects and both Helmert transforms are created once here and shared by
		/// every conversion call on this instance.
		/// </summary>
		private Stereo_FiLa_NE stFiLaNE;
		private Stereo_NE_FiLa stNEFiLa;
		private Helmert2D H2D;
		private Helmert2D H2DInv;
		private Interpolation_2D int2D;
		private string m_sNameGrid;

		/// <summary>
		/// bStereo70 selects the Helmert pair and the grid file together; Interpolation_2D receives
		/// the chosen grid name with the main path.
		/// </summary>
		public RomanianCoordSystem(string sMainPath, bool bStereo70)
		{
			//Initializari
			stFiLaNE = new Stereo_FiLa_NE(RomanianCoordSystem.A_ETRS89 , RomanianCoordSystem.INV_F_ETRS89);
			stNEFiLa = new Stereo_NE_FiLa(RomanianCoordSystem.A_ETRS89 , RomanianCoordSystem.INV_F_ETRS89);
			if (bStereo70)
			{
				this.H2D = new Helmert2D(tE_OS_St70,tN_OS_St70,dm_OS_St70, Rz_OS_St70);
				this.H2DInv = new Helmert2D( tE_St70_OS, tN_St70_OS, dm_St70_OS, Rz_St70_OS);
				this.m_sNameGrid = NameFilegrd_R;
			}
			else
			{
				H2D = new Helmert2D(tE_OS_St30, tN_OS_St30, dm_OS_St30, Rz_OS_St30);
				H2DInv = new Helmert2D( tE_St30_OS, tN_St30_OS, dm_St30_OS, Rz_St30_OS);
				this.m_sNameGrid = NameFilegrd_B;
			}
			this.int2D = new Interpolation_2D(sMainPath, m_sNameGrid);
		}

		public override void Dispose()
		{
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected override void Dispose(bool disposing)
		{
			if( !this.disposed )
			{
				if( disposing ) 
				{
					if (this.int2D != null)
					{
						this.int2D.Dispose();
						this.int2D = null;
					}
				}
			}
			this.disposed = true;		
		}
	
		~RomanianCoordSystem()    
		{
			Dispose(false);
		}

		public override bool CalculateNE(	 double dLat		// IN
                                                                        ,double dLong		// IN
                                                                        ,double dHeight	    //In
                                                                        ,out double dE		// OUT
															            ,out double dN	    // OUT
															            ,out double dZ)	// OUT
		{
			bool bResult = false;
			dE=0; dN=0; dZ= 0;
			
			double FiR;double LaR; 
			// doConversion1 returns north first, so FiR holds the northing and LaR the easting
			// despite their names; the Helmert call therefore passes LaR as east.
			stFiLaNE.doConversion1(dLat,dLong ,out FiR , out LaR);
			// The grid is looked up at the Helmert-transformed position, and the shift is added
			// only if the lookup returns 0; otherwise the result is false.
			H2D.doTransformation(LaR,FiR, out dE, out dN); 
			
			//	interpolare grid
			if(int2D.doInterpolation(dE,dN) ==0 )
			{
				dE = dE + int2D.getShift_value_E();
				dN = dN + int2D.getShift_value_N();
				bResult = true;
			}

			return bResult;
		}

		public override bool CalculateLL(	 double dE		// IN
																		,double dN		 // IN
																		,double dZ		 //In
																		,out double dLat	// OUT
                                                                        ,out double dLong		// OUT
                                                                        ,out double dHeight)	 // OUT
		{
			bool bResult = false;
			dLat=0.0; dLong=0.0; dHeight=0.0;
			/////////////////////////////////
			double dx1, dy1;
			int iR;
			// The shift is looked up at the incoming grid coordinates before it is removed, which
			// mirrors the forward path only approximately where the shift varies.
			iR =int2D.doInterpolation(dE,dN);
			if ( iR == 0)
			{  	
				dE -= int2D.getShift_value_E();
				dN -= int2D.getShift_value_N();
				this.H2DInv.doTransformation(dE,dN, out dx1, out dy1);
				// The inverse Helmert output is (east, north), while doConversion2 takes north
				// first, hence the swapped order.
				stNEFiLa.doConversion2(dy1,dx1, out dLat, out dLong);
				bResult = true; 
			}
			return bResult;
		}
	}
}
