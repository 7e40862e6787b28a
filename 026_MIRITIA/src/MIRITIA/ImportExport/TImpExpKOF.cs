/*
 * Reads and writes fixed-column KOF point files. ImportPoints scans the file line by line: each "
 * 05" record goes to ReadKOFLine, which parses it and passes it to the add-point callback, and
 * records between an opening " 09_91"/" 09 91" and a closing " 09_99"/" 09 99" are gathered and
 * sent to the polyline callback. Import keeps its state in m_lstPoints, m_lstIDs and m_bIsALine,
 * which both methods share, so ReadKOFLine only makes sense inside ImportPoints' loop. Export
 * writes drawing entities first as bracketed groups of point records, then the remaining buffer
 * points. It uses the same 57-column point layout that ReadKOFLine parses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Android.Content;
using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
    #region class TImpExpKOF
    public class TImpExpKOF
    {
        public const string DEFAULT_EXT = ".kof";

        /// <summary>
        /// Pairs of display text and file pattern, separated by '|'.
        /// </summary>
        public const string DEFAULT_FILTER =
            "File KOF (*.kof)|*.kof|" +
            "File KOF (*.kof)|*.Kof|" +
            "File KOF (*.KOF)|*.KOF";

        private int iFieldLength;
        private int iValueLength;

        private Context m_context;
        private string m_fileName;

        /// <summary>
        /// Points of the line currently open during import; m_lstIDs is kept parallel, so index i
        /// in both lists refers to the same point.
        /// </summary>
        private List<XYZPoint> m_lstPoints;
        private List<uint> m_lstIDs;
        /// <summary>
        /// True between an opening and a closing line record; while it is set, ReadKOFLine also
        /// appends each parsed point to the line lists.
        /// </summary>
        private bool m_bIsALine;

        /// <summary>
        /// Backing delegate for OnSetProgressBar; it is null while no handler is attached, so every
        /// call site checks it first.
        /// </summary>
        private UpdateProgressProc ah;

        public event UpdateProgressProc OnSetProgressBar
        {
            add
            {
                UpdateProgressProc oldHandler;
                UpdateProgressProc newHandler;

                // Combines the new handler with a snapshot of ah and stores the result only if ah
                // still holds that snapshot; if another thread changed ah in the meantime, the
                // loop retries, so concurrent subscriptions don't overwrite each other.
                do
                {
                    oldHandler = ah;
                    newHandler = (UpdateProgressProc)System.Delegate.Combine(oldHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref ah, newHandler, oldHandler) != oldHandler);
            }
            remove
            {
                UpdateProgressProc oldHandler;
                UpdateProgressProc newHandler;

                // Same compare-and-retry loop as add, using Delegate.Remove; when the last handler
                // is removed, ah becomes null.
                do
                {
                    oldHandler = ah;
                    newHandler = (UpdateProgressProc)System.Delegate.Remove(oldHandler, value);
                }
                while (System.Threading.Interlocked.CompareExchange(ref ah, newHandler, oldHandler) != oldHandler);
            }
        }

        /// <summary>
        /// Set only by Export from its arguments; import does not use them.
        /// </summary>
        TExternal_PointCount m_pPointCountFunc;
        TExternal_ExportPoint m_pExportPointFunc;

        #region TImpExpKOF
        /// <summary>
        /// Only stores its arguments; the file is not opened until ImportPoints or Export runs, so
        /// one instance can serve either direction.
        /// </summary>
        public TImpExpKOF(Context context, string fileName)
        {
            m_context = context;
            m_fileName = fileName;

            ah = null;

            m_pPointCountFunc = null;
            m_pExportPointFunc = null;
        }
        #endregion

        #region ImportPoints
        /// <summary>
        /// Se Lee el fichero de puntos
        /// </summary>
        public bool ImportPoints(
            TExternal_AddPoint addPointProc,
            TExternal_AddSurveyPolyline addPolylineProc,
            out int iAdded,
            out int iIgnored,
            out int iRenamed)
        {
            // se prepara lista de puntos y/o ID's para guardar linea
            m_lstPoints = new List<XYZPoint>();
            // New lists on each call, so nothing left from a previous import is passed to the
            // polyline callback; m_lstIDs receives the IDs that addPointProc returns.
            m_lstIDs = new List<uint>();
            // contador líneas leidas
            int count = 0;
            // longitud global
            long global = 0;
            // longitud total
            long total;
            // Stream para leer en fichero
            StreamReader srPoints = null;

            // inicialización de parámetros out
            iAdded = 0;
            iIgnored = 0;
            iRenamed = 0;

            bool bRet;
            bRet = false;

            // Reset so that a line left open when an earlier run stopped does not capture points
            // from this file.
            m_bIsALine = false;

            try
            {
                srPoints = new System.IO.StreamReader(m_fileName);

                System.IO.FileInfo fi = new System.IO.FileInfo(m_fileName);
                // The file size in bytes is the denominator of the progress estimate.
                total = fi.Length;

                string sLine;
                sLine = srPoints.ReadLine();

                while (sLine != null)
                {
                    // se incrementa las lineas leidas
                    count++;
                    // se incrementa la globalidad de lo vasto que es el fichero en
                    // tamaño consumido... mas o menos
                    global += sLine.Length + 2;

                    // global estimates the bytes consumed as characters plus two for a CRLF
                    // terminator, so the percentage is approximate. It is reported every 10th
                    // line: with total 5000 and ten 48-character lines, global is 500 and the
                    // handler gets 10.
                    if (((count % 10) == 0) && (ah != null))
                    {
                        ah(
                            (int)((100d * global) / total));
                    }

                    // Empty lines are skipped. Lines that match no record code, including short
                    // ones, are skipped as well.
                    if (sLine.Length > 0)
                    {
                        // Only this record type changes iAdded or iIgnored; a line that starts
                        // with " 05" but is too short or cannot be parsed counts as ignored.
                        if (sLine.StartsWith(" 05", StringComparison.Ordinal)) //Punto
                        {
                            ReadKOFLine(
                                addPointProc,
                                sLine,
                                ref iAdded,
                                ref iRenamed,
                                ref iIgnored);

                        }
                        else if (sLine.StartsWith(" 09_91", StringComparison.Ordinal) || sLine.StartsWith(" 09 91", StringComparison.Ordinal))
                        {
                            // Both underscore and space spellings open a line. A second opening
                            // record before a close keeps adding to the same lists.
                            m_bIsALine = true;
                        }
                        else if (sLine.StartsWith(" 09_99", StringComparison.Ordinal) || sLine.StartsWith(" 09 99", StringComparison.Ordinal))
                        {
                            // A close with no open line sends nothing. Otherwise the gathered
                            // points and IDs go to the polyline callback with an empty
                            // designation.
                            if (m_bIsALine == true)
                            {
                                // antes de terminar de añadir la linea hay ya añadir la referencia a los puntos
                                addPolylineProc(
                                    m_lstPoints,
                                    m_lstIDs,
                                    "");

                                // se limpian estruturas de linea
                                m_lstPoints.Clear();
                                // The same list objects are then reused for the next line.
                                m_lstIDs.Clear();
                            }

                            m_bIsALine = false;
                        }
                    }
                    // leer siguiente línea
                    sLine = srPoints.ReadLine();
                }

                // Reached only after the whole file has been read; the out counts hold the totals.
                bRet = true;
            }
            catch (System.Exception eee)
            {
                // Any exception from opening, reading or the callbacks ends the import with false
                // and a toast. The out counts keep the values reached before the failure.
                bRet = false;
                Toast.MakeText(m_context, "ImpExpKOF - ImportPoints" + Common.CRCR + eee.Message, Android.Widget.ToastLength.Long).Show();
            }
            finally
            {
                // finalizacion de la progress bar
                if (ah != null)
                {
                    // Handlers receive 100 whether the import succeeded or failed.
                    ah(100);
                }

                // cierre stream
                if (srPoints != null)
                {
                    srPoints.Close();
                }
            }
            return bRet;
        }
        #endregion

        #region ReadKOFLine
        /// <summary>
        /// Se lee un punto del fichero de puntos
        /// </summary>
        private void ReadKOFLine(
            TExternal_AddPoint addPointProc,
            string sLine,
            ref int iAdded,
            ref int iRenamed,
            ref int iIgnored)
        {
            // Parses a " 05" record by fixed columns: name 4–13, designation 15–23, first
            // coordinate 25–35, second coordinate 37–47, elevation 49–56, with single separators
            // at 14, 24, 36 and 48.
            bool bError = false;
            XYZPoint punto;
            punto = new XYZPoint();
            string sName = "";

            // el valor por el momento no se renomabra
            string sDesignation = "";

            // para poder leer una cota es necesario llegar a la longitud indicada
            if (sLine.Length >= (4 + 10 + 1 + 9 + 1 + 11 + 1 + 11))
            {
                // 48 characters are needed for both planar coordinates; a shorter line goes to the
                // else branch and is counted as ignored.
                sName = sLine.Substring(4, 10).Trim();
                sDesignation = sLine.Substring(4 + 10 + 1, 9).Trim();

                try
                {
                    // The first numeric column is stored as Y and the second as X, which matches
                    // Export writing Y before X.
                    punto.Y = Common.StringToDouble(sLine.Substring(
                        4 + 10 + 1 + 9 + 1,
                        11).Trim());
                    punto.X = Common.StringToDouble(sLine.Substring(
                        4 + 10 + 1 + 9 + 1 + 11 + 1,
                        11).Trim());

                    // la cota es opcional
                    if (sLine.Length >= (4 + 10 + 1 + 9 + 1 + 11 + 1 + 11 + 1 + 8))
                    {
                        // The elevation is read only when the line reaches 57 characters (48 +
                        // separator + 8).
                        punto.Z.Value = Common.StringToDouble(sLine.Substring(
                            4 + 10 + 1 + 9 + 1 + 11 + 1 + 11 + 1,
                            8).Trim());
                        punto.Z.IsValue = true;
                    }
                    else
                    {
                        // Without an elevation, Z is 0 and marked as absent, which lets later code
                        // tell it apart from a real 0.
                        punto.Z.Value = 0;
                        punto.Z.IsValue = false;
                    }
                }
                catch
                {
                    // Any exception while converting a coordinate makes the whole record ignored;
                    // no point is added.
                    bError = true;
                }
            }
            else
            {
                bError = true;
            }

            if (!bError)
            {
                bool hubo_roboclon;

                hubo_roboclon = false;

                // The point is added with a zeroed GPSPosition and empty extra strings; the
                // returned ID is the one later passed with the line.
                uint id_punto = addPointProc(
                    sName,
                    sDesignation,
                    "",
                    "",
                    punto,
                    true,
                    new GPSPosition(0, 0, 0),
                    "",
                    false,
                    out hubo_roboclon);

                // ampliacion finales 2018
                if (m_bIsALine == true)
                {
                    // Only while a line is open; a point inside a line is still added and counted
                    // like any other.
                    m_lstPoints.Add(punto);
                    m_lstIDs.Add(id_punto);
                }

                // si el punto ha repetido nombre
                if (hubo_roboclon)
                {
                    // A renamed point is also counted in iAdded, so iRenamed never exceeds iAdded.
                    iRenamed = iRenamed + 1;
                }

                // se añadido
                iAdded = iAdded + 1;
            }
            else
            {
                // se ignora
                iIgnored = iIgnored + 1;
            }
        }
        #endregion

        #region Export
        /// <summary>
        /// Export al formato KOF
        /// </summary>
        public bool Export(
            TExternal_PointCount pPointCountFunc,
            TExternal_ExportPoint pExportPointFunc,
            bool XYOrder,
            TExternal_SurveyDrawingEntitiesCount pSurveyDrawingEntitiesCount,
            TExternal_GetSurveyDrawingEntity pGetSurveyDrawingEntity,
            TExternal_PointType pPointType,
            TExternal_FindPointByID pFindPointByID
            )
        {
            // Exports in two passes: drawing entities become " 09_91" … " 09_99" blocks of point
            // records, then every buffer point not already written inside a block is written, from
            // the last index down to 0.
            StreamWriter sw;
            sw = null;

            bool bRet;
            bRet = false;

            m_pPointCountFunc = pPointCountFunc;
            m_pExportPointFunc = pExportPointFunc;

            // With either of these two callbacks null, no file is opened, no progress is reported
            // and false is returned. The other callbacks are not checked; calling a null one
            // throws inside the try, and the method returns false.
            if (m_pPointCountFunc != null && m_pExportPointFunc != null)
            {
                try
                {
                    // Creates the file or overwrites an existing one.
                    sw = new System.IO.StreamWriter(m_fileName);

                    int totalMuestras;
                    totalMuestras = m_pPointCountFunc(false);

                    XYZPoint punto;
                    punto = new XYZPoint();

                    GPSPosition GPS;
                    GPS = new GPSPosition();

                    bool bIsValidGPS;
                    bool bIsHz;
                    bool bIsCorr;
                    bool bIsGNSS;

                    string sPunto;
                    string sDescrip;
                    string sAlf;
                    string sObs;

                    sPunto = "";
                    sDescrip = "";
                    sObs = "";

                    System.Text.StringBuilder strline;
                    strline = new System.Text.StringBuilder();

                    XYZPoint[] p_XYZPoints;
                    uint[] p_pointIDs;
                    double[] p_pParams;
                    Android.Graphics.Color p_color;
                    int p_iSurveyPointID;

                    // IDs written inside entity blocks. Only the second pass checks this list, so
                    // a point shared by several entities is written under each of them.
                    List<uint> alPointsIDsAdded = new List<uint>();

                    bool p_bIsClosed;
                    string p_sDesignation;
                    int p_iPointType;
                    uint p_iPointID;
                    DateTime p_timestamp;

                    int iSurveyrawingEntitiesCount = pSurveyDrawingEntitiesCount();
                    if (iSurveyrawingEntitiesCount > 0)
                    {
                        for (int iSurveyDrawingEntityIndex = 0; iSurveyDrawingEntityIndex < iSurveyrawingEntitiesCount; iSurveyDrawingEntityIndex++)
                        {
                            p_XYZPoints = null;
                            p_pointIDs = null;
                            // An entity the callback rejects is skipped without writing any block.
                            if (pGetSurveyDrawingEntity(
                                iSurveyDrawingEntityIndex,
                                out p_XYZPoints,
                                out p_pParams,
                                out p_pointIDs,
                                out p_color,
                                out p_bIsClosed,
                                out p_sDesignation,
                                out p_iSurveyPointID,
                                out p_iPointID))
                            {
                                // cabecera de las lineas
                                sw.Write(" 09_91" + Common.CR);

                                // para cada punto de la linea se presenta su información
                                for (int i = 0; i < p_XYZPoints.Length; i++)
                                {
                                    // Each ID is mapped to its buffer index, and the record is
                                    // built from the buffer's data rather than from p_XYZPoints.
                                    // The loop runs over p_XYZPoints.Length but indexes
                                    // p_pointIDs, so both arrays must have the same length.
                                    int iPoint = pFindPointByID(p_pointIDs[i], false);
                                    pExportPointFunc(
                                        iPoint,
                                        out sPunto,
                                        out sAlf,
                                        out sDescrip,
                                        out punto,
                                        out GPS,
                                        out bIsValidGPS,
                                        out bIsHz,
                                        out sObs,
                                        out bIsCorr,
                                        out bIsGNSS);

                                    alPointsIDsAdded.Add(p_pointIDs[i]);

                                    // Names are truncated to 10 characters and then padded to fill
                                    // the name column.
                                    if (sPunto.Length > 10)
                                    {
                                        sPunto = sPunto.Substring(0, 10);
                                    }

                                    // Record layout: " 05 ", name (10), space, designation (9),
                                    // space, Y (11), space, X (11), space, Z (8), 57 characters in
                                    // all. For example, Y 1234.5 is written as "1234.500",
                                    // right-aligned in 11 columns. Columns stay aligned only while
                                    // each value fits its width, because PadLeft pads but never
                                    // truncates.
                                    strline.Length = 0;
                                    strline.Append(" ");
                                    strline.Append("05");
                                    strline.Append(" ");
                                    strline.Append(sPunto.PadRight(10));
                                    strline.Append(" ");
                                    strline.Append((sAlf.Length > 9 ? sAlf.Substring(0, 9) : sAlf).PadRight(9)); // designación
                                    strline.Append(" ");

                                    strline.Append(punto.Y.ToString("F3", Common.nfs.nfi).PadLeft(11));
                                    strline.Append(" ");
                                    strline.Append(punto.X.ToString("F3", Common.nfs.nfi).PadLeft(11));
                                    strline.Append(" ");
                                    // Z.Value is written whether or not IsValue is set, so a point
                                    // without an elevation appears as 0.000 and is read back as a
                                    // present elevation.
                                    strline.Append(punto.Z.Value.ToString("F3", Common.nfs.nfi).PadLeft(8));

                                    sw.Write(strline.ToString() + Common.CR);
                                }

                                // cierre de la linea
                                sw.Write(" 09_99" + Common.CR);
                            }
                        }
                    }

                    bRet = true;

                    int iProgressStep = 0;

                    // Walks from the last index to 0 and reports every tenth index. With
                    // totalMuestras 25, index 20 is step 5 (20%), index 10 is step 15 (60%), and
                    // index 0 is step 25 (100%).
                    for (int iIndex = totalMuestras - 1; iIndex >= 0; iIndex--)
                    {
                        iProgressStep++;

                        if (((iIndex % 10) == 0) && (ah != null))
                        {
                            ah(
                                (int)((100d * iProgressStep) / totalMuestras));
                        }

                        bool bIsUpdated;

                        pPointType(false, iIndex, out p_iPointType, out p_iPointID, out bIsUpdated, out p_timestamp);
                        // Skips points already written inside an entity block.
                        if (!alPointsIDsAdded.Contains(p_iPointID))
                        {
                            pExportPointFunc(
                                iIndex,
                                out sPunto,
                                out sAlf,
                                out sDescrip,
                                out punto,
                                out GPS,
                                out bIsValidGPS,
                                out bIsHz,
                                out sObs,
                                out bIsCorr,
                                out bIsGNSS);

                            // This pass drops GNSS and corrected points; the entity pass does not
                            // apply this filter.
                            if (!bIsGNSS && !bIsCorr)
                            {
                                if (sAlf.Length == 0)
                                {
                                    // An empty designation becomes "0" only in this pass; inside
                                    // entity blocks it stays blank.
                                    sAlf = "0";
                                }

                                if (sPunto.Length > 10)
                                {
                                    sPunto = sPunto.Substring(0, 10);
                                }

                                strline.Length = 0;
                                strline.Append(" ");
                                strline.Append("05");
                                strline.Append(" ");
                                strline.Append(sPunto.PadRight(10));
                                strline.Append(" ");
                                strline.Append((sAlf.Length > 9 ? sAlf.Substring(0, 9) : sAlf).PadRight(9)); // designación
                                strline.Append(" ");

                                strline.Append(punto.Y.ToString("F3", Common.nfs.nfi).PadLeft(11));
                                strline.Append(" ");
                                strline.Append(punto.X.ToString("F3", Common.nfs.nfi).PadLeft(11));
                                strline.Append(" ");
                                strline.Append(punto.Z.Value.ToString("F3", Common.nfs.nfi).PadLeft(8));

                                sw.Write(strline.ToString() + Common.CR);
                            }
                        }
                    }

                    bRet = true;
                }
                catch
                {
                    // Unlike ImportPoints, failures here show no toast; the caller only sees
                    // false.
                    bRet = false;
                }
                finally
                {
                    // finalizacion de la progress bar
                    if (ah != null)
                    {
                        // Runs only when both required callbacks were present, because this try
                        // block sits inside that check.
                        ah(100);
                    }

                    if (sw != null)
                    {
                        sw.Close();
                    }
                }
            }

            return bRet;
        }
        #endregion
    }
    #endregion
}
