/*
 * Writes a pipe-separated text file from the measurement book. It starts with a version row, then
 * type-2 rows for visible, non-deleted GPS, TPS and distance-distance entries, with a type-1
 * station row before each TPS station change. Type-3 rows for GPS entries and type-5 rows for
 * distance-distance entries come last. Export walks the book from the last index to the first and
 * takes each entry's method from the type delegate. It reads the entry's data through the GPS, TPS
 * or HIDE delegate and converts positions to ECEF with MathsTopo.LLH2ECEF. Type-3 and type-5 rows
 * collect in two StringBuilders during the loop and are written after it.
 */
using System;
using MIRITIA.Core;
using System.Text;
using System.IO;
using Android.Widget;
using Android.Content;

namespace MIRITIA.ImportExport
{
    public class TMeridianaCST
    {
        public const string DEFAULT_EXT = ".cst";

        /// <summary>
        /// Used only to show the error toast.
        /// </summary>
        private Context m_context;
        private string m_FileName;

        /// <summary>
        /// Filled by Export each time it is called; the LLH delegate is used directly from the
        /// parameter and is not stored.
        /// </summary>
        private TExternal_MeasBookCount m_pMeasBookCountFunc;
        private TExternal_MeasBookType m_pMeasBookTypeFunc;
        private TExternal_ExportMeasBookGPS m_pExportMeasBookGPSFunc;
        private TExternal_ExportMeasBookTPS m_pExportMeasBookTPSFunc;
        private TExternal_ExportMeasBookHIDE m_pExportMeasBookHIDEFunc;

        /// <summary>
        /// Raised once, with 100, from Export's finally block when the delegates passed the check;
        /// Export reports no per-entry progress.
        /// </summary>
        public event UpdateProgressProc OnSetProgressBar;

        public TMeridianaCST(Context context, string fileName)
        {
            m_context = context;
            m_FileName = fileName;
            m_pMeasBookCountFunc = null;
            m_pMeasBookTypeFunc = null;
            m_pExportMeasBookGPSFunc = null;
            m_pExportMeasBookTPSFunc = null;
            m_pExportMeasBookHIDEFunc = null;

            OnSetProgressBar = null;
        }

