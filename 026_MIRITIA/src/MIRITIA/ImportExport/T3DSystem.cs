/*
 * Writes surveyed points to a fixed-width text file, one line per point. Export pulls the point
 * count and each point's fields through caller-supplied delegates, walks from the last index to
 * the first, and skips points flagged deleted or checked. For each kept point, CheckGISData fills
 * two attribute columns. It uses the point's own attribute string, parsed by GetGISAttributeValue,
 * and falls back to a matching survey drawing entity when that string has no second attribute.
 * Progress goes through OnSetProgressBar, and the writer is closed in the finally block whether or
 * not the export succeeded.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.IO.Compression;

using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
    public class T3DSystem
    {
        /// <summary>
        /// Extension offered for files this exporter writes; Export itself writes to whatever path
        /// was given to the constructor.
        /// </summary>
        public const string DEFAULT_EXT = ".txt";

        private Android.Content.Context m_context;
        private string m_FileName;

        /// <summary>
        /// Delegates kept from the latest Export call; they stay null until Export runs.
        /// </summary>
        private TExternal_PointCount m_pPointCountFunc;
        private TExternal_ExportPoint m_pExportPointFunc;

        public T3DSystem(Android.Content.Context context, string fileName)
        {
            m_context = context;
            m_FileName = fileName;

            m_pPointCountFunc = null;
            m_pExportPointFunc = null;
        }

        /// <summary>
        /// Raised with a percentage from 0 to 100; with no subscriber the null-conditional calls do
        /// nothing.
        /// </summary>
        public  event UpdateProgressProc OnSetProgressBar;

        /// <summary>
        /// Returns false without creating a file when the count or export delegate is null, and
        /// true only when the loop finishes. XYOrder true writes X before Y, false writes Y before
        /// X. Exceptions are swallowed, so a partly written file can remain on disk with a false
        /// result.
        /// </summary>
        public bool Export(TExternal_PointCount pPointCountFunc, TExternal_ExportPoint pExportPointFunc, TExternal_PointType pExternal_PointType,
                            TExternal_SurveyDrawingEntitiesCount pSurveyDrawingEntitiesCount, TExternal_GetSurveyDrawingEntity pGetSurveyDrawingEntity, bool XYOrder)
        {
            StreamWriter sw = null;
            bool bRet = false;

            m_pPointCountFunc = pPointCountFunc;
            m_pExportPointFunc = pExportPointFunc;

            if (m_pPointCountFunc != null && m_pExportPointFunc != null)
            {
                try
                {
                    // This StreamWriter constructor overwrites any existing file at the path.
                    sw = new StreamWriter(m_FileName);
                    string sLine = "";

                    // iCount bounds the indices handed to the export delegate, 0 to iCount−1.
                    int iCount = m_pPointCountFunc(false);

                    XYZPoint localPoint = new XYZPoint();
                    GPSPosition LocalGPSPos = new GPSPosition();
                    bool bFixed = false;
                    bool bVerified = false;
                    bool bChecked = false;
                    bool bDeleted = false;
                    StringBuilder line;

                    string sName, sCode, sDesc, sAttr1, sAttr2;
                    string sPointCategory = "";
                    int iIndex = 0;

                    // Walks backwards, so the point at the highest index is written first.
                    for (int i = iCount - 1; i >= 0; i--)
                    {
                        // Progress fires only when i is a multiple of 10. With iCount 25 it
                        // reports 20% at i 20, 60% at i 10 and 100% at i 0. An empty list never
                        // enters the loop, so this division never runs with iCount 0.
                        iIndex++; if ((i % 10) == 0) OnSetProgressBar?.Invoke((int)(100.0 * (iIndex) / iCount));

                        m_pExportPointFunc(i, out sName, out sCode, out sDesc, out localPoint, out LocalGPSPos,out bVerified, out bFixed, out sPointCategory, out bDeleted, out bChecked);

                        if (!bDeleted && !bChecked)
                        {
                            line = new StringBuilder();
                            // An empty code becomes "0" before the GIS lookup, so drawing entities
                            // are matched against "0" and the code column is never blank.
                            if (sCode.Length == 0)
                            {
                                sCode = "0";
                            }

                            // Both attribute strings come back as "0" when neither the attribute
                            // string nor a drawing entity supplies a value.
                            CheckGISData(pExternal_PointType, pSurveyDrawingEntitiesCount, pGetSurveyDrawingEntity, sCode, sPointCategory, i, out sAttr1, out sAttr2);

                            // Each text column is right-aligned in 8 characters; longer values are
                            // not cut, so they push the later columns to the right.
                            line.Append(string.Format("{0,8}", sAttr1));
                            line.Append(string.Format("{0,8}", sAttr2));
                            line.Append(string.Format("{0,8}", sCode));
                            line.Append(string.Format("{0,8}", sName));
                            
                            // sAttr2 is reused from here on as scratch for coordinate text; its
                            // attribute value was already appended above.
                            if (XYOrder)
                            {
                                // Coordinates are formatted by Maths.DistanceToString in metres
                                // with 3 as its precision argument, then padded to 14 characters.
                                sAttr2 = Maths.DistanceToString(localPoint.X, DistanceUnits.duMeters, 3, false);
                                line.Append(string.Format("{0,14}", sAttr2));
                                sAttr2 = Maths.DistanceToString(localPoint.Y, DistanceUnits.duMeters, 3, false);
                                line.Append(string.Format("{0,14}", sAttr2));

                            }
                            else
                            {
                                sAttr2 = Maths.DistanceToString(localPoint.Y, DistanceUnits.duMeters, 3, false);
                                line.Append(string.Format("{0,14}", sAttr2));
                                sAttr2 = Maths.DistanceToString(localPoint.X, DistanceUnits.duMeters, 3, false);
                                line.Append(string.Format("{0,14}", sAttr2));
                            }

                            // A missing height is written as 0 so every line keeps the same number
                            // of columns.
                            if (localPoint.Z.IsValue)
                            {
                                sAttr2 = Maths.DistanceToString(localPoint.Z.Value, DistanceUnits.duMeters, 3, false);
                                line.Append(string.Format("{0,14}", sAttr2));
                            }
                            else
                            {
                                sAttr2 = Maths.DistanceToString(0, DistanceUnits.duMeters, 3, false);
                                line.Append(string.Format("{0,14}", sAttr2));
                            }


                            // write file line
                            sLine = line.ToString();
                            // Each line is ended with Common.CR rather than the writer's own
                            // newline.
                            sw.Write(sLine + Common.CR);
                        }
                    }
                    // Reached only if the loop finished; an exception leaves bRet false.
                    bRet = true;
                }
                catch
                {
                }
                finally
                {
                    // Progress is forced to 100 whether the export succeeded or failed.
                    OnSetProgressBar?.Invoke(100);

                    if (sw != null)
                    {
                        sw.Close();
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Produces the two attribute columns for point iPoint. Values parsed from the point's
        /// attribute string take priority. Only when that string yields no second attribute does
        /// the method look up the point's measurement-book record. It then searches drawing
        /// entities from last to first for one whose label equals sCode and whose record list
        /// contains that record. The first hit replaces sAttr2 with the entity's code index, while
        /// sAttr1 keeps what the parser found.
        /// </summary>
        private void CheckGISData(TExternal_PointType pExternal_PointType, TExternal_SurveyDrawingEntitiesCount pSurveyDrawingEntitiesCount, TExternal_GetSurveyDrawingEntity pGetSurveyDrawingEntity,
                                                    string sCode, string sGISData, int iPoint, out string sAttr1, out string sAttr2)
        {
            if (!GetGISAttributeValue(sGISData, out sAttr1, out sAttr2))
            {
                int iMeasBookIndex;
                uint iMeasBookRecord;
                bool bLocalHAvailable;
                DateTime date;
                // Only iMeasBookRecord from this call is used below; the other outputs are
                // ignored.
                pExternal_PointType(false, iPoint, out iMeasBookIndex, out iMeasBookRecord, out bLocalHAvailable, out date);

                // no attribute data in GIS data store
                // check if survey drawing exists
                int iCount = pSurveyDrawingEntitiesCount();
                XYZPoint[] Vertices;
                uint[] MeasRecords;
                double[] Direction;
                Android.Graphics.Color Color;
                bool Main;
                string sLabel;
                int iCodeIndex;
                uint iMeasRecord;

                for (int i = iCount - 1; i >= 0; i--)
                {
                    // get specified entity
                    pGetSurveyDrawingEntity(i, out Vertices, out Direction, out MeasRecords, out Color, out Main, out sLabel, out iCodeIndex, out iMeasRecord);

                    // check code and measurement book record
                    if (sCode == sLabel && MeasRecords.Contains(iMeasBookRecord))
                    {
                            sAttr2 = iCodeIndex.ToString();

                            return;
                    }
                }
            }
        }

        /// <summary>
        /// Parses text shaped like key=value|key=value. The text after the first '=' of the first
        /// segment becomes sAttr1, and that of the second segment becomes sAttr2; missing parts
        /// stay "0". Returns true only when the second segment yields a value. Example: "A=5|B=7"
        /// gives 5, 7 and true; "A=5" gives 5, 0 and false; an empty string gives 0, 0 and false.
        /// </summary>
        private bool GetGISAttributeValue(string sGISData, out string sAttr1, out string sAttr2)
        {
            bool bRet = false;

            string[] strData = sGISData.Split('|');
            sAttr1 = "0";
            sAttr2 = "0";

            // Split returns at least one element for any non-null string, so this test holds
            // whenever sGISData is not null.
            if (strData.Length > 0)
            {
                string[] strGIS = strData[0].Split('=');
                if (strGIS.Length >= 2)
                {
                    // Only the piece between the first and second '=' is kept, so "A=5=6" yields
                    // 5.
                    sAttr1 = strGIS[1];
                }

                if (strData.Length > 1)
                {
                    strGIS = strData[1].Split('=');
                    if (strGIS.Length >= 2)
                    {
                        sAttr2 = strGIS[1];
                        bRet = true;
                    }
                }
            }
            return bRet;
        }
    }
}
