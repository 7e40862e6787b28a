// Stand-in for the Android support library v4: Fragment and FragmentManager. A fragment added to an
// activity is attached, created and given its view (OnCreateView), then started and resumed, as
// the library does for a resumed activity.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.Support.V4.App
{
    using View = Android.Views.View;

    public partial class Fragment : Java.Lang.Object
    {
        public Fragment() { }
        protected Fragment(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }
        public FragmentActivity Activity { get; private set; }
        public Context Context => Activity;
        public View View { get; private set; }
        public Bundle Arguments { get; set; }
        public bool IsAdded => Activity != null;
        public bool IsResumed { get; private set; }
        public string Tag { get; internal set; }
        // Kept as set; no configuration change recreates the activity here.
        public bool RetainInstance { get; set; }
        /// <summary>
        /// Unattached, this falls back to the system resources; the library throws
        /// IllegalStateException instead.
        /// </summary>
        public Android.Content.Res.Resources Resources => Activity?.Resources ?? Android.Content.Res.Resources.System;
        public FragmentManager FragmentManager => Activity?.SupportFragmentManager;
        public string GetString(int resId) => Resources.GetString(resId);

        /// <summary>As on Android, attaching to a context that is an activity also runs OnAttach(Activity).</summary>
        public virtual void OnAttach(Context context) { if (context is Android.App.Activity activity) OnAttach(activity); }
        public virtual void OnAttach(Android.App.Activity activity) { }
        public virtual void OnCreate(Bundle savedInstanceState) { }
        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;
        public virtual void OnViewCreated(View view, Bundle savedInstanceState) { }
        public virtual void OnActivityCreated(Bundle savedInstanceState) { }
        public virtual void OnStart() { }
        public virtual void OnResume() { }
        public virtual void OnPause() { }
        public virtual void OnStop() { }
        public virtual void OnDestroyView() { }
        public virtual void OnDestroy() { }
        public virtual void OnDetach() { }
        public virtual void OnActivityResult(int requestCode, int resultCode, Intent data) { }
        public void StartActivity(Intent intent) => Activity.StartActivity(intent);
        public void StartActivityForResult(Intent intent, int requestCode) => Activity.StartActivityForResult(intent, requestCode);

        /// <summary>Brings the fragment up in its activity: attach, create, view, start, resume.</summary>
        internal View Attach(FragmentActivity activity, ViewGroup container)
        {
            if (Activity != null) return View;
            Activity = activity;
            OnAttach((Context)activity);
            OnCreate(null);
            View = OnCreateView(LayoutInflater.From(activity), container, null);
            if (View != null) OnViewCreated(View, null);
            OnActivityCreated(null);
            OnStart();
            // The fragment is always brought up to resumed at once; the library moves it only as
            // far as its activity's current state.
            OnResume();
            IsResumed = true;
            return View;
        }

        internal void Detach()
        {
            if (Activity == null) return;
            if (IsResumed) { OnPause(); OnStop(); IsResumed = false; }
            OnDestroyView();
            OnDestroy();
            OnDetach();
            View = null;
            Activity = null;
        }
    }

    public partial class FragmentManager : Java.Lang.Object
    {
        readonly FragmentActivity activity;
        readonly List<Fragment> fragments = new List<Fragment>();
        internal FragmentManager(FragmentActivity activity) { this.activity = activity; }
        public IList<Fragment> Fragments => fragments.AsReadOnly();
        /// <summary>
        /// A null tag here matches the first fragment kept without a tag; the library returns null
        /// for a null tag.
        /// </summary>
        public Fragment FindFragmentByTag(string tag) => fragments.Find(f => f.Tag == tag);
        internal View Add(Fragment f, ViewGroup container, string tag)
        {
            if (!fragments.Contains(f)) fragments.Add(f);
            f.Tag = tag;
            return f.Attach(activity, container);
        }
        internal void Remove(Fragment f) { fragments.Remove(f); f.Detach(); }
    }
}
