// Stand-in for the Android support library v4: FragmentActivity, an Activity that hosts fragments
// through its SupportFragmentManager.
using System;

namespace Android.Support.V4.App
{
    public partial class FragmentActivity : Android.App.Activity
    {
        FragmentManager fragments;
        public FragmentActivity() { }
        protected FragmentActivity(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
        public virtual FragmentManager SupportFragmentManager => fragments ??= new FragmentManager(this);
    }
}
