// Stand-in for the Android platform: the soft keyboard (absent) and IME actions.
namespace Android.Views.InputMethods
{
    public enum ImeAction { ImeNull = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6, Previous = 7 }
    public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
    public enum ShowFlags { Implicit = 1, Forced = 2 }

    public partial class InputMethodManager : Java.Lang.Object
    {
        /// <summary>
        /// Nothing is shown or hidden, yet both report true as if Android had accepted the request.
        /// </summary>
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) => true;
        public bool ShowSoftInput(View view, ShowFlags flags) => true;
        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) { }
    }
}

namespace Android.OS
{
    public interface IBinder : Android.Runtime.IJavaObject { }
}
