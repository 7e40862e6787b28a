// Stand-in for the Android platform: Android.Content.PM enums and the package info the app reads.
namespace Android.Content.PM
{
    public enum ScreenOrientation { Unspecified = -1, Landscape = 0, Portrait = 1, User = 2, Behind = 3, Sensor = 4, Nosensor = 5, SensorLandscape = 6, SensorPortrait = 7, ReverseLandscape = 8, ReversePortrait = 9, FullSensor = 10, Locked = 14 }
    public enum Permission { Denied = -1, Granted = 0 }
    [System.Flags]
    public enum ConfigChanges { Mcc = 1, Mnc = 2, Touchscreen = 8, Orientation = 128, ScreenSize = 1024, KeyboardHidden = 32, Keyboard = 16, Locale = 4, ScreenLayout = 256, UiMode = 512, SmallestScreenSize = 2048 }
    [System.Flags]
    public enum PackageInfoFlags { Activities = 1, IntentFilters = 32, MetaData = 128, Signatures = 64, MatchDefaultOnly = 65536 }
    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }
}
