namespace XPAD.Survey
{
    public partial class ESounderLine
    {
        /// <summary>
        /// The record type of an echo-sounder line in the job file (also its entity type). No file
        /// of the app holds its value; 41 follows the record types that the job's loader reads
        /// (0 to 40).
        /// </summary>
        enum APP_ENTITIES : short
        {
            TYPE_ESOU_LINE = 41
        }

        /// <summary>The width that an echo-sounder line is drawn with, whatever its layer gives.</summary>
        static class Global
        {
            public const short MOD_MAP_DWG_WIDTH = 2;
        }
    }
}
