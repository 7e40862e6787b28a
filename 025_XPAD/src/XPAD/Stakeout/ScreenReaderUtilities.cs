namespace XPAD
{
    /// <summary>Text that a screen reader, when one runs, says aloud for the user.</summary>
    public static class ScreenReaderUtilities
    {
        /// <summary>Has the screen reader announce an information message shown on the activity.</summary>
        public static void InfoMessageSpeakText(Android.App.Activity activity, string text)
        {
            activity.Window.DecorView.AnnounceForAccessibility(text);
        }
    }
}
