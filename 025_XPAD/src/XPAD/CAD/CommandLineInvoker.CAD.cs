using System.Collections.Generic;
using MIRITIA.Cad;
using XPAD.CAD;

namespace Surveying
{
    /// <summary>
    /// The job document as the drawing screen and its settings pages reach it: the record file
    /// under the names they save through, the job file's path, the CAD settings, and the
    /// entities the drawing hands to the screens it opens.
    /// </summary>
    public partial class CommandLineInvoker
    {
        public RecordFile DocumentFolderPath { get { return reader; } }
        public RecordFile mFileName { get { return reader; } }
        public RecordFile CadFileName { get { return reader; } }
        public RecordFile DataStore { get { return reader; } }
        public RecordFile ProjectDb { get { return reader; } }
        public RecordFile ProjectMemory { get { return reader; } }
        public RecordFile PointsDB { get { return reader; } }
        public RecordFile MapDocument { get { return reader; } }
        public RecordFile LocationFile { get { return reader; } }
        public RecordFile mstrProjectManager { get { return reader; } }

        public string CurrentFilePath { get { return FilePath; } }
        /// <summary>A shared drawing picture goes beside the job, in its files folder.</summary>
        public const string ImageFolderSuffix = FilesFolderSuffix;
        public const string ImageFileExtension = ImageExtension;

        public XPAD.CAD.CADSettings DrawingParameters { get { return CadConfig; } }
        public XPAD.MAP.TMapsManager XPadOptions { get { return MapSettings; } }

        /// <summary>The drawing's selection, which the drawing hands to the screen it opens.</summary>
        private CadHandOff HandOff { get { return new CadHandOff(Drawing); } }
        public CadHandOff Selection { get { return HandOff; } }
        public CadHandOff CommonDataCad { get { return HandOff; } }
        public CadHandOff oMap2DSrcData { get { return HandOff; } }
        public CadHandOff CADGraph { get { return HandOff; } }
        public CadHandOff SelectedItemList { get { return HandOff; } }
        public CadHandOff StakeoutObjects { get { return HandOff; } }
        public CadHandOff mCadDataModel { get { return HandOff; } }
        public CadHandOff SystemCommonInputsData { get { return HandOff; } }

        /// <summary>Draws the entities again with their layer's attributes (a highlight taken off,
        /// or the entities changed).</summary>
        public void RefreshEntities(XCAD cad, List<CadEntity> entities)
        {
            foreach (CadEntity entity in entities)
                entity.DrawWithLayer(this, cad, DrawingMode.cdmNormal);
        }

        /// <summary>Takes the selection's highlight off the entities (they are drawn normally again).</summary>
        public void UnselectEntities(XCAD cad, List<CadEntity> entities)
        {
            RefreshEntities(cad, entities);
        }

        public void RedrawEntities(XCAD cad, List<CadEntity> entities)
        {
            RefreshEntities(cad, entities);
        }

        public void RedrawEntity(XCAD cad, CadEntity entity)
        {
            entity.DrawWithLayer(this, cad, DrawingMode.cdmNormal);
        }

        /// <summary>Draws the picked entities as selected.</summary>
        public void HighlightEntities(XCAD cad, List<CadEntity> entities)
        {
            foreach (CadEntity entity in entities)
                entity.DrawWithLayer(this, cad, DrawingMode.cdmSelected);
        }

        /// <summary>The entities a plan view can pick: the drawing's, the survey's lists, and the
        /// triangles of the surfaces and volumes.</summary>
        private IEnumerable<CadEntity> PickableEntities()
        {
            foreach (CadEntity entity in Drawing.Entities)
                yield return entity;
            if (Survey != null)
            {
                EntityCollection[] lists = { Survey.TopoPoints, Survey.SurveyDrawingData, Survey.EMP, Survey.Fieldbook, Survey.Parcels };
                foreach (EntityCollection list in lists)
                    if (list != null)
                        foreach (CadEntity entity in list)
                            yield return entity;
            }
            foreach (CadRecord record in Surfaces)
                foreach (CadEntity entity in ((XPAD.Surfaces.TSurface)record).Triangles)
                    yield return entity;
            foreach (CadRecord record in Volumes)
                foreach (CadEntity entity in ((XPAD.Surfaces.TVolume)record).Triangles)
                    yield return entity;
        }

        /// <summary>
        /// Adds to selected the entities that the rectangle takes (CadEntity.Select) and whose type
        /// is one of codeIds (any type when codeIds is null or empty); deleted entities are passed
        /// over. With onlyVisible, entities on a layer that is off are passed over too; with
        /// highlight, each entity picked is drawn as selected; with toggle, an entity already in
        /// the list is taken out again and drawn normally.
        /// </summary>
        public void SelectEntities(bool onlyVisible, bool highlight, bool toggle, int[] codeIds, MIRITIA.Core.RectangleD rect, SelectionType selType, XCAD cad, List<CadEntity> selected)
        {
            bool bLayerOn;
            short iColor, iLType;
            float dLTScale;
            foreach (CadEntity entity in PickableEntities())
            {
                if (entity.Deleted)
                    continue;
                if (codeIds != null && codeIds.Length > 0 && System.Array.IndexOf(codeIds, entity.EntityType()) < 0)
                    continue;
                if (onlyVisible)
                {
                    entity.GetAttributes(this, out bLayerOn, out iColor, out iLType, out dLTScale);
                    if (!bLayerOn)
                        continue;
                }
                if (!entity.Select(selType, rect))
                    continue;
                if (selected.Contains(entity))
                {
                    if (toggle)
                    {
                        selected.Remove(entity);
                        if (highlight && cad != null)
                            entity.DrawWithLayer(this, cad, DrawingMode.cdmNormal);
                    }
                    continue;
                }
                selected.Add(entity);
                if (highlight && cad != null)
                    entity.DrawWithLayer(this, cad, DrawingMode.cdmSelected);
            }
        }

        /// <summary>
        /// Moves pt onto the nearest snap point, of the kinds in osnapMode, of the entities within
        /// aperture of it (their ends, middles, crossings with each other and so on, as each entity
        /// gives them: GetSnapPoint); snapType and snapEntity tell which snap and whose. False, with
        /// pt unchanged, when no snap point lies within the aperture.
        /// </summary>
        public bool DetectOsnapPoint(XCAD cad, OsnapType osnapMode, ref MIRITIA.Core.XYZPoint pt, ref OsnapType snapType, double aperture, out CadEntity snapEntity)
        {
            snapEntity = null;
            MIRITIA.Core.RectangleD rect = new MIRITIA.Core.RectangleD(pt.X - aperture, pt.Y - aperture, pt.X + aperture, pt.Y + aperture);
            List<CadEntity> near = new List<CadEntity>();
            SelectEntities(true, false, false, null, rect, SelectionType.stWindowCross, cad, near);
            double dist = aperture, x = pt.X, y = pt.Y;
            MIRITIA.Core.XDouble z = pt.Z;
            OsnapType found = snapType;
            foreach (CadEntity entity in near)
            {
                double before = dist;
                entity.GetSnapPoint(near, null, false, osnapMode, pt.X, pt.Y, pt.Z, false, pt, ref x, ref y, ref z, ref found, ref dist);
                if (dist < before)
                    snapEntity = entity;
            }
            if (snapEntity == null)
                return false;
            pt.X = x;
            pt.Y = y;
            pt.Z = z;
            snapType = found;
            return true;
        }
    }
}
