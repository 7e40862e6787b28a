namespace Surveying
{
    public partial class AutoLicenseActivity
    {
        /// <summary>
        /// Called once the data page is shown. Nothing in the source tells what it updates: the
        /// page shows no time zone and the request sends none, so it changes nothing (README names it).
        /// </summary>
        private void UpdateTimeZone()
        {
        }
    }
}
