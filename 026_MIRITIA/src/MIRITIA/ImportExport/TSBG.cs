/*
 * Writes and reads an SBG Object Text coordinate document (.geo) through callbacks supplied by the
 * caller, so the class itself keeps only the file name, the Android context and the progress
 * event. Export makes two passes over the survey drawing entities. The first pass counts their
 * vertices and collects the vertex point IDs. It then writes a header, a PointList block of
 * standalone points and a LineList block with one Line per entity. ImportPoints reads the file
 * line by line, tracking whether it is inside a point section or a Line block. It adds points it
 * cannot find by name and hands each finished Line to the polyline callback.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;


using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
    public class TSBG
    {
        /// <summary>
        /// Dialog filter made of description|pattern pairs; the three pairs differ only in the
        /// letter case of the extension, so files named .geo, .Geo or .GEO all match.
        /// </summary>
        public const string DEFAULT_FILTER =
            "File GEO (*.geo)|*.geo|File GEO (*.geo)|*.Geo|File GEO (*.GEO)|*.GEO";
        public const string DEFAULT_EXT = ".geo";

        /// <summary>
        /// Used only by ImportPoints, to show a toast with the exception message when reading
        /// fails.
        /// </summary>
        Android.Content.Context m_context;
        /// <summary>
        /// Path that Export overwrites and ImportPoints reads; each call opens the file anew.
        /// </summary>
        string m_sFileName;
        string m_sDocumentName;

        /// <summary>
        /// Receives percentages from 0 to 100; when nothing is subscribed, no progress is reported.
        /// </summary>
        public event UpdateProgressProc OnSetProgressBar;

        /// <summary>
        /// Set from the arguments at the start of each Export call; they are null until Export
        /// runs.
        /// </summary>
        TExternal_PointCount m_pPointCountFunc;
        TExternal_ExportPoint m_pExportPointFunc;

        public TSBG(Android.Content.Context context, string fileName)
        {
            m_context = context;
            m_sFileName = fileName;
            OnSetProgressBar = null;
            m_pPointCountFunc = null;
            m_pExportPointFunc = null;
        }

        /// <summary>
        /// Only computed points that are neither centres nor control points are exported. Points
        /// that are polyline vertices go under their line in LineList and not again in PointList.
        /// Returns false when an error stops the export part way.
        /// </summary>
        public bool Export(
            TExternal_PointCount pPointCountFunc, TExternal_ExportPoint pExportPointFunc,
            bool XYOrder,
            TExternal_SurveyDrawingEntitiesCount pSurveyDrawingEntitiesCount, TExternal_GetSurveyDrawingEntity pGetSurveyDrawingEntity,
            TExternal_PointType pPointType, TExternal_FindPointByID pFindPointByID,
            TExternal_IsArcSurveyDrawingEntity pIsArcSurveyDrawingEntity)
        {
            // Becomes false only when an exception is caught; when either point callback is null,
            // nothing is written and true is still returned.
            bool bRet = true;
            StreamWriter oStringToIO = null;

            m_pPointCountFunc = pPointCountFunc;
            m_pExportPointFunc = pExportPointFunc;

            if ((m_pPointCountFunc != null) && (m_pExportPointFunc != null))
            {
                try
                {
                    // Creates or overwrites the file; every record below goes through this writer,
                    // which is closed in the finally block.
                    oStringToIO = new StreamWriter(m_sFileName);

                    int iPointCount;
                    XYZPoint pPoint = new XYZPoint();
                    GPSPosition pPositionWGS84 = new GPSPosition();
                    bool bPointIsTemporary;
                    bool bPointIsCenter, bPointIsControl;
                    string sPointName, sPointCode, sPointRemark;
                    string sPointCoordSysDescr = "";
                    StringBuilder oStringBuilder = new StringBuilder();
                    // rilevamenti poligonali
                    XYZPoint[] XYZPolylinePoints;
                    double[] dAccuracyVec;
                    uint[] uPolylineVertexPointID;
                    Android.Graphics.Color colEntityColor;
                    int iEntityReference;
                    uint uEntityID;//ID POLILINEA
                    // Filled in the first pass, before any point is examined, so the PointList
                    // pass can leave out every vertex; a point shared by two polylines is added
                    // twice, which Contains tolerates.
                    List<uint> listDiscardedPointsInPolylines = new List<uint>(); //lista degli ID dei punti che fanno parte di polilinee
                    // Nothing assigns these, so the Author, Company, Serial and Description header
                    // entries are written as empty quoted strings.
                    string sTXTUser = "";
                    string sTXTCompany = "";
                    string sTXTSerial = "";
                    string sTXTDescription = "";
                    //dati per il formato SBG richiesti dal programma
                    int iTotalEntitiesNumber;
                    DateTime tPointDate;
                    bool bPointInUse, bPointIsRaw, bPointIsComputed;
                    uint uPointID;
                    int iPointReference;
                    double dDistancePolylinePointToArcCenter = 0;
                    // Progress denominator: every polyline vertex plus every standalone point kept
                    // for PointList. Vertices later dropped by the LineList filter still count, so
                    // the bar can stay below 100 until the finally block sets it.
                    int iTotalExportableEntitiesNumber = 0;
                    int iProcessedExportBarEntities = 0;
                    // Buffers the PointList rows, so the total is known before the first row is
                    // written and progress can be computed from it.
                    List<SBGPoint> xpadPolylinesNo_Arc = new List<SBGPoint>();
                    //determina il numero di rilevamenti poligonali selezionabili
                    iTotalEntitiesNumber = pSurveyDrawingEntitiesCount();

                    if (iTotalEntitiesNumber > 0)
                    {
                        for (int k = 0; k < iTotalEntitiesNumber; k++)
                        {
                            XYZPolylinePoints = null;

                            // m indexes both XYZPolylinePoints and uPolylineVertexPointID, so the
                            // ID array must be at least as long as the point array; entities for
                            // which the callback returns false add nothing.
                            if (pGetSurveyDrawingEntity(k, out XYZPolylinePoints, out dAccuracyVec, out uPolylineVertexPointID, out colEntityColor, out bPointIsTemporary, out sPointRemark, out iEntityReference,
                                out uEntityID))
                            {
                                for (int m = 0; m < XYZPolylinePoints.Length; m++)
                                {
                                    iTotalExportableEntitiesNumber++;

                                    listDiscardedPointsInPolylines.Add(uPolylineVertexPointID[m]);
                                }
                            }
                        }
                    }

                    // determina il numero di punti selezionabili
                    iPointCount = pPointCountFunc(false);
                    // Walks indices from last to first, so PointList rows appear in reverse index
                    // order; pPointType is called here only to obtain the point ID for the discard
                    // check.
                    for (int i = iPointCount - 1; i >= 0; i--)
                    {
                        pPointType(false, i, out iPointReference, out uPointID, out bPointInUse, out tPointDate);
                        //points belonging to a polyline are not listed here
                        if (!listDiscardedPointsInPolylines.Contains(uPointID))
                        {
                            m_pExportPointFunc(i, out sPointName, out sPointCode, out sPointRemark, out pPoint, out pPositionWGS84,
                                out bPointIsRaw, out bPointIsComputed, out sPointCoordSysDescr, out bPointIsCenter, out bPointIsControl);
                            if (!bPointIsCenter)
                            {
                                if (bPointIsComputed && (!bPointIsControl))
                                {
                                    iTotalExportableEntitiesNumber++;

                                    // The second and third out values of the export callback fill
                                    // the code and remark columns, and the special-code column is
                                    // left empty.
                                    SBGPoint pt = new SBGPoint(sPointName, pPoint.X, pPoint.Y, pPoint.Z.Value, sPointCode, "", sPointRemark);
                                    xpadPolylinesNo_Arc.Add(pt);
                                }
                            }
                        }
                    }

                    if (this.OnSetProgressBar != null)
                    {
                        // Reset to 0 only after both counting passes, since those passes write
                        // nothing to the file.
                        OnSetProgressBar(0);
                    }

                    //-- FILE HEADER ------------------------------------------------------------

                    oStringBuilder.Append("FileHeader \"SBG Object Text v2.01\",\"Coordinate Document\"");
                    // Each record is built in the StringBuilder, written with Common.CR appended,
                    // and cleared by setting Length to 0 for the next record.
                    oStringToIO.Write(oStringBuilder.ToString() + MIRITIA.Core.Common.CR);
                    oStringBuilder.Length = 0;

                    oStringBuilder.Append("begin");
                    oStringToIO.Write(oStringBuilder.ToString() + Common.CR);
                    oStringBuilder.Length = 0;

                    oStringBuilder.Append("      FileInfo \"Application\",\"X-PAD Survey\"");
                    oStringToIO.Write(oStringBuilder.ToString() + Common.CR);
                    oStringBuilder.Length = 0;

                    oStringBuilder.Append("      FileInfo \"Author\",\"" + sTXTUser + "\"");
                    oStringToIO.Write(oStringBuilder.ToString() + Common.CR);
                    oStringBuilder.Length = 0;

                    oStringBuilder.Append("      FileInfo \"Company\",\"" + sTXTCompany + "\"");
                    oStringToIO.Write(oStringBuilder.ToString() + Common.CR);
                    oStringBuilder.Length = 0;

                    oStringBuilder.Append("      FileInfo \"Serial\",\"" + sTXTSerial + "\"");
                    oStringToIO.Write(oStringBuilder.ToString() + Common.CR);
                    oStringBuilder.Length = 0;

                    oStringBuilder.Append("      FileInfo \"Description\",\"" + sTXTDescription + "\"");
                    oStringToIO.Write(oStringBuilder.ToString() + Common.CR);
                    oStringBuilder.Length = 0;

                    oStringBuilder.Append("end");
                    oStringToIO.Write(oStringBuilder.ToString() + Common.CR);
                    oStringBuilder.Length = 0;

                    //-- POINT LIST ------------------------------------------------------------

                    oStringBuilder.Append("PointList");
                    oStringToIO.Write(oStringBuilder.ToString() + MIRITIA.Core.Common.CR);
                    oStringBuilder.Length = 0;

                    oStringBuilder.Append("begin");
                    oStringToIO.Write(oStringBuilder.ToString() + Common.CR);
                    oStringBuilder.Length = 0;

                    foreach (SBGPoint xpt in xpadPolylinesNo_Arc)
                    {
                        // Row layout is name, Y, X, Z, code, special code, remark, with each
                        // coordinate fixed to three decimals through Common.nfs.nfi. For X=1000.5,
                        // Y=2000.25, Z=10 the row reads Point "name",2000.250,1000.500,10.000,...
                        // ImportPoints passes the third field before the second to XYZPoint to
                        // restore the order.
                        oStringBuilder.Append("      Point \"" + xpt.sName + "\"," + xpt.dY.ToString("F3", MIRITIA.Core.Common.nfs.nfi) + "," + xpt.dX.ToString("F3", MIRITIA.Core.Common.nfs.nfi) + "," + xpt.dZ.ToString("F3", MIRITIA.Core.Common.nfs.nfi) + ",\"" + xpt.sCode + "\",\"" + xpt.sSpecialCode + "\",\"" + xpt.sRemark + "\"");
                        oStringToIO.Write(oStringBuilder.ToString() + MIRITIA.Core.Common.CR);
                        oStringBuilder.Length = 0;
                        iProcessedExportBarEntities++;
                        // Reports every tenth written row: with 25 exportable entities, the tenth
                        // row sends 40 and the twentieth sends 80.
                        if ((iProcessedExportBarEntities % 10) == 0 && this.OnSetProgressBar != null) //10 progress step
                        {
                            OnSetProgressBar((int)(100.0 * iProcessedExportBarEntities / iTotalExportableEntitiesNumber));
                        }
                    }

                    oStringBuilder.Append("end");
                    oStringToIO.Write(oStringBuilder.ToString() + Common.CR);
                    oStringBuilder.Length = 0;

                    //-- LINE LIST ------------------------------------------------------------

                    oStringBuilder.Append("LineList");
                    oStringToIO.Write(oStringBuilder.ToString() + Common.CR);
                    oStringBuilder.Length = 0;

                    oStringBuilder.Append("begin");
                    oStringToIO.Write(oStringBuilder.ToString() + Common.CR);
                    oStringBuilder.Length = 0;
                    //scorre i rilevamenti selezionabili
                    if (iTotalEntitiesNumber > 0)
                    {
                        // Second pass over the same indices; the entity callback must return the
                        // same entities as in the counting pass for the vertex lists to match.
                        for (int k = 0; k < iTotalEntitiesNumber; k++)
                        {
                            XYZPolylinePoints = null;

                            if (pGetSurveyDrawingEntity(k, out XYZPolylinePoints, out dAccuracyVec, out uPolylineVertexPointID, out colEntityColor, out bPointIsTemporary, out sPointRemark, out iEntityReference,
                                out uEntityID))
                            {
                                // Lines are numbered k+1 from the entity index, not from
                                // uEntityID, so an index whose callback returns false leaves a
                                // gap. The second field is 1 for a temporary entity and 0
                                // otherwise, and the third is the entity remark.
                                oStringBuilder.Append("      Line \"" + Convert.ToString(k + 1) + "\"," + (bPointIsTemporary ? "1" : "0") + ",\"" + sPointRemark + "\"");
                                oStringToIO.Write(oStringBuilder.ToString() + Common.CR);
                                oStringBuilder.Length = 0;

                                oStringBuilder.Append("      begin");
                                oStringToIO.Write(oStringBuilder.ToString() + Common.CR);
                                oStringBuilder.Length = 0;

                                oStringBuilder.Append("            PointList");
                                oStringToIO.Write(oStringBuilder.ToString() + Common.CR);
                                oStringBuilder.Length = 0;

                                oStringBuilder.Append("            begin");
                                oStringToIO.Write(oStringBuilder.ToString() + Common.CR);
                                oStringBuilder.Length = 0;

                                for (int m = 0; m < XYZPolylinePoints.Length; m++)
                                {
                                    // Each vertex is resolved from its ID back to a point index
                                    // and exported through the same callback as standalone points.
                                    // It therefore passes the same centre/computed/control filter,
                                    // and a vertex that fails it is left out of the line.
                                    iPointReference = pFindPointByID(uPolylineVertexPointID[m], false);
                                    m_pExportPointFunc(iPointReference, out sPointName, out sPointCode, out sPointRemark, out pPoint, out pPositionWGS84,
                                        out bPointIsRaw, out bPointIsComputed, out sPointCoordSysDescr, out bPointIsCenter, out bPointIsControl);
                                    if (!bPointIsCenter)
                                    {
                                        if (bPointIsComputed && (!bPointIsControl))
                                        {
                                            //determina se nel vertice c'e' un arco da inserire (mai sul primo vertice)
                                            bool bIsArc = (m != 0) && pIsArcSurveyDrawingEntity(k, m, out dDistancePolylinePointToArcCenter);

                                            // On an arc vertex the special code becomes R and the
                                            // remark column carries the distance to the arc centre
                                            // with three decimals, so 12.3456 is written as
                                            // 12.346; otherwise the point's own remark is written.
                                            SBGPoint pt = new SBGPoint(sPointName, pPoint.X, pPoint.Y, pPoint.Z.Value, sPointCode, bIsArc ? "R" : "", bIsArc ? dDistancePolylinePointToArcCenter.ToString("F3", MIRITIA.Core.Common.nfs.nfi) : sPointRemark);
                                            // Same column layout as the PointList rows, indented
                                            // one level deeper inside the Line's nested PointList
                                            // block.
                                            oStringBuilder.Append("                  Point \"" + pt.sName + "\"," + pt.dY.ToString("F3", MIRITIA.Core.Common.nfs.nfi) + "," + pt.dX.ToString("F3", MIRITIA.Core.Common.nfs.nfi) + "," + pt.dZ.ToString("F3", MIRITIA.Core.Common.nfs.nfi) + ",\"" + pt.sCode + "\",\"" + pt.sSpecialCode + "\",\"" + pt.sRemark + "\"");
                                            oStringToIO.Write(oStringBuilder.ToString() + MIRITIA.Core.Common.CR);
                                            oStringBuilder.Length = 0;
                                            iProcessedExportBarEntities++;
                                            if ((iProcessedExportBarEntities % 10) == 0 && this.OnSetProgressBar != null) //10 progress step
                                            {
                                                OnSetProgressBar((int)(100.0 * iProcessedExportBarEntities / iTotalExportableEntitiesNumber));
                                            }
                                        }
                                    }
                                }

                                // Closes the nested PointList and then the Line; ImportPoints
                                // relies on these two end lines, the first to leave the point
                                // section and the second to submit the polyline.
                                oStringBuilder.Append("            end");
                                oStringToIO.Write(oStringBuilder.ToString() + Common.CR);
                                oStringBuilder.Length = 0;

                                oStringBuilder.Append("      end");
                                oStringToIO.Write(oStringBuilder.ToString() + Common.CR);
                                oStringBuilder.Length = 0;

                            }

                        }
                    }

                    oStringBuilder.Append("end");
                    oStringToIO.Write(oStringBuilder.ToString() + Common.CR);
                    oStringBuilder.Length = 0;

                }
                catch
                {
                    // Any exception, including one from a callback, ends the export here; the rows
                    // already written stay in the file and the caller only sees false.
                    bRet = false;
                }
                finally
                {
                    // Progress is forced to 100 whether the export finished or failed, and closing
                    // the writer flushes the buffered rows.
                    if (this.OnSetProgressBar != null)
                        OnSetProgressBar(100);

                    if (oStringToIO != null)
                        oStringToIO.Close();
                }
            }

            return bRet;
        }

        /// <summary>
        /// Returns false only when an exception is caught, after showing its message in a toast. A
        /// point whose name findPointByNameProc already finds is not added, but its number is still
        /// used if it belongs to a Line. iRenamed counts added points for which addPointProc sets
        /// its out flag.
        /// </summary>
        public bool ImportPoints(
             TExternal_AddPoint addPointProc,
             TExternal_AddSurveyPolyline addPolylineProc,
             TExternal_FindPointByName findPointByNameProc,
             out int iAdded, out int iIgnored, out int iRenamed)
        {
            iAdded = 0;
            iIgnored = 0;
            iRenamed = 0;

            // iBytesRead estimates the read position for progress, since StreamReader does not
            // report one per line.
            int iLineCount = 0, iBytesRead = 0;

            bool bRet = true;
            bool bPointSection = false;
            bool bPolyLineSection = false;

            bool bGetLine;
            // Per-polyline buffers, replaced with new lists at every Line header so each polyline
            // receives only its own vertices.
            List<XYZPoint> RawPoints = new List<XYZPoint>();
            List<uint> PointIDS = new List<uint>();

            // Opened before the try block, so a missing file throws to the caller instead of
            // producing a toast.
            StreamReader oIOToString = new StreamReader(m_sFileName);

            try
            {
                System.IO.FileInfo pFileInfo = new System.IO.FileInfo(m_sFileName);
                long FileLenth = pFileInfo.Length;

                // Remark of the current Line header, passed to addPolylineProc when that Line
                // ends.
                string syList = "";
                string sLine = oIOToString.ReadLine();
                while (sLine != null)
                {
                    iLineCount++;
                    // Adds two per line for a CR LF ending: in a 1000-byte file, ten lines of 48
                    // characters give 500, and the progress call at the tenth line sends 50.
                    iBytesRead += sLine.Length + 2;

                    if ((iLineCount % 10) == 0 && this.OnSetProgressBar != null) //10 progress step
                    {
                        OnSetProgressBar((int)(100.0 * iBytesRead / FileLenth));
                    }

                    bGetLine = true;

                    // Keywords are matched on trimmed, upper-cased text, so indentation and case
                    // do not matter; the nested PointList inside a Line also sets bPointSection,
                    // which the vertex branch below depends on.
                    if (sLine.Trim().ToUpper() == "POINTLIST")
                    {
                        bPointSection = true;
                        bGetLine = false;
                    }
                    else if ((sLine.Trim().ToUpper().StartsWith("LINE")) && (sLine.Trim().ToUpper() != "LINELIST"))
                    {
                        bPolyLineSection = true;
                        bGetLine = true;

                        RawPoints = new List<XYZPoint>();
                        PointIDS = new List<uint>();
                    }
                    else if (sLine.Trim().ToUpper() == "BEGIN")
                    {
                        bGetLine = false;
                    }
                    else if (sLine.Trim().ToUpper() == "END")
                    {
                        // An end closes the innermost open section, checking the point section
                        // first. The nested PointList end inside a Line therefore clears
                        // bPointSection, and the Line's own end then closes the polyline. Ends
                        // outside any section, such as those after FileHeader and LineList, change
                        // nothing.
                        bGetLine = false;

                        if (bPointSection)
                        {
                            bPointSection = false;
                        }
                        else if (bPolyLineSection)
                        {
                            bPolyLineSection = false;

                            // A Line is submitted only when it has vertices and each ID has its
                            // coordinates; a Line with no points is dropped.
                            if ((PointIDS.Count > 0) && (PointIDS.Count == RawPoints.Count))
                            {
                                addPolylineProc(RawPoints, PointIDS, syList);
                            }
                        }
                    }

                    // -------------

                    if (bGetLine)
                    {
                        if (bPointSection || bPolyLineSection)
                        {
                            // Field positions follow Export's layout: 0 keyword and name, 1 Y, 2
                            // X, 3 Z, 4 code, 5 special code, 6 remark.
                            string[] asSplit = sLine.Split(',');
                            uint puPointProgNr = 0;
                            XYZPoint pPoint = new XYZPoint();
                            // Needs at least seven fields; shorter lines in a point section add no
                            // point.
                            if (bPointSection && asSplit.Length > 6) //-- POINTLIST ---------------------
                            {
                                bool bIsTemporary;
                                string sPointName = asSplit[0].Trim();
                                // Removes the six characters of "Point " from the trimmed first
                                // field before stripping quotes; if nothing follows them, the name
                                // becomes empty.
                                if (sPointName.Length > 6)
                                    sPointName = sPointName.Substring(6);
                                else
                                    sPointName = "";
                                sPointName = sPointName.Replace("\"", "");
                                string sPointCode = asSplit[4].Trim().Replace("\"", "");
                                // The remark field is passed to addPointProc as its third
                                // argument; the special-code field is not read.
                                string sPointSPCDV1 = asSplit[6].Trim().Replace("\"", "");

                                pPoint = new XYZPoint(Common.StringToDouble(asSplit[2].Trim()), Common.StringToDouble(asSplit[1].Trim()), Common.StringToDouble(asSplit[3].Trim()), true);
                                // When the name is found, the number returned by the lookup is
                                // kept, so Line vertices can refer to existing points; a new point
                                // takes the number returned by addPointProc.
                                if (!findPointByNameProc(sPointName, true, true, out puPointProgNr))
                                {
                                    puPointProgNr = addPointProc(sPointName, sPointCode, sPointSPCDV1, "", pPoint, true, new GPSPosition(0d, 0d, 0d), "", false, out bIsTemporary);
                                    iAdded++;
                                    if (bIsTemporary)
                                    {
                                        iRenamed++;
                                    }
                                }
                            }

                            // Inside a Line block, the header line sets the remark, and a point
                            // line appends the number and coordinates parsed just above; a point
                            // row with three to six fields appends a zero number and an empty
                            // XYZPoint.
                            if (bPolyLineSection && asSplit.Length > 2) //-- LINELIST ---------------------
                            {
                                if (asSplit[0].Trim().ToUpper().StartsWith("LINE"))
                                {
                                    // The third field of the Line header is its remark, written
                                    // there by Export.
                                    syList = asSplit[2].Trim().Replace("\"", "");
                                }
                                else if (bPointSection)
                                {
                                    PointIDS.Add(puPointProgNr);
                                    RawPoints.Add(pPoint);
                                }
                            }
                        }
                    }

                    sLine = oIOToString.ReadLine();
                }
            }
            catch (Exception ex)
            {
                bRet = false;
                Toast.MakeText(m_context, "ImpExpSBG - ImportPoints" + Common.CRCR + ex.Message, Android.Widget.ToastLength.Long).Show();
            }
            finally
            {
                // Progress is forced to 100 on success and on failure, and the reader is closed in
                // both cases.
                if (this.OnSetProgressBar != null)
                    OnSetProgressBar(100);

                if (oIOToString != null)
                    oIOToString.Close();
            }
            return bRet;
        }

        /// <summary>
        /// One output row of the SBG point format. Export fills it either from a standalone point
        /// or from a polyline vertex, then writes its fields in the order name, Y, X, Z, code,
        /// special code, remark.
        /// </summary>
        internal class SBGPoint
        {
            public string sName;
            public string sCode;
            public string sSpecialCode;
            public string sRemark;

            public double dX;
            public double dY;
            public double dZ;

            public SBGPoint()
            { }

            public SBGPoint(string sName, double dX, double dY, double dZ, string sCode, string sSpecialCode="", string sRemark="")
            {
                this.sName = sName;
                this.dX = dX;
                this.dY = dY;
                this.dZ = dZ;
                this.sCode = sCode;
                this.sSpecialCode = sSpecialCode;
                this.sRemark = sRemark;
            }
        }
    }
}
