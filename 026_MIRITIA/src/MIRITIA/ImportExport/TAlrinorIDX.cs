/*
 * Writes an IDX text file for one job from data pulled through caller-supplied delegates. Export
 * stores the delegates in fields, opens the output file and writes three sections in order: the
 * HEADER (units and optional project details), the DATABASE point list and the THEODOLITE
 * measurement list. The point and measurement writers read those fields, so they only work when
 * called from inside Export. Progress is reported through OnSetProgressBar, with separate 0–100
 * runs for points and for measurements and a final 100. Any exception ends the export with a false
 * result.
 */
using System;
using System.IO;
using System.Text;
using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
	public class TAlrinorIDX
	{
		public const string DEFAULT_EXT = ".idx";
		/// <summary>
		/// Output path from the constructor; new StreamWriter(path) creates the file or overwrites
		/// an existing one.
		/// </summary>
		private string sFileName;
		/// <summary>
		/// These delegate fields stay null until Export assigns them, and they are replaced on
		/// every Export call.
		/// </summary>
		private TExternal_MeasBookCount m_pMeasBookCountFunc;
		private TExternal_MeasBookType m_pMeasBookTypeFunc;
		private TExternal_ExportMeasBookTPS m_pExportMeasBookTPSFunc;
		private TExternal_PointCount m_pPointCountFunc;
		private TExternal_ExportPoint m_pExportPointFunc;
		private TExternal_PointType m_pointTypeProc;
		/// <summary>
		/// When left empty, WriteHEADER omits the whole PROJECT block, so set it before calling
		/// Export.
		/// </summary>
		public string m_JobName;
		public string m_operator;

		/// <summary>
		/// Written in the header after ToLocalTime, so its DateTimeKind decides whether it is
		/// shifted.
		/// </summary>
		public DateTime m_JobDateCreateion;

		public event UpdateProgressProc OnSetProgressBar;

		public TAlrinorIDX (string sXmlFile)
		{
			sFileName = sXmlFile;
			m_pMeasBookCountFunc = null;
			m_pMeasBookTypeFunc = null;
			m_pExportMeasBookTPSFunc = null;
			m_pPointCountFunc = null;
			m_pExportPointFunc = null;
			m_pointTypeProc = null;
			m_JobName = "";
			m_operator = "";
			OnSetProgressBar = null;
		}

		/// <summary>
		/// Returns true only when the header, point and measurement sections were all written
		/// without an exception.
		/// </summary>
		public bool Export (TExternal_MeasBookCount pMeasBookCountFunc, TExternal_MeasBookType pMeasBookFunc,
		                    TExternal_ExportMeasBookTPS pExportMeasBookTPSFunc,
		                    TExternal_PointCount pPointCountFunc, TExternal_ExportPoint pExportPointFunc,
		                    TExternal_PointType pPointTypeFunc, AngleType angleType)
		{
			bool bRet = false;
			m_pMeasBookCountFunc = pMeasBookCountFunc;
			m_pMeasBookTypeFunc = pMeasBookFunc;
			m_pExportMeasBookTPSFunc = pExportMeasBookTPSFunc;
			m_pPointCountFunc = pPointCountFunc;
			m_pExportPointFunc = pExportPointFunc;
			m_pointTypeProc = pPointTypeFunc;
			// When any of the three measurement-book delegates is null, no file is created and the
			// result stays false.
			if ((m_pMeasBookCountFunc != null) && (m_pMeasBookTypeFunc != null) && (m_pExportMeasBookTPSFunc != null)) {
				StreamWriter sw = null;

				try {
					sw = new StreamWriter (sFileName);
					// Header, points and measures must be written in this order because each
					// writes its own section of the file.
					WriteHEADER (sw, angleType);
					ExportPoints (sw);
					ExportMeasures (sw, angleType);
					bRet = true;
				} catch (Exception) {
					bRet = false;
				} finally {
					// A final 100 is reported on both success and failure, so a progress display
					// always completes.
					if (OnSetProgressBar != null)
						OnSetProgressBar (100);
					if (sw != null) {
						sw.Close ();
						sw.Dispose ();
					}
				}
			}
			return bRet;
		}

		private void WriteLN (StreamWriter sw, string sString)
		{
			// Each line ends with Common.CR instead of the newline that WriteLine would use on
			// this platform.
			sw.Write (sString + Common.CR);
		}

		private void WriteHEADER (StreamWriter sw, AngleType angleType)
		{
			WriteLN (sw, "HEADER");
			WriteLN (sw, "\tVERSION 1.20");
			WriteLN (sw, "\tUNITS");
			// This unit line must match the angle conversion in ExportMeasures. atDegree and
			// atDegreeDMS both mean degrees, atRadians means radians, and any other type is written
			// as grads.
			if ((angleType == AngleType.atDegree) || (angleType == AngleType.atDegreeDMS))
				WriteLN (sw, "\t\tANGULAR DEGREE");
			else if (angleType == AngleType.atRadians)
				WriteLN (sw, "\t\tANGULAR RADIANS");
			else
				WriteLN (sw, "\t\tANGULAR GRADS");
			WriteLN (sw, "\t\tLINEAR  METRE");
			WriteLN (sw, "\t\tTEMP    CELSIUS");
			WriteLN (sw, "\t\tPRESS   HPA");
			WriteLN (sw, "\t\tTIME    DMY");
			WriteLN (sw, "\tEND UNITS");
			if (m_JobName != "") {
				WriteLN (sw, "\tPROJECT");
				WriteLN (sw, "\t\tNAME\t" + m_JobName);
				WriteLN (sw, "\t\tOPERATOR\t" + m_operator);
				// The ".0" at the end is a literal suffix after the seconds, not a fraction taken
				// from the time.
				WriteLN (sw, "\t\tCREATION_DATE\t" + m_JobDateCreateion.ToLocalTime().ToString ("dd-MM-yyyy/HH:mm:ss.0"));
				WriteLN (sw, "\tEND PROJECTS");
			}
			WriteLN (sw, "END HEADER");
		}

		private void ExportPoints (StreamWriter sw)
		{
			uint iSerialNo;
			int iType;
			string sStationName, sRefCode, sAtt;
			XYZPoint stnPoint = new XYZPoint ();
			GPSPosition gpsStnPosition = new GPSPosition ();
			bool bDuplicated, bHidden, bIsVirtual, bIsTarget, bFaceLeft;
			string sClassID;

			int iCount = 0;
			iCount = m_pPointCountFunc (false);
			// The DATABASE and POINTS headings are written only when there is at least one point,
			// and the matching END lines follow the same rule.
			if (iCount > 0) {
				WriteLN (sw, "DATABASE");
				WriteLN (sw, "\tPOINTS (PointNo, PointID, East, North, Elevation, Code, Date, CLASS)");
			}
			int i = 0;
			// Points are visited from the last index down to 0, while i counts visits for
			// progress. With iCount = 25, reports fire at I = 20, 10 and 0, giving 20, 60 and 100
			// percent.
			for (int I = iCount - 1; I >= 0; I--) {
				i += 1;
				if ((I % 10 == 0) && (OnSetProgressBar != null))
					OnSetProgressBar ((int)((double)(100 * i) / iCount));
				DateTime dt;
				// Both delegates are queried for the same index I: one supplies the serial number,
				// type and date, the other the name, code and coordinates.
				m_pointTypeProc (false, I, out iType, out iSerialNo, out bIsTarget, out dt);
				m_pExportPointFunc (I, out sStationName, out sRefCode, out sAtt, out stnPoint,
				                    out gpsStnPosition, out bDuplicated, out bHidden, out sClassID, out bIsVirtual, out bFaceLeft);
				// Virtual points are skipped, yet they still count in iCount, so the section can
				// open and close with no rows.
				if (!bIsVirtual) {
					StringBuilder sb = new StringBuilder ();
					sb.Clear ();
					sb.Append ("\t\t" + iSerialNo.ToString ());
					sb.Append (",\t" + '"' + sStationName + '"');
					sb.Append (",\t" + stnPoint.X.ToString ("F6", Common.nfs.nfi));
					sb.Append (",\t" + stnPoint.Y.ToString ("F6", Common.nfs.nfi));
					sb.Append (",\t" + stnPoint.Z.Value.ToString ("F6", Common.nfs.nfi));
					sb.Append (",\t" + '"' + sRefCode + '"');
					sb.Append (",\t" + dt.ToLocalTime().ToString ("dd-MM-yyyy/HH:mm:ss.0"));
					// Points of type 16 are tagged FIX; every other type is tagged MEAS.
					if (iType == 16)
						sb.Append (",\tFIX");
					else
						sb.Append (",\tMEAS");
					sb.Append (";");
					WriteLN (sw, sb.ToString ());
				}
			}
			if (iCount > 0) {
				WriteLN (sw, "\tEND POINTS");
				WriteLN (sw, "END DATABASE");
			}
		}

		private void ExportMeasures (StreamWriter sw, AngleType angleType)
		{
			int iCount = 0;
			iCount = m_pMeasBookCountFunc ();
			if (iCount > 0) {
				WriteLN (sw, "THEODOLITE");
			}
			string sPrevStation = "";
			int i = 0;
			// This uses the same reverse walk and progress arithmetic as ExportPoints, and its
			// percentages start again from 0.
			for (int I = iCount - 1; I >= 0; I--) {
				i += 1;
				if ((I % 10 == 0) && (OnSetProgressBar != null))
					OnSetProgressBar ((int)((double)(100 * i) / iCount));
				int iType, iSubType;
				uint index;
				m_pMeasBookTypeFunc (I, out iType, out iSubType, out index);
				// Only records of type 306 produce output; records of other types still advance
				// the progress count.
				if (iType == 306) {
					uint iTargetPointNo, iSetupNo;
					double dHi, dTpHeight, dHa, dVa, dRL, dTheta, dGridSd;
					string sRefCode_s, sRefCode_t, sTgtName, sTgtPointName;
					bool bSd;

					XDouble dSd;
					double dEastLocal, dNorthLocal, dElevLocal;
					XYZPoint stnPoint;
					XYZPoint tgtPoint;
					string sClassID, sAtt_t, sAtt_s;
					DateTime dt;
					bool bIsCheckMeasure;
					m_pExportMeasBookTPSFunc (I, true, out iTargetPointNo, out iSetupNo, out sTgtPointName, out sRefCode_t,
					                          out sRefCode_s, out sTgtName, out dHa, out dVa, out dSd, out dTpHeight,
					                          out dHi, out dRL, out dTheta, out bSd, out bIsCheckMeasure, out dt, out stnPoint,
					                          out tgtPoint, out sClassID, out sAtt_t, out sAtt_s,
					                          out dEastLocal, out dNorthLocal, out dElevLocal, out dGridSd);
					// Check measures are left out of the file entirely.
					if (!bIsCheckMeasure) {
						// The source angles are in grads, and this converts them to match the
						// header unit. For example, 100 grads becomes 90 degrees, or π/2 (about
						// 1.570796) radians. Any other angle type keeps the grad values.
						if ((angleType == AngleType.atDegree) || (angleType == AngleType.atDegreeDMS)) {
							dHa *= 180.0 / 200.0;
							dVa *= 180.0 / 200.0;
						} else if (angleType == AngleType.atRadians) {
							dHa *= (Math.PI) / 200.0;
							dVa *= (Math.PI) / 200.0;
						}
						// A new SETUP block starts whenever the station code differs from the
						// previous written record's code. Only consecutive records are grouped, so
						// a station that comes back later gets a second SETUP. An empty
						// sPrevStation means no SLOPE block is open yet.
						if (sRefCode_s != sPrevStation) {
							if (sPrevStation != "") {
								WriteLN (sw, "\tEND SLOPE");
							}
							WriteLN (sw, "\tSETUP");
							WriteLN (sw, "\t\tSTN_NO\t" + iSetupNo.ToString ());
							WriteLN (sw, "\t\tSTN_ID\t" + '"' + sRefCode_s + '"');
							WriteLN (sw, "\t\tINST_HT\t" + dHi.ToString ("F6", Common.nfs.nfi));
							WriteLN (sw, "\tEND SETUP");
							WriteLN (sw, "\tSLOPE (TgtNo, TgtID, Hz, Vz, SDist, RefHt, Date, Code)");
							sPrevStation = sRefCode_s;
						}
						StringBuilder sb;
						sb = new StringBuilder ();
						sb.Length = 0;
						sb.Append ("\t\t" + iTargetPointNo.ToString ());
						sb.Append (",\t" + '"' + sTgtPointName + '"');
						sb.Append (",\t" + dHa.ToString ("F6", Common.nfs.nfi));
						sb.Append (",\t" + dVa.ToString ("F6", Common.nfs.nfi));
						sb.Append (",\t" + dSd.Value.ToString ("F6", Common.nfs.nfi));
						sb.Append (",\t" + dTpHeight.ToString ("F6", Common.nfs.nfi));
						sb.Append (",\t");
						sb.Append (dt.ToLocalTime().ToString ("dd-MM-yyyy/HH:mm:ss.0"));
						sb.Append (",\t" + '"' + sRefCode_t + '"');
						sb.Append (";");
						WriteLN (sw, sb.ToString ());
					}
				}
			}
			// END SLOPE is written only if at least one SETUP was opened. END THEODOLITE follows
			// whenever the count is positive, even if no record had type 306.
			if (iCount > 0) {
				if (sPrevStation != "")
					WriteLN (sw, "\tEND SLOPE");
				WriteLN (sw, "END THEODOLITE");
			}
		}
	}
}
