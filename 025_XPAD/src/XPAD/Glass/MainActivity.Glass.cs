namespace XPAD
{
    public partial class MainActivity
    {
        /// <summary>The separator around the app's folder on external storage (as AppDataFolder
        /// builds it), where the headset settings file is kept.</summary>
        public const string APPDIR = "/";
    }
}
