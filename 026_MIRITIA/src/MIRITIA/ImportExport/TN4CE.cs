/*
 * Writes a survey field book out as a sectioned text file: a header block, then one bracketed
 * section per exported record, each made of Key=Value lines ended by the Common.CR terminator.
 * Export is the only entry point. It stores eleven caller-supplied delegates in fields and opens
 * the StreamWriter, and the private writers get every record, point and note through those
 * delegates. ExportFieldBook walks the records by index and dispatches on the record code to the
 * GPS, TPS, setup or note writer; a setup writer then resolves its own list of measure IDs and
 * writes them through ExportTPSSetupMeasure. Lengths are written in millimetres and angles as
 * signed degree-minute-second strings, matching the header's Units line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Java.IO;
using Android.Content;
using Android.Util;
using Android.Widget;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
    /// <summary>
    /// Holds the target path and job name from construction. The writer and delegate fields stay
    /// unset until Export runs, so the private writers only work during an Export call.
    /// </summary>
    public class TN4CE
    {
        public const string DEFAULT_EXT = ".exp";

        private Context m_context;
        private string m_FileName;
        private string m_sJobName;
        /// <summary>
        /// Opened only inside Export and closed in its finally block.
        /// </summary>
        StreamWriter sw;

        /// <summary>
        /// Filled by the setup delegate in ExportFieldBookTPSSetup with the measure IDs of that
        /// setup's observations, which are then resolved through m_exportFindMeasureByID.
        /// </summary>
        List<UInt32> m_lstSetupMeasuresID;

        /// <summary>
        /// Delegates captured by Export for the length of one export; every record, point and note
        /// comes from them.
        /// </summary>
        TExternal_MeasBookCount m_measCountProc;
        TExternal_MeasBookType m_measTypeProc;
        TExternal_ExportMeasBookGPS m_exportMeasProcGPS;
        TExternal_ExportMeasBookTPS m_exportMeasProcTPS;
        TExternal_ExportMeasBookTPSSetup m_exportMeasTPSSetupProc;
        TExternal_FindMesureByID m_exportFindMeasureByID;
        TExternal_FindPointByID m_exportFindPointByIDProc;
        TExternal_ExportPoint m_exportPointProc;
        TExternal_ExportGetMeasBookGPSExtraData m_exportGPSExtraData;
        TExternal_GetLineNumberAndTestIfIsLastPoint m_GetLineNumberAndTestIfIsLastPoint;
        TExternal_ExportMeasBookNote m_ExportNoteProc;

        /// <summary>
        /// Raised with a percentage: periodically from ExportFieldBook, and with 100 when Export
        /// finishes, whether it succeeded or failed.
        /// </summary>
        public event UpdateProgressProc OnSetProgressBar;

        /// <summary>
        /// Only stores its arguments. The file is not opened until Export runs, so constructing an
        /// instance does nothing on disk.
        /// </summary>
        public TN4CE(Context context, string fileName, string sJobName)
        {
            m_context = context;
            m_FileName = fileName;
            m_sJobName = sJobName;
            sw = null;
            m_lstSetupMeasuresID = null;
            OnSetProgressBar = null;
        }
        /// <summary>
        /// Returns true only if the header and the whole field book were written without an
        /// exception. Any exception, including one thrown inside a delegate, is caught and shown as
        /// a long toast with its message, and the method returns false; whatever was written before
        /// the failure is flushed when the writer closes.
        /// </summary>
        public bool Export(TExternal_MeasBookCount measCountProc, TExternal_MeasBookType measTypeProc,
                            TExternal_ExportMeasBookGPS exportMeasGPSProc, TExternal_ExportMeasBookTPS exportMeasTPSProc,
                            TExternal_ExportMeasBookTPSSetup exportMeasTPSSetupProc, TExternal_FindMesureByID exportFindMeasureByID,
                            TExternal_FindPointByID exportFindPointByIDProc, TExternal_ExportPoint exportPointProc, 
                            TExternal_ExportGetMeasBookGPSExtraData exportGPSExtraDataProc, TExternal_GetLineNumberAndTestIfIsLastPoint pGetLineNumberAndTestIfIsLastPoint,
                            TExternal_ExportMeasBookNote pExportNote)
        {
            bool bSuccess = false;

            // The delegates must be stored before WriteHeader and ExportFieldBook run, because
            // those methods read only the fields.
            m_measCountProc = measCountProc;
            m_measTypeProc = measTypeProc;
            m_exportMeasProcGPS = exportMeasGPSProc;
            m_exportMeasProcTPS = exportMeasTPSProc;
            m_exportMeasTPSSetupProc = exportMeasTPSSetupProc;
            m_exportFindMeasureByID = exportFindMeasureByID;
            m_exportFindPointByIDProc = exportFindPointByIDProc;
            m_exportPointProc = exportPointProc;
            m_exportGPSExtraData = exportGPSExtraDataProc;
            m_GetLineNumberAndTestIfIsLastPoint = pGetLineNumberAndTestIfIsLastPoint;
            m_ExportNoteProc = pExportNote;

            try
            {
                // Opens the file by path with the default StreamWriter behaviour, which replaces
                // an existing file of the same name.
                sw = new StreamWriter(m_FileName);

                WriteHeader();

                ExportFieldBook();

                bSuccess = true;
            }
            catch (Exception ee)
            {
                bSuccess = false;
                MIRITIA.Core.Toast.MakeText(m_context, "TExportN4ce - Export" + Core.Common.CRCR + ee.Message, ToastLength.Long).Show();
            }
            finally
            {
                // Forces the progress to 100 even after a failure, so a progress display reaches
                // its end state.
                if (OnSetProgressBar != null) OnSetProgressBar(100);

                // sw stays null if the StreamWriter constructor threw on a first call; the check
                // avoids a second exception inside finally.
                if (sw != null) sw.Close();
            }

            return bSuccess;
        }

        /// <summary>
        /// Writes the fixed header block. The Date line uses the device's current date, not any
        /// record time, formatted day/month/year. The Units line declares millimetres and
        /// degree-minute-second, which the length scaling and ConvertAngle below follow.
        /// </summary>
        void WriteHeader()
        {
            sw.Write("n4ce Export from Alrinor 1200 V1.1" + MIRITIA.Core.Common.CR);
            // Blank line separating the title from the [HEADER] section; each section below is
            // also followed by one.
            sw.Write(Core.Common.CR + "");
            sw.Write("[HEADER]" + MIRITIA.Core.Common.CR);
            sw.Write("Job Name=" + m_sJobName + MIRITIA.Core.Common.CR);
            sw.Write("Surveyor=" + MIRITIA.Core.Common.CR);
            sw.Write("Date=" + System.DateTime.Now.ToString("dd/MM/yyyy") + MIRITIA.Core.Common.CR);
            sw.Write("Instrument Type=" + MIRITIA.Core.Common.CR);
            sw.Write("Serial Number=" + MIRITIA.Core.Common.CR);
            sw.Write("Units=mm,dms" + MIRITIA.Core.Common.CR);
            sw.Write(Core.Common.CR + "");
        }

        /// <summary>
        /// Visits every record once, from the highest index down to 0, so records are written in
        /// reverse index order. Records with a code other than 302, 306, 312 or 305 produce no
        /// output.
        /// </summary>
        void ExportFieldBook()
        {
            int iMeasCount = m_measCountProc();
            int iMeasDone = 0;

            int iMeasCode, iMeasModeCode;
            uint mesID;
            for (int i = iMeasCount - 1; i >= 0; i--)
            {
                iMeasDone++;
                // Progress is reported only when the index is a multiple of 10. Example with 25
                // records: at i = 20, 5 are done, giving 20; at i = 10, 15 are done, giving 60; at
                // i = 0, 25 are done, giving 100. With zero records the loop never runs, so the
                // division is never reached.
                if (i % 10 == 0)
                {
                    if (OnSetProgressBar != null)
                        OnSetProgressBar((int)((double)(100 * iMeasDone) / iMeasCount));
                }
                // Only the record code and the mode bits are used here; the ID output is ignored.
                m_measTypeProc(i, out iMeasCode, out iMeasModeCode, out mesID);

                if (iMeasCode == 302)      // Measure GPS
                {
                    ExportFieldBookGPSMeasure(i);
                }
                else if (iMeasCode == 306)    // tps measure
                {
                    if ((iMeasModeCode & 64) != 64) // exclude staket out measures
                    {
                        ExportFieldBookTPSMeasure(i);
                    }
                }
                else if (iMeasCode == 312)    // tps setup
                {
                    ExportFieldBookTPSSetup(i);
                }
                else if (iMeasCode == 305)      //Note in MeasBook
                {
                    ExportFieldBookNote(i);
                }
            }
        }

        /// <summary>
        /// Writes one [GPS POINT] section for a GPS record unless the record is flagged erased.
        /// Only the vertex, antenna height, RMS values, satellite counts and record time from the
        /// GPS delegate reach the file. Name, code and extra data come from the linked point when
        /// one exists.
        /// </summary>
        void ExportFieldBookGPSMeasure(int iMeas)
        {
            uint iID, mesID;
            string sPName, sPCode, sFeature, sComment, sExtra;
            double a, b, c;
            XYZPoint m, vertex;
            XYZPoint pos;
            GPSPosition gpsLLH;
            GPSPosition posLLH;
            double vposStdDevXY;
            double vposStdDevZ;
            DateTime dToday;
            int iMeasCode, iMeasModeCode;
            int nbSVUsedGPS, nbSVUsedGLONASS, nbSVUsedBeidou, nbSVUsedGalileo, nbSVUsedQzssGps, nbSVUsedOther;
            string sGNSSOPtions;
            string sEDM;
            bool bMeasEnabled;
            bool bErase = false;
            bool bolMeasEnabled, bolCanDisplayLine;
            a = 0d;
            b = 0d;
            c = 0d;
            vposStdDevXY = 0.0;
            vposStdDevZ = 0d;
            double dVPosRMS2D = 0d, dVPosRMS3D = 0d, dASrvAge = 0d;
            double gpsASrvLat = 0d, gpsASrvLon = 0d;
            double dVAntH = 0;
            double dHzStdDev, dVStdDev, dSlopDistStdDev;
            sFeature = "";
            sComment = "";
            sPCode = "";
            sPName = "";
            string sIPRecName = "";

            dToday = DateTime.Now;
            nbSVUsedGPS = nbSVUsedGLONASS = nbSVUsedBeidou = nbSVUsedGalileo = nbSVUsedQzssGps = nbSVUsedOther = 0;
            short sCutOff = 0;
            string vCutOff = "";
            string sErrorMess = "";
            DateTime observationTime, observationDate;
            float positionFlags, tiltFlags, antennaFlags;
            int GPSChannelFlgs;
            m_exportMeasProcGPS(iMeas, out iID, out sPName, out sIPRecName, out sPCode,
                                out sFeature, out sComment,
                                out m, out gpsLLH, out vertex,
                                out posLLH, out vposStdDevXY, out dVAntH,
                                out dVPosRMS2D, out dVPosRMS3D,
                                out vposStdDevZ, out dASrvAge, out gpsASrvLat, out gpsASrvLon,
                                out sCutOff, out vCutOff,
                                out a, out b, out c, out dHzStdDev, out dVStdDev, out dSlopDistStdDev,
                                out nbSVUsedGPS, out nbSVUsedGLONASS, out nbSVUsedBeidou, out nbSVUsedGalileo, out nbSVUsedQzssGps, out nbSVUsedOther,
                                out bMeasEnabled, out bErase, out dToday,
                                out observationDate, out observationTime,
                                out positionFlags, out tiltFlags, out antennaFlags);
            // Called with the same index. Its iID output replaces the one from the GPS delegate,
            // and that ID is what the point lookup below uses.
            m_exportGPSExtraData(iMeas, out iID, out GPSChannelFlgs, out sGNSSOPtions, out sErrorMess, out sEDM);
            // Re-reads the mode bits because only the index is passed in; bit 256 controls the
            // StNoCCode prefix below.
            m_measTypeProc(iMeas, out iMeasCode, out iMeasModeCode, out mesID);

            if (!bErase)
            {
                // A negative result means no linked point. The GPS record's own name and code then
                // stand, and no extra Dim lines are written.
                int iPoint = m_exportFindPointByIDProc(iID, false);
                if (iPoint >= 0)
                {
                    // Overwrites the name, code, feature, extra string and the erase and enabled
                    // flags with the point record's values.
                    m_exportPointProc(iPoint, out sPName, out sPCode, out sFeature, out pos, out posLLH, out bolMeasEnabled, out bolCanDisplayLine, out sExtra, out bErase, out bMeasEnabled);
                }
                else
                    sExtra = "";

                sw.Write("[GPS POINT]" + MIRITIA.Core.Common.CR);
                // Dots in the code are written as '#'; for example, a code of A.B is written as
                // Feature=A#B.
                sw.Write("Feature=" + sPCode.Replace('.', '#') + MIRITIA.Core.Common.CR);
                sw.Write("Number=" + sPName + MIRITIA.Core.Common.CR);
                StringBuilder sb = new StringBuilder();
                sb.Length = 0;
                sb.Append("Vertex=");
                // Each coordinate is multiplied by 1000 before being formatted as millimetres, so
                // a value of 12.3456 is formatted from 12345.6.
                sb.Append(Core.Maths.DistanceToString(vertex.X * 1000, Core.DistanceUnits.duMillimeters, 1, false));
                sb.Append(",");
                sb.Append(Core.Maths.DistanceToString(vertex.Y * 1000, Core.DistanceUnits.duMillimeters, 1, false));
                sb.Append(",");
                sb.Append(Core.Maths.DistanceToString(vertex.Z.Value * 1000, Core.DistanceUnits.duMillimeters, 1, false));
                sw.Write(sb.ToString() + MIRITIA.Core.Common.CR);
                // The antenna height is scaled to millimetres the same way, but 0 is passed where
                // the vertex uses 1.
                sw.Write("AntHt=" + Core.Maths.DistanceToString(dVAntH * 1000, Core.DistanceUnits.duMillimeters, 0, false) + MIRITIA.Core.Common.CR);
                bool dummy, isChainage, testIfIsLastPoint;
                int iLine;
                bool adjusted;
                // Only the last-point flag from this lookup is used; the line number and the other
                // flags are discarded.
                this.m_GetLineNumberAndTestIfIsLastPoint(sPCode, iID, out iLine, out dummy, out isChainage, out adjusted, out testIfIsLastPoint);
                // Mode bit 256 adds an N and the last-point flag adds a C, so the line is one of
                // StNoCCode=, StNoCCode=C, StNoCCode=N or StNoCCode=NC.
                if ((iMeasModeCode & 256) == 256)
                {
                    string Chainage = testIfIsLastPoint ? "C" : "";
                    sw.Write("StNoCCode=N" + Chainage + MIRITIA.Core.Common.CR);
                }
                else
                {
                    string Chainage = testIfIsLastPoint ? "C" : "";
                    sw.Write("StNoCCode=" + Chainage + MIRITIA.Core.Common.CR);
                }
                // The RMS values are formatted without the ×1000 scaling applied to the vertex.
                sw.Write("Dim= RMS2D=" + MIRITIA.Core.Maths.DistanceToString(dVPosRMS2D, Core.DistanceUnits.duMillimeters, 4, false) + MIRITIA.Core.Common.CR);
                sw.Write("Dim= RMS3D=" + MIRITIA.Core.Maths.DistanceToString(dVPosRMS3D, Core.DistanceUnits.duMillimeters, 4, false) + MIRITIA.Core.Common.CR);
                // The satellite count is the sum of the GPS, GLONASS, BeiDou, Galileo and QZSS
                // counts; the count in nbSVUsedOther is not added.
                sw.Write("Dim= Sats=" + (nbSVUsedGPS + nbSVUsedGLONASS + nbSVUsedBeidou + nbSVUsedGalileo + nbSVUsedQzssGps).ToString() + MIRITIA.Core.Common.CR);
                // export rest of extra data
                if (sExtra.Length > 0)
                {
                    // The extra data is split on '|' and each non-empty piece becomes its own Dim
                    // line. For example, A=1||B=2 gives Dim=A=1 and Dim=B=2, and the empty middle
                    // piece is dropped.
                    string[] lstExtra = sExtra.Split('|');
                    foreach (string sDim in lstExtra)
                    {
                        if (sDim.Length > 0)
                            sw.Write("Dim=" + sDim + MIRITIA.Core.Common.CR);
                    }
                }
                // A fixed Dim line closes the Dim group before the Time line.
                sw.Write("Dim=  =" + MIRITIA.Core.Common.CR);
                // The time comes from the record's own timestamp output, not the current clock:
                // day/month/year, then 24-hour hours and minutes.
                sw.Write("Time=" + dToday.ToString("dd/MM/yyyy") + " " + dToday.ToString("HH:mm") + MIRITIA.Core.Common.CR);
                sw.Write(Core.Common.CR + "");
            }
        }

        /// <summary>
        /// Writes a [SETUP] section for a station setup unless it is erased, then each observation
        /// belonging to that setup, then one extra terminator line. The setup mode from the
        /// delegate is passed on, so each observation is written in the matching section kind.
        /// </summary>
        void ExportFieldBookTPSSetup(int iMeas)
        {
            bool bErase;
            UInt32 iPID;
            double c;
            string stationPName, stationPCode;
            XYZPoint posStation;
            DateTime updateTime;
            int modeTPSSetup = 0;
            // Cleared before the call so the field does not carry the previous setup's list into
            // this one; the delegate assigns it as an out argument.
            m_lstSetupMeasuresID = null;
            m_exportMeasTPSSetupProc(iMeas, out modeTPSSetup, out iPID, out stationPName, out stationPCode, out posStation, out c, out updateTime, out m_lstSetupMeasuresID, out bErase);

            if (!bErase)
            {
                StringBuilder sb = new StringBuilder();
                sw.Write("[SETUP]" + MIRITIA.Core.Common.CR);
                sw.Write("At=" + stationPName + MIRITIA.Core.Common.CR);
                sb.Length = 0;
                sb.Append("AtVertex=");
                sb.Append(Core.Maths.DistanceToString(posStation.X * 1000, Core.DistanceUnits.duMillimeters, 1, false));
                sb.Append(",");
                sb.Append(Core.Maths.DistanceToString(posStation.Y * 1000, Core.DistanceUnits.duMillimeters, 1, false));
                sb.Append(",");
                sb.Append(Core.Maths.DistanceToString(posStation.Z.Value * 1000, Core.DistanceUnits.duMillimeters, 1, false));
                sw.Write(sb.ToString() + MIRITIA.Core.Common.CR);
                // The c output is written as the instrument height, scaled to millimetres like the
                // station coordinates.
                sw.Write("Inst Ht=" + Core.Maths.DistanceToString(c * 1000, Core.DistanceUnits.duMillimeters, 0, false) + MIRITIA.Core.Common.CR);
                if ((modeTPSSetup == 1) || (modeTPSSetup == 2))
                {
                    // The "To=" line names the setup's target for these modes; other modes leave
                    // it empty.
                    sw.Write("To=" + stationPCode + MIRITIA.Core.Common.CR);
                }
                else
                {
                    sw.Write("To=" + MIRITIA.Core.Common.CR);
                }
                // Uses the setup's update time rather than the current clock.
                sw.Write("Time=" + updateTime.ToString("dd/MM/yyyy") + " " + updateTime.ToString("HH:mm") + MIRITIA.Core.Common.CR);
                sw.Write(Core.Common.CR + "");

                // A null list means no observations follow. A measure ID that resolves to a
                // negative index is skipped without output.
                if (m_lstSetupMeasuresID != null)
                {
                    for (int i = 0; i < m_lstSetupMeasuresID.Count; i++)
                    {
                        // Reuses the iMeas parameter as the index of each observation; the setup's
                        // own index is not needed once the setup section has been written.
                        iMeas = m_exportFindMeasureByID(m_lstSetupMeasuresID[i]);
                        if (iMeas >= 0)
                            ExportTPSSetupMeasure(iMeas, modeTPSSetup);
                    }
                }
                // Extra terminator after the setup's observations, which leaves a blank gap before
                // the next section.
                sw.Write(MIRITIA.Core.Common.CR);
            }
        }

        /// <summary>
        /// Writes one setup observation in the section kind chosen by modeTPSSetup. Mode 1 gives
        /// [OBS KNOWN] numbered STN, 2 gives [OBS AZIMUTH] numbered BKB, and 4 gives [OBS RESECT]
        /// numbered STN with a Vertex line. Mode 3 or any other value writes nothing, and an erased
        /// observation writes nothing in any mode.
        /// </summary>
        void ExportTPSSetupMeasure(int iMeas, int modeTPSSetup)
        {
            bool bErase, bMeasEnabled;
            uint iPID, mesID;
            double a, b, c, d, h, r, z, s, xs, ys;
            XDouble s2;
            string stationPName, stationPCode, sFeature, sComment, sInfo1, sInfo2, sExtra;
            XYZPoint m, vertex;
            DateTime dToday;
            // The same TPS delegate is called here with true and from ExportFieldBookTPSMeasure
            // with false.
            m_exportMeasProcTPS(iMeas,
                                true,
                           out mesID, out iPID, out sFeature, out sComment,
                           out stationPName, out stationPCode,
                           out a, out b, out s2, out c, out d, out h, out r, out bMeasEnabled,
                           out bErase, out dToday, out m, out vertex, out sInfo1,
                           out sInfo2, out sExtra, out z, out s, out xs, out ys);

            if (!bErase)
            {
                StringBuilder sb = new StringBuilder();

                if (modeTPSSetup == 1) // tps setup through 1 known
                {
                    sw.Write("[OBS KNOWN]" + MIRITIA.Core.Common.CR);
                    sw.Write("At=" + stationPName + MIRITIA.Core.Common.CR);
                    sw.Write("Feature=" + sFeature + MIRITIA.Core.Common.CR);
                    sw.Write("Number=STN" + MIRITIA.Core.Common.CR);
                    sw.Write("TgtHt=" + Core.Maths.DistanceToString(c * 1000, Core.DistanceUnits.duMillimeters, 0, false) + MIRITIA.Core.Common.CR);
                    sb.Length = 0;
                    sb.Append("Reading=");
                    // The Reading line holds the a and b angles converted by ConvertAngle,
                    // followed by the s2 distance scaled to millimetres.
                    sb.Append(ConvertAngle(a));
                    sb.Append(",");
                    sb.Append(ConvertAngle(b));
                    sb.Append(",");
                    sb.Append(Core.Maths.DistanceToString(s2.Value * 1000, Core.DistanceUnits.duMillimeters, 1, false));
                    sw.Write(sb.ToString() + MIRITIA.Core.Common.CR);
                    // r is written without the ×1000 scaling applied to the target height above.
                    sw.Write("Pc=" + Core.Maths.DistanceToString(r, Core.DistanceUnits.duMillimeters, 1, false) + MIRITIA.Core.Common.CR);
                    sw.Write("Time=" + dToday.ToString("dd/MM/yyyy") + " " + dToday.ToString("HH:mm") + MIRITIA.Core.Common.CR);
                    sw.Write(Core.Common.CR + "");

                }
                else if (modeTPSSetup == 2) // tps setup through 2 known
                {
                    sw.Write("[OBS AZIMUTH]" + MIRITIA.Core.Common.CR);
                    sw.Write("At=" + stationPName + MIRITIA.Core.Common.CR);
                    sw.Write("Feature=" + sFeature + MIRITIA.Core.Common.CR);
                    sw.Write("Number=BKB" + MIRITIA.Core.Common.CR);
                    sw.Write("TgtHt=" + Core.Maths.DistanceToString(c * 1000, Core.DistanceUnits.duMillimeters, 0, false) + MIRITIA.Core.Common.CR);
                    sb.Length = 0;
                    sb.Append("Reading=");
                    sb.Append(ConvertAngle(a));
                    sb.Append(",");
                    sb.Append(ConvertAngle(b));
                    sb.Append(",");
                    // The azimuth observation writes a zero distance where the other modes write
                    // s2.
                    sb.Append(Core.Maths.DistanceToString(0, Core.DistanceUnits.duMillimeters, 1, false));
                    sw.Write(sb.ToString() + MIRITIA.Core.Common.CR);
                    sw.Write("Time=" + dToday.ToString("dd/MM/yyyy") + " " + dToday.ToString("HH:mm") + MIRITIA.Core.Common.CR);
                    sw.Write(Core.Common.CR + "");

                }
                else if (modeTPSSetup == 3) // tps setup through orientation
                {
                }
                else if (modeTPSSetup == 4) // tps setup through station point resection
                {
                    sw.Write("[OBS RESECT]" + MIRITIA.Core.Common.CR);
                    sw.Write("At=" + stationPName + MIRITIA.Core.Common.CR);
                    sw.Write("Feature=" + sFeature + MIRITIA.Core.Common.CR);
                    sw.Write("Number=STN" + MIRITIA.Core.Common.CR);
                    sw.Write("TgtHt=" + Core.Maths.DistanceToString(c * 1000, Core.DistanceUnits.duMillimeters, 0, false) + MIRITIA.Core.Common.CR);
                    // In this section Pc comes before the Reading line, whereas in [OBS KNOWN] it
                    // comes after it.
                    sw.Write("Pc=" + Core.Maths.DistanceToString(r, Core.DistanceUnits.duMillimeters, 1, false) + MIRITIA.Core.Common.CR);
                    sb.Length = 0;
                    sb.Append("Reading=");
                    sb.Append(ConvertAngle(a));
                    sb.Append(",");
                    sb.Append(ConvertAngle(b));
                    sb.Append(",");
                    sb.Append(Core.Maths.DistanceToString(s2.Value * 1000, Core.DistanceUnits.duMillimeters, 1, false));
                    sw.Write(sb.ToString() + MIRITIA.Core.Common.CR);
                    sb.Length = 0;
                    sb.Append("Vertex=");
                    sb.Append(Core.Maths.DistanceToString(vertex.X * 1000, Core.DistanceUnits.duMillimeters, 1, false));
                    sb.Append(",");
                    sb.Append(Core.Maths.DistanceToString(vertex.Y * 1000, Core.DistanceUnits.duMillimeters, 1, false));
                    sb.Append(",");
                    sb.Append(Core.Maths.DistanceToString(vertex.Z.Value * 1000, Core.DistanceUnits.duMillimeters, 1, false));
                    sw.Write(sb.ToString() + MIRITIA.Core.Common.CR);
                    sw.Write("Time=" + dToday.ToString("dd/MM/yyyy") + " " + dToday.ToString("HH:mm") + MIRITIA.Core.Common.CR);
                    sw.Write(Core.Common.CR + "");
                }
            }
        }

        /// <summary>
        /// Writes a remark section only for notes whose folder value is 5; any other note produces
        /// no output. A blank line is written both before and after the [EXTRA] block.
        /// </summary>
        void ExportFieldBookNote(int iMeas)
        {
            string sckVers, cr;
            DateTime sketchUpdateTime;
            string sExtra;
            short sChkInFolder;
            m_ExportNoteProc(iMeas, out cr, out sExtra, out sketchUpdateTime, out sckVers, out sChkInFolder);

            if (sChkInFolder == 5) // export remark note
            {
                sw.Write(Core.Common.CR + "");

                sw.Write("[EXTRA]" + MIRITIA.Core.Common.CR);
                // The line holds the padded Remark label twice, followed by the note text.
                sw.Write("Remark          =Remark          =" + sExtra + MIRITIA.Core.Common.CR);
                sw.Write(Core.Common.CR + "");
            }
        }

        /// <summary>
        /// Writes one [OBS] section for a plain TPS observation unless it is erased. The flow
        /// mirrors the GPS writer. It looks up the observed point by ID and takes its name, code
        /// and extra data when the point is found. It then writes the observation fields, the
        /// StNoCCode flag, optional Dim lines, the time and finally the vertex.
        /// </summary>
        void ExportFieldBookTPSMeasure(int iMeas)
        {

            StringBuilder sb = new StringBuilder();

            int iMeasCode, iMeasModeCode;
            uint iID;
            // Mode bits are re-read here because only the index is passed in; bit 128 controls the
            // N prefix below.
            m_measTypeProc(iMeas, out iMeasCode, out iMeasModeCode, out iID);

            uint iPID, mesID;
            string sPName, sPCode, stationPName, sFeature, sInfo1, sInfo2, sExtra;
            double a, b, c, d, h, r, s, x, y, z;
            XDouble s2;
            bool bErase, bMeasEnabled, bolMeasEnabled, bolCanDisplayLine;
            DateTime dToday;
            XYZPoint m, vertex, pos;
            GPSPosition posLLH;
            m_exportMeasProcTPS(iMeas,
                                false,
                           out iPID, out mesID, out sPName, out sPCode,
                           out stationPName, out sFeature,
                           out a, out b, out s2, out c, out d, out h, out r, out bMeasEnabled,
                           out bErase, out dToday, out m, out vertex, out sInfo1,
                           out sInfo2, out sExtra, out s, out x, out y, out z);

            if (!bErase)
            {
                // A negative index means no linked point. The observation's own name and code then
                // stand, and no extra Dim lines are written.
                int iPoint = m_exportFindPointByIDProc(iPID, false);
                if (iPoint >= 0)
                    m_exportPointProc(iPoint, out sPName, out sPCode, out sFeature, out pos, out posLLH, out bolMeasEnabled, out bolCanDisplayLine, out sExtra, out bErase, out bMeasEnabled);
                else
                    sExtra = "";

                sw.Write("[OBS]" + MIRITIA.Core.Common.CR);
                sw.Write("At=" + stationPName + MIRITIA.Core.Common.CR);
                // Dots in the code become '#', as in the GPS section.
                sw.Write("Feature=" + sPCode.Replace('.', '#') + MIRITIA.Core.Common.CR);
                sw.Write("Number=" + sPName + MIRITIA.Core.Common.CR);
                sw.Write("TgtHt=" + Core.Maths.DistanceToString(c * 1000, Core.DistanceUnits.duMillimeters, 0, false) + MIRITIA.Core.Common.CR);
                sw.Write("Pc=" + Core.Maths.DistanceToString(r, Core.DistanceUnits.duMillimeters, 1, false) + MIRITIA.Core.Common.CR);
                sb.Length = 0;
                sb.Append("Reading=");
                sb.Append(ConvertAngle(a));
                sb.Append(",");
                sb.Append(ConvertAngle(b));
                sb.Append(",");
                sb.Append(Core.Maths.DistanceToString(s2.Value * 1000, Core.DistanceUnits.duMillimeters, 1, false));
                sw.Write(sb.ToString() + MIRITIA.Core.Common.CR);
                int iLine;
                bool isChainage, isOblique, adjusted, testIfIsLastPoint;
                this.m_GetLineNumberAndTestIfIsLastPoint(sPCode, iPID, out iLine, out isOblique, out isChainage, out adjusted, out testIfIsLastPoint);
                // Bit 128 plays the role here that bit 256 plays for GPS; together with the
                // last-point flag, the line is one of StNoCCode=, =C, =N or =NC.
                if ((iMeasModeCode & 128) == 128)
                {
                    string Chainage = testIfIsLastPoint ? "C" : "";
                    sw.Write("StNoCCode=N" + Chainage + MIRITIA.Core.Common.CR);
                }
                else
                {
                    string Chainage = testIfIsLastPoint ? "C" : "";
                    sw.Write("StNoCCode=" + Chainage + MIRITIA.Core.Common.CR);
                }
                // The H, V and L Dim lines are written only when at least one of x, y and z is
                // non-zero, and they are formatted without ×1000 scaling.
                if (x != 0 || y != 0 || z != 0)
                {
                    sw.Write("Dim= H =" + Core.Maths.DistanceToString(x, Core.DistanceUnits.duMillimeters, 3, false) + MIRITIA.Core.Common.CR);
                    sw.Write("Dim= V =" + Core.Maths.DistanceToString(y, Core.DistanceUnits.duMillimeters, 3, false) + MIRITIA.Core.Common.CR);
                    sw.Write("Dim= L =" + Core.Maths.DistanceToString(z, Core.DistanceUnits.duMillimeters, 3, false) + MIRITIA.Core.Common.CR);
                }
                if (sExtra.Length > 0)
                {
                    string[] lstExtra = sExtra.Split('|');
                    foreach (string sDim in lstExtra)
                    {
                        if (sDim.Length > 0)
                            sw.Write("Dim=" + sDim + MIRITIA.Core.Common.CR);
                    }
                }
                // Unlike the GPS section, the Time line comes before the Vertex line here, and no
                // fixed closing Dim line is written.
                sw.Write("Time=" + dToday.ToString("dd/MM/yyyy") + " " + dToday.ToString("HH:mm") + MIRITIA.Core.Common.CR);
                sb.Length = 0;
                sb.Append("Vertex=");
                sb.Append(Core.Maths.DistanceToString(vertex.X * 1000, Core.DistanceUnits.duMillimeters, 1, false));
                sb.Append(",");
                sb.Append(Core.Maths.DistanceToString(vertex.Y * 1000, Core.DistanceUnits.duMillimeters, 1, false));
                sb.Append(",");
                sb.Append(Core.Maths.DistanceToString(vertex.Z.Value * 1000, Core.DistanceUnits.duMillimeters, 1, false));
                sw.Write(sb.ToString() + MIRITIA.Core.Common.CR);
                sw.Write(Core.Common.CR + "");
            }
        }

        /// <summary>
        /// Turns an angle given in grads into a signed fixed-width string: a sign, three degree
        /// digits, two minute digits and three digits holding tenths of seconds. Example: 50 grads
        /// is 45°, so if RadiansToDMS returns 45, 0 and 12.3, the result is +04500123.
        /// </summary>
        string ConvertAngle(double dAng)
        {
            string sAngle = "";

            dAng = Core.Maths.GradsToRadians(dAng);

            double d, m, s;
            Core.Maths.RadiansToDMS(dAng, 4, out d, out m, out s);

            // The sign comes only from the degree part; the digits are built from its absolute
            // value.
            if (d < 0)
            {
                sAngle = "-";
            }
            else
            {
                sAngle = "+";
            }
            sAngle += Math.Abs(d).ToString("F0").PadLeft(3, '0');
            sAngle += m.ToString("F0").PadLeft(2, '0');
            // Seconds are multiplied by 10 and written as a whole number padded to three digits,
            // so 12.3 seconds becomes 123 and 5.0 seconds becomes 050.
            sAngle += (s * 10).ToString("F0").PadLeft(3, '0');

            return sAngle;
        }
    }
}
