/*
 * Writes survey data to a semicolon-separated text file, pulling every record through delegates
 * that the caller passes to Export and that hand out measurements and points by index. Export
 * stores those delegates in fields and opens the writer. ExportFieldBook then writes GPS lines (B
 * and R) in a first pass and TPS station/target lines (1 and 2) in a second pass. ExportPoints
 * follows with G lines for points. Both walks go from the last index to the first and report
 * progress through OnSetProgressBar, so the private methods only work inside an Export call, after
 * the fields and writer are set.
 */
using System;
using System.Text;
using System.IO;

using MIRITIA.Core;
using MIRITIA.Report;
using Android.Content;

namespace MIRITIA.ImportExport
{
	public class TExportLGE
	{
		public const string DEFAULT_EXT = ".txt";

		private Context m_context;
		/// <summary>
		/// Opened in Export and closed in its finally block; every private writer method writes
		/// through it.
		/// </summary>
		private StreamWriter sw = null;
		private string m_fileName = null;

		/// <summary>
		/// These delegate fields are null until Export assigns them, and each Export call replaces
		/// all of them.
		/// </summary>
		private TExternal_PointCount m_pointCountProc= null;
		private TExternal_ExportPoint m_exportPointProc= null;
		private TExternal_PointType m_pointTypeProc= null;

		private TExternal_MeasBookCount m_measCountProc= null;
		private TExternal_MeasBookType m_measTypeProc= null;
		private TExternal_ExportMeasBookGPS m_exportMeasProcGPS= null;
		private TExternal_ExportMeasBookGPSDistDist m_exportMeasProcGPSDistDist= null;
		private TExternal_ExportMeasBookGPSAlignOff m_exportMeasProcGPSAlignOff= null;
		private TExternal_ExportMeasBookTPS m_exportMeasProcTPS= null;

		#region public events

		/// <summary>
		/// Receives percentages during both walks, then a final 100 from Export whether or not the
		/// export succeeded.
		/// </summary>
		public event UpdateProgressProc OnSetProgressBar;

		#endregion public events

		/// <summary>
		/// Only stores the context and path; the file is not touched until Export runs.
		/// </summary>
		public TExportLGE(Context context, string fileName)
		{
			m_context = context;
			m_fileName = fileName;
			OnSetProgressBar = null;
		}

		/// <summary>
		/// Returns true only when both the field book and the points are written without an
		/// exception. Any exception is shown as a long toast and gives false, and the lines written
		/// before it stay in the closed file.
		/// </summary>
		public bool Export(TExternal_PointCount pointCountProc, TExternal_ExportPoint exportPointProc, TExternal_PointType pointTypeProc,
				TExternal_MeasBookCount measCountProc, TExternal_MeasBookType measTypeProc,
				TExternal_ExportMeasBookGPS exportMeasGPSProc,TExternal_ExportMeasBookTPS exportMeasTPSProc,
				TExternal_ExportMeasBookGPSDistDist exportMeasGPSDistDistProc, TExternal_ExportMeasBookGPSAlignOff exportMeasGPSAlignOffProc)
		{
			bool bRes = false;

			m_pointCountProc = pointCountProc;
			m_exportPointProc = exportPointProc;
            m_pointTypeProc = pointTypeProc;

			m_measCountProc = measCountProc;
			m_measTypeProc = measTypeProc;
			m_exportMeasProcGPS = exportMeasGPSProc;
			m_exportMeasProcTPS = exportMeasTPSProc;
			m_exportMeasProcGPSDistDist = exportMeasGPSDistDistProc;
			m_exportMeasProcGPSAlignOff = exportMeasGPSAlignOffProc;

            try
            {
                // This StreamWriter constructor overwrites an existing file at the path rather
                // than appending to it.
                sw = new StreamWriter(m_fileName);

                // Field book lines come first in the file and point lines after them, because of
                // this call order.
                ExportFieldBook();

                ExportPoints();
				bRes = true;
            }
            catch(Exception e)
            {
				bRes = false;

                Toast.MakeText(m_context, "TExportLGE - Export" + Common.CRCR + e.Message, Android.Widget.ToastLength.Long).Show();
            }
            finally
            {
                if (OnSetProgressBar != null)
                    OnSetProgressBar(100);

                // The writer is still null if opening the file threw, so the check keeps Close
                // from failing inside finally.
                if (sw != null)
                    sw.Close();
            }
			return bRes;
		}

