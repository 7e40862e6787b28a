/*
 * Lets the user create or edit one survey code in three tabbed pages and hands the finished code
 * back to the activity that started it. OnCreate reads the new-code flag, the list index and, for
 * an existing code, the serialized SurveyCode from the launching intent, then ConfigureUI builds
 * the title and bottom bar and TabsSetup wires the pager. TabPageAdapter creates the page
 * fragments lazily and stores them in the activity's fields. checkValues later reads its inputs
 * from those same fragments. The OK button validates the inputs, copies them into currentCode and
 * returns it with the index, while the symbols button opens a manager whose result triggers a
 * symbol reload.
 */
using System;

using System.Linq;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Util;
using Android.Content.PM;
using Android.Hardware;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.Components.UI;

using MIRITIA.Components;
using XPAD.GIS;
using XPAD.CAD;
using Surveying;
  
namespace XPAD.Survey
{   
    [Activity(Label = "dlgSurveyCode")]
    public class SurveyCodeActivity : BaseTabFormActivity, ViewPager.IOnPageChangeListener, ToolBar.IOnBarListener
    {
        #region Constants
            public const string PARAM_SURVCODE_NEW = "_new";
            public const string PARAM_SURVCODE_INDEX = "_index";
            public const string PARAM_SURVCODE_OBJ = "_point";
            /// <summary>
            /// Tab positions: TabPageAdapter.GetItem switches on these to choose each page's
            /// fragment, and OnPageSelected compares against the first.
            /// </summary>
            private const short TAB_PAGE1 = 0;
            private const short TAB_PAGE2 = 1;
            private const short TAB_PAGE3 = 2;
            /// <summary>
            /// OnBarItemClicked switches its position argument against these four values to pick
            /// the action for each bottom bar button.
            /// </summary>
            private const short BB_EXIT = 0;
            private const short BB_FEATURES = 1;
            private const short BB_SYMBOLS = 2;
            private const short BB_OK = 3;
            private const int ACT_SYMBOLS_RESULT_CODE = 100;
        #endregion

        #region Members
            /// <summary>
            /// checkValues compares the layer page's text with this name, and on a match clears the
            /// code's layer, linetype and colour fields instead of looking the layer up in the
            /// document.
            /// </summary>
            internal string originalLayerName;
            /// <summary>
            /// Its length is the adapter's page count and the upper bound OnPageSelected checks, so
            /// it must be filled before the adapter is attached.
            /// </summary>
            private String[] strTabsTitle;
            /// <summary>
            /// Read from the intent: it decides whether a fresh SurveyCode is created, which title
            /// is shown and whether the new-code duplicate check runs.
            /// </summary>
            internal bool isNewCode;
            /// <summary>
            /// Sent back unchanged with the OK result; when it passes the threshold check in
            /// checkValues, it selects the library entry used in the second duplicate check.
            /// </summary>
            internal int codeIndex; // current point isn't in codes list
            /// <summary>
            /// The three page fields stay null until the pager first asks for that page, which is
            /// why OnPause, OnDestroy and checkValues test the layer and symbol pages before using
            /// them.
            /// </summary>
            internal SurveyCode_Page1Fragment codePage = null;
            internal SurveyCode_Page2Fragment layerPage = null;
            internal SurveyCode_Page3Fragment symbolPage = null;
            /// <summary>
            /// The object being edited; checkValues writes the inputs into it only after every
            /// check has passed, and OK returns it in the result intent.
            /// </summary>
            internal SurveyCode currentCode;
            /// <summary>
            /// The application-wide document from MainActivity, which supplies the code library for
            /// duplicate checks and the layers and line types for layer lookup.
            /// </summary>
            internal CommandLineInvoker document;
            internal String[] strings;
            internal MIRITIA.Cad.XCADFont symbols;
            /// <summary>
            /// Created on first use by ShowColorPicker and then reused for later picks.
            /// </summary>
            internal ColorDialog colorDialog;
        #endregion

