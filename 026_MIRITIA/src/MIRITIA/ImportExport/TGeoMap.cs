/*
 * Writes a measurement book out as two text files in the folder of a given path, one for GPS
 * baseline records and one for total-station (TPS) records. Export stores the caller's delegates
 * in fields, then runs ExportGPS and ExportTPS. Each pass asks the count delegate for the record
 * total, walks the records from the last index down to 0, and asks the type delegate for each
 * record's mode. It pulls the full data only for the mode it handles. Each pass opens its own
 * StreamWriter, reports progress through OnSetProgressBar and ends at 100, and Export must set the
 * delegate fields before either pass runs.
 */
using System;
using System.IO;
using System.Text;
using Android.Content;

using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
    #region GeoMap

    public class TGeoMap
    {
        /// <summary>
        /// Raised with a whole percentage on every tenth record and with 100 when each pass ends;
        /// each raise is guarded by a null check, so no handler is required.
        /// </summary>
        public event UpdateProgressProc OnSetProgressBar;

        public const string DEFAULT_EXT = ".txt";

        /// <summary>
        /// Mode value from the type delegate that marks a GPS baseline record; only these records
        /// reach the GPS file.
        /// </summary>
        private const int FB_MEAS_GPS_BL = 302;
        /// <summary>
        /// Mode value that marks a TPS record; only these records reach the TPS file.
        /// </summary>
        private const int FB_MEAS_TPS = 306;
        /// <summary>
        /// Bit mask tested against the Measure value; when this bit is set, a 62=/21= line is
        /// written before the observation line.
        /// </summary>
        private const int OBSERVATION_STATION_SETUP = 4;

        private Context m_context;
        private String m_FileName;

        /// <summary>
        /// Delegates into the measurement book; they are null until Export assigns them, and the
        /// two passes call them without checking.
        /// </summary>
        private TExternal_MeasBookCount m_pMeasBookCountFunc;
        private TExternal_MeasBookType m_pMeasBookTypeFunc;
        private TExternal_ExportMeasBookGPS m_pExportMeasBookGPSFunc;
        private TExternal_ExportMeasBookTPS m_pExportMeasBookTPSFunc;

        public TGeoMap(Context context, string fileName)
        {
            m_context = context;
            m_FileName = fileName;

            m_pMeasBookCountFunc = null;
            m_pMeasBookTypeFunc = null;
            m_pExportMeasBookGPSFunc = null;
            m_pExportMeasBookTPSFunc = null;
        }

        #region Export

        /// <summary>
        /// Runs both passes unconditionally, so the TPS file is written even when the GPS pass
        /// fails, and returns true only when both passes return true. The out names come from
        /// m_FileName: /data/job.txt gives /data/job_GPS.txt and /data/job_TPS.txt.
        /// </summary>
        public bool Export(string sJobName, TExternal_MeasBookCount pMeasBookCountFunc, TExternal_MeasBookType pMeasBookFunc, TExternal_ExportMeasBookGPS pExportMeasBookGPSFunc,
                            TExternal_ExportMeasBookTPS pExportMeasBookTPSFunc,
                            AngleType angType, out string sGPSFile, out string sTPSFile)
        {
            m_pMeasBookCountFunc = pMeasBookCountFunc;
            m_pMeasBookTypeFunc = pMeasBookFunc;
            m_pExportMeasBookGPSFunc = pExportMeasBookGPSFunc;
            m_pExportMeasBookTPSFunc = pExportMeasBookTPSFunc;

            sGPSFile = "";
            sTPSFile = "";
            bool Result = ExportGPS(m_FileName, out sGPSFile);
            bool Result1 = ExportTPS(sJobName, m_FileName, angType, out sTPSFile);
            if (Result)
                return Result1;
            else
                return false;
        }

        bool ExportGPS(string sFileName, out string GPSFile)
        {
            bool Result = false;
            StringBuilder sb = new StringBuilder();
            // Builds the GPS file name by inserting _GPS between the base name and the extension,
            // keeping the same folder.
            string NewName = Path.Combine(System.IO.Path.GetDirectoryName(sFileName),
                                        System.IO.Path.GetFileNameWithoutExtension(sFileName) +
                                        "_GPS" + System.IO.Path.GetExtension(sFileName)
                                        );
            GPSFile = NewName;
            bool ValidSVInfo, flDefinition;
            uint Flags;
            string PtName, Desc, Code, sAntDescr, TargetName, sPicturesFile;
            XYZPoint Pos_XYZ, PosPrism_XYZ;
            GPSPosition Posgps, PosgpsPrism;
            double VSlideDistance, AntHeight_SlopeDist, HAR, TargetHeight, Scale, Residual, nSV, PRadius;
            double Lat, Lon, H, EmmEst, GdfGnr, GdfOth;
            DateTime MeasDate, MeasInit, MeasEnd;
            int Year, Month, Day, Hour, Minute, Second;
            short EmmRating;
            float VarE, VarN, VarAlt;
            // Opened before the try, so a failure to create the file is not caught here and
            // reaches Export's caller; an existing file at this path is overwritten.
            StreamWriter sw = new StreamWriter(NewName);
            try
            {
                int Count, Mode, Measure;
                uint Date;
                int actMeas = 0;
                Count = m_pMeasBookCountFunc();
                // Walks the book from the last index to 0, so lines come out in reverse index
                // order.
                for (int I = Count - 1; I >= 0; I--)
                {
                    actMeas++;
                    // actMeas equals Count - I, so the value reaches 100 at I = 0; with Count = 25
                    // the updates are 20, 60 and 100 at I = 20, 10 and 0.
                    if (((I % 10) == 0) && (OnSetProgressBar != null))
                        OnSetProgressBar((int)(100 * (double)actMeas / Count));
                    m_pMeasBookTypeFunc(I, out Mode, out Measure, out Date);
                    if (Mode == FB_MEAS_GPS_BL)
                    {
                        m_pExportMeasBookGPSFunc(I, out Flags, out PtName, out Desc, out Code, out sAntDescr,
                             out TargetName, out Pos_XYZ, out Posgps, out PosPrism_XYZ, out PosgpsPrism, out VSlideDistance, out AntHeight_SlopeDist,
                             out HAR, out TargetHeight, out Scale, out Residual, out nSV, out PRadius, out EmmRating, out sPicturesFile,
                             out Lat, out Lon, out H, out EmmEst, out GdfGnr, out GdfOth, out Year, out Month, out Day, out Hour, out Minute,
                             out Second, out ValidSVInfo, out flDefinition, out MeasDate, out MeasInit, out MeasEnd,
                             out VarE, out VarN, out VarAlt);

                        // Records with flDefinition set produce no line. The rest give the name,
                        // prism X, Y and Z with four decimals, HAR with three, the code, then the
                        // date and time of MeasDate, all comma separated.
                        if (flDefinition == false)
                        {
                            // Clearing Length reuses one builder for every record instead of
                            // allocating a new one per line.
                            sb.Length = 0;
                            sb.Append(PtName);
                            sb.Append(",");
                            // Numbers are formatted with the shared Common.nfs.nfi provider rather
                            // than the current culture, so the decimal separator does not depend
                            // on device settings.
                            sb.Append(PosPrism_XYZ.X.ToString("F4", Common.nfs.nfi));
                            sb.Append(",");
                            sb.Append(PosPrism_XYZ.Y.ToString("F4", Common.nfs.nfi));
                            sb.Append(",");
                            sb.Append(PosPrism_XYZ.Z.Value.ToString("F4", Common.nfs.nfi));
                            sb.Append(",");
                            sb.Append(HAR.ToString("F3", Common.nfs.nfi));
                            sb.Append(",");

                            sb.Append(Code);
                            sb.Append(",");
                            sb.Append(Common.DateToStringShort(MeasDate));
                            sb.Append(",");
                            sb.Append(Common.TimeToStringShort(MeasDate));

                            // Each line ends with Common.CR rather than the platform newline that
                            // WriteLine would add.
                            sw.Write(sb.ToString() + Common.CR);
                        }
                    }
                }
                Result = true;
            }
            catch (Exception ex)
            {
                // Any exception from a delegate or the writer ends the pass with false and shows a
                // long toast with its message; lines written before the failure stay in the file.
                Result = false;
                Toast.MakeText(m_context, "TGeoMap - ExportGPS" + Common.CRCR + ex.Message, Android.Widget.ToastLength.Long).Show();

            }
            finally
            {
                // Progress is forced to 100 even on failure, and the writer is closed here on
                // every path out of the try.
                if (OnSetProgressBar != null)
                    OnSetProgressBar(100);

                if (sw != null)
                {
                    sw.Close();
                    sw.Dispose();
                }
            }
            return Result;
        }

        bool ExportTPS(string sJobName, string sFileName, AngleType angType, out string TPSFile)
        {
            bool Result = false;
            StringBuilder sb = new StringBuilder();
            // The TPS file name is built the same way, with _TPS inserted before the extension.
            string NewName = Path.Combine(System.IO.Path.GetDirectoryName(sFileName),
                                        System.IO.Path.GetFileNameWithoutExtension(sFileName) +
                                        "_TPS" + System.IO.Path.GetExtension(sFileName)
                                        );
            TPSFile = NewName;
            bool StandardGPS, flDefinition;
            uint Flags, uiDate;
            string sPointId, sCode, sStationId, sTargetName, PicFile, sDescr, Err;
            double VertAngle, HzAngle, SlopeDist, InstrHeight, Res, EMM, Residual1, N, E, AngSlideDist;
            XDouble TargetHeight = default(XDouble);
            DateTime mDate;
            XYZPoint PrismPos, TargetPos;
            StreamWriter sw = new StreamWriter(NewName);
            try
            {
                int Count, Mode, Measure;
                uint Date;
                sb.Length = 0;
                // The first line carries the job name under tag 11.
                sb.Append("11=");
                sb.Append(sJobName);
                sw.Write(sb.ToString() + Common.CR);

                // Starts empty, so the first TPS record writes a station line unless its own
                // station id is empty.
                string sStationId_Old = "";
                int actMeas = 0;
                Count = m_pMeasBookCountFunc();
                for (int I = Count - 1; I >= 0; I--)
                {
                    actMeas++;
                    if (((I % 10) == 0) && (OnSetProgressBar != null))
                        OnSetProgressBar((int)(100 * (double)actMeas / Count));
                    m_pMeasBookTypeFunc(I, out Mode, out Measure, out Date);
                    if (Mode == FB_MEAS_TPS)
                    {
                        m_pExportMeasBookTPSFunc(I, true, out Flags, out uiDate, out sPointId, out sCode, out sStationId, out sTargetName,
                            out VertAngle, out HzAngle, out TargetHeight, out SlopeDist, out InstrHeight, out Res, out EMM,
                            out StandardGPS, out flDefinition, out mDate, out PrismPos, out TargetPos, out PicFile, out sDescr, out Err,
                            out Residual1, out N, out E, out AngSlideDist);

                        // Writes a 2=/3= station line only when the station id differs from the
                        // previous TPS record's, so consecutive observations from one setup share
                        // a header. A station that reappears after another one gets a new header.
                        if (sStationId != sStationId_Old)
                        {
                            sb.Length = 0;
                            sb.Append("2=");
                            // PadRight pads to 11 characters but never truncates, so a longer id
                            // pushes the next tag to the right and breaks the column alignment.
                            sb.Append(sStationId.PadRight(11, ' '));
                            sb.Append("3=");
                            sb.Append(InstrHeight.ToString("F3", Common.nfs.nfi));
                            sw.Write(sb.ToString() + Common.CR);
                            sStationId_Old = sStationId;
                        }
                        // Measure is tested as bit flags, so any value with the 4 bit set, for
                        // example 5 or 12, counts as a station setup and adds a 62= line with the
                        // point id and Res to five decimals.
                        if ((Measure & OBSERVATION_STATION_SETUP) == OBSERVATION_STATION_SETUP)
                        {
                            sb.Length = 0;
                            sb.Append("62=");
                            sb.Append(sPointId.PadRight(11, ' '));
                            sb.Append("21=");
                            sb.Append(Res.ToString("F5", Common.nfs.nfi));
                            sw.Write(sb.ToString() + Common.CR);
                        }
                        // Every TPS record then gets one observation line: point id (5=), code
                        // (4=), slope distance (6=), vertical (7=) and horizontal (8=) angles, and
                        // target height (9=).
                        sb.Length = 0;
                        sb.Append("5=");
                        sb.Append(sPointId.PadRight(11, ' '));
                        sb.Append("4=");
                        sb.Append(sCode.PadRight(11, ' '));
                        sb.Append("6=");
                        sb.Append((SlopeDist.ToString("F3", Common.nfs.nfi)).PadRight(11, ' '));
                        // Grade values are turned into decimal degrees by the factor 180/200
                        // before writing, so 100 grades is written as 90.00000.
                        if (angType == AngleType.atGrades)
                        {
                            VertAngle = VertAngle * 180.0 / 200.0;
                            HzAngle = HzAngle * 180.0 / 200.0;
                            sb.Append("7=");
                            sb.Append(VertAngle.ToString("F5", Common.nfs.nfi).PadRight(15, ' '));
                            sb.Append("8=");
                            sb.Append(HzAngle.ToString("F5", Common.nfs.nfi).PadRight(14, ' '));
                        }
                        else if (angType == AngleType.atDegreeDMS)
                        {
                            sb.Append("7=");
                            double H, M, S;
                            string SS;
                            // Here the stored angle is multiplied by π/200, which reads it as
                            // grades and gives radians, before RadiansToDMS splits it into
                            // degrees, minutes and seconds.
                            Maths.RadiansToDMS((VertAngle * Math.PI) / 200.0, 6, out H, out M, out S);
                            // This check uses the same invariant format info as the text
                            // appended.
                            SS = S.ToString("F4", Common.nfs.nfi);
                            // Seconds are packed into six digits without their point. For 5.1234
                            // the point sits at index 1, so a leading zero is added and the result
                            // is 051234; 35.5 gives 355000. The written value is degrees, a point,
                            // two-digit minutes and these digits, for example 12.05051234.
                            if (SS.IndexOf('.') == 1)
                                SS = "0" + S.ToString("F4", Common.nfs.nfi).Replace(".", "");
                            else
                                SS = S.ToString("F4", Common.nfs.nfi).Replace(".", "");
                            sb.Append((H.ToString("F0") + "." + M.ToString("F0").PadLeft(2, '0') + SS).PadRight(15, ' '));

                            sb.Append("8=");
                            // The horizontal angle gets the same conversion and packing, padded to
                            // 14 characters instead of 15.
                            Maths.RadiansToDMS((HzAngle * Math.PI) / 200.0, 6, out H, out M, out S);
                            SS = S.ToString("F4", Common.nfs.nfi);
                            if (SS.IndexOf('.') == 1)
                                SS = "0" + S.ToString("F4", Common.nfs.nfi).Replace(".", "");
                            else
                                SS = S.ToString("F4", Common.nfs.nfi).Replace(".", "");
                            sb.Append((H.ToString("F0") + "." + M.ToString("F0").PadLeft(2, '0') + SS).PadRight(14, ' '));
                        }
                        else
                        {
                            // Any other angle type writes the stored values unchanged with five
                            // decimals.
                            sb.Append("7=");
                            sb.Append(VertAngle.ToString("F5", Common.nfs.nfi).PadRight(15, ' '));

                            sb.Append("8=");
                            sb.Append(HzAngle.ToString("F5", Common.nfs.nfi).PadRight(14, ' '));
                        }

                        sb.Append("9=");
                        // TargetHeight is an XDouble, and only its Value is written.
                        sb.Append(TargetHeight.Value.ToString("F5", Common.nfs.nfi).PadRight(11, ' '));
                        sw.Write(sb.ToString() + Common.CR);
                    }
                }
                Result = true;
            }
            catch (Exception ex)
            {
                Result = false;
                Toast.MakeText(m_context, "TGeoMap - ExportTPS" + Common.CRCR + ex.Message, Android.Widget.ToastLength.Long).Show();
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
            return Result;
        }

        #endregion

    }
    #endregion
}
