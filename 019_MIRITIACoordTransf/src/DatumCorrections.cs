/*
 * Reads a binary .gdc grid of X/Y/Z shifts and returns bilinearly interpolated shifts for a
 * longitude/latitude. The constructor opens the file under the main path's CoordSystems folder and
 * parses its header. If the file is missing or unreadable, the reader stays null, Active reports
 * false and every lookup returns false with zero shifts. GetDatumParameters caches the four corner
 * nodes of the last grid cell it read, so repeated points in one cell read the file only once. The
 * file stays open until Dispose is called.
 */
using System;
using System.IO;


namespace MIRITIA.CoordTransf
{
	public class DatumCorrections: IDisposable
	{
		private const string PATH_COORDSYS = "CoordSystems/";
		private const string COORDCORR_FILEEXT = ".gdc";
		private bool disposed;
		protected FileStream		fs;
		protected BinaryReader	br;
		protected GeoidHeader		rHeader;
		private int	m_iCurrLat;
		private int m_iCurrLon;
		/// <summary>
		/// Validity flags and shifts of the cached cell's four corners: 1 and 2 are on row
		/// m_iCurrLat, 3 and 4 on the next row; columns run from m_iCurrLon to m_iCurrLon+1.
		/// </summary>
		private bool m_b1, m_b2, m_b3, m_b4;
		private double m_dX1, m_dY1, m_dZ1;
		private double m_dX2, m_dY2, m_dZ2;
		private double m_dX3, m_dY3, m_dZ3;
		private double m_dX4, m_dY4, m_dZ4;

