namespace XPAD.Survey
{
    /// <summary>The names of the extras that the pole setup screen (TDlgSetupPole) hands back.</summary>
    internal static class AndroidStrings
    {
        public const string RETURNED_POS1 = "RETURNED_POS1";
    }
}
