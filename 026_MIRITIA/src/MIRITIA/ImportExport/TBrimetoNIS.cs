/*
 * Writes survey drawing entities and loose points to a plain-text file, with one space-separated
 * line per output item. Export first walks every drawing entity. It collects the IDs of all the
 * points each entity uses and writes one segment line for each pair of consecutive vertices, with
 * both endpoints looked up by ID and read through the point delegate. It then walks all points in
 * reverse index order and writes a single-point line for each point that is not used by any entity
 * and passes the flag checks. All data arrives through caller-supplied delegates, and errors are
 * swallowed, so the only failure signal is a false return.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO;

using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
    public class TBrimetoNIS
    {
        public const string DEFAULT_EXT = ".tky";
        /// <summary>
        /// Filter string with three entries that differ only in the case of the extension, so .tky,
        /// .Tky and .TKY names all match.
        /// </summary>
        public const string DEFAULT_FILTER = "Brimeto NIS (*.tky)|*.tky" + "|Brimeto NIS (*.tky)|*.Tky" + "|Brimeto NIS (*.tky)|*.TKY";

        private Android.Content.Context m_context;
        private string m_FileName;        


        /// <summary>
        /// Set by Export; of these, only the entity count and entity delegates are checked for
        /// null.
        /// </summary>
        TExternal_SurveyDrawingEntitiesCount m_pSurveyDrawingEntitiesCount;
        TExternal_GetSurveyDrawingEntity m_pGetSurveyDrawingEntit;
        TExternal_ExportPoint m_pGetPoint;
        TExternal_FindPointByID m_pFindByPointID;

        public event UpdateProgressProc OnSetProgressBar;

        /// <summary>
        /// Keeps the context and output path and clears the entity delegates; the point delegates
        /// are set only by Export.
        /// </summary>
        public TBrimetoNIS(Android.Content.Context context, string sNcnFile)
        {
            m_context = context;
            m_FileName = sNcnFile;
            m_pSurveyDrawingEntitiesCount = null;
            m_pGetSurveyDrawingEntit = null;
            OnSetProgressBar = null;
        }

        public bool Export(TExternal_SurveyDrawingEntitiesCount SurveyDrawingEntitiesCountProc, TExternal_GetSurveyDrawingEntity SurveyDrawingEntityProc,
                                    TExternal_FindPointByID exportFindByID, TExternal_ExportPoint exportPoint, TExternal_PointCount pPointCountFunc, TExternal_PointType pPointType)
        {
            StreamWriter sw = null;
            bool bRetVal = false;

            m_pSurveyDrawingEntitiesCount = SurveyDrawingEntitiesCountProc;
            m_pGetSurveyDrawingEntit = SurveyDrawingEntityProc;
            m_pGetPoint = exportPoint;
            m_pFindByPointID = exportFindByID;

            // Only these two delegates are checked. A null point, count or type delegate raises an
            // exception inside the try, which leaves the return value false.
            if ((m_pSurveyDrawingEntitiesCount != null) && (m_pGetSurveyDrawingEntit != null))
            {
                // One builder is reused for every line and is reset by setting Length to 0.
                StringBuilder strLine = new StringBuilder();

                try
                {
                    sw = new StreamWriter(m_FileName);
                    int iCount = SurveyDrawingEntitiesCountProc();

                    bool bExportVisible;
                    bool bValid;
                    bool bUseHorizontal;
                    bool bUseElevation;
                    string sPointName;
                    string sName;
                    string sCode;
                    string sDescription;
                    uint iPointID;
                    int iPointIndex;
                    GPSPosition pPositionLatLong;
                    XYZPoint pPointLocal;
                    // IDs of every point referenced by any entity; the second pass uses them to
                    // leave those points out.
                    List<uint> pointIDs = new List<uint>();
                    XYZPoint[] pPoints;
                    uint[] PointIDs;
                    double[] pdbDirections;
                    Android.Graphics.Color pColour;

                    {
                        if (iCount > 0)
                        {
                            for (int i = 0; i < iCount; i++)
                            {
                                pPoints = null;
                                // An entity is used only when this returns true; its out arrays
                                // then supply the vertex list and the point IDs.
                                if (m_pGetSurveyDrawingEntit(i, out pPoints, out pdbDirections, out PointIDs, out pColour, out bExportVisible, out sName, out iPointIndex, out iPointID))
                                {
                                    foreach (uint pointID in PointIDs)
                                    {
                                        pointIDs.Add(pointID);
                                    }

                                    // Each consecutive pair of vertices gives one line, so an
                                    // entity with 3 vertices writes 2 lines and one with a single
                                    // vertex writes none. PointIDs is indexed by the same j and j
                                    // + 1, so it needs at least as many entries as pPoints.
                                    for (int j = 0; j < pPoints.Length - 1; j++)
                                    {
                                        // The entity's own vertex coordinates are not written.
                                        // Both endpoints are re-read from the point store by ID,
                                        // and false is passed as the second argument to every
                                        // lookup and count in this method.
                                        iPointIndex = exportFindByID(PointIDs[j], false);
                                        exportPoint(iPointIndex, out sPointName, out sName, out sCode, out pPointLocal,
                                                    out pPositionLatLong,
                                                    out bValid, out bUseHorizontal, out sDescription, out bUseElevation, out bExportVisible);

                                        strLine.Length = 0;
                                        // The line starts with the first endpoint's name as
                                        // returned by exportPoint, followed by a literal 0, its
                                        // local X and Y to 3 decimals, and 0.000.
                                        strLine.Append(sName);
                                        strLine.Append(" ");
                                        strLine.Append("0");
                                        strLine.Append(" ");
                                        strLine.Append(Maths.DistanceToString(pPointLocal.X, DistanceUnits.duMeters, 3, false));
                                        strLine.Append(" ");
                                        strLine.Append(Maths.DistanceToString(pPointLocal.Y, DistanceUnits.duMeters, 3, false));
                                        strLine.Append(" ");
                                        strLine.Append("0.000");

                                        // The second lookup overwrites sName and the point
                                        // outputs, which is why the first endpoint's values are
                                        // appended before it.
                                        iPointIndex = exportFindByID(PointIDs[j + 1], false);
                                        exportPoint(iPointIndex, out sPointName, out sName, out sCode, out pPointLocal,
                                                    out pPositionLatLong,
                                                    out bValid, out bUseHorizontal, out sDescription, out bUseElevation, out bExportVisible);

                                        strLine.Append(" ");
                                        strLine.Append(Maths.DistanceToString(pPointLocal.X, DistanceUnits.duMeters, 3, false));
                                        strLine.Append(" ");
                                        strLine.Append(Maths.DistanceToString(pPointLocal.Y, DistanceUnits.duMeters, 3, false));
                                        strLine.Append(" ");
                                        strLine.Append("0.000");
                                        strLine.Append(" ");
                                        // Each segment line ends with the fixed text 400.00, for
                                        // example "A 0 10.000 20.000 0.000 15.000 25.000 0.000
                                        // 400.00".
                                        strLine.Append("400.00");
                                        sw.Write(strLine.ToString() + Common.CR);
                                    }
                                }
                            }
                        }

                        {
                            // Second pass over all points, from the highest index down to 0.
                            int Count = pPointCountFunc(false);
                            for (int j = Count - 1; j >= 0; j--)
                            {
                                int iOri;

                                uint pointID;
                                bool bNodeSurfaceModel;
                                DateTime TimeStamp;
                                string pSurveyCode;

                                // Only the point ID from this call is used, to test it against the
                                // IDs collected from the entities.
                                pPointType(false, j, out iOri, out pointID, out bNodeSurfaceModel, out TimeStamp);

                                if (!pointIDs.Contains(pointID))
                                {
                                    exportPoint(j, out sPointName, out sName, out pSurveyCode, out pPointLocal,
                                                out pPositionLatLong,
                                                out bValid, out bUseHorizontal, out sDescription, out bUseElevation, out bExportVisible);
                                    // A point is written only when bExportVisible is false, bValid
                                    // is true and bUseElevation is false.
                                    if (!bExportVisible)
                                    {
                                        if (bValid && !bUseElevation)
                                        {
                                            strLine.Length = 0;
                                            strLine.Append(sName);
                                            strLine.Append(" ");
                                            strLine.Append("0");
                                            strLine.Append(" ");
                                            strLine.Append(Maths.DistanceToString(pPointLocal.X, DistanceUnits.duMeters, 3, false));
                                            strLine.Append(" ");
                                            strLine.Append(Maths.DistanceToString(pPointLocal.Y, DistanceUnits.duMeters, 3, false));
                                            strLine.Append(" ");
                                            strLine.Append("0.000");
                                            strLine.Append(" ");
                                            // Point lines end with the fixed text 100 in place of
                                            // a second coordinate pair.
                                            strLine.Append("100");
                                            sw.Write(strLine.ToString() + Common.CR);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Reached only when both passes finish. Any exception skips this line and is
                    // discarded by the empty catch, which can leave a partial file, and false is
                    // returned.
                    bRetVal = true;
                }
                catch
                {
                }
                finally
                {
                    // Progress is reported once, with 100, whether or not the export succeeded.
                    if (OnSetProgressBar != null)
                        OnSetProgressBar(100);

                    if (sw != null)
                        sw.Close();
                }
            }
            return bRetVal;
        }
    }
}
