/*
 * Writes GPS measurement records to a comma-separated UTF-16 text file that begins with a fixed
 * block of labelled lines. Export writes the header, then walks records from last to first and
 * handles only those whose type is 302. Whenever a record's base name differs from the previous
 * one, WriteBase first writes a line with that base's position, and WritePoint then writes the
 * point line. sLastBaseName is the only state carried between iterations. Progress goes through
 * OnSetProgressBar, and the writer is closed at the end of a successful run.
 */
using System;
using System.IO;
using System.Text;
using System.IO.Compression;

using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
    public class TVZDLatvia
    {
        public const string DEFAULT_EXT = ".csv";

        private Android.Content.Context m_context;
        private string m_FileName;

        private TExternal_MeasBookCount m_pMeasBookCountFunc;
        private TExternal_MeasBookType m_pMeasBookTypeFunc;
        private TExternal_ExportMeasBookGPS m_pExportMeasBookGPSFunc;
        private TExternal_ExportMeasBookHIDE m_pExportMeasBookHIDEFunc;
        /// <summary>
        /// Job name given at construction and written into the header's first labelled line.
        /// </summary>
        private string m_sJobName;

        public TVZDLatvia(Android.Content.Context context, string fileName, string sJobName)
        {
            m_context = context;
            m_FileName = fileName;
            m_sJobName = sJobName;

            m_pMeasBookCountFunc = null;
            m_pMeasBookTypeFunc = null;
            m_pExportMeasBookGPSFunc = null;
            m_pExportMeasBookHIDEFunc = null;
        }

        public  event UpdateProgressProc OnSetProgressBar;

        /// <summary>
        /// Returns false without creating a file when the count, type or GPS delegate is null, and
        /// true when the header and all records were written without an exception. The instrument
        /// name, serial and geoid name go only into the header, and the surveyor field is written
        /// empty.
        /// </summary>
        public bool Export(TExternal_MeasBookCount pMeasBookCountFunc, TExternal_MeasBookType pMeasBookFunc, TExternal_ExportMeasBookGPS pExportMeasBookGPSFunc,
                            TExternal_ExportMeasBookHIDE pExportMeasBookHIDEFunc, string sGPSName, string sGPSSerial, string sGeoid)
        {
            bool bRet = false;
            int i;

            m_pMeasBookCountFunc = pMeasBookCountFunc;
            m_pMeasBookTypeFunc = pMeasBookFunc;
            m_pExportMeasBookGPSFunc = pExportMeasBookGPSFunc;
            m_pExportMeasBookHIDEFunc = pExportMeasBookHIDEFunc;

            if (m_pMeasBookCountFunc != null && m_pMeasBookTypeFunc != null && m_pExportMeasBookGPSFunc != null)
            {
                // Encoding.Unicode is UTF-16 little-endian, and StreamWriter starts the file with
                // its byte order mark, which keeps the non-ASCII letters in the header labels. Any
                // existing file at the path is overwritten.
                StreamWriter sw = new StreamWriter(m_FileName, false, Encoding.Unicode);
                try
                {
                    // The header is written before any record, so an empty record list still
                    // yields a header-only file.
                    WriteHeader(sw, m_sJobName, sGPSName, sGPSSerial, "", sGeoid);

                    string InstName;
                    string sCo;
                    string sCode;
                    string strName;
                    string sHeading;
                    string PointName;
                    XYZPoint localPoint;
                    XYZPoint TemplatePoint;
                    GPSPosition LocalGPSPos;
                    GPSPosition TemplateGPSPosition;
                    double dGPSLocalHeight;
                    double dAntennaHeight;
                    double dSigmaH;
                    double dSigmaV;
                    double dPDOP;
                    double dHDOP;
                    double dVDOP;
                    double dGeoidHeight;
                    double LocalGPSLat;
                    double LocalGPSLon;
                    double LocalGPSSigmaN;
                    double LocalGPSSigmaE;
                    double LocalGPSSigmaH;
                    double LocalGPSSigmaHeight;
                    DateTime measurementDate;
                    DateTime startDate;
                    DateTime endDate;
                    int iEpoch;
                    int iYear;
                    int iMonth;
                    int iDay;
                    int iHour;
                    int iMin;
                    uint iEPNo;
                    uint iMeasCount; ;
                    short Quality;
                    float fDOPX;
                    float fDOPY;
                    float fDOPZ;
                    bool bOk;
                    bool bRTK;

                    // Starts empty, so the first type-302 record with a non-empty base name always
                    // triggers a base line; records whose base name is empty from the start get
                    // none.
                    string sLastBaseName = "";

                    int iCount = m_pMeasBookCountFunc();

                    int iP;
                    int iKeyCode;

                    int iIndex = 0;
                    
                    for (i = iCount - 1; i >= 0; i--)
                    {
                        // Progress is reported when i is a multiple of 10, as the share of records
                        // visited so far.
                        iIndex++; if ((i % 10) == 0) OnSetProgressBar?.Invoke((int)(100.0 * (iIndex) / iCount));

                        m_pMeasBookTypeFunc(i, out iP, out iKeyCode, out iMeasCount);

                        // Only type 302 is handled; every other type is skipped without output.
                        switch (iP)
                        {
                            case 302:
                                {
                                    m_pExportMeasBookGPSFunc(i, out iEPNo, out PointName, out strName, out sCode, out sCo, out sHeading,
                                                                    out localPoint, out LocalGPSPos, out TemplatePoint, out TemplateGPSPosition,
                                                                    out dGPSLocalHeight, out dAntennaHeight, out dSigmaH, out dSigmaV, out dPDOP, out dHDOP, out dVDOP, out dGeoidHeight,
                                                                    out Quality, out InstName, out LocalGPSLat, out LocalGPSLon, out LocalGPSSigmaN,
                                                                    out LocalGPSSigmaE, out LocalGPSSigmaH, out LocalGPSSigmaHeight,
                                                                    out iYear, out iMonth, out iDay, out iHour, out iMin, out iEpoch, out bOk, out bRTK,
                                                                    out measurementDate, out startDate, out endDate, out fDOPX, out fDOPY, out fDOPZ);

                                    // Base lines are written on each change of base name, not once
                                    // per base. Records A, A, B, A produce base lines for A, B and
                                    // then A again.
                                    if (strName != sLastBaseName)
                                    {
                                        sLastBaseName = strName;
                                        // The base line uses the local GPS position of the record
                                        // that triggered the change.
                                        WriteBase(sw, sLastBaseName, LocalGPSPos.Latitude, LocalGPSPos.Longitude, LocalGPSPos.Height);
                                    }
                                    // Point lines take the template coordinates, horizontal and
                                    // vertical sigma, PDOP, antenna height, measurement time and
                                    // epoch count.
                                    WritePoint(sw, sLastBaseName, PointName, TemplatePoint.X, TemplatePoint.Y, TemplatePoint.Z.Value, sCode, dSigmaH, dSigmaV, dPDOP, dAntennaHeight, measurementDate, iEpoch);
                                }
                                break;
                        }
                    }
                    
                    if (sw != null)
                    {
                        sw.Close();
                        sw.Dispose();
                    }

                    bRet = true;
                }
                catch
                {
                }
                finally
                {
                    OnSetProgressBar?.Invoke(100);
                }
            }

            return bRet;
        }

        /// <summary>
        /// Writes eleven lines, each ended with Common.CR: a star rule, then the job, instrument,
        /// serial and surveyor lines, two fixed lines, the geoid model, the export date, another
        /// star rule and the column header. Setting line.Length to 0 empties the builder between
        /// lines, so one builder serves all of them.
        /// </summary>
        private void WriteHeader(StreamWriter sw, string sJobName, string sInstrument, string sSerialNumber, string sSurveyor, string sGeoid)
        {
            StringBuilder line = new StringBuilder();

            line.Append("**********************************************************"); sw.Write(line.ToString() + Common.CR); line.Length = 0;
            line.Append("Darba nosaukums:");
            line.Append(" ");
            line.Append(sJobName); sw.Write(line.ToString() + Common.CR); line.Length = 0;
            line.Append("Instruments:" );
            line.Append(" ");
            line.Append(sInstrument); sw.Write(line.ToString() + Common.CR); line.Length = 0;
            line.Append("Instrumenta Nr.:");
            line.Append(" ");
            line.Append(sSerialNumber); sw.Write(line.ToString() + Common.CR); line.Length = 0;
            line.Append("Mērnieks:");
            line.Append(" ");
            line.Append(sSurveyor); sw.Write(line.ToString() + Common.CR); line.Length = 0;
            line.Append("Uzmērīts LATPOS bāzes staciju tīklā"); sw.Write(line.ToString() + Common.CR); line.Length = 0;
            line.Append("LKS-92TM koordinātu sistēma"); sw.Write(line.ToString() + Common.CR); line.Length = 0;
            line.Append("Augstumu modelis: " + sGeoid); sw.Write(line.ToString() + Common.CR); line.Length = 0;
            line.Append("Mērīšanas datums:");
            line.Append(" ");
            // This is the moment of export taken from the device clock, formatted month-day-year,
            // not the measurement date.
            line.Append(DateTime.Now.ToString("MM-dd-yyyy")); sw.Write(line.ToString() + Common.CR); line.Length = 0;
            line.Append("**********************************************************"); sw.Write(line.ToString() + Common.CR); line.Length = 0;
            // Twelve column names, matching the twelve fields WritePoint writes; base lines fill
            // only the first five positions.
            line.Append("Pt.Nr.(bāze),Pt.Nr(rov),X[m],Y[m],H.nr[m],Kods,Sd.XY[m],Sd.Hel[m],PDOP,Antenas H,Laiks,Epohas"); sw.Write(line.ToString() + Common.CR); line.Length = 0;
        }

        /// <summary>
        /// Base line: the base name, an empty second field, latitude and longitude as
        /// degree-minute-second text with 5 as the precision argument, and the height with 4 as the
        /// precision argument.
        /// </summary>
        private void WriteBase(StreamWriter sw, string sBase, double dLatRef, double dLonRef, double dHRef)
        {
            StringBuilder line = new StringBuilder();

            line.Append(sBase);   line.Append(",");
            line.Append(""); line.Append(",");

            line.Append(Maths.LatLongToString(dLatRef, AngleType.atDegreeDMS, 5, true, true));    line.Append(",");
            line.Append(Maths.LatLongToString(dLonRef, AngleType.atDegreeDMS, 5, false, true));    line.Append(",");

            line.Append(Maths.DistanceToString(dHRef, DistanceUnits.duMeters, 4, false)); 

            // write file line
            sw.Write(line.ToString() + Common.CR);
        }

        /// <summary>
        /// Writes twelve comma-separated fields in the header's order. dY is written before dX, so
        /// dY lands in the column the header labels X. Numbers use three fixed decimals with the
        /// format provider Common.nfs.nfi.
        /// </summary>
        private void WritePoint(StreamWriter sw, string sBase, string sPoint, double dX, double dY, double dZ, string sCode, double dHRMS, double dVRMS, double dPDOP, double dIH, DateTime date, int iEpochs)
        {
            StringBuilder line = new StringBuilder();

            line.Append(sBase);    line.Append(",");

            line.Append(sPoint);    line.Append(",");

            line.Append(dY.ToString("F3", Common.nfs.nfi));    line.Append(",");
            line.Append(dX.ToString("F3", Common.nfs.nfi));    line.Append(",");
            line.Append(dZ.ToString("F3", Common.nfs.nfi));    line.Append(",");
            line.Append(sCode);    line.Append(",");
            line.Append(dHRMS.ToString("F3", Common.nfs.nfi));    line.Append(",");
            line.Append(dVRMS.ToString("F3", Common.nfs.nfi));    line.Append(",");
            line.Append(dPDOP.ToString("F3", Common.nfs.nfi));    line.Append(",");
            line.Append(dIH.ToString("F3", Common.nfs.nfi));    line.Append(",");

            string asTime;

            // ToLocalTime converts from UTC unless the value's Kind is already Local, and a value
            // with unspecified Kind is treated as UTC. Only the 24-hour time of day is written, so
            // this field does not tell records from different days apart.
            asTime = date.ToLocalTime().ToString("HH:mm:ss");
            line.Append(asTime);    line.Append(",");

            // The epoch count is written as a plain integer and is the last field, with no
            // trailing comma.
            line.Append(iEpochs.ToString());

            // write file line
            sw.Write(line.ToString() + Common.CR);
        }
    }
}
