/*
 * Writes GPS measurement-book records as comma-separated lines, one per record. Export reads the
 * record count, then walks indices from last to first and asks the type delegate for each record's
 * type. It pulls GPS data for type 302 and hide data for types 303 and 304; records of any other
 * type are not written. WritePoint formats one line from the template coordinates, two heights,
 * accuracy values and code. The hide delegate is optional, but the count, type and GPS delegates
 * must all be set for anything to be written.
 */
using System;
using System.IO;
using System.Text;

using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
    public class TRTKLatvia
    {
        public const string DEFAULT_EXT = ".rtk";

        private Android.Content.Context m_context;
        private string m_FileName;

        /// <summary>
        /// Delegates stored from the latest Export call; they stay null until then.
        /// </summary>
        private TExternal_MeasBookCount m_pMeasBookCountFunc;
        private TExternal_MeasBookType m_pMeasBookTypeFunc;
        private TExternal_ExportMeasBookGPS m_pExportMeasBookGPSFunc;
        private TExternal_ExportMeasBookHIDE m_pExportMeasBookHIDEFunc;

        public TRTKLatvia(Android.Content.Context context, string fileName)
        {
            m_context = context;
            m_FileName = fileName; ;

            m_pMeasBookCountFunc = null;
            m_pMeasBookTypeFunc = null;
            m_pExportMeasBookGPSFunc = null;
            m_pExportMeasBookHIDEFunc = null;
        }

        /// <summary>
        /// Raised with a percentage from 0 to 100; with no subscriber the calls do nothing.
        /// </summary>
        public  event UpdateProgressProc OnSetProgressBar;

        /// <summary>
        /// Returns false without touching the file when any of the three required delegates is
        /// null, and true only when the whole loop runs without an exception. The output file is
        /// created before the loop, so an empty record list still leaves an empty file.
        /// </summary>
        public bool Export(TExternal_MeasBookCount pMeasBookCountFunc, TExternal_MeasBookType pMeasBookFunc,
                     TExternal_ExportMeasBookGPS pExportMeasBookGPSFunc, TExternal_ExportMeasBookHIDE pExportMeasBookHIDEFunc)
        {
            bool bRet = false;
            int i;
            int iP;
            int iKeyCode;

            m_pMeasBookCountFunc = pMeasBookCountFunc;
            m_pMeasBookTypeFunc = pMeasBookFunc;
            m_pExportMeasBookGPSFunc = pExportMeasBookGPSFunc;
            m_pExportMeasBookHIDEFunc = pExportMeasBookHIDEFunc;

            if (m_pMeasBookCountFunc != null && m_pMeasBookTypeFunc != null &&  m_pExportMeasBookGPSFunc != null)
            {
                // The writer is opened outside the try, and this constructor overwrites any
                // existing file at the path.
                StreamWriter sw = new StreamWriter(m_FileName);
                try
                {
                    int iCount = m_pMeasBookCountFunc();

                    string InstName;
                    string sCo;
                    string sCo1;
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
                    double TemplateHAngle;
                    double TemplateVAngle;
                    double dGeoidLatitude;
                    double dGeoidLongitude;
                    DateTime measurementDate;
                    DateTime startDate;
                    DateTime endDate;
                    int iEpoch;
                    int iYear;
                    int iMonth;
                    int iDay;
                    int iHour;
                    int iMin;
                    int iHideCode;
                    uint iEPNo;
                    uint iMsrNo;
                    uint iMeasCount; ;
                    short Quality;
                    float fDOPX;
                    float fDOPY;
                    float fDOPZ;
                    bool bOk;
                    bool bRTK;

                    int iIndex = 0;

                    for (i = iCount - 1; i >= 0; i--)
                    {
                        // Progress is reported when i is a multiple of 10, as the share of records
                        // visited so far.
                        iIndex++; if ((i % 10) == 0) OnSetProgressBar?.Invoke((int)(100.0 * (iIndex) / iCount));

                        // iP receives the record type that drives the switch below.
                        m_pMeasBookTypeFunc(i, out iP, out iKeyCode, out iMeasCount);

                        // Reset for each record. The antenna height always goes out as 0, and the
                        // code stays empty for hide records, whose delegate returns no code.
                        double dTemplateAntennaHeight = 0;
                        string sCode = "";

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
                                    // Coordinates come from the template point rather than the
                                    // local point. The template GPS height is paired with the
                                    // template Z so that WritePoint can write their difference.
                                    // Horizontal sigma fills the first accuracy field, 0 the
                                    // second, and vertical sigma the third.
                                    WritePoint(sw, PointName, TemplatePoint.X, TemplatePoint.Y, TemplateGPSPosition.Height, TemplatePoint.Z.Value, dSigmaH, 0, dSigmaV, dTemplateAntennaHeight, sCode);
                                }
                                break;

                            case 303:
                            case 304:
                                {
                                    // Without a hide callback there is no data for this record, so no line is written.
                                    if (m_pExportMeasBookHIDEFunc == null)
                                        break;
                                    m_pExportMeasBookHIDEFunc(i, out PointName, out TemplatePoint, out TemplateGPSPosition, out iMsrNo, out iMeasCount, out sCo,
                                                                  out sCo1, out iHideCode, out TemplateHAngle, out TemplateVAngle, out dGeoidLatitude, out dGeoidLongitude,
                                                                  out measurementDate, out bOk, out bRTK);
                                    // Hide records supply no accuracy data here, so all three
                                    // accuracy fields and the antenna height are 0.
                                    WritePoint(sw, PointName, TemplatePoint.X, TemplatePoint.Y, TemplateGPSPosition.Height, TemplatePoint.Z.Value, 0, 0, 0, 0, sCode);
                                }
                                break;
                        }
                    }

                    // Closing here flushes the buffered lines before bRet is set.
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
                    // Progress is forced to 100 whether the export succeeded or failed.
                    OnSetProgressBar?.Invoke(100);
                }
            }

            return bRet;
        }

        /// <summary>
        /// Writes ten comma-separated fields: name, dY, dX, dH, dH − dZ, the three accuracy values,
        /// dIH and the code. Every number uses fixed three-decimal format with the format provider
        /// Common.nfs.nfi, and no field is quoted. Example: dH 45.123 and dZ 44.900 give 0.223 in
        /// the fifth field.
        /// </summary>
        private void WritePoint(StreamWriter sw, string sPoint, double dX, double dY, double dH, double dZ,
                                       double dXRMS, double dYRMS, double dHRMS, double dIH, string sCode)
        {
            StringBuilder line = new StringBuilder();

            line.Append(sPoint);
            line.Append(",");
            
            // Y is written before X.
            line.Append(dY.ToString("F3", Common.nfs.nfi));
            line.Append(",");
            
            line.Append(dX.ToString("F3", Common.nfs.nfi));
            line.Append(",");
            
            line.Append(dH.ToString("F3", Common.nfs.nfi));
            line.Append(",");
            
            // Difference between the two heights passed in, dH minus dZ.
            line.Append((dH - dZ).ToString("F3", Common.nfs.nfi));
            line.Append(",");
            
            line.Append(dXRMS.ToString("F3", Common.nfs.nfi));
            line.Append(",");
            
            line.Append(dYRMS.ToString("F3", Common.nfs.nfi));
            line.Append(",");
            
            line.Append(dHRMS.ToString("F3", Common.nfs.nfi));
            line.Append(",");
            
            line.Append(dIH.ToString("F3", Common.nfs.nfi));
            line.Append(",");

            line.Append(sCode);

            // write file line
            sw.Write(line.ToString() + Common.CR);
        }
    }
}
