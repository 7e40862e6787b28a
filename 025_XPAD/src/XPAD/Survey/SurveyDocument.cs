/*
 * Holds a survey job's points, parcels, fieldbook and drawing collections as a hidden sub-document
 * of the owning job document, and redraws them on four targets: the CAD view, a Google map, a GL
 * 3D viewer and an OSM map. Each redraw method reads the owner's CAD options and hands every
 * enabled collection to that collection's own redraw, in a fixed order: drawing data, EMP,
 * fieldbook and parcels under the parcel flag, then datum points, then topographic points. Extra
 * line items, gated by a license feature flag, are drawn alongside the topographic points on the
 * 2D targets. For the 3D viewer the point collections become one vertex buffer plus one text label
 * per point. ClearAll empties the collections and any lazily created lists.
 */
using System;
using System.Collections.Generic;
using Android.Graphics;
using MIRITIA.Collaborative;
using MIRITIA.Core;
using MIRITIA.GMaps;
using MIRITIA.Instruments;
using MIRITIA.Cad;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Surveying;

namespace XPAD.Survey
{
    public partial class SurveyDocument : CadRecord
    {
        /// <summary>
        /// BuildGLPoints casts every entry of this collection to TTopoPoint when building the 3D
        /// view, so each item added here must be of that type.
        /// </summary>
        public EntityCollection TopoPoints;
        /// <summary>
        /// Cast to TTopoPoint in the same way as TopoPoints when the 3D view is built, so only that
        /// type may be stored here.
        /// </summary>
        public EntityCollection DatumPoints;
        public List<string> TmpChkPointsName;
        public EntityCollection Parcels;
        public EntityCollection Fieldbook;
        /// <summary>
        /// Emptied by ClearAll; none of the regen methods here draw it.
        /// </summary>
        public List<StakeoutData> StakeoutReport;
        public EntityCollection EMP;
		/// <summary>
		/// Reset in place by ClearAll rather than replaced, so the field keeps the same object.
		/// </summary>
		public Catasto.DatiStatistici DatiStatistici;
        public EntityCollection SurveyDrawingData;
        // The pieces of this class read the owning job document as ProjectContext.
        private CommandLineInvoker ProjectContext => OwnerDocument;

        /// <summary>
        /// Set to 0 at construction and set back to 0 by ClearAll.
        /// </summary>
        private int importState;
        /// <summary>
        /// Null after construction; each Draw*Items method skips it when it is null or empty, and
        /// ClearAll empties it only if it exists.
        /// </summary>
        private List<CadLine> drawableItems;
        /// <summary>
        /// These three lists are null after construction and ClearAll only clears them, never
        /// creates them, so code that reads them must allow for null.
        /// </summary>
        public List<TTopoPoint> StakeoutPointsList;
        public List<TTopoPoint> TempPointsList;
        public List<CadEntity> TempMeasList;

        /// <summary>
        /// A value of -1 means no point has been imported yet; the constructor sets it, and
        /// ClearAll leaves both import indices unchanged.
        /// </summary>
        public int LastImportIndex_Point;           // Indica l'indice dell'ultimo punto (temporaneo) importato.
        public int LastImportIndex_RefPoint;           // Indica l'indice dell'ultimo punto di riferimento (temporaneo) importato.


        /// <summary>
        /// Costruttore.
        /// </summary>
        /// <param name="sName"></param>
        public SurveyDocument(CommandLineInvoker doc, string sName) : base(doc, sName, Document.SubDocumentType.Survey)
        {
            // The survey sub-document starts hidden; the flag is inherited from the base record.
            IsHidden = true;
            TopoPoints = new EntityCollection();
            DatumPoints = new EntityCollection();
            TmpChkPointsName = new List<string>();
            Parcels = new EntityCollection();
            Fieldbook = new EntityCollection();
            StakeoutReport = new List<StakeoutData>();
            EMP = new EntityCollection();
			DatiStatistici = new Catasto.DatiStatistici();
            SurveyDrawingData = new EntityCollection();

            drawableItems = null;
            StakeoutPointsList = null;
            TempPointsList = null;
            TempMeasList = null;

            importState = 0;
            LastImportIndex_Point = -1;
            LastImportIndex_RefPoint = -1;
        }

