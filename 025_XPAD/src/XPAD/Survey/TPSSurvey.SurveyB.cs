namespace XPAD.Survey
{
    public partial class TPSSurvey
    {
        /// <summary>
        /// The ids of the bottom bar's circle buttons (by three points, by centre and radius) that
        /// the line-work commands show; after the cancel, undo and redo buttons' ids 0-2.
        /// </summary>
        internal static class CreateCircle
        {
            public const int ThreeP = 3;
            public const int CenterRadius = 4;
        }
    }
}
