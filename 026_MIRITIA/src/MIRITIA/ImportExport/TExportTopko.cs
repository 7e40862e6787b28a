/*
 * Writes a comma-separated text export made of a [JOB] header line, the reference points, the
 * ordinary points and then field-book measurement records. Export stores the ten caller-supplied
 * delegates in fields, and the private writers pull each record through them by index. All writers
 * share the StreamWriter sw, which Export opens before them and closes afterwards, so they may run
 * only inside Export. Progress goes out through OnSetProgressBar. Any exception stops the export,
 * is shown as a toast and makes Export return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using Android.Content;
using Android.Widget;
using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
	public class TExportTopko
	{
		/// <summary>
		/// Extension for this export format; Export writes to m_fileName exactly as given and does
		/// not add it.
		/// </summary>
		public const string DEFAULT_EXT = ".txt";

		/// <summary>
		/// Flag-style point type codes returned by the point-type delegate; ExportPoint matches
		/// only single exact values, so zero or any combined value prints UNKNOWN.
		/// </summary>
		public enum TPointType
		{
			ptUnknown = 0,
			ptGPSPoint = 0x0001,
			ptGPSBasePoint = 0x0002,
			ptGPSOffsetDistDistPoint = 0x0004,
			ptGPSOffsetAlignOffPoint = 0x0008,
			ptTPSStationPoint = 0x0010,
			ptTPSPoint = 0x0020,
			ptCOGOPoint = 0x0040,
			ptTPSStakeout = 0x0080,
			ptGPSStakeout = 0x0100,
			ptDatumPoint = 0x0200,
			ptUserPoint = 0x0400,
			ptImportedPoint = 0x0800,
			ptGPSPointStatic = 0x1000,
			ptAveragePoint = 0x2000,
		};

		private Context m_context;
		/// <summary>
		/// Opened and closed by Export; every private writer assumes it is open.
		/// </summary>
		private StreamWriter sw = null;

		private string m_fileName;
		private string m_docName;

		/// <summary>
		/// Set by each Export call and read by the private writers; they are null until Export has
		/// run.
		/// </summary>
		private TExternal_PointCount m_pointCountProc;
		private TExternal_ExportPoint m_exportPointProc;
		private TExternal_ExportPoint m_exportRePointProc;
		private TExternal_PointType m_pointTypeProc;
		private TExternal_MeasBookCount m_measCountProc;
		private TExternal_MeasBookType m_measTypeProc;
		private TExternal_ExportMeasBookGPS m_exportMeasProcGPS;
		private TExternal_ExportMeasBookGPSDistDist m_exportMeasProcGPSDistDist;
		private TExternal_ExportMeasBookGPSAlignOff m_exportMeasProcGPSAlignOff;
		private TExternal_ExportMeasBookTPS m_exportMeasProcTPS;

		/// <summary>
		/// Receives a percentage from 0 to 100; each section restarts its own count, and Export
		/// sends a final 100.
		/// </summary>
		public event UpdateProgressProc OnSetProgressBar;

		public TExportTopko(Context context, string fileName, string docName)
		{
			m_context = context;
			m_fileName = fileName;
			m_docName = docName;
			OnSetProgressBar = null;
		}

		/// <summary>
		/// Returns true only when all four sections were written without an exception.
		/// </summary>
		public bool Export(TExternal_PointCount pointCountProc, TExternal_ExportPoint exportPointProc, TExternal_ExportPoint exportRePointProc,
			TExternal_PointType pointTypeProc,
			TExternal_MeasBookCount measCountProc, TExternal_MeasBookType measTypeProc, TExternal_ExportMeasBookGPS exportMeasGPSProc, TExternal_ExportMeasBookTPS exportMeasTPSProc, TExternal_ExportMeasBookGPSDistDist exportMeasGPSDistDistProc, TExternal_ExportMeasBookGPSAlignOff exportMeasGPSAlignOffProc)
		{
			bool bExport = false;

			m_pointCountProc = pointCountProc;
			m_exportPointProc = exportPointProc;
			m_exportRePointProc = exportRePointProc;
			m_pointTypeProc = pointTypeProc;
			m_measCountProc = measCountProc;
			m_measTypeProc = measTypeProc;
			m_exportMeasProcGPS = exportMeasGPSProc;
			m_exportMeasProcTPS = exportMeasTPSProc;
			m_exportMeasProcGPSDistDist = exportMeasGPSDistDistProc;
			m_exportMeasProcGPSAlignOff = exportMeasGPSAlignOffProc;

			try
			{
				// The path constructor creates the file or overwrites an existing one.
				sw = new StreamWriter(m_fileName);
				// The section order fixes the file layout: header, reference points, ordinary
				// points, then measurements.
				ExportJobData();
				ExportReferencePoints();
				ExportPoints();
				ExportFieldBook();
				bExport = true;
			}
			catch (Exception ex)
			{
				bExport = false;
				// The file is still closed in finally, so lines written before the failure stay in
				// it.
				Core.Toast.MakeText(m_context, "TExportTopko - Export" + Core.Common.CRCR + ex.Message, ToastLength.Long).Show();
			}
			finally
			{
				// Runs on failure too, so the progress bar always ends at 100.
				if (OnSetProgressBar != null)
					OnSetProgressBar(100);
				if (sw != null) sw.Close();
			}
			return bExport;
		}

		private void ExportJobData()
		{
			// Writes "[JOB]," and the document name without folder or extension, three empty
			// fields and today's date as yyyy-MM-dd; for example, "Site1.job" gives
			// "[JOB],Site1,,,yyyy-MM-dd".
			sw.Write("[JOB]," + Path.GetFileNameWithoutExtension(m_docName) + ",,," + DateToString(DateTime.Now) + Core.Common.CR);
		}

		private void ExportPoints()
		{
			// false asks for the count of ordinary points; ExportReferencePoints passes true
			// instead.
			int pointsCount = m_pointCountProc(false);
			int index = 0;

			// Walks indexes from last to first, so points appear in reverse index order. index
			// counts the points handled, and progress is sent whenever i is a multiple of 10. With
			// 25 points, i=20 gives index 5 and 20%, i=10 gives 60%, and i=0 gives 100%. A zero
			// count skips the loop, so no division by zero occurs.
			for (int i = pointsCount - 1; i >= 0; i--)
			{
				index++;
				if ((i % 10 == 0) && OnSetProgressBar != null)
				{
					OnSetProgressBar((int)(100.0 * index / pointsCount));
				}

				ExportPoint(i, false, m_exportPointProc);
			}
		}

		private void ExportReferencePoints()
		{
			int pointsCount = m_pointCountProc(true);
			int index = 0;

			for (int i = pointsCount - 1; i >= 0; i--)
			{
				index++;
				if ((i % 10 == 0) && OnSetProgressBar != null)
				{
					OnSetProgressBar((int)(100.0 * index / pointsCount));
				}

				// Reference points go through their own export delegate but share the row format
				// in ExportPoint.
				ExportPoint(i, true, m_exportRePointProc);
			}
		}

		/// <summary>
		/// Writes one [LOC] row only when the point is neither active nor averaged. The row holds
		/// id, X, Y, Z, description, code and type name; for example
		/// "[LOC],P1,100.0000,200.0000,,wall,C1,GPS_POINT" is a point whose Z has no value.
		/// </summary>
		private void ExportPoint(int pointIndex, bool bDatumPoint, TExternal_ExportPoint exportPointProc)
		{
			string sID;
			string sDescr;
			string sCode;
			Core.XYZPoint xyzP;
			Core.GPSPosition LLH;
			bool bHasPlane;
			bool bHasXYZ;
			bool bAverage;
			int iPointType;
			string sTopLevelGroup;
			uint uiTPSPath;
			bool bHasGPS;

			bool bIsActive = false;
			exportPointProc(pointIndex, out sID, out sDescr, out sCode, out xyzP, out LLH, out bHasPlane, out bHasXYZ, out sTopLevelGroup, out bAverage, out bIsActive);

			if (!bIsActive && !bAverage)
			{
				DateTime datePoint;

				StringBuilder sb = new StringBuilder();

				sb.Append("[LOC],");
				sb.Append(sID);
				sb.Append(",");
				if (bHasPlane)
				{
					// Plane coordinates use four decimals and Core.Common.nfs.nfi, so the
					// separator does not follow the device locale.
					sb.Append(xyzP.X.ToString("F4", Core.Common.nfs.nfi));
					sb.Append(",");
					sb.Append(xyzP.Y.ToString("F4", Core.Common.nfs.nfi));
					sb.Append(",");
					// A missing height leaves the Z field empty but keeps its trailing comma.
					if (xyzP.Z.IsValue)
					{
						sb.Append(xyzP.Z.Value.ToString("F4", Core.Common.nfs.nfi));
					}
					sb.Append(",");
				}
				else
				{
					// Three empty fields keep the same column count as the X, Y, Z branch.
					sb.Append(",");
					sb.Append(",");
					sb.Append(",");
				}
				// Commas in free text become spaces so they cannot shift the columns.
				sb.Append(ExportString(sDescr));
				sb.Append(",");
				sb.Append(ExportString(sCode));
				sb.Append(",");
				// The type is fetched only for points that are written; bDatumPoint chooses which
				// list the index refers to.
				m_pointTypeProc(bDatumPoint, pointIndex, out iPointType, out uiTPSPath, out bHasGPS, out datePoint);

				// The cast integer must equal one member exactly; unlisted values and ptUnknown
				// fall to UNKNOWN.
				switch ((TPointType)iPointType)
				{
					case TPointType.ptCOGOPoint:
						sb.Append("COGO");
						break;
					case TPointType.ptDatumPoint:
						sb.Append("REFERENCE");
						break;
					case TPointType.ptGPSBasePoint:
						sb.Append("GPS_BASE");
						break;
					case TPointType.ptGPSOffsetAlignOffPoint:
						sb.Append("GPS_HIDDEN_ALIGNOFF");
						break;
					case TPointType.ptGPSOffsetDistDistPoint:
						sb.Append("GPS_HIDDEN_DISTDIST");
						break;
					case TPointType.ptGPSPoint:
						sb.Append("GPS_POINT");
						break;
					case TPointType.ptGPSPointStatic:
						sb.Append("GPS_STATIC");
						break;
					case TPointType.ptGPSStakeout:
						sb.Append("GPS_STAKE");
						break;
					case TPointType.ptImportedPoint:
						sb.Append("IMPORT");
						break;
					case TPointType.ptTPSPoint:
						sb.Append("TPS_POINT");
						break;
					case TPointType.ptTPSStakeout:
						sb.Append("TPS_STAKE");
						break;
					case TPointType.ptTPSStationPoint:
						sb.Append("TPS_STATION");
						break;
					case TPointType.ptUserPoint:
						sb.Append("USER");
						break;
					case TPointType.ptAveragePoint:
						sb.Append("AVERAGE");
						break;
					default:
						sb.Append("UNKNOWN");
						break;
				}

				sw.Write(sb.ToString() + Core.Common.CR);

			}
		}

		/// <summary>
		/// Walks measurements from last to first with the same progress scheme as the point lists.
		/// Each one is routed by its type: imported measurements are skipped, and types not listed
		/// here write nothing.
		/// </summary>
		private void ExportFieldBook()
		{
			int iCount = m_measCountProc();
			int index = 0;

			int iType, iState;
			uint uiInstr;

			for (int i = iCount - 1; i >= 0; i--)
			{
				index++;
				if ((i % 10 == 0) && (OnSetProgressBar != null))
				{
					OnSetProgressBar((int)(100.0 * index / iCount));
				}
				// iState is used only by the plain GPS writer; the other writers take only the
				// index.
				m_measTypeProc(i, out iType, out iState, out uiInstr);
				if (iType == (int)Core.MeasurementType.mtImport)
					continue;
				else if (iType == (int)Core.MeasurementType.mtGP)
				{
					ExportFieldBookGPSMeasure(i, iState);
				}
				else if (iType == (int)Core.MeasurementType.mtGPDD)
				{
					ExportFieldBookGPSMeasureDistDist(i);
				}
				else if (iType == (int)Core.MeasurementType.mtGPOA)
				{
					ExportFieldBookGPSMeasureAlignOff(i);
				}
				else if (iType == (int)Core.MeasurementType.mtTotalStation)
				{
					ExportFieldBookTPSMeasure(i);
				}
			}
		}

		/// <summary>
		/// Writes one [TPS] row: to-point, reflector height, from-point, file, station E and N with
		/// five decimals, station height or an empty field, scale and description.
		/// </summary>
		private void ExportFieldBookTPSMeasure(int iMeas)
		{
			uint uiPath;
			uint uiInstrumentType;
			string sFromPoint;
			string sFile;
			string sToPoint;
			string sDescr;
			double dFromPointE0;
			double dFromPointN0;
			Core.XDouble fromPointH0;
			double dScale;
			double dHR;
			double dHI;
			double dCorr;
			DateTime datePoint;
			Core.XYZPoint xyzP;
			Core.XYZPoint xyzStation;
			string sJob;
			string sCode;
			string sInstrumentSvrNum;
			double dTemp;
			double dPres;
			double dHumi;
			double dValue;

			// The delegate returns many more values than the row uses; only the fields appended
			// below reach the file.
			m_exportMeasProcTPS(iMeas, true, out uiPath, out uiInstrumentType, out sFromPoint,
				out sFile, out sToPoint, out sDescr, out dFromPointE0, out dFromPointN0,
				out fromPointH0, out dScale, out dHR, out dHI,
				out dCorr, out bool bErrorEstimates, out bool bOriginal,
				out datePoint, out xyzP, out xyzStation, out sJob, out sCode, out sInstrumentSvrNum,
				out dTemp, out dPres, out dHumi, out dValue);

			StringBuilder sb = new StringBuilder();

			sb.Append("[TPS],");
			sb.Append(sToPoint);
			sb.Append(",");
			sb.Append(dHR.ToString("F4", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append(sFromPoint);
			sb.Append(",");
			sb.Append(sFile);
			sb.Append(",");
			sb.Append(dFromPointE0.ToString("F5", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append(dFromPointN0.ToString("F5", Core.Common.nfs.nfi));
			sb.Append(",");
			if (fromPointH0.IsValue)
			{
				sb.Append(fromPointH0.Value.ToString("F4", Core.Common.nfs.nfi));
			}
			sb.Append(",");
			sb.Append(dScale.ToString("F4", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append(ExportString(sDescr));
			sw.Write(sb.ToString() + Core.Common.CR);
		}

		/// <summary>
		/// Writes a [REF] row, then a base [GPS] row when iState has the instBase bit, then a [BSL]
		/// baseline row, a rover [GPS] row and a [CFT] quality row. That makes four or five lines
		/// for each measurement.
		/// </summary>
		private void ExportFieldBookGPSMeasure(int iMeas, int iState)
		{
			uint uiPath;
			string sToPoint;
			string sFile;
			string sFromPoint;
			string sDescr;
			string sBaseName;
			Core.XYZPoint xyzPBase;
			Core.GPSPosition pos;
			Core.XYZPoint xyzPRover;
			Core.GPSPosition PosRover;
			double dBaseN0;
			double dHD;
			double dMeasE0;
			double dMeasN0;
			double dMeasTime;
			double dToBaseE0;
			double dToBaseN0;
			double dToBaseH0;
			short shtBaseInstrModelNumber;
			string sBaseInstrSerialNum;
			double dAntHt;
			double dAntRover;
			double dHDOP;
			double dVDOP;
			double dPDOP;
			double dSD;
			int iSVGPS;
			int iSVGLONASS;
			int iSVGalilio;
			int iSVQZSS;
			int iSVBEIDOU;
			int iMeasSeconds;
			bool bAlignoff;
			bool bInverted;
			DateTime datePoint;
			DateTime datePointStart;
			DateTime datePointEnd;
			float fMeasCodeType;
			float fCornerMethod;
			float fMeasFAI;
			Core.TGPSPositionECEF pos1;
			Core.TGPSPositionECEF pos2;

			m_exportMeasProcGPS(iMeas, out uiPath, out sToPoint, out sFile, out sFromPoint, out sDescr, out sBaseName,
				out xyzPBase, out pos, out xyzPRover, out PosRover,
				out dBaseN0, out dHD, out dMeasE0, out dMeasN0, out dMeasTime, out dToBaseE0, out dToBaseN0, out dToBaseH0,
				out shtBaseInstrModelNumber, out sBaseInstrSerialNum,
				out dAntHt, out dAntRover, out dHDOP, out dVDOP, out dPDOP, out dSD,
				out iSVGPS, out iSVGLONASS, out iSVGalilio, out iSVQZSS, out iSVBEIDOU, out iMeasSeconds,
				out bAlignoff, out bInverted, out datePoint, out datePointStart, out datePointEnd,
				out fMeasCodeType, out fCornerMethod, out fMeasFAI);

			StringBuilder sb = new StringBuilder();

			sb.Remove(0, sb.Length);
			// The [REF] row holds the base name and dBaseN0 with three decimals.
			sb.Append("[REF],");
			sb.Append(sBaseName);
			sb.Append(",");
			sb.Append(dBaseN0.ToString("F3", Core.Common.nfs.nfi));
			sw.Write(sb.ToString() + Core.Common.CR);

			// The bit test holds only when every bit of instBase is set in iState.
			if ((iState & (int)Core.MeasurementState.instBase) == (int)Core.MeasurementState.instBase)
			{
				sb.Remove(0, sb.Length);
				sb.Append("[GPS],");
				sb.Append(sBaseName);
				sb.Append(",");
				// "000" fills the from-point column of the base row, and "BASE" fills its last
				// column where rover rows carry the description.
				sb.Append("000");
				sb.Append(",");
				// Latitude and longitude arrive in radians and are written in degrees with nine
				// decimals; π/4 becomes 45.000000000.
				sb.Append((pos.Latitude * 180.0 / Math.PI).ToString("F9", Core.Common.nfs.nfi));
				sb.Append(",");
				sb.Append((pos.Longitude * 180.0 / Math.PI).ToString("F9", Core.Common.nfs.nfi));
				sb.Append(",");
				sb.Append(pos.Height.ToString("F4", Core.Common.nfs.nfi));
				sb.Append(",");
				// The base position is also written in the TGPSPositionECEF form from
				// Core.MathsTopo.LLH2ECEF, with three decimals.
				pos1 = Core.MathsTopo.LLH2ECEF(pos);
				sb.Append(pos1.X.ToString("F3", Core.Common.nfs.nfi));
				sb.Append(",");
				sb.Append(pos1.Y.ToString("F3", Core.Common.nfs.nfi));
				sb.Append(",");
				sb.Append(pos1.Z.ToString("F3", Core.Common.nfs.nfi));
				sb.Append(",");
				sb.Append("BASE");
				sw.Write(sb.ToString() + Core.Common.CR);
			}


			sb.Remove(0, sb.Length);
			sb.Append("[BSL],");
			sb.Append(sToPoint);
			sb.Append(",");
			sb.Append(dHD.ToString("F3", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append(sFromPoint);
			sb.Append(",");
			// With a base, the vector is rover minus base in each axis; a base X of 100.000 and a
			// rover X of 112.345 give 12.345. Without a base, ",,," keeps the same three columns
			// empty.
			if ((iState & (int)Core.MeasurementState.instBase) == (int)Core.MeasurementState.instBase)
			{
				pos1 = Core.MathsTopo.LLH2ECEF(pos);
				pos2 = Core.MathsTopo.LLH2ECEF(PosRover);
				sb.Append((pos2.X - pos1.X).ToString("F3", Core.Common.nfs.nfi));
				sb.Append(",");
				sb.Append((pos2.Y - pos1.Y).ToString("F3", Core.Common.nfs.nfi));
				sb.Append(",");
				sb.Append((pos2.Z - pos1.Z).ToString("F3", Core.Common.nfs.nfi));
				sb.Append(",");
			}
			else
			{
				sb.Append(",,,");
			}
			sb.Append(ExportString(sDescr));
			sw.Write(sb.ToString() + Core.Common.CR);

			sb.Remove(0, sb.Length);
			// The rover row lists to-point, from-point, degrees latitude and longitude, height and
			// rover XYZ, followed by the description.
			sb.Append("[GPS],");
			sb.Append(sToPoint);
			sb.Append(",");
			sb.Append(sFromPoint);
			sb.Append(",");
			sb.Append((PosRover.Latitude * 180.0 / Math.PI).ToString("F9", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append((PosRover.Longitude * 180.0 / Math.PI).ToString("F9", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append(PosRover.Height.ToString("F4", Core.Common.nfs.nfi));
			sb.Append(",");
			pos2 = Core.MathsTopo.LLH2ECEF(PosRover);
			sb.Append(pos2.X.ToString("F3", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append(pos2.Y.ToString("F3", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append(pos2.Z.ToString("F3", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append(ExportString(sDescr));
			sw.Write(sb.ToString() + Core.Common.CR);

			sb.Remove(0, sb.Length);
			sb.Append("[CFT],");
			// dMeasTime fills both the first and the second column with one decimal.
			sb.Append(dMeasTime.ToString("F1", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append(dMeasTime.ToString("F1", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append(dAntHt.ToString("F7", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append(dAntRover.ToString("F7", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append(dHDOP.ToString("F7", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append(dVDOP.ToString("F7", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append(dPDOP.ToString("F7", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append(dSD.ToString("F7", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append(dMeasE0.ToString("F3", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append(dMeasN0.ToString("F3", Core.Common.nfs.nfi));
			sb.Append(",");
			// Counts only GPS, GLONASS and Galileo satellites; for example 8 + 6 + 4 gives 18.
			// QZSS and BeiDou counts are not added.
			int iSVTotal = iSVGPS + iSVGLONASS + iSVGalilio;
			sb.Append(iSVTotal.ToString());
			sb.Append(",");
			// The timestamp is written as MM/dd/yyyy followed by a space and HH:mm:ss.
			sb.Append(datePoint.Month.ToString().PadLeft(2, '0') + "/" + datePoint.Day.ToString().PadLeft(2, '0') + "/" + datePoint.Year.ToString());
			sb.Append(" ");
			sb.Append(TimeToString(datePoint));
			sb.Append(",");
			// The constructor normalizes the seconds, so 3725 becomes 1 h 2 min 5 s and prints as
			// 01:02:05.
			TimeSpan dTimeMeas = new TimeSpan(0, 0, iMeasSeconds);
			sb.Append(TimeSpanToString(dTimeMeas));
			sw.Write(sb.ToString() + Core.Common.CR);
		}

		/// <summary>
		/// Writes one [INT] row: from-point, to-point, file, base E and N with four decimals, the
		/// sign of dHD (-1, 0 or 1), then base height and height, each left empty when it has no
		/// value.
		/// </summary>
		private void ExportFieldBookGPSMeasureDistDist(int iMeas)
		{
			string sFile;
			string sToPoint;
			string sFromPoint;
			Core.XYZPoint xyzSetOutPoint;
			Core.XYZPoint xyzPRover;
			double dBaseE0;
			double dBaseN0;
			Core.XDouble dBaseH0;
			Core.XDouble dHgt;
			double dHD;
			bool bPlaneMeasured;
			bool bHeightMeasured;
			DateTime datePoint;

			m_exportMeasProcGPSDistDist(iMeas, out sFile, out sFromPoint, out sToPoint, out xyzSetOutPoint, out xyzPRover, out dBaseE0, out dBaseN0, out dBaseH0, out dHgt, out dHD, out bPlaneMeasured, out bHeightMeasured, out datePoint);

			StringBuilder sb = new StringBuilder();

			sb.Append("[INT]");
			sb.Append(",");
			sb.Append(sFromPoint);
			sb.Append(",");
			sb.Append(sToPoint);
			sb.Append(",");
			sb.Append(sFile);
			sb.Append(",");
			sb.Append(dBaseE0.ToString("F4", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append(dBaseN0.ToString("F4", Core.Common.nfs.nfi));
			sb.Append(",");
			// Math.Sign throws on NaN; Export would catch that and stop the whole export.
			sb.Append(Math.Sign(dHD).ToString());
			sb.Append(",");
			if (dBaseH0.IsValue) sb.Append(dBaseH0.Value.ToString("F4", Core.Common.nfs.nfi));
			sb.Append(",");
			if (dHgt.IsValue) sb.Append(dHgt.Value.ToString("F4", Core.Common.nfs.nfi));
			sw.Write(sb.ToString() + Core.Common.CR);
		}

		/// <summary>
		/// Writes one [COF] row: from-point, to-point, file, the two distances with four decimals,
		/// the sign of dRefAz and an optional height. Two trailing empty fields follow, so the row
		/// ends in ",,".
		/// </summary>
		private void ExportFieldBookGPSMeasureAlignOff(int iMeas)
		{
			string sFile;
			string sToPoint;
			string sFromPoint;
			double dTotalStat;
			double dTotalOffset;
			double dRefAz;
			Core.XDouble dHgt;
			bool bHeightMeasured;
			bool bReflector;
			DateTime datePoint;

			m_exportMeasProcGPSAlignOff(iMeas, out sFile, out sFromPoint, out sToPoint, out dTotalStat, out dTotalOffset, out dRefAz, out dHgt, out bHeightMeasured,
				out bReflector, out datePoint);

			StringBuilder sb = new StringBuilder();
			sb.Append("[COF]");
			sb.Append(",");
			sb.Append(sFromPoint);
			sb.Append(",");
			sb.Append(sToPoint);
			sb.Append(",");
			sb.Append(sFile);
			sb.Append(",");
			sb.Append(dTotalStat.ToString("F4", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append(dTotalOffset.ToString("F4", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append(Math.Sign(dRefAz).ToString());
			sb.Append(",");
			if (dHgt.IsValue) sb.Append(dHgt.Value.ToString("F4", Core.Common.nfs.nfi));
			sb.Append(",");
			sb.Append(",");
			sw.Write(sb.ToString() + Core.Common.CR);
		}

		/// <summary>
		/// Gives yyyy-MM-dd, padding the month and day to two digits.
		/// </summary>
		private string DateToString(DateTime date)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(date.Year.ToString());
			sb.Append("-");
			sb.Append(date.Month.ToString().PadLeft(2, '0'));
			sb.Append("-");
			sb.Append(date.Day.ToString().PadLeft(2, '0'));
			return sb.ToString();
		}

		/// <summary>
		/// DateTime.Hour runs from 0 to 23, so this gives 24-hour HH:mm:ss.
		/// </summary>
		private string TimeToString(DateTime time)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(time.Hour.ToString().PadLeft(2, '0'));
			sb.Append(":");
			sb.Append(time.Minute.ToString().PadLeft(2, '0'));
			sb.Append(":");
			sb.Append(time.Second.ToString().PadLeft(2, '0'));
			return sb.ToString();
		}

		/// <summary>
		/// Uses only the Hours component, so days are dropped; 90000 seconds is 1 day 1 hour and
		/// prints as 01:00:00.
		/// </summary>
		private string TimeSpanToString(TimeSpan time)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(time.Hours.ToString().PadLeft(2, '0'));
			sb.Append(":");
			sb.Append(time.Minutes.ToString().PadLeft(2, '0'));
			sb.Append(":");
			sb.Append(time.Seconds.ToString().PadLeft(2, '0'));
			return sb.ToString();
		}

		private string ExportString(string sValue)
		{
			// A null argument throws here, and the exception is caught by Export, which ends the
			// export.
			return sValue.Replace(',', ' ');
		}

	}

}
