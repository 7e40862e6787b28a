// Stand-in for the Android platform: Activity.OverridePendingTransition; nothing is drawn, so the animations are only taken.
namespace Android.App
{
    public partial class Activity
    {
        public void OverridePendingTransition(int enterAnim, int exitAnim) { }
    }
}
