/*
 * Writes localization points to an XML file: a fixed header, then one nested record per point,
 * then a units value and the closing tags. Each point record holds its geodetic position, local
 * coordinates, RMS values, usage flags and an escaped description. Export takes two
 * caller-supplied delegates, one giving the point count and one giving each point's data by index,
 * and stores them in fields for DoExport to read. DoExport owns the StreamWriter in m_sw and nulls
 * it after closing it, so Export's finally block closes it only when DoExport stopped partway.
 * Failures are reported through a toast and a false return rather than thrown.
 */
using System;
using MIRITIA.Core;
using System.IO;

namespace MIRITIA.ImportExport
{
    public class ExportSurvCELOC
    {
        /// <summary>
        /// Extension for files this exporter writes; the class itself writes to whatever path it is
        /// given and does not apply it.
        /// </summary>
        public const string DEFAULT_EXT = ".loc";

        private Android.Content.Context m_context;
        private string m_FileName;
        private string m_JobName;
        /// <summary>
        /// Open writer during DoExport. It is null before the first export and after DoExport
        /// finishes normally, which is how Export's finally block knows whether a close is still
        /// needed.
        /// </summary>
        private StreamWriter m_sw;

        /// <summary>
        /// Delegates captured by Export for DoExport; the count delegate also yields a maximum HRMS
        /// through an out parameter.
        /// </summary>
        private TExportLocalizationMultiPointsCount m_LocalizationMultiPointsCountProc;
        private TExportLocalizationMultiPointsData m_LocalizationMultiPointsDataProc;

        /// <summary>
        /// Raised only with the value 100 when an export ends; no intermediate progress is sent.
        /// </summary>
        public event UpdateProgressProc OnSetProgressBar;

        /// <summary>
        /// Stores the context used for error toasts, the output path and the job name; nothing is
        /// opened until Export runs.
        /// </summary>
        public ExportSurvCELOC(Android.Content.Context context, string fileName, string sJobName)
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

            // Both delegates are required; if either is null, no file is created and false is
            // returned.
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
                          