		#region private functions

		/// <summary>
		/// Two separate passes put all GPS lines before all TPS lines. Progress is reported only in
		/// the first pass. With 25 measurements, index 20 gives counter 5, which is 20%, and index
		/// 0 gives 100%. With zero measurements neither loop runs, so no division by zero occurs.
		/// </summary>
		private void ExportFieldBook()
		{
			int iNbMeas = m_measCountProc();
			int iCurrMeasIdx = 0;
			int iMeasItem;
			int iMeasState;
			uint uiMeasDate;
			for(int iMeas = iNbMeas - 1; iMeas >= 0; iMeas--)
			{
				iCurrMeasIdx++;
				if (((iMeas % 10) == 0) && OnSetProgressBar != null)
					OnSetProgressBar((int) ((100.0 * iCurrMeasIdx) / iNbMeas));

				// Record types not matched below are skipped in this pass.
				m_measTypeProc(iMeas, out iMeasItem, out iMeasState, out uiMeasDate);
				if (iMeasItem == ImportExport.RECTYPE_FBMEASUREGPS)
				{
					ExportFieldBookGPSMeasure(iMeas, iMeasState);
				}
				else if (iMeasItem == ImportExport.RECTYPE_FBMEASUREGPS_DISTDIST)
				{
					ExportFieldBookGPSMeasureDistDist(iMeas);
				}
				else if (iMeasItem == ImportExport.RECTYPE_FBMEASUREGPS_ALIGNOFF)
				{
					ExportFieldBookGPSMeasureAlignOff(iMeas);
				}
			}

			// Passed by ref through every TPS record, so a station line is written only when the
			// station differs from the previous TPS record in this reverse order.
			string sPrevStation = "";
			for(int iMeas = iNbMeas - 1; iMeas >= 0; iMeas--)
			{
				m_measTypeProc(iMeas, out iMeasItem, out iMeasState, out uiMeasDate);
				if (iMeasItem == ImportExport.RECTYPE_FBMEASURETPS)
				{
					ExportFieldBookTPSMeasure(iMeas, ref sPrevStation);
				}
			}
		}

		/// <summary>
		/// Writes an optional station line, then one target line for the measurement at iMeas. Only
		/// a few of the many values the delegate returns are used here.
		/// </summary>
		private void ExportFieldBookTPSMeasure(int iMeas, ref string sCurrStation)
		{
			StringBuilder sb = new StringBuilder();

			uint Date;
			uint Time;

            string sTarget;
            string sDesig;
            string sStation;
			string sPInstru;

			double instruH;
			double targetH;
			XDouble dDMesured;
			double dHzMesured;
			double dV;

			double dHelmert;
			double dHCorr;
			bool bShift;
			bool bRotation;

			DateTime dtMoment;
			XYZPoint pta, ptb;

			string sWFile;
			string sOriginalFile;
			string sTransName;

            double dNorth;
            double dEast ;
            double dAltitude;
            double dDeltaAltitude;


			m_exportMeasProcTPS(iMeas, true, out Date, out Time, out sTarget, out sDesig, out sStation, out sPInstru, out dHzMesured, out dV, out dDMesured, out targetH, out instruH,
						out dHelmert, out dHCorr, out bShift, out bRotation, out dtMoment, out pta, out ptb,
				        out sWFile, out sOriginalFile, out sTransName, out dNorth, out dEast, out dAltitude, out dDeltaAltitude);

			// station
			if (sStation != sCurrStation)
			{
				// The station line is 1;station;instrument height with four decimals.
				sb.Append("1;");
				sb.Append(sStation);
				sb.Append(";");
				sb.Append(instruH.ToString("F4", Common.nfs.nfi));
				sb.Append(";");
				sb.Append("");
				sw.Write(sb.ToString() + Common.CR);
				sCurrStation = sStation;
			}
			// Clears the station text so it does not prefix the target line.
			sb.Length = 0;

			// target
			sb.Append("2;");
			sb.Append(sTarget);
			sb.Append(";");
			sb.Append(dHzMesured.ToString("F5", Common.nfs.nfi));
			sb.Append(";");

            sb.Append(dV.ToString("F5", Common.nfs.nfi));
			sb.Append(";");

			// When no distance is present, both distance fields stay empty but their separators
			// are kept, so the column count does not change.
			if (dDMesured.IsValue)
				sb.Append(dDMesured.Value.ToString("F4", Common.nfs.nfi));	
			sb.Append(";");
			sb.Append(targetH.ToString("F4", Common.nfs.nfi));
			sb.Append(";");
			if (dDMesured.IsValue)
				sb.Append(Math.Abs(dDMesured.Value * Math.Sin(Maths.GradsToRadians(dV))).ToString("F4", Common.nfs.nfi));
			sb.Append(";");
			sb.Append(ExportString(sDesig));

			sw.Write(sb.ToString() + Common.CR);
		}

