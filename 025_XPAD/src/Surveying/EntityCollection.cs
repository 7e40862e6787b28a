using System;
using System.Collections.Generic;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using MIRITIA.Cad;
using MIRITIA.Chart;
using MIRITIA.GMaps;

namespace Surveying
{
    /// <summary>
    /// The entities of a layer, a survey list (points, fieldbook, parcels) or an external drawing.
    /// The regen methods hand each entity that is not deleted to the CAD view, the maps or the 3D
    /// viewer with its layer's attributes; entities on a layer that is off are skipped.
    /// </summary>
    public partial class EntityCollection : List<CadEntity>
    {
        public void Regen(CommandLineInvoker doc, XCAD cad, List<CadEntity> lstDisplayList)
        {
            foreach (CadEntity entity in this)
            {
                if (!entity.Deleted && entity.DrawWithLayer(doc, cad, DrawingMode.cdmNormal))
                    lstDisplayList.Add(entity);
            }
        }

        public void Draw(CommandLineInvoker doc, XCAD cad, List<CadEntity> lstDisplayList)
        {
            Regen(doc, cad, lstDisplayList);
        }

        public void RegenGoogleMap(CommandLineInvoker doc, GoogleMap map, ref LatLngBounds.Builder bounds)
        {
            bool bLayerOn;
            short iColor, iLType;
            float dLTScale;
            foreach (CadEntity entity in this)
            {
                if (entity.Deleted)
                    continue;
                entity.GetAttributes(doc, out bLayerOn, out iColor, out iLType, out dLTScale);
                if (bLayerOn)
                    entity.DrawBaseGoogleMap(iColor, map, ref bounds);
            }
        }

        public void RegenOsmMap(CommandLineInvoker doc, OsmMapViewer map)
        {
            foreach (CadEntity entity in this)
            {
                if (!entity.Deleted)
                    entity.DrawOnOsmMap(doc, map, DrawingMode.cdmNormal);
            }
        }

        public void RegenGL3DViewer(CommandLineInvoker doc, GL3DRenderer renderer, List<GLBasicEntity> lstEntities)
        {
            bool bLayerOn;
            short iColor, iLType;
            float dLTScale;
            foreach (CadEntity entity in this)
            {
                if (entity.Deleted)
                    continue;
                entity.GetAttributes(doc, out bLayerOn, out iColor, out iLType, out dLTScale);
                if (bLayerOn)
                    entity.DrawBaseGL3DViewer(iColor, renderer, lstEntities);
            }
        }

        /// <summary>Rebuilds the entities that follow survey points from the points' current positions.</summary>
        public void UpdateTopoEntities(RecordFile db, CommandLineInvoker doc)
        {
            bool bDeleted;
            for (int i = 0; i < Count; i++)
                this[i].UpdateFromPoints(db, doc, out bDeleted);
        }

        public bool RemoveItem(CadEntity data)
        {
            return Remove(data);
        }

        public void RemoveItemAt(int index)
        {
            RemoveAt(index);
        }

        public void Clear(CommandLineInvoker doc)
        {
            Clear();
        }
    }
}
