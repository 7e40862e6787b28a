using System.Collections.Generic;
using MIRITIA.Cad;

namespace Surveying
{
    public partial class EntityCollection
    {
        /// <summary>
        /// Hands a volume's faces to the 3D viewer in the colour each face was given by its
        /// height (SetColorByCutFill), not in its layer's colour.
        /// </summary>
        /// <summary>Takes an entity out of the collection (RemoveItem).</summary>
        public bool RemoveEntity(CadEntity entity)
        {
            return RemoveItem(entity);
        }

        /// <summary>The entities drawn in a CAD view with their layer's attributes (Regen).</summary>
        public void RegenCad(CommandLineInvoker doc, XCAD cad, List<CadEntity> lstDisplayList)
        {
            Regen(doc, cad, lstDisplayList);
        }

        public void Regen3DViewerElevation(CommandLineInvoker doc, GL3DRenderer renderer, List<GLBasicEntity> lstEntities)
        {
            foreach (CadEntity entity in this)
            {
                if (!entity.Deleted)
                    entity.DrawBaseGL3DViewer(entity.ColorIndex, renderer, lstEntities);
            }
        }
    }
}
