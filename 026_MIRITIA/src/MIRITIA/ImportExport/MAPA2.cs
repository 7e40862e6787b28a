/*
 * Exports the measurement book to a text file in which measurements are grouped by base station,
 * using three callbacks that report the record count, each record's type and flags, and the full
 * data of type 306 records. Export stores the callbacks and then runs DoExport. DoExport reads the
 * records from the highest index down, starts a new station group whenever the station name
 * changes, and sorts each group's measurements into orientation or ordinary lists. It then writes
 * each group and closes the file. Any exception is shown to the user as a toast, and the progress
 * callback always ends at 100.
 */
using System;
using System.IO;
using System.Linq;

namespace MIRITIA.ImportExport
{
	public class MAPA2
	{
		public const string DEFAULT_EXT = ".txt";
		public event UpdateProgressProc OnSetProgressBar;
		/// <summary>
		/// Bit masks tested against the iFlags value returned by m_measTypeProc. If either bit is
		/// set, the measurement is treated as orientation.
		/// </summary>
		private const int BACKSIGHT = 0x0004;
		private const int USEFORTPSSETUP = 0x0040;

		/// <summary>
		/// DoExport calls these callbacks, so Export must assign them before calling it.
		/// </summary>
		public TExternal_MeasBookCount m_measCountProc;
		public TExternal_MeasBookType m_measTypeProc;
		public TExternal_ExportMeasBookTPS m_ExportMeasBookTPS;
		private Android.Content.Context m_context;

		private string m_fileName;
		private string m_sJobName;
		public MAPA2(Android.Content.Context context, string fileName, string sJobName)
		{
			m_context = context;
			m_fileName = fileName;
			m_sJobName = sJobName;
			OnSetProgressBar = null;
		}

		/// <summary>
		/// Returns true only if DoExport completes without throwing. On failure the error message
		/// is shown as a toast and false is returned instead of the exception propagating.
		/// </summary>
		public bool Export(TExternal_MeasBookCount measCountProc, TExternal_MeasBookType measTypeProc, TExternal_ExportMeasBookTPS exportMeasBookTPS)
		{
			bool bRes = false;
			m_measCountProc = measCountProc;
			m_measTypeProc = measTypeProc;
			m_ExportMeasBookTPS = exportMeasBookTPS;
			try
			{
				DoExport();
				bRes = true;
			}
			catch (Exception e)
			{
				bRes = false;
				Core.Toast.MakeText(m_context, "TExportMAPA2 - Export" + Core.Common.CRCR + e.Message, Android.Widget.ToastLength.Long).Show();
			}
			finally
			{
				if (OnSetProgressBar != null)
				{
					OnSetProgressBar(100);
				}
			}

			return bRes;
		}
		private void DoExport()
		{
			// The writer is created outside the try, so a failure to open the file skips the inner
			// finally. Export still catches that failure.
			StreamWriter sw = new StreamWriter(m_fileName);
			try
			{
				System.Collections.Generic.List<TBaseStation> listBaseStation;
				System.Collections.Generic.List<TMeasure> listMeasures;
				string sPreviousBaseName;
				int iMeasCount;

				listBaseStation = new System.Collections.Generic.List<TBaseStation>();
				listMeasures = new System.Collections.Generic.List<TMeasure>();
				sPreviousBaseName = "";
				int index, iType, iFlags;
				uint iDWord1, iDWord2, iDWord3;
				string sPointName, sBackSightName, sStationName, sPointCode;
				double dStationHeight, dHeightInput, dHorizontalAngle, dVerticalAngle, dPrismHeight, dTargetHeightInput, dStationPoPs;
				MIRITIA.Core.XDouble dSlope;
				bool bInvalidPTS, bInvalidMHInput, bStakeOut;
				DateTime dTimStamp;
				MIRITIA.Core.XYZPoint stationPoint, backSightPoint;
				string sTPSCode, sTPSNo, sTPSName;
				double dTPSX, dTPSY, dTPSH;
				iMeasCount = m_measCountProc();
				int iPercent, iSeqID;
				iPercent = 0;
				iSeqID = 0;

				// Records are read from the highest index down, so each group lists its
				// measurements in descending index order.
				for (index = iMeasCount - 1; index >= 0; index--)
				{
					iPercent++;
					// iPercent counts the records processed so far. With 50 records, index 40 is
					// the 10th one read, so the progress bar is set to 20.
					if ((index % 10) == 0)
					{
						if (OnSetProgressBar != null)
						{
							OnSetProgressBar((int)(100.0 * iPercent / iMeasCount));
						}
					}
					m_measTypeProc(index, out iType, out iFlags, out iDWord1);
					switch (iType)
					{
						// Only type 306 records are exported. All other types are skipped.
						case 306:
							m_ExportMeasBookTPS(index, true, out iDWord2, out iDWord3, out sPointName, out sPointCode, out sStationName, out sBackSightName,
								out dHorizontalAngle, out dVerticalAngle, out dSlope, out dPrismHeight, out dStationHeight,
								out dHeightInput, out dStationPoPs, out bInvalidPTS,
								out bInvalidMHInput, out dTimStamp, out stationPoint, out backSightPoint, out sTPSCode, out sTPSNo, out sTPSName,
								out dTPSX, out dTPSY, out dTPSH, out dTargetHeightInput);
							if (!bInvalidMHInput)
							{
								// A new group starts only when the station differs from the
								// previous record's station. If the station was already used, the
								// group gets the highest earlier sequence number plus one. For
								// stations A, B, A, the groups are A/0, B/0 and A/1. Consecutive
								// records for the same station keep the current iSeqID.
								if (sStationName != sPreviousBaseName)
								{
									if (listBaseStation.Where(item => item.m_sBaseName == sStationName).Count() > 0)
									{
										iSeqID = listBaseStation.Where(item => item.m_sBaseName == sStationName).OrderByDescending(item => item.m_iSeq).FirstOrDefault().m_iSeq + 1;
									}
									else
										iSeqID = 0;

									listBaseStation.Add(new TBaseStation(sStationName, dStationHeight, iSeqID));
									sPreviousBaseName = sStationName;
								}
								// A measurement counts as orientation if it has either flag bit
								// set or its point code is "9".
								bStakeOut = (iFlags & USEFORTPSSETUP) == USEFORTPSSETUP || ((iFlags & BACKSIGHT) == BACKSIGHT) || sPointCode == "9";
								listMeasures.Add(new TMeasure(sPointName, sStationName, dSlope, dPrismHeight, dHorizontalAngle, dVerticalAngle, sPointCode, bStakeOut, iSeqID));
							}
							break;
					}
				}
				// Each measurement is matched to its group by both station name and sequence
				// number. A measurement whose point name equals the station name also goes to the
				// orientation list. The lists store indexes into listMeasures.
				foreach (TBaseStation baseSta in listBaseStation)
				{
					for (iMeasCount = 0; iMeasCount < listMeasures.Count; iMeasCount++)
					{
						if (listMeasures[iMeasCount].m_sBaseName == baseSta.m_sBaseName && listMeasures[iMeasCount].m_iSeq == baseSta.m_iSeq)
						{
							bStakeOut = baseSta.m_sBaseName == listMeasures[iMeasCount].m_sPointName;
							if ((listMeasures[iMeasCount].m_sBaseName == baseSta.m_sBaseName &&
								listMeasures[iMeasCount].m_bOrientation) || bStakeOut)
							{
								baseSta.m_lstIndexOrientation.Add(iMeasCount);
							}
							else
								baseSta.m_lstIndexMeasure.Add(iMeasCount);
						}
					}
				}
				// Each group is written as the station line, then its orientation lines, then
				// "-1", then its other measurement lines, then "/". The file ends with "-2".
				foreach (TBaseStation baseSta in listBaseStation)
				{
					sw.Write(baseSta.Write() + Core.Common.CR);
					foreach (int lst in baseSta.m_lstIndexOrientation)
					{
						sw.Write(listMeasures[lst].Write() + Core.Common.CR);
					}
					sw.Write("-1" + Core.Common.CR);
					foreach (int lst in baseSta.m_lstIndexMeasure)
					{
						sw.Write(listMeasures[lst].Write() + Core.Common.CR);
					}
					sw.Write("/" + Core.Common.CR);
				}
				sw.Write("-2" + Core.Common.CR);
			}
			finally
			{
				if (OnSetProgressBar != null)
				{
					OnSetProgressBar(100);
				}
				sw.Close();
			}
		}