                       // Any exception from writing or from the delegates ends up here. It is
                       // shown as a long toast, with the message after Common.CRCR, and Export
                       // returns false.
                       MIRITIA.Core.Toast.MakeText(m_context, "ExportSurvCELOC - Export" + Common.CRCR + excp.Message, Android.Widget.ToastLength.Long).Show();
                }
                finally
                {
                    // On success DoExport has already raised 100, so listeners see it twice; on
                    // failure this is the only progress report.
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
            string line = "";

            // Creates or overwrites the target file before anything else is written.
            m_sw = new StreamWriter(m_FileName);
            m_sw.Write("<?xml version=\"1.0\" encoding=\"us-ascii\" ?>" + MIRITIA.Core.Common.CR);
            m_sw.Write("<carlson_xml version=\"1.0\">" + MIRITIA.Core.Common.CR);

            m_sw.Write("<table>" + MIRITIA.Core.Common.CR);
            m_sw.Write("<record id=\"Localization Points\" >" + MIRITIA.Core.Common.CR);

            {
                string sLat;
                string sLon;
                string sHeight;
                string sX;
                string sY;
                string sZ;
                string sHW;
                string sVW;
                string sCanUseHorizontal;
                string sCanUseVertical;
                string sDescription;

                TGPSPositionECEF PositionECEF;
                GPSPosition PositionWGS84;
                XYZPoint pLocal;
                double dbHRMS;
                double dbVRMS;
                double dbMaxHRMS;
                bool bCanUseHoriz;
                bool bCanUseVert;

                // The count bounds the loop. Zero or a negative count gives a file with only the
                // header, the units value and the closing tags.
                int iCount = m_LocalizationMultiPointsCountProc(out dbMaxHRMS);
                for (int i = 0; i < iCount; i++)
                {
                    // Records are numbered from 1, so index 0 becomes "Point 1".
                    line = string.Format("<record id=\"Point {0}\" >", (i + 1).ToString());
                    m_sw.Write(line + MIRITIA.Core.Common.CR);

                    // The data delegate fills every out value for index i, but sName and the ECEF
                    // position are not written to the file.
                    m_LocalizationMultiPointsDataProc(i, out sDescription, out PositionECEF, out PositionWGS84, out sName, out pLocal, out dbHRMS, out dbVRMS, out bCanUseHoriz, out bCanUseVert);
                    // Both angles use the atDegreeDMS type with the same arguments, except the
                    // fourth, which is true for latitude and false for longitude.
                    sLat = MIRITIA.Core.Maths.LatLongToString(PositionWGS84.Latitude, MIRITIA.Core.AngleType.atDegreeDMS, 13, true, false);
                    sLon = MIRITIA.Core.Maths.LatLongToString(PositionWGS84.Longitude, MIRITIA.Core.AngleType.atDegreeDMS, 13, false, false);

                    sHeight = MIRITIA.Core.Maths.DistanceToString(PositionWGS84.Height, MIRITIA.Core.DistanceUnits.duMeters, 4, false);

                    line = string.Format("<value name=\"Lat\" value=\"{0}\"></value>", sLat);
                    m_sw.Write(line + MIRITIA.Core.Common.CR);
                    line = string.Format("<value name=\"Lon\" value=\"{0}\"></value>", sLon);
                    m_sw.Write(line + MIRITIA.Core.Common.CR);
                    line = string.Format("<value name=\"Ellipsoid_Elv\" value=\"{0}\"></value>", sHeight);
                    m_sw.Write(line + MIRITIA.Core.Common.CR);
                    m_sw.Write("<value name=\"Geoid_Separation\" value=\"0.0\"></value>");


                    // Local coordinates are formatted as metres with 4 as the precision argument,
                    // the same as the height.
                    sX = MIRITIA.Core.Maths.DistanceToString(pLocal.X, MIRITIA.Core.DistanceUnits.duMeters, 4, false);
                    sY = MIRITIA.Core.Maths.DistanceToString(pLocal.Y, MIRITIA.Core.DistanceUnits.duMeters, 4, false);
                    sZ = MIRITIA.Core.Maths.DistanceToString(pLocal.Z.Value, MIRITIA.Core.DistanceUnits.duMeters, 4, false);

                    line = string.Format("<value name=\"Local_X\" value=\"{0}\"></value>", sX);
                    m_sw.Write(line + MIRITIA.Core.Common.CR);
                    line = string.Format("<value name=\"Local_Y\" value=\"{0}\"></value>", sY);
                    m_sw.Write(line + MIRITIA.Core.Common.CR);
                    line = string.Format("<value name=\"Local_Z\" value=\"{0}\"></value>", sZ);
                    m_sw.Write(line + MIRITIA.Core.Common.CR);

                    {
                        // RMS values use the same metre formatting with 4 as the other distances.
                        sHW = MIRITIA.Core.Maths.DistanceToString(dbHRMS, MIRITIA.Core.DistanceUnits.duMeters, 4, false);
                        sVW = MIRITIA.Core.Maths.DistanceToString(dbVRMS, MIRITIA.Core.DistanceUnits.duMeters, 4, false);
                    }
                    line = string.Format("<value name=\"HRMS\" value=\"{0}\"></value>", sHW);
                    m_sw.Write(line + MIRITIA.Core.Common.CR);
                    line = string.Format("<value name=\"VRMS\" value=\"{0}\"></value>", sVW);
                    m_sw.Write(line + MIRITIA.Core.Common.CR);

                    // The booleans are written as the words Yes and No.
                    if (bCanUseHoriz)
                        sCanUseHorizontal = "Yes";
                    else
                        sCanUseHorizontal = "No";
                    if (bCanUseVert)
                        sCanUseVertical = "Yes";
                    else
                        sCanUseVertical = "No";
                    
                    line = string.Format("<value name=\"Use_Horizontal\" value=\"{0}\"></value>", sCanUseHorizontal);
                    m_sw.Write(line + MIRITIA.Core.Common.CR);
                    line = string.Format("<value name=\"Use_Vertical\" value=\"{0}\"></value>", sCanUseVertical);
                    m_sw.Write(line + MIRITIA.Core.Common.CR);                    

                    // The description is XML-escaped before being written into the attribute.
                    line = string.Format("<value name=\"Description\" value=\"{0}\"></value>", System.Security.SecurityElement.Escape(sDescription));
                    m_sw.Write(line + MIRITIA.Core.Common.CR);

                    line = string.Format("</record>");
                    m_sw.Write(line + MIRITIA.Core.Common.CR);
                }
            }

            // This value is written after the last point record, inside the outer record.
            line = string.Format("<value name=\"Units\" value=\"WGS84, Decimal Degrees, Metric\"></value>");
            m_sw.Write(line + MIRITIA.Core.Common.CR);

            m_sw.Write("</record>" + MIRITIA.Core.Common.CR);
            m_sw.Write("</table>" + MIRITIA.Core.Common.CR);
            m_sw.Write("</carlson_xml>" + MIRITIA.Core.Common.CR);

            if (OnSetProgressBar != null)
                OnSetProgressBar(100);
            // Closing here and nulling m_sw keeps Export's finally block from closing the writer a
            // second time.
            m_sw.Close();
            m_sw = null;
        }
    }
}
