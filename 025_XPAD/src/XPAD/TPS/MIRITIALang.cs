namespace XPAD.TPS
{
    /// <summary>
    /// The captions of the electronic bubble's two tilt fields (TPSEBubble). The language files
    /// hold them under no form that the screen names: like StringTable's hidden strings, each
    /// caption is empty.
    /// </summary>
    internal static class MIRITIALang
    {
        public static string MsgX01_Caption { get { return ""; } }
        public static string MsgY01_Caption { get { return ""; } }
    }
}