		/// <summary>
		/// Writes a B line, then an R line, for one GPS measurement. The STATE_COORD bit of iState
		/// decides whether the ECEF fields are filled.
		/// </summary>
		private void ExportFieldBookGPSMeasure(int iMeas, int iState)
		{
			string sDesig;
			string sPoint;
			string sFixMode;
			string sAntHeightMode;
			string sPoint1;

			string sCorr_Type;
			XYZPoint posLocalMobil = new XYZPoint();
			XYZPoint posLocalMobil1 = new XYZPoint();
			GPSPosition posMobil = new GPSPosition();
			GPSPosition posMobil1 = new GPSPosition();
			double dDeltaLat;
			double dDeltaLon;
			double dDeltaHeight;
			double dDeltaLat1;
			double dDeltaLon1;
			double dDeltaHeight1;
			double dStakeHeight;
			double dAntHeight;
			double dAltitude;
			double dSlopeDistance;
			double dAngleNormal;
			double dDistance;
			double dGradient;
			double dAzimuth;
			uint uiTime;
			short iCorrectionType;

			// Sats info
			int iUsedSVs = 0;
			int iTrackSVs = 0;
			int iSVsCode = 0;
			int iSVsCarrier = 0;
			int iL2SVs = 0;
			int iL5SVs = 0;

			bool bForced;
			bool bAborted = false;

			DateTime dtMoment;
            DateTime dtMoment1;
            DateTime dtDownload;

			float dLineWithRMS;
			float dLineWithOffset;
			float dProbability;

			dDeltaLat = 0;
			dDeltaLon = 0;
			dDeltaHeight = 0;
			dDeltaLat1 = 0;
			dDeltaLon1 = 0;
			dDeltaHeight1 = 0;

			dAngleNormal = 0;
			dDistance = 0;
			dAltitude = 0;
			dSlopeDistance = 0;

			dAntHeight = 0;
			dStakeHeight = 0;

			sPoint = "";
			sAntHeightMode = "";
			sDesig = "";
			sPoint1 = "";
			sFixMode = "";
			sCorr_Type = "";

			dtMoment = DateTime.Now;

			m_exportMeasProcGPS(iMeas, out uiTime, out sPoint1, out sFixMode, out sDesig, out sAntHeightMode, out sPoint,
					out posLocalMobil, out posMobil, out posLocalMobil1, out posMobil1,
					out dAntHeight, out dStakeHeight, out dAltitude, out dSlopeDistance,
					out dAngleNormal, out dDistance, out dGradient, out dAzimuth,
					out iCorrectionType, out sCorr_Type,
					out dDeltaLat, out dDeltaLon, out dDeltaHeight, out dDeltaLat1, out dDeltaLon1, out dDeltaHeight1,
					out iUsedSVs, out iTrackSVs, out iSVsCode, out iSVsCarrier, out iL2SVs, out iL5SVs,
					out bForced, out bAborted, out dtMoment, out dtMoment1, out dtDownload,
					out dLineWithRMS, out dLineWithOffset, out dProbability);

            StringBuilder sb = new StringBuilder();

			/////////////////////////////////////////////////////////////////
            // base
			sb.Append("B;");
			sb.Append(sPoint);
			sb.Append(";");

            // When the coordinate bit is clear, three empty fields keep the later columns in
            // place.
            if((iState&((int)MeasureGPSState.STATE_COORD))==((int)MeasureGPSState.STATE_COORD))
			{
                // posMobil is converted with MathsTopo.LLH2ECEF, and X, Y and Z are written with
                // three decimals.
                TGPSPositionECEF pp=MathsTopo.LLH2ECEF(posMobil);
                sb.Append(pp.X.ToString("F3", Common.nfs.nfi));
                sb.Append(";");
                sb.Append(pp.Y.ToString("F3", Common.nfs.nfi));
                sb.Append(";");
                sb.Append(pp.Z.ToString("F3", Common.nfs.nfi));
                sb.Append(";");
			}
			else
            {
                sb.Append(";");
                sb.Append(";");
                sb.Append(";");
            }


            // The B line ends with the normal angle (one decimal), a literal 0.000 field and the
            // designation.
            sb.Append(dAngleNormal.ToString("F1", Common.nfs.nfi));	// normal angle
			sb.Append(";");
            sb.Append("0.000");
            sb.Append(";");
            sb.Append(ExportString(sDesig));
			sw.Write(sb.ToString() + Common.CR);

			/////////////////////////////////////////////////////////////////
            sb.Length = 0;
            sb.Append("R;");
			sb.Append(sPoint1);
            sb.Append(";");

            // The R line holds ECEF(posMobil1) minus ECEF(posMobil) for each axis. For example, X
            // values of 4201000.125 and 4201010.250 give 10.125.
            if((iState&((int)MeasureGPSState.STATE_COORD)) == ((int)MeasureGPSState.STATE_COORD))
			{
                TGPSPositionECEF pp=MathsTopo.LLH2ECEF(posMobil);
				TGPSPositionECEF prov=MathsTopo.LLH2ECEF(posMobil1);

                sb.Append((prov.X - pp.X).ToString("F3", Common.nfs.nfi));
                sb.Append(";");
                sb.Append((prov.Y - pp.Y).ToString("F3", Common.nfs.nfi));
                sb.Append(";");
                sb.Append((prov.Z - pp.Z).ToString("F3", Common.nfs.nfi));
                sb.Append(";");
			}
			else
            {
                sb.Append(";");
                sb.Append(";");
                sb.Append(";");
            }

			// The six delta values are written with seven decimals in this fixed order.
			sb.Append(dDeltaLat.ToString("F7", Common.nfs.nfi));
			sb.Append(";");
            sb.Append(dDeltaLon.ToString("F7", Common.nfs.nfi));
            sb.Append(";");
            sb.Append(dDeltaHeight.ToString("F7", Common.nfs.nfi));
            sb.Append(";");
			sb.Append(dDeltaLat1.ToString("F7", Common.nfs.nfi));
			sb.Append(";");
			sb.Append(dDeltaLon1.ToString("F7", Common.nfs.nfi));
			sb.Append(";");
			sb.Append(dDeltaHeight1.ToString("F7", Common.nfs.nfi));
			sb.Append(";");

			// altitude
			sb.Append(dAltitude.ToString("F3", Common.nfs.nfi));
			sb.Append(";");

			// angle normal
			sb.Append(dAngleNormal.ToString("F1", Common.nfs.nfi));
			sb.Append(";");

            sb.Append("0.000");
			sb.Append(";");

			sb.Append(ExportString(sDesig));
			sb.Append(";");

			/////////////////////////////////////////////
			// date
			sb.Append(DateToString(dtMoment));
			sb.Append(";");
			sb.Append(TimeToString(dtMoment));

			sw.Write(sb.ToString() + Common.CR);
		}