        /// <summary>
        /// Returns true when every row was written and false when writing threw; the LLH delegate
        /// serves only TPS entries but is required regardless.
        /// </summary>
        public bool Export(TExternal_MeasBookCount MeasBookCountFunc, TExternal_MeasBookType MeasBookTypeFunc, TExternal_ExportMeasBookGPS ExportMeasBookGPSFunc,
            TExternal_ExportMeasBookTPS ExportMeasBookTPSFunc, TExternal_ExportMeasBookHIDE ExportMeasBookHIDEFunc, TExternal_CalculateLLH CalculateLLHFunc)
        {
            bool bRet = false;
            m_pMeasBookCountFunc = MeasBookCountFunc;
            m_pMeasBookTypeFunc = MeasBookTypeFunc;
            m_pExportMeasBookGPSFunc = ExportMeasBookGPSFunc;
            m_pExportMeasBookTPSFunc = ExportMeasBookTPSFunc;
            m_pExportMeasBookHIDEFunc = ExportMeasBookHIDEFunc;

            // All six delegates must be set, otherwise nothing is written and false is returned.
            if (m_pMeasBookCountFunc != null && m_pMeasBookTypeFunc != null && m_pExportMeasBookGPSFunc != null && m_pExportMeasBookTPSFunc != null && m_pExportMeasBookHIDEFunc != null && CalculateLLHFunc != null)
            {
                // The writer is created before the try, so an exception while opening the file
                // reaches the caller instead of becoming a toast and false.
                StreamWriter sw = new StreamWriter(m_FileName);
                try
                {
                    string rowData = "";
                    // Station of the last visible entry, used to emit a type-1 row only when the
                    // station changes; because it starts empty, the first TPS entry with a named
                    // station gets one.
                    string lastRefrenceRow = "";
                    TGPSPositionECEF ECEF, pecef;

                    string name, signalID, sPointCode, sJobID, sStationName, sPointA, sPointB, sUprightType, sInstCode, sInstName, sTgtCode;
                    int iPosToLineAB;
                    uint measkey, sensorKey, jobkey, hideSensorKey, hideJobKey;
                    XYZPoint XYZ = new XYZPoint(), XYZpref = new XYZPoint();
                    GPSPosition WGS = new GPSPosition(), WGSpref = new GPSPosition();
                    double dHA, dPPM, dVA, dHP, dTH, dIH, dTapeHA; //hor distance perpendicular;
                    double dQxx, dQxy, dQxz, dQyy, dQyz, dQzz, dPDOP, dGDOP, dHDOP, dVDOP;
                    double dDistFromA, dDistFromB, dHDiffFromA, dHDiffFromB, dStdH, dStdV, dSS, dCS, dRU, dRL;
                    DateTime dt, tgtDateTime, instDateTime;
                    int NSat, iDummy1, iDummy2, iDummy3, iDummy4, iDummy5;
                    bool bHide, bDelete, bOffsetStation, bOffsetLine;
                    XDouble dSlopeDist = new XDouble();
                    XYZPoint targetXYZ;
                    short iFixedDec;
                    float fStdSD, fStdHA, fStdVA;
                    // sbdeltaline collects type-5 rows and sbSetup collects type-3 rows, each
                    // ending in Common.CR, so both groups follow all type-2 rows in the file.
                    StringBuilder sbdeltaline = new StringBuilder();
                    StringBuilder sbSetup = new StringBuilder();

                    // The version row is written even for an empty book, whose file then holds
                    // only this row, and true is returned.
                    rowData = WriteRow_0();
                    sw.Write(rowData + Common.CR);

                    int iCount = m_pMeasBookCountFunc(); //新しいデータが１行目
                    for (int i = iCount-1; i >= 0; i--) //新しいデータが最後の行
                    {
                        int iMeasKey, iMeasMethod;
                        // jobkey and iMeasKey are read, but only iMeasMethod decides the branch.
                        m_pMeasBookTypeFunc(i, out iMeasMethod, out iMeasKey, out jobkey);
                        // Resetting per entry keeps one entry's values out of fields the next
                        // branch does not fill; a TPS entry after a GPS one writes PDOP, GDOP, the
                        // Q values and NSat as 0, not the GPS values.
                        XYZ.Reset();
                        XYZpref.Reset();
                        WGS.Reset();
                        WGSpref.Reset();
                        bOffsetStation = false;
                        bDelete = false;
                        bOffsetLine = false;

                        //XYZ
                        dHA = 0;
                        dVA = 0;
                        dSlopeDist.Reset();
                        dHP = 0;
                        dTH = 0;
                        dIH = 0;

                        dQxx = 0;
                        dQxy = 0;
                        dQxz = 0;
                        dQyy = 0;
                        dQyz = 0;
                        dQzz = 0;

                        dPDOP = 0;
                        dGDOP = 0;
                        dHDOP = 0;
                        dVDOP = 0;
                        dDistFromA = 0;
                        dDistFromB = 0;
                        dHDiffFromA = 0;
                        dHDiffFromB = 0;
                        dStdH = 0;
                        dStdV = 0;

                        //common
                        sStationName = "";
                        sUprightType = "";
                        sPointCode = "";
                        sJobID = "";
                        name = "";
                        signalID = "";

                        dt = DateTime.Now;
                        NSat = 0;
                        iDummy1 = 0;
                        iDummy2 = 0;
                        iDummy3 = 0;
                        iDummy4 = 0;
                        iDummy5 = 0;

                        sPointA = "";
                        sPointB = "";
                        iPosToLineAB = 0;

                        switch (iMeasMethod)
                        {
                            // GPS entries write their reference position in the type-2 row and add
                            // a type-3 row; bOffsetStation also suppresses the station row.
                            case ImportExport.RECTYPE_FBMEASUREGPS:
                                bOffsetStation = true;
                                m_pExportMeasBookGPSFunc(i, out measkey, out name, out signalID, out sPointCode, out sJobID, out sStationName, out XYZ, out WGS, out XYZpref, out WGSpref,
                                    out dTH, out dIH, out dStdH, out dStdV, out dPDOP, out dGDOP, out dHDOP, out dVDOP, out iFixedDec, out sUprightType,
                                    out dQxx, out dQxy, out dQxz, out dQyy, out dQyz, out dQzz, out NSat,
                                    out iDummy1, out iDummy2, out iDummy3, out iDummy4, out iDummy5, out bHide, out bDelete, out dt, out tgtDateTime, out instDateTime, out fStdSD, out fStdHA, out fStdVA);

                                break;
                            case ImportExport.RECTYPE_FBMEASURETPS:
                                m_pExportMeasBookTPSFunc(i, true, out measkey, out sensorKey, out name, out sPointCode, out sStationName, out sJobID, out dHA, out dVA,
                                    out dSlopeDist, out dHP, out dTH, out dPPM, out dTapeHA, out bHide, out bDelete, out dt, out targetXYZ, out XYZpref,
                                    out sInstCode, out sInstName, out sTgtCode, out dSS, out dCS, out dRU, out dRL);
                                // The TPS record gives only the point's grid position; its geographic
                                // position, converted to ECEF below, is computed from it.
                                CalculateLLHFunc(XYZpref.X, XYZpref.Y, XYZpref.Z, out WGSpref.Latitude, out WGSpref.Longitude, out WGSpref.Height);
                                break;
                            // Distance-distance entries supply only a reference position, a name
                            // and line data; WGS stays reset, and the type-2 row gets the
                            // horizontal angle, vertical angle and dHP as zeroed by the reset
                            // above.
                            case ImportExport.RECTYPE_FBMEASUREGPS_DISTDIST:
                                bOffsetLine = true;
                                m_pExportMeasBookHIDEFunc(i, out name, out XYZpref, out WGSpref, out hideSensorKey, out hideJobKey, out sPointA, out sPointB, out iPosToLineAB,
                                    out dDistFromA, out dDistFromB, out dHDiffFromA, out dHDiffFromB, out dt, out bHide, out bDelete);
                                break;
                            // Any other record type is marked hidden, so it writes nothing and
                            // leaves lastRefrenceRow unchanged.
                            default:
                                bHide = true;
                                break;
                        }
                        // Both positions are converted for every visible entry; for TPS entries
                        // WGS is the reset value, and its ECEF is not used.
                        if (!bHide && !bDelete)
                        {
                            //XYZ
                            ECEF = MathsTopo.LLH2ECEF(WGS);
                            pecef = MathsTopo.LLH2ECEF(WGSpref);
                            // Every visible entry updates the station, but only TPS entries write
                            // the row. With TPS at S1, TPS at S1, GPS at S2, TPS at S1, the first
                            // and fourth entries get a station row, because the GPS entry moved
                            // lastRefrenceRow to S2. A distance-distance entry sets it to an empty
                            // name in the same way.
                            if (sStationName != lastRefrenceRow)
                            {
                                lastRefrenceRow = sStationName;
                                if (!bOffsetStation && !bOffsetLine)
                                {
                                    rowData = WriteRow_Station(sStationName, 0, sPointCode);
                                    sw.Write(rowData + Common.CR);
                                }
                            }
                            // GPS rows carry four literal zero observation fields and the
                            // instrument height; other rows carry the angles, slope distance and
                            // dHP, with 0 as instrument height.
                            if (bOffsetStation)
                            {
                                rowData = WriteRow_2(name, sPointCode, pecef.X, pecef.Y, pecef.Z, dIH, dPDOP, dGDOP, dQxx, dQxy, dQxz, dQyy, dQyz, dQzz,
                                    dt.Day, dt.Month, dt.Year, dt.Hour, dt.Minute, dt.Second, NSat);
                            }
                            else
                            {
                                rowData = WriteRow_2(name, sPointCode, dHA, dVA, dSlopeDist.Value, dHP, pecef.X, pecef.Y, pecef.Z, 0, dPDOP, dGDOP, dQxx, dQxy, dQxz, dQyy, dQyz, dQzz,
                                    dt.Day, dt.Month, dt.Year, dt.Hour, dt.Minute, dt.Second, NSat);
                            }
                            sw.Write(rowData + Common.CR);

                            // The type-3 row pairs signalID with the ECEF of the measured position
                            // and the point name with the ECEF of the reference position.
                            if (bOffsetStation)
                            {
                                WriteRow_3(ref sbSetup, signalID, ECEF.X, ECEF.Y, ECEF.Z, 0, name, pecef.X, pecef.Y, pecef.Z);
                            }
                            else if (bOffsetLine)
                            {
                                WriteRow_5(ref sbdeltaline, name, pecef.X, pecef.Y, pecef.Z, sPointA, sPointB, iPosToLineAB, dDistFromA, dDistFromB, dHDiffFromA, dHDiffFromB);
                            }
                        }
                    }

                    // Type-3 rows come before type-5 rows.
                    if (sbSetup.Length > 0)
                    {
                        sw.Write(sbSetup.ToString());
                    }
                    if (sbdeltaline.Length > 0)
                    {
                        sw.Write(sbdeltaline.ToString());
                    }
                    bRet = true;
                }
                catch (Exception ex)
                {
                    // Rows written before the exception stay in the file, since the finally block
                    // still closes the writer.
                    bRet = false;
                    MIRITIA.Core.Toast.MakeText(m_context, "TMeridianaCST - Export" + Common.CRCR + ex.Message, ToastLength.Long).Show();
                }
                finally
                {
                    // Sent after success and failure alike.
                    if (OnSetProgressBar != null) OnSetProgressBar(100);
                    if (sw != null)
                    {
                        sw.Close();
                        sw.Dispose();
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Returns the fixed version row without a line end; the caller appends Common.CR.
        /// </summary>
        private string WriteRow_0() //version
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("0|Meridiana3|");
            return sb.ToString();
        }

        /// <summary>
        /// Builds a type-1 row from the station name, the height with three decimals (always 0 from
        /// Export) and the point code.
        /// </summary>
        private string WriteRow_Station(string sStationName, double iInstHeight, string sPointCode) //Station
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("1|" + sStationName + "|" + iInstHeight.ToString("F3", Common.nfs.nfi) + "|" + sPointCode + "|");
            return sb.ToString();
        }

        /// <summary>
        /// GPS form of the type-2 row. The four observation fields are literal zeros, coordinates
        /// get four decimals, heights and DOPs three, and the Q values six. Date parts are written
        /// without zero padding, so day 7 appears as 7. Every field, the last included, is followed
        /// by a pipe, and no line end is added.
        /// </summary>
        private string WriteRow_2(string sName, string sCode, double dX, double dY, double dZ, double dIH, double dPDOP, double dGDOP, double dQxx, double dQxy, double dQxz, double dQyy, double dQyz, double dQzz, int iD, int iM, int iY, int iHH, int iMM, int iSS, int NSat)//XYZ
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("2|" + sName + "|" + sCode + "|0|0|0|0|" + //data code is 0
                dX.ToString("F4", Common.nfs.nfi) + "|" +
                dY.ToString("F4", Common.nfs.nfi) + "|" +
                dZ.ToString("F4", Common.nfs.nfi) + "|" +
                dIH.ToString("F3", Common.nfs.nfi) + "|" +
                dPDOP.ToString("F3", Common.nfs.nfi) + "|" +
                dGDOP.ToString("F3", Common.nfs.nfi) + "|" +
                dQxx.ToString("F6", Common.nfs.nfi) + "|" +
                dQxy.ToString("F6", Common.nfs.nfi) + "|" +
                dQxz.ToString("F6", Common.nfs.nfi) + "|" +
                dQyy.ToString("F6", Common.nfs.nfi) + "|" +
                dQyz.ToString("F6", Common.nfs.nfi) + "|" +
                dQzz.ToString("F6", Common.nfs.nfi) + "|" +
                iD.ToString() + "|" +
                iM.ToString() + "|" +
                iY.ToString() + "|" +
                iHH.ToString() + "|" +
                iMM.ToString() + "|" +
                iSS.ToString() + "|" +
                NSat.ToString() + "|");
            return sb.ToString();
        }

        /// <summary>
        /// TPS and distance-distance form of the type-2 row, laid out like the GPS form. In place
        /// of the four zeros it writes the horizontal and vertical angles with four decimals and
        /// the slope distance and dHP with three.
        /// </summary>
        private string WriteRow_2(string sName, string sCode, double dHA, double dVA, double dSD, double dHP, double dX, double dY, double dZ, double dIH, double dPDOP, double dGDOP, double dQxx, double dQxy, double dQxz, double dQyy, double dQyz, double dQzz, int iD, int iM, int iY, int iHH, int iMM, int iSS, int NSat)//XYZ
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("2|" + sName + "|" + sCode + "|" +
                dHA.ToString("F4", Common.nfs.nfi) + "|" +
                dVA.ToString("F4", Common.nfs.nfi) + "|" +
                dSD.ToString("F3", Common.nfs.nfi) + "|" +
                dHP.ToString("F3", Common.nfs.nfi) + "|" +
                dX.ToString("F4", Common.nfs.nfi) + "|" +
                dY.ToString("F4", Common.nfs.nfi) + "|" +
                dZ.ToString("F4", Common.nfs.nfi) + "|" +
                dIH.ToString("F3", Common.nfs.nfi) + "|" +
                dPDOP.ToString("F3", Common.nfs.nfi) + "|" +
                dGDOP.ToString("F3", Common.nfs.nfi) + "|" +
                dQxx.ToString("F6", Common.nfs.nfi) + "|" +
                dQxy.ToString("F6", Common.nfs.nfi) + "|" +
                dQxz.ToString("F6", Common.nfs.nfi) + "|" +
                dQyy.ToString("F6", Common.nfs.nfi) + "|" +
                dQyz.ToString("F6", Common.nfs.nfi) + "|" +
                dQzz.ToString("F6", Common.nfs.nfi) + "|" +
                iD.ToString() + "|" +
                iM.ToString() + "|" +
                iY.ToString() + "|" +
                iHH.ToString() + "|" +
                iMM.ToString() + "|" +
                iSS.ToString() + "|" +
                NSat.ToString() + "|");
            return sb.ToString();
        }

