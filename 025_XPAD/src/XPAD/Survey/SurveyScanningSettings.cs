namespace XPAD.Survey
{
    /// <summary>
    /// The scanning part of the survey settings (SurveySettings.ScanningSettings): whether the scan
    /// area is drawn and its radius, the name prefixes of scan and target centres, and whether the
    /// scan control panel is shown. SurveySettings loads and saves the fields in this order.
    /// </summary>
    public class SurveyScanningSettings
    {
        public bool DrawScanArea;
        public double ScanRadius;
        public string PrefixScanCenterName;
        public string PrefixTargetCenterName;
        public bool ScanPanelControl;
    }
}