        #region Activity
            /// <summary>
            /// The order matters: strings and currentCode must be set before ConfigureUI, because
            /// the title is built from both.
            /// </summary>
            protected override void OnCreate(Bundle bundle)
            {
                base.OnCreate(bundle);

                this.strings = LanguageManager.LoadStrings(ResourceIds.GetInt(219719));
                SetContentView(ResourceIds.GetInt(219723));

                this.document = MainActivity.AppActivity.Document;

                // When the extra is absent, the default comes from a resource value compared with
                // zero.
                this.isNewCode = this.Intent.GetBooleanExtra(StringTable.GetString2(25646), ResourceIds.GetInt(219727) != 0);
                this.codeIndex = this.Intent.GetIntExtra(StringTable.GetString2(14007), ResourceIds.GetInt(219731));
                this.symbols = new MIRITIA.Cad.XCADSymbols(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);

                if (this.isNewCode)
                {
                    this.currentCode = new SurveyCode();
                }
                else
                {
                    // An existing code arrives serialized in the intent. Edits go to this
                    // deserialized copy, which goes back to the caller under the same extra key.
                    this.currentCode = this.Intent.GetSerializableExtra(StringTable.GetString2(28944)) as SurveyCode;
                }
                ConfigureUI();
            }

            protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
            {
                base.OnActivityResult(requestCode, resultCode, data);

                // After the symbols manager returns with the expected request and result values,
                // the symbol set is rebuilt from the data folder. The symbol page's selection is
                // then reset so it reflects what is now on disk.
                if (requestCode == ResourceIds.GetInt(219735) && (int)resultCode == ResourceIds.GetInt(219739))
                {
                    this.symbols = new MIRITIA.Cad.XCADSymbols(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
                    if (symbolPage != null)
                    {
                        symbolPage.ResetSelection();
                    }
                }
            }

            /// <summary>
            /// Clicks from any toolbar other than BottomBar are ignored.
            /// </summary>
            public void OnBarItemClicked(ToolBar sender, int position)
            {
                // check your bottom bar
                if (sender == BottomBar)
                {
                    switch (position)
                    {
                        case BB_EXIT: // Button Exit
                            // Exit finishes with a result code and no data intent, so the caller
                            // receives no code.
                            SetResult((Result)ResourceIds.GetInt(219743));
                            this.Finish();
                            break;
                        case BB_FEATURES: // Open Features with surveyed point selected

                            // Opened with StartActivity, so nothing comes back from the features
                            // screen and no state here changes.
                            Intent featuresIntent = new Intent(this, typeof(XPAD.GIS.dlgGISFeatures));
                            featuresIntent.PutExtra(StringTable.GetString2(696), (short)ResourceIds.GetInt(219747));
                            this.StartActivity(featuresIntent);
                            break;
                        case BB_SYMBOLS: // Open Symbols
                            // Started for a result so that OnActivityResult can reload the symbols
                            // when the manager closes.
                            Intent symIntent = new Intent(this, typeof(XPAD.CAD.SymbolsManagerActivity));
                            this.StartActivityForResult(symIntent, ResourceIds.GetInt(219751));
                            break;
                        case BB_OK:
                            // The activity stays open if validation fails, because checkValues has
                            // already shown a warning and moved to the offending tab. On success,
                            // the code and index go back under the same extra keys OnCreate read
                            // them from.
                            if (checkValues())
                            {
                                Intent params_intent = new Intent();
                                params_intent.PutExtra(StringTable.GetString2(28944), this.currentCode);
                                params_intent.PutExtra(StringTable.GetString2(14007), this.codeIndex);
                                SetResult((Result)ResourceIds.GetInt(219755), params_intent);
                                this.Finish();
                            }
                            break;
                    }
                }

            }

            protected override void OnPause()
            {
                // The activity forwards the pause to each fragment that has been created; pages
                // never visited are skipped.
                base.OnPause();
                if (codePage != null)
                {
                    codePage.OnPause();
                }
                if (layerPage != null)
                {
                    layerPage.OnPause();
                }
                if (symbolPage != null)
                {
                    symbolPage.OnPause();
                }
            }
            protected override void OnDestroy()
            {
                // Disposal runs after the base call and only for fragments the adapter actually
                // created or restored.
                base.OnDestroy();
                if (codePage != null)
                {
                    codePage.Dispose();
                }
                if (layerPage != null)
                {
                    layerPage.Dispose();
                }
                if (symbolPage != null)
                {
                    symbolPage.Dispose();
                }
            }

            private void ConfigureUI()
            {

                // A new code gets a fixed title. An existing code's title joins a localized prefix
                // with currentCode.Code wrapped between two string-table pieces.
                if (this.isNewCode)
                {
                    this.AppBar.Title = this.strings[ResourceIds.GetInt(219759)];
                }
                else
                {
                    this.AppBar.Title = this.strings[ResourceIds.GetInt(219763)] + StringTable.GetString2(10301) + this.currentCode.Code + StringTable.GetString2(9393);
                }


                // Set up toolbar
                BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(219767));
                    // Exactly one of the two image buttons is added here depending on
                    // LicenseManager.IsFeatureTen, so the buttons added after it keep the same
                    // positions either way.
                    if (LicenseManager.IsFeatureTen())
                    {
                        BottomBar.AddButtonWithImage(ResourceIds.GetInt(219771), "", (ViewStates)ResourceIds.GetInt(219775), ResourceIds.GetInt(219779));
                    }
                    else
                    {
                        BottomBar.AddButtonWithImage(ResourceIds.GetInt(219783), "", (ViewStates)ResourceIds.GetInt(219787), ResourceIds.GetInt(219791));
                    }

                BottomBar.AddButtonWithImage(ResourceIds.GetInt(219795), strings[ResourceIds.GetInt(219799)], (ViewStates)ResourceIds.GetInt(219803), ResourceIds.GetInt(219807));
                BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(219811));
                // Registering the listener is what routes bottom bar clicks to OnBarItemClicked.
                // Tabs are set up last, once the bar exists for OnPageSelected to adjust.
                BottomBar.RegisterBarListener(this);
                // Config Tabs
                TabsSetup();
            }
            

