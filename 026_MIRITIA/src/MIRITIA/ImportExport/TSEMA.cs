/*
 * Writes a tab-separated text file of total-station measurements: a header row naming fourteen
 * columns, then one row per measurement-book entry of type 306 whose bPK flag is not set. Export
 * checks the three measurement-book callbacks and stores them in fields. It then creates the file
 * and hands the writer to ExportMeasures, which writes the header and walks the books from last to
 * first. Progress goes through OnSetProgressBar and is set to 100 when Export ends.
 */
using System;
using System.IO;
using System.Text;

using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
    public class TSEMA
    {
        public const string DEFAULT_EXT = ".txt";
        Android.Content.Context m_context;
        string sFileName;

        /// <summary>
        /// Stored by Export before ExportMeasures runs, which reads them from these fields instead
        /// of taking them as parameters.
        /// </summary>
        TExternal_MeasBookCount       m_pMeasBookCountFunc;
        TExternal_MeasBookType        m_pMeasBookTypeFunc;
        TExternal_ExportMeasBookTPS   m_pExportMeasBookTPSFunc;

        public event UpdateProgressProc OnSetProgressBar;

        /// <summary>
        /// Column separator; every column, including the last, is followed by it, so each row ends
        /// with a tab before Common.CR.
        /// </summary>
        private string hTAB = '\t'.ToString();

        public TSEMA(Android.Content.Context context, string fileName)
        {
            m_context = context;
            sFileName = fileName;

            m_pMeasBookCountFunc = null;
            m_pMeasBookTypeFunc = null;
            m_pExportMeasBookTPSFunc = null;

            OnSetProgressBar = null;
        }

        /// <summary>
        /// Returns true only after ExportMeasures completes and the writer is closed; any exception
        /// shows a toast with its message and returns false.
        /// </summary>
        public bool Export(
            TExternal_MeasBookCount pMeasBookCountFunc, TExternal_MeasBookType pMeasBookFunc, TExternal_ExportMeasBookTPS pExportMeasBookTPSFunc,
            TExternal_PointCount pPointCountFunc, TExternal_ExportPoint pExportPointFunc, out int iExported)
        {
            bool bRet = false;

            iExported = 0;

            m_pMeasBookCountFunc = pMeasBookCountFunc;
            m_pMeasBookTypeFunc = pMeasBookFunc;
            m_pExportMeasBookTPSFunc = pExportMeasBookTPSFunc;

            if ((m_pMeasBookCountFunc != null) && (m_pMeasBookTypeFunc != null) && (m_pExportMeasBookTPSFunc != null))
            {
                StringBuilder oStringBuilder = new StringBuilder();
                StreamWriter oSWriter = new StreamWriter(sFileName);
                try
                {
                    ExportMeasures(oSWriter);
                    if (oSWriter != null)
                    {
                        oSWriter.Close();
                        oSWriter.Dispose();
                    }
                    bRet = true;
                }
                catch (Exception ex)
                {
                    Toast.MakeText(m_context, "ExpSEMA" + Common.CRCR + ex.Message, Android.Widget.ToastLength.Long).Show();
                }
                finally
                {
                    if (this.OnSetProgressBar != null)
                        OnSetProgressBar(100);
                }
            }
            return bRet;
        }

        private void ExportMeasures(StreamWriter sw)
        {
            bool bST, bPK;
            int iBookCount = m_pMeasBookCountFunc();
            int iShortBookType, iObsType;

            uint uDiscardedPointIDPtNr;

            string sPointName, sCode, sCommento, sCodLib;
            double dh, dS, dPrism;
            XDouble xdNotUsed;
            double dNotUsed1, dNotUsed2, ppm;
            double dNotUsed3, dNotUsed4, dNotUsed5, dNotUsed6;
            double dPrismDist;
            DateTime pdDate;

            XYZPoint xyzPnt, xyzStationXYZ;
            string sPntCodeNotUsed, sPntRemarkNotUsed, sPntCoordSysDescrNotUsed;

            StringBuilder sStringBuilder = new StringBuilder();

            int iProcessedExportBarEntities = 0;

            WriteHeader(sw);

            // Books are written from last index to first. Progress is sent when i is a multiple of
            // 10, using the count done so far: with 25 books it sends 20 at i = 20, 60 at i = 10
            // and 100 at i = 0.
            for (int i = iBookCount - 1; i >= 0; i--)
            {
                iProcessedExportBarEntities++;
                if ((i % 10) == 0 && OnSetProgressBar != null) //10 progress step
                {
                    OnSetProgressBar((int)(100.0 * iProcessedExportBarEntities / iBookCount));
                }

                // Only the book type is used from this call; the ID out value is overwritten by
                // the TPS export call.
                m_pMeasBookTypeFunc(i, out iShortBookType, out iObsType, out uDiscardedPointIDPtNr);

                if (iShortBookType == 306) // TPS Measure
                {
                    // Both ID outs go to one discard variable; the station position comes out as
                    // xyzStationXYZ and the measured point as xyzPnt.
                    m_pExportMeasBookTPSFunc(i, true, out uDiscardedPointIDPtNr, out uDiscardedPointIDPtNr, out sPointName, out sCode, out sCommento, out sCodLib, out dh, out dS, out xdNotUsed, out dPrism, out dNotUsed1, out dNotUsed2, out ppm, out bST, out bPK, out pdDate,
                        out xyzPnt, out xyzStationXYZ, out sPntCodeNotUsed, out sPntRemarkNotUsed, out sPntCoordSysDescrNotUsed, out dNotUsed3, out dNotUsed4, out dNotUsed5, out dNotUsed6);

                    if (!bPK)
                    {
                        // Both angles pass through Maths.GradsToRadians before being written as Hz
                        // and VA.
                        dh = Maths.GradsToRadians(dh);
                        dS = Maths.GradsToRadians(dS);
                        // HD is not read from the book; it is computed as the planar distance
                        // between the measured point and the station.
                        dPrismDist = Maths.Distance2D(xyzPnt, xyzStationXYZ);

                        //reset string builder
                        sStringBuilder.Length = 0;

                        // The row carries the measured point's name, but its E, N and H columns
                        // hold the station's coordinates.
                        sStringBuilder.Append(sPointName.Trim() + hTAB);

                        sStringBuilder.Append(xyzStationXYZ.X.ToString("F6", Common.nfs.nfi) + hTAB); // E(Y)
                        sStringBuilder.Append(xyzStationXYZ.Y.ToString("F6", Common.nfs.nfi) + hTAB); // N(X)
                        sStringBuilder.Append(xyzStationXYZ.Z.Value.ToString("F6", Common.nfs.nfi) + hTAB); // H(Z)

                        // Together with the tab after H, these five tabs make five empty attribute
                        // columns, keeping Hz in the tenth column as in the header.
                        sStringBuilder.Append(hTAB + hTAB + hTAB + hTAB + hTAB); // Attr1...Attr5

                        sStringBuilder.Append(dh.ToString("F6", Common.nfs.nfi) + hTAB); // Hz

                        sStringBuilder.Append(dS.ToString("F6", Common.nfs.nfi) + hTAB); // VA

                        sStringBuilder.Append(dPrismDist.ToString("F6", Common.nfs.nfi) + hTAB); // HD

                        sStringBuilder.Append(dPrism.ToString("F6", Common.nfs.nfi) + hTAB); // hr

                        // The ppm column is always written as 0.000000, regardless of the ppm
                        // value read above.
                        sStringBuilder.Append((0).ToString("F6", Common.nfs.nfi) + hTAB); // ppm

                        sw.Write(sStringBuilder.ToString() + Common.CR);
                    }
                }
            }
        }

        /// <summary>
        /// Called first by ExportMeasures, so it precedes every row; its fourteen names, each
        /// followed by a tab, match the order of the row fields.
        /// </summary>
        void WriteHeader(StreamWriter sw)
        {
            StringBuilder sStringBuilder = new StringBuilder();
            sStringBuilder.Append("NAME" + hTAB);
            sStringBuilder.Append("E(Y)" + hTAB);
            sStringBuilder.Append("N(X)" + hTAB);
            sStringBuilder.Append("H(Z)" + hTAB);

            sStringBuilder.Append("Attr1" + hTAB);
            sStringBuilder.Append("Attr2" + hTAB);
            sStringBuilder.Append("Attr3" + hTAB);
            sStringBuilder.Append("Attr4" + hTAB);
            sStringBuilder.Append("Attr5" + hTAB);

            sStringBuilder.Append("Hz" + hTAB);
            sStringBuilder.Append("VA" + hTAB);
            sStringBuilder.Append("HD" + hTAB);
            sStringBuilder.Append("hr" + hTAB);
            sStringBuilder.Append("ppm" + hTAB);

            sw.Write(sStringBuilder.ToString() + Common.CR);
        }


    }
}
