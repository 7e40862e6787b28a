/*
 * Shows a two-tab screen for line work, traverse and bathy, each tab a LineWorkFragment that
 * TabPageAdapter creates on demand and caches on the activity. The bottom bar's three buttons
 * confirm, open an add menu or pick a survey code, and their ids are their add order. Child
 * activities answer through OnActivityResult: a returned survey code becomes a new active line
 * work, after a Yes/No prompt if it first has to be made a default library code, and a chosen
 * template or comments file is passed to the traverse fragment. Confirm copies the traverse
 * selection into LineWorkManager before returning Ok.
 */
using System;
using Android.App;
using Android.Content;
using Android.Views;
using MIRITIA.Components.UI;
using MIRITIA;
using XPAD.MAP;
using Surveying;

namespace XPAD.Survey
{
    /// <summary>
    /// Hosts two LineWorkFragment tabs, traverse and bathy. On confirm it returns Ok with
    /// RegenerationRequired under PARAM_NEED_REGEN.
    /// </summary>
    [Activity(Label = "")]
    public partial class dlgLineWork : BaseTabFormActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, Android.Support.V4.View.ViewPager.IOnPageChangeListener
    {
        // PARAMETRI
        public const string PARAM_NEED_REGEN = "_regen";
        public const string PARAM_CODE = "_code";

        // COSTANTI
        private const short BTN_LAYERS_INDEX = 0;
        private const short BTN_MAPPING_INDEX = 1;
        // - TAB PAGES
        private const short TAB_TRAVERSE = 0;
        private const short TAB_BATHY = 1;
        // - DATO PER I BOTTONI DEI PAGE CONTROL
        private const short BTN_ADD_INDEX = 1;
        private const short BTN_PAGE_1_INDEX = 2;
        private const short BTN_PAGE_2_INDEX = 3;

        // VARIABILI
        internal short ConfirmButtonId;

        /// <summary>
        /// Null until the pager asks TabPageAdapter.GetItem for that tab, which is why
        /// OnPageSelected and OnDestroy check for null.
        /// </summary>
        internal LineWorkFragment FirstTabFragment;
        internal LineWorkFragment SecondTabFragment;

        internal CommandLineInvoker Document;
        /// <summary>
        /// Working line work; it is written back to LineWorkManager.CurrentLineWork only when
        /// confirm is pressed.
        /// </summary>
        internal TLinework CurrentLineWork;

        internal bool RegenerationRequired;
             
        internal string[] TabTitles;
        internal string[] Labels;

        /// <summary>
        /// These ids match the order in which init_variables adds the BottomBar buttons: confirm 0
        /// (ConfirmButtonId's default), add 1, code select 2.
        /// </summary>
        internal short ActionsButtonId = BTN_ADD_INDEX;              // Add survey code
        internal short SelectCodeButtonId = BTN_PAGE_1_INDEX;        // Carica codice

        public dlgLineWork() : base(AppBarOptions.None) {}


        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);

            // The layout has to be set before init_variables, which looks up the pager and the
            // indicator inside it.
            this.SetContentView(Resource.Layout.dlg_survey_line_work);

