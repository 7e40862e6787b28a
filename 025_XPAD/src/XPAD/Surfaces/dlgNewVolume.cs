/*
 * Runs a three-page wizard that builds a volume from a surface: the first page picks the
 * calculation mode, the second takes reference values or points, and the third takes the
 * description and factors. The bottom bar's Back and Next buttons move between pages through
 * Fragment_Previous and Fragment_Next. These check the page being left, skip the reference page in
 * stockpile mode and, from the last page, open the surface list. The chosen surface comes back
 * through the document's active surface list in OnActivityResult, and UpdateSelectedSurface then
 * computes the volume in a progress task and closes the activity with its result. The three page
 * fragments are created or restored by the nested adapter and shared through fields that both the
 * activity and the adapter read.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;

namespace XPAD.Surfaces
{
    [Activity(Label = "dlgNewVolume")]
    public partial class dlgNewVolume : BaseTabFormActivity, ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener
    {
        /// <summary>
        /// The INDEX_ and TAB_ constants hold the same page positions; the navigation code below
        /// compares page numbers against the TAB_ ones.
        /// </summary>
        private const short INDEX_FRAG_TYPE = 0;
        private const short INDEX_FRAG_RIF = 1;
        private const short INDEX_FRAG_PARAM = 2;
        private const short TAB_FRAG_TYPE = 0;
        private const short TAB_FRAG_RIF = 1;
        private const short TAB_FRAG_PARAM = 2;
        private const short BASE_CQ_REF_TO_PLANE = 1;
        private String[] menuMode;
        /// <summary>
        /// Localised strings loaded in OnCreate; entries are read by fixed index for the title, the
        /// progress text and the warnings.
        /// </summary>
        internal String[] localStrings;
        /// <summary>
        /// The app-wide document: it hands the chosen surface back through mActiveSurfaceList,
        /// holds the computed volumes in mVolumeList and receives the selected volume in
        /// mSelectedVolumes.
        /// </summary>
        internal Surveying.CommandLineInvoker document;
        /// <summary>
        /// Surface picked in the surface list; it is reset to null whenever the list is opened and
        /// set again only in OnActivityResult.
        /// </summary>
        private TSurface mSelectedSurface;
        /// <summary>
        /// The three page fragments are set by TabPageAdapter, either on creation in GetItem or on
        /// restore in InstantiateItem, so each stays null until the pager has built its page.
        /// </summary>
        internal dlgNewVolume_TypeFragment typeFragment;
        internal dlgNewVolume_RifFragment rifFragment;
        internal dlgNewVolume_ParamFragment paramFragment;

        /// <summary>
        /// Constructor for the activity
        /// </summary>
        public dlgNewVolume()
            : base(AppBarOptions.None) { }

        protected override void OnCreate(Android.OS.Bundle savedInstanceState)
        {
            // Base setup runs first; the document and strings are then loaded before the layout
            // and dlgNewVolume_Load, because Load reads localStrings[0] for the title.
            base.OnCreate(savedInstanceState);
            document = MainActivity.AppActivity.Document;
            localStrings = LanguageManager.LoadStrings(Resource.Raw.surf);
            SetContentView(Resource.Layout.tabform_newvolume);
            dlgNewVolume_Load();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Each fragment is disposed only if the adapter created or restored it.
            if (typeFragment != null)
                typeFragment.Dispose();
            if (rifFragment != null)
                rifFragment.Dispose();
            if (paramFragment != null)
                paramFragment.Dispose();
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Only the bottom bar's buttons are handled; the position is the button's index in the
            // order dlgNewVolume_Load added them: Back, Next, OK, Option.
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case (0):
                        this.Fragment_Previous();
                        break;
                    case (1):
                        this.Fragment_Next();
                        break;
                    case (2):
                        // The check shows in Next's place on the parameters page: Next's check of
                        // the description runs, then the surface list opens.
                        this.Fragment_Next();
                        break;
                }
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Only a surface list closed with DONE is handled; any other result leaves
            // mSelectedSurface null and the wizard open on its current page.
            if (requestCode == Request.REQUEST_SURFACESELECT && (int)resultCode == ActivityResult.DONE)
            {
                if (document.mActiveSurfaceList != null)
                {
                    if (document.mActiveSurfaceList.Count > 0)
                    {
                        // Only the first surface in the list is used. The list is cleared
                        // afterwards so a later return cannot pick up the same choice; the
                        // calculation reads mSelectedSurface, not the list.
                        mSelectedSurface = document.mActiveSurfaceList[0];
                        UpdateSelectedSurface();
                        document.mActiveSurfaceList.Clear();
                    }
                }
            }
        }

        /// <summary>
        /// Initial view setting
        /// </summary>
        private void dlgNewVolume_Load()
        {
            mSelectedSurface = null;
            AppBar.Title = localStrings[0];
            // OnPageSelected and OnBarItemClicked refer to these four buttons by their index, 0 to
            // 3, so the order of these AddButton calls fixes what each index means.
            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.AddButton(BottomBarButton.Next);
            BottomBar.AddButton(BottomBarButton.OK);
            BottomBar.AddButton(BottomBarButton.Option);
            // The check button (index 2) starts hidden; OnPageSelected shows it on the parameters
            // page, where it opens the surface list.
            BottomBar.SetButtonVisibility(2, ViewStates.Gone);
            BottomBar.RegisterBarListener(this);
            // Init builds the pager, the adapter and the page indicator once the bar is ready.
            dlgNewVolume_Init();
        }

        /// <summary>
        /// Opens the surface list to select the surface for the volume
        /// </summary>
        private void OpenSurfacesActivity()
        {
            // Clearing the selection here means that only a surface returned from this launch can
            // reach UpdateSelectedSurface.
            mSelectedSurface = null;
            Intent intent = new Intent(this, typeof(dlgSurfaces));
            // The surface list opens in its choosing mode, which hands the tapped surface back.
            Intent dataIntent = intent.PutExtra(dlgSurfaces.PARAM_MODE_TYPE, (short)dlgSurfacesType.OUTLINE_SELECTION);
            // The result arrives in OnActivityResult under REQUEST_SURFACESELECT.
            this.StartActivityForResult(intent, Request.REQUEST_SURFACESELECT);
        }

        private void UpdateSelectedSurface()
        {
            // The first delegate runs the calculation with a progress callback and returns whether
            // it succeeded; the second receives that flag and closes the activity in both cases.
            // localStrings[11] is the progress title.
            MIRITIA.Dialogs.ProgressDialogTask asUpdateParam = new MIRITIA.Dialogs.ProgressDialogTask(this, localStrings[11], this.GetString(Resource.String.str_wait), delegate (MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc updateProc, Java.Lang.String[] aStrings)
            {
                bool resVol = true;

                // Specific weight passed to the calculation: it stays 0 unless its switch is on,
                // so with the switch off an input of 1.8 still passes 0.
                double iDim = 0;
                if (((SwitchButtonBase)paramFragment.SpecificWeightSwitch.SwitchComponent).Checked)
                    iDim = ((DoubleEdit)paramFragment.SpecificWeightInput.EditComponent).Value;

                // Each mode reads its own inputs. The elevation mode passes the distance with no
                // point, the topographic-reference mode passes the same distance plus the start
                // point, the stockpile mode needs no reference, and the three-point mode passes
                // the plane points and the auto switch. All of them get the description and the
                // cut factor.
                if ((short)typeFragment.SelectedCalculationMode == Constants.INDEX_NEW_VOL_BYCQREF)
                {
                    resVol = mSelectedSurface.VolumeByRefElevation(document, ((TextView)paramFragment.TextInput.EditComponent).Text, ((DoubleEdit)rifFragment.distanceInput.EditComponent).Value, null, (float)((DoubleEdit)paramFragment.CutFactorInput.EditComponent).Value, (float)iDim, updateProc);
                }
                else if ((short)typeFragment.SelectedCalculationMode == Constants.INDEX_NEW_VOL_BYCQ_TOPOREF)
                {
                    resVol = mSelectedSurface.VolumeByRefElevation(document, ((TextView)paramFragment.TextInput.EditComponent).Text, ((DoubleEdit)rifFragment.distanceInput.EditComponent).Value, rifFragment.startPointInput.PointSelected, (float)((DoubleEdit)paramFragment.CutFactorInput.EditComponent).Value, (float)iDim, updateProc);
                }
                else if ((short)typeFragment.SelectedCalculationMode == Constants.INDEX_NEW_VOL_INTERSTOCKPILE)
                {
                    resVol = mSelectedSurface.VolumeStockPile(document, ((TextView)paramFragment.TextInput.EditComponent).Text, (float)((DoubleEdit)paramFragment.CutFactorInput.EditComponent).Value, (float)iDim, updateProc);
                }
                else if ((short)typeFragment.SelectedCalculationMode == Constants.INDEX_NEW_VOL_BYCQ_P3P)
                {
                    resVol = mSelectedSurface.VolumeByRefPlane(document, ((TextView)paramFragment.TextInput.EditComponent).Text, rifFragment.midPointInput.PointSelected, rifFragment.endPointInput.PointSelected, rifFragment.farPointInput.PointSelected, (float)((DoubleEdit)paramFragment.CutFactorInput.EditComponent).Value, (float)iDim, ((SwitchButtonBase)paramFragment.AutoSwitch.SwitchComponent).Checked, updateProc);
                }
                return resVol;
            }, delegate (bool resVol)
            {
                if (resVol)
                {
                    // The last entry of the document's volume list is taken as the new volume and
                    // made the only selected volume, which the caller can read after DONE.
                    TVolume mVolume = (TVolume)document.mVolumeList[document.mVolumeList.Count - 1];

                    if (document.mSelectedVolumes == null)
                        document.mSelectedVolumes = new List<TVolume>();
                    document.mSelectedVolumes.Clear();
                    document.mSelectedVolumes.Add(mVolume);
                    this.SetResult((Result)ActivityResult.DONE);
                    this.Finish();
                }
                else
                {
                    // On failure a warning is shown and the activity still closes, with CANCEL.
                    MIRITIA.Core.Toast.MakeText(this, localStrings[29], ToastLength.Long).Show();
                    this.SetResult((Result)ActivityResult.CANCEL);
                    this.Finish();
                }
            }, false, null);

            asUpdateParam.Execute();
        }

        private void dlgNewVolume_Init()
        {
            // These three labels set the page count, since TabPageAdapter.Count returns this
            // array's length, and they are also the tab titles; menuMode therefore has to exist
            // before the adapter is attached.
            menuMode = new String[] { "Reference to elevation (ERM)", "Reference to plane orthogonal to XY (strike-dip)", "Reference to pile" };

            PageAdapter = new TabPageAdapter(this.SupportFragmentManager, this);
            this.PageControl = (ViewPager)FindViewById<AdvanceViewPager>(Resource.Id.pager);
            PageControl.Adapter = PageAdapter;
            ((AdvanceViewPager)(this.PageControl)).PagerEnabled = true;
            // The indicator is bound to the pager and takes this activity as page-change listener,
            // so page changes reach OnPageSelected.
            this.Indicator = (PageIndicator)FindViewById<TabPageIndicator>(Resource.Id.indicator);
            this.Indicator.SetViewPager(this.PageControl);
            ((TabPageIndicator)(this.Indicator)).Visibility = ViewStates.Visible;
            ((TabPageIndicator)(this.Indicator)).SetOnPageChangeListener(this);
        }

        /// <summary>
        /// Sets up focus and fields for the selected page, then switches the bottom bar between its
        /// last-page and other-page layouts.
        /// </summary>
        public void OnPageSelected(int iPage)
        {
            // Selecting the type page requests focus on the reference page's input for the current
            // mode; the stockpile mode has no such input.
            if (iPage == TAB_FRAG_TYPE)
            {
                if ((short)typeFragment.SelectedCalculationMode == Constants.INDEX_NEW_VOL_BYCQREF)
                {
                    rifFragment.distanceInput.EditComponent.RequestFocus();
                }
                else if ((short)typeFragment.SelectedCalculationMode == Constants.INDEX_NEW_VOL_BYCQ_TOPOREF)
                {
                    rifFragment.startPointInput.EditComponent.RequestFocus();
                }
                else if ((short)typeFragment.SelectedCalculationMode == Constants.INDEX_NEW_VOL_BYCQ_P3P)
                {
                    rifFragment.midPointInput.EditComponent.RequestFocus();
                }
            }
            else if (iPage == TAB_FRAG_RIF)
            {
                // Selecting the reference page prepares the parameters page. Focus goes to the
                // description. In the three-point mode the auto switch is shown and a separator is
                // drawn under whichever specific-weight row is visible; other modes hide both.
                paramFragment.TextInput.EditComponent.RequestFocus();
                if ((short)typeFragment.SelectedCalculationMode == Constants.INDEX_NEW_VOL_BYCQ_P3P)
                {
                    if (paramFragment.SpecificWeightInput.Visibility == ViewStates.Visible)
                    {
                        ((PanelInput)paramFragment.SpecificWeightInput).Separator_Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        ((PanelInput)paramFragment.SpecificWeightSwitch).Separator_Visibility = ViewStates.Visible;
                    }
                    ((View)(paramFragment.AutoSwitch)).Visibility = ViewStates.Visible;
                }
                else
                {
                    if (paramFragment.SpecificWeightInput.Visibility == ViewStates.Visible)
                    {
                        ((PanelInput)paramFragment.SpecificWeightInput).Separator_Visibility = ViewStates.Gone;
                    }
                    else
                    {
                        ((PanelInput)paramFragment.SpecificWeightSwitch).Separator_Visibility = ViewStates.Gone;
                    }
                    ((View)(paramFragment.AutoSwitch)).Visibility = ViewStates.Gone;
                }
            }

            // On the parameters page the Back and stream buttons are hidden and the check shows in
            // Next's place; on the other pages Next and the others are shown and the check hidden.
            if (iPage == TAB_FRAG_PARAM)
            {
                ((ToolBar)BottomBar).SetButtonVisibility(0, ViewStates.Gone);
                ((ToolBar)BottomBar).SetButtonVisibility(1, ViewStates.Gone);
                ((ToolBar)BottomBar).SetButtonVisibility(2, ViewStates.Visible);
                ((ToolBar)BottomBar).SetButtonVisibility(3, ViewStates.Gone);
            }
            else
            {
                ((ToolBar)BottomBar).SetButtonVisibility(0, ViewStates.Visible);
                ((ToolBar)BottomBar).SetButtonVisibility(1, ViewStates.Visible);
                ((ToolBar)BottomBar).SetButtonVisibility(2, ViewStates.Gone);
                ((ToolBar)BottomBar).SetButtonVisibility(3, ViewStates.Visible);
            }
        }

        public void OnPageScrolled(int p0, float p1, int p2) { }

        public void OnPageScrollStateChanged(int p0) { }

        /// <summary>
        /// The indicator's current page is where both navigation methods read the wizard's
        /// position.
        /// </summary>
        internal int GetCurrentPage()
        {
            return ((TabPageIndicator)(this.Indicator)).CurrentPage;
        }

        /// <summary>
        /// Moves back one page, or cancels the wizard from the first page.
        /// </summary>
        private void Fragment_Previous()
        {
            int iPage = GetCurrentPage();

            // Back on the first page cancels and closes the wizard.
            if (iPage == TAB_FRAG_TYPE)
            {
                this.SetResult((Result)ActivityResult.CANCEL);
                this.Finish();
                return;
            }

            else if (iPage == TAB_FRAG_RIF)
            {
                paramFragment.OnPause();
            }
            else if (iPage == TAB_FRAG_PARAM)
            {
                paramFragment.OnPause();
            }

            // The stockpile mode skips the reference page going forward, so it skips it going
            // back: from page 2, 2 - 2 = 0 and the check below leaves 0. Other modes go from 2 to
            // 1 and from 1 to 0.
            if (iPage == TAB_FRAG_PARAM)
                if ((short)typeFragment.SelectedCalculationMode == Constants.INDEX_NEW_VOL_INTERSTOCKPILE)
                    iPage -= 2;

            if (iPage > 0)
                iPage -= 1;

            Indicator.SetCurrentItem(iPage);
        }

        /// <summary>
        /// Checks the page being left and moves one page forward; on the last page it opens the
        /// surface list instead.
        /// </summary>
        private void Fragment_Next()
        {
            // checkitem turns false on the first failed check; the page then stays where it is,
            // and a warning titled localStrings[34] names the problem.
            bool checkitem = true;
            int iPage = GetCurrentPage();

            // The page being left gets OnPause called directly before its values are checked
            // below.
            if (iPage == TAB_FRAG_TYPE)
            {
                typeFragment.OnPause();
            }
            else if (iPage == TAB_FRAG_RIF)
            {
                rifFragment.OnPause();
            }

            if (iPage == TAB_FRAG_RIF)
            {
                // The topographic-reference mode needs a start point that has an elevation
                // (Z.IsValue).
                if ((short)typeFragment.SelectedCalculationMode == Constants.INDEX_NEW_VOL_BYCQ_TOPOREF)
                {
                    if (rifFragment.startPointInput.PointSelected == null)
                    {
                        checkitem = false;
                        rifFragment.startPointInput.EditComponent.RequestFocus();
                        MIRITIA.Messages.MessageWarningOK(this, localStrings[34], localStrings[14]);
                    }
                    else
                    {
                        if (rifFragment.startPointInput.PointSelected != null)
                        {
                            if (!rifFragment.startPointInput.PointSelected.PointPosition.Z.IsValue)
                            {
                                checkitem = false;
                                rifFragment.startPointInput.EditComponent.RequestFocus();
                                MIRITIA.Messages.MessageWarningOK(this, localStrings[34], localStrings[30]);
                            }
                        }
                    }
                }
                else if ((short)typeFragment.SelectedCalculationMode == Constants.INDEX_NEW_VOL_BYCQ_P3P)
                {
                    // The three-point mode checks the middle, end and far points in that order,
                    // each first for presence and then for elevation, and stops at the first
                    // failure, so only one warning is shown.
                    if (rifFragment.midPointInput.PointSelected == null)
                    {
                        checkitem = false;
                        rifFragment.midPointInput.EditComponent.RequestFocus();
                        MIRITIA.Messages.MessageWarningOK(this, localStrings[34], localStrings[1]);
                    }
                    else if (!rifFragment.midPointInput.PointSelected.PointPosition.Z.IsValue)
                    {
                        checkitem = false;
                        rifFragment.midPointInput.EditComponent.RequestFocus();
                        MIRITIA.Messages.MessageWarningOK(this, localStrings[34], localStrings[30]);
                    }
                    else
                    {
                        if (rifFragment.endPointInput.PointSelected == null)
                        {
                            checkitem = false;
                            rifFragment.endPointInput.EditComponent.RequestFocus();
                            MIRITIA.Messages.MessageWarningOK(this, localStrings[34], localStrings[1]);
                        }
                        else if (!rifFragment.endPointInput.PointSelected.PointPosition.Z.IsValue)
                        {
                            checkitem = false;
                            rifFragment.endPointInput.EditComponent.RequestFocus();
                            MIRITIA.Messages.MessageWarningOK(this, localStrings[34], localStrings[30]);
                        }
                        else
                        {
                            if (rifFragment.farPointInput.PointSelected == null)
                            {
                                checkitem = false;
                                rifFragment.farPointInput.EditComponent.RequestFocus();
                                MIRITIA.Messages.MessageWarningOK(this, localStrings[34], localStrings[1]);
                            }
                            else if (!rifFragment.farPointInput.PointSelected.PointPosition.Z.IsValue)
                            {
                                checkitem = false;
                                rifFragment.farPointInput.EditComponent.RequestFocus();
                                MIRITIA.Messages.MessageWarningOK(this, localStrings[34], localStrings[30]);
                            }
                            else if (MIRITIA.Core.Maths.SamePoint(rifFragment.midPointInput.PointSelected.PointPosition, rifFragment.endPointInput.PointSelected.PointPosition, 0.001) || MIRITIA.Core.Maths.SamePoint(rifFragment.midPointInput.PointSelected.PointPosition, rifFragment.farPointInput.PointSelected.PointPosition, 0.001) || MIRITIA.Core.Maths.SamePoint(rifFragment.endPointInput.PointSelected.PointPosition, rifFragment.farPointInput.PointSelected.PointPosition, 0.001))
                            {
                                checkitem = false;
                                rifFragment.farPointInput.EditComponent.RequestFocus();
                                MIRITIA.Messages.MessageWarningOK(this, localStrings[34], localStrings[35]);
                            }
                        }
                    }
                }
            }
            else if (iPage == TAB_FRAG_PARAM)
            {
                // On the last page a blank or whitespace-only description blocks the step.
                // Otherwise the surface list opens and the method returns without changing page,
                // because the volume is built after the surface comes back.
                if (((TextView)paramFragment.TextInput.EditComponent).Text.Trim().Length == 0)
                {
                    checkitem = false;
                    paramFragment.TextInput.EditComponent.RequestFocus();
                    MIRITIA.Messages.MessageWarningOK(this, localStrings[34], localStrings[36]);
                }
                else
                {
                    this.OpenSurfacesActivity();
                    return;
                }
            }

            if (checkitem)
            {
                // The index is clamped to the last page.
                if (iPage + 1 < PageAdapter.Count)
                    iPage += 1;

                // Entering the reference page: the stockpile mode jumps on to page 2, and the
                // other modes set up the reference page for the mode. For example, Next on page 0
                // in stockpile mode gives 0 + 1 = 1, then 2.
                if (iPage == TAB_FRAG_RIF)
                    if ((short)typeFragment.SelectedCalculationMode == Constants.INDEX_NEW_VOL_INTERSTOCKPILE)
                        iPage += 1;
                    else
                        rifFragment.ApplyCalculationMode(typeFragment.SelectedCalculationMode);

                // The parameters page is set up for the current mode each time it is entered,
                // whether from page 0 in stockpile mode or from page 1.
                if (iPage == TAB_FRAG_PARAM)
                    if (paramFragment != null)
                        paramFragment.ApplyCalculationMode(typeFragment.SelectedCalculationMode);

                Indicator.SetCurrentItem(iPage);
            }
        }

        /// <summary>
        /// Pager adapter that serves the three page fragments and stores them on the activity, so
        /// the navigation code can reach them.
        /// </summary>
        public class TabPageAdapter : FragmentPagerAdapter , TitleProvider
        {
            private dlgNewVolume mParent;
            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, dlgNewVolume activity)
                : base(fm)
            {
                mParent = activity;
            }

            /// <summary>
            /// Creates each page fragment at most once per activity instance and keeps it in the
            /// matching parent field; a position past 2 gets an empty fragment.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment frag = null;
                switch (position)
                {
                    case (0):
                        if(mParent.typeFragment == null)
                            mParent.typeFragment = new dlgNewVolume_TypeFragment(mParent);
                        frag = mParent.typeFragment;
                        break;
                    case (1):
                        if (mParent.rifFragment == null)
                            mParent.rifFragment = new dlgNewVolume_RifFragment(mParent);
                        frag = mParent.rifFragment;
                        break;
                    case (2):
                        if (mParent.paramFragment == null)
                            mParent.paramFragment = new dlgNewVolume_ParamFragment(mParent);
                        frag = mParent.paramFragment;
                        break;
                    default:
                        frag = new Android.Support.V4.App.Fragment();
                        break;
                }
                return frag;
            }

            /// <summary>
            /// A page that the fragment manager restores (after a rotation) does not pass through
            /// GetItem, so its field is set here to the instance the pager uses.
            /// </summary>
            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                Java.Lang.Object item = base.InstantiateItem(container, position);
                if (item is dlgNewVolume_TypeFragment) mParent.typeFragment = (dlgNewVolume_TypeFragment)item;
                else if (item is dlgNewVolume_RifFragment) mParent.rifFragment = (dlgNewVolume_RifFragment)item;
                else if (item is dlgNewVolume_ParamFragment) mParent.paramFragment = (dlgNewVolume_ParamFragment)item;
                return item;
            }

            /// <summary>
            /// Equals the number of mode labels, 3.
            /// </summary>
            public override int Count
            {
                get { return mParent.menuMode.Length; }
            }

            /// <summary>
            /// Returns the label in upper case; the modulo keeps any position in range, so position
            /// 4 with 3 labels gives label 1.
            /// </summary>
            public String GetTitle(int position)
            {
                return mParent.menuMode[position % mParent.menuMode.Length].ToUpper();
            }

            /// <summary>
            /// Every tab is reported as visible.
            /// </summary>
            public bool IsVisible(int position)
            {
                return true;
            }
        }
    }
}
