namespace XPAD.Survey
{
    public partial class HiddenPointsDistDist
    {
        /// <summary>
        /// The extras that the screen hands the point-storing screen to say that it may ask for GIS
        /// data and a code; StorePoint reads neither, so they are plain names of this build.
        /// </summary>
        private static class Gps
        {
            public const string NO_USE_GIS_PARAM = "_nousegis";
            public const string NO_USE_CODE_PARAM = "_nousecode";
        }

        /// <summary>
        /// The index in Strings of the chosen solution's name, which page 3 shows: the first name
        /// for solution A and the second for B, as its markers are labelled.
        /// </summary>
        internal int ptIdx
        {
            get { return UseSolutionA ? 0 : 1; }
        }
    }
}
