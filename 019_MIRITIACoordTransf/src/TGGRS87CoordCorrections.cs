/*
 * Reads a binary .GCC grid of easting/northing corrections from a fixed file name and returns
 * bilinearly interpolated deltas for a projected point. The constructor opens and parses the
 * header in the same way as DatumCorrections; a missing or bad file leaves the reader null, so
 * Active is false and lookups return false. Unlike DatumCorrections, each lookup reads its corner
 * nodes from the file again and keeps no cache.
 */
using System;
using System.IO;

namespace MIRITIA.CoordTransf
{
	public class TGGRS87CoordCorrections: IDisposable
	{
		private const string PATH_COORDSYS = "CoordSystems/";
		private const string COORDCORR_FILEEXT = ".GCC";
		private bool disposed;
		private FileStream		fs;
		private BinaryReader	br;
		private GeoidHeader	rHeader;

		public TGGRS87CoordCorrections(string sMainPath)
		{
			rHeader.Description = new char[41];
			rHeader.Dummy = new byte[67];
			
			// Only this one grid file name is tried under the CoordSystems folder.
			string sGridFilePath = sMainPath + PATH_COORDSYS + "Greece_EN" + COORDCORR_FILEEXT;		// Greece
			if (File.Exists(sGridFilePath))
			{
				try 
				{
					this.fs = new FileStream(sGridFilePath, FileMode.Open, FileAccess.Read);
					this.br = new BinaryReader(fs);
					if (!this.ReadHeader())
						this.CloseFile();
				}
				catch
				{
					this.CloseFile();
				}
			}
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
					this.CloseFile();
				}
			}
			disposed = true;		
		}
	
		~TGGRS87CoordCorrections()    
		{
			Dispose(false);
		}

		private void CloseFile()
		{
			if (this.br != null)
			{
				this.br.Close();
				this.br = null;
			}
			if (this.fs != null)
			{
				this.fs.Close();
				this.fs = null;
			}
		}

		private bool ReadHeader()
		{
			bool bResult = false;

			try
			{
				this.br.ReadBytes(40);	// sMagic
				this.rHeader.HeaderSize = br.ReadInt32();
				this.rHeader.Version = br.ReadInt16();
				this.rHeader.GridLonSize = br.ReadDouble();
				this.rHeader.GridLatSize = br.ReadDouble();
				this.rHeader.GridLonCount = br.ReadInt32();
				this.rHeader.GridLatCount = br.ReadInt32();
				this.rHeader.MinLon = br.ReadDouble();
				this.rHeader.MinLat = br.ReadDouble();
				this.rHeader.MaxLon = br.ReadDouble();
				this.rHeader.MaxLat = br.ReadDouble();
				this.rHeader.UseOverhauserSplines = br.ReadBoolean();
				this.rHeader.bMaxLatOnTop = br.ReadBoolean();
				this.rHeader.Units = br.ReadInt16();
				// The header adds one character flag, true only for '1'. With BinaryReader's
				// default UTF-8 encoding an ASCII flag takes one byte, so it and the 65 skipped
				// bytes match the 66-byte padding of the .gdc header.
				char c = br.ReadChar();
				rHeader.EnterEastNorth = ( c == '1' );
				this.br.ReadBytes(65);
				this.br.ReadBoolean();
				this.br.ReadDouble();

				bResult = true;
			}
			catch
			{
				bResult = false;				
			}
			return bResult;
		}


		public bool GetENCorrections(	 double	dE07							/* I */ 
										,double	dN07							/* I */
										,out double dDeltaE						/* O */
										,out double dDeltaN)					/* O */ 
		{
			bool bResult = false;
			dDeltaE = dDeltaN =0.0;
			// The header's Lon/Lat bounds and steps are compared against easting and northing
			// here, so the grid is indexed in projected units.
			if ((this.br != null) && (dN07 >= rHeader.MinLat) && (dN07 <= rHeader.MaxLat) && (dE07 >= rHeader.MinLon) && (dE07 <= rHeader.MaxLon))
			{
				// Row and column come from truncating the offsets from the minimum corner; the
				// cell's lower-left node is at (dStartLon, dStartLat).
				int	 iCurrLat = (int) ((dN07 - this.rHeader.MinLat) / this.rHeader.GridLatSize);
				double dStartLat = this.rHeader.MinLat + iCurrLat * this.rHeader.GridLatSize;
				int iCurrLon = (int) ((dE07 - this.rHeader.MinLon) / this.rHeader.GridLonSize);
				double dStartLon = this.rHeader.MinLon + iCurrLon * rHeader.GridLonSize;
				// Node records here are 17 bytes (a bool and two doubles); the second row is read
				// only after both nodes on the first row are valid.
				this.fs.Seek((int)(rHeader.HeaderSize + (iCurrLon + iCurrLat * rHeader.GridLonCount) * 17), SeekOrigin.Begin);
				bool bDataValid1 = br.ReadBoolean();
				double dDeltaE1 = br.ReadDouble();
				double dDeltaN1 = br.ReadDouble();
				bool bDataValid2 = br.ReadBoolean();
				double dDeltaE2 = br.ReadDouble();
				double dDeltaN2 = br.ReadDouble();
				if (bDataValid1)
				{
					if (bDataValid2)	
					{
						this.fs.Seek((int)(rHeader.HeaderSize + (iCurrLon + (iCurrLat + 1) * rHeader.GridLonCount) * 17), SeekOrigin.Begin);
						bool bDataValid3 = br.ReadBoolean();
						double dDeltaE3 = br.ReadDouble();
						double dDeltaN3 = br.ReadDouble();
						bool bDataValid4 = br.ReadBoolean();
						double dDeltaE4 = br.ReadDouble();
						double dDeltaN4 = br.ReadDouble();
						if (bDataValid3)
						{
							if (bDataValid4)	
							{
								// Interpolates E and N deltas along easting on both rows, then
								// along northing between them; any invalid node leaves the deltas
								// at 0 and the result false.
								double dE1 = (dE07 - dStartLon) * (dDeltaE2 - dDeltaE1) / rHeader.GridLonSize + dDeltaE1;
								double dE2 = (dE07 - dStartLon) * (dDeltaE4 - dDeltaE3) / rHeader.GridLonSize + dDeltaE3;
								double dN1 = (dE07 - dStartLon) * (dDeltaN2 - dDeltaN1) / rHeader.GridLonSize + dDeltaN1;
								double dN2 = (dE07 - dStartLon) * (dDeltaN4 - dDeltaN3) / rHeader.GridLonSize + dDeltaN3;
								dDeltaE = (dE2 - dE1) * (dN07 - dStartLat) / rHeader.GridLatSize + dE1;
								dDeltaN = (dN2 - dN1) * (dN07 - dStartLat) / rHeader.GridLatSize + dN1;
								bResult = true;
							}
						}
					}
				}
			}
			return bResult;
		}

		public bool Active ()
		{
			if (this.br != null )
			{
				return true;
			}
			else
			{
				return false;
			}
		}
	}
}
