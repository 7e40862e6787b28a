namespace XPAD.Catasto
{
    /// <summary>
    /// How the fiducial save screen (dlgSavePF) opens the job list to take a point: the kind of items
    /// it asks for (the first kind, the list's points) and the request code the answer comes back under.
    /// The job list has no mode that hands a point back, so no point comes back yet.
    /// </summary>
    public static class JobSurveyData
    {
        public enum TJobItemTypeOrientation : short { pfMapping = 0 }
        public enum TJobItemAction { AcquirePoint = 2 }
    }
}
