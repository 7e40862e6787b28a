namespace XPAD.Document
{
    /// <summary>
    /// The names under which the jobs map keeps its last view (a shared preferences file and its
    /// keys) and the extras with which it hands a chosen job on to be opened.
    /// </summary>
    public static class XPADApplication
    {
        public const string shprefMap = "jobs_map";
        public const string shprefMap_latitud = "latitude";
        public const string shprefMap_longitud = "longitude";
        public const string shprefMap_zoom = "zoom";

        public const string IkeyJobSelectedOpen = "_jobSelectedOpen";
        public const string IkeyJobOpenLast = "_jobOpenLast";
        public const string IkeyJobListCount = "_jobListCount";
        public const string IkeyJobListIndexSel = "_jobListIndexSel";
        public const string IkeyJobListPathSel = "_jobListPathSel";
        public const string IkeyJobListListPath = "_jobListListPath";
        public const string IkeyJobListIndexOperation = "_jobListIndexOperation";
        public const string IkeyJobListProjectOperation = "_jobListProjectOperation";
    }
}
