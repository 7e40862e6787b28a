// Stand-in for the Android platform: Android.Views.Animations.Animation, the base of view
// animations (nothing is drawn here).
namespace Android.Views.Animations
{
    public enum RepeatMode { Restart = 1, Reverse = 2 }

    public abstract partial class Animation : Java.Lang.Object
    {
        public long Duration { get; set; }
        public RepeatMode RepeatMode { get; set; } = RepeatMode.Restart;
        public int RepeatCount { get; set; }
    }
}
