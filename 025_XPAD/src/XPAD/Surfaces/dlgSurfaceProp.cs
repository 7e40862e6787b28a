/*
 * Edits the properties of one surface on two swipeable tabs: a properties tab and a contour tab.
 * Each tab is a fragment that the pager adapter creates lazily and stores back into this
 * activity's fields. OnCreate takes the surface from the document's list, then builds the bottom
 * bar, one colour dialog shared by both tabs, and the pager. The colour chosen in the dialog goes
 * to whichever tab is showing. The surface's fields are written only in ValidateData, which runs
 * from the bottom bar.
 */
using System;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Components.UI;

namespace XPAD.Surfaces
{
	[Activity(Label = "dlgSurfaceProp")]			
	public class dlgSurfaceProp : BaseTabFormActivity, ToolBar.IOnBarListener
	{
        /// <summary>
        /// Spinner positions of the surface-style combo: ValidateData maps position 1 to sFromMap
        /// and any other position to sCustom.
        /// </summary>
        const Int16 cSURFACE_CUSTOM = 0;
        const Int16 cSURFACE_FROM_MAP = 1;

        const Int16 cCOLOR_USER = 0;
        const Int16 cCOLOR_MAP_REALCOLOR = 1;

        /// <summary>
        /// Tab titles. Their count is also the page count that the adapter reports.
        /// </summary>
        string[] tabsName;
        /// <summary>
        /// Set by TabPageAdapter, either when GetItem creates the page or when InstantiateItem
        /// returns a restored one. ValidateData and the colour handler read the controls through
        /// these fields.
        /// </summary>
        internal dlgSurfaceProp_PropFragment propFragment;
        internal dlgSurfaceProp_ContourFragment contourFragment;
        /// <summary>
        /// Strings from LanguageManager.LoadStrings(2). Indices 0 to 13 are read here and in the
        /// properties fragment for the title, captions, combo items and messages.
        /// </summary>
        internal string[] Labels;
        internal Surveying.CommandLineInvoker Document;
        internal TSurface EditedSurface;
        /// <summary>
        /// A single dialog serves both tabs, and its OnSelectedColor event is handled by
        /// mColorDiag_OnSelectedColor.
        /// </summary>
        internal ColorDialog ColorPicker;



        public dlgSurfaceProp() : base(AppBarOptions.None)
		{
		}

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Document = MainActivity.AppActivity.Document;
            // Without a non-empty ListSurfaceProperties there is nothing to edit, so the activity
            // finishes at once without building any view.
            if (Document.ListSurfaceProperties != null)
            {
                if (Document.ListSurfaceProperties.Count > 0)
                {
                    // The surface that the surfaces list handed over is the one edited.
                    EditedSurface = Document.ListSurfaceProperties[0];

                    // The labels must be loaded before InitializeApp and before any fragment is
                    // created, because both index into them.
                    Labels = LanguageManager.LoadStrings(2);
                    SetContentView(Resource.Layout.dlgSurfaceProp);
                    InitializeApp();
                    return;
                }
            }

