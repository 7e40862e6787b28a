// Stand-in for the Android platform: PreferenceManager, whose default preferences are the shared
// preferences file named after the package, as on Android.
using Android.Content;

namespace Android.Preferences
{
    public partial class PreferenceManager : Java.Lang.Object
    {
        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
            => context.GetSharedPreferences(context.PackageName + "_preferences", FileCreationMode.Private);
    }
}