		private void ExportFieldBookGPSMeasureDistDist(int iMeas)
		{
		}

		private void ExportFieldBookGPSMeasureAlignOff(int iMeas)
		{
		}

		/// <summary>
		/// Walks the points in reverse with its own counter, so the progress percentage starts
		/// again from low values after the field book. With 30 points, index 20 gives 10/30, which
		/// is 33%.
		/// </summary>
		private void ExportPoints()
		{
			int iNbPoints = m_pointCountProc(false);
			int iCurrPointIdx = 0;
			for(int iPoint = iNbPoints - 1; iPoint >= 0; iPoint--)
			{
				iCurrPointIdx++;
				if (((iPoint % 10) == 0) && OnSetProgressBar != null)
					OnSetProgressBar((int) ((100.0 * iCurrPointIdx) / iNbPoints));

				// Every point goes through the delegate stored by Export.
				ExportPoint(iPoint, false, m_exportPointProc);
			}
		}

		private void ExportPoint(int pointIndex, bool bDatumPoint, TExternal_ExportPoint exportPointProc)
		{
			string sPoint = "";
			string sDesig = "";
			string sCodeExternFile= "";
			XYZPoint epPoint = new XYZPoint();
			GPSPosition gpsLLh= new GPSPosition();
			bool bConstr = false;
			bool bValidGPS = false;
			bool bValidLocal = false;
			bool bHRMS = false;
			string sLine = "";

			bConstr = false;

			exportPointProc(pointIndex, out sPoint, out sDesig, out sCodeExternFile, out epPoint,  out gpsLLh,
						out bValidGPS, out bValidLocal, out sLine, out bHRMS, out bConstr);


			// Points flagged bConstr or bHRMS produce no line at all.
			if (!bConstr && !bHRMS)
			{
				StringBuilder sb = new StringBuilder();
				sb.Append("G;");
				sb.Append(sPoint);
				sb.Append(";");
				// Coordinates are written only when bValidLocal is set. Otherwise six empty fields
				// replace X, Y, Z, latitude, longitude and height.
				if (bValidLocal)
				{
					TGPSPositionECEF pp=MathsTopo.LLH2ECEF(gpsLLh);
					sb.Append(pp.X.ToString("F3", Common.nfs.nfi));
                    sb.Append(";");
                    sb.Append(pp.Y.ToString("F3", Common.nfs.nfi));
                    sb.Append(";");
                    sb.Append(pp.Z.ToString("F3", Common.nfs.nfi));
                    sb.Append(";");
                    // Latitude and longitude are converted from radians to degrees with nine
                    // decimals. For example, 0.8 rad becomes 45.836623610.
                    sb.Append((gpsLLh.Latitude * 180 / Math.PI).ToString("F9", Common.nfs.nfi));
                    sb.Append(";");
                    sb.Append((gpsLLh.Longitude *180/Math.PI).ToString("F9", Common.nfs.nfi));
                    sb.Append(";");
                    sb.Append(gpsLLh.Height.ToString("F4", Common.nfs.nfi));
                    sb.Append(";");
				}
				else
				{
					sb.Append(";;;");
					sb.Append(";;;");
				}
				sb.Append(ExportString(sDesig));
				sw.Write(sb.ToString() + Common.CR);
			}
		}

		/// <summary>
		/// Day and month are zero-padded to two digits and the year is written unpadded. Day 5 of
		/// month 3 gives 05/03/ followed by the year.
		/// </summary>
		private string DateToString(DateTime date)
		{
			StringBuilder sb = new StringBuilder();
            sb.Append(date.Day.ToString().PadLeft(2, '0'));
            sb.Append("/");
            sb.Append(date.Month.ToString().PadLeft(2, '0'));
            sb.Append("/");
            sb.Append(date.Year.ToString());
			return sb.ToString();
		}

		/// <summary>
		/// Hour is 0–23, so 9:07 in the evening gives 21:07.
		/// </summary>
		private string TimeToString(DateTime time)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append(time.Hour.ToString().PadLeft(2, '0'));
			sb.Append(":");
			sb.Append(time.Minute.ToString().PadLeft(2, '0'));
			return sb.ToString();
		}
		/// <summary>
		/// Commas in designations become spaces; semicolons are left as they are. A null value
		/// throws a NullReferenceException, which Export's catch turns into a false result.
		/// </summary>
		private string ExportString(string sValue)
		{
		   return sValue.Replace(',', ' ');
		}

		#endregion private functions
	}
}
