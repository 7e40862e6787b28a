/*
 * Writes a text file of control points followed by TPS observations. Export opens the file and
 * calls ExportRefPoints and then ExportMeasures on the same writer. The C lines of points, ended
 * by a blank line, therefore precede the DB, DM and DE lines that group observations by instrument
 * name. Both passes walk indices from the last to the first and report progress through
 * OnSetProgressBar, each starting again from near 0. Export sends a final 100.
 */
using System;
using MIRITIA.Core;
using System.Text;
using System.IO;
using Android.Widget;
using Android.Content;

namespace MIRITIA.ImportExport
{
    public class TStarNET
    {
        public const string DEFAULT_EXT = ".dat";

        /// <summary>
        /// Used only to show the error toast.
        /// </summary>
        private Context m_context;
        private string sFileName;

        private TExternal_MeasBookCount m_pMeasBookCountFunc;
        private TExternal_MeasBookType m_pMeasBookTypeFunc;
        private TExternal_ExportMeasBookTPS m_pExportMeasBookTPSFunc;

        private TExternal_PointCount m_pPointCountFunc;
        private TExternal_ExportPoint m_pExportPointFunc;

        public event UpdateProgressProc OnSetProgressBar;

        public TStarNET(Context context, string fileName)
        {
            m_context = context;
            sFileName = fileName;
            m_pMeasBookCountFunc = null;
            m_pMeasBookTypeFunc = null;
            m_pExportMeasBookTPSFunc = null;

            m_pPointCountFunc = null;
            m_pExportPointFunc = null;

            OnSetProgressBar = null;
        }

        /// <summary>
        /// Returns true when both passes finished, with iExported holding the number of C lines; an
        /// exception shows a toast and gives false, while iExported keeps the count reached so far.
        /// </summary>
        public bool Export(TExternal_MeasBookCount pMeasBookCountFunc, TExternal_MeasBookType pMeasBookFunc, TExternal_ExportMeasBookTPS pExportMeasBookTPSFunc,
            TExternal_PointCount pPointCountFunc, TExternal_ExportPoint pExportPointFunc, out int iExported)
        {
            bool bRet = false;
            iExported = 0;
            m_pMeasBookCountFunc = pMeasBookCountFunc;
            m_pMeasBookTypeFunc = pMeasBookFunc;
            m_pExportMeasBookTPSFunc = pExportMeasBookTPSFunc;

            m_pPointCountFunc = pPointCountFunc;
            m_pExportPointFunc = pExportPointFunc;

            // Only these three are checked; when any is null, false is returned and no file is
            // created.
            if (m_pMeasBookCountFunc != null && m_pMeasBookTypeFunc != null && m_pExportMeasBookTPSFunc != null)
            {
                StringBuilder sb = new StringBuilder();
                try
                {
                    StreamWriter sw = new StreamWriter(sFileName);
                    // Points are written first, so the point block and its blank line precede the
                    // observation blocks.
                    ExportRefPoints(sw, ref iExported);
                    ExportMeasures(sw);
                    if (sw != null)
                    {
                        sw.Close();
                        sw.Dispose();
                    }
                    bRet = true;
                }
                catch (Exception ex) {
                    MIRITIA.Core.Toast.MakeText(m_context, "ExpStarNet" + Common.CRCR + ex.Message, ToastLength.Long).Show();
                }
                finally
                {
                    if (OnSetProgressBar != null) OnSetProgressBar(100);
                }
            }
            return bRet;
        }

        private void ExportRefPoints(StreamWriter sw, ref int iExported)
        {
            int iCount;
            string sName, sCode, sJobID;
            XYZPoint XYZ = new XYZPoint();
            GPSPosition WGS = new GPSPosition();
            bool bW1, bW2, bHeightOk;
            string sUprightType = "";
            bool bDeleted = false, bHide = false, bCtrl = false;
            StringBuilder sb = new StringBuilder();
            iCount = m_pPointCountFunc(true);

            int j = 0;
            // j counts processed points from 1, so with 10 points progress is reported only at i =
            // 0, as 100 percent.
            for (int i = iCount - 1; i >= 0; i--)
            {
                j++;
                if (i % 10 == 0)
                    if (OnSetProgressBar != null) OnSetProgressBar((int)((100.0 * j) / iCount));

                m_pExportPointFunc(i, out sName, out sCode, out sJobID, out XYZ, out WGS,
                    out bW1, out bW2, out sUprightType, out bDeleted, out bHeightOk);

                // Deleted points and points without a height are skipped and are not counted.
                if (bDeleted == false && XYZ.Z.IsValue)
                {
                    // Each point becomes C, the name, X, Y and Z with three decimals, three !
                    // tokens and the code after an apostrophe, separated by single spaces, e.g. C
                    // P1 10.000 20.000 5.000 ! ! ! 'code with a period separator.
                    sb.Length = 0; sb.Append("C "); sb.Append(sName); sb.Append(" ");
                    sb.Append(XYZ.X.ToString("F3", Common.nfs.nfi)); sb.Append(" ");
                    sb.Append(XYZ.Y.ToString("F3", Common.nfs.nfi)); sb.Append(" ");
                    sb.Append(XYZ.Z.Value.ToString("F3", Common.nfs.nfi)); sb.Append(" ");
                    sb.Append("!"); sb.Append(" "); sb.Append("!"); sb.Append(" "); sb.Append("!"); sb.Append(" ");
                    sb.Append("'"); sb.Append(sCode);
                    sw.Write(sb.ToString() + Common.CR);
                    iExported++; //counted points
                }
            }

            // The blank line ending the point block is written even when no point was exported.
            sw.Write(Common.CR);
        }

