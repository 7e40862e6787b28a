/*
 * Lists the survey codes from the shared document's code library, lets the user filter them by
 * text typed into an input field, and returns the tapped code to the hosting activity as its
 * result. Init copies the hosting activity, the document and the previously selected code's text
 * into fields. OnCreateView binds the widgets, adds a button that cycles the search mode, and
 * calls FillData to show the full list. Each text change, editor action or mode change calls
 * SearchCodes, which installs a new CodesAdapter over either a filtered list or the whole library
 * and wires the item-click handler to it again. OnPause keeps the typed text so a later FillData
 * can put it back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MIRITIA.Cad;
using Surveying;


namespace XPAD.Survey
{
    /// <summary>
    /// Implements the editor-action listener so the fragment can register itself on the code input
    /// in OnCreateView.
    /// </summary>
    public class SelectSurveyCode_ListFragment : Android.Support.V4.App.Fragment, TextView.IOnEditorActionListener
    {
        /// <summary>
        /// Chooses which fields of a code SearchCodes matches against. The start value is read in
        /// Init, and the button in OnCreateView moves it through BOTH, CODES and DESC.
        /// </summary>
        private SearchMode mSearchState;

        public View view;

        #region Widgets

        private TextView lbInstruction;
        private LinearLayout lyHelpSearch;
        private TextView lbShowCodesCount;

        internal ListView CodesListView;

        /// <summary>
        /// Replaced by a new instance on every search, so any handler must be attached to the
        /// adapter that is current at that moment.
        /// </summary>
        internal CodesAdapter Adapter;

        private MIRITIA.Components.UI.IconButton btnChangeSearchState;

        #endregion

        internal SelectSurveyCode SurveyActivity;
        internal MIRITIA.Components.UI.TextEdit CodeInput;

        /// <summary>
        /// The shared application document; its CodeLibrary.CodesList is the source of every list
        /// this fragment shows.
        /// </summary>
        internal CommandLineInvoker document;
        
        /// <summary>
        /// Text put into the input by FillData. It starts as the selected code's Code and is
        /// updated from the input in OnPause.
        /// </summary>
        string mSearchCode = "";
        /// <summary>
        /// When set, FillData also scrolls the list to the code that matches mSearchCode; that path
        /// sets it again from a resource value after its first use.
        /// </summary>
        bool mbFirstTime;

        /// <summary>
        /// Android needs a public parameterless constructor to recreate a fragment. On that path
        /// OnCreateView takes the hosting activity and initialises the page from it.
        /// </summary>
        public SelectSurveyCode_ListFragment()
        {
        }

        /// <summary>
        /// Used when the host creates the fragment itself; Init runs at once, so OnCreateView skips
        /// it.
        /// </summary>
        public SelectSurveyCode_ListFragment(SelectSurveyCode activity)
        {
            Init(activity);
        }

        private void Init(SelectSurveyCode activity)
        {
            mSearchCode = "";
            mbFirstTime = ResourceIds.GetInt(156159) != 0;

            SurveyActivity = activity;

            // Same document instance the adapter reads, so list positions and library indexes
            // refer to the same CodesList.
            document = MainActivity.AppActivity.Document;

            // Prefills the search with the code the activity already holds, so reopening the
            // picker starts at that code.
            if(SurveyActivity.SelectedSurveyCode != null)
            {
                mSearchCode = SurveyActivity.SelectedSurveyCode.Code;
            }
            else
            { 
                mSearchCode = "";
            }

            mSearchState =
                (SearchMode)ResourceIds.GetInt(156163);
        }

        //---------------------------------------------------------------------
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            // After Android recreates the fragment through the parameterless constructor,
            // SurveyActivity is still null, so state is taken from the hosting activity here.
            if (SurveyActivity == null)
                Init(Activity as SelectSurveyCode);
            view = inflater.Inflate(ResourceIds.GetInt(155915), container, ResourceIds.GetInt(155919) != 0);

            lyHelpSearch = view.FindViewById<LinearLayout>(ResourceIds.GetInt(155923));
            lbShowCodesCount = view.FindViewById<TextView>(ResourceIds.GetInt(155927));
            CodesListView = view.FindViewById<ListView>(ResourceIds.GetInt(155931));
            CodeInput = view.FindViewById<MIRITIA.Components.UI.TextEdit>(ResourceIds.GetInt(155935));
            lbInstruction = view.FindViewById<TextView>(ResourceIds.GetInt(155939));

            lbShowCodesCount.Text = SurveyActivity.LocalizedStrings[ResourceIds.GetInt(155943)];
            // Tapping the help panel ends the activity with a result whose code extra is null, so
            // the caller gets no code from this path.
            lyHelpSearch.Click += (sender, e) =>
            {
                Intent output = new Intent();
                output.PutExtra(SelectSurveyCode.PARAM_SELECTED_SURVCODE, (Java.IO.ISerializable)null);
                output.PutExtra("shouldDraw", ResourceIds.GetInt(156123) != 0);
                SurveyActivity.SetResult((Result)ResourceIds.GetInt(156127), output);
                SurveyActivity.Finish();
            };

            CodesListView.FastScrollEnabled = ResourceIds.GetInt(155947) != 0;

            CodeInput.Caption = SurveyActivity.LocalizedStrings[ResourceIds.GetInt(155951)];
            CodeInput.SetUpperCaseEdit();
            // Every edit to the input re-runs SearchCodes, which replaces the adapter.
            CodeInput.TextChanged += mCodeEdit_TextChanged;
            CodeInput.RequestFocus();

            // Only on a tablet in portrait is the dialog-keyboard setting changed and this
            // fragment registered for editor actions.
            if(MIRITIA.Core.Utils.IsTablet(SurveyActivity))
                if(!MIRITIA.Core.Utils.IsLandscape(SurveyActivity)) {
                    CodeInput.ShowDlgKeyboard = ResourceIds.GetInt(155955) != 0;
                    CodeInput.SetOnEditorActionListener(this);
                }

            CodeInput.NumericInput = PanelCodesInput.NumericCodes;

            #region Change search state button

            // The mode button is built in code and inserted into the panel at a position read from
            // resources.
            var buttonParams = new LinearLayout.LayoutParams(ResourceIds.GetInt(155963), ResourceIds.GetInt(155967));
            buttonParams.Weight = ResourceIds.GetSingle(155971);
            buttonParams.SetMargins(ResourceIds.GetInt(155975), ResourceIds.GetInt(155979), ResourceIds.GetInt(155983), ResourceIds.GetInt(155987));

            btnChangeSearchState = new MIRITIA.Components.UI.IconButton(this.SurveyActivity, null, TalnoNo.Resource.Attribute.bottombar_ButtonStyle);
            btnChangeSearchState.SetBackgroundColor(this.Resources.GetColor(TalnoNo.Resource.Color.back_color_darkgray));
            btnChangeSearchState.SetCompoundDrawablesWithIntrinsicBounds(this.Resources.GetDrawable(ResourceIds.GetInt(155991)), null, null, null);
            btnChangeSearchState.SetPadding(ResourceIds.GetInt(155995), ResourceIds.GetInt(155999), ResourceIds.GetInt(156003), ResourceIds.GetInt(156007));
            btnChangeSearchState.Gravity = (GravityFlags)ResourceIds.GetInt(156011);
            btnChangeSearchState.Text = SurveyActivity.LocalizedStrings[ResourceIds.GetInt(156015)];
            btnChangeSearchState.LayoutParameters = buttonParams;
            // Each click moves to the next search mode and searches again with the current text.
            btnChangeSearchState.Click += (sender, e) =>
            {
                FillDataForNewSearchState();
            };
            

            LinearLayout scPanel = view.FindViewById<LinearLayout>(ResourceIds.GetInt(155959));
            scPanel.AddView(btnChangeSearchState, ResourceIds.GetInt(156019));

            #endregion

            // Shows the full library first and, if saved text exists, restores it into the input.
            FillData();

            return view;
        }

        /// <summary>
        /// Cycles BOTH to CODES, CODES to DESC and DESC to BOTH, updating the button label for the
        /// new mode before searching. A state outside these three is left unchanged, but the search
        /// still runs.
        /// </summary>
        void FillDataForNewSearchState()
        {
            if(mSearchState == SearchMode.BOTH)
            {
                mSearchState = SearchMode.CODES;
                btnChangeSearchState.Text = SurveyActivity.LocalizedStrings[ResourceIds.GetInt(156027)];
            }
            else if(mSearchState == SearchMode.CODES)
            {
                mSearchState = SearchMode.DESC;
                btnChangeSearchState.Text = SurveyActivity.LocalizedStrings[ResourceIds.GetInt(156039)];
            }
            else if(mSearchState == SearchMode.DESC)
            {
                mSearchState = SearchMode.BOTH;
                btnChangeSearchState.Text = SurveyActivity.LocalizedStrings[ResourceIds.GetInt(156051)];
            }
            SearchCodes(ResourceIds.GetInt(156055) != 0);
        }

        //---------------------------------------------------------------------
        public override void OnPause() {
            base.OnPause();
            SaveSearchCode();
        }
        private void SaveSearchCode() {
            mSearchCode = CodeInput.Text;
        }

        //---------------------------------------------------------------------
        public bool OnEditorAction(TextView v, [GeneratedEnum] Android.Views.InputMethods.ImeAction actionId, KeyEvent e)
        {
            // Only the action id equal to the resource value runs a search; any other action just
            // returns the second resource flag to the caller.
            if((int)actionId == ResourceIds.GetInt(156059))
            {
                SearchCodes(ResourceIds.GetInt(156063) != 0);

                if (MIRITIA.Core.Utils.IsLandscape(SurveyActivity))
                {
                    // In landscape the soft input mode is changed, focus cleared and the keyboard
                    // hidden with two different flag values, so the results become visible.
                    this.SurveyActivity.Window.SetSoftInputMode((SoftInput)ResourceIds.GetInt(156067));
                    CodeInput.ClearFocus();
                    InputMethodManager inputManager = (InputMethodManager)this.SurveyActivity.GetSystemService(Context.InputMethodService);

                    bool ret = inputManager.HideSoftInputFromWindow(CodeInput.WindowToken, (HideSoftInputFlags)ResourceIds.GetInt(156071));
                    bool ret2 = inputManager.HideSoftInputFromWindow(CodeInput.WindowToken, (HideSoftInputFlags)ResourceIds.GetInt(156075));
                }

                return ResourceIds.GetInt(156079) != 0;
            }
            return ResourceIds.GetInt(156083) != 0;
        }
        //---------------------------------------------------------------------

        public void FillData()
        {
            // Binds an adapter over the library's whole CodesList and attaches the click handler
            // to it.
            Adapter = new CodesAdapter(SurveyActivity, document.CodeLibrary.CodesList, CodesListView);
            CodesListView.Adapter = Adapter;
            Adapter.OnItemClick += new MIRITIA.Components.UI.AdvanceListViewAdapter.EventHandler_ItemClick(mCodesAdapter_OnItemClick);

            // Shows the list and hides the instruction label, or the reverse, depending on whether
            // the code count exceeds the resource threshold.
            if(Adapter.Count > ResourceIds.GetInt(156087))
            {
                CodesListView.Visibility = (ViewStates)ResourceIds.GetInt(156091);
                lbInstruction.Visibility = (ViewStates)ResourceIds.GetInt(156095);
            }
            else
            {
                CodesListView.Visibility = (ViewStates)ResourceIds.GetInt(156099);
                lbInstruction.Visibility = (ViewStates)ResourceIds.GetInt(156103);
            }

            // Text is restored only when the saved search is longer than the resource threshold.
            if(mSearchCode.Length > ResourceIds.GetInt(156107))
            {
                if (mbFirstTime)
                {
                    // The TextChanged handler is detached while the text is set. Otherwise
                    // SearchCodes would swap the full list for a filtered one, and the index from
                    // CodesList.IndexOf would no longer point at the right row when the list
                    // scrolls.
                    mbFirstTime = ResourceIds.GetInt(156111) != 0;

                    CodeInput.TextChanged -= mCodeEdit_TextChanged;
                    CodeInput.Text = "";
                    CodeInput.Append(mSearchCode);
                    CodeInput.TextChanged += mCodeEdit_TextChanged;

                    SurveyCode sc = null;
                    if(document.CodeLibrary.FindCode(mSearchCode, null, out sc))
                    {
                        int scIndex = document.CodeLibrary.CodesList.IndexOf(sc);
                        MIRITIA.Components.UI.Utils.EnsureVisible(CodesListView, scIndex);
                    }
                }
                else
                {
                    // Here the handler stays attached, so clearing and appending each fire
                    // SearchCodes and the list ends up filtered by the saved text.
                    CodeInput.Text = "";
                    CodeInput.Append(mSearchCode);
                }
            }
        }

        /// <summary>
        /// The position refers to the adapter that is current, filtered or full. The chosen
        /// SurveyCode is sent back as a serializable extra before the activity finishes.
        /// </summary>
        void mCodesAdapter_OnItemClick(object sender, ListView.ItemClickEventArgs e)
        {
            var selectedCode = Adapter.GetItem(e.Position) as SurveyCode;
            Intent output = new Intent();
            output.PutExtra(SelectSurveyCode.PARAM_SELECTED_SURVCODE, (Java.IO.ISerializable)selectedCode);
            output.PutExtra("shouldDraw", ResourceIds.GetInt(156115) != 0);
            SurveyActivity.SetResult((Result)ResourceIds.GetInt(156119), output);
            SurveyActivity.Finish();
        }

        //---------------------------------------------------------------------
        public class CodesAdapter : MIRITIA.Components.UI.AdvanceListViewAdapter
        {
            /// <summary>
            /// Caches a row's child views in the view's Tag so recycled rows skip FindViewById; it
            /// derives from Java.Lang.Object because Tag holds a Java object.
            /// </summary>
            public class ViewHolder : Java.Lang.Object
            {
                public ImageView ico;
                public ImageView icoType;
                public TextView lbGIS;
                public TextView lbCodeName;
                public TextView lbCodeDesc;
                public TextView lbCodeLayer;
                public CheckBox chDelete;
                public MIRITIA.Cad.CADSymbol symbol;
            }

            private SelectSurveyCode SurveyActivity;
            private List<SurveyCode> mCodes;
            private CommandLineInvoker document;
            private MIRITIA.Cad.XCADFont mSymbolsFont;

            public CodesAdapter(SelectSurveyCode activity, List<SurveyCode> objects, ListView listView) : 
                base(activity, activity, listView, objects, ResourceIds.GetInt(156283), ResourceIds.GetInt(156287))
            {
                SurveyActivity = activity;
                mCodes = objects;
                
                document = MainActivity.AppActivity.Document;

                // The symbols font is loaded from the app data folder each time an adapter is
                // built, which happens on every search.
                mSymbolsFont = new XCADSymbols(MainActivity.AppDataFolder + CommandLineInvoker.DataFolder);
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View view = base.GetView(position, convertView, parent);
                ViewHolder holder = null;
                // A fresh row is inflated and its holder filled; the delete checkbox's visibility
                // depends on the adapter's State at inflation time.
                if (convertView == null)
                {
                    view = SurveyActivity.LayoutInflater.Inflate(ResourceIds.GetInt(156167), null);
                    holder = new ViewHolder();
                    holder.symbol = view.FindViewById<MIRITIA.Cad.CADSymbol>(ResourceIds.GetInt(156171));
                    holder.symbol.SetFontSymbols(mSymbolsFont);
                    holder.icoType = view.FindViewById<ImageView>(ResourceIds.GetInt(156175));
                    holder.lbGIS = view.FindViewById<TextView>(ResourceIds.GetInt(156179));
                    holder.lbCodeName = view.FindViewById<TextView>(ResourceIds.GetInt(156183));
                    holder.lbCodeDesc = view.FindViewById<TextView>(ResourceIds.GetInt(156187));
                    holder.lbCodeLayer = view.FindViewById<TextView>(ResourceIds.GetInt(156191));
                    holder.chDelete = view.FindViewById<CheckBox>(ResourceIds.GetInt(156195));

                    if((int)this.State == ResourceIds.GetInt(156199))
                        holder.chDelete.Visibility = (ViewStates)ResourceIds.GetInt(156203);

                    view.Tag = holder;
                }
                else
                {
                    // A recycled row reuses the holder stored in its Tag.
                    view = convertView;
                    holder = (ViewHolder)view.Tag;
                }

                SurveyCode ext = this.GetItem(position) as SurveyCode;
                
                // A null or non-SurveyCode item leaves the recycled row showing what it held
                // before.
                if(ext != null)
                {
                    // The GIS label appears only when FeatureName is longer than the threshold;
                    // otherwise it is cleared so recycled rows do not keep an old marker.
                    if (ext.FeatureName.Length > ResourceIds.GetInt(156207))
                    {
                        holder.lbGIS.Text = SurveyActivity.LocalizedStrings[ResourceIds.GetInt(156211)];
                    }
                    else
                    {
                        holder.lbGIS.Text = "";
                    }

                    holder.icoType.SetImageResource(SurveyTypeImage(ext));
                    holder.lbCodeName.Text = ext.Code;
                    holder.lbCodeDesc.Text = ext.Description;
                    // The symbol view receives the SymbolID as text.
                    holder.symbol.Data = ext.SymbolID.ToString();

                    if (ext.LayerName.Length > ResourceIds.GetInt(156215))
                    {
                        holder.lbCodeLayer.Text = ext.LayerName;
                    }
                    else
                    {
                        holder.lbCodeLayer.Text = "";
                    }
                }

                return view;
            }
            /// <summary>
            /// Reports the size of the list this adapter was built with, so a filtered adapter
            /// shows only the matches.
            /// </summary>
            public override int Count
            {
                get {
                    return mCodes.Count; 
                }
            }

            /// <summary>
            /// Maps a code's Type, cast to short, to an icon resource. Zero is tested first, then
            /// each resource value in turn, and the first match wins; unmatched types get the
            /// fallback icon.
            /// </summary>
            private int SurveyTypeImage(SurveyCode ext)
            {
                if ((short)ext.Type == 0)
                    return ResourceIds.GetInt(156219);

                if ((short)ext.Type == ResourceIds.GetInt(156223))
                    return ResourceIds.GetInt(156227);

                if ((short)ext.Type == ResourceIds.GetInt(156231))
                    return ResourceIds.GetInt(156235);

                if ((short)ext.Type == ResourceIds.GetInt(156239))
                    return ResourceIds.GetInt(156243);

                if ((short)ext.Type == ResourceIds.GetInt(156247))
                    return ResourceIds.GetInt(156251);

                if ((short)ext.Type == ResourceIds.GetInt(156255))
                    return ResourceIds.GetInt(156259);

                if ((short)ext.Type == ResourceIds.GetInt(156263))
                    return ResourceIds.GetInt(156267);

                if ((short)ext.Type == ResourceIds.GetInt(156271))
                    return ResourceIds.GetInt(156275);

                return ResourceIds.GetInt(156279);
            }
        }

        /// <summary>
        /// Any text change triggers a search with the flag read from resources.
        /// </summary>
        void mCodeEdit_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            SearchCodes(ResourceIds.GetInt(156155) != 0);
        }

        /// <summary>
        /// When rebuildList is set and the input is longer than the threshold, collects matching
        /// library codes for the current mode. The input is upper-cased, the code text is compared
        /// as stored, and the description is upper-cased first. For example, input "ab" in DESC
        /// mode matches the description "Table", because "TABLE" contains "AB".
        /// </summary>
        void SearchCodes(bool rebuildList)
        {
            List<SurveyCode> selectedCodes = new List<SurveyCode>();
            if (rebuildList)
            {
                if(CodeInput.Text.Length > ResourceIds.GetInt(156131))
                {
                    // The start index and step of the scan come from resources.
                    for(int i = ResourceIds.GetInt(156135); i < document.CodeLibrary.CodesList.Count; i += ResourceIds.GetInt(156147))
                    {
                        var code = document.CodeLibrary.CodesList[i];

                        if (mSearchState == SearchMode.BOTH)
                        {
                            if (code.Code.Contains(CodeInput.Text.ToUpper()) ||
                                code.Description.ToUpper().Contains(CodeInput.Text.ToUpper()))
                            {
                                selectedCodes.Add(code);
                            }
                        }
                        else if (mSearchState == SearchMode.CODES)
                        {
                            if (code.Code.Contains(CodeInput.Text.ToUpper()))
                            {
                                selectedCodes.Add(code);
                            }
                        }
                        else if (mSearchState == SearchMode.DESC)
                        {
                            if (code.Description.ToUpper().Contains(CodeInput.Text.ToUpper()))
                            {
                                selectedCodes.Add(code);
                            }
                        }
                    }
                }
            }

            // The filtered adapter is installed and the method returns; if nothing matched, the
            // list is empty rather than full.
            if (rebuildList)
            {
                if(CodeInput.Text.Length > ResourceIds.GetInt(156151)) {
                    Adapter = new CodesAdapter(SurveyActivity, selectedCodes, CodesListView);
                    CodesListView.Adapter = Adapter;
                    Adapter.OnItemClick += new MIRITIA.Components.UI.AdvanceListViewAdapter.EventHandler_ItemClick(mCodesAdapter_OnItemClick);

                    return;
                }
            }

            // Reached when rebuildList is false or the input is too short, which brings back the
            // whole library list.
            Adapter = new CodesAdapter(SurveyActivity, document.CodeLibrary.CodesList, CodesListView);
            CodesListView.Adapter = Adapter;
            Adapter.OnItemClick += new MIRITIA.Components.UI.AdvanceListViewAdapter.EventHandler_ItemClick(mCodesAdapter_OnItemClick);
        }
    }
}