            private void TabsSetup()
            {
                // The titles are built before the adapter is created, because the adapter's Count
                // reads their length.
                this.strTabsTitle = new String[] { strings[ResourceIds.GetInt(219823)], StringTable.GetString2(41387), strings[ResourceIds.GetInt(219835)] };
                
                this.PageAdapter = new TabPageAdapter(this.SupportFragmentManager, this);
                this.PageControl = this.FindViewById<AdvanceViewPager>(ResourceIds.GetInt(219839));
                this.PageControl.Adapter = PageAdapter;
                ((AdvanceViewPager)this.PageControl).PagerEnabled = ResourceIds.GetInt(219843) != 0;
                this.Indicator = this.FindViewById<MIRITIA.Components.UI.TabPageIndicator>(ResourceIds.GetInt(219847));
                this.Indicator.SetViewPager(PageControl);
                ((MIRITIA.Components.UI.TabPageIndicator)this.Indicator).Visibility = (ViewStates)ResourceIds.GetInt(219851);
                ((MIRITIA.Components.UI.TabPageIndicator)this.Indicator).SetOnPageChangeListener(this);
                

            }

            public void OnPageSelected(int iPage)
            {
                // The method acts only on pages above a resource lower bound and below the title
                // count. The first tab and one other share one button layout, and the rest get the
                // alternative. As in ConfigureUI, the license check decides which image button's
                // visibility is set.
                if (iPage > ResourceIds.GetInt(219855))
                {
                    if (iPage < this.strTabsTitle.Count())
                    {
                        if (iPage == TAB_PAGE1 || iPage == ResourceIds.GetInt(219859))
                        {
                            if (LicenseManager.IsFeatureTen())
                            {
                                BottomBar.SetButtonVisibility(ResourceIds.GetInt(219863), (ViewStates)ResourceIds.GetInt(219867));
                            }
                            else
                            {
                                BottomBar.SetButtonVisibility(ResourceIds.GetInt(219871), (ViewStates)ResourceIds.GetInt(219875));
                            }
                            BottomBar.SetButtonVisibility(ResourceIds.GetInt(219879), (ViewStates)ResourceIds.GetInt(219883));
                        }
                        else
                        {
                            BottomBar.SetButtonVisibility(ResourceIds.GetInt(219887), (ViewStates)ResourceIds.GetInt(219891));
                            BottomBar.SetButtonVisibility(ResourceIds.GetInt(219895), (ViewStates)ResourceIds.GetInt(219899));
                        }
                    }
                }
            }
            /// <summary>
            /// Required by the page change listener interface; scrolling needs no handling here.
            /// </summary>
            public void OnPageScrolled(int p0, float p1, int p2)
            {
                
            }

            public void OnPageScrollStateChanged(int p0)
            {
                // nothing to do...
            }
            

