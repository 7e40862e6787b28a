// Stand-in for the Android platform: AbsListView's scroll states (nothing scrolls on this host).
namespace Android.Widget
{
    public enum ScrollState { Idle = 0, TouchScroll = 1, Fling = 2 }
}
