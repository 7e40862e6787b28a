// Stand-in for the Android platform: IWindowManager, the window service (one display, 1280x800,
// not rotated). GetSystemService(Context.WindowService) gives it.
namespace Android.Views
{
    public partial interface IWindowManager : Android.Runtime.IJavaObject
    {
        Display DefaultDisplay { get; }
    }

    public partial class WindowManager : IWindowManager
    {
        internal static readonly WindowManager Default = new WindowManager();
    }
}
