/*
 * Hosts a tabbed form for viewing or editing one datum, which arrives in and goes back out through
 * the intent under PARAM_DATUM. OnCreate reads the mode and datum from the intent. It then builds
 * a pager whose adapter creates the general, rotation and point pages on demand and stores them in
 * this activity's fields, so the pages and the activity share CurrentDatum, Strings and Mode. The
 * page count follows the datum type: two pages for datGRS80, three otherwise. The general page
 * calls UpdateTabTitles when its type combo changes. On OK, doValidate copies the page inputs into
 * CurrentDatum, which is then returned as the result.
 */
using System;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.Runtime;
using Android.Graphics;
using Android.Media;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.CoordTransf;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using Stream = System.IO.Stream;
using StreamReader = System.IO.StreamReader;
using File = System.IO.File;
using Directory = System.IO.Directory;
using Path = System.IO.Path;
using Encoding = System.Text.Encoding;

namespace XPAD.CoordSystems
{
    [Activity (Label = "Datum")]
    public class EditDatumActivity : BaseTabFormActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// The general page enables its inputs only in Edit; Browse leaves them disabled.
        /// </summary>
        public enum EditDatumActivityMode
        {
            Browse=0, Edit=1
        }

        /// <summary>
        /// Intent extra keys: the mode travels as a short and the datum as a Java-serializable
        /// object, both in the request and in the OK result.
        /// </summary>
        public const string PARAM_MODE = "_mode";
        public const string PARAM_DATUM = "_obj";

        /// <summary>
        /// Cancel is added to the bottom bar first and OK second, so their clicks arrive as
        /// positions 0 and 1.
        /// </summary>
        private const short BTN_CANCEL      = 0;
        private const short BTN_OK          = 1;
        /// <summary>
        /// Page positions the adapter maps to fragments; PAGE_POINT is reachable only while
        /// tabPageTitles holds three entries.
        /// </summary>
        private const short PAGE_GENERAL    = 0;
        private const short PAGE_ROTATION   = 1;
        private const short PAGE_POINT      = 2;

        /// <summary>
        /// Its length is the adapter's page count; UpdateTabTitles replaces it when the datum type
        /// changes.
        /// </summary>
        string[]                            tabPageTitles;
        /// <summary>
        /// Created on first request by the adapter. The general page also registers itself here
        /// when the fragment system rebuilds it. Any of these can still be null, which is why
        /// OnPause tests each one.
        /// </summary>
        internal EditDatum_Page1Fragment    GeneralPage;
        internal EditDatum_Page2Fragment    RotationPage;
        internal EditDatum_Page3Fragment    PointPage;
        internal EditDatumActivityMode      Mode;
        /// <summary>
        /// Never null after OnCreate; this same object is returned on OK.
        /// </summary>
        internal Datum                      CurrentDatum;
        /// <summary>
        /// True when no datum came in; doValidate then rejects a name that already exists.
        /// </summary>
        internal bool                       IsNewDatum;
        /// <summary>
        /// Localized strings for this screen, also read by the pages for their captions.
        /// </summary>
        internal string[]                   Strings;

        protected override void OnCreate (Bundle bundle)
        {
            base.OnCreate(bundle);

            Strings = LanguageManager.LoadStrings("pgCoordSysDatum");

            // A missing mode extra falls back to Browse.
            Mode            = (EditDatumActivityMode)Intent.GetShortExtra(PARAM_MODE, (short)EditDatumActivityMode.Browse);
            CurrentDatum    = Intent.GetSerializableExtra(PARAM_DATUM) as Datum;
            IsNewDatum      = false;
            // No datum extra means a new datum: a fresh Datum is edited and its name must be
            // unique.
            if(CurrentDatum == null)
            {
                IsNewDatum = true;
                CurrentDatum = new Datum();
            }

            SetContentView(Resource.Layout.activity_tabpage);

            // Must follow SetContentView, because the pager and indicator are looked up in that
            // layout.
            createFragmentControls();
        }

