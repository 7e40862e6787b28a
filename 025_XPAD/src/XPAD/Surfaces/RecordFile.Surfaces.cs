namespace Surveying
{
    public partial class RecordFile
    {
        /// <summary>The record type a surface face is stored under in the job file.</summary>
        public enum xdb_objects : short
        {
            OT_SURF_TRIANGLE = 5
        }

        /// <summary>A new id from the file's counter, as new points, GIS features and attributes take it.</summary>
        public uint GetUniqueID()
        {
            return IncrementCounter();
        }
    }
}
