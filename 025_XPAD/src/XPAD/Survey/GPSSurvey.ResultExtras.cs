namespace XPAD.Survey
{
    public partial class GPSSurvey
    {
        /// <summary>
        /// The result extra by which a hidden-point screen tells the survey that it stored a
        /// temporary point, so the points are loaded again; no screen reads it, so it is a plain
        /// name of this build.
        /// </summary>
        public const string PARAM_REQUESTREFRESH = "_requestrefresh";

        /// <summary>
        /// The extras that the survey reads from the screens it opens: the antenna height is the
        /// value that the point-storing screen hands back (StorePoint.PARAM_EXTRESULT); the others
        /// no screen sets, so they are plain names of this build and the survey takes its defaults.
        /// </summary>
        private static class ExtNames
        {
            public const string TakeMeasure_AntennaHeight = StorePoint.PARAM_EXTRESULT;
            public const string CaptureTpsPoint_ScanArea = "_scanarea";
            public const string SmartPolesSimulatedSettings_ForceNewImput = "_forcenewinput";
            public const string Configuration_SurveyComplete = "_surveycomplete";
        }

        /// <summary>
        /// Takes the point that the averaging screen hands back: its averaged position is written
        /// to the job's point of the same id (saved in the job file when addToDB is set, as the
        /// field book's measure screen writes its averaged point back) and the drawing is redrawn.
        /// </summary>
        private void CaptureCoordsInTPS(TTopoPoint point, bool addToDB)
        {
            if (point == null)
                return;
            TTopoPoint stored;
            surveyContext.Survey.FindPointByID(point.DataFlags, out stored);
            if (stored == null)
                return;
            stored.PointPosition = point.PointPosition;
            stored.GPSData = point.GPSData;
            stored.PointGPSPosition = point.PointGPSPosition;
            if (addToDB)
                stored.Save(surveyContext.Database);
            if (cadView != null)
                cadView.Regen();
        }
    }
}