        /// <summary>
        /// Pulisce tutti gli elementi del documento.
        /// </summary>
        public override void ClearAll()
        {
            // Base state is cleared first, then this document's own collections; each is emptied
            // through its own Clear rather than reassigned, so the fields keep pointing at the
            // same objects.
            base.ClearAll();

            TopoPoints.Clear();
            DatumPoints.Clear();
            TmpChkPointsName.Clear();
            Parcels.Clear();
            Fieldbook.Clear();
            StakeoutReport.Clear();
            EMP.Clear();
			DatiStatistici.Reset();
            SurveyDrawingData.Clear();

            importState = 0;

            // These lists may still be null at this point, hence the checks; a null list stays
            // null.
            if (drawableItems != null) { drawableItems.Clear(); }
            if (StakeoutPointsList != null) { StakeoutPointsList.Clear(); }
            if (TempPointsList != null) { TempPointsList.Clear(); }
            if (TempMeasList != null) { TempMeasList.Clear(); }
        }

        /// <summary>
        /// Funzione di rigenerazione del documento.
        /// </summary>
        public override void Regen(XCAD cad, List<CadEntity> lstDisplayList)
        {
            // Each block tests one bit of the owner's CADOptions by masking and comparing, so it
            // runs only when that bit is set; four collections share the ShowParcels bit. The
            // collections receive the display list in this order: drawing data, EMP, fieldbook,
            // parcels, datum points, then topographic points.
            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowParcels) ==
                Settings.AppSettings.CADOptionsEnum.ShowParcels)
            {
                SurveyDrawingData.Regen(OwnerDocument, cad, lstDisplayList);
            }

            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowParcels) ==
                Settings.AppSettings.CADOptionsEnum.ShowParcels)
            {
                EMP.Regen(OwnerDocument, cad, lstDisplayList);
            }

            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowParcels) ==
                Settings.AppSettings.CADOptionsEnum.ShowParcels)
            {
                Fieldbook.Regen(OwnerDocument, cad, lstDisplayList);
            }

            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowParcels) ==
                Settings.AppSettings.CADOptionsEnum.ShowParcels)
            {
                Parcels.Regen(OwnerDocument, cad, lstDisplayList);
            }

            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowDatumPts) ==
                Settings.AppSettings.CADOptionsEnum.ShowDatumPts)
            {
                DatumPoints.Regen(OwnerDocument, cad, lstDisplayList);
            }

            // The extra line items are drawn straight onto cad, not through lstDisplayList, and
            // this happens before the topographic points are regenerated.
            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowTopoPts) ==
                Settings.AppSettings.CADOptionsEnum.ShowTopoPts)
            {
                // Elementi aggiuntivi
                DrawAllCadItems(cad);
                TopoPoints.Regen(OwnerDocument, cad, lstDisplayList);
            }
        }

        /// <summary>
        /// Rigenera la cartografia di un documento in relazione al UTM.
        /// </summary>
        public override void RegenGoogleMap(GoogleMap map, ref LatLngBounds.Builder bounds)
        {
            // Same flags and order as Regen; every collection receives the same bounds builder by
            // ref, so the builder passed in collects everything the enabled collections report.
            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowParcels) ==
                Settings.AppSettings.CADOptionsEnum.ShowParcels)
            {
                SurveyDrawingData.RegenGoogleMap(OwnerDocument, map, ref bounds);
            }

            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowParcels) ==
                Settings.AppSettings.CADOptionsEnum.ShowParcels)
            {
                EMP.RegenGoogleMap(OwnerDocument, map, ref bounds);
            }

            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowParcels) ==
                Settings.AppSettings.CADOptionsEnum.ShowParcels)
            {
                Fieldbook.RegenGoogleMap(OwnerDocument, map, ref bounds);
            }

            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowParcels) ==
                Settings.AppSettings.CADOptionsEnum.ShowParcels)
            {
                Parcels.RegenGoogleMap(OwnerDocument, map, ref bounds);
            }

            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowDatumPts) ==
                Settings.AppSettings.CADOptionsEnum.ShowDatumPts)
            {
                DatumPoints.RegenGoogleMap(OwnerDocument, map, ref bounds);
            }

            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowTopoPts) ==
                Settings.AppSettings.CADOptionsEnum.ShowTopoPts)
            {
                // Elementi aggiuntivi
                DrawGoogleMapItems(map, ref bounds);
                TopoPoints.RegenGoogleMap(OwnerDocument, map, ref bounds);
            }
        }

        /// <summary>
        /// Rigenera la cartografia di un documento in modalità GL3D.
        /// </summary>
        public override void RegenGL3DViewer(MIRITIA.Cad.GL3DRenderer renderer, List<MIRITIA.Cad.GLBasicEntity> lstEntities)
        {
            // Unlike the other targets, datum and topographic points skip their collections' own
            // 3D regen and go through BuildGLPoints, and the extra line items are not drawn in
            // this view.
            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowParcels) ==
                Settings.AppSettings.CADOptionsEnum.ShowParcels)
            {
                SurveyDrawingData.RegenGL3DViewer(OwnerDocument, renderer, lstEntities);
            }

            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowParcels) ==
                Settings.AppSettings.CADOptionsEnum.ShowParcels)
            {
                EMP.RegenGL3DViewer(OwnerDocument, renderer, lstEntities);
            }

            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowParcels) ==
                Settings.AppSettings.CADOptionsEnum.ShowParcels)
            {
                Fieldbook.RegenGL3DViewer(OwnerDocument, renderer, lstEntities);
            }

            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowParcels) ==
                Settings.AppSettings.CADOptionsEnum.ShowParcels)
            {
                Parcels.RegenGL3DViewer(OwnerDocument, renderer, lstEntities);
            }

            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowDatumPts) ==
                Settings.AppSettings.CADOptionsEnum.ShowDatumPts)
            {
                BuildGLPoints(DatumPoints, renderer, lstEntities);
            }

            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowTopoPts) ==
                Settings.AppSettings.CADOptionsEnum.ShowTopoPts)
            {
                BuildGLPoints(TopoPoints, renderer, lstEntities);
            }
        }

        /// <summary>
        /// Rigenera la cartografia di un documento su mappa OSM.
        /// </summary>
        public override void RegenOsmMap(MIRITIA.GMaps.OsmMapViewer map)
        {
            // Same flags and order as Regen, but no bounds are collected for this map.
            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowParcels) ==
                Settings.AppSettings.CADOptionsEnum.ShowParcels)
            {
                SurveyDrawingData.RegenOsmMap(OwnerDocument, map);
            }

            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowParcels) ==
                Settings.AppSettings.CADOptionsEnum.ShowParcels)
            {
                EMP.RegenOsmMap(OwnerDocument, map);
            }

            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowParcels) ==
                Settings.AppSettings.CADOptionsEnum.ShowParcels)
            {
                Fieldbook.RegenOsmMap(OwnerDocument, map);
            }

            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowParcels) ==
                Settings.AppSettings.CADOptionsEnum.ShowParcels)
            {
                Parcels.RegenOsmMap(OwnerDocument, map);
            }

            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowDatumPts) ==
                Settings.AppSettings.CADOptionsEnum.ShowDatumPts)
            {
                DatumPoints.RegenOsmMap(OwnerDocument, map);
            }

            // On the OSM map only the extra items are drawn under this option. The topographic
            // points are markers, which each map's host adds when the map loads (OnLoadData);
            // adding them here, on every redraw, would stack a new set of markers each time.
            if ((OwnerDocument.CadConfig.CADOptions & Settings.AppSettings.CADOptionsEnum.ShowTopoPts) ==
                Settings.AppSettings.CADOptionsEnum.ShowTopoPts)
            {
                // Elementi aggiuntivi
                DrawOsmMapItems(map);
            }
        }

        /// <summary>
        /// Builds one GLPoints entity for all points in pt that have coordinates (XYZData) and are
        /// not deleted, plus one GLText label per such point. A first pass counts them to size the
        /// vertex array at three floats per point; the second pass fills it, reusing nCount as the
        /// write index. Both passes must use the same filter, or the array ends up too short or
        /// with trailing zeros. Example: five entries, two deleted and one without XYZData, give
        /// nCount 2 and a six-float array.
        /// </summary>
        private void BuildGLPoints(EntityCollection pt, MIRITIA.Cad.GL3DRenderer renderer, List<MIRITIA.Cad.GLBasicEntity> lstEntities)
        {
            int nCount = 0;
            TTopoPoint pt2;
            for (int n = 0; n < pt.Count; n++)
            {
                // A direct cast, so any entry that is not a TTopoPoint throws InvalidCastException
                // here.
                pt2 = (TTopoPoint)pt[n];
                if (pt2.XYZData == true)
                {
                    if (pt2.Deleted == false)
                    {
                        nCount += 1;
                    }                    
                }
            }

            // Punti
            if (nCount > 0)
            {
                // An empty collection, or one with no drawable points, adds nothing at all to
                // lstEntities.
                MIRITIA.Cad.GLPoints pt_data = new MIRITIA.Cad.GLPoints();
                pt_data.SpriteMode = MIRITIA.Cad.PointSpriteMode.SimplePoint;

                // Verticies + Tags
                double dX;
                double dY;
                double dZ;
                float[] fVerticies = new float[nCount * 3];
                MIRITIA.Cad.GLText gl_txt;

                // Reset so the count now serves as the index into fVerticies, advancing by one for
                // each coordinate written.
                nCount = 0;
                for (int n = 0; n < pt.Count; n++)
                {
                    pt2 = (TTopoPoint)pt[n];
                    if (pt2.XYZData == true && pt2.Deleted == false)
                    {
                        dX = pt2.PointPosition.X;
                        dY = pt2.PointPosition.Y;
                        // Z.Value is read before IsValue is checked, and the renderer normalizes
                        // all three coordinates together in place through the ref arguments.
                        dZ = pt2.PointPosition.Z.Value;
                        renderer.Normalize(ref dX, ref dY, ref dZ);

                        fVerticies[nCount] = (float)dX;
                        nCount += 1;

                        fVerticies[nCount] = (float)dY;
                        nCount += 1;

                        // Without a height the vertex gets 0 as its third coordinate instead of
                        // the normalized Z value.
                        if (pt2.PointPosition.Z.IsValue == true)
                        {
                            fVerticies[nCount] = (float)dZ;
                        }
                        else
                        {
                            fVerticies[nCount] = 0.0f;
                        }
                        nCount += 1;

                        // The label gets the raw, un-normalized coordinates and Z.Value whether or
                        // not IsValue holds; labels are added to lstEntities one at a time as the
                        // loop runs.
                        gl_txt = new MIRITIA.Cad.GLText(renderer, pt2.PointName,
                                                    pt2.PointPosition.X, pt2.PointPosition.Y, pt2.PointPosition.Z.Value, Color.White);
                        lstEntities.Add(gl_txt);
                    }
                }

                // Impostazioni
                pt_data.SetVerts(fVerticies);
                // The points entity is added last, after all of its labels.
                lstEntities.Add(pt_data);
            }
        }

        // ---------------------------------------- TOPOINFO ----------------------------------------
        /// <summary>
        /// Aggiornamento del documento per la testata.
        /// </summary>
        public override void UpdateTopoEntities(RecordFile db, CommandLineInvoker doc)
        {
            // Only the drawing data and the parcels are updated against the record file; the point
            // collections, fieldbook and EMP are not passed on.
            SurveyDrawingData.UpdateTopoEntities(db, doc);
            Parcels.UpdateTopoEntities(db, doc);
        }

        // ---------------------------------------- CartographiDocDL ----------------------------------------

        private void DrawAllCadItems(XCAD cad)
        {
            // Nothing is drawn unless the license flag at this index is positive;
            // RebuildLinkSegments runs on every call before drawableItems is read.
            if (LicenseManager.GetFeatureFlags()[LicenseManager.FeatureThree] > 0)
            {
                RebuildLinkSegments();

                if (drawableItems != null)
                {
                    if (drawableItems.Count > 0)
                    {
                        CadLine item;
                        for (int n = 0; n < drawableItems.Count; n++)
                        {
                            item = drawableItems[n];
                            // Each line is drawn in normal mode, with zeros for the remaining
                            // arguments.
                            item.DrawBase(cad, DrawingMode.cdmNormal, 0, 0, 0, 0f);
                        }
                    }
                }
            }
        }

        private void DrawGoogleMapItems(GoogleMap map, ref LatLngBounds.Builder bounds)
        {
            // Same license gate and rebuild as DrawAllCadItems, but each line is drawn on the
            // Google map and extends the shared bounds builder.
            if (LicenseManager.GetFeatureFlags()[LicenseManager.FeatureThree] > 0)
            {
                RebuildLinkSegments();

                if (drawableItems != null)
                {
                    if (drawableItems.Count > 0)
                    {
                        CadLine item;
                        for (int n = 0; n < drawableItems.Count; n++)
                        {
                            item = drawableItems[n];
                            item.DrawBaseGoogleMap(0, map, ref bounds);
                        }
                    }
                }
            }
        }

        private void DrawOsmMapItems(MIRITIA.GMaps.OsmMapViewer map)
        {
            // Same gate and rebuild again, with each line drawn on the OSM map; RegenOsmMap calls
            // this on every redraw while topographic points are enabled.
            if (LicenseManager.GetFeatureFlags()[LicenseManager.FeatureThree] > 0)
            {
                RebuildLinkSegments();

                if (drawableItems != null)
                {
                    if (drawableItems.Count > 0)
                    {
                        CadLine item;
                        for (int n = 0; n < drawableItems.Count; n++)
                        {
                            item = drawableItems[n];
                            item.DrawBaseOsmMap(map, DrawingMode.cdmNormal, 0, 0, 0, 0f);
                        }
                    }
                }
            }
        }
    }// end class
}// end namespace
