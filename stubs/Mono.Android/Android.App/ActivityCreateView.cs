// Stand-in for the Android platform: Activity's view factory hook and its class name.
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.App
{
    public partial class Activity
    {
        public virtual View OnCreateView(string name, Context context, IAttributeSet attrs) => null;
        public string LocalClassName => GetType().Name;
        public ComponentName ComponentName => new ComponentName(this, GetType());
    }
}
