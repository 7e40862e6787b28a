namespace XPAD.Settings
{
    /// <summary>
    /// Report settings stored for the profile; both fields start empty, never null.
    /// </summary>
    public partial class TReportSettings
    {
        // profile_report

        public string Header;       // testata del report di calcolo
        public string LogoFileName;  // nome (basename) del file contrente il logo aziendale

        /// <summary>
        /// Empty strings mean no header text and no logo file.
        /// </summary>
        public TReportSettings() 
        {
            Header = "";
            LogoFileName = "";
        }
    }
}
