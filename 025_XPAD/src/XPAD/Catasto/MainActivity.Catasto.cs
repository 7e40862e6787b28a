namespace XPAD
{
    public partial class MainActivity
    {
        /// <summary>The extra by which a screen is told the state it is opened in, and the state of none.</summary>
        public const string APP_STATE = "_appState";
        public const short STATE_NONE = 0;
    }
}
