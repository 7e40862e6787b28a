/*
 * Imports a road alignment from fixed-width text files through caller-supplied delegates: a
 * horizontal alignment from the given file, then a vertical profile from a file with the same path
 * and a different extension. ImportAlignments stores three callbacks and runs ReadHAL. ReadHAL
 * slices each accepted row into fields and emits elements that run from the previous row's point,
 * curvature and chainage to the next row. The alignment id it yields goes to ReadCLN, which
 * gathers profile points and hands them over in a single call. Both readers catch every exception
 * and return a resource-configured value instead.
 */
using System;
using System.IO;
using System.Collections.Generic;
using MIRITIA.Core;
using MIRITIA.ImportExport;
using Surveying;

namespace XPAD.Roads
{
    /// <summary>
    /// Rappresenta un asse stradale in codice Fiksu
    /// </summary>
    public class TFiksu
    {
        /// <summary>
        /// Pairs of description and wildcard pattern separated by bars, the layout that file dialog
        /// filters take; the three patterns differ only in the case of the extension.
        /// </summary>
        public const string FIKSU_FORMAT = "Fiksu file (*.ppm)|*.ppm|HAL file (*.ppm)|*.Ppm|HAL file (*.ppm)|*.PPM";

        /// <summary>
        /// File con definizione asse
        /// </summary>
        private string msXmlFile;

        /// <summary>
        /// Aggiunge un nuovo tracciato
        /// </summary>
        private MIRITIA.ImportExport.TAddAlignment mpAddAlignment;

        /// <summary>
        /// Aggiunge un elemento planimetrico
        /// </summary>
        private TAddHALElement mpAddHALElement;

        /// <summary>
        /// Aggiunge un gruppo di punti di un profilo altimetrico
        /// </summary>
        private TAddVALVertexesList mpAddVALVertList;

        /// <summary>
        /// Costruttore
        /// </summary>
        public TFiksu(string sXmlFile)
        {
            // Only the path is stored here; the callbacks stay null until ImportAlignments assigns
            // them, which it does before calling either reader.
            msXmlFile = sXmlFile;
            mpAddAlignment = null;
            mpAddHALElement = null;
            mpAddVALVertList = null;
        }

        /// <summary>
        /// Acquisisce il tracciato da file
        /// </summary>
        public void ImportAlignments(TAddAlignment pAddAlignment, TAddHALElement pAddHALElement, TAddVALVertexesList pAddVALVertList)
        {
            // When the file is missing, nothing is imported, no callback is stored and no error is
            // reported.
            if (File.Exists(msXmlFile))
            {
                mpAddAlignment = pAddAlignment;
                mpAddHALElement = pAddHALElement;
                mpAddVALVertList = pAddVALVertList;

                // The profile is read only when ReadHAL reports success, and it is attached to the
                // id ReadHAL returns, which may be one it just created.
                if (ReadHAL(out uint uId))
                {
                    ReadCLN(uId);
                }
            }
        }