        /// <summary>
        /// Appends a type-3 row, line end included, to the given builder instead of returning it,
        /// so Export writes the whole builder at once.
        /// </summary>
        private void WriteRow_3(ref StringBuilder sb, string sNameref, double dXref, double dYref, double dZref, double dIHref, string sName, double dX, double dY, double dZ) //Signal
        {
            sb.Append("3|" + sNameref + "|" +
                dXref.ToString("F4", Common.nfs.nfi) + "|" +
                dYref.ToString("F4", Common.nfs.nfi) + "|" +
                dZref.ToString("F4", Common.nfs.nfi) + "|" +
                dIHref.ToString("F3", Common.nfs.nfi) + "|" +
                sName + "|" +
                dX.ToString("F4", Common.nfs.nfi) + "|" +
                dY.ToString("F4", Common.nfs.nfi) + "|" +
                dZ.ToString("F4", Common.nfs.nfi) + "|" + Common.CR);
        }

        private void WriteRow_5(ref StringBuilder sb, string sName, double dX, double dY, double dZ, string sPointA, string sPointB, int iPosToLineAB, double dDistFromA, double dDistFromB, double dHDiffFromA, double dHDiffFromB)
        {
            //ポジション
            string sShorter;
            // The flag is 0 for a negative position and 1 otherwise, so -3 gives 0 while 0 and 2
            // both give 1.
            if (iPosToLineAB < 0)
            {
                sShorter = "0";
            }
            else
            {
                sShorter = "1";
            }

            // Appended to the builder with Common.CR, like type-3 rows.
            sb.Append("5|" + sName + "|" +
                dX.ToString("F4", Common.nfs.nfi) + "|" +
                dY.ToString("F4", Common.nfs.nfi) + "|" +
                dZ.ToString("F4", Common.nfs.nfi) + "|" +
                sPointA + "|" + sPointB + "|" + sShorter + "|" +
                dDistFromA.ToString("F3", Common.nfs.nfi) + "|" +
                dDistFromB.ToString("F3", Common.nfs.nfi) + "|" +
                dHDiffFromA.ToString("F3", Common.nfs.nfi) + "|" +
                dHDiffFromB.ToString("F3", Common.nfs.nfi) + "|" + Common.CR);
        }
    }
}
