namespace Surveying
{
    public partial class RecordFile
    {
        /// <summary>Set while the survey saves a batch of records (the fieldbook's renaming of a point).</summary>
        public bool bLockSave;
    }
}
