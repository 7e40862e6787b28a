// Stand-in for the Android support library: FragmentStatePagerAdapter, a pager adapter over
// fragments. Pages are kept as FragmentPagerAdapter keeps them (no state is saved here).
namespace Android.Support.V4.App
{
    public abstract partial class FragmentStatePagerAdapter : FragmentPagerAdapter
    {
        protected FragmentStatePagerAdapter(FragmentManager fm) : base(fm) { }
    }
}
