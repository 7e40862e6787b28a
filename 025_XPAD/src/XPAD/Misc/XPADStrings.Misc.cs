namespace XPAD.Language
{
    /// <summary>The bottom bar's buttons by the name of their image, as the package-localization screen adds them.</summary>
    public static class XPADStrings
    {
        /// <summary>The drawable of that name (0 when the app has none). Nothing in the source says
        /// what the flag selects, so it is not read.</summary>
        public static int LoadBottomButton(string imageName, bool flag)
        {
            Android.Content.Context context = Android.App.Application.Context;
            return context.Resources.GetIdentifier(imageName, "drawable", context.PackageName);
        }
    }
}