		public DatumCorrections(string sMainPath, string sGridFile)
		{
			rHeader.Description = new char[41];
			rHeader.Dummy = new byte[67];
			
			string sGridFilePath = sMainPath + PATH_COORDSYS + sGridFile + COORDCORR_FILEEXT;
			if (File.Exists(sGridFilePath))
			{
				try 
				{
					this.fs = new FileStream(sGridFilePath, FileMode.Open, FileAccess.Read);
					this.br = new BinaryReader(fs);
					// On a failed header read, closing the file nulls br and fs, which makes
					// Active false and GetDatumParameters return false.
					if (!this.ReadHeader())
						this.CloseFile();
					// -1 never matches a real cell index, so the first lookup always loads nodes
					// from the file.
					m_iCurrLat = -1; m_iCurrLon = -1;
					m_b1 = m_b2 = m_b3 = m_b4 = false;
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

		public bool Active()
		{
			if (this.fs != null)
				return true;
			else
				return false;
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
	
		/// <summary>
		/// The finalizer passes false, so it never touches the stream objects; only an explicit
		/// Dispose closes the file.
		/// </summary>
		~DatumCorrections()    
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
				// The header fields are read in this fixed order and then padding is skipped; node
				// records begin at HeaderSize, whatever the number of bytes consumed here.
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
				this.br.ReadBytes(66);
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

		public virtual bool GetDatumParameters(  double dLon
																	  ,double dLat
																		,out double dShiftX
																	  ,out double dShiftY
																		,out double dShiftZ)
		{
			bool bResult = false;
			dShiftX = dShiftY = dShiftZ = 0.0;
			// Points outside the header bounds, or a closed file, return false with all shifts 0.
			if ((this.br != null)  && (dLat >= rHeader.MinLat) && (dLat <= rHeader.MaxLat) && (dLon >= rHeader.MinLon) && (dLon <= rHeader.MaxLon))
			{
				int iCurrLat;
				double dStartLat;
				if (rHeader.bMaxLatOnTop)
				{
					// With bMaxLatOnTop, rows count down from MaxLat. For example, MaxLat 48, step
					// 0.5 and dLat 46.7 give row 2, which starts at 47.0.
					iCurrLat = (int) (Math.Abs(dLat - this.rHeader.MaxLat) / this.rHeader.GridLatSize);
					// Clamping to count−2 keeps row+1 inside the grid when the point lies exactly
					// on the last edge.
					iCurrLat = Math.Min(iCurrLat, this.rHeader.GridLatCount - 2);
					dStartLat = this.rHeader.MaxLat - iCurrLat * this.rHeader.GridLatSize;
				}
				else
				{
					iCurrLat = (int) ((dLat - this.rHeader.MinLat) / this.rHeader.GridLatSize);
					iCurrLat = Math.Min(iCurrLat, this.rHeader.GridLatCount - 2);
					dStartLat = this.rHeader.MinLat + iCurrLat * this.rHeader.GridLatSize;
				}
				int iCurrLon = (int) ((dLon - this.rHeader.MinLon) / this.rHeader.GridLonSize);
				iCurrLon = Math.Min(iCurrLon, this.rHeader.GridLonCount - 2);
				double dStartLon = this.rHeader.MinLon + iCurrLon * rHeader.GridLonSize;

				if ((iCurrLat != m_iCurrLat) || (iCurrLon != m_iCurrLon))
				{
					// Each node record is 25 bytes (a bool and three doubles). Two consecutive
					// records give the left and right nodes of a row, and the second seek fetches
					// the same two nodes on the next row.
					this.fs.Seek((int)(rHeader.HeaderSize + (iCurrLon + iCurrLat * rHeader.GridLonCount) * 25), SeekOrigin.Begin);
					m_b1 = br.ReadBoolean();
					m_dX1 = br.ReadDouble();
					m_dY1 = br.ReadDouble();
					m_dZ1 = br.ReadDouble();
					m_b2 = br.ReadBoolean();
					m_dX2 = br.ReadDouble();
					m_dY2 = br.ReadDouble();
					m_dZ2 = br.ReadDouble();
					this.fs.Seek((int)(rHeader.HeaderSize + (iCurrLon + (iCurrLat + 1) * rHeader.GridLonCount) * 25), SeekOrigin.Begin);
					m_b3 = br.ReadBoolean();
					m_dX3 = br.ReadDouble();
					m_dY3 = br.ReadDouble();
					m_dZ3 = br.ReadDouble();
					m_b4 = br.ReadBoolean();
					m_dX4 = br.ReadDouble();
					m_dY4 = br.ReadDouble();
					m_dZ4 = br.ReadDouble();
					m_iCurrLat = iCurrLat; m_iCurrLon = iCurrLon;
				}
				// If any corner is flagged invalid, the result is false with zero shifts, even
				// though the cell is still cached.
				if (m_b1 && m_b2 && m_b3 && m_b4)	
				{
					// Interpolates along longitude within each row first. For example, MinLon 20,
					// step 0.5 and dLon 21.3 give column 2 starting at 21.0, a fraction of 0.6.
					double dX1 = (dLon - dStartLon) * (m_dX2 - m_dX1) / rHeader.GridLonSize + m_dX1;
					double dX2 = (dLon - dStartLon) * (m_dX4 - m_dX3) / rHeader.GridLonSize + m_dX3;
					double dY1 = (dLon - dStartLon) * (m_dY2 - m_dY1) / rHeader.GridLonSize + m_dY1;
					double dY2 = (dLon - dStartLon) * (m_dY4 - m_dY3) / rHeader.GridLonSize + m_dY3;
					double dZ1 = (dLon - dStartLon) * (m_dZ2 - m_dZ1) / rHeader.GridLonSize + m_dZ1;
					double dZ2 = (dLon - dStartLon) * (m_dZ4 - m_dZ3) / rHeader.GridLonSize + m_dZ3;
					// The latitude fraction runs from row iCurrLat toward row iCurrLat+1, which
					// lies north when rows grow upward and south when MaxLat is on top, hence the
					// reversed difference.
					if (!rHeader.bMaxLatOnTop)
					{
						dShiftX = (dX2 - dX1) * (dLat - dStartLat) / rHeader.GridLatSize + dX1;
						dShiftY = (dY2 - dY1) * (dLat - dStartLat) / rHeader.GridLatSize + dY1;
						dShiftZ = (dZ2 - dZ1) * (dLat - dStartLat) / rHeader.GridLatSize + dZ1;
					}
					else
					{
						dShiftX = (dX2 - dX1) * (dStartLat - dLat) / rHeader.GridLatSize + dX1;
						dShiftY = (dY2 - dY1) * (dStartLat - dLat) / rHeader.GridLatSize + dY1;
						dShiftZ = (dZ2 - dZ1) * (dStartLat - dLat) / rHeader.GridLatSize + dZ1;
					}
					bResult = true;
				}
			}
			return bResult;
		}
	}
}
