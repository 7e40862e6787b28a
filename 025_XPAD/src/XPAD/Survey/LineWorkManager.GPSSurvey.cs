namespace XPAD.Survey
{
    /// <summary>The line works' members that the GPS survey uses.</summary>
    public partial class LineWorkManager
    {
        private MIRITIA.Cad.GL3DViewer glViewer;

        /// <summary>Takes the survey screen's 3D view, beside the drawing and the map of InitComponent.</summary>
        public void Set3DViewer(MIRITIA.Cad.GL3DViewer viewer)
        {
            glViewer = viewer;
            NeedRegen = true;
        }

        /// <summary>
        /// The icon of the line work button, which the survey hands on to the hidden-point screens:
        /// the active line work icon while a line is drawn or a line command runs (as
        /// SetLineworkButton selects the button), the line work icon otherwise.
        /// </summary>
        public int LineWorkIcon
        {
            get { return LineworksActive || LineworksCommandActive ? XPAD.Resource.Drawable.ic_linework_active : XPAD.Resource.Drawable.ic_linework; }
        }
    }
}
