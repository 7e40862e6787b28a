// Stand-in for the Android platform: the secure system settings. Only the device id is kept; it is
// derived from this machine's name, so it stays the same between runs.
namespace Android.Provider
{
    public static partial class Settings
    {
        public static partial class Secure
        {
            public const string AndroidId = "android_id";

            public static string GetString(Android.Content.ContentResolver resolver, string name)
            {
                if (name != AndroidId)
                    return null;
                ulong hash = 14695981039346656037UL;
                foreach (char c in System.Environment.MachineName)
                    hash = (hash ^ c) * 1099511628211UL;
                return hash.ToString("x16");
            }
        }
    }
}
