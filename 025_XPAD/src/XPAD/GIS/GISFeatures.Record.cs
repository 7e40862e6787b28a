namespace XPAD.GIS
{
    public partial class GISFeatures
    {
        /// <summary>The record type the job's GIS data is stored under in the job file.</summary>
        private enum DBTables : short
        {
            GISData_table = 22
        }
    }
}
