// Stand-in for the Android support library v4: FragmentTransaction. The operations are kept in
// order and carried out on Commit: an added fragment's view goes into the container of the id
// given; Detach takes the fragment down but keeps it (and its tag) in the manager, and Attach
// brings it up again in the same container; Remove takes it out.
using System;
using System.Collections.Generic;
using Android.Views;

namespace Android.Support.V4.App
{
    using View = Android.Views.View;

    public partial class FragmentManager
    {
        readonly Dictionary<Fragment, ViewGroup> containers = new Dictionary<Fragment, ViewGroup>();

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        internal void Place(Fragment f, ViewGroup container, string tag)
        {
            containers[f] = container;
            View view = Add(f, container, tag);
            if (view != null && container != null && view.Parent == null) container.AddView(view);
        }

        internal void TakeDown(Fragment f, bool keep)
        {
            View view = f.View;
            if (view?.Parent != null) view.Parent.RemoveView(view);
            if (keep) f.Detach();
            else { Remove(f); containers.Remove(f); }
        }

        internal void BringUp(Fragment f)
        {
            if (f.IsAdded) return;
            containers.TryGetValue(f, out ViewGroup container);
            Place(f, container, f.Tag);
        }

        internal ViewGroup Container(int id) => activity.FindViewById(id) as ViewGroup;

        /// <summary>The added fragment placed in the container of the given id.</summary>
        public Fragment FindFragmentById(int id)
        {
            foreach (var pair in containers)
                if (pair.Key.IsAdded && pair.Value != null && pair.Value.Id == id) return pair.Key;
            return null;
        }
    }

    public partial class FragmentTransaction : Java.Lang.Object
    {
        readonly FragmentManager manager;
        readonly List<Action> operations = new List<Action>();

        internal FragmentTransaction(FragmentManager manager) { this.manager = manager; }

        public FragmentTransaction Add(int containerViewId, Fragment fragment) => Add(containerViewId, fragment, null);
        public FragmentTransaction Add(int containerViewId, Fragment fragment, string tag)
        {
            operations.Add(() => manager.Place(fragment, manager.Container(containerViewId), tag));
            return this;
        }
        public FragmentTransaction Add(Fragment fragment, string tag)
        {
            operations.Add(() => manager.Place(fragment, null, tag));
            return this;
        }
        public FragmentTransaction Replace(int containerViewId, Fragment fragment) => Replace(containerViewId, fragment, null);
        public FragmentTransaction Replace(int containerViewId, Fragment fragment, string tag)
        {
            operations.Add(() =>
            {
                ViewGroup container = manager.Container(containerViewId);
                foreach (Fragment f in new List<Fragment>(manager.Fragments))
                    if (f.View != null && f.View.Parent == container) manager.TakeDown(f, false);
                manager.Place(fragment, container, tag);
            });
            return this;
        }
        public FragmentTransaction Remove(Fragment fragment) { operations.Add(() => manager.TakeDown(fragment, false)); return this; }
        public FragmentTransaction Detach(Fragment fragment) { operations.Add(() => manager.TakeDown(fragment, true)); return this; }
        public FragmentTransaction Attach(Fragment fragment) { operations.Add(() => manager.BringUp(fragment)); return this; }
        /// <summary>
        /// The name is ignored and nothing is recorded, so the Back key never reverses a
        /// transaction, unlike the library's back stack.
        /// </summary>
        public FragmentTransaction AddToBackStack(string name) => this;

        public int Commit()
        {
            // Operations run here at once; the library runs them later on the main thread and
            // throws on a second Commit.
            foreach (Action op in operations) op();
            operations.Clear();
            // Always 0; the library returns the back stack entry's id, or a negative number when
            // AddToBackStack was not called.
            return 0;
        }

        public int CommitAllowingStateLoss() => Commit();
    }
}
