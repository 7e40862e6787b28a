namespace XPAD.Survey
{
    public partial class HiddenPointsPoleCone
    {
        // The positions of the exit question and of the failed-solution warning in the screen's
        // strings, after the positions that its pages read by number (up to 170).
        enum ExitMessage { ExitWithoutSave = 171 }
        enum EnterMessage { TargetPosNotMeasured = 172 }

        // The GIS data are asked for only with a code (longer than nothing, as the distance-distance
        // screen tests it), and the read-only extra that the GIS editor is opened with, which no
        // screen reads (a plain name of this build, as the alignment screen's).
        static class Constant
        {
            public const int C_MIN_LENGTH_GISDATA = 0;
            public const string C_ONLY_READ = "_readonly";
        }
    }
}
