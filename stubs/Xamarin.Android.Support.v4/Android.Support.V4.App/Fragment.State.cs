// Stand-in for the Android support library: the fragment's saved-state callbacks (no state is saved on this host).
using Android.OS;

namespace Android.Support.V4.App
{
    public partial class Fragment
    {
        public virtual void OnSaveInstanceState(Bundle outState) { }
        public virtual void OnViewStateRestored(Bundle savedInstanceState) { }
    }
}