            init_variables();
        }

        // DISTRUZIONE
        protected override void OnDestroy()
        {
            // Fragments are created lazily, so either one may never have been built.
            if (FirstTabFragment != null)
                FirstTabFragment.Dispose();

            if (SecondTabFragment != null)
                SecondTabFragment.Dispose();

            base.OnDestroy();
        }

        // Variables Initialization
        private void init_variables()
        {
            // Strings
            Labels = MIRITIA.LanguageManager.LoadStrings(Resource.Array.str_arr_survey_line_work);

            // MainActivity.AppActivity must already exist when this dialog opens, since the
            // document and line work state come from it.
            Document = MainActivity.AppActivity.Document;
            CurrentLineWork = Document.LineWorkManager.CurrentLineWork;
            RegenerationRequired = false;

            // AppBar
            AppBar.Title = Labels[(int)cStrSurveyLineWork.DlgTitle];
            // BottomBar
            BottomBar.AddButtonWithImage(Resource.Drawable.ic_check);       // Conferma
            BottomBar.AddButtonWithImage(Resource.Drawable.ic_add);                         // Aggiungi commento
            BottomBar.AddButtonWithImage(Resource.Drawable.ic_download);                    // Carica codice
             
            // Registering here routes every bottom bar click to OnBarItemClicked.
            BottomBar.RegisterBarListener(this);

            init_tabs();
        }

        // Tabs Initialization
        private void init_tabs()
        {
            // Tabs
            TabTitles = new String[2];
            TabTitles[0] = "";
            TabTitles[1] = "";
            // Titles are stored by tab constant, so their order follows TAB_TRAVERSE and
            // TAB_BATHY, and the array length of 2 also becomes the adapter's page Count.
            TabTitles[TAB_TRAVERSE] = Labels[(int)cStrSurveyLineWork.Traverse];
            TabTitles[TAB_BATHY] = Labels[(int)cStrSurveyLineWork.Bathy];

            // Page Control
            PageAdapter = new TabPageAdapter(this.SupportFragmentManager, this);

            PageControl = FindViewById<Android.Support.V4.View.ViewPager>(Resource.Id.pager);
            PageControl.Adapter = PageAdapter;

            Indicator = (PageIndicator)FindViewById<TabPageIndicator>(Resource.Id.dlg_survey_line_work_indicator);
            Indicator.SetViewPager(PageControl);

            ((TabPageIndicator)Indicator).SetOnPageChangeListener(this);
        }

        // Gestore del click sui bottoni di primo livello
        public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
        {
            if (position == ConfirmButtonId)
            {
                // Only the traverse fragment's selection is read here; the bathy tab does not
                // affect the multi-code settings.
                Document.LineWorkManager.MultiCodes = FirstTabFragment.adapter.IsSelectionMode;
                // Entry i holds i when item i is checked and -1 otherwise; for three active line
                // works with items 0 and 2 checked this gives [0, -1, 2].
                Document.LineWorkManager.MultiCodesIndex = new int[Document.LineWorkManager.ActiveLineworks.Count];

                for (int i = 0; i < Document.LineWorkManager.ActiveLineworks.Count; ++i)
                {
                    if (FirstTabFragment.adapter.IsChecked(i))
                        Document.LineWorkManager.MultiCodesIndex[i] = i;
                    else Document.LineWorkManager.MultiCodesIndex[i] = -1;
                }

                Document.LineWorkManager.CurrentLineWork = CurrentLineWork;

                Intent oIntent = new Intent();
                // The caller reads PARAM_NEED_REGEN to decide whether to regenerate.
                oIntent.PutExtra(PARAM_NEED_REGEN, RegenerationRequired);

                SetResult(Result.Ok, oIntent);

                Finish();
            }
            else if (position == ActionsButtonId)
                Cmd_AddSurveyCode();
            else if (position == SelectCodeButtonId)
            {
                Intent oIntent = new Intent(this, typeof(SelectSurveyCode));
                StartActivityForResult(oIntent, (int)cRequestSurvey.SelectSurveyCode);
            }
        }

        // Gestore del result da aggiunta codice survey o inserimento commento
        protected override void OnActivityResult(int requestCode, Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // Handles a survey code chosen in a child activity; PARAM_SELECTED_SURVCODE carries a
            // serialized SurveyCode.
            if (requestCode == (int)cRequestSurvey.SurveyCode)
            {
                if (resultCode == Result.Ok && data != null)
                {
                    // Estrae il risultato
                    SurveyCode oSelSurveyCode = data.GetSerializableExtra(SelectSurveyCode.PARAM_SELECTED_SURVCODE) as SurveyCode;

                    // Il codice survey non è in nessuna linea di lavoro attiva
                    if (oSelSurveyCode != null && oSelSurveyCode.Type == SurveyCodeType.DEFAULT)
                    {
                        CurrentLineWork = Document.LineWorkManager.AddLineWork(oSelSurveyCode);

                        FirstTabFragment.adapter.UpdateItems(Document.LineWorkManager.ActiveLineworks);

                        FirstTabFragment.RefreshLineWorks();
                    }
                    else
                    {
                        // Any other case asks the user; when the extracted code is null the prompt
                        // still shows, but MsgConfirmIntern then does nothing because its param is
                        // null.
                        Messages.MessageInformationYesNo(this, AppBar.Title, Labels[(int)cStrSurveyLineWork.MsgExternLW] + MIRITIA.Core.Common.CR +
                                                                            Labels[(int)cStrSurveyLineWork.MsgMakeIntern],
                                                                            MsgConfirmIntern, oSelSurveyCode);

                    }
                }
            }
            else if (requestCode == (int)cRequestSurvey.InsertComment)
            {
                // Both the template dialog and the file dialog report their result under
                // OpenFileActivity.PARAM_SELECTED_FILE.
                if (resultCode == Result.Ok)
                {
                    // Estrae il risultato
                    String sComment = data.GetStringExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_SELECTED_FILE);

                    // Invia il comando
                    Cmd_InsertComment(sComment);
                }
            }
        }

        // PROPRIETS'
        internal bool IsLineworksCommandActive
        {
            get { return Document.LineWorkManager.LineworksCommandActive; }
        }

        // Richiesta di conversione
        private void MsgConfirmIntern(MIRITIA.Messages.DialogButton button, Object param)
        {
            if (param != null)
            {
                SurveyCode oSurveyCode = (SurveyCode)param;

                if (button == Messages.DialogButton.Yes)
                {
                    // Si tratta di un codice survey memorizzato nell'elenco interno dei codici utilizzabili dall'utente 
                    // ma non utilizzato in alcuna linea di lavoro attiva
                    SurveyCode oNewSC;

                    string sDescription;
                    int nOffset;
                    short nColor, nLayer;
                    SurveyCodeType nType;
                    float fMaxOffset;

                    // The out values and bResult are not used further; only FindCode's result
                    // decides whether anything changes.
                    bool bResult = Document.CodeLibrary.GetCodeData(oSurveyCode.Code, out sDescription, out nOffset, out nLayer, out nColor, out nType, out fMaxOffset);

                    // The library entry itself is switched to DEFAULT and saved, so it is treated
                    // as a default code from then on; if FindCode fails nothing happens.
                    if (Document.CodeLibrary.FindCode(oSurveyCode.Code, null, out oNewSC))
                    {
                        oNewSC.Type = SurveyCodeType.DEFAULT;

                        _ = bResult;
                        Document.CodeLibrary.SaveSurveyCodes();

                        // GIS features are saved as well only when the licence enables that
                        // feature.
                        if (LicenseManager.IsFeatureTen())
                            Document.LibraryGIS.SaveGISFeatures();

                        CurrentLineWork = Document.LineWorkManager.AddLineWork(oNewSC);

                        FirstTabFragment.adapter.UpdateItems(Document.LineWorkManager.ActiveLineworks);

                        FirstTabFragment.RefreshLineWorks();
                    }
                }
                else
                {
                    // Passa all'attività genitore il codice survey selezionato che si dovrà impostare                        
                    Intent oOut = new Intent();
                    // On No the dialog closes as Canceled, but still hands the code string to the
                    // caller under PARAM_CODE so the caller can apply it.
                    oOut.PutExtra(PARAM_CODE, ((SurveyCode)param).Code);

                    SetResult(Result.Canceled, oOut);

                    Finish();
                }
            }
        }

        // Visualizza un menu di scelta per l'aggiunta di codici nativi o esterni
        private void Cmd_AddSurveyCode()
        {
            // Crea una lista di elementi cliccabili e la visualizza
            System.Collections.Generic.List<QuickAction> lActions = new System.Collections.Generic.List<QuickAction>();
            // Each action's id is the same enum value as its label index, which is what
            // MenuAddSurveyCode compares nSelected against.
            lActions.Add(new QuickAction(Labels[(int)cStrSurveyLineWork.NextStrings], (long)cStrSurveyLineWork.NextStrings));
            lActions.Add(new QuickAction(Labels[(int)cStrSurveyLineWork.TypedString], (long)cStrSurveyLineWork.TypedString));

            // Mostra il menu scrollabile
            Dialogs.DialogMenuList(this, Labels[(int)cStrSurveyLineWork.Title], lActions, false, true, (int)Resources.GetDimension(Resource.Dimension.app_font_input_string), MenuAddSurveyCode);
        }

        // Gestore cick menu aggiunta codice survey 
        private void MenuAddSurveyCode(int nSelected)
        {
            // Both choices use the InsertComment request code, so OnActivityResult handles their
            // results the same way.
            if (nSelected == (int)cStrSurveyLineWork.NextStrings)
            {
                Intent oIntent = new Intent(this, typeof(dlgLineWorkSaveTemplate));
                StartActivityForResult(oIntent, (int)cRequestSurvey.InsertComment);
            }
            else if (nSelected == (int)cStrSurveyLineWork.TypedString)
            {
                Intent oIntent = new Intent(this, typeof(MIRITIA.FileDialogs.OpenFileActivity));
                // The file dialog opens on the comments file in the document's folder; the cloud
                // folder is the client id and the app folder joined by the platform separator.
                oIntent.PutExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_SELECTED_FILE, System.IO.Path.Combine(System.IO.Path.GetDirectoryName(Document.FileName), SurveyCommon.FILE_COMMENTS));
                oIntent.PutExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_FILTER, SurveyCommon.FILE_ALL_EXT);
                oIntent.PutExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_CLOUD_APPFOLDER, string.Concat(CommandLineInvoker.CloudClientId, System.IO.Path.DirectorySeparatorChar, CommandLineInvoker.AppFolder));

                oIntent.PutExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_EXTENSIONS_DESCR, CommandLineInvoker.CloudClientId);
                oIntent.PutExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_EDITFILE, false);

                StartActivityForResult(oIntent, (int)cRequestSurvey.InsertComment);
            }
        }

        // Passa al frammento il commento selezionato
        private void Cmd_InsertComment(string sMsg)
        {
            // The selected text or file path is loaded by the traverse fragment; the bathy
            // fragment never receives it.
            FirstTabFragment.LoadTemplate(sMsg);
        }

        // Gestione paginatura su page control
        public void OnPageSelected(int iPage)
        {
            // Traverse
            if (iPage == TAB_TRAVERSE)
            {
                if (FirstTabFragment != null)
                {
                    // Inizializza la toolbar giusta
                    if (IsLineworksCommandActive)
                    {
                       BottomBar.SetButtonVisibility(ActionsButtonId, ViewStates.Gone);
                       BottomBar.SetButtonVisibility(SelectCodeButtonId, ViewStates.Gone);
                    }
                    else
                    {
                        BottomBar.SetButtonVisibility(ActionsButtonId, ViewStates.Visible);
                        BottomBar.SetButtonVisibility(SelectCodeButtonId, ViewStates.Visible);
                    }
                }
            }
            else if (iPage == TAB_BATHY && SecondTabFragment != null)
            {
                // The bathy tab never offers add or code-select.
                BottomBar.SetButtonVisibility(ActionsButtonId, ViewStates.Gone);
                BottomBar.SetButtonVisibility(SelectCodeButtonId, ViewStates.Gone);
            }
        }

        public void OnPageScrolled(int p0, float p1, int p2)
        {
        }
        public void OnPageScrollStateChanged(int p0)
        {
        }

        // classe di adattamento del page control
        public class TabPageAdapter : Android.Support.V4.App.FragmentPagerAdapter, TitleProvider
        {
            private dlgLineWork _act;
            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, dlgLineWork activity) : base(fm)
            {
                _act = activity;
            }

            /// <summary>
            /// Fragments are built once and cached on the activity, so later calls and the
            /// activity's own code see the same instance; the traverse one gets true and the bathy
            /// one false.
            /// </summary>
            public override Android.Support.V4.App.Fragment GetItem(int position)
            {
                Android.Support.V4.App.Fragment fragment = null;

                switch (position)
                {
                    case TAB_TRAVERSE:
                        if (_act.FirstTabFragment == null)
                            _act.FirstTabFragment = new LineWorkFragment(_act, true);

                        fragment = _act.FirstTabFragment;
                        break;

                    case TAB_BATHY:
                        if (_act.SecondTabFragment == null)
                            _act.SecondTabFragment = new LineWorkFragment(_act, false);

                        fragment = _act.SecondTabFragment;
                        break;
                }

                return fragment;
            }

            public override int Count
            { 
                // Page count follows TabTitles, so adding a tab means extending both the array and
                // this switch.
                get { return _act.TabTitles.Length; } 
            }

            public string GetTitle(int position)
            {
                // The modulo keeps any position inside the title array, and titles are shown
                // upper-cased.
                return _act.TabTitles[position % _act.TabTitles.Length].ToUpper();
            }

            public Boolean IsVisible(int position)
            {
                return true;
            }

            // Resetta il pager
            public override int GetItemPosition(Java.Lang.Object p0)
            {
                // PositionNone tells the pager every current fragment has changed, so after a
                // data-set change notification it removes and rebuilds its pages.
                return PositionNone;
            }
        }
    }
}