        void createFragmentControls()
        {
            AppBar.Title = Strings[0];
            BottomBar.AddButton(BottomBarButton.Cancel);
            BottomBar.AddButton(BottomBarButton.OK);
            // The third button depends on the mode: Edit while browsing, Undo while editing.
            if(Mode == EditDatumActivityMode.Browse)
                BottomBar.AddButton(BottomBarButton.Edit);
            else
                BottomBar.AddButton(BottomBarButton.Undo);
            BottomBar.RegisterBarListener(this);

            // Initial two titles; replaced just below by UpdateTabTitles according to the datum
            // type.
            tabPageTitles = new string[]{ Strings[1], Strings[2] };


            PageAdapter = new TabPageAdapter(this.SupportFragmentManager, this);
            PageControl = FindViewById<AdvanceViewPager>(Resource.Id.pager);
            PageControl.Adapter = PageAdapter;
            ((AdvanceViewPager)PageControl).PagerEnabled = true;

            Indicator = FindViewById<TabPageIndicator>(Resource.Id.tabpage_indicator);
            Indicator.SetViewPager((AdvanceViewPager)PageControl);
            ((TabPageIndicator)Indicator).Visibility = Android.Views.ViewStates.Gone;
            // Sets the starting page count: datGRS80 gives two pages, any other type three.
            if(CurrentDatum.DatumType == TDatumType.datGRS80)
                UpdateTabTitles(0);
            else
                UpdateTabTitles(1);
        }

