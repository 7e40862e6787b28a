namespace XPAD.Document
{
    /// <summary>
    /// The job's picture point settings (MeasurementSettings.PicPoints): the current photo
    /// session and how picture points are measured and shown.
    /// </summary>
    public struct PicPointSettings
    {
        public string CurrentSessionName;
        public bool CameraWizard;
        public bool AutoMeasureManual;
        public bool MeasureAutoMode;
        public bool UseAllPhoto;
        public bool ViewTopoPoint;
        public bool ViewRefPoint;
        public bool ViewEpipolarLine;
    }
}
