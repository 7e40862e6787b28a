// Stand-in for the Android support library v4: ViewPager, PagerAdapter and FragmentPagerAdapter.
// The pager builds its pages through the adapter (the current one and OffscreenPageLimit on each
// side); changing the current page tells the page-change listeners.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Support.V4.App;

namespace Android.Support.V4.View
{
    public partial class ViewPager : ViewGroup
    {
        PagerAdapter adapter;
        int current;
        int offscreen = 1;
        readonly Dictionary<int, Java.Lang.Object> pages = new Dictionary<int, Java.Lang.Object>();
        readonly List<IOnPageChangeListener> listeners = new List<IOnPageChangeListener>();
        public ViewPager(Context context) : base(context) { }
        public ViewPager(Context context, IAttributeSet attrs) : base(context, attrs) { }
        protected ViewPager(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) : base(handle, transfer) { }

        public event EventHandler<PageSelectedEventArgs> PageSelected;

        public PagerAdapter Adapter
        {
            get => adapter;
            set
            {
                foreach (var kv in pages) adapter?.DestroyItem(this, kv.Key, kv.Value);
                pages.Clear();
                adapter = value;
                if (adapter != null) adapter.pager = this;
                current = 0;
                Populate();
            }
        }

        public int OffscreenPageLimit { get => offscreen; set { offscreen = Math.Max(1, value); Populate(); } }

        public int CurrentItem { get => current; set => SetCurrentItem(value, true); }

        public void SetCurrentItem(int item, bool smoothScroll)
        {
            if (adapter == null || adapter.Count == 0) return;
            item = Math.Max(0, Math.Min(adapter.Count - 1, item));
            if (item == current && pages.Count > 0) return;
            current = item;
            Populate();
            foreach (var l in listeners.ToArray()) l.OnPageSelected(item);
            PageSelected?.Invoke(this, new PageSelectedEventArgs(item));
        }

        /// <summary>
        /// This clears every listener, including those given to AddOnPageChangeListener; in the
        /// library this setter keeps its one listener apart from the added ones.
        /// </summary>
        public void SetOnPageChangeListener(IOnPageChangeListener listener) { listeners.Clear(); if (listener != null) listeners.Add(listener); }
        public void AddOnPageChangeListener(IOnPageChangeListener listener) { if (listener != null) listeners.Add(listener); }
        public void RemoveOnPageChangeListener(IOnPageChangeListener listener) => listeners.Remove(listener);

        internal void Populate()
        {
            if (adapter == null) return;
            int count = adapter.Count;
            if (current >= count) current = Math.Max(0, count - 1);
            foreach (var key in new List<int>(pages.Keys))
                if (key >= count || Math.Abs(key - current) > offscreen) { adapter.DestroyItem(this, key, pages[key]); pages.Remove(key); }
            for (int i = Math.Max(0, current - offscreen); i <= Math.Min(count - 1, current + offscreen); i++)
                if (!pages.ContainsKey(i)) pages[i] = adapter.InstantiateItem(this, i);
        }

        public interface IOnPageChangeListener : Android.Runtime.IJavaObject
        {
            void OnPageScrollStateChanged(int state);
            void OnPageScrolled(int position, float positionOffset, int positionOffsetPixels);
            void OnPageSelected(int position);
        }

        public class PageSelectedEventArgs : EventArgs
        {
            public PageSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
    }

    public abstract partial class PagerAdapter : Java.Lang.Object
    {
        public const int PositionNone = -2;
        internal ViewPager pager;
        public abstract int Count { get; }
        public virtual Java.Lang.ICharSequence GetPageTitleFormatted(int position) => null;
        public virtual Java.Lang.Object InstantiateItem(ViewGroup container, int position) => null;
        public virtual void DestroyItem(ViewGroup container, int position, Java.Lang.Object obj) => DestroyItem((Android.Views.View)container, position, obj);
        public virtual void DestroyItem(Android.Views.View container, int position, Java.Lang.Object obj) { }
        public virtual bool IsViewFromObject(Android.Views.View view, Java.Lang.Object obj) => view == obj;
        public virtual int GetItemPosition(Java.Lang.Object obj) => -1;
        /// <summary>
        /// Pages are rebuilt only by position and count; GetItemPosition is never asked, so
        /// returning PositionNone does not recreate a page as it does in the library.
        /// </summary>
        public virtual void NotifyDataSetChanged() => pager?.Populate();
    }
}

namespace Android.Support.V4.App
{
    public abstract partial class FragmentPagerAdapter : Android.Support.V4.View.PagerAdapter
    {
        readonly FragmentManager fm;
        protected FragmentPagerAdapter(FragmentManager fm) { this.fm = fm; }
        public abstract Fragment GetItem(int position);
        public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
        {
            string tag = "android:switcher:" + container.Id + ":" + position;
            var f = fm.FindFragmentByTag(tag) ?? GetItem(position);
            var v = fm.Add(f, container, tag);
            if (v != null && v.Parent == null) container.AddView(v);
            return f;
        }
        public override void DestroyItem(ViewGroup container, int position, Java.Lang.Object obj)
        {
            // The fragment is removed from the manager here, so the page is made anew through
            // GetItem next time; the library's FragmentPagerAdapter only detaches it and keeps it
            // for reuse by tag.
            if (obj is Fragment f) { if (f.View?.Parent != null) f.View.Parent.RemoveView(f.View); fm.Remove(f); }
        }
        public override bool IsViewFromObject(Android.Views.View view, Java.Lang.Object obj) => ((Fragment)obj).View == view;
    }
}
