using Surveying;

namespace XPAD
{
    /// <summary>The keys and captions that the drawing screen reads under AppEnv.</summary>
    public static class AppEnv
    {
        /// <summary>The extra under which the screens that open the drawing give it its selection
        /// mode (they put it under the hidden string 8854).</summary>
        public static string CAD_SELECTION { get { return StringTable.GetString2(8854); } }

        /// <summary>The caption of the drawing's menu button: none is given, the button shows its image.</summary>
        public const string RESOURCE_KEY_MENU = "";
    }
}