            private bool checkValues()
            {
                
                // Each check below runs only while bReturn is still true, so only the first
                // failure shows a warning, switches tab and focuses the code field.
                bool bReturn = true;


                // check survey code empty and unknow
                if (!Common.ValidNameExt(codePage.CodeInput.EditComponent.Text.Trim()))
                {
                    bReturn = false;
                    Messages.MessageWarningOK(this, "", strings[ResourceIds.GetInt(219911)]);
                    this.Indicator.SetCurrentItem(ResourceIds.GetInt(219915));
                    codePage.CodeInput.EditComponent.RequestFocus();
                }
                else
                {
                    // check if exists another code = scode
                    SurveyCode sCodeRst;
                    if (this.isNewCode)
                    {
                        // For a new code, FindCode gets the trimmed text and the fresh
                        // currentCode, and a true result is treated as a clash with an existing
                        // code.
                        if (document.CodeLibrary.FindCode(codePage.CodeInput.EditComponent.Text.Trim(), this.currentCode, out sCodeRst))
                        {
                            bReturn = false;
                            Messages.MessageWarningOK(this, "", strings[ResourceIds.GetInt(219923)] + Common.CRCR + strings[ResourceIds.GetInt(219927)]);
                            this.Indicator.SetCurrentItem(ResourceIds.GetInt(219931));
                            codePage.CodeInput.EditComponent.RequestFocus();
                        }
                    }

                    // check if exists another code = scode
                    if (bReturn && document.CodeLibrary.CodesList.Count > ResourceIds.GetInt(219935))
                    {
                        if (this.codeIndex >= ResourceIds.GetInt(219939))
                        {
                            if (document.CodeLibrary.FindCode(codePage.CodeInput.EditComponent.Text.Trim(), document.CodeLibrary.CodesList[codeIndex], out sCodeRst))
                            {
                                bReturn = false;
                                Messages.MessageWarningOK(this, "", strings[ResourceIds.GetInt(219947)] + Common.CRCR + strings[ResourceIds.GetInt(219951)]);
                                this.Indicator.SetCurrentItem(ResourceIds.GetInt(219955));
                                codePage.CodeInput.EditComponent.RequestFocus();
                            }

                        }
                    }
                }

                if (bReturn)
                {
                    // Code and description are stored trimmed, while the feature name is stored
                    // exactly as typed.
                    this.currentCode.Code = codePage.CodeInput.EditComponent.Text.Trim();

                    this.currentCode.Description = codePage.DescriptionInput.EditComponent.Text.Trim();

                    this.currentCode.FeatureName = codePage.FeatureNameInput.EditComponent.Text;

                    // The page's type index goes through short before the cast to SurveyCodeType.
                    this.currentCode.Type = (SurveyCodeType)(short)codePage.GetTypeIndex();

                    if (layerPage != null)
                    {

                        // When the layer text still equals originalLayerName, the code keeps no
                        // layer of its own. Its layer fields are reset to the empty name,
                        // LayerList.BaseIndex and resource defaults.
                        if (this.layerPage.LayerInput.EditComponent.Text == this.originalLayerName) {
                            this.currentCode.LayerName = "";
                            this.currentCode.LayerID = ResourceIds.GetInt(219959);
                            this.currentCode.LinetypeID = LayerList.BaseIndex;
                            this.currentCode.LinetypeName = "";
                            this.currentCode.Color = (short)ResourceIds.GetInt(219963);
                        } else {
                            currentCode.LayerName = layerPage.LayerInput.EditComponent.Text;
                            // A found layer supplies the layer id, linetype index and colour, and
                            // the linetype name is looked up in document.LineTypes at the layer's
                            // ParentIndex. A name that is not found falls back to the same
                            // defaults as the branch above.
                            int iPos = document.Layers.IndexOfName(currentCode.LayerName);
                            if (iPos >= ResourceIds.GetInt(219967)) {
                                PageEntry layer = document.Layers[iPos];
                                currentCode.LayerID = layer.Order;
                                currentCode.LinetypeID = layer.ParentIndex;
                                currentCode.Color = layer.Layer;
                                currentCode.LinetypeName = document.LineTypes[(int)layer.ParentIndex].Name;
                            } else {
                                currentCode.LayerID = ResourceIds.GetInt(219971);
                                currentCode.LinetypeID = LayerList.BaseIndex;
                                currentCode.LinetypeName = "";
                                currentCode.Color = (short)ResourceIds.GetInt(219975);
                            }
                        }

                        // Inside this block the colour is always reassigned after the layer
                        // branch. When the switch is checked, the picked colour is multiplied by a
                        // resource factor; otherwise it is stored as picked.
                        if (this.layerPage.SwitchInput.SwitchComponent.Checked)
                        {
                            this.currentCode.Color = (short)(layerPage.ColorInput.Color * ResourceIds.GetInt(219979));
                        }
                        else
                        {
                            this.currentCode.Color = this.layerPage.ColorInput.Color;
                        }
                        this.currentCode.SymbolSize = (float)layerPage.SymbolSizeInput.EditComponent.Value * 1;
                    }

                    // If the symbol page was never created, currentCode keeps the SymbolID it
                    // already had.
                    if (symbolPage != null)
                    {
                        this.currentCode.SymbolID = symbolPage.SymbolID;
                    }
                    
                }
                return bReturn;
            }

