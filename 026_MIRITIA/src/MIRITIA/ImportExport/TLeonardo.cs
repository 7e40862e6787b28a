/*
 * Writes a measurement book and a point list into one semicolon-separated text file. Export stores
 * the delegates, checks five of them, opens the shared writer field sw and makes two passes over
 * the book. The first pass writes GPS baseline records under a baseline header and the second
 * writes TPS records under a TPS header. A third block of points then comes from ExportPoints. The
 * three helpers write straight to sw, so they work only while Export holds it open, and exceptions
 * raised inside the passes end in a toast and a false result.
 */
using System;
using System.IO;
using System.Text;
using Android.Content;

using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
#region Leonardo

    public class TLeonardo
    {
        /// <summary>
        /// Raised with progress percentages during the passes and the point block, and with 100
        /// when Export finishes.
        /// </summary>
        public event UpdateProgressProc OnSetProgressBar;

        public const string DEFAULT_EXT = ".cst";

        private const int FB_MEAS_GPS_BL = 302;
        /// <summary>
        /// Mode of records that are never exported; the switch matches it only to skip it.
        /// </summary>
        private const int FB_MEAS_HIDE = 303;
        private const int FB_MEAS_TPS = 306;

        private Context m_context;
        private String m_FileName;
        /// <summary>
        /// Writer shared by Export and the three helpers; Export opens it and closes it in its
        /// finally block, and the field stays assigned after closing.
        /// </summary>
        private StreamWriter sw;

        private TExternal_MeasBookCount m_pMeasBookCountFunc;
        private TExternal_MeasBookType m_pMeasBookTypeFunc;
        private TExternal_ExportMeasBookGPS m_pExportMeasBookGPSFunc;
        private TExternal_ExportMeasBookTPS m_pExportMeasBookTPSFunc;
        private TExternal_ExportMeasBookHIDE m_pExportMeasBookHIDEFunc;
        /// <summary>
        /// The point delegates are not part of Export's null check; a null one throws inside the
        /// try and ends in the toast and a false result.
        /// </summary>
        private TExternal_PointCount m_pPointCountFunc;
        private TExternal_ExportPoint m_pExportPointFunc;

        public TLeonardo(Context context, string fileName)
        {
            m_context = context;
            m_FileName = fileName;
            sw = null;

            m_pMeasBookCountFunc = null;
            m_pMeasBookTypeFunc = null;
            m_pExportMeasBookGPSFunc = null;
            m_pExportMeasBookTPSFunc = null;
            m_pExportMeasBookHIDEFunc = null;

            m_pPointCountFunc = null;
            m_pExportPointFunc = null;
        }

        #region Export

        /// <summary>
        /// Returns false without creating the file when any of the five book delegates is null;
        /// otherwise any existing file at m_FileName is overwritten.
        /// </summary>
        public bool Export(TExternal_MeasBookCount pMeasBookCountFunc, TExternal_MeasBookType pMeasBookFunc, TExternal_ExportMeasBookGPS pExportMeasBookGPSFunc, TExternal_ExportMeasBookTPS pExportMeasBookTPSFunc, TExternal_ExportMeasBookHIDE pExportMeasBookHIDEFunc, TExternal_PointCount pPointCountFunc, TExternal_ExportPoint pExportPointFunc)
        {
            bool Result = false;
            m_pMeasBookCountFunc = pMeasBookCountFunc;
            m_pMeasBookTypeFunc = pMeasBookFunc;
            m_pExportMeasBookGPSFunc = pExportMeasBookGPSFunc;
            m_pExportMeasBookTPSFunc = pExportMeasBookTPSFunc;
            m_pExportMeasBookHIDEFunc = pExportMeasBookHIDEFunc;
            m_pPointCountFunc = pPointCountFunc;
            m_pExportPointFunc = pExportPointFunc;

            if ((m_pMeasBookCountFunc != null) &&
                (m_pMeasBookTypeFunc != null) &&
                (m_pExportMeasBookGPSFunc != null) &&
                (m_pExportMeasBookTPSFunc != null) &&
                (m_pExportMeasBookHIDEFunc != null))
            {
                StringBuilder sb = new StringBuilder();
                // Created outside the try, so an exception while opening the file reaches the
                // caller instead of the toast.
                sw = new StreamWriter(m_FileName);
                try
                {
                    int iCount = m_pMeasBookCountFunc();
                    int iMode;
                    int iMeasure;
                    uint uiDate;
                    int actMeas = 0;
                    // Two full scans of the book keep each block grouped: pass 0 writes only GPS
                    // baselines and pass 1 only TPS records, each scan running from the last index
                    // to 0.
                    for (int iTech = 0; iTech < 2; iTech++)
                    {
                        if (iTech == 0)
                        {
                            sw.Write("*-*-*-*-*-*DATA BLOCK BASELINE*-*-*-*-*-*" + Common.CR);
                        }
                        else if (iTech == 1)
                        {
                            sw.Write("*-*-*-*-*-*DATA BLOCK TPS*-*-*-*-*-*" + Common.CR);
                        }
                        for (int i = (iCount - 1); i >= 0; i--)
                        {
                            actMeas++;
                            if (((iTech % 10) == 0) && (OnSetProgressBar != null))
                                OnSetProgressBar((int)(100 * (double)(actMeas) / iCount));
                            m_pMeasBookTypeFunc(i, out iMode, out iMeasure, out uiDate);
                            // Modes other than the three cases also write nothing.
                            switch (iMode)
                            {
                                case FB_MEAS_GPS_BL:
                                    if (iTech == 0)
                                        ExportFieldBookGPSMeasure(i);
                                    break;
                                case FB_MEAS_TPS:
                                    if (iTech == 1)
                                        ExportFieldBookTPSMeasure(i);
                                    break;
                                case FB_MEAS_HIDE:
                                { //non esporto la Misura Digitale
                                    break;
                                }
                            }
                        }
                    }
                    // Points come last, after both measurement blocks, under their own header.
                    sw.Write("*-*-*-*-DATA BLOCK DA PUNTI*-*-*-*-*-*" + Common.CR);
                    ExportPoints();
                    Result = true;
                }
                catch (Exception ex)
                {
                    // Lines written before the exception remain in the file, because the finally
                    // block still closes the writer.
                    Result = false;
                    Toast.MakeText(m_context, "TLeonardo - Export" + Common.CRCR + ex.Message, Android.Widget.ToastLength.Long).Show();
                }
                finally
                {
                    if (OnSetProgressBar != null)
                        OnSetProgressBar(100);
                    if (sw != null)
                    {
                        sw.Close();
                        sw.Dispose();
                    }
                }
            }

            return Result;
        }

        void ExportPoints()
        {
            TGPSPositionECEF Pos = new TGPSPositionECEF();
            string sPtName;
            string sDesc;
            string sCode;
            XYZPoint Pos_XYZ = new XYZPoint();
            GPSPosition gps = new GPSPosition();

            bool lock2d;
            bool lock3d;
            bool erased;
            bool def;
            string sPicturesFile;

            int iCount = m_pPointCountFunc(false);
            StringBuilder sb = new StringBuilder();
            int actCount = 0;
            // Points are read from the last index to 0, and progress updates fire whenever i is
            // divisible by 10.
            for (int i = (iCount - 1); i >= 0; i--)
            {
                actCount++;
                if (((i % 10) == 0) && (OnSetProgressBar != null))
                    OnSetProgressBar((int)(100 * (double)(actCount) / iCount));
                lock2d = false;
                lock3d = false;
                erased = false;
                sPicturesFile = "";
                m_pExportPointFunc(i, out sPtName, out sCode, out sDesc, out Pos_XYZ, out gps, out lock2d, out lock3d, out sPicturesFile, out def, out erased);

                // Erased points and points with def set are left out. The rest are converted from
                // the geodetic position to ECEF and written as name;code;;;X;Y;Z; with three
                // decimals, leaving the middle fields empty.
                if (erased == false && def == false)
                {
                    Pos = MIRITIA.Core.MathsTopo.LLH2ECEF(gps);
                    sb.Length = 0;
                    sb.Append(sPtName);
                    sb.Append(";");
                    sb.Append(sCode);
                    sb.Append(";;;");
                    sb.Append(Pos.X.ToString("F3", Common.nfs.nfi));
                    sb.Append(";");
                    sb.Append(Pos.Y.ToString("F3", Common.nfs.nfi));
                    sb.Append(";");
                    sb.Append(Pos.Z.ToString("F3", Common.nfs.nfi));
                    sb.Append(";");
                    sw.Write(sb.ToString() + Common.CR);
                }
            }
        }

        /// <summary>
        /// Writes two lines per GPS baseline record whose flDefinition is false: an antenna line
        /// and a prism line. Definition records write nothing.
        /// </summary>
        private void ExportFieldBookGPSMeasure(int iMeas)
        {
            TGPSPositionECEF ECef;
            TGPSPositionECEF EcefPrism;
            string TargetName;
            string PtName;
            string Code;
            string Desc;
            string sAntDescr;
            string sPicturesFile;
            XYZPoint Pos_XYZ;
            XYZPoint PosPrism_XYZ;
            GPSPosition Posgps;
            GPSPosition PosgpsPrism;
            double HAR;
            double Scale;
            double Residual;
            double TargetHeight;
            double nSV;
            double PRadius;
            double Lat, Lon, H;
            double EmmEst;
            double GdfGnr;
            double GdfOth;
            DateTime MeasDate, MeasInit, MeasEnd;
            Int32 Year, Month, Day, Hour, Minute, Second;
            uint Flags;
            bool ValidSVInfo;
            bool flDefinition;
            Int16 EmmRating;
            float VarE, VarN, VarAlt;
            double AntHeight_SlopeDist = 0;
            double VSlideDistance = 0;
            Pos_XYZ = default(XYZPoint);
            PosPrism_XYZ = default(XYZPoint);
            Posgps = default(GPSPosition);
            PosgpsPrism = default(GPSPosition);
            flDefinition = false;
            Lat = 0;
            Lon = 0;
            H = 0;
            EmmEst = 0;
            GdfGnr = 0;
            GdfOth = 0;
            Scale = 0;
            Residual = 0;
            HAR = 0;
            TargetHeight = 0;
            TargetName = "";
            sAntDescr = "";
            Code = "";
            PtName = "";
            Desc = "";
            sPicturesFile = "";
            MeasDate = DateTime.Now;
            Year = 0;
            Month = 0;
            Day = 0;
            Hour = 0;
            Minute = 0;
            Second = 0;
            StringBuilder sb = new StringBuilder();
            m_pExportMeasBookGPSFunc(iMeas, out Flags, out PtName, out Desc, out Code, out sAntDescr, out TargetName,
                out Pos_XYZ, out Posgps, out PosPrism_XYZ, out PosgpsPrism, out VSlideDistance, out AntHeight_SlopeDist,
                out HAR, out TargetHeight, out Scale, out Residual, out nSV, out PRadius, out EmmRating,
                out sPicturesFile, out Lat, out Lon, out H, out EmmEst, out GdfGnr, out GdfOth,
                out Year, out Month, out Day, out Hour, out Minute, out Second, out ValidSVInfo,
                out flDefinition, out MeasDate, out MeasInit,
                out MeasEnd, out VarE, out VarN, out VarAlt);
            // Overwrites whatever the delegate returned, so the antenna line always carries 0.000
            // in its sixth field.
            VSlideDistance = 0;
            if (flDefinition != true)
            {
                // Arco Antenna
                ECef = MathsTopo.LLH2ECEF(Posgps);
                // The prism position is raised by AntHeight_SlopeDist before conversion, so the
                // prism ECEF includes that height; the same value is also written at the end of
                // the prism line.
                PosgpsPrism.Height += AntHeight_SlopeDist;
                EcefPrism = MathsTopo.LLH2ECEF(PosgpsPrism);

                //antenna
                sb.Length = 0;
                // The antenna line holds the target name, an empty field, the antenna ECEF X, Y
                // and Z, the zeroed slide distance, and then the start and end times.
                sb.Append(TargetName);
                sb.Append(";;");
                sb.Append(ECef.X.ToString("F3", Common.nfs.nfi));
                sb.Append(";");
                sb.Append(ECef.Y.ToString("F3", Common.nfs.nfi));
                sb.Append(";");
                sb.Append(ECef.Z.ToString("F3", Common.nfs.nfi));
                sb.Append(";");
                sb.Append(VSlideDistance.ToString("F3", Common.nfs.nfi));

                //GPS1 & GPS2
                for (int k = 0; k < 2; k++)
                {
                    // k = 0 writes MeasInit and k = 1 writes MeasEnd, each as
                    // day/month/year-hour:minute without seconds. Day, month, hour and minute are
                    // padded to two digits, so a day of 5 becomes 05.
                    MeasDate = (k == 0) ? MeasInit : MeasEnd;
                    sb.Append(";");
                    sb.Append(MeasDate.Day.ToString().PadLeft(2, '0'));
                    sb.Append("/");
                    sb.Append(MeasDate.Month.ToString().PadLeft(2, '0'));
                    sb.Append("/");
                    sb.Append(MeasDate.Year.ToString(""));
                    sb.Append("-");
                    sb.Append(MeasDate.Hour.ToString().PadLeft(2, '0'));
                    sb.Append(":");
                    sb.Append(MeasDate.Minute.ToString().PadLeft(2, '0'));
                }

                sw.Write(sb.ToString() + Common.CR);

                // Prisma
                sb.Length = 0;
                sb.Append(PtName);
                sb.Append(";;");
                sb.Append(Code);
                sb.Append(";;");
                // The prism line carries the prism position as the ECEF difference prism minus
                // antenna: antenna X 4500000.000 and prism X 4500001.250 give 1.250. Lat, Lon, H
                // and the next three values follow with seven decimals, then HAR, Scale and
                // AntHeight_SlopeDist.
                sb.Append((EcefPrism.X - ECef.X).ToString("F3", Common.nfs.nfi));
                sb.Append(";");
                sb.Append((EcefPrism.Y - ECef.Y).ToString("F3", Common.nfs.nfi));
                sb.Append(";");
                sb.Append((EcefPrism.Z - ECef.Z).ToString("F3", Common.nfs.nfi));
                sb.Append(";");
                sb.Append(Lat.ToString("F7", Common.nfs.nfi));
                sb.Append(";");
                sb.Append(Lon.ToString("F7", Common.nfs.nfi));
                sb.Append(";");
                sb.Append(H.ToString("F7", Common.nfs.nfi));
                sb.Append(";");
                sb.Append(EmmEst.ToString("F7", Common.nfs.nfi));
                sb.Append(";");
                sb.Append(GdfGnr.ToString("F7", Common.nfs.nfi));
                sb.Append(";");
                sb.Append(GdfOth.ToString("F7", Common.nfs.nfi));
                sb.Append(";");
                sb.Append(HAR.ToString("F7", Common.nfs.nfi));
                sb.Append(";");
                sb.Append(Scale.ToString("F3", Common.nfs.nfi));
                sb.Append(";");
                sb.Append(AntHeight_SlopeDist.ToString("F3", Common.nfs.nfi));
                sw.Write(sb.ToString() + Common.CR);
            }
        }

        /// <summary>
        /// Writes one line per TPS record: station, instrument height, point, code, vertical and
        /// horizontal angles, target height, slope distance, two empty fields, and the date with
        /// seconds. Angles are written as stored with five decimals, with no angle type conversion.
        /// </summary>
        private void ExportFieldBookTPSMeasure(int iMeas)
        {
            uint uiDate;
            uint Flags;
            string sPointId, sCode;
            string sStationId, sTargetName;
            string PicFile, sDescr, Err;
            double VertAngle, HzAngle, SlopeDist, InstrHeight;
            XDouble TargetHeight;
            bool StandardGPS;
            bool flDefinition;
            DateTime mDate;
            XYZPoint PrismPos, TargetPos;
            double Res;
            double EMM;
            double Residual1;
            double N;
            double E;
            double AngSlideDist;

            StringBuilder sb = new StringBuilder();
            m_pExportMeasBookTPSFunc(iMeas, true, out Flags, out uiDate, out sPointId, out sCode, out sStationId, out sTargetName,
                out VertAngle, out HzAngle, out TargetHeight, out SlopeDist, out InstrHeight, out Res, out EMM, out StandardGPS, out flDefinition, out mDate,
                out PrismPos, out TargetPos, out PicFile, out sDescr, out Err, out Residual1, out N, out E, out AngSlideDist);

            sb.Length = 0;
            sb.Append(sStationId);
            sb.Append(";");
            sb.Append(InstrHeight.ToString("F3", Common.nfs.nfi));
            sb.Append(";");
            sb.Append(sPointId);
            sb.Append(";");
            sb.Append(sCode);
            sb.Append(";");
            sb.Append(VertAngle.ToString("F5", Common.nfs.nfi));
            sb.Append(";");
            sb.Append(HzAngle.ToString("F5", Common.nfs.nfi));
            sb.Append(";");
            sb.Append(TargetHeight.Value.ToString("F3", Common.nfs.nfi));
            sb.Append(";");
            sb.Append(SlopeDist.ToString("F3", Common.nfs.nfi));
            sb.Append(";;;");

            // The date is built from its DateTime parts, so the layout is dd/MM/yyyy-HH:mm:ss
            // regardless of the device culture; the year is not padded.
            sb.Append(mDate.Day.ToString().PadLeft(2, '0'));
            sb.Append("/");
            sb.Append(mDate.Month.ToString().PadLeft(2, '0'));
            sb.Append("/");
            sb.Append(mDate.Year.ToString());
            sb.Append("-");
            sb.Append(mDate.Hour.ToString().PadLeft(2, '0'));
            sb.Append(":");
            sb.Append(mDate.Minute.ToString().PadLeft(2, '0'));
            sb.Append(":");
            sb.Append(mDate.Second.ToString().PadLeft(2, '0'));

            sw.Write(sb.ToString() + Common.CR);
        }

        #endregion
    }
#endregion

}
