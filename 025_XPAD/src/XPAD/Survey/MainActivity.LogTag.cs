namespace XPAD
{
    public partial class MainActivity
    {
        /// <summary>
        /// The log tag the app's fragments write their debug lines under (page 3 of the
        /// distance-distance hidden point screen); the app's own log tag.
        /// </summary>
        public const string FragmentTAG = "XPAD";
    }
}
