/*
 * Writes a MicroStation command-script text file that labels and marks surveyed points. Export
 * first scans the measurement book and collects the station and target codes of type 303 and 304
 * records into lstPointName. It then walks every point and appends the text that ExportPoint
 * builds, which is non-empty only for duplicated, non-virtual, non-face-left points whose name is
 * not in that list. iExported returns how many point blocks were written. On failure a toast shows
 * the exception message and Export returns false.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Android.Content;
using Android.Widget;
using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
	public class TMicroStation
	{
		public const string DEFAULT_EXT = ".muc";
		private Context m_context;
		private string m_sDocumentName;
		private DistanceUnits m_DistenceUnit;
		private int m_CoordsDecs;
		private int m_ElevDecs;
		/// <summary>
		/// Export fills this list and it is never cleared, so names collected in earlier Export
		/// calls on the same instance still exclude points.
		/// </summary>
		private List<string> lstPointName;

		/// <summary>
		/// The handler receives percentages from 0 to 100 during the point pass, then a final 100.
		/// </summary>
		public event UpdateProgressProc OnSetProgressBar;

		public TMicroStation (Context context, string sDocumentName, DistanceUnits DistanceUnit, int CoordsDecs, int ElevDecs)
		{
			m_context = context;
			m_sDocumentName = sDocumentName;
			OnSetProgressBar = null;
			m_DistenceUnit = DistanceUnit;
			m_CoordsDecs = CoordsDecs;
			m_ElevDecs = ElevDecs;
			lstPointName = new List<string> ();
		}

		public bool Export (
		    TExternal_PointCount pointCountProc,
		    TExternal_ExportPoint exportPointProc,
		    TExternal_MeasBookCount measCount,
		    TExternal_MeasBookType measType,
		    TExternal_ExportMeasBookGPSDistDist measDist,
		    TExternal_ExportMeasBookGPSAlignOff measAllignOff,
		    string sFileName, bool b3D, out int iExported)
		{
			bool bRet = false;
			string strLine = "";
			iExported = 0;
			// All six delegates must be non-null; otherwise nothing is written, iExported stays 0
			// and the result is false.
			if ((pointCountProc != null) && (exportPointProc != null) &&
			    (measAllignOff != null) && (measCount != null) && (measDist != null) && (measType != null)) {
				StreamWriter sw = null;
				try {
					// Any existing file at sFileName is removed before a new one is opened.
					if (File.Exists (sFileName))
						File.Delete (sFileName);
					sw = new StreamWriter (sFileName);
					sw.Write ("aa=0" + Common.CR);
					// The first pass writes nothing; it only records names that ExportPoint must
					// skip.
					int iCount = measCount ();
					for (int i = 0; i < iCount; i++) {
						int iType, iSubType;
						uint index;
						measType (i, out iType, out iSubType, out index);
						string sName, sRefCode, sTgtRefCode;
						if (iType == 303) {
							double dHa, dVa, dSd;
							XDouble dTheta, dHi;
							XYZPoint stnPoint, tgtPoint;
							bool bIncludeInAverage, bIsCheckMeasure;
							DateTime dt;
							measDist (i, out sName, out sRefCode, out sTgtRefCode, out stnPoint, out tgtPoint,
							              out dHa, out dVa, out dTheta, out dHi, out dSd,
							              out bIncludeInAverage, out bIsCheckMeasure, out dt);
							lstPointName.Add (sRefCode);
							lstPointName.Add (sTgtRefCode);
						}
						else if (iType == 304) {
							bool bRA;
							double dHA, dVA, dSD;
							XDouble dHI;
							bool bIsCheckMeasure;
							DateTime dt;
							measAllignOff (i, out sName, out sRefCode, out sTgtRefCode, out dHA, out dVA, out dSD, out dHI,
							               out bRA, out bIsCheckMeasure, out dt);
							lstPointName.Add (sRefCode);
							lstPointName.Add (sTgtRefCode);
						}
					}

					int iPoints = pointCountProc (false);
					int iPcount = 0;
					// Progress is reported when i is a multiple of 10, using the 1-based count.
					// With 25 points the reports are 4, 44 and 84 percent, and the finally block
					// then adds 100.
					for (int i = 0; i < iPoints; i++) {
						iPcount += 1;
						// ExportPoint returns an empty string for skipped points, so writing its
						// result unconditionally adds nothing for those points.
						strLine = ExportPoint (i, false, b3D, pointCountProc, exportPointProc, ref iExported);
						sw.Write (strLine);
						if ((i % 10 == 0) && (OnSetProgressBar != null))
							OnSetProgressBar ((int)((double)(100 * iPcount) / iPoints));
					}
					bRet = true;
				} catch (Exception Ex) {
					bRet = false;
					// Failures are shown to the user as a long toast instead of being rethrown;
					// any partial file is left in place.
					MIRITIA.Core.Toast.MakeText (m_context, "MicroStation - Export" + Common.CRCR + Ex.Message,
					                ToastLength.Long).Show ();
				} finally {
					if (OnSetProgressBar != null)
						OnSetProgressBar (100);
					if (sw != null)
						sw.Close ();
				}
			}

			return bRet;
		}

		/// <summary>
		/// Builds the command text for the point at index iPoints, or returns an empty string when
		/// the point is skipped. Each point that is written increments iExported.
		/// </summary>
		private string ExportPoint (int iPoints, bool bIsDatum, bool b3D,
		                            TExternal_PointCount pointCountProc, TExternal_ExportPoint exportPointProc,
		                            ref int iExported)
		{
			string sStation, sHI, sAtt;
			StringBuilder sb = new StringBuilder ();
			XYZPoint stnPoint = new XYZPoint ();
			GPSPosition gpsStnPosition = new GPSPosition ();
			bool bDuplicated, bHidden, bIsVirtual;
			bool bFaceLeft = false;
			string sClassID = "";
			exportPointProc (iPoints, out sStation, out sHI, out sAtt, out stnPoint,
			                 out gpsStnPosition, out bDuplicated, out bHidden, out sClassID, out bIsVirtual, out bFaceLeft);

			if (!bFaceLeft) {
				// A point is written only if it is flagged duplicated, is not virtual and its name
				// does not appear in lstPointName.
				if ((bDuplicated) && (!bIsVirtual) && (lstPointName.IndexOf (sStation) < 0)) {
					iExported += 1;
					// Both coordinates use m_CoordsDecs decimals and the elevation uses
					// m_ElevDecs, all formatted in the unit given to the constructor.
					string strLongitude = Maths.DistanceToString (stnPoint.X, m_DistenceUnit, m_CoordsDecs, false);
					string strLatitude = Maths.DistanceToString (stnPoint.Y, m_DistenceUnit, m_CoordsDecs, false);
					string strAlt = Maths.DistanceToString (stnPoint.Z.Value, m_DistenceUnit, m_ElevDecs, false);
					// The block places three text labels at the point's position, each with its
					// own settings line group: the station name, the formatted elevation and the
					// sHI value. It then places a cell at the same position.
					sb.Append ("lv=615" + Common.CR);
					sb.Append ("co=27" + Common.CR);
					sb.Append ("wt=bylayer" + Common.CR);
					sb.Append ("ft=Tahoma" + Common.CR);
					sb.Append ("tx=0.3" + Common.CR);
					sb.Append ("active txj LC ~textstyle active Tahoma_05_LC" + Common.CR);
					sb.Append ("place text" + Common.CR);
					sb.Append (" " + sStation + Common.CR);
					// With b3D the elevation is added as a third xy value; without it only the two
					// coordinates are written.
					if (b3D)
						sb.Append ("xy=" + strLongitude + "," + strLatitude + "," + strAlt + Common.CR);
					else
						sb.Append ("xy=" + strLongitude + "," + strLatitude + Common.CR);

					sb.Append ("lv=14" + Common.CR);
					sb.Append ("co=bylayer" + Common.CR);
					sb.Append ("wt=bylayer" + Common.CR);
					sb.Append ("ft=Tahoma" + Common.CR);
					sb.Append ("tx=0.5" + Common.CR);
					sb.Append ("active txj LT ~textstyle active Tahoma_05_LT" + Common.CR);
					sb.Append ("place text" + Common.CR);
					sb.Append (" " + strAlt + Common.CR);
					if (b3D)
						sb.Append ("xy=" + strLongitude + "," + strLatitude + "," + strAlt + Common.CR);
					else
						sb.Append ("xy=" + strLongitude + "," + strLatitude + Common.CR);

					sb.Append ("lv=480" + Common.CR);
					sb.Append ("co=6" + Common.CR);
					sb.Append ("wt=bylayer" + Common.CR);
					sb.Append ("ft=Tahoma" + Common.CR);
					sb.Append ("tx=0.5" + Common.CR);
					sb.Append ("active txj LB ~textstyle active Tahoma_05_LB" + Common.CR);
					sb.Append ("place text" + Common.CR);
					sb.Append (" " + sHI + Common.CR);
					if (b3D)
						sb.Append ("xy=" + strLongitude + "," + strLatitude + "," + strAlt + Common.CR);
					else
						sb.Append ("xy=" + strLongitude + "," + strLatitude + Common.CR);

					sb.Append ("aa=0.000" + Common.CR);
					sb.Append ("as=1" + Common.CR);
					sb.Append ("ac=pkt" + Common.CR);
					sb.Append ("place cell" + Common.CR);
					if (b3D)
						sb.Append ("xy=" + strLongitude + "," + strLatitude + "," + strAlt + Common.CR);
					else
						sb.Append ("xy=" + strLongitude + "," + strLatitude + Common.CR);

					// Each block ends with aa=0, the same line the file starts with.
					sb.Append ("aa=0" + Common.CR);
				}
			}
			return sb.ToString ();
		}
	}
}
