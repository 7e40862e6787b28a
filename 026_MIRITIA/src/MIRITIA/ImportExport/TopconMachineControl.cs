/*
 * Writes localization points to a comma-separated file, one line per point with no header. Export
 * stores the count and data delegates and runs DoExport. DoExport owns m_sw and nulls it after
 * closing it, so Export's finally block closes only a writer left open by a failure. Errors become
 * a toast and a false return.
 */
using System;
using MIRITIA.Core;
using Android.Graphics;
using System.IO;

namespace MIRITIA.ImportExport
{
    public class TopconMachineControl
    {
        /// <summary>
        /// Extension for files of this kind; the path given to the constructor is used as it is.
        /// </summary>
        public const string DEFAULT_EXT = ".csv";

        private Android.Content.Context m_context;
        private string m_FileName;
        private string m_JobName;
        private StreamWriter m_sw;

        private TExportLocalizationMultiPointsCount m_LocalizationMultiPointsCountProc;
        private TExportLocalizationMultiPointsData m_LocalizationMultiPointsDataProc;

        public event UpdateProgressProc OnSetProgressBar;

        public TopconMachineControl(Android.Content.Context context, string fileName, string sJobName)
        {
            m_context = context;
            m_FileName = fileName;
            m_JobName = sJobName;
            m_sw = null;
            OnSetProgressBar = null;
        }
        public bool Export(TExportLocalizationMultiPointsCount LocalizationMultiPointsCountProc,
            TExportLocalizationMultiPointsData LocalizationMultiPointsDataProc)
        {
            bool retVal = false;

            m_LocalizationMultiPointsCountProc = LocalizationMultiPointsCountProc;
            m_LocalizationMultiPointsDataProc = LocalizationMultiPointsDataProc;

            // Both delegates are required; otherwise no file is written and false is returned.
            if ((m_LocalizationMultiPointsCountProc != null) && (m_LocalizationMultiPointsDataProc != null))
            {
                try
                {
                    DoExport();
                    retVal = true;
                }
                catch (Exception excp)
                {
                    retVal = false;
                          
                       MIRITIA.Core.Toast.MakeText(m_context, "TExportTopcomMachineControl - Export" + Common.CRCR + excp.Message, Android.Widget.ToastLength.Long).Show();
                }
                finally
                {
                    if (OnSetProgressBar != null)
                        OnSetProgressBar(100);
                    if (m_sw != null)
                        m_sw.Close();
                }
            }
            return retVal;
        }

        private void DoExport()
        {
            string sName;

            m_sw = new StreamWriter(m_FileName);

            string line = "";
            {
                string sLat;
                string sLon;

                TGPSPositionECEF PositionECEF;
                GPSPosition PositionWGS84;
                XYZPoint pLocal;
                double dbHRMS;
                double dbVRMS;
                double dbMaxHRMS;
                bool bCanUseHoriz;
                bool bCanUseVert;
                string sDescription;

                // A count of zero or less produces an empty file.
                int iCount = m_LocalizationMultiPointsCountProc(out dbMaxHRMS);
                for (int i = 0; i < iCount; i++)
                {
                        m_LocalizationMultiPointsDataProc(i, out sDescription, out PositionECEF, out PositionWGS84, out sName, out pLocal, out dbHRMS, out dbVRMS, out bCanUseHoriz, out bCanUseVert);
                        // Angles use the atDegreeDMSInput type with 9 as the third argument; the
                        // fourth argument is true for latitude and false for longitude.
                        sLat = MIRITIA.Core.Maths.LatLongToString(PositionWGS84.Latitude, MIRITIA.Core.AngleType.atDegreeDMSInput, 9, true, false);
                        sLon = MIRITIA.Core.Maths.LatLongToString(PositionWGS84.Longitude, MIRITIA.Core.AngleType.atDegreeDMSInput, 9, false, false);

                        // Column order is name, local X, Y and Z, longitude, latitude, then WGS84
                        // height. Lengths are fixed to 3 decimals with Common.nfs.nfi, so an X of
                        // 1000.5 is written as 1000.500.
                        line = sName + "," +
                               pLocal.X.ToString("F3", Common.nfs.nfi) + "," +
                               pLocal.Y.ToString("F3", Common.nfs.nfi) + "," +
                               pLocal.Z.Value.ToString("F3", Common.nfs.nfi) + "," +
                               sLon + "," +
                               sLat + "," +
                               PositionWGS84.Height.ToString("F3", Common.nfs.nfi);
                        m_sw.Write(line + MIRITIA.Core.Common.CR);                
                }
            }
            // Progress 100 is raised here and again in Export's finally block.
            if (OnSetProgressBar != null)
                OnSetProgressBar(100);

             // Nulling m_sw after closing keeps Export's finally block from closing the writer a
             // second time.
             m_sw.Close();
             m_sw = null;
        }
    }
}
