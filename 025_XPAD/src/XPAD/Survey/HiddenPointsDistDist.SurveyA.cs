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
    }
}