            internal void ShowColorPicker(Int16 color)
            {

                // The dialog and its handler are set up once, so repeated calls do not attach the
                // handler again. Each call opens the dialog preselected with the given colour.
                if (this.colorDialog == null)
                {
                    colorDialog = new ColorDialog(this, this.Resources.GetDrawable(ResourceIds.GetInt(219983)), ResourceIds.GetInt(219987));
                    colorDialog.OnSelectedColor += Alert_OnSelectedColor;

                }
                colorDialog.ShowDialogColor(color);
            }

            // evento del click del mensaje
            private void Alert_OnSelectedColor(int dialog_button)
            {
                // The chosen value is stored as an Int16 on the layer page's colour input, and it
                // is dropped if that page does not exist.
                if (this.layerPage != null)
                {
                    this.layerPage.ColorInput.Color = (Int16)dialog_button;
                }
            }

        #endregion
            /// <summary>
            /// Supplies the pages and keeps the activity's fragment fields pointing at the same
            /// instances the pager shows, which is what checkValues relies on.
            /// </summary>
            public class TabPageAdapter : FragmentPagerAdapter, TitleProvider
            {
                private SurveyCodeActivity acSurveyCode;

                public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, SurveyCodeActivity activity)
                    : base(fm)
                {
                    this.acSurveyCode = activity;
                }

                public override Android.Support.V4.App.Fragment GetItem(int position)
                {
                    Android.Support.V4.App.Fragment fragment = null;
                    // Each page fragment is built only once and then reused, while any position
                    // outside the three tabs gets an empty Fragment.
                    switch (position)
                    {
                        case TAB_PAGE1:
                            if (this.acSurveyCode.codePage == null)
                            {
                                this.acSurveyCode.codePage = new SurveyCode_Page1Fragment(this.acSurveyCode);
                            }
                            fragment = this.acSurveyCode.codePage;
                            break;
                        case TAB_PAGE2:
                            if (this.acSurveyCode.layerPage == null)
                            {
                                this.acSurveyCode.layerPage = new SurveyCode_Page2Fragment(this.acSurveyCode);
                            }
                            fragment = this.acSurveyCode.layerPage;
                            break;
                        case TAB_PAGE3:
                            if (this.acSurveyCode.symbolPage == null)
                            {
                                this.acSurveyCode.symbolPage = new SurveyCode_Page3Fragment(this.acSurveyCode);
                            }
                            fragment = this.acSurveyCode.symbolPage;
                            break;
                        default:
                            fragment = new Android.Support.V4.App.Fragment();
                            break;
                    }
                    return fragment;
                }

                public override Java.Lang.Object InstantiateItem(ViewGroup container, int position)
                {
                    // After recreation the pager reuses the existing fragments without calling GetItem.
                    Java.Lang.Object item = base.InstantiateItem(container, position);
                    // Each restored fragment is matched by type to its field, so that OnPause,
                    // OnDestroy and checkValues act on the fragments actually on screen.
                    if (item is SurveyCode_Page1Fragment) this.acSurveyCode.codePage = (SurveyCode_Page1Fragment)item;
                    else if (item is SurveyCode_Page2Fragment) this.acSurveyCode.layerPage = (SurveyCode_Page2Fragment)item;
                    else if (item is SurveyCode_Page3Fragment) this.acSurveyCode.symbolPage = (SurveyCode_Page3Fragment)item;
                    return item;
                }

                public override int Count
                {
                    // Three titles are set in TabsSetup, so the pager has three pages.
                    get { return this.acSurveyCode.strTabsTitle.Length; }
                }

                public string GetTitle(int position)
                {
                    // The modulo wraps any position into range; for example, position 4 with three
                    // titles gives index 1, which is returned upper-cased.
                    return this.acSurveyCode.strTabsTitle[position % this.acSurveyCode.strTabsTitle.Length].ToUpper();
                }

                public bool IsVisible(int position)
                {
                    // Every tab is reported visible.
                    return true;
                }
            }
    }
}
