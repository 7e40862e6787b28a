/*
 * Writes survey job data to a comma-separated text load file in which most lines start with a
 * numeric record code. Export takes a set of delegates from the caller, stores them in fields,
 * opens the file and passes control to DoExport. DoExport pulls every point and measurement
 * through those delegates by index and writes the records in one pass. The order is: header
 * comments and a units line, reference point coordinates, optionally the measurement book (station
 * setups, observations, GPS points and notes), then the remaining coordinate points and a closing
 * record 9. Angles are taken as grads and converted by ConvertAngle into the caller's chosen unit,
 * whose label GetAngleType writes into the units line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using MIRITIA.Core;
using Android.Content;

namespace MIRITIA.ImportExport
{
    /// <summary>
    /// Keeps the file name, job name and Android context from construction; the delegate fields are
    /// refilled on every Export call, so each export uses only the delegates passed to that call.
    /// </summary>
    public class TLSS
    {
       #region prop declarations 
		/// <summary>
		/// Raised with 50 once the reference points and measurement book are written, and with 100
		/// from Export's finally block, so listeners see 100 even after a failed export.
		/// </summary>
		public event UpdateProgressProc OnSetProgressBar;
		
		/// <summary>
		/// This class opens m_fileName exactly as given and does not append this extension itself.
		/// </summary>
		public const string DEFAULT_EXT	= ".001";
        /// <summary>
        /// The delegate fields below are overwritten at the start of every Export call and read
        /// only by DoExport; they supply counts and per-index records from the job data.
        /// </summary>
        private TExternal_PointCount m_pointCountProc;
        private TExternal_ExportPoint m_exportPointProc;

        //Meas
        private TExternal_MeasBookCount    m_measCountProc;
		private TExternal_MeasBookType     m_measTypeProc;
		private TExternal_ExportMeasBookTPS   m_ExportMeasBookTPS;
		private TExternal_ExportMeasBookGPS   m_ExportMeasBookGPS;
        /// <summary>
        /// Same signature as m_exportPointProc but used only for the reference-point pass, which
        /// writes record 20.
        /// </summary>
        private TExternal_ExportPoint m_exportRefPointProc;

        private TExternal_PointType m_PointType;
        private TExternal_TGetPointImagePathByPointID m_GetPointImagePathByPointID;
        /// <summary>
        /// Turns a measurement ID from a setup's point collection into the index that
        /// m_ExportMeasBookTPS expects.
        /// </summary>
        private TExternal_FindMesureByID m_exportFindMeasureByID;
        TExternal_ExportMeasBookNote m_ExportNoteProc;
        private TExternal_ExportMeasBookTPSSetup m_exportMeasTPSSetupProc;
        /// <summary>
        /// Supplies the numeric suffix or sub-point flag appended to point headers before records 5
        /// and 21 are written.
        /// </summary>
        private TExternal_GetLineNumberAndTestIfIsLastPoint m_exportGetLineNumber;
        /// <summary>
        /// Used only to show the error toast when the export throws.
        /// </summary>
        Context m_context;
	
		private string	m_fileName;
        /// <summary>
        /// Written into the Project name header comment.
        /// </summary>
        private string m_sJobName;

#endregion
        /// <summary>
        /// Only stores its arguments; the file is not opened until Export runs, so a bad path
        /// surfaces there as a caught exception.
        /// </summary>
        public TLSS(Context context, string fileName, string sJobName)
		{
			m_context		    = context;
			m_fileName		    = fileName;
            m_sJobName          = sJobName;
		}

        /// <summary>
        /// Returns true when DoExport finishes without throwing. Any exception from opening or
        /// writing the file is caught, shown as a long toast with its message, and reported as
        /// false; the file may then be left partly written. The delegates are copied into fields
        /// first because DoExport reads them from there, not from parameters.
        /// </summary>
        public bool Export(string version, DateTime dCreationDate, bool bExportMeasure, AngleType aAngleType,
            TExternal_PointCount pointCountProc,
            TExternal_ExportPoint exportRefPointProc,
            TExternal_PointType pPointTypeFunc,
            TExternal_ExportPoint exportPointProc,
            TExternal_MeasBookCount measCountProc,
            TExternal_MeasBookType measTypeProc,
            TExternal_ExportMeasBookTPS exportMeasBookTPS,
            TExternal_ExportMeasBookGPS exportMeasBookGPS,
            TExternal_TGetPointImagePathByPointID getPointImagePathByPointID, 
            TExternal_ExportMeasBookNote exportNoteProc,
            TExternal_FindMesureByID exportFindMeasureByID,
            TExternal_ExportMeasBookTPSSetup exportMeasTPSSetupProc,
            TExternal_GetLineNumberAndTestIfIsLastPoint exportGetLineNumber)
        {
            bool bRes = false;

            m_pointCountProc     = pointCountProc;
            m_exportRefPointProc = exportRefPointProc;
            m_PointType = pPointTypeFunc;

            m_exportPointProc = exportPointProc;

            m_measCountProc		  = measCountProc;
			m_measTypeProc     	  = measTypeProc;
			m_ExportMeasBookTPS   = exportMeasBookTPS;
            m_ExportMeasBookGPS = exportMeasBookGPS;
            m_GetPointImagePathByPointID = getPointImagePathByPointID;
            m_ExportNoteProc = exportNoteProc;
            m_exportFindMeasureByID = exportFindMeasureByID;
            m_exportMeasTPSSetupProc = exportMeasTPSSetupProc;
            m_exportGetLineNumber = exportGetLineNumber;
            
            // Declared outside the try so finally can close whatever was opened; it stays null if
            // the StreamWriter constructor throws, and Close is then skipped.
            StreamWriter pFile = null;
			
			try 
			{	
                // The StreamWriter(string) constructor creates the file or overwrites an existing
                // one; it never appends.
                pFile = new StreamWriter(m_fileName);
                DoExport(pFile, version, dCreationDate, bExportMeasure, aAngleType);
				bRes = true;
			} 
			catch (Exception e) 
			{
				bRes = false;
				Toast.MakeText(m_context, "LSS - Export" + Common.CRCR + e.Message, Android.Widget.ToastLength.Long).Show();
			}
            finally
            {
                if (pFile != null)
                    pFile.Close();
                // Runs whether or not the export succeeded, so the progress display always reaches
                // completion.
                if (OnSetProgressBar != null) OnSetProgressBar(100);
            }

			return bRes;
		}

        /// <summary>
        /// Writes every record in a fixed order through the stored delegates. If any of the eight
        /// delegates checked below is null, nothing is written, the file stays empty and Export
        /// still returns true. The note, find-by-ID, setup, GPS and line-number delegates are not
        /// checked here; a null one throws only when its branch is reached, and Export catches
        /// that.
        /// </summary>
        private void DoExport(StreamWriter sw, string sVersion, DateTime dCreationDate, 
            bool bExportMeasure, AngleType aAngleType)
        {
            // These locals act as shared out-parameters for all branches; each delegate call
            // overwrites them, so a value read after a later call belongs to that later call.
            XYZPoint point = new XYZPoint();
            GPSPosition Posi = new GPSPosition();
            bool				bIsMeasured			= false;
            bool				bIsRef				= false;
            string point_note = "";
            int pointCount, i;
            int sMeaSrc;
            int measFlags;
            uint measTypeId;
            uint measId;
            uint setupId;

            string pointId, pointHeader;
            string stationName;
            string subType;
            double dAngleH, dAngleV;
            XDouble dHeightPris;
            string measHeader;
            string sImageName;
            string sImagePath;
            string strNote;
            short sNoteType;
            DateTime pMeasDate;
            DateTime pMeasDateTime;
            XYZPoint setupPoint;
            bool bSideShot, bExclude;

            string sGpsImageFile = "";

            if ( m_pointCountProc != null
                && m_exportPointProc != null 
                && m_exportRefPointProc != null 
				&& m_measCountProc != null 
                && m_ExportMeasBookTPS != null
                && m_measTypeProc != null
                && m_GetPointImagePathByPointID != null
                && m_PointType != null
                )
            { 

                // Header
                sw.Write("0, LSS load file converted from X-PAD " + sVersion + Common.CR);
                // The escaped slashes keep '/' as a literal separator, so the date reads
                // month/day/year with slashes whatever the current culture's date separator is.
                sw.Write("0, Created: " + dCreationDate.ToString("MM\\/dd\\/yyyy HH:mm") + Common.CR);
                sw.Write("0, Project name: " + m_sJobName + Common.CR);
                float sig_Easting;
                float sig_Northing;
                float sig_Elevation;
                double pDECorrSigma;
                double pDNCorrSigma;
                double pDZCorrSigma;
                double dAngleRatioH, dAngleRatioV;
                double dDist, dInstrHeight;
                double dPPM, dOffsetLong, dOffsetHeight, dOffsetCross;
                bool bIsMeasFace1;

                // Unit label for the header; an angle type outside the five mapped ones gives an
                // empty label and the line "1, , VASD, METRES".
                string sVasd = GetAngleType(aAngleType);
                sw.Write("1, " + sVasd + ", VASD, METRES" + Common.CR);

                // true selects the reference-point set; the last pass uses false. Indices are
                // visited from last to first, so records come out in reverse index order.
                int nbPoint = m_pointCountProc(true);
                
                for (int j = nbPoint - 1; j >= 0; j--)
                {
                    //Export Reference Point
                    m_exportRefPointProc(j, out pointId, out pointHeader, out sGpsImageFile, out point, out Posi,
                            out bIsMeasured, out bIsRef, out point_note, out bSideShot, out bExclude);

                    // Side shots are left out of the reference list; X, Y and Z are written with
                    // three decimals in the shared number format, followed by the header text.
                    if (!bSideShot)
                    {
                        sw.Write("20, " + pointId + ", " + point.X.ToString("F3", Common.nfs.nfi) + ", "
                        + point.Y.ToString("F3", Common.nfs.nfi) + ", "
                        + point.Z.Value.ToString("F3", Common.nfs.nfi) + ", " + pointHeader + Common.CR);
                    }
                        
                }
                // When false, the whole measurement book is skipped and, in the last pass, every
                // non-side-shot point is written as record 21 whatever its source bits.
                if (bExportMeasure)
                {
                    // tmpParent and currentPPM carry across all measurements, so a header comment
                    // or PPM comment is written only when its value changes. Starting at empty and
                    // -1 means the first observation writes its PPM line unless its PPM is exactly
                    // -1, and its header line unless its header is empty.
                    string tmpParent = "";
                    double currentPPM = -1;

                    pointCount = m_measCountProc();

                    // Measurements are visited from the highest index down to 0, like the point
                    // passes.
                    for (i = pointCount - 1; i >= 0; i--)
                    {
                        // sMeaSrc picks the branch: 312 is handled with the setup delegate, 306
                        // with the TPS delegate, 302 with the GPS delegate and 305 with the note
                        // delegate; any other value writes nothing.
                        m_measTypeProc(i, out sMeaSrc, out measFlags, out measTypeId);
                        if (sMeaSrc == 312)
                        {
                            //Export Setup Info
                            int setupMeasIndex;
                            string stationHeader;
                            List<uint> pPointCollection;
                            // Returns the station name, coordinates, instrument height and the
                            // list of measurement IDs observed from this station; an excluded
                            // setup writes nothing, including its observations.
                            m_exportMeasTPSSetupProc(i, out setupMeasIndex, out setupId,
                                out stationName, out stationHeader, out setupPoint, out dInstrHeight,
                                out pMeasDateTime, out pPointCollection, out bExclude);

                            if (!bExclude)
                            {
                                // Record 2 for the station itself, followed below by one record 2
                                // per observed point with that point's coordinates.
                                sw.Write("2, " + stationName + ", " + setupPoint.X.ToString("F3", Common.nfs.nfi) + ", "
                                     + setupPoint.Y.ToString("F3", Common.nfs.nfi) + ", "
                                     + setupPoint.Z.Value.ToString("F3", Common.nfs.nfi) + Common.CR); //setup info

                                if (pPointCollection != null)
                                {
                                    for (int itmp = 0; itmp < pPointCollection.Count; itmp++)
                                    {
                                        string sMeasStation;
                                        double dMeasHeight;
                                        // pointCount is reused as the measurement index found by
                                        // ID; the outer loop runs on i, so the count it held is no
                                        // longer needed.
                                        pointCount = m_exportFindMeasureByID(pPointCollection[itmp]);
                                        m_ExportMeasBookTPS(pointCount, true, out measId, out setupId,
                                            out pointId, out pointHeader, out sMeasStation, out subType,
                                            out dAngleH, out dAngleV, out dHeightPris, out dDist, out dMeasHeight,
                                            out dAngleRatioH, out dAngleRatioV, out bExclude, out bSideShot,
                                            out pMeasDate, out setupPoint, out point, out measHeader,
                                            out sImageName, out sImagePath, out dPPM,
                                            out dOffsetLong, out dOffsetHeight, out dOffsetCross);
                                        sw.Write("2, " + pointId + ", " + point.X.ToString("F3", Common.nfs.nfi) + ",  "
                                           + point.Y.ToString("F3", Common.nfs.nfi) + ", "
                                           + point.Z.Value.ToString("F3", Common.nfs.nfi) + Common.CR);
                                    }
                                }


                                // Record 3 has the station name, two empty fields, the instrument
                                // height with three decimals and a trailing empty field.
                                sw.Write("3, " + stationName + ", , , " + dInstrHeight.ToString("F3", Common.nfs.nfi) + ", " + Common.CR); //setup info
                                if (pPointCollection != null)
                                {
                                    for (int itmp = 0; itmp < pPointCollection.Count; itmp++)
                                    {
                                        string sMeasStation;
                                        double dMeasHeight;
                                        pointCount = m_exportFindMeasureByID(pPointCollection[itmp]);
                                        // Flags are read again for each target because the -ST
                                        // suffix below depends on that measurement's own bit 64,
                                        // not on the setup entry's flags.
                                        m_measTypeProc(pointCount, out sMeaSrc, out measFlags, out measTypeId);
                                        m_ExportMeasBookTPS(pointCount, true, out measId, out setupId,
                                            out pointId, out pointHeader, out sMeasStation, out subType,
                                            out dAngleH, out dAngleV, out dHeightPris, out dDist, out dMeasHeight,
                                            out dAngleRatioH, out dAngleRatioV, out bExclude, out bSideShot,
                                            out pMeasDate, out setupPoint, out point, out measHeader,
                                            out sImageName, out sImagePath, out dPPM,
                                            out dOffsetLong, out dOffsetHeight, out dOffsetCross);

                                       // A comment line with the measurement header is written
                                       // only when it differs from the last one written, in this
                                       // or the 306 branch.
                                       if (measHeader != tmpParent)
                                       {
                                           sw.Write("0, " + measHeader + Common.CR);
                                           tmpParent = measHeader;
                                       }

                                        // PPM is written with nine decimals only when it differs
                                        // from the previous observation's value: 0 then 0 writes
                                        // one line, 0 then 12.5 writes two.
                                        if (dPPM != currentPPM)
                                        {
                                            sw.Write("0, PPM: " + dPPM.ToString("F9", Common.nfs.nfi) + Common.CR);
                                            currentPPM = dPPM;
                                        }

                                        // Bit 64 adds -ST after the header unless the header
                                        // already contains -ST, so the suffix is never doubled:
                                        // "CP1" with the bit set becomes "CP1-ST", "CP1-ST" stays
                                        // as it is.
                                        string offset = (measFlags & 64) == 64 ? "-ST" : "";
                                        if (pointHeader.IndexOf("-ST") >= 0)
                                        {
                                            offset = "";
                                        }

                                        // Record 5: point ID, horizontal and vertical angle in the
                                        // chosen unit, target height and distance with three
                                        // decimals, then the header with its suffix.
                                        sw.Write("5, " + pointId + ", " + ConvertAngle(dAngleH, aAngleType) + ", " + ConvertAngle(dAngleV, aAngleType)
                                            + ", " + dHeightPris.Value.ToString("F3", Common.nfs.nfi) + ", " + dDist.ToString("F3", Common.nfs.nfi)
                                            + ", " + pointHeader + offset + Common.CR);
                                    }
                                }

                            }
                        }
                        else if (sMeaSrc == 306)
                            {
                                // This first read passes false; its offsets decide whether a
                                // second read with true is made below.
                                m_ExportMeasBookTPS(i, false, out measId, out setupId,
                                    out pointId, out pointHeader, out stationName, out subType,
                                    out dAngleH, out dAngleV, out dHeightPris, out dDist, out dInstrHeight,
                                    out dAngleRatioH, out dAngleRatioV, out bExclude, out bSideShot,
                                    out pMeasDate, out setupPoint, out point, out measHeader,
                                    out sImageName, out sImagePath, out dPPM,
                                    out dOffsetLong, out dOffsetHeight, out dOffsetCross);

                                // Only a lone longitudinal or a lone cross offset counts as
                                // single. A height offset, alone or with others, makes the case
                                // multiple; since height is not put into offsetString, a
                                // height-only offset writes the Multiple offsets lines with no
                                // offset text.
                                bool hasOffset = (dOffsetLong != 0) || (dOffsetHeight != 0) || (dOffsetCross != 0);
                                bool singleOffset = false;
                                if (hasOffset)
                                {
                                    if ((dOffsetLong != 0) && (dOffsetHeight == 0) && (dOffsetCross == 0))
                                    {
                                        singleOffset = true;
                                    }
                                    else if ((dOffsetLong == 0) && (dOffsetHeight == 0) && (dOffsetCross != 0))
                                    {
                                        singleOffset = true;
                                    }
                                }

                                // Observations with bit 64 set, and side shots, produce no record
                                // in this branch.
                                bool bStationFlag = (measFlags & 64) == 64;

                                if (!bSideShot && !bStationFlag)
                                {
                                    if (measHeader != tmpParent)
                                    {
                                        sw.Write("0, " + measHeader + Common.CR);
                                        tmpParent = measHeader;
                                    }

                                    if (subType == pointHeader)
                                    {
                                        subType = "";
                                    }

                                    int LSSOrgFpInt;
                                    bool ExtractSubPoint;
                                    bool StringIsIntegerLetter;
                                    bool PointIdHasLetter;
                                    bool IsLastPoint;

                                    // Gives a number to append to the header, or a flag to append
                                    // a dot instead: header "KERB" with 2 becomes "KERB2"; with 0
                                    // and the flag set it becomes "KERB.".
                                    m_exportGetLineNumber(pointHeader, measId, out LSSOrgFpInt, out StringIsIntegerLetter,
                                        out ExtractSubPoint, out PointIdHasLetter, out IsLastPoint);

                                    if (LSSOrgFpInt > 0)
                                    {
                                        pointHeader += LSSOrgFpInt.ToString();
                                    }
                                    else if (ExtractSubPoint)
                                    {
                                        pointHeader += ".";
                                    }

                                    // A positive cross offset gives -OR and a negative one -OL; a
                                    // positive longitudinal offset gives -OF and a negative one
                                    // -OB. Each takes the absolute value to three decimals and a
                                    // trailing comma, so a cross offset of -1.5 alone puts
                                    // "-OL1.500," in front of the header.
                                    string offsetString = "";
                                    if (hasOffset)
                                    {
                                        if (dOffsetCross > 0)
                                        {
                                            offsetString += "-OR" + Math.Abs(dOffsetCross).ToString("F3", Common.nfs.nfi) + ",";
                                        }
                                        if (dOffsetCross < 0)
                                        {
                                            offsetString += "-OL" + Math.Abs(dOffsetCross).ToString("F3", Common.nfs.nfi) + ",";
                                        }
                                        if (dOffsetLong < 0)
                                        {
                                            offsetString += "-OB" + Math.Abs(dOffsetLong).ToString("F3", Common.nfs.nfi) + ",";
                                        }
                                        if (dOffsetLong > 0)
                                        {
                                            offsetString += "-OF" + Math.Abs(dOffsetLong).ToString("F3", Common.nfs.nfi) + ",";
                                        }
                                    }

                                    // With several offsets, the observation with offsets is kept
                                    // only as a comment: a Multiple offsets line, then record 5
                                    // prefixed with "0, ". Cross 1.2 and longitudinal -0.5 give
                                    // "-OR1.200,-OB0.500," there. offsetString is then cleared, so
                                    // the real record 5 below carries no offset text.
                                    if (hasOffset && !singleOffset)
                                    {
                                        sw.Write("0, Multiple offsets" + Common.CR);
                                        sw.Write("0, 5, " + pointId + ", " + ConvertAngle(dAngleH, aAngleType) + ", "
                                            + ConvertAngle(dAngleV, aAngleType) + ", " + dHeightPris.Value.ToString("F3", Common.nfs.nfi) + ", "
                                            + dDist.ToString("F3", Common.nfs.nfi) + ", " + offsetString + pointHeader + Common.CR);
                                        offsetString = "";
                                    }

                                    // Unless there is exactly one offset, the measurement is read
                                    // again with true and those values replace the first read's.
                                    // The header goes into sHeaderCopy so the suffix already added
                                    // to pointHeader is kept.
                                    if (!singleOffset)
                                    {
                                        string sHeaderCopy;
                                        m_ExportMeasBookTPS(i, true, out measId, out setupId,
                                            out pointId, out sHeaderCopy, out stationName, out subType,
                                            out dAngleH, out dAngleV, out dHeightPris, out dDist, out dInstrHeight,
                                            out dAngleRatioH, out dAngleRatioV, out bExclude, out bSideShot,
                                            out pMeasDate, out setupPoint, out point, out measHeader,
                                            out sImageName, out sImagePath, out dPPM,
                                            out dOffsetLong, out dOffsetHeight, out dOffsetCross);
                                    }

                                    // For a single offset this uses the first read's values with
                                    // the offset text before the header; otherwise it uses the
                                    // second read's values with no offset text.
                                    sw.Write("5, " + pointId + ", " + ConvertAngle(dAngleH, aAngleType) + ", " + ConvertAngle(dAngleV, aAngleType)
                                        + ", " + dHeightPris.Value.ToString("F3", Common.nfs.nfi) + ", " + dDist.ToString("F3", Common.nfs.nfi)
                                        + ", " + offsetString + pointHeader + Common.CR);

                                    // is there an image for this point?
                                    string sPhotoFileName;
                                    // Record 8 names only the file part of the image path, looked
                                    // up by measurement ID.
                                    if (m_GetPointImagePathByPointID(measId, out sPhotoFileName))
                                    {
                                        sw.Write("8, Image, " + Path.GetFileName(sPhotoFileName) + Common.CR);
                                    }
                                }

                            }
                            else if (sMeaSrc == 302)
                            {
                                string gpsHeader;
                                string sCoordSystem;
                                GPSPosition gpsPosi, gpsSigma;
                                double dPDOP, dHDOP, dVDOP, dAntennaHeight, dGeoidHeight;
                                double dLatitude, dLongitude, dAltitude, dHRMS, dVRMS, dCorrAge;
                                short sSolutionType;
                                int nbSatellites, nbGPS, nbGlonass, nbGalileo, nbBeidou, nbSBAS;
                                DateTime pGpsDate, pGpsTime;

                                // GPS measurements are written as coordinate record 21, not as
                                // observations, with the same header suffix rule as record 5.
                                m_ExportMeasBookGPS(i, out measId, out pointId,
                                    out gpsHeader, out pointHeader, out subType, out stationName,
                                    out setupPoint, out gpsPosi, out point, out gpsSigma,
                                    out pDECorrSigma, out pDNCorrSigma, out pDZCorrSigma, out dPDOP,
                                    out dHDOP, out dVDOP, out dAntennaHeight, out dGeoidHeight,
                                    out sSolutionType, out sCoordSystem,
                                    out dLatitude, out dLongitude, out dAltitude, out dHRMS, out dVRMS, out dCorrAge,
                                    out nbSatellites, out nbGPS, out nbGlonass, out nbGalileo, out nbBeidou, out nbSBAS,
                                    out bExclude, out bSideShot, out pMeasDate, out pGpsDate, out pGpsTime,
                                    out sig_Easting, out sig_Northing, out sig_Elevation);

                                if (subType == pointHeader)
                                    subType = "";            

                                int LSSOrgFpInt;
                                bool ExtractSubPoint;
                                bool StringIsIntegerLetter;
                                bool PointIdHasLetter;
                                bool IsLastPoint;

                                m_exportGetLineNumber(pointHeader, measId, out LSSOrgFpInt, out StringIsIntegerLetter,
                                    out ExtractSubPoint, out PointIdHasLetter, out IsLastPoint);

                                if (LSSOrgFpInt > 0)
                                {
                                    pointHeader += LSSOrgFpInt.ToString();
                                }
                                else if (ExtractSubPoint)
                                {
                                    pointHeader += ".";
                                }

                                sw.Write("21, " + pointId + ", " + point.X.ToString("F3", Common.nfs.nfi) + ", "
                                    + point.Y.ToString("F3", Common.nfs.nfi) + ", "
                                    + point.Z.Value.ToString("F3", Common.nfs.nfi) + ", "
                                    + pointHeader + Common.CR);

                                // is there an image for this point?
                                string sPhotoFileName;
                                if (m_GetPointImagePathByPointID(measId, out sPhotoFileName))
                                {
                                    sw.Write("8, Image, " + Path.GetFileName(sPhotoFileName) + Common.CR);
                                }

                            }
                            else if (sMeaSrc == 305)
                            {
                                // comment header
                                m_ExportNoteProc(i, out measHeader, out strNote, out pMeasDate, out point_note, out sNoteType);

                                // Note type 5 becomes record 6; type 4 gets an empty line before
                                // it; any other type becomes comment record 0. Line breaks inside
                                // the note are replaced by ", " so each note stays on one line:
                                // "a", CRLF, "b" becomes "0, a, b".
                                if (sNoteType == 5)
                                {
                                    sw.Write("6, " + strNote.Replace("\r\n", ", ") + Common.CR);
                                }
                                else
                                {
                                    if (sNoteType == 4)
                                    {
                                        sw.Write(Common.CR);
                                    }
                                    sw.Write("0, " + strNote.Replace("\r\n", ", ") + Common.CR);
                                }
                            }
                    }
                }

                // Reached whether bExportMeasure is true or false, but only when the delegate
                // check passed.
                if (OnSetProgressBar != null) OnSetProgressBar(50);
                
                // ***************
                // Points
                // ***************
                pointCount = m_pointCountProc(false);
                for (i = pointCount - 1; i >= 0; i--)
                {
                    m_exportPointProc(i, out pointId, out pointHeader, out sGpsImageFile, out point, out Posi,
                            out bIsMeasured, out bIsRef, out point_note, out bSideShot, out bExclude);

                    if (!bSideShot)
                    {
                        int pMeasSrc;
                        // Reads the measurement source bits, measurement ID and face flag for the
                        // same index in the non-reference point set.
                        m_PointType(false, i,
                        out pMeasSrc, out measId, out bIsMeasFace1, out pMeasDateTime);

                        // && binds tighter than ||, so a point is written when none of bits 1, 16
                        // and 32 is set, or whenever measurements are not exported. A source value
                        // of 17 (bits 1 and 16) is skipped when measurements are exported but
                        // written when they are not.
                        if (((pMeasSrc & 1) != 1)
                            && ((pMeasSrc & 16) != 16)
                            && ((pMeasSrc & 32) != 32)
                            || (!bExportMeasure))
                        {
                            if (sGpsImageFile == pointHeader)
                                sGpsImageFile = "";

                            int LSSOrgFpInt;
                            bool ExtractSubPoint;
                            bool StringIsIntegerLetter;
                            bool PointIdHasLetter;
                            bool IsLastPoint;

                            m_exportGetLineNumber(pointHeader, measId, out LSSOrgFpInt, out StringIsIntegerLetter,
                                out ExtractSubPoint, out PointIdHasLetter, out IsLastPoint);

                            if (LSSOrgFpInt > 0)
                            {
                                pointHeader += LSSOrgFpInt.ToString();
                            }
                            else if (ExtractSubPoint)
                            {
                                pointHeader += ".";
                            }

                            sw.Write("21, " + pointId + ", " + point.X.ToString("F3", Common.nfs.nfi) + ", "
                                    + point.Y.ToString("F3", Common.nfs.nfi) + ", "
                                    + point.Z.Value.ToString("F3", Common.nfs.nfi) + ", "
                                    + pointHeader + Common.CR);

                            // is there an image for this point?
                            string sPhotoFileName;
                            // The image lookup uses the measurement ID from m_PointType for this
                            // point.
                            if (m_GetPointImagePathByPointID(measId, out sPhotoFileName))
                            {
                                sw.Write("8, Image, " + Path.GetFileName(sPhotoFileName) + Common.CR);
                            }
                        }
                    }
                }

                // Record 9 closes the file; it is written only when the delegate check passed.
                sw.Write("9" + Common.CR);
            }
        }

        /// <summary>
        /// Takes an angle in grads, converts it to radians, then to the requested unit. For DMS the
        /// parts are zero-padded and joined with dots, degrees to three digits and minutes and
        /// seconds to two, so 45, 7 and 30 give "045.07.30". Every other type is converted by
        /// Maths.RadiansToAngleType and written with four decimals in the shared number format.
        /// </summary>
        private string ConvertAngle(double dValue, AngleType aType)
        {
            string result = "";
            dValue = Maths.GradsToRadians(dValue);

            if (aType == AngleType.atDegreeDMS)
            {
                double degree, minute;
                double second;
                Maths.RadiansToDMS(dValue, 0, out degree, out minute, out second);
                result = degree.ToString().PadLeft(3, '0')
                                + "." + minute.ToString().PadLeft(2, '0')
                                + "." + second.ToString().PadLeft(2, '0');
            }
            else
            {
                dValue = Maths.RadiansToAngleType(dValue, aType);
                result = dValue.ToString("F4", Common.nfs.nfi);
            }
            return result;
        }

        /// <summary>
        /// Maps the angle type to the label written in the units record; any type not listed
        /// returns an empty string.
        /// </summary>
        private string GetAngleType(AngleType aAngleType)
        {
            string result = "";
            if (aAngleType == AngleType.atDegree)
            {
                result = "DEGREE";
            }
            else if (aAngleType == AngleType.atDegreeDMS)
            {
                result = "DMS";
            }
            else if (aAngleType == AngleType.atDegreeDMSInput)
            {
                result = "DMS INPUT";
            }
            else if (aAngleType == AngleType.atGrades)
            {
                result = "GRADS";
            }
            else if (aAngleType == AngleType.atRadians)
            {
                result = "RAD";
            }
            return result;
        }
    }
}
