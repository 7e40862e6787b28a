using System.Collections.Generic;
using Surveying;

namespace XPAD.CAD
{
    /// <summary>
    /// The entities that the drawing screen hands to the screen it opens (the object to stake
    /// out, the entities to edit, the point picked for a COGO screen, ...): the drawing fills the
    /// list, starts the screen, and that screen takes the first entity and empties the list.
    /// The list is the drawing's selection (EntityLayer.SelectedEntities), which the drawing's
    /// steps reach under the names below.
    /// </summary>
    public class CadHandOff
    {
        private readonly EntityLayer drawing;

        public CadHandOff(EntityLayer drawing)
        {
            this.drawing = drawing;
        }

        public List<CadEntity> SelectedEntities { get { return drawing.SelectedEntities; } set { drawing.SelectedEntities = value; } }

        public List<CadEntity> Items { get { return SelectedEntities; } set { SelectedEntities = value; } }
        public List<CadEntity> Entities { get { return SelectedEntities; } set { SelectedEntities = value; } }
        public List<CadEntity> EntitiesToEdit { get { return SelectedEntities; } set { SelectedEntities = value; } }
        public List<CadEntity> ListObjectViewport { get { return SelectedEntities; } set { SelectedEntities = value; } }
        public List<CadEntity> oMapPointList { get { return SelectedEntities; } set { SelectedEntities = value; } }
        public List<CadEntity> currentSelectedItems { get { return SelectedEntities; } set { SelectedEntities = value; } }
        public List<CadEntity> mDataLayerSetted { get { return SelectedEntities; } set { SelectedEntities = value; } }
        public List<CadEntity> fBookmarkedPolylineList { get { return SelectedEntities; } set { SelectedEntities = value; } }
    }
}
