/*
 * An Android activity edits the click, double-click and hold actions of one XDoButton, chosen by
 * an index passed in the starting intent. The nested pager adapter creates two tabbed fragments,
 * GPS first and TPS second, and caches them in activity fields. When the bottom bar's OK item is
 * pressed, the activity reads each cached fragment's combo positions, turns them into XDoAction
 * values through the index tables below, and stores them as ints on the button before finishing.
 * The *ActionCode methods map the other way, from an action back to its combo position. Labels
 * must be loaded before the tabs are filled, because the tab titles come from labels[1] and
 * labels[2].
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;

using Fragment = Android.Support.V4.App.Fragment;
using FragmentManager = Android.Support.V4.App.FragmentManager;

using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.XDoButton;

namespace XPAD.Settings
{
    [Activity(Label = "XDoSettings")]
    public class XDoSettings : BaseTabFormActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// Intent extra key for the position of the button in XDoButtonManager.Buttons. If the
        /// extra is missing it reads as -1, and the activity finishes at once.
        /// </summary>
        public const string PARAM_BUTTON_INDEX = "_buttonIndex";

        /// <summary>
        /// Serves the two settings tabs. It keeps the created fragments in the activity's _gpsFrag
        /// and _tpsFrag fields so that FillXDoButton can read their inputs later.
        /// </summary>
        public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
        {
            private XDoSettings _settingsActivity;

            public TabPageAdapter(FragmentManager fm, XDoSettings activity) : base(fm)
            {
                _settingsActivity = activity;
            }

            /// <summary>
            /// Position 0 builds the GPS fragment (flag true) and position 1 the TPS fragment (flag
            /// false), each only once. Any other position gets an empty Fragment, although Count is
            /// 2 while _tabTitles holds two titles.
            /// </summary>
            public override Fragment GetItem(int position)
            {
                Fragment ret = null;

                switch(position)
                {
                    case (0):
                        if (_settingsActivity._gpsFrag == null)
                        {
                            _settingsActivity._gpsFrag = new XDoSettings_Fragment(_settingsActivity, true);
                        }
                        ret = _settingsActivity._gpsFrag;
                        break;
                    case (1):
                        if (_settingsActivity._tpsFrag == null)
                        {
                            _settingsActivity._tpsFrag = new XDoSettings_Fragment(_settingsActivity, false);
                        }
                        ret = _settingsActivity._tpsFrag;
                        break;
                    default:
                        ret = new Fragment();
                        break;
                }

                return ret;
            }

            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                // A fragment restored by the fragment manager does not pass through GetItem, so
                // the cached fields are refreshed from whatever instance the pager ends up using.
                Java.Lang.Object ret = base.InstantiateItem(container, position);

                if (position == 0)
                {
                    // The "as" cast leaves the field null if the instance is not an
                    // XDoSettings_Fragment. FillXDoButton then skips that tab.
                    _settingsActivity._gpsFrag = ret as XDoSettings_Fragment;
                }
                else if (position == 1)
                {
                    _settingsActivity._tpsFrag = ret as XDoSettings_Fragment;
                }

                return ret;
            }

            public override int Count
            {
                get { return _settingsActivity._tabTitles.Length; }
            }

            public string GetTitle(int position)
            {
                // The modulo wraps the position into the title array. With two titles, position 3
                // gives index 1.
                return _settingsActivity._tabTitles[position % _settingsActivity._tabTitles.Length].ToUpper();
            }

            public bool IsVisible(int position)
            {
                return true;
            }
        }

        /// <summary>
        /// Set in FillTabPage. Count and GetTitle depend on it, so it must exist before the adapter
        /// is attached to the pager.
        /// </summary>
        private string[] _tabTitles;
        private int _buttonIndex;

        private XDoSettings_Fragment _gpsFrag;
        private XDoSettings_Fragment _tpsFrag;

        /// <summary>
        /// The button being edited, taken from XDoButtonManager.Buttons. It is only assigned when
        /// the index check in OnCreate passes.
        /// </summary>
        internal XDoButton button;

        /// <summary>
        /// Localised strings for this screen: [0] is the app bar title, and [1] and [2] are the GPS
        /// and TPS tab titles.
        /// </summary>
        internal string[] labels;

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // A negative default marks a missing extra, and the check below rejects it.
            _buttonIndex = Intent.GetIntExtra(PARAM_BUTTON_INDEX, -1);

            if (_buttonIndex >= 0)
            {
                if (_buttonIndex < XDoButtonManager.Buttons.Count)
                {
                    button = XDoButtonManager.Buttons[_buttonIndex];

                    SetContentView (Resource.Layout.XDoSettings_Layout);

                    SetLayout ();

                    return;
                }
            }

            // Reached when the index is negative or is not below Buttons.Count. No layout is set
            // in that case.
            Finish ();
        }

        private void SetLayout()
        {
            labels = LanguageManager.LoadStrings (Resource.Raw.XDoSettings);

            AppBar.Title = labels[0];

            // The order of these calls fixes the positions that OnBarItemClicked receives: 0 for
            // the first button and 1 for the second.
            BottomBar.AddButton (BottomBarButton.Back);
            BottomBar.AddButton (BottomBarButton.OK);
            BottomBar.AddButton (BottomBarButton.Cancel);
            BottomBar.RegisterBarListener (this);

            FillTabPage ();
        }

        private void FillTabPage()
        {
            _tabTitles = new string[]{ labels[1], labels[2] };

            // The adapter is built after _tabTitles is assigned, because its Count reads that
            // array.
            PageAdapter = new TabPageAdapter(SupportFragmentManager, this);
            PageControl = FindViewById<AdvanceViewPager> (Resource.Id.tabPager);
            PageControl.Adapter = PageAdapter;
            ((AdvanceViewPager)PageControl).PagerEnabled = true;
            Indicator = FindViewById<TabPageIndicator> (Resource.Id.indicator);
            // Binds the tab indicator to the pager so that titles from GetTitle show as tabs.
            Indicator.SetViewPager (PageControl);
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Position 0 leaves the button untouched and returns Canceled. Position 1 copies the
            // selections into the button, then returns Ok.
            if (position == 0) {
                SetResult (Result.Canceled);
                Finish ();
            } else if (position == 1) {
                // This must run before Finish, while the fragments and their combo inputs are
                // still reachable.
                FillXDoButton ();

                SetResult (Result.Ok);
                Finish ();
            }
        }

        /// <summary>
        /// Each field is written as the int value of an XDoAction. For example, GPS survey click at
        /// combo position 2 becomes XDoAction.Point via GpsSurveyAction. A fragment field that is
        /// still null leaves that group of actions as it was.
        /// </summary>
        private void FillXDoButton()
        {
            if (_gpsFrag != null) {
                button.GPS_SurveyActions.Click = (int)GpsSurveyAction (_gpsFrag.surveyClickInput.ComboComponent.SelectedItemPosition);
                button.GPS_SurveyActions.DoubleClick = (int)GpsSurveyAction (_gpsFrag.surveyDoubleClickInput.ComboComponent.SelectedItemPosition);
                button.GPS_SurveyActions.Hold = (int)GpsSurveyAction (_gpsFrag.surveyHoldInput.ComboComponent.SelectedItemPosition);
                button.GPS_StakeoutActions.Click = (int)GpsStakeoutAction (_gpsFrag.stakeoutClickInput.ComboComponent.SelectedItemPosition);
                button.GPS_StakeoutActions.DoubleClick = (int)GpsStakeoutAction (_gpsFrag.stakeoutDoubleClickInput.ComboComponent.SelectedItemPosition);
                button.GPS_StakeoutActions.Hold = (int)GpsStakeoutAction (_gpsFrag.stakeoutHoldInput.ComboComponent.SelectedItemPosition);
            }

            if (_tpsFrag != null) {
                button.TPS_SurveyActions.Click = (int)getTPSAction (_tpsFrag.surveyClickInput.ComboComponent.SelectedItemPosition);
                button.TPS_SurveyActions.DoubleClick = (int)getTPSAction (_tpsFrag.surveyDoubleClickInput.ComboComponent.SelectedItemPosition);
                button.TPS_SurveyActions.Hold = (int)getTPSAction (_tpsFrag.surveyHoldInput.ComboComponent.SelectedItemPosition);
                button.TPS_StakeoutActions.Click = (int)getTPSStakeAction (_tpsFrag.stakeoutClickInput.ComboComponent.SelectedItemPosition);
                button.TPS_StakeoutActions.DoubleClick = (int)getTPSStakeAction (_tpsFrag.stakeoutDoubleClickInput.ComboComponent.SelectedItemPosition);
                button.TPS_StakeoutActions.Hold = (int)getTPSStakeAction (_tpsFrag.stakeoutHoldInput.ComboComponent.SelectedItemPosition);
            }
        }

        /// <summary>
        /// Maps a GPS survey combo position to an action: 1 to 5 give Measure, Point, Line, Area
        /// and Image. Position 0 and any value outside 1 to 5 give Nothing.
        /// </summary>
        internal XDoAction GpsSurveyAction(int index)
        {
            if (index == 1) {
                return XDoAction.Measure;
            } else if (index == 2) {
                return XDoAction.Point;
            } else if (index == 3) {
                return XDoAction.Line;
            } else if (index == 4) {
                return XDoAction.Area;
            } else if (index == 5) {
                return XDoAction.Image;
            } else {
                return XDoAction.Nothing;
            }
        }

        /// <summary>
        /// Reverse of GpsSurveyAction for positions 0 to 5. For example, Area returns 4, and any
        /// action outside this list returns 0, which maps back to Nothing.
        /// </summary>
        internal int GpsSurveyActionCode(XDoAction action)
        {
            if (action == XDoAction.Measure) {
                return 1;
            } else if (action == XDoAction.Point) {
                return 2;
            } else if (action == XDoAction.Line) {
                return 3;
            } else if (action == XDoAction.Area) {
                return 4;
            } else if (action == XDoAction.Image) {
                return 5;
            } else {
                return 0;
            }
        }

        /// <summary>
        /// GPS stakeout combo positions: 1 gives StakeSearch, 2 StakePoints and 3 StakeLines.
        /// Everything else gives Nothing.
        /// </summary>
        internal XDoAction GpsStakeoutAction(int index)
        {
            if (index == 1) {
                return XDoAction.StakeSearch;
            } else if (index == 2) {
                return XDoAction.StakePoints;
            } else if (index == 3) {
                return XDoAction.StakeLines;
            }
            return XDoAction.Nothing;
        }

        /// <summary>
        /// Reverse of GpsStakeoutAction. Actions that do not belong to the GPS stakeout list return
        /// 0.
        /// </summary>
        internal int GpsStakeoutActionCode(XDoAction action)
        {
            if (action == XDoAction.StakeSearch) {
                return 1;
            } else if (action == XDoAction.StakePoints) {
                return 2;
            } else if (action == XDoAction.StakeLines) {
                return 3;
            }
            return 0;
        }

        /// <summary>
        /// TPS survey combo positions 1 to 8. Position 7 reuses the shared XDoAction.Image value
        /// rather than a TPS_ one, so this list and the GPS survey list both contain Image.
        /// </summary>
        private XDoAction getTPSAction(int index)
        {
            if (index == 1) {
                return XDoAction.TPS_Measure;
            } else if (index == 2) {
                return XDoAction.TPS_MeasureAutomatically;
            } else if (index == 3) {
                return XDoAction.TPS_Point;
            } else if (index == 4) {
                return XDoAction.TPS_Line;
            } else if (index == 5) {
                return XDoAction.TPS_Area;
            } else if (index == 6) {
                return XDoAction.TPS_Backsight;
            } else if (index == 7) {
                return XDoAction.Image;
            } else if (index == 8) {
                return XDoAction.TPS_Record;
            } else {
                return XDoAction.Nothing;
            }
        }

        /// <summary>
        /// Reverse of getTPSAction. For example, TPS_Backsight returns 6, Image returns 7, and any
        /// other action returns 0.
        /// </summary>
        internal int TpsSurveyActionCode(XDoAction action)
        {
            if (action == XDoAction.TPS_Measure) {
                return 1;
            } else if (action == XDoAction.TPS_MeasureAutomatically) {
                return 2;
            } else if (action == XDoAction.TPS_Point) {
                return 3;
            } else if (action == XDoAction.TPS_Line) {
                return 4;
            } else if (action == XDoAction.TPS_Area) {
                return 5;
            } else if (action == XDoAction.TPS_Backsight) {
                return 6;
            } else if (action == XDoAction.Image) {
                return 7;
            } else if (action == XDoAction.TPS_Record) {
                return 8;
            } else {
                return 0;
            }
        }

        /// <summary>
        /// TPS stakeout combo positions 1 to 6, from TPS_StakeSearch through TPS_StakeRecord.
        /// Anything else gives Nothing.
        /// </summary>
        private XDoAction getTPSStakeAction(int index)
        {
            if (index == 1) {
                return XDoAction.TPS_StakeSearch;
            } else if (index == 2) {
                return XDoAction.TPS_StakePoints;
            } else if (index == 3) {
                return XDoAction.TPS_StakeLines;
            } else if (index == 4) {
                return XDoAction.TPS_StakeMeasure;
            } else if (index == 5) {
                return XDoAction.TPS_StakeMeasureAutomatically;
            } else if (index == 6) {
                return XDoAction.TPS_StakeRecord;
            } else {
                return XDoAction.Nothing;
            }
        }

        /// <summary>
        /// Reverse of getTPSStakeAction. For example, TPS_StakeMeasureAutomatically returns 5, and
        /// actions outside the TPS stakeout list return 0.
        /// </summary>
        internal int TpsStakeoutActionCode(XDoAction action)
        {
            if (action == XDoAction.TPS_StakeSearch) {
                return 1;
            } else if (action == XDoAction.TPS_StakePoints) {
                return 2;
            } else if (action == XDoAction.TPS_StakeLines) {
                return 3;
            } else if (action == XDoAction.TPS_StakeMeasure) {
                return 4;
            } else if (action == XDoAction.TPS_StakeMeasureAutomatically) {
                return 5;
            } else if (action == XDoAction.TPS_StakeRecord) {
                return 6;
            } else {
                return 0;
            }
        }
    }
}