        /// <summary>
        /// Cancel returns Canceled with no data. OK returns the datum only when doValidate passes;
        /// otherwise the activity stays open with its warning shown.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if(sender == BottomBar)
            {
                switch(position)
                {
                    case BTN_CANCEL:
                    {
                        SetResult (Result.Canceled);
                        this.Finish();
                    } break;

                    case BTN_OK:
                    {
                        if(doValidate())
                        {
                            Intent returnIntent = new Intent();
                            returnIntent.PutExtra(PARAM_DATUM, (Java.IO.ISerializable)CurrentDatum);
                            SetResult (Result.Ok, returnIntent);
                            this.Finish();
                        }
                    } break;
                }
            }
        }

        /// <summary>
        /// Lets each page that exists store its inputs into its own fields before the activity
        /// pauses.
        /// </summary>
        protected override void OnPause ()
        {
            base.OnPause();
            if(GeneralPage  != null) GeneralPage.OnPause();
            if(RotationPage != null) RotationPage.OnPause();
            if(PointPage    != null) PointPage.OnPause();
        }

        /// <summary>
        /// Rejects an empty name or, for a new datum, a name FindDatum reports as taken. In both
        /// cases it warns, moves to the first page and focuses the name. Only on success are the
        /// inputs written into CurrentDatum, so a failed check leaves the datum untouched.
        /// GeneralPage and RotationPage are read without null checks, so both must have been
        /// created.
        /// </summary>
        bool doValidate()
        {
            bool ret = true;

            // The name is trimmed in place, so "  Main  " becomes "Main" and a name of only spaces
            // becomes empty and fails the next check.
            GeneralPage.NameInput.EditComponent.Text = GeneralPage.NameInput.EditComponent.Text.Trim();

            if(GeneralPage.NameInput.EditComponent.Text.Length == 0)
            {
                ret = false;
                Messages.MessageWarningOK (this, Strings[5], Strings[6]);

                Indicator.SetCurrentItem(0);
                GeneralPage.NameInput.EditComponent.RequestFocus();
            }
            else if(IsNewDatum)
            {
                // Checked only for new datums, so renaming an existing datum skips the duplicate
                // check.
                if(MainActivity.AppActivity.CoordSystems.FindDatum(GeneralPage.NameInput.EditComponent.Text, true, null))
                {
                    ret = false;
                    Messages.MessageWarningOK (this, Strings[5], Strings[7] + Common.CRCR + Strings[8]);

                    Indicator.SetCurrentItem(0);
                    GeneralPage.NameInput.EditComponent.RequestFocus();
                }
            }

            if(ret)
            {
                // Every saved datum is marked user-defined, whether new or edited.
                CurrentDatum.UserDefined  = true;
                CurrentDatum.Name         = GeneralPage.NameInput.EditComponent.Text;
                CurrentDatum.ShiftX	      = ((DoubleEdit)GeneralPage.ShiftXInput.EditComponent).Value;
                CurrentDatum.ShiftY	      = ((DoubleEdit)GeneralPage.ShiftYInput.EditComponent).Value;
                CurrentDatum.ShiftZ	      = ((DoubleEdit)GeneralPage.ShiftZInput.EditComponent).Value;
                CurrentDatum.RotX         = RotationPage.rotXInput.EditComponent.Value;
                CurrentDatum.RotY         = RotationPage.rotYInput.EditComponent.Value;
                CurrentDatum.RotZ         = RotationPage.rotZInput.EditComponent.Value;
                CurrentDatum.Scale		  = RotationPage.scaleInput.EditComponent.Value;
                // The type follows the combo. A Bursa-Wolf datum takes its rotation point from the
                // point page when that page was built, else keeps its own; any other type resets
                // the rotation point to zero.
                if(GeneralPage.TypeInput.ComboComponent.SelectedItemPosition == 1)
                {
                    CurrentDatum.DatumType = TDatumType.datBursaWolf;
                    if(PointPage != null)
                    {
                        CurrentDatum.RotPointX = ((DoubleEdit)PointPage.rotPointXInput.EditComponent).Value;
                        CurrentDatum.RotPointY = ((DoubleEdit)PointPage.rotPointYInput.EditComponent).Value;
                        CurrentDatum.RotPointZ = ((DoubleEdit)PointPage.rotPointZInput.EditComponent).Value;
                    }
                }
                else
                {
                    CurrentDatum.DatumType = TDatumType.datGRS80;
                    CurrentDatum.RotPointX = 0;
                    CurrentDatum.RotPointY = 0;
                    CurrentDatum.RotPointZ = 0;
                }
            }

            return ret;
        }
        /// <summary>
        /// shiftType is the type combo position: 0 gives two titles, and any other value adds a
        /// third so the point page appears. Both the indicator and the adapter are notified so the
        /// new page count is read.
        /// </summary>
        internal void UpdateTabTitles(int shiftType)
        {
            if(shiftType == 0)
                tabPageTitles = new string[]{ Strings[1], Strings[2] };
            else
                tabPageTitles = new string[]{ Strings[1], Strings[2], Strings[9] };

            Indicator.NotifyDataSetChanged();
            PageAdapter.NotifyDataSetChanged(); 
        }

        /// <summary>
        /// Serves the form's pages from the activity's fields, with the count and titles taken from
        /// tabPageTitles.
        /// </summary>
        public class TabPageAdapter : Android.Support.V4.App.FragmentPagerAdapter, TitleProvider
        {
            EditDatumActivity mActivity;

            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, EditDatumActivity activity) : base(fm)
            {
                mActivity = activity;
            }
            /// <summary>
            /// Reuses the activity's page fields, so each page is built once and stays readable by
            /// doValidate. A position past the point page gets an empty fragment.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment ret = null;

                switch (position)
                {
                    case PAGE_GENERAL:
                    {
                        if(mActivity.GeneralPage == null) mActivity.GeneralPage = new EditDatum_Page1Fragment(mActivity);
                        ret = mActivity.GeneralPage;
                    } break;
                    case PAGE_ROTATION:
                    {
                        if(mActivity.RotationPage == null) mActivity.RotationPage = new EditDatum_Page2Fragment(mActivity);
                        ret = mActivity.RotationPage;
                    } break;
                    case PAGE_POINT:
                    {
                        if(mActivity.PointPage == null) mActivity.PointPage = new EditDatum_Page3Fragment(mActivity);
                        ret = mActivity.PointPage;
                    } break;
                    default:
                    {
                        ret = new Android.Support.V4.App.Fragment();
                    } break;
                }
                return ret;
            }
            public override int Count
            {
                get { return mActivity.tabPageTitles.Length; }
            }
            public string GetTitle(int position)
            {
                // The modulo keeps the index inside the current titles; for example, position 2
                // with two titles yields the first title.
                return mActivity.tabPageTitles[position % mActivity.tabPageTitles.Length].ToUpper();
            }
            public bool IsVisible(int position)
            {
                return true;
            }
        }
    }
}
