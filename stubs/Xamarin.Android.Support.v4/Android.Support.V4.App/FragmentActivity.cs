// Stand-in for the Android support library v4: FragmentActivity, an Activity that hosts fragments.
using System;

namespace Android.Support.V4.App
{
    public partial class FragmentActivity : Android.App.Activity
    {
        public FragmentActivity() { }
        protected FragmentActivity(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
    }
}