            Finish();
        }


        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Either fragment may still be null, for example when OnCreate finished early before
            // the pager was set up.
            if (propFragment != null) propFragment.Dispose();
            if (contourFragment != null) contourFragment.Dispose();

        }

        private void InitializeApp()
        {
            AppBar.Title = Labels[0] + ": " + EditedSurface.Label;

            BottomBar.AddButton(BottomBarButton.Cancel);
            BottomBar.AddButton(Resource.Drawable.HLP_BACK);
            BottomBar.AddButton(Resource.Drawable.HLP_CONFIRM);
            // Clicks on these buttons come back through OnBarItemClicked with the button's
            // position.
            BottomBar.RegisterBarListener(this);

            //Select color
            ColorPicker = new ColorDialog(this, Resources.GetDrawable(Resource.Drawable.paleta), Resource.Color.xpad_orange_selection);
            ColorPicker.OnSelectedColor += mColorDiag_OnSelectedColor; //Subscribirse a un evento

            #region Fill Tabs

            // Tab order matches TabPageAdapter.GetItem: position 0 is the properties fragment and
            // position 1 is the contour fragment.
            this.tabsName = new string[] { Labels[1], Labels[2] };

            PageAdapter = new TabPageAdapter(SupportFragmentManager, this);
            PageControl = (Android.Support.V4.View.ViewPager)FindViewById<AdvanceViewPager>(Resource.Id.dlgSurfProp_Pager);
            PageControl.Adapter = PageAdapter;
            ((AdvanceViewPager)PageControl).PagerEnabled = true; //Siempre deslizable
            Indicator = (PageIndicator)FindViewById<TabPageIndicator>(Resource.Id.dlgSurfProp_Indicator);
            // Binding the indicator to the pager lets ValidateData switch tabs through
            // SetCurrentItem.
            Indicator.SetViewPager(PageControl);

            #endregion
        }

        /// <summary>
        /// Checks the name, then copies the control values of both tabs into EditedSurface. If the
        /// trimmed name is empty, it shows a message, focuses the name box, shows the first tab and
        /// returns false. It reads propFragment and contourFragment directly, so both fragments
        /// must exist.
        /// </summary>
        private bool ValidateData()
        {

            bool result = true;

            //Validar
            string label = ((TextView)propFragment.NameInput.EditComponent).Text.Trim();
            if (label.Length == 0)
            {
                result = false;
                Messages.MessageInformationOK(this, propFragment.NameInput.Caption, Labels[3]);
                propFragment.NameInput.EditComponent.RequestFocus();
                Indicator.SetCurrentItem(0);
            }

            // On a failed check, return before any field of the surface is written.
            if (result == false) return result;
            EditedSurface.Label = label;

            if ((propFragment.SurfaceStyleInput.ComboComponent.SelectedItemPosition == cSURFACE_FROM_MAP))
                EditedSurface.SurfaceStyle = TSurfaceStyle.sFromMap;
            else
                EditedSurface.SurfaceStyle = TSurfaceStyle.sCustom;

            // Positions 0, 1 and 2 give cUsed, cMapPhase and cMapRealColor, and any other position
            // gives cCustom. This is the reverse of the mapping in the properties fragment's Init.
            if (propFragment.ColorStyleInput.ComboComponent.SelectedItemPosition == cCOLOR_USER)
                EditedSurface.ColorStyle = TColorStyle.cUsed;
            else if (propFragment.ColorStyleInput.ComboComponent.SelectedItemPosition == 1)
                EditedSurface.ColorStyle = TColorStyle.cMapPhase;
            else if (propFragment.ColorStyleInput.ComboComponent.SelectedItemPosition == 2)
                EditedSurface.ColorStyle = TColorStyle.cMapRealColor;
            else
                EditedSurface.ColorStyle = TColorStyle.cCustom;


            // The colour is read even when its control is hidden because the colour style is not
            // the custom one.
            EditedSurface.SurfaceColor = propFragment.ColorInput.Color;
            EditedSurface.DrawContour = ((SwitchButtonBase)contourFragment.ContourSwitch.SwitchComponent).Checked;
            // The contour step is narrowed from the editor's double value to float.
            EditedSurface.ContourStep = (float)((DoubleEdit)contourFragment.ContourStepInput.EditComponent).Value;
            EditedSurface.ContourColor = contourFragment.ContourColorInput.Color;

            return result;

        }

        /// <summary>
        /// The picked colour goes to the tab that is showing: page 0 sets the surface colour and
        /// page 1 the contour colour. The value is narrowed to short.
        /// </summary>
        void mColorDiag_OnSelectedColor(int value)
        {
            if (PageControl.CurrentItem == 0) propFragment.ColorInput.Color = (short)value;
            if (PageControl.CurrentItem == 1) contourFragment.ContourColorInput.Color = (short)value;
        }

        #region PageControl configuration

        /// <summary>
        /// Supplies the pages and their titles. Each created fragment is cached in the activity's
        /// fields, so GetItem returns the same instance on later calls.
        /// </summary>
        public class TabPageAdapter : Android.Support.V4.App.FragmentPagerAdapter, TitleProvider
        {
            dlgSurfaceProp mActivity;

            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, dlgSurfaceProp activity)
                : base(fm)
            {
                mActivity = activity;
            }

            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment fragment = null;

                switch (position)
                {
                    case 0:
                        //Propiedades
                        if (mActivity.propFragment == null)
                        {
                            mActivity.propFragment = new dlgSurfaceProp_PropFragment(mActivity);
                        }
                        fragment = mActivity.propFragment;
                        break;

                    case 1:
                        //Curva de nivel
                        if (mActivity.contourFragment == null)
                        {
                            mActivity.contourFragment = new dlgSurfaceProp_ContourFragment(mActivity);
                        }
                        fragment = mActivity.contourFragment;
                        break;

                    // Positions beyond the two known tabs get an empty fragment.
                    default:
                        fragment = new Android.Support.V4.App.Fragment();
                        break;
                }
                return fragment;
            }

            /// <summary>
            /// A page that the fragment manager restores (after a rotation) does not pass through
            /// GetItem, so its field is set here to the instance the pager uses.
            /// </summary>
            public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
            {
                Java.Lang.Object item = base.InstantiateItem(container, position);
                if (item is dlgSurfaceProp_PropFragment) mActivity.propFragment = (dlgSurfaceProp_PropFragment)item;
                else if (item is dlgSurfaceProp_ContourFragment) mActivity.contourFragment = (dlgSurfaceProp_ContourFragment)item;
                return item;
            }

            /// <summary>
            /// The page count follows tabsName, so a new tab needs both a name and a case in
            /// GetItem.
            /// </summary>
            public override int Count
            {
                get
                {
                    return mActivity.tabsName.Length;
                }
            }

            public String GetTitle(int position)
            {
                // The modulo wraps an out-of-range position: with two tabs, position 3 gives the
                // title of tab 1.
                return mActivity.tabsName[position % mActivity.tabsName.Length].ToUpper();
            }

            public bool IsVisible(int position)
            {
                return true;
            }
        }
        #endregion

        #region IOnBarListener implementation

        /// <summary>
        /// Only bottom-bar clicks are handled. Position 0 cancels without writing the surface.
        /// Position 1 confirms, and the activity stays open when ValidateData fails.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case 0:	//Cancel
                        SetResult(Result.Canceled);
                        this.Finish();
                        break;

                    case 1:	//Confirm
                        if (ValidateData())
                        {
                            SetResult(Result.Ok);
                            this.Finish();
                        }
                        break;
                }
            }
        }
        #endregion
    }
}
