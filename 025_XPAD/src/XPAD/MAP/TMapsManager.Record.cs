namespace XPAD.MAP
{
    public partial class TMapsManager
    {
        /// <summary>
        /// The map settings' record in the job file: BLOCKMAP_RESERVED is the position of a record
        /// not yet stored (a stored one lies past the file's header) and the type, flags and
        /// checksum the record is appended with.
        /// </summary>
        internal static class Consts
        {
            public const int BLOCKMAP_RESERVED = 0;
        }
    }
}
