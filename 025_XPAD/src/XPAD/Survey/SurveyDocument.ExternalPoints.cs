/*
 * Gives outside callers a point-and-fieldbook interface over this survey document, working on the
 * shared TopoPoints, DatumPoints, Fieldbook and SurveyDrawingData lists and on ProjectContext's
 * database, layers, code library, GPS store and GIS library. Imports go through AddPointInternal,
 * which names, localizes, saves and places each point. It places points using the
 * LastImportIndex_Point and LastImportIndex_RefPoint cursors, so BeginImport should run before a
 * batch of adds. Exports and queries go the other way: they read a point or fieldbook entry by
 * list index and fill out parameters with empty or default values when the index is out of range.
 * GIS data is stored or returned only when LicenseManager.IsFeatureTen() holds. Remaining members
 * delete picture-point sessions, add survey polylines and report fieldbook measurement types.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using MIRITIA.Core;

using Surveying;

using XPAD.GIS;

namespace XPAD.Survey
{
    public partial class SurveyDocument : CadRecord
    {
        // find localized points from PhotoMeasure
        public bool FindRemotePointSessionByName(String name, out FieldbookMeasurePicPoint measure)
        {
            // Scans the fieldbook in order and stops at the first picture-point entry whose
            // session name matches; on no match, measure stays null and false is returned. A null
            // name throws at the ToUpper call.
            measure = null;
            bool result = false;
            for (int i = 0; i < Fieldbook.Count; i++)
            {
                if (Fieldbook[i] is FieldbookMeasurePicPoint)
                {
                    FieldbookMeasurePicPoint measf = (FieldbookMeasurePicPoint)Fieldbook[i];

                    // Both sides are upper-cased before comparing, so "abc" matches a session
                    // named "ABC".
                    if (name.ToUpper() == measf.SessionName.ToUpper())
                    {
                        result = true;
                        measure = measf;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// A null measurement is ignored. Otherwise the order is files on disk, then the database
        /// record, then the in-memory fieldbook entry.
        /// </summary>
        public void DeleteMeasureRemotePoint(FieldbookMeasurePicPoint meas)
        {
            if (meas != null)
            {
                // The session folder is the session's subfolder of the job's picture-point sessions
                // folder.
                String sessionPath = System.IO.Path.Combine(ProjectContext.SessionPathUrl, meas.SessionName);
                if (System.IO.Directory.Exists(sessionPath))
                {
                    // The recursive flag removes the folder together with its files and
                    // subfolders; without it a non-empty folder would make Delete throw.
                    System.IO.Directory.Delete(sessionPath, true);
                }
                // delete point measurement   
                meas.Delete(ProjectContext.Database);
                // remove the measurement
                Fieldbook.Remove(meas);
            }
        }

        // prepare for import
        public void BeginImport()
        {
            // -1 is the "append" state: AddPointInternal appends whenever a cursor is negative or
            // past the end of its list.
            LastImportIndex_Point = -1;
            LastImportIndex_RefPoint = -1;
        }

        /// <summary>
        /// Reports the size of the list chosen by the flag, which is the valid index range
        /// 0..Count-1 for the export and query methods.
        /// </summary>
        public int External_PointCount(Boolean datumPoint)
        {
            if (datumPoint)
            {
                return DatumPoints.Count;
            }
            else
            {
                return TopoPoints.Count;
            }
        }

        // add a topographical point
        public uint External_AddTopoPoint(string sPointName, string sPointCode, string sPointDesc, string sLayer, XYZPoint position, bool bXYZData, GPSPosition gpsPosition, string sGISData, bool bOverwrite, out bool pointRenamed)
        {
            // This and External_AddDatumPoint differ only in the datum flag and point type they
            // pass, which choose the search scope, the target list and the cursor used.
            return AddPointInternal(false, TPointType.PointType_Topo, sPointName, sPointCode, sPointDesc, sLayer, position, bXYZData, gpsPosition, sGISData, bOverwrite, out pointRenamed);
        }

        // add a reference point
        public uint External_AddDatumPoint(string sPointName, string sPointCode, string sPointDesc, string sLayer, XYZPoint position, bool bXYZData, GPSPosition gpsPosition, string sGISData, bool bOverwrite, out bool pointRenamed)
        {
            return AddPointInternal(true, TPointType.PointType_IP, sPointName, sPointCode, sPointDesc, sLayer, position, bXYZData, gpsPosition, sGISData, bOverwrite, out pointRenamed);
        }

        /// <summary>
        /// Builds or reuses a point, fills it from the arguments and the code library, derives
        /// cartesian data from GPS if needed, gives it a unique name unless overwriting, saves it
        /// and places it in its list. Returns the saved point's DataFlags, the value
        /// External_PointType reports as pointID.
        /// </summary>
        uint AddPointInternal(bool datumPoint, TPointType ptType, string sPointName, string sPointCode, string sPointDesc, string sLayer, XYZPoint position, bool bXYZData, GPSPosition gpsPosition, string sGISData, bool bOverwrite, out bool pointRenamed)
        {
            pointRenamed = false;
            TTopoPoint newPoint = new TTopoPoint();
            // overwrite if point with the same name exsits
            if (bOverwrite)
            {
                // On a name match, the existing point object replaces newPoint, so every
                // assignment below edits it in place. pointRenamed is set true here even though
                // its name is kept.
                if (ProjectContext.Survey.FindPointByName(sPointName, !datumPoint, datumPoint, out newPoint))
                {
                    pointRenamed = true;
                }
                else
                {
                    // No existing point, so this becomes a normal add. The out argument of the
                    // failed search has replaced newPoint, so a fresh instance is needed.
                    bOverwrite = false;
                    newPoint = new TTopoPoint();
                }
            }

            // get the layer who should hold the point                
            if (sLayer.Length == 0)
            {
                // An empty layer name uses the configured points layer; a null sLayer would throw
                // on Length.
                newPoint.LayerIndex = ProjectContext.CadConfig.LayerPoints;
            }
            else
            {
                // A named layer is fetched or created, and its Order is stored as the point's
                // layer index.
                newPoint.LayerIndex = ProjectContext.Layers.GetOrAdd(ProjectContext.Database, sLayer, true, EntityLayer.DefaultColor, LayerList.BaseIndex).Order;
            }

            // fill data            
            newPoint.GPSData = (gpsPosition.Latitude != 0 || gpsPosition.Longitude != 0);            
            // GPSData, set just above, counts a position as GPS only when latitude or longitude is
            // nonzero, so a point at exactly 0,0 is treated as having no GPS data.
            newPoint.PointCode = sPointCode;
            newPoint.PointDesc = sPointDesc;
            newPoint.PointGPSPosition = gpsPosition;
            newPoint.PointName = sPointName;
            newPoint.XYZData = bXYZData;
            newPoint.PointPosition = position;
            newPoint.PointType = ptType;

            // get the symbol data from the code if possible
            String desc;
            int layer;
            short symbol, color;
            SurveyCodeType type;
            float size;
            //
            if (ProjectContext.CodeLibrary.GetCodeData(newPoint.PointCode, out desc, out layer, out symbol, out color, out type, out size))
            {
                // When the code is known to the library, its layer overrides the one chosen above,
                // and its colour, symbol and size are applied. Its description is used only if the
                // caller gave none.
                if (newPoint.PointDesc.Length == 0)
                {
                    newPoint.PointDesc = desc;
                }
                newPoint.LayerIndex = layer;
                newPoint.ColorIndex = color;
                newPoint.PointSymbol = symbol;
                newPoint.SymbolSize = size;
            }

            // get position cartesian if is only gps
            if ((newPoint.GPSData == true) && (newPoint.XYZData == false))
            {
                if (ProjectContext.GpsStore.HasHorizontalLocalization())
                {
                    // Latitude and longitude map to Y and X in that order. XYZData takes the
                    // conversion result, so a failed conversion leaves the point without cartesian
                    // data.
                    newPoint.XYZData = ProjectContext.GpsStore.TryConvertPoint(newPoint.PointGPSPosition.Latitude, newPoint.PointGPSPosition.Longitude, newPoint.PointGPSPosition.Height, out newPoint.PointPosition.Y, out newPoint.PointPosition.X, out newPoint.PointPosition.Z);                    
                }
            }

            // check for GIS data and add it for a point type imported
            if (LicenseManager.IsFeatureTen())
            {
                // Without the licensed feature, the supplied GIS string is dropped.
                newPoint.GISData = sGISData;                
            }

            // if overwrite is false, then check if point name is already present
            if (!bOverwrite)
            {
                // Uniqueness is checked only for new points. An overwritten point keeps its name.
                if (newPoint.PointName.Length == 0)
                {
                    // An empty name takes the project's next generated point name, and
                    // pointRenamed stays false.
                    newPoint.PointName = ProjectContext.NextPointName();
                }
                else
                {
                    // add a numeric sufix if point name is already present
                    int sufix = 1;
                    String sPtName = newPoint.PointName;
                    TTopoPoint oldPoint;
                    while (ProjectContext.Survey.FindPointByName(sPtName, !datumPoint, datumPoint, out oldPoint))
                    {
                        // The counter starts at 1 and is incremented before use, so the first
                        // suffixed candidate ends in 2. If "P1" exists, the loop tries "P1" + the
                        // separator + "2", then "3", until a name is free.
                        sufix += 1;
                        sPtName = newPoint.PointName + ProjectContext.EXTENSION_IMAGES_PICPOINTS_ID + sufix.ToString();
                    }
                    if (sPtName != newPoint.PointName)
                    {
                        newPoint.PointName = sPtName;
                        pointRenamed = true;
                    }
                }
            }

            // save the point in dbxml
            newPoint.Save(ProjectContext.Database);

            // insert the new point on the correct list
            if (!bOverwrite)
            {
                // Datum points go to DatumPoints under the datum cursor; every other type goes to
                // TopoPoints under the point cursor.
                if (ptType == TPointType.PointType_IP)
                {
                    // insert the point in the correct array, guarvantenig that the points are being inserted sequentially
                    if (LastImportIndex_RefPoint >= DatumPoints.Count || LastImportIndex_RefPoint < 0)
                    {
                        DatumPoints.Add(newPoint);
                    }
                    else
                    {
                        // Insert shifts later points up by one; LastImportIndex_RefPoint then
                        // moves past this point, inserted or appended, so the next one follows it.
                        DatumPoints.Insert(LastImportIndex_RefPoint, newPoint);
                    }
                    // The name is recorded in the line store's last-point state, as it is for
                    // overwritten points below.
                    ProjectContext.LineStore.LastPoint.LastDatumPointName = newPoint.PointName;
                    // Moves the cursor to just after the new point. Example: after BeginImport,
                    // DatumPoints has 5 entries; the point is appended at index 5 and the cursor
                    // becomes 6, equal to Count, so the next point is appended as well. With the
                    // cursor at 2, the point is inserted at 2 and the cursor becomes 3.
                    LastImportIndex_RefPoint = DatumPoints.LastIndexOf(newPoint) + 1;
                }
                else
                {
                    // insert the point in the correct array, guarvantenig that the points are being inserted sequentially
                    if (LastImportIndex_Point >= TopoPoints.Count || LastImportIndex_Point < 0)
                    {
                        TopoPoints.Add(newPoint);
                    }
                    else
                    {
                        // Same placement rule as for datum points: insert at the cursor when it
                        // lies inside the list, otherwise append.
                        TopoPoints.Insert(LastImportIndex_Point, newPoint);
                    }
                    ProjectContext.LineStore.LastPoint.PointName = newPoint.PointName;
                    // LastIndexOf finds the just-placed point, so the cursor ends one past it.
                    LastImportIndex_Point = TopoPoints.LastIndexOf(newPoint) + 1;
                }
            }
            else
            {
                // if is an overwritten point then store the name for undo purposes
                if (ptType == TPointType.PointType_IP)
                {
                    ProjectContext.LineStore.LastPoint.LastDatumPointName = newPoint.PointName;
                }
                else
                {
                    ProjectContext.LineStore.LastPoint.PointName = newPoint.PointName;
                }
            }

            // finished
            return newPoint.DataFlags;
        }

        // export the name, code, description and position of a point
        public void External_ExportTopoPoint(int indexPoint, out string sPointName, out string sPointCode, out string sPointDesc, out XYZPoint position, out GPSPosition gpsPosition, out bool XYZData, out bool GPSData, out string GISData, out bool bDeleted, out bool bError)
        {
            // This and External_ExportRefPoint differ only in which list the index refers to.
            ExportPointInternal(TPointType.PointType_Topo, indexPoint, out sPointName, out sPointCode, out sPointDesc, out position, out gpsPosition, out XYZData, out GPSData, out GISData, out bDeleted, out bError);
        }

        // export the name, code, description and position of a point
        public void External_ExportRefPoint(int indexPoint, out string sPointName, out string sPointCode, out string sPointDesc, out XYZPoint position, out GPSPosition gpsPosition, out bool XYZData, out bool GPSData, out string GISData, out bool bDeleted, out bool bError)
        {
            ExportPointInternal(TPointType.PointType_IP, indexPoint, out sPointName, out sPointCode, out sPointDesc, out position, out gpsPosition, out XYZData, out GPSData, out GISData, out bDeleted, out bError);
        }
        
        /// <summary>
        /// Every out value is set to an empty default first, so an out-of-range index returns
        /// blanks with bError true. A valid index copies the stored point, then fills in missing
        /// GPS data and, for non-datum points, GIS text.
        /// </summary>
        void ExportPointInternal(TPointType ptType, int indexPoint, out string sPointName, out string sPointCode, out string sPointDesc, out XYZPoint position, out GPSPosition gpsPosition, out bool XYZData, out bool GPSData, out string GISData, out bool bDeleted, out bool bError)
        {
            sPointName = "";
            sPointCode = "";
            sPointDesc = "";
            position = new XYZPoint();
            gpsPosition = new GPSPosition();
            XYZData = false;
            GPSData = false;
            GISData = "";
            bDeleted = false;
            bError = false;
            // 
            TTopoPoint point = null;
            if (ptType == TPointType.PointType_IP)
            {
                if (indexPoint >= 0 && indexPoint < DatumPoints.Count)
                {
                    // The list entries are cast to TTopoPoint on read.
                    point = (TTopoPoint)DatumPoints[indexPoint];
                }
                else
                {
                    bError = true;
                }
            }
            else
            {
                if (indexPoint >= 0 && indexPoint < TopoPoints.Count)
                {
                    point = (TTopoPoint)TopoPoints[indexPoint];
                }
                else
                {
                    bError = true;
                }
            }
            // return point data
            if (!bError && point != null)
            {
                sPointName = point.PointName;
                sPointCode = point.PointCode;
                sPointDesc = point.PointDesc;
                position = point.PointPosition;
                gpsPosition = point.PointGPSPosition;
                XYZData = point.XYZData;
                GPSData = point.GPSData;
                bDeleted = point.Deleted;

                // Only points without stored GPS data get a computed position. That needs
                // cartesian data and a horizontal localization, and GPSData turns true only if the
                // inverse succeeds.
                if (!GPSData)
                {
                    // get GPS convertion from cartesian                
                    if (XYZData && ProjectContext.GpsStore.HasHorizontalLocalization())
                    {
                        double lat = 0, lon = 0, hgt = 0;
                        // Arguments go in Y, X, Z order, mirroring the forward conversion in
                        // AddPointInternal.
                        if (ProjectContext.GpsStore.TryInverse(point.PointPosition.Y, point.PointPosition.X, point.PointPosition.Z, out lat, out lon, out hgt))
                        {
                            gpsPosition.Latitude = lat;
                            gpsPosition.Longitude = lon;
                            gpsPosition.Height = hgt;
                            GPSData = true;
                        }
                    }
                }

                // to GIS
                if (ptType != TPointType.PointType_IP)
                {
                    // GIS text is produced only for non-datum points with the licensed feature; it
                    // is the stored GIS data passed through Attributes_ASCIIOut.
                    if (LicenseManager.IsFeatureTen())
                    {
                        GISData = ProjectContext.LibraryGIS.Attributes_ASCIIOut(point.GISData);
                    }
                }
            }
        }

        // find point with id in any point list and return its indexPoint
        public int External_FindPointByID(uint iID, Boolean bDatumPoints)
        {
            // Returns whatever index the chosen lookup gives for the ID; the found point itself is
            // discarded.
            TTopoPoint point;
            if (bDatumPoints)
            {
                return FindReferencePointByID(iID, out point, false);
            }
            else
            {
                return FindPointByID(iID, out point);            
            }            
        }

        /// <summary>
        /// Get feature from point based on projection
        /// </summary>
        /// <param name="indexPoint"></param>
        /// <returns></returns>
        public ArrayList External_GetGISFeature(int indexPoint)
        {
            // Stays null for an out-of-range index, a PointType_IP point, a missing licence or a
            // null feature list. Otherwise each entry is "ID<tab>Name"; for example, a feature
            // with ID 12 named Tree gives "12\tTree".
            ArrayList result = null;

            // if the point is in range
            if (indexPoint >= 0 && indexPoint < TopoPoints.Count)
            {
                TTopoPoint point = (TTopoPoint)TopoPoints[indexPoint];
                if (point.PointType != TPointType.PointType_IP)
                {
                    if (LicenseManager.IsFeatureTen())
                    {
                        List<GISFeature> listf = ProjectContext.LibraryGIS.GetGISFeatures(point.GISData);
                        if (listf != null)
                        {
                            if (result == null)
                            {
                                result = new ArrayList();
                            }
                            for (int i = 0; i < listf.Count; i++)
                            {
                                result.Add(listf[i].ID.ToString() + "\t" + listf[i].Name);
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Get dictionary key and values (attributes) from a feature
        /// </summary>
        /// <param name="idGISFeature"></param>
        public ArrayList External_GetGISAttributesHeader(uint idGISFeature)
        {
            // Null when the licensed feature is absent; otherwise the GIS library's header list is
            // passed through unchanged.
            ArrayList result = null;
            if (LicenseManager.IsFeatureTen())
            {
                result = ProjectContext.LibraryGIS.GetGISAttributesHeader(idGISFeature);
            }
            return result;
        }

        /// <summary>
        /// get dictionary values (attributes) from a feature
        /// </summary>
        /// <param name="indexPoint"></param>
        /// <param name="idFeature"></param>
        /// <returns></returns>
        public string[] External_GetGISAttributes(int indexPoint, uint idFeature)
        {
            // Null for an out-of-range index, a PointType_IP point or a missing licence; otherwise
            // the GIS library's attribute values for that feature of the point's GIS data.
            string[] result = null;

            // if the point is in range
            if (indexPoint >= 0 && indexPoint < TopoPoints.Count)
            {
                TTopoPoint point = (TTopoPoint)TopoPoints[indexPoint];
                if (point.PointType != TPointType.PointType_IP)
                {
                    if (LicenseManager.IsFeatureTen())
                    {
                        result = ProjectContext.LibraryGIS.GetGISAttributes(point.GISData, idFeature);                    
                    }
                }
            }
            return result;
        }

        // export type of a point
        public void External_PointType(Boolean bDatumPoint, int indexPoint, out int pointType, out uint pointID, out Boolean used, out DateTime dtDateTime)
        {
            // An invalid index leaves type 0, ID 0, used false and the current time, so callers
            // should not read the date as the point's own when the index may be out of range.
            Boolean bError = false;
            //
            TTopoPoint point = null;
            pointType = 0;
            pointID = 0;
            used = false;
            dtDateTime = DateTime.Now;            
            //
            if (bDatumPoint)
            {
                if (indexPoint >= 0 && indexPoint < DatumPoints.Count)
                {
                    point = (TTopoPoint)DatumPoints[indexPoint];
                }
                else
                {
                    bError = true;
                }
            }
            else
            {
                if (indexPoint >= 0 && indexPoint < TopoPoints.Count)
                {
                    point = (TTopoPoint)TopoPoints[indexPoint];
                }
                else
                {
                    bError = true;
                }
            }
            // return point data
            if (!bError && point != null)
            {
                pointType = (int)point.PointType;
                // The ID reported is the point's DataFlags, the same value AddPointInternal
                // returns.
                pointID = point.DataFlags;
                used = point.Used;
                dtDateTime = point.PointDateTime;
            }    
        }

        // create a survey polyline
        public void External_AddSurveyPolyline(List<XYZPoint> lstPoints, List<uint> lstIDs, string sCode)
        {
            // Nothing is created when the point and ID lists differ in length or hold fewer than
            // two points. A null list throws on Count.
            if (lstPoints.Count == lstIDs.Count)
            {
                if (lstPoints.Count >= 2)
                {
                    PolylineEntity data = new PolylineEntity();
                    // The polyline is tagged with the survey record's ID through SecondaryFlags.
                    data.SecondaryFlags = ProjectContext.Survey.RecordId;
                    // fill each point
                    for (int i = 0; i < lstPoints.Count; i++)
                    {
                        PointRecord point = new PointRecord();
                        // Each ID is paired with the position at the same index and stored as that
                        // vertex's Code.
                        point.Code = lstIDs[i];
                        point.Location = lstPoints[i];
                        data.Vertices.Add(point);
                    }
                    data.Label = sCode;
                    // The closed flag is updated after all vertices are in place and before the
                    // save, so the stored record reflects the final vertex list.
                    data.UpdateClosedFlag();
                    // save the survey drawing
                    data.Save(ProjectContext.Database);
                    // insert on the list
                    SurveyDrawingData.Add(data);
                }
            }
        }


        #region Traking Data
        // get picture path
        public bool GetPointImagePathByPointID(uint iID, out String sFileName)
        {
            // Returns false with an empty name when no point has the ID or the point reports no
            // image path; the path is built relative to the project file path.
            sFileName = "";
            bool bResult = false;
            TTopoPoint pt;
            // find it on all points
            int iIndex = FindPointByID(iID, out pt, false);
            if (pt != null)
            {
                bResult = pt.GetImagePath(ProjectContext.FilePath, out sFileName);
            }
            //
            return bResult;
        }
        #endregion

        #region Fieldbook
        // get fieldbook length
        public int External_MeasBookCount()
        {
            // Valid fieldbook indexes for External_MeasBookType run from 0 to this count minus 1.
            return Fieldbook.Count;
        }
        // get measurement type, state and id 
        public void External_MeasBookType(int iMeasIdx, out int iTypeMeas, out int iState, out uint iMeasureID)
        {
            // Defaults are Invalid, Undef and 0. An in-range entry always reports its type, but
            // only GPS and TPS measurements also report a state and an ID, which is their
            // DataFlags.
            iTypeMeas = FieldbookMeasure.FieldbookMeasure_Invalid;
            iState = MeasureState.State_Undef;
            //
            iMeasureID = 0;
            CadEntity pMeas = null;
            //
            if (iMeasIdx >= 0 && iMeasIdx < Fieldbook.Count)
            {
                pMeas = Fieldbook[iMeasIdx];
                iTypeMeas = pMeas.EntityType();
                if (iTypeMeas == FieldbookMeasure.FieldbookMeasure_GPS)
                {
                    FieldbookMeasureGPS measGPS = (FieldbookMeasureGPS)pMeas;
                    iState = (int)measGPS.State;
                    iMeasureID = measGPS.DataFlags;
                }
                else if (iTypeMeas == FieldbookMeasure.FieldbookMeasure_TPS)
                {
                    FieldbookMeasureTPS measTPS = (FieldbookMeasureTPS)pMeas;
                    iState = (int)measTPS.State;
                    iMeasureID = measTPS.DataFlags;
                }
            }
        }
        #endregion
    }

}