        /// <summary>
        /// Legge asse orizzontale da file
        /// </summary>
        bool ReadHAL(out uint uId)
        {
            // The initial return value and alignment id come from resources; the id changes only
            // if it is zero and a row causes an alignment to be created.
            bool bRet = ResourceIds.GetInt(34220) != 0;
            uId = (uint)ResourceIds.GetInt(34224);
            if (File.Exists(msXmlFile))
            {
                string sRow;
                double dNewX, dNewY, dNewK, dNewProgr;
                double dNewAzimuthSottesa, dElementLen;
                // These hold the previous accepted row, which is the start of the next element.
                double dCurX = ResourceIds.GetDouble(34228);
                double dCurY = ResourceIds.GetDouble(34236);
                double dCurK = ResourceIds.GetDouble(34244);
                double dCurProgr = ResourceIds.GetDouble(34252);
                double dAzimuth = ResourceIds.GetDouble(34260);
                int iIndex = ResourceIds.GetInt(34268);
                StreamReader sr = null;
                try
                {
                    string sFilename = Path.GetFileNameWithoutExtension(msXmlFile);
                    sr = new StreamReader(msXmlFile);
                    sRow = sr.ReadLine();
                    while (sRow != null)
                    {
                        // Only rows of exactly the configured length are parsed; any other row is
                        // skipped and not counted.
                        if (sRow.Length == ResourceIds.GetInt(34272))
                        {
                            iIndex += ResourceIds.GetInt(34276);
                            // Fields are fixed-width substrings at configured starts and lengths,
                            // so a shifted column yields wrong numbers rather than an error.
                            string sProgr = sRow.Substring(ResourceIds.GetInt(34280), ResourceIds.GetInt(34284));
                            string sK = sRow.Substring(ResourceIds.GetInt(34288), ResourceIds.GetInt(34292));
                            string sZ = sRow.Substring(ResourceIds.GetInt(34296), ResourceIds.GetInt(34300));
                            string sY = sRow.Substring(ResourceIds.GetInt(34304), ResourceIds.GetInt(34308));
                            string sX = sRow.Substring(ResourceIds.GetInt(34312), ResourceIds.GetInt(34316));
                            string sRv = sRow.Substring(ResourceIds.GetInt(34320), ResourceIds.GetInt(34324));
                            //
                            dNewProgr = Common.StringToDouble(sProgr);
                            dNewK = Common.StringToDouble(sK);
                            // Z and Rv are parsed but their values are discarded; only a parse
                            // exception from them has any effect.
                            Common.StringToDouble(sZ);
                            dNewX = Common.StringToDouble(sX);
                            dNewY = Common.StringToDouble(sY);
                            Common.StringToDouble(sRv);
                            //
                            if (iIndex > ResourceIds.GetInt(34328))
                            {
                                // The alignment is created lazily on the first element, named
                                // after the file without its extension and starting at the current
                                // chainage; a file with too few rows creates nothing.
                                if (uId == 0)
                                {
                                    uId = mpAddAlignment(sFilename, dCurProgr);
                                }
                                //
                                Maths.Versore(dCurX, dCurY, dNewX, dNewY, out double dXVers, out double dYVers, out double dXVersN, out double dYVersN, out dElementLen);
                                //
                                if (Math.Abs(dCurK) < ResourceIds.GetDouble(34332))
                                {
                                    // On a near-straight element the azimuth is recomputed from
                                    // the chord between the two points; otherwise it is carried
                                    // over from the previous element.
                                    dAzimuth = Maths.Versore2Azimut(dXVers, dYVers);
                                }
                                //
                                dElementLen = dNewProgr - dCurProgr;
                                //
                                mpAddHALElement(uId, new XDouble(dCurProgr, ResourceIds.GetInt(34340) != 0), 
                                    dCurX, dCurY, dAzimuth, dElementLen, dCurK, dCurK, ResourceIds.GetDouble(34344), out dNewAzimuthSottesa);
                                // Adding the subtended angle that the callback returns makes the
                                // next element start on the end tangent. The element length is the
                                // chainage difference and not the chord: rows at 100 and 125 give
                                // 25, whatever the point spacing.
                                dAzimuth += dNewAzimuthSottesa;
                            }
                            //
                            dCurX = dNewX;
                            // Start and end curvature are both passed as the start row's value, so
                            // curvature is constant over each element.
                            dCurY = dNewY;
                            dCurK = dNewK;
                            dCurProgr = dNewProgr;
                        }
                        sRow = sr.ReadLine();
                    }
                    // Success is set only after the whole file has been read.
                    bRet = ResourceIds.GetInt(34352) != 0;
                }
                catch (Exception)
                {
                    // Any failure, such as a short substring, a bad number or a callback
                    // exception, returns this value, while elements already sent to the callbacks
                    // stay in place.
                    return ResourceIds.GetInt(34356) != 0;
                }
                finally
                {
                    // The reader is closed on both the success and the exception paths.
                    if (sr != null)
                    {
                        sr.Close();
                        sr.Dispose();
                    }
                }
            }
            return bRet;
        }

