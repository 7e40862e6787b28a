/*
 * Writes every point to a text file, whatever its raw, computed, centre or control flags. Each
 * point becomes one line of the form POINT NAME= name X= x Y= y, followed by Z= z when a Z value
 * is set, with coordinates in six decimals. The count and export callbacks are passed to Export
 * rather than stored in fields. Points are written from last index to first, and progress is
 * reported through OnSetProgressBar.
 */
using System;
using System.Text;
using System.IO;
using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
    public class TSEMA_POINT
    {
        public const string DEFAULT_EXT = ".txt";

        Android.Content.Context m_context;
        string sFileName;

        public event UpdateProgressProc OnSetProgressBar;

        public TSEMA_POINT(Android.Content.Context context, string fileName)
        {
            m_context = context;
            sFileName = fileName;

            OnSetProgressBar = null;
        }

        /// <summary>
        /// Returns true only after all points are written and the file is closed; an exception
        /// shows a toast with its message and returns false.
        /// </summary>
        public bool Export(TExternal_PointCount pPointCountFunc, TExternal_ExportPoint pExportPointFunc, out int iExported)
        {
            bool bPointIsComputed, bPointIsRaw, bPointIsCenter, bPointIsControl, bRet = false;
            string sPointName, sRifLine, sCommento;
            XYZPoint pPoint;
            string sPointCoordSysDescr;
            GPSPosition pPositionWGS84;
            int iPointCount;
            StringBuilder oStringBuilder = new StringBuilder();
            // The file is created or overwritten here, before the callbacks are checked.
            StreamWriter oSWriter = new StreamWriter(sFileName);

            int iProcessedExportBarEntities = 0;

            iExported = 0;
            if (pPointCountFunc != null && pExportPointFunc != null)
            {
                try
                {
                    iPointCount = pPointCountFunc(false);
                    for (int i = iPointCount - 1; i >= 0; i--)
                    {
                        iProcessedExportBarEntities++;
                        // Progress fires when i is a multiple of 10, using the count done so far:
                        // with 12 points it sends 16 at i = 10 and 100 at i = 0.
                        if ((i % 10) == 0 && OnSetProgressBar != null) //10 progress step
                        {
                            OnSetProgressBar((int)(100.0 * iProcessedExportBarEntities / iPointCount));
                        }

                        // The first out value of the export callback is the one written as NAME.
                        pExportPointFunc(i, out sPointName, out sCommento, out sRifLine, out pPoint, out pPositionWGS84, out bPointIsRaw, out bPointIsComputed, out sPointCoordSysDescr, out bPointIsCenter, out bPointIsControl);

                        oStringBuilder.Length = 0;
                        oStringBuilder.Append("POINT NAME= " + sPointName + " X= " + pPoint.X.ToString("F6", MIRITIA.Core.Common.nfs.nfi) + " Y= " + pPoint.Y.ToString("F6", MIRITIA.Core.Common.nfs.nfi));

                        // Z is written only when it holds a value; otherwise the line ends after
                        // the Y value.
                        if (pPoint.Z.IsValue)
                        {
                            oStringBuilder.Append(" Z= " + pPoint.Z.Value.ToString("F6", MIRITIA.Core.Common.nfs.nfi));
                        }

                        oSWriter.Write(oStringBuilder.ToString() + MIRITIA.Core.Common.CR);
                    }
                    if (oSWriter != null)
                    {
                        oSWriter.Close();
                        oSWriter.Dispose();
                    }
                    bRet = true;
                }
                catch (Exception ex)
                {
                    Toast.MakeText(m_context, "ExpSEMA_POINT" + Common.CRCR + ex.Message, Android.Widget.ToastLength.Long).Show();
                }
                finally
                {
                    // Progress is forced to 100 whether the export succeeded or failed.
                    if (this.OnSetProgressBar != null)
                        OnSetProgressBar(100);
                }

            }
            return bRet;
        }

    }

}
