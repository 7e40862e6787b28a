// Stand-in for the Android platform: the animation a view holds (kept as state; nothing moves).
namespace Android.Views
{
    public partial class View
    {
        public Android.Views.Animations.Animation Animation { get; set; }
        public void StartAnimation(Android.Views.Animations.Animation animation) => Animation = animation;
        public void ClearAnimation() => Animation = null;
    }
}
