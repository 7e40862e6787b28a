/*
 * Writes a fixed-column text file of points: a header record, a job-name record, then one
 * coordinate record per non-deleted point. Export stores the supplied delegates in fields and
 * opens the file. ExportPoints then gets the number of points from the count delegate. For each
 * index from the last down to zero, it reads the measurement method through the point-type
 * delegate and the name, code and coordinates through the point-export delegate. Progress goes out
 * through OnSetProgressBar during the loop and once more, as 100, when Export finishes.
 */
using System;
using System.Text;
using System.IO;
using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
    public class SokkiaSdr
    {
        public const string DEFAULT_EXT = ".sdr";

        private string sFileName;
        private string sDocumentName;       

        /// <summary>
        /// Filled by Export and read by ExportPoints; the constructor leaves them null, so
        /// ExportPoints depends on Export having stored them first.
        /// </summary>
        private TExternal_MeasBookCount m_pMeasBookCountFunc;
        private TExternal_MeasBookType m_pMeasBookTypeFunc;
        private TExternal_ExportMeasBookTPS m_pExportMeasBookTPSFunc;

        private TExternal_PointCount m_pPointCountFunc;
        private TExternal_ExportPoint m_pExportPointFunc;
        private TExternal_PointType m_pointTypeProc;

        public event UpdateProgressProc OnSetProgressBar;

        public SokkiaSdr(string sXmlFile, string sDocName)
        {
            sFileName = sXmlFile;
            sDocumentName = sDocName;
            m_pMeasBookCountFunc = null;
            m_pMeasBookTypeFunc = null;
            m_pExportMeasBookTPSFunc = null;

            m_pPointCountFunc = null;
            m_pExportPointFunc = null;
            m_pointTypeProc = null;

            OnSetProgressBar = null;
        }

        /// <summary>
        /// Returns true only when the file was created and every record was written; any exception
        /// during writing gives false, and the finally block closes the writer in both cases. With
        /// zero points the loop never runs, so the file is created empty and true is returned.
        /// </summary>
        public bool Export(TExternal_MeasBookCount pMeasBookCountFunc, TExternal_MeasBookType pMeasBookFunc, TExternal_ExportMeasBookTPS pExportMeasBookTPSFunc,
            TExternal_PointCount pPointCountFunc, TExternal_ExportPoint pExportPointFunc, TExternal_PointType pPointTypeFunc)
        {
            bool bRet = false;
            m_pMeasBookCountFunc = pMeasBookCountFunc;
            m_pMeasBookTypeFunc = pMeasBookFunc;
            m_pExportMeasBookTPSFunc = pExportMeasBookTPSFunc;

            m_pPointCountFunc = pPointCountFunc;
            m_pExportPointFunc = pExportPointFunc;
            m_pointTypeProc = pPointTypeFunc;

            // Only these three delegates are checked; if any is null, no file is created and false
            // is returned without a progress report.
            if (m_pMeasBookCountFunc != null && m_pMeasBookTypeFunc != null && m_pExportMeasBookTPSFunc != null)
            {
                StreamWriter sw = null;
                try
                {
                    sw = new StreamWriter(sFileName);
                    ExportPoints(sw);
                    bRet = true;
                }
                catch (Exception) { bRet = false; }
                finally
                {
                    // Reported whether writing succeeded or threw.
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

        private void WriteLN(StreamWriter sw, string sString)
        {
            sw.Write(sString + Common.CR);
        }

        private void ExportPoints(StreamWriter sw)
        {
            uint dwMeasKey;
            int iMeasMethod;
            bool bHide;
            string sName, sCode, sJobID;
            XYZPoint XYZ = new XYZPoint();
            GPSPosition WGS = new GPSPosition();
            bool bW1, bW2, bHeightOk;
            string sUprightType;
            int iCount = 0;
            bool bDeleted = false;
            DateTime dtModified;

            StringBuilder sb = new StringBuilder();
            iCount = m_pPointCountFunc(false);
            int j = 0;
            // j counts processed points from 1, so progress rises as i falls; with 25 points, i =
            // 20 gives j = 5 and 20 percent, i = 10 gives 60 percent and i = 0 gives 100.
            for (int i = iCount - 1; i >= 0; i--)
            {
                j++;
                if (i % 10 == 0)
                    if (OnSetProgressBar != null) OnSetProgressBar((int)((100.0 * j) / iCount));

                // Of this call's results only iMeasMethod is used, to pick the record's two-letter
                // code.
                m_pointTypeProc(false, i, out iMeasMethod, out dwMeasKey, out bHide, out dtModified);
                m_pExportPointFunc(i, out sName, out sCode, out sJobID, out XYZ, out WGS,
                    out bW1, out bW2, out sUprightType, out bDeleted, out bHeightOk);
                sb.Length = 0;

                // The header and job-name records are written once per file, before the first
                // point.
                if (j == 1)
                {
                sb.Append("00NMSDR33  V04-05.31    ");
                DateTime dt = DateTime.Now;
                // DateTime.Now already has local kind, so ToLocalTime leaves it unchanged; the
                // pattern yields 16 characters when the current culture's month abbreviation has
                // three letters, and the padding then adds nothing.
                sb.Append(dt.ToLocalTime().ToString("dd-MMM-yy HH:mm ").PadLeft(16, ' '));
                sb.Append("213121");

                // Strips directory and extension so the job record holds only the bare file name.
                sDocumentName = Path.GetFileNameWithoutExtension(sDocumentName);

                sb.Append((char)13);
                sw.Write(sb.ToString() + Common.CR);

                sb.Length = 0;
                // The name is padded to 18 columns but not cut, so a longer name lengthens the
                // record.
                sb.Append("10NM" + sDocumentName.PadRight(18, ' '));
                sb.Append((char)13);
                sw.Write(sb.ToString() + Common.CR);
                }

                // Deleted points get no coordinate record.
                if (!bDeleted)
                {
                    sb.Length = 0;
                    sb.Append("08");
                    // Each case value is a single bit; any other value, including a combination
                    // such as 3, falls to the default and gets TP.
                    switch (iMeasMethod)
                    {
                        case 1:
                            sb.Append("RK");
                            break;
                        case 2:
                        case 16:
                        case 32:
                        case 128:
                        case 256:
                        case 512:
                            sb.Append("TP");
                            break;
                        case 4:
                        case 8:
                        case 64:
                            sb.Append("CG");
                            break;
                        case 1024:
                        case 2048:
                            sb.Append("KI");
                            break;
                        case 4096:
                            sb.Append("SK");
                            break;
                        case 8192:
                            sb.Append("MD");
                            break;
                        default:
                            sb.Append("TP");
                            break;
                    }

                    // The name and each coordinate are padded to 16 columns. A value longer than
                    // 16 characters is not truncated, so it shifts every field after it.
                    // A point without a height gets a blank height field.
                    sb.Append(sName.PadLeft(16, ' '));
                    sb.Append(XYZ.X.ToString("F6", Common.nfs.nfi).PadLeft(16, ' '));
                    sb.Append(XYZ.Y.ToString("F6", Common.nfs.nfi).PadLeft(16, ' '));
                    sb.Append((XYZ.Z.IsValue ? XYZ.Z.Value.ToString("F6", Common.nfs.nfi) : "").PadLeft(16, ' '));
                    // The code goes last, without padding.
                    sb.Append(sCode);

                    // Every record ends in character 13 followed by Common.CR.
                    sb.Append((char)13);
                    sw.Write(sb.ToString() + Common.CR);
                }
            }
        }
    }
}
