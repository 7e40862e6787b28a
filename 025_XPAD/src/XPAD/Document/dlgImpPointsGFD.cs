/*
 * Imports points from a file whose path comes from the launching intent, then lets the user tick
 * which points to keep. OnCreate reads the path and the datum flag, and finishes with a cancelled
 * result if the file is not on disk. Initialize opens the file through a CommandLineInvoker, adds
 * three bottom-bar buttons and sets up a two-tab pager. The points and map fragments are kept in
 * activity fields: the adapter fills them on creation or reattachment, the toolbar and page
 * listener read them, and OnDestroy disposes them and closes the document.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using MIRITIA;
using MIRITIA.Components.UI;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Views;

using Java.IO;

namespace XPAD.Document
{

    [Activity(Label = "dlgImpPointsGFD")]
    public class dlgImpPointsGFD : BaseTabFormActivity, ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener
    {

        /// <summary>
        /// Intent extra keys the caller must set: the full path of the file to import, and a
        /// boolean that switches on datum mode.
        /// </summary>
        public const string PARAM_FILENAME = "_fileName";
        public const string PARAM_DATUM_POINTS = "_datumPoints";

        /// <summary>
        /// Bottom-bar positions follow the order of the AddButton calls in Initialize, so
        /// reordering those calls changes which handler runs.
        /// </summary>
        const short INDEX_SAVE = 0;
        const short INDEX_CANCEL = (INDEX_SAVE + 1);
        // Tags of the select menu: _SelectListDialogResult takes 0 as select all, any other as deselect all.
        static class CommandIds { public const int SELECT_ALL = 0, DESELECT_ALL = 1; }
        /// <summary>
        /// Tab positions; they must match the order of the titles in Pages, which holds two
        /// entries.
        /// </summary>
        const short INDEX_TABPOINTS = 0;
        const short INDEX_TABMAP = (INDEX_TABPOINTS + 1);
        const short INDEX_TABMETADATA = (INDEX_TABMAP + 1);

        /// <summary>
        /// Tab titles; their count drives the adapter's Count, so it sets how many tabs exist.
        /// </summary>
        public string[] Pages;
        internal PointsFragment PointsPanel = null;
        internal MapFragment MapPanel = null;
        /// <summary>
        /// Holds the opened file from Initialize until OnDestroy closes it.
        /// </summary>
        internal Surveying.CommandLineInvoker Document;
        String sFileName;
        internal bool DatumMode;
        internal string[] labels;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Every user-visible text in this activity is indexed into this array, so it must load
            // before any UI is built.
            labels = MIRITIA.LanguageManager.LoadStrings(49);

            dlgImpPointsGFD _this = this;

            // A missing extra becomes an empty string, which File.Exists rejects, so the activity
            // ends as cancelled instead of throwing.
            _this.sFileName = this.Intent.GetStringExtra(PARAM_FILENAME) != null ? this.Intent.GetStringExtra(PARAM_FILENAME) : "";
            DatumMode = this.Intent.GetBooleanExtra(dlgImpPointsGFD.PARAM_DATUM_POINTS, false);

            if (System.IO.File.Exists(sFileName))
            {
                SetContentView(Resource.Layout.ImportPoints);
                Initialize();
            }
            else
            {
                SetResult(Result.Canceled);
                this.Finish();
            }
        }

        /// <summary>
        /// Fields are null-checked because the activity can finish in OnCreate before Initialize
        /// creates anything.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (PointsPanel != null)
            {
                PointsPanel.Dispose();
            }
            if (MapPanel != null)
            {
                MapPanel.Dispose();
            }
            if (Document != null)
            {
                Document.CloseDocument(true);
            }

        }

        /// <summary>
        /// Only clicks from the bottom bar are handled; the toolbar index picks the action.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                if (position == INDEX_CANCEL)
                {
                    SetResult(Result.Canceled);
                    this.Finish();
                }
                else if (position == INDEX_SAVE)
                {
                    // Opens a menu offering select all and deselect all; the tag of the chosen
                    // item comes back through _SelectListDialogResult.
                    List<QuickAction> actions = new List<QuickAction>();
                    actions.Add(new QuickAction(this.Resources.GetDrawable(Resource.Drawable.actions_tick_32x32), labels[355], CommandIds.SELECT_ALL));
                    actions.Add(new QuickAction(this.Resources.GetDrawable(Resource.Drawable.actions_removetick_32x32), labels[354], CommandIds.DESELECT_ALL));
                    Dialogs.DialogMenuList(this, labels[356], actions, true, true, this.Resources.GetDimensionPixelSize(Resource.Dimension.menuItem_height), new Dialogs.DialogMenuListItemClick(_SelectListDialogResult));
                }
                else if (position == 2)
                {
                    // Saves only when at least one point is ticked; with none ticked there is
                    // nothing to import, so the activity closes as cancelled.
                    if (PointsPanel.PointsAdapter.CheckedItems.Count > 0)
                    {
                        PointsPanel.SavePoints();
                    }
                    else
                    {
                        SetResult(Result.Canceled);
                        this.Finish();
                    }
                }
            }
        }

        void _SelectListDialogResult(int nValue)
        {
            if (nValue == 0) { PointsPanel.PointsAdapter.SelectAll(); }
            else { PointsPanel.PointsAdapter.DeselectAll(); }
        }

        protected void Initialize()
        {
            Document = new Surveying.CommandLineInvoker();
            // Opens the file named in the intent; datum mode is passed as the second argument and
            // every other argument is left empty or zero.
            Document.Invoke(sFileName, DatumMode ? true : false, "", "", "", "", "", 0, 0, "", "");


            this.AppBar.Title = labels[348];

            this.BottomBar.AddButton(Resource.Layout.BBButtonCancel);
            this.BottomBar.AddButton(Resource.Layout.BBButtonOK);
            this.BottomBar.AddButton(Resource.Layout.BBButtonCheckTicks);
            // Registering after the buttons are added means each click reports the position set by
            // the AddButton order above.
            this.BottomBar.RegisterBarListener(this);

            InitializePageControl();

        }

        void InitializePageControl()
        {
            dlgImpPointsGFD _this = this;
            _this.Pages = new string[] { (labels[344]), (labels[1875]) };
            // Pages must be set before the adapter is attached, because the pager asks for Count
            // straight away.
            this.PageAdapter = new TabPageAdapter(this.SupportFragmentManager, this);
            this.PageControl = FindViewById<AdvanceViewPager>(Resource.Id.vPager);
            this.PageControl.Adapter = this.PageAdapter;

            this.Indicator = FindViewById<MIRITIA.Components.UI.TabPageIndicator>(Resource.Id.indicator);
            this.Indicator.SetViewPager(this.PageControl);
            ((MIRITIA.Components.UI.TabPageIndicator)this.Indicator).SetOnPageChangeListener(this);
        }

        public class TabPageAdapter : FragmentPagerAdapter, MIRITIA.Components.UI.TitleProvider
        {
            dlgImpPointsGFD _iactivity;

            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, dlgImpPointsGFD activity) : base(fm)
            {
                _iactivity = activity;
            }

            /// <summary>
            /// Each fragment is built once and stored on the activity, so later calls and the
            /// activity's handlers share the same instance.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment instance = null;

                switch (position)
                {
                    case dlgImpPointsGFD.INDEX_TABPOINTS:
                        {
                            if (_iactivity.PointsPanel == null)
                            {
                                _iactivity.PointsPanel = new PointsFragment(_iactivity, _iactivity.DatumMode);
                            }
                            instance = _iactivity.PointsPanel;
                            break;
                        }
                    case dlgImpPointsGFD.INDEX_TABMAP:
                        {
                            if (_iactivity.MapPanel == null)
                            {
                                _iactivity.MapPanel = new MapFragment(_iactivity);
                            }
                            instance = _iactivity.MapPanel;
                            break;
                        }
                    default:
                        {
                            instance = new Android.Support.V4.App.Fragment();
                            break;
                        }
                }

                return instance;
            }
            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                // After recreation the pager reuses the existing fragments without calling GetItem.
                Java.Lang.Object item = base.InstantiateItem(container, position);
                // Writing the fragments back to the activity keeps PointsPanel and MapPanel
                // pointing at the live fragments that the toolbar and OnPageSelected use.
                if (item is PointsFragment) _iactivity.PointsPanel = (PointsFragment)item;
                else if (item is MapFragment) _iactivity.MapPanel = (MapFragment)item;
                return item;
            }
            public override int Count
            {
                get { return _iactivity.Pages.Length; }
            }


            public string GetTitle(int position)
            {
                // The modulo keeps the index inside the array, so with two pages position 3 maps
                // to title 1.
                return _iactivity.Pages[position % _iactivity.Pages.Length].ToUpper();
            }

            public bool IsVisible(int position)
            {
                return true;
            }
        };

        public void OnPageSelected(int iPage)
        {
            // The map is redrawn each time its tab is selected, so it shows the current points; it
            // is skipped if the fragment has not been created yet.
            if (iPage == INDEX_TABMAP)
            {
                if (MapPanel != null)
                {
                    MapPanel.UpdateMap();
                }
            }
        }

        public void OnPageScrolled(int p0, float p1, int p2)
        {

        }

        public void OnPageScrollStateChanged(int p0)
        {

        }
    }
}