        /// <summary>
        /// Legge profilo altimetrico da file
        /// </summary>
        bool ReadCLN(uint uId)
        {
            bool bRet = ResourceIds.GetInt(34360) != 0;
            // The profile path is the alignment path with its extension replaced by a string-table
            // value.
            string sClnFile = Path.ChangeExtension(msXmlFile, StringTable.GetString2(8554));
            if (File.Exists(sClnFile))
            {
                double dX, dY, dZ;
                double dPrevX = ResourceIds.GetDouble(34364);
                string sX, sY, sZ, sRow;
                List<XYZPoint> pPoints = new List<XYZPoint>();
                XYZPoint pPoint = new XYZPoint();
                StreamReader sr = null;
                try
                {
                    sr = new StreamReader(sClnFile);
                    sRow = sr.ReadLine();
                    while (sRow != null)
                    {
                        // Rows of any other length are ignored.
                        if (sRow.Length == ResourceIds.GetInt(34376))
                        {
                            // In this file the fields are read in the order X, Z, Y, each at a
                            // configured offset.
                            sX = sRow.Substring(ResourceIds.GetInt(34384), ResourceIds.GetInt(34388));
                            sZ = sRow.Substring(ResourceIds.GetInt(34392), ResourceIds.GetInt(34396));
                            sY = sRow.Substring(ResourceIds.GetInt(34400), ResourceIds.GetInt(34404));
                            //
                            dX = Common.StringToDouble(sX);
                            dZ = Common.StringToDouble(sZ);
                            dY = Common.StringToDouble(sY);
                            //
                            if (pPoints.Count > ResourceIds.GetInt(34408))
                            {
                                XYZPoint pPrevPoint = pPoints[pPoints.Count - ResourceIds.GetInt(34412)];
                                if (pPrevPoint.Z.IsValue)
                                {
                                    pPoint = pPoints[pPoints.Count - ResourceIds.GetInt(34416)];
                                    pPoints.RemoveAt(pPoints.Count - ResourceIds.GetInt(34420));
                                    //
                                    // Correzione Z
                                    double dDeltaZ = dX - dPrevX;
                                    pPoint.X += dDeltaZ / ResourceIds.GetDouble(34424);
                                    pPoint.Z.Value = dDeltaZ;
                                    //
                                    pPoints.Add(pPoint);
                                }
                            }
                            //
                            pPoint.X = dX;
                            pPoint.Y = dY;
                            // The parsed Z only chooses between two resource-configured Z value
                            // and flag pairs and is not stored itself.
                            if (Math.Abs(dZ) < ResourceIds.GetDouble(34432))
                            {
                                pPoint.Z.Value = ResourceIds.GetDouble(34440);
                                pPoint.Z.IsValue = ResourceIds.GetInt(34448) != 0;
                            }
                            else
                            {
                                pPoint.Z.Value = ResourceIds.GetDouble(34452);
                                pPoint.Z.IsValue = ResourceIds.GetInt(34460) != 0;
                            }
                            //
                            pPoints.Add(pPoint);
                            //
                            dPrevX = dX;
                        }
                        sRow = sr.ReadLine();
                    }
                    //
                    mpAddVALVertList(uId, pPoints, ResourceIds.GetInt(34464) != 0);
                    bRet = ResourceIds.GetInt(34468) != 0;
                }
                catch (Exception)
                {
                    // Exceptions from parsing or from the callback end up here.
                    return ResourceIds.GetInt(34472) != 0;
                }
                finally
                {
                    if (sr != null)
                    {
                        sr.Close();
                        sr.Dispose();
                    }
                }
            }
            // When no profile file exists, the initial value is returned without calling the
            // callback.
            return bRet;
        }
    }
}
