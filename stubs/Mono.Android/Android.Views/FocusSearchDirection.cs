// Stand-in for the Android platform: FocusSearchDirection (directions of a focus move).
namespace Android.Views
{
    public enum FocusSearchDirection { Backward = 1, Forward = 2, Left = 17, Up = 33, Right = 66, Down = 130 }
}