        private void ExportMeasures(StreamWriter sw)
        {
            bool bHide, bDelete;
            int iCount = m_pMeasBookCountFunc();
            int iMeasKey, iMeasMethod;
            uint dwInstKey, dwTgtKey, dwJobKey;
            string sTgtName, sPointCode, sInstName, sJobID, sObsID, sSignalID, sUprightType;
            double dHA, dVA, dTgtH, dInstH, dPPM, dTapeHA, dSS, dCS, dRU, dRL;
            XDouble dSlopeDist;
            DateTime dtMeas;

            XYZPoint targetXYZ, instXYZ;
            string sInstCode = "";
            StringBuilder sb = new StringBuilder();
            int j = 0;
            {
                for (int i = iCount - 1; i >= 0; i--)
                {
                    j++;
                    if (i % 10 == 0)
                        if (OnSetProgressBar != null) OnSetProgressBar((int)((100.0 * j) / iCount));

                    m_pMeasBookTypeFunc(i, out iMeasMethod, out iMeasKey, out dwJobKey);
                    // Only TPS entries are written; every other record type is skipped.
                    if (iMeasMethod == ImportExport.RECTYPE_FBMEASURETPS)
                    {
                        m_pExportMeasBookTPSFunc(i, true, out dwInstKey, out dwTgtKey, out sTgtName, out sPointCode, out sInstName, out sJobID, out dHA, out dVA,
                            out dSlopeDist, out dTgtH, out dInstH, out dPPM, out dTapeHA, out bHide, out bDelete, out dtMeas, out targetXYZ, out instXYZ,
                            out sObsID, out sSignalID, out sUprightType, out dSS, out dCS, out dRU, out dRL);
                        // bHide is not consulted, so hidden entries that are not deleted and have
                        // a distance are written too.
                        if (!bDelete && dSlopeDist.IsValue)
                        {
                            // sInstCode names the instrument of the open block and is empty before
                            // the first. A change closes the open block with DE and a blank line,
                            // then opens a new one. Instruments A, A, B give DB A, two DM lines,
                            // DE, a blank line, DB B, one DM line, and the final DE after the
                            // loop.
                            if (sInstName != sInstCode)
                            {
                                if (sInstCode.Length > 0)
                                {
                                    sInstCode = sInstName;
                                    sb.Length = 0;
                                    sb.Append("DE");
                                    sw.Write(sb.ToString() + Common.CR);
                                    sw.Write(Common.CR);
                                }
                                sInstCode = sInstName;
                                sb.Length = 0;
                                sb.Append("DB");
                                // The DB line is the instrument name right-aligned in 11 columns,
                                // then a space and an apostrophe.
                                sb.Append(sInstName.PadLeft(11, ' '));
                                sb.Append(" ");
                                sb.Append("'");
                                sw.Write(sb.ToString() + Common.CR);
                            }
                            sb.Length = 0;
                            sb.Append("DM");
                            // DM fields are right-aligned in fixed widths: target 12, horizontal
                            // angle 12, slope distance 11, vertical angle 12 and heights 13. A
                            // longer value is not cut and shifts later fields; for example,
                            // 123.4567 fills 8 of its 12 columns.
                            sb.Append(sTgtName.PadLeft(12, ' '));
                            sb.Append(dHA.ToString("F4", Common.nfs.nfi).PadLeft(12, ' '));
                            // dSlopeDist.Value is read only when a distance was recorded.
                            sb.Append(dSlopeDist.Value.ToString("F4", Common.nfs.nfi).PadLeft(11, ' '));
                            sb.Append(dVA.ToString("F4", Common.nfs.nfi).PadLeft(12, ' '));
                            sb.Append("  ");
                            // Instrument and target heights share one field joined by a slash, so
                            // 1.5 and 2 become 1.500/2.000 with a period separator.
                            sb.Append((dInstH.ToString("F3", Common.nfs.nfi) + "/" + dTgtH.ToString("F3", Common.nfs.nfi)).PadLeft(13, ' '));

                            sb.Append(" ");
                            sb.Append("'"); sb.Append(sPointCode);
                            sw.Write(sb.ToString() + Common.CR);
                        }
                    }
                }
            }
            // Closes the last block only if one was opened, so a file with no written observations
            // has no DE.
            if (sInstCode.Length > 0)
            {
                sb.Length = 0;
                sb.Append("DE");
                sw.Write(sb.ToString() + Common.CR);
                sw.Write(Common.CR);
            }
        }

    }

}
