// Stand-in for the Android platform: TranslateAnimation, a move of a view from one offset to another
// (kept as state; nothing is drawn).
namespace Android.Views.Animations
{
    public partial class TranslateAnimation : Animation
    {
        public float FromXDelta { get; }
        public float ToXDelta { get; }
        public float FromYDelta { get; }
        public float ToYDelta { get; }

        public TranslateAnimation(float fromXDelta, float toXDelta, float fromYDelta, float toYDelta)
        {
            FromXDelta = fromXDelta;
            ToXDelta = toXDelta;
            FromYDelta = fromYDelta;
            ToYDelta = toYDelta;
        }
    }
}
