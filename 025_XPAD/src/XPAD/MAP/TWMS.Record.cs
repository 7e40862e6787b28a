namespace XPAD.MAP
{
    public partial class TWMS
    {
        /// <summary>
        /// The record of a WMS server in the job file: the position of a server never stored, the
        /// file versions that added the user and password (35) and the CRS (36), and the type,
        /// flags and checksum the record is appended with.
        /// </summary>
        private static class Common
        {
            public const long NULL_LONG = Surveying.RecordFile.POS_NULL;
            public const ushort SURVEY_FILE_VERSION_35 = 35;
            public const ushort SURVEY_FILE_VERSION_36 = 36;
            public const short SURVEY_DB_FILE_REC = 21;
            public const ushort SURVEY_DB_FILE_NUM_RECS = 1;
            public const uint SURVEY_DB_FILE_RES_RECS = Surveying.RecordFile.MIN_STD_REC;
        }
    }
}
