using System.Collections.Generic;
using MIRITIA.Cad;

namespace Surveying
{
    /// <summary>
    /// The job document as the drawing screen (XCad4DActivity) hands it the entities it makes and
    /// deletes, and asks it to draw itself on the plan view and the map.
    /// </summary>
    public partial class CommandLineInvoker
    {
        /// <summary>
        /// The count of the changes that the drawing screen made to the job (entities registered
        /// or taken out); the 3D view and the map are regenerated once it has moved past the count
        /// they last saw. The screen reads it under several names.
        /// </summary>
        public sealed class DrawingChanges
        {
            public int UpdateCount;
            public int MapIndex { get { return UpdateCount; } }
            public int ActiveLayerId { get { return UpdateCount; } }
        }

        private readonly DrawingChanges drawingChanges = new DrawingChanges();
        public DrawingChanges PositionMonitor { get { return drawingChanges; } }
        public DrawingChanges Configuration { get { return drawingChanges; } }
        public DrawingChanges MapInfo { get { return drawingChanges; } }

        /// <summary>
        /// An entity that the drawing screen has just saved to the job's record file joins the
        /// job: the caller has already put it in the list it belongs to (the drawing, or the
        /// survey's points); one that no list of the job holds yet joins the drawing, as the
        /// drawing entities that the job loads do. One already there stays once.
        /// </summary>
        public void RegisterEntity(CadEntity entity)
        {
            drawingChanges.UpdateCount++;
            foreach (CadEntity known in PickableEntities())
                if (known == entity)
                    return;
            AddDrawingEntity(entity);
        }
        public void AddNewEntity(CadEntity entity) { RegisterEntity(entity); }
        public void AddToLayer(CadEntity entity) { RegisterEntity(entity); }
        public void AddEntity(CadEntity entity) { RegisterEntity(entity); }
        public void AddCadGroup(CadEntity entity) { RegisterEntity(entity); }

        /// <summary>
        /// An entity that the drawing screen takes out of the job leaves the list that still holds
        /// it, the drawing first and else the survey, as DeleteEntities takes entities out.
        /// </summary>
        public void DeleteCadGroup(CadEntity entity)
        {
            drawingChanges.UpdateCount++;
            if (!Drawing.RemoveItem(entity))
                Survey.RemoveItem(entity);
        }

        /// <summary>The plan view's redraw: the job's drawing, survey, surfaces, volumes and shown
        /// external documents draw themselves on it again.</summary>
        public void DoAction(XCAD cad, bool regen)
        {
            List<CadEntity> display = new List<CadEntity>();
            Drawing.Regen(cad, display);
            Survey.Regen(cad, display);
            foreach (CadRecord record in Surfaces)
                record.Regen(cad, display);
            foreach (CadRecord record in Volumes)
                record.Regen(cad, display);
            if (ExternalDocuments != null)
                ExternalDocuments.Regen(cad, display);
        }

        /// <summary>The entities that a pick took, other than one alone, are drawn as selected.</summary>
        public void MultiPointSelected(XCAD cad, List<CadEntity> entities)
        {
            HighlightEntities(cad, entities);
        }

        /// <summary>The map's redraw: the job's drawing, survey and shown external documents draw
        /// themselves on it.</summary>
        public void CreateCADLayers(MIRITIA.GMaps.OsmMapViewer map)
        {
            Drawing.RegenOsmMap(map);
            Survey.RegenOsmMap(map);
            if (ExternalDocuments != null)
                ExternalDocuments.RegenOsmMap(map);
        }
    }
}
