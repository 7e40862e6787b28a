/*
 * Hosts a paged screen for choosing a survey code: a list page plus, when paging is allowed, three
 * quick-code pages, whose fragments the nested adapter builds on demand and stores in this
 * activity's fields. OnCreate reads the incoming code and the paging flag from the intent, then
 * builds the tab pager. From then on, the indicator's current page decides which fragment each
 * bottom-bar click, activity result and page change acts on. Every page change or resume rebuilds
 * the bottom bar through MenuQcode and shows or hides the soft keyboard for the list page's code
 * input. The last shown page is kept in a static field, so the next paged instance opens on it.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Android.Graphics;
using Android.Text;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using XPAD;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Survey
{
    [Activity(Label = "SelectSurveyCode")]
    public partial class SelectSurveyCode : BaseTabFormActivity, ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener
    {
        /// <summary>
        /// Intent extra key for a SurveyCode, read both from the launching intent in OnCreate and
        /// from the quick-code result data in OnActivityResult.
        /// </summary>
        public const String PARAM_SELECTED_SURVCODE = "SELECTED_CODE";
        /// <summary>
        /// Intent extra key for the paging flag; OnCreate defaults it to true, so a caller must
        /// pass false to get the list page alone.
        /// </summary>
        public const String PARAM_QCODE_VISIBLE = "_qcodeVisible";
        public const String PARAM_QUICKCODE = "return";

        #region atributos privados
        internal const short ResultSurveySelected = 100;
        internal const short ResultCodeUpdated = 101;
        // The request of a quick-code page that picks the code for one of its slots.
        internal const short EDIT_QCODE_ACTIVITY = 102;
        // The ten quick-code slots spread over the three quick-code pages.
        internal const int QCodesPerPage = 4;
        #endregion

        #region variables de instancia
        /// <summary>
        /// Each of these stays null until the nested adapter first builds its page; they are
        /// disposed in OnDestroy.
        /// </summary>
        internal SelectSurveyCode_ListFragment CodeListFragment;
        internal SelectSurveyCode_QCodeFragment UsedCodesFragment;
        internal SelectSurveyCode_QCodeFragment UnusedCodesFragment;
        internal SelectSurveyCode_QCodeFragment ExtraCodesFragment;
        /// <summary>
        /// Tab titles, whose length is also the adapter's page count; CreateViewPager replaces this
        /// array with one or four titles before the adapter is attached.
        /// </summary>
        private string[] m_FragmentTitles = new string[4];

        private Surveying.CommandLineInvoker m_Document;
        internal string[] LocalizedStrings;
        /// <summary>
        /// Null when the extra is missing or is not a SurveyCode, because of the as-cast.
        /// </summary>
        internal SurveyCode SelectedSurveyCode;
        /// <summary>
        /// When false, only the list page exists, swiping is disabled, the indicator is hidden, and
        /// the saved page index is neither restored nor stored.
        /// </summary>
        internal bool AllowPaging;
        /// <summary>
        /// Static, so the index saved in OnDestroy outlives this instance and is applied by the
        /// next instance's pager setup, e.g. leaving on page 2 reopens on page 2.
        /// </summary>
        private static int SelectedPanel = 0;
        #endregion

        #region  Constantes de SurveyCodesFragments
        /// <summary>
        /// Page indexes in tab order; they match the positions the adapter maps to fragments and
        /// the values of the indicator's CurrentPage.
        /// </summary>
        private const short FS_LIST = 0;
        private const short FS_QCODE_MANT = 1;
        private const short FS_QCODE_SPRE = 2;
        private const short FS_QCODE_POST = 3;
        #endregion

        #region  Constantes de SurveyCodesMenus
        /// <summary>
        /// Button positions on the list page's bottom bar, in the order MenuQcode adds them: Back,
        /// Sort, then GPS.
        /// </summary>
        private const short OBTYPE_BACKBUTTON = 0;
        private const short OBTYPE_ORDERLIST = 1;
        private const short OBTYPE_LINKJOB = 2;
        #endregion

        #region Constantes de MenuQcode
        /// <summary>
        /// Button positions on a quick-code page's bottom bar, where MenuQcode always adds Back
        /// first and Save second.
        /// </summary>
        private const short OBIND_BACK = 0;
        private const short OBIND_SAVE = 1;
        #endregion

        #region Constantes de OnPageSelected
        private const short OPEN_SOFT_KEYBOARD = 1;
        #endregion

        public SelectSurveyCode() : base(AppBarOptions.None)
        {

        }
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            LocalizedStrings = LanguageManager.LoadStrings("SURVEY");
            SetContentView(Resource.Layout.SelectSurveyCode);
          
            SelectedSurveyCode = Intent.GetSerializableExtra(PARAM_SELECTED_SURVCODE) as SurveyCode;
            // Must be read before CreateView, which builds one or four tabs from it.
            AllowPaging = Intent.GetBooleanExtra(PARAM_QCODE_VISIBLE, true);
            // The document's code list is shared; the sort actions reorder it in place.
            m_Document = MainActivity.AppActivity.Document;
            CreateView();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // A quick-code page asked for a code for one of its slots; the picked code goes to
            // whichever quick-code page is showing when the result arrives.
            if (requestCode == EDIT_QCODE_ACTIVITY && resultCode == Result.Ok)
            {
                SurveyCode code = data.GetSerializableExtra(PARAM_SELECTED_SURVCODE) as SurveyCode;
                SelectSurveyCode_SetSurveyCode(code);
            }
            else if (requestCode == JobSurveyDataActivity.CALL_QUICK_CODE)
            {
                // Return from the GPS survey-data screen, whatever its result code: the list page
                // and the first quick-code page reload each other as well as themselves, while
                // pages 2 and 3 reload only themselves.
                int panel = ((TabPageIndicator)Indicator).CurrentPage;
                if (panel == 0 && CodeListFragment != null)
                {
                    CodeListFragment.FillData();
                    if (UsedCodesFragment != null)
                        UsedCodesFragment.FillData();
                }
                else if (panel == 1 && UsedCodesFragment != null)
                {
                    UsedCodesFragment.FillData();
                    if (CodeListFragment != null)
                        CodeListFragment.FillData();
                }
                else if (panel == 2 && UnusedCodesFragment != null)
                    UnusedCodesFragment.FillData();
                else if (panel == 3 && ExtraCodesFragment != null)
                    ExtraCodesFragment.FillData();
            }
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            #region  Barra inferior
            // Only the bottom bar is handled, and the same position means different buttons
            // depending on the current page.
            if (sender == BottomBar)
            {
                int panel = ((TabPageIndicator)Indicator).CurrentPage;

                switch (panel)
                {
                    #region panel de la lista de códigos
                    case (int)FS_LIST:
                        switch (position)
                        {
                            case OBTYPE_BACKBUTTON:
                                SetResult(Result.Canceled);
                                Finish();
                                break;
                            case OBTYPE_ORDERLIST:
                                // The sort menu always offers the alphabetical and by-use orders,
                                // and adds the GPS data entry only when the main activity enables
                                // it; the chosen index goes to SurveyCodes_PopupSourceOnClick.
                                List<QuickAction> lstQuickActions = new List<QuickAction>();
                                lstQuickActions.Add(new QuickAction(LocalizedStrings[12], 0));
                                lstQuickActions.Add(new QuickAction(LocalizedStrings[13], 1));
                                if (MainActivity.AppActivity.JobSurveyDataEnabled())
                                    lstQuickActions.Add(new QuickAction(LocalizedStrings[26], 2));
                                Dialogs.DialogMenuList(this, LocalizedStrings[27], lstQuickActions, false, true, Resources.GetDimensionPixelSize(Resource.Dimension.listpopup_width), new Dialogs.DialogMenuListItemClick(SurveyCodes_PopupSourceOnClick));
                                break;
                        }
                        break;
                    #endregion

                    #region paneles de introducción rápida de códigos
                    case (int)FS_QCODE_MANT:
                    case (int)FS_QCODE_SPRE:
                    case (int)FS_QCODE_POST:

                        SelectSurveyCode_QCodeFragment fragment = null;
                        if (panel == FS_QCODE_MANT)
                            fragment = UsedCodesFragment;
                        else if (panel == FS_QCODE_SPRE)
                            fragment = UnusedCodesFragment;
                        else if (panel == FS_QCODE_POST)
                            fragment = ExtraCodesFragment;

                        // In mode 0, Back leaves the screen as Canceled and Save calls
                        // ShowModeWarning; in any other mode both buttons call it, then Back calls
                        // Refresh and Save calls PersistPageCodes.
                        if (fragment.Mode == 0)
                        {
                            switch (position)
                            {
                                case OBIND_BACK:
                                    SetResult(Result.Canceled);
                                    Finish();
                                    break;
                                case OBIND_SAVE:
                                    fragment.ShowModeWarning();
                                    // MenuQcode runs after ShowModeWarning, so the bar is built
                                    // from the fragment's Mode as it stands after that call.
                                    MenuQcode(panel);
                                    break;
                            }
                        }
                        else
                        {
                            switch (position)
                            {
                                case OBIND_BACK:
                                    fragment.ShowModeWarning();
                                    MenuQcode(panel);
                                    fragment.Refresh();
                                    break;
                                case OBIND_SAVE:
                                    fragment.ShowModeWarning();
                                    MenuQcode(panel);
                                    fragment.PersistPageCodes();
                                    break;
                            }
                        }
                        break;
                    #endregion
                }
            }
            #endregion
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Only a paged instance stores its page; a list-only instance leaves the previous
            // index for the next paged one.
            if (AllowPaging)
                SelectedPanel = ((TabPageIndicator)Indicator).CurrentPage;
            if (CodeListFragment != null) CodeListFragment.Dispose();
            if (UsedCodesFragment != null) UsedCodesFragment.Dispose();
            if (UnusedCodesFragment != null) UnusedCodesFragment.Dispose();
            if (ExtraCodesFragment != null) ExtraCodesFragment.Dispose();
        }

        protected override void OnPause()
        {
            base.OnPause();
            // Nothing is done if the list page was never built; otherwise it is paused, its input
            // loses focus, and the window keyboard mode is set to hidden.
            if (CodeListFragment != null)
            {
                CodeListFragment.OnPause();
                CodeListFragment.CodeInput.ClearFocus();

                // Cerramos el teclado
                Window.SetSoftInputMode(SoftInput.StateHidden);
            }
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The keyboard follows the current page: the list page focuses its code input, and on
            // a tablet in portrait it also resizes the window and forces the keyboard open; other
            // pages clear focus and hide it.
            int panel = ((TabPageIndicator)Indicator).CurrentPage;
            if (CodeListFragment != null)
            {
                if (panel == FS_LIST)
                {
                    if (Utils.IsTablet(this) && !Utils.IsLandscape(this))
                    {
                        Window.SetSoftInputMode(SoftInput.AdjustResize);
                        bool b1 = ((Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService)).ShowSoftInput(CodeListFragment.CodeInput, Android.Views.InputMethods.ShowFlags.Forced);
                    }
                    CodeListFragment.CodeInput.RequestFocus();
                }
                else
                {
                    Window.SetSoftInputMode(SoftInput.StateHidden);
                    CodeListFragment.CodeInput.ClearFocus();
                    // The keyboard is hidden twice, first with ImplicitOnly and then with
                    // NotAlways.
                    bool b2 = ((Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(CodeListFragment.CodeInput.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.ImplicitOnly);
                    bool b3 = ((Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(CodeListFragment.CodeInput.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.NotAlways);
                }
            }
            else if (Utils.IsTablet(this))
            {
                // With no list page built, only the window mode is set: tablets keep the keyboard
                // hidden in landscape and resize in portrait, while phones just hide it.
                if (Utils.IsLandscape(this))
                    Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);
                else
                    Window.SetSoftInputMode(SoftInput.AdjustResize);
            }
            else
                Window.SetSoftInputMode(SoftInput.StateHidden);

            // The bar is rebuilt on every resume to match the current page and its mode.
            MenuQcode(panel);
        }

        #region SelectSurveyCodes_CreateView
        private void CreateView()
        {
            // These first buttons are temporary, because MenuQcode clears and replaces them on
            // resume and on each page change.
            AppBar.Title = LocalizedStrings[8];
            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.AddButton(BottomBarButton.Option);
            BottomBar.AddButton(BottomBarButton.Add);
            BottomBar.RegisterBarListener(this);

            SelectSurveyCodes_CreateViewPager();
        }

        private void MenuQcode(int iPanel)
        {
            // The bar always ends with three buttons: Back, Sort and GPS on the list page, or
            // Back, Save and then Survey in mode 0 or Delete in any other mode or before the
            // fragment exists.
            BottomBar.Clear();
            if (iPanel == 0) // Menu de la pestaña: LISTA
            {
                BottomBar.AddButton(BottomBarButton.Back);
                BottomBar.AddButton(BottomBarButton.Sort);
                BottomBar.AddButton(BottomBarButton.GPS);
            }
            else // Menus para los otros POSICIONES
            {
                SelectSurveyCode_QCodeFragment fragment = null;
                if (iPanel == FS_QCODE_MANT)
                    fragment = UsedCodesFragment;
                else if (iPanel == FS_QCODE_SPRE)
                    fragment = UnusedCodesFragment;
                else if (iPanel == FS_QCODE_POST)
                    fragment = ExtraCodesFragment;

                if (fragment == null)   //si no esta instanciado el panel 
                {
                    BottomBar.AddButton(BottomBarButton.Back);
                    BottomBar.AddButton(BottomBarButton.Save);
                    BottomBar.AddButton(BottomBarButton.Delete);
                }
                else if (fragment.Mode == 0)
                {
                        BottomBar.AddButton(BottomBarButton.Back);
                        BottomBar.AddButton(BottomBarButton.Save);
                        BottomBar.AddButton(BottomBarButton.Survey);
                }
                else
                {
                    BottomBar.AddButton(BottomBarButton.Back);
                    BottomBar.AddButton(BottomBarButton.Save);
                    BottomBar.AddButton(BottomBarButton.Delete);
                }
            }
        }

        private void SelectSurveyCode_SetSurveyCode(SurveyCode code)
        {
            // Only pages 1 to 3 take the code, and a result arriving on the list page is ignored;
            // e.g. with page 2 showing, UnusedCodesFragment.ReplaceCode receives it.
            int panel = ((TabPageIndicator)Indicator).CurrentPage;
            switch (panel)
            {
                default:
                    break;
                case 1: UsedCodesFragment.ReplaceCode(code);
                    break;
                case 2: UnusedCodesFragment.ReplaceCode(code);
                    break;
                case 3: ExtraCodesFragment.ReplaceCode(code);
                    break;
            }
        }

        private void SelectSurveyCodes_CreateViewPager()
        {
            // Creamos los tabs dependiendo de si se muestra o no el indicator
            if (AllowPaging)
                m_FragmentTitles = new[] { LocalizedStrings[34], LocalizedStrings[9], LocalizedStrings[10], LocalizedStrings[11] };
            else
                m_FragmentTitles = new[] { LocalizedStrings[34] };
                

            // Creamos el adapatador de las páginas
            PageAdapter = new TabPageAdapter(SupportFragmentManager, this);

            // buscamos el pageControl del xml
            PageControl = FindViewById<AdvanceViewPager>(Resource.Id.SurveyCodesViewPager);
            // The adapter's count comes from m_FragmentTitles, so the titles are set above before
            // this assignment.
            PageControl.Adapter = PageAdapter;

            // si el visor de tabs no esta visible, deshabilitamos el arrastre del advanceViewPager
            ((AdvanceViewPager)PageControl).PagerEnabled = AllowPaging;

            // Enlazamos el indicador con el control
            Indicator = FindViewById<TabPageIndicator>(Resource.Id.SurveyCodesTabPageIndicator);
            // This activity is registered below as the indicator's page-change listener, so
            // OnPageSelected is reached through the indicator.
            Indicator.SetViewPager(PageControl);

            if (AllowPaging)
                ((TabPageIndicator)Indicator).Visibility = ViewStates.Visible;
            else
                ((TabPageIndicator)Indicator).Visibility = ViewStates.Gone;

            ((TabPageIndicator)Indicator).SetOnPageChangeListener(this);

            // Seleccionamos la página activa
            if (AllowPaging)
                ((TabPageIndicator)Indicator).SetCurrentItem(SelectedPanel);
        }
        #endregion

        #region IOnPageChangeListener
        /// <summary>
        /// se dispara cuando se cambia de página en el ViewPager
        /// </summary>
        /// <param name="iPage"></param>
        public void OnPageSelected(int iPage)
        {
            // On the list page the code input takes focus, and the keyboard is forced open only on
            // tablets in portrait; any other page drops that focus and hides the keyboard.
            if (iPage == FS_LIST)
            {
                if (CodeListFragment != null)
                {
                    CodeListFragment.CodeInput.RequestFocus();
                    if (!Utils.IsLandscape(this))
                    {
                        if (Utils.IsTablet(this))
                        {
                            ((Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService)).ShowSoftInput(CodeListFragment.CodeInput, Android.Views.InputMethods.ShowFlags.Forced);
                        }
                    }
                }
            }
            else 
            {
                if (CodeListFragment != null)
                {
                    CodeListFragment.CodeInput.ClearFocus();
                    bool b1 = ((Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(CodeListFragment.CodeInput.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.ImplicitOnly);
                    bool b2 = ((Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(CodeListFragment.CodeInput.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.NotAlways);
                }
            }
            // In landscape the keyboard is hidden on every page, overriding the focus request the
            // list page made above.
            if (Utils.IsLandscape(this))
            {
                Window.SetSoftInputMode(SoftInput.StateAlwaysHidden);
                if (CodeListFragment != null)
                {
                    bool b1 = ((Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(CodeListFragment.CodeInput.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.ImplicitOnly);
                    bool b2 = ((Android.Views.InputMethods.InputMethodManager)GetSystemService(Context.InputMethodService)).HideSoftInputFromWindow(CodeListFragment.CodeInput.WindowToken, Android.Views.InputMethods.HideSoftInputFlags.NotAlways);
                }
            }
            // Finally the bar is rebuilt for the newly selected page.
            MenuQcode(iPage);
        }
        /// <summary>
        /// The listener interface requires this; scrolling needs no handling here.
        /// </summary>
        public void OnPageScrolled(int p0, float p1, int p2)
        {
        }
        public void OnPageScrollStateChanged(int p0)
        {
        }
        #endregion

        #region Métodos Auxiliares
        /// <summary>
        /// Indexes 0 and 1 sort the shared code list in place, alphabetically or by use, and then
        /// clear the list adapter's selection. Index 2 opens the GPS survey-data screen, whose
        /// return OnActivityResult handles by reloading pages.
        /// </summary>
        private void SurveyCodes_PopupSourceOnClick(int menuId)
        {
            switch (menuId)
            {
                case 0:
                    IComparer<SurveyCode> sortAlpha = new SurveyCodesAlphaSortClass();
                    m_Document.CodeLibrary.CodesList.Sort(sortAlpha);
                    // The selection is cleared after reordering, since its positions now hold
                    // other codes.
                    CodeListFragment.Adapter.ClearSelection();
                    break;
                case 1:
                    IComparer<SurveyCode> sortUsed = new SurveyCodesUsedSortClass();
                    m_Document.CodeLibrary.CodesList.Sort(sortUsed);
                    CodeListFragment.Adapter.ClearSelection();
                    break;
                case 2:
                    Intent intent = new Intent(this, typeof(JobSurveyDataActivity));
                    intent.PutExtra("gpsmode", ActivityGPSData.GPS_DIRECT);
                    StartActivityForResult(intent, JobSurveyDataActivity.CALL_QUICK_CODE);
                    break;
            }
        }
        #endregion 
    }
}