		internal class TMeasure
		{
			public string m_sPointName;
			public string m_sBaseName;
			public double m_dPrismHeight;
			public double m_dHorizontalAngle;
			public double m_dVerticalAngle;
			public string m_sPointCode;
			public bool m_bOrientation;
			public int m_iSeq;
			public MIRITIA.Core.XDouble m_dSlope;

			public TMeasure(string sName, string sBaseName, MIRITIA.Core.XDouble dSlope, double dPrismHeight, double dHorizontalAngle,
				double dVerticalAngle, string sPointCode, bool bOrientation, int iSeq)
			{
				m_sPointName = sName;
				m_sBaseName = sBaseName;
				m_dSlope = dSlope;
				m_dPrismHeight = dPrismHeight;
				m_dHorizontalAngle = dHorizontalAngle;
				m_dVerticalAngle = dVerticalAngle;
				m_sPointCode = sPointCode;
				m_bOrientation = bOrientation;
				m_iSeq = iSeq;
			}

			public string Write()
			{
				string sSlope;

				// A missing slope, or one that formats as blank, is written as "0.000".
				sSlope = m_dSlope.IsValue ? m_dSlope.Value.ToString("F3", Core.Common.nfs.nfi) : "";
				if (string.IsNullOrEmpty(sSlope.Trim()))
					sSlope = "0.000";

				// Fields are separated by spaces, with slope and prism height to 3 decimals and
				// both angles to 4. A point code, if present, is appended after " *". For example:
				// P1 12.345 1.500 100.0000 95.1234 *7.
				return m_sPointName + " " + sSlope + " " + m_dPrismHeight.ToString("F3", Core.Common.nfs.nfi)
					+ " " + m_dHorizontalAngle.ToString("F4", Core.Common.nfs.nfi) + " " + m_dVerticalAngle.ToString("F4", Core.Common.nfs.nfi)
					+ (string.IsNullOrEmpty(m_sPointCode) ? "" : " *" + m_sPointCode);
			}
		}
		internal class TBaseStation
		{
			public string m_sBaseName;
			public double m_dHeight;
			public System.Collections.Generic.List<int> m_lstIndexOrientation;
			public System.Collections.Generic.List<int> m_lstIndexMeasure;
			public int m_iSeq;
			public TBaseStation(string sName, double dHeight, int iSeq)
			{
				m_sBaseName = sName;
				m_dHeight = dHeight;
				m_lstIndexOrientation = new System.Collections.Generic.List<int>();
				m_lstIndexMeasure = new System.Collections.Generic.List<int>();
				m_iSeq = iSeq;
			}

			/// <summary>
			/// Returns the station name and the station height to 3 decimals, separated by a space.
			/// </summary>
			public string Write()
			{
				return m_sBaseName + " " + m_dHeight.ToString("F3", Core.Common.nfs.nfi);
			}
		}

	}
}
