using Android.App;

namespace XPAD.Stakeout
{
    /// <summary>The app's string resources by their names, as the stakeout's key actions read them.</summary>
    internal static class DataManager
    {
        /// <summary>The string resource of that name; the empty string when the app has none.</summary>
        internal static string GetString(string name)
        {
            Android.Content.Res.Resources res = Application.Context.Resources;
            int id = res.GetIdentifier(name, "string", Application.Context.PackageName);
            return id != 0 ? res.GetString(id) : "";
        }
    }
}
