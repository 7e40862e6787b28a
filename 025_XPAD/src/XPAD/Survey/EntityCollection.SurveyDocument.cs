using MIRITIA.Core;

namespace Surveying
{
    /// <summary>The survey document's uses of its entity lists (SurveyDocument.PurgeLayers, the counts in the view).</summary>
    public partial class EntityCollection
    {
        /// <summary>
        /// Shows the layers that the entities lie on, so the job's layer purge (which hides the
        /// others first and then commits) keeps them.
        /// </summary>
        public void PurgeLayers(CommandLineInvoker doc)
        {
            foreach (CadEntity entity in this)
                doc.Layers.ShowAt(entity.LayerIndex);
        }

        /// <summary>The number of entities inside the rectangle (the drawing's current view).</summary>
        public int CountInRectangle(CommandLineInvoker doc, RectangleD rect)
        {
            int count = 0;
            foreach (CadEntity entity in this)
                if (entity.IsInCurrentView(rect))
                    count++;
            return count;
        }
    }
}
