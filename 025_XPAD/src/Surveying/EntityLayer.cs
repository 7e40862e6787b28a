/*
 * Keeps a layer record that holds an entity collection and hands each kind of redraw (CAD view,
 * Google map, OpenGL 3D viewer, OSM map) and each topo update or removal to that collection. The
 * Add methods build lines or polylines with the default colour and lineweight. They save each one
 * to OwnerDocument.Database and then add it to OwnerDocument.Drawing.Entities.
 * TryGetEntityGeometry and the External_ wrappers turn one entity of this layer into a point array
 * and a colour for exporters, walking the same Entities collection by index.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;

using MIRITIA.Core;
using XPAD;
using XPAD.Surfaces;
using MIRITIA.Cad;
using MIRITIA.Chart;
using System.Drawing;
using LogicNP.CryptoLicensing;

namespace Surveying
{
    public class EntityLayer : CadRecord
    {
        //* ***************
        //* Data Management
        //* ***************
        public EntityCollection Entities;
        /// <summary>
        /// Starts null in the constructor, so ClearAll must check it before clearing.
        /// </summary>
        public List<CadEntity> TopoEntities;
        /// <summary>The entities selected on the drawing screen (null until one is picked).</summary>
        public List<CadEntity> SelectedEntities;
        public EntityCollection DrawingData { get { return Entities; } }

        /// <summary>
        /// The sub-document type comes from a resource integer, and the layer starts hidden when
        /// another resource integer is nonzero.
        /// </summary>
        public EntityLayer(CommandLineInvoker doc, string name) : base(doc, name, (XPAD.Document.SubDocumentType)ResourceIds.GetInt(107022))
        {
            Entities = new EntityCollection();
            IsHidden = ResourceIds.GetInt(107026) != 0;
            TopoEntities = null;
        }

        /// <summary>
        /// Both defaults are read from resources once, when the class is first used, and are shared
        /// by every layer and every Add method.
        /// </summary>
        public static short DefaultColor = (short)ResourceIds.GetInt(107030);
        public static short DefaultLineWeight = (short)ResourceIds.GetInt(107034);

        /// <summary>
        /// The base record is cleared first, then this layer's entities, then the topo list if one
        /// exists.
        /// </summary>
        public override void ClearAll()
        {
            base.ClearAll();
            Entities.Clear();
            if (TopoEntities != null)
                TopoEntities.Clear();
        }

        //*********
        //* Regen
        //*********
        public override void Regen(XCAD cad, List<CadEntity> lstDisplayList)
        {
            // CurrentSurfaceStyle is set through the type name, so Smooth stays in force for
            // surfaces drawn after this call as well.
            TSurface.CurrentSurfaceStyle = TSurfaceStyle.Smooth;
            Entities.Regen(OwnerDocument, cad, lstDisplayList);
        }
        /// <summary>
        /// bounds is passed by reference so the collection can extend or replace the caller's
        /// builder.
        /// </summary>
        public override void RegenGoogleMap(Android.Gms.Maps.GoogleMap map, ref Android.Gms.Maps.Model.LatLngBounds.Builder bounds)
        {
            Entities.RegenGoogleMap(OwnerDocument, map, ref bounds);
        }
        public override void RegenGL3DViewer(GL3DRenderer renderer, List<GLBasicEntity> lstEntities)
        {
            Entities.RegenGL3DViewer(OwnerDocument, renderer, lstEntities);
        }
        public override void RegenOsmMap(MIRITIA.GMaps.OsmMapViewer map)
        {
            Entities.RegenOsmMap(OwnerDocument, map);
        }
        public override void UpdateTopoEntities(RecordFile db, CommandLineInvoker doc)
        {
            Entities.UpdateTopoEntities(db, doc);
        }
        public override bool RemoveItem(CadEntity data)
        {
            return Entities.RemoveItem(data);
        }
        //* Content Management
        public void Refresh()
        {
            Entities.Clear(OwnerDocument);
        }
        public void AddPolyline(ArrayList arX, ArrayList arY, bool bClosed)
        {              
            // Every polyline made here gets layer index 15 and line type scale 1.6, whatever layer
            // this record is.
            int type = 15;
            short color = DefaultColor;
            short style = DefaultLineWeight;
            float size = 1.6f;

            PolylineEntity list = new PolylineEntity();
            list.LayerIndex = type;
            list.ColorIndex = color;
            list.LineTypeIndex = style;
            list.LineTypeScale2 = size;
            list.IsClosed = bClosed;
            // arX sets the vertex count, so arY needs at least as many items; each item must be a
            // boxed double, because unboxing a boxed int to double throws InvalidCastException.
            // For example, arX {1.0, 2.0} with arY {5.0, 6.0} gives the vertices (1,5) and (2,6).
            for (int i = 0; i < arX.Count; i++)
            {
                PointRecord rec = new PointRecord();
                rec.Location.X = (double)arX[i];
                rec.Location.Y = (double)arY[i];
                list.AddVertex(rec);
            }
            // The entity is saved to the job file before it is added to the job's drawing, so the
            // drawing only receives an entity that has already been saved.
            list.Save(OwnerDocument.Database);
            // New entities go to OwnerDocument.Drawing.Entities, not to this layer's Entities.
            OwnerDocument.Drawing.Entities.Add(list);
        }

        /// <summary>
        /// Works like AddPolyline, but arZ must also hold at least arX.Count boxed doubles.
        /// </summary>
        public void AddPolylineWithZ(ArrayList arX, ArrayList arY, ArrayList arZ, bool bClosed)
        {
            int type = 15;
            short color = DefaultColor;
            short style = DefaultLineWeight;
            float size = 1.6f;

            PolylineEntity list = new PolylineEntity();
            list.LayerIndex = type;
            list.ColorIndex = color;
            list.LineTypeIndex = style;
            list.LineTypeScale2 = size;
            list.IsClosed = bClosed;
            for (int i = 0; i < arX.Count; i++)
            {
                PointRecord rec = new PointRecord();
                rec.Location.X = (double)arX[i];
                rec.Location.Y = (double)arY[i];
                // The elevation is stored together with its IsValue flag, which marks Z as
                // present.
                rec.Location.Z.Value = (double)arZ[i];
                rec.Location.Z.IsValue = true;
                list.AddVertex(rec);
            }
            list.Save(OwnerDocument.Database);
            OwnerDocument.Drawing.Entities.Add(list);
        }

        /// <summary>
        /// ptP1 and ptP2 are stored as given, and the line is saved and then added to the drawing,
        /// as in AddPolyline.
        /// </summary>
        public void AddLine(MIRITIA.Core.XYZPoint ptP1, MIRITIA.Core.XYZPoint ptP2, string strLayer)
        {
            CadLine data = new CadLine();
            // The secondary flags record the id of the drawing record that owns the line.
            data.SecondaryFlags = OwnerDocument.Drawing.RecordId;
            // The layer is looked up by name (added when missing) and its position is used as the
            // layer index. The resource values supply the boolean and colour and style arguments of the lookup.
            data.LayerIndex = OwnerDocument.Layers.GetOrAdd(OwnerDocument.Database, strLayer, ResourceIds.GetInt(106958) != 0, (short)ResourceIds.GetInt(106962), (short)ResourceIds.GetInt(106966)).Order;
            data.ColorIndex = DefaultColor;
            data.LineTypeIndex = DefaultLineWeight;
            // Lines use a line type scale of 1.4, while polylines use 1.6.
            data.LineTypeScale2 = 1.4F;
            data.Start = ptP1;
            data.End = ptP2;
            data.Save(OwnerDocument.Database);
            OwnerDocument.Drawing.Entities.Add(data);
        }

        /// <summary>
        /// Counts only this layer's Entities, not the drawing collection that the Add methods fill.
        /// </summary>
        public int GetEntityCount()
        {
            return Entities.Count;
        }
        // The exporters take these two as their drawing callbacks.
        public int External_DrawingEntitiesCount() { return GetEntityCount(); }
        public bool External_GetDrawingEntity(int index, out MIRITIA.Core.XYZPoint[] ptSrc, out Android.Graphics.Color clColor) { return TryGetEntityGeometry(index, out ptSrc, out clColor); }


        /// <summary>
        /// Returns false, leaving a two-element array that was never filled and the colour White,
        /// when the index is out of range or the entity is neither a CadLine nor a PolylineEntity.
        /// </summary>
        public bool TryGetEntityGeometry(int index, out MIRITIA.Core.XYZPoint[] ptSrc, out Android.Graphics.Color clColor)
        {
            bool bOk = false;
            ptSrc = new XYZPoint[2]; ;
            clColor = Android.Graphics.Color.White;
            if ((index >= 0) && (index < Entities.Count))
            {
                CadLine dataPt;
                PolylineEntity dataList;
                if (Entities[index] is CadLine)
                {
                    dataPt = (CadLine)Entities[index];
                    short iColor = dataPt.ColorIndex;
                    // A negative colour index means the entity carries no colour of
                    // its own, so the layer colour is used instead.
                    if (iColor < 0)
                        iColor = dataPt.GetLayerColor(OwnerDocument);
                    // The colour index, possibly replaced by the layer colour, selects an entry of
                    // XCAD.CADColors.
                    clColor = new Android.Graphics.Color(XCAD.CADColors[iColor]);
                    XYZPoint[] segments = new XYZPoint[2];
                    segments[0] = dataPt.Start;
                    segments[1] = dataPt.End;
                    ptSrc = segments;
                    bOk = true;
                }
                else if (Entities[index] is PolylineEntity)
                {
                    dataList = (PolylineEntity)Entities[index];
                    short iColor = dataList.ColorIndex;
                    if (iColor < 0)
                        iColor = dataList.GetLayerColor(OwnerDocument);
                    clColor = new Android.Graphics.Color(XCAD.CADColors[iColor]);
                    // A polyline yields one point per vertex, and its IsClosed flag is not passed
                    // back, so a closed four-vertex polyline comes back as four points.
                    ptSrc = new XYZPoint[dataList.Vertices.Count];
                    for (int i = 0; i < dataList.Vertices.Count; i++)
                        ptSrc[i] = dataList.Vertices[i].Location;
                    bOk = true;
                }
            }
            return bOk;
        }
    }
}
