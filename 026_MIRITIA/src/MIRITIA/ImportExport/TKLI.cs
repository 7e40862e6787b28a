/*
 * Exports points as tab-separated KLI rows. Export first gathers KLIPoint rows: drawing-entity
 * points come first, so that each line's points are contiguous, and then the other buffer points
 * from the last index down to 0. After that it opens the file and writes every row. Row names do
 * not come from the points; they come from a counter that starts at 100 and is stepped so that
 * gaps appear between groups. Because the file is opened only after every callback has run, a
 * failure while gathering leaves an existing file untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
    #region class TKLI
    public class TKLI
    {
        public const string DEFAULT_EXT = ".kli";

        public const string DEFAULT_FILTER =
            "File KLI (*.kli)|*.kli" +
            "File KLI (*.kli)|*.kli|" +
            "File KLI (*.KLI)|*.KLI";

        private Android.Content.Context m_context;

        private string m_sFileName;
        private string m_sDocumentName;

        /// <summary>
        /// Backing delegate for OnSetProgressBar; it is null while no handler is attached.
        /// </summary>
        private UpdateProgressProc ai;

        /// <summary>
        /// Same compare-and-retry subscription loop as in TImpExpKOF, so concurrent add and remove
        /// calls don't lose handlers.
        /// </summary>
        public event UpdateProgressProc OnSetProgressBar
        {
            add
            {
                UpdateProgressProc oldHandler;
                UpdateProgressProc newHandler;

                do
                {
                    oldHandler = ai;
                    newHandler = (UpdateProgressProc)System.Delegate.Combine(oldHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref ai, newHandler, oldHandler) != oldHandler);
            }
            remove
            {
                UpdateProgressProc oldHandler;
                UpdateProgressProc newHandler;

                do
                {
                    oldHandler = ai;
                    newHandler = (UpdateProgressProc)System.Delegate.Remove(oldHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref ai, newHandler, oldHandler) != oldHandler);
            }
        }

        /// <summary>
        /// Only stores its arguments; nothing is opened until Export.
        /// </summary>
        public TKLI(Android.Content.Context context, string fileName)
        {
            m_context = context;

            m_sFileName = fileName;

            ai = null;

            m_pPointCountFunc = null;
            m_pExportPointFunc = null;
        }

        /// <summary>
        /// One output row held until writing. dZ.IsValue decides whether an elevation column can
        /// appear at all.
        /// </summary>
        internal class KLIPoint
        {
            public string sName;
            public string sCode;
            public double dX;
            public double dY;
            public XDouble dZ;

            public KLIPoint()
            {

            }

            /// <summary>
            /// Takes X before Y, but the writer outputs dY first and dX second.
            /// </summary>
            public KLIPoint(string sName, string sCode, double dX, double dY, XDouble dZ)
            {
                this.sName = sName;
                this.dX = dX;
                this.dY = dY;
                this.dZ = dZ;
                this.sCode = sCode;
            }
        }

        TExternal_PointCount m_pPointCountFunc;
        TExternal_ExportPoint m_pExportPointFunc;

        #region Export
        /// <summary>
        /// bPrintElevation adds the elevation column only for rows whose dZ carries a value.
        /// </summary>
        public bool Export(
            TExternal_PointCount pPointCountFunc,
            TExternal_ExportPoint pExportPointFunc,
            bool XYOrder,
            TExternal_SurveyDrawingEntitiesCount pSurveyDrawingEntitiesCount,
            TExternal_GetSurveyDrawingEntity pGetSurveyDrawingEntity,
            TExternal_PointType pPointType,
            TExternal_FindPointByID pFindPointByID,
            bool bPrintElevation)
        {
            bool bRet;
            bRet = true;

            int iTotalOfPoints;
            int i;
            int i_totalOfPoints;

            bool bIsHz;
            bool bIsValidGPS;
            bool bIsCorr;
            bool bIsGNSS;

            string sDescrip;
            string sAlf;
            string sPunto;
            string sObs;

            XYZPoint punto;
            GPSPosition GPS;

            StreamWriter sw;
            sw = null;

            System.Text.StringBuilder sLine;
            sLine = new System.Text.StringBuilder();

            int bufferIndex;
            bufferIndex = 0;

            int iTotalRecordsExported;
            iTotalRecordsExported = 0;

            i = 0;

            List<uint> duplicatedPointIds;
            // IDs of every point referenced by an entity, accepted or not, so the second pass
            // skips them all.
            duplicatedPointIds = new List<uint>();

            List<KLIPoint> alPoints;
            KLIPoint klip;

            int number;
            // The first generated name is "100".
            number = 100;

            m_pPointCountFunc = pPointCountFunc;
            m_pExportPointFunc = pExportPointFunc;

            // With either callback null, the whole block is skipped: no file is created, and the
            // method returns its initial true.
            if (m_pPointCountFunc != null && m_pExportPointFunc != null)
            {
                try
                {
                    XYZPoint[] p_XYZPoints;
                    uint[] piPointIDs;

                    double[] measPoints;
                    Android.Graphics.Color color;

                    string p_designation;
                    int surveyDrawingPointID;

                    bool bPointsAreBetweenTazimuthsAndTdistances;
                    uint pointId;

                    alPoints = new List<KLIPoint>();

                    bufferIndex = 0;
                    // iTotalOfPoints receives the number of drawing entities here, not a point
                    // count.
                    iTotalOfPoints = pSurveyDrawingEntitiesCount();
                    if (iTotalOfPoints > 0)
                    {
                        // se exportan primero los puntos de las lineas para que estén contigüos en el fichero
                        for (bufferIndex = 0; bufferIndex < iTotalOfPoints; bufferIndex++)
                        {
                            p_XYZPoints = null;
                            measPoints = null;
                            piPointIDs = null;

                            if (pGetSurveyDrawingEntity(
                                bufferIndex,
                                out p_XYZPoints,
                                out measPoints,
                                out piPointIDs,
                                out color,
                                out bPointsAreBetweenTazimuthsAndTdistances,
                                out p_designation,
                                out surveyDrawingPointID,
                                out pointId) == true)
                            {
                                // Every ID in the entity reaches duplicatedPointIds after this
                                // body, even when the point is rejected below.
                                for (int p_bufferIndex = 0; p_bufferIndex < p_XYZPoints.Length; p_bufferIndex++)
                                {
                                    // se busca en el buffer de puntos de XPAD
                                    int pointBuffrIdx = pFindPointByID(piPointIDs[p_bufferIndex], false);

                                    int i_byTypePoint;

                                    uint piPointID_of_reference;
                                    bool pbIsUpdated;
                                    DateTime pTimestamp;

                                    pPointType(false, pointBuffrIdx, out i_byTypePoint, out piPointID_of_reference, out pbIsUpdated, out pTimestamp);

                                    // Only types 1 and 32 can become rows.
                                    if (i_byTypePoint == 1 ||
                                        i_byTypePoint == 32)
                                    {
                                        pExportPointFunc(
                                            pointBuffrIdx,
                                            out p_designation,
                                            out sAlf,
                                            out sPunto,
                                            out punto,
                                            out GPS,
                                            out bIsValidGPS,
                                            out bIsHz,
                                            out sObs,
                                            out bIsCorr,
                                            out bIsGNSS);

                                        // A row also needs a valid GPS flag and must be neither
                                        // GNSS nor corrected. Its coordinates come from the
                                        // entity's own p_XYZPoints, not from the exported punto.
                                        if (!bIsGNSS && bIsValidGPS && !bIsCorr)
                                        {
                                            // number rises by one per accepted point and once more
                                            // after each entity. Two accepted points in the first
                                            // entity are named 100 and 101, and the next name to
                                            // be used is 103.
                                            klip = new KLIPoint(number.ToString(), sAlf, p_XYZPoints[p_bufferIndex].X, p_XYZPoints[p_bufferIndex].Y, p_XYZPoints[p_bufferIndex].Z);
                                            alPoints.Add(klip);

                                            iTotalRecordsExported++;

                                            // se incrementa number para forzar una descuadre con respecto a los puntos
                                            number++;
                                        }
                                    }

                                    // se añade el id del punto exportado para que no se vuelva a repetir si está en más de una linea
                                    duplicatedPointIds.Add(piPointIDs[p_bufferIndex]);
                                }

                                // se incrementa number para forzar una descuadre con respecto a los puntos
                                number++;
                            }
                        }
                    }

                    int surveyDrawingIndex;

                    i_totalOfPoints = pPointCountFunc(false);

                    // exportación del resto de puntos
                    // se recorre la tabla de puntos a la inversa para respetar el orden de medición
                    surveyDrawingIndex = i_totalOfPoints - 1;
                    // Walks the point buffer from the last index down to 0.
                    while (surveyDrawingIndex >= 0)
                    {
                        int i_byTypePoint;
                        uint piPointID;
                        bool pbIsUpdated;
                        DateTime pTimestamp;

                        pPointType(false, surveyDrawingIndex, out i_byTypePoint, out piPointID, out pbIsUpdated, out pTimestamp);
                        if (duplicatedPointIds.Contains(piPointID) == false)
                        {
                            pExportPointFunc(
                                surveyDrawingIndex,
                                out sDescrip,
                                out sAlf,
                                out sPunto,
                                out punto,
                                out GPS,
                                out bIsValidGPS,
                                out bIsHz,
                                out sObs,
                                out bIsCorr,
                                out bIsGNSS);

                            if (!bIsGNSS && bIsValidGPS && !bIsCorr)
                            {
                                pPointType(false, surveyDrawingIndex, out i_byTypePoint, out piPointID, out pbIsUpdated, out pTimestamp);
                                // Type is re-read here and must again be 1 or 32.
                                if (i_byTypePoint == 1 ||
                                    i_byTypePoint == 32)
                                {
                                    // An "H81" point takes a name one lower than the counter;
                                    // after each row the counter rises by 2. Starting from 103: a
                                    // normal point is named 103, then the counter is 105; a
                                    // following H81 point is named 104, then the counter is 106.
                                    if (sAlf == "H81")
                                    {
                                        number--;
                                    }

                                    // Unlike the entity pass, coordinates come from the exported
                                    // punto.
                                    klip = new KLIPoint(number.ToString(), sAlf, punto.X, punto.Y, punto.Z);
                                    alPoints.Add(klip);

                                    iTotalRecordsExported++;
                                    number += 2;
                                }
                            }
                        }

                        surveyDrawingIndex--;
                    }

                    bRet = true;

                    if (ai != null)
                    {
                        // Progress restarts at 0 for the writing phase.
                        ai(0);
                    }

                    // Creates or overwrites the file only after every callback has returned.
                    sw = new StreamWriter(m_sFileName);

                    #region Recorrer lista de puntos
                    string line;
                    line = "";
                    foreach (KLIPoint klp in alPoints)
                    {
                        // Name, code, Y and X separated by tabs with two decimals. A row with dX
                        // 1234.5 and dY 6789.25 gives "6789.25" then "1234.50".
                        line = klp.sName + "\t" + klp.sCode + "\t" + klp.dY.ToString("F2", Common.nfs.nfi) + "\t" + klp.dX.ToString("F2", Common.nfs.nfi); ;

                        // The elevation column is added only when the point has one and
                        // bPrintElevation is true; otherwise the row ends after X.
                        if (klp.dZ.IsValue)
                        {
                            // comprueba si se exporta elevación
                            if (bPrintElevation == true)
                            {
                                line = line + "\t" + klp.dZ.Value.ToString("F2", Common.nfs.nfi);
                            }
                        }

                        sLine.Append(line);
                        // sLine is a reusable buffer: it holds one row, is written with Common.CR,
                        // and is then emptied.
                        sw.Write(sLine + Common.CR);
                        sLine.Length = 0;

                        i++;
                        if ((i % 10 == 0) && (ai != null))
                        {
                            // Each row added to alPoints also incremented iTotalRecordsExported,
                            // so the denominator equals the row count and is at least 1 inside
                            // this loop. With 25 rows, the handler gets 40 at row 10 and 80 at row
                            // 20.
                            ai((int)((100 * i) / iTotalRecordsExported));
                        }
                    }
                    #endregion
                }
                catch
                {
                    // Any failure from a callback, from opening the file or from writing makes the
                    // result false.
                    bRet = false;
                }
                finally
                {
                    // finalizacion de la progress bar
                    if (ai != null)
                    {
                        ai(100);
                    }

                    // cierre de stream
                    if (sw != null)
                    {
                        sw.Close();
                    }
                }
            }
            // bRet starts true and is set to false when the catch handles a callback or
            // write failure.
            return bRet;
        }
        #endregion
    }
    #endregion
}
