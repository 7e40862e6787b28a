namespace XPAD.GIS
{
    public partial class GISFeatures
    {
        /// <summary>The record type the job's GIS data is stored under in the job file.</summary>
        private enum DBTables : short
        {
            GISData_table = 22
        }

        /// <summary>Whether a survey asks for a point's GIS data: only when the library holds features.</summary>
        public bool CheckIfAskForGIS()
        {
            return Features != null && Features.Count > 0;
        }
    }
}
