namespace Surveying
{
    /// <summary>
    /// The job's survey (its points and the cadastral statistics, DatiStatistici) under the
    /// names the cadastral screens read it by.
    /// </summary>
    public partial class CommandLineInvoker
    {
        public XPAD.Survey.SurveyDocument ParametriCollaudo { get { return Survey; } }
        public XPAD.Survey.SurveyDocument CurrentPratica { get { return Survey; } }
        public XPAD.Survey.SurveyDocument mTabellaMappe { get { return Survey; } }
        public XPAD.Survey.SurveyDocument mLayerTopoPoint { get { return Survey; } }
        public XPAD.Survey.SurveyDocument LoadSaveController { get { return Survey; } }
        /// <summary>The file the measured points' check is exported to for sharing (removed when the share returns).</summary>
        public const string FILE_DATI_TEST_EXPORT = "Verifica.txt";

        /// <summary>Shows the receiver's current position on the street map, when it has one.</summary>
        public void AddMarkerCurrentPosition(MIRITIA.GMaps.OsmMapViewer map)
        {
            MIRITIA.Core.GPSPosition position;
            XPAD.MainActivity app = XPAD.MainActivity.AppActivity;
            if (app != null && app.Gps != null && app.Gps.GPSData != null && app.Gps.GPSData.GetPosition(out position))
                map.UpdateGPSPosition(true, position);
        }
    }
}
