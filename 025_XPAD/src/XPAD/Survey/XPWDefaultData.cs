namespace XPAD.Survey
{
    /// <summary>The job file's record types of the stored stakeout and cadastral statistics data.</summary>
    public static partial class XPWDefaultData
    {
        public enum DataType : short
        {
            // Past the record types 0-40 that the job's opening reads (ReadRecord00-40) and the echo-sounder line's 41.
            PADStkRep = 42,
            // The cadastral statistics (DatiStatistici.Save); 43 and 44 are the topo point's and the survey settings'.
            PADDatiStat = 45,
        }
    }
}
