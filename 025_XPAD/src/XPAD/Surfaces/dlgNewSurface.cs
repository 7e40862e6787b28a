/*
 * Runs an Android screen that collects settings over a tabbed pager, then builds a surface from
 * survey points and saves it to the open project. The pager adapter creates the page fragments on
 * demand and stores them in this activity's fields, and the fragments and the activity share
 * SelectedPoints, Breaklines and Boundaries. Bottom-bar clicks drive page changes, list actions
 * and saving. SaveSurface checks the inputs, fills a new TSurface from the properties page and
 * either builds it under a progress dialog or hands off directly. OnBuildCompleted then stores the
 * surface and closes the screen. Screens started from here report back through OnActivityResult,
 * which adds points or reloads parameter lists.
 */
namespace XPAD.Surfaces {
    
    
    [global::Android.App.ActivityAttribute(Label="dlgNewSurface")]
    public class dlgNewSurface : MIRITIA.Components.UI.BaseTabFormActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, global::Android.Support.V4.View.ViewPager.IOnPageChangeListener {
        
        /// <summary>
        /// The app bar options passed to the base form come from the resource integer table, cast
        /// to the options enum.
        /// </summary>
        public dlgNewSurface() : 
                base(((global::MIRITIA.Components.UI.AppBarOptions)(Surveying.ResourceStrings.GetInt(274045)))) {
        }
        
        private const short TabProperties = 0x0000;
        
        private const short TabParameters = 0x0001;
        
        private const short TabItems = 0x0002;

        private const short ListPoints = 0x0000;
        
        private const short ListBreaklines = 0x0001;
        
        private const short ListBoundaries = 0x0002;

        internal const short ResultOk = 0x0001;
        
        internal const short ResultCancel = 0x0002;
        
        internal const short ResultCadSelected = 0x0003;
        
        internal const short ResultSurveySelected = 0x0004;

        internal const short ActionAddPoints = 0x0003;

        internal const short ActionAddCad = 0x0004;

        private const short ActionClearAll = 0x0005;
        
        /// <summary>
        /// Filled by InitializePages. Its length is the page count that TabPageAdapter.Count
        /// reports, and GetTitle indexes it modulo that length, so it must be set before the
        /// adapter is queried.
        /// </summary>
        private string[] TabTitles;

        internal const short PageStyleOne = 0x0001;
        
        internal const short PageStyleTwo = 0x0002;
        
        internal const short PageStyleThree = 0x0003;
        
        internal const short PageStyleFour = 0x0004;

        /// <summary>
        /// Assigned only by TabPageAdapter.GetItem or InstantiateItem, so it stays null until the
        /// pager creates or restores page 0. SaveSurface and OnColorSelected read its inputs
        /// directly.
        /// </summary>
        internal dlgNewSurface_PropFragment PropertiesFragment;
        
        /// <summary>
        /// Read by SaveSurface for the separator switch and first list input, and refreshed from
        /// OnActivityResult, ClearSelection and backward navigation.
        /// </summary>
        internal dlgNewSurface_ParamFragment ParametersFragment;
        
        /// <summary>
        /// Receives temporary points from the screens started here and carries out the move and
        /// quick-action buttons of the bottom bar.
        /// </summary>
        internal dlgNewSurface_ListFragment ItemsFragment;

        /// <summary>
        /// Localized string table loaded in OnCreate. Every title, caption and message in this
        /// class is looked up in it by a resource-table index.
        /// </summary>
        internal string[] Labels;
        
        /// <summary>
        /// The main activity's open document. The survey points, the database and the surface lists
        /// used below are all reached through it.
        /// </summary>
        internal Surveying.CommandLineInvoker Project;
        
        internal MIRITIA.Components.UI.ColorDialog ColorPicker;
        
        /// <summary>
        /// Created only in SaveSurface after the checks pass. BuildSurfaceTask and OnBuildCompleted
        /// both work on this same instance.
        /// </summary>
        internal TSurface Surface;
        
        /// <summary>
        /// Points the surface is built from. CollectTopoPoints appends to it without clearing,
        /// ClearSelection empties it, and SaveSurface checks its count unless the separator switch
        /// is on.
        /// </summary>
        internal global::System.Collections.Generic.List<XPAD.Survey.TTopoPoint> SelectedPoints;
        
        /// <summary>
        /// Passed unchanged to TSurface.BuildSurface along with SelectedPoints and Boundaries. This
        /// class only creates it.
        /// </summary>
        internal global::System.Collections.ArrayList Breaklines;
        
        internal global::System.Collections.ArrayList Boundaries;

        /// <summary>
        /// The order matters: Labels must be loaded and the layout set before InitializeControls,
        /// which reads Labels and looks up the pager and indicator views by id.
        /// </summary>
        protected override void OnCreate(global::Android.OS.Bundle bundle) {
            base.OnCreate(bundle);
            // Project is dereferenced later by CollectTopoPoints, BuildSurfaceTask and
            // OnBuildCompleted, so the main activity must already hold a document.
            Project = MainActivity.AppActivity.Document;
            Labels = global::MIRITIA.LanguageManager.LoadStrings(Surveying.ResourceStrings.GetInt(273481));
            this.SetContentView(Surveying.ResourceStrings.GetInt(273485));
            InitializeControls();
        }

        /// <summary>
        /// Disposes the managed peer of each fragment the pager created. A page that was never
        /// instantiated leaves its field null, hence the checks.
        /// </summary>
        protected override void OnDestroy() {
            base.OnDestroy();
            if (!(PropertiesFragment == null)) {
                ((global::Java.Lang.Object)(PropertiesFragment)).Dispose();
            }
            if (!(ParametersFragment == null)) {
                ((global::Java.Lang.Object)(ParametersFragment)).Dispose();
            }
            if (!(ItemsFragment == null)) {
                ((global::Java.Lang.Object)(ItemsFragment)).Dispose();
            }
        }
        
        /// <summary>
        /// Only clicks from BottomBar are handled. Positions 0 to 2 navigate or save on any page.
        /// Positions 3 to 5 act only when the current page equals a resource-table value, and are
        /// ignored otherwise.
        /// </summary>
        public void OnBarItemClicked(global::MIRITIA.Components.UI.ToolBar sender, int position) {
            if (sender == BottomBar) {
                int button = position;
                switch (button) {
                case 0:
                    this.GoToPreviousPage();
                    break;
                case 1:
                    this.GoToNextPage();
                    break;
                case 2:
                    this.SaveSurface();
                    break;
                case 3:
                case 4:
                    // Both positions 3 and 4 reach this branch. MoveSelectedItem gets true only
                    // for the position equal to the resource value, so the two buttons differ just
                    // in that flag.
                    if ((this.GetCurrentPage() == Surveying.ResourceStrings.GetInt(273489))) {
                        this.ItemsFragment.MoveSelectedItem((position == Surveying.ResourceStrings.GetInt(273493)));
                    }
                    break;
                case 5:
                    if ((this.GetCurrentPage() == Surveying.ResourceStrings.GetInt(273497))) {
                        // Menu clicks go straight to ItemsFragment.DispatchToolbarAction, so the
                        // action ids built in ShowQuickActionMenu are interpreted there.
                        this.ShowQuickActionMenu(Labels[Surveying.ResourceStrings.GetInt(273501)], new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(this.ItemsFragment.DispatchToolbarAction));
                    }
                    break;
                }
            }
        }
        
        /// <summary>
        /// Dispatches on request code, then result code, both compared against resource-table
        /// values. The first two branches do the same work for different request codes. The last
        /// two reload the second or third list of the parameters page. Any code or result that
        /// matches nothing is ignored.
        /// </summary>
        protected override void OnActivityResult(int requestCode, global::Android.App.Result resultCode, global::Android.Content.Intent data) {
            base.OnActivityResult(requestCode, resultCode, data);
            if ((requestCode == Surveying.ResourceStrings.GetInt(273505))) {
                if ((((int)(resultCode)) == Surveying.ResourceStrings.GetInt(273509))) {
                    // While the items page has not been created, the returned result is dropped
                    // without adding points.
                    if ((ItemsFragment != null)) {
                        ItemsFragment.AddTempPoints();
                        if ((this.GetCurrentPage() == Surveying.ResourceStrings.GetInt(273513))) {
                            this.ShowListPage();
                        }
                    }
                }
            }
            else {
                if ((requestCode == Surveying.ResourceStrings.GetInt(273517))) {
                    if ((((int)(resultCode)) == Surveying.ResourceStrings.GetInt(273521))) {
                        if ((ItemsFragment != null)) {
                            ItemsFragment.AddTempPoints();
                            if ((this.GetCurrentPage() == Surveying.ResourceStrings.GetInt(273525))) {
                                this.ShowListPage();
                            }
                        }
                    }
                }
                else {
                    if ((requestCode == Surveying.ResourceStrings.GetInt(273529))) {
                        if ((((int)(resultCode)) == Surveying.ResourceStrings.GetInt(273533))) {
                            ParametersFragment.LoadSecondListFromModel();
                        }
                    }
                    else {
                        if ((requestCode == Surveying.ResourceStrings.GetInt(273537))) {
                            if ((((int)(resultCode)) == Surveying.ResourceStrings.GetInt(273541))) {
                                ParametersFragment.LoadThirdListFromModel();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the bottom bar, sets the first visibility of four buttons and registers this
        /// activity so OnBarItemClicked gets the clicks. It then wires the color dialog and creates
        /// the shared collections. InitializePages runs last.
        /// </summary>
        private void InitializeControls() {
            AppBar.Title = Labels[Surveying.ResourceStrings.GetInt(273545)];
            BottomBar.AddButton(((global::MIRITIA.Components.UI.BottomBarButton)(Surveying.ResourceStrings.GetInt(273549))));
            BottomBar.AddButton(((global::MIRITIA.Components.UI.BottomBarButton)(Surveying.ResourceStrings.GetInt(273553))));
            BottomBar.AddButton(((global::MIRITIA.Components.UI.BottomBarButton)(Surveying.ResourceStrings.GetInt(273557))));
            BottomBar.AddButton(((global::MIRITIA.Components.UI.BottomBarButton)(Surveying.ResourceStrings.GetInt(273561))));
            // The last three buttons also get caption text from Labels. The first four are added
            // with only a button kind.
            BottomBar.AddButton(((global::MIRITIA.Components.UI.BottomBarButton)(Surveying.ResourceStrings.GetInt(273565))), Labels[Surveying.ResourceStrings.GetInt(273569)]);
            BottomBar.AddButton(((global::MIRITIA.Components.UI.BottomBarButton)(Surveying.ResourceStrings.GetInt(273573))), Labels[Surveying.ResourceStrings.GetInt(273577)]);
            BottomBar.AddButton(((global::MIRITIA.Components.UI.BottomBarButton)(Surveying.ResourceStrings.GetInt(273581))), Labels[Surveying.ResourceStrings.GetInt(273585)]);
            ((global::MIRITIA.Components.UI.ToolBar)(BottomBar)).SetButtonVisibility(Surveying.ResourceStrings.GetInt(273589), ((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(273593))));
            ((global::MIRITIA.Components.UI.ToolBar)(BottomBar)).SetButtonVisibility(Surveying.ResourceStrings.GetInt(273597), ((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(273601))));
            ((global::MIRITIA.Components.UI.ToolBar)(BottomBar)).SetButtonVisibility(Surveying.ResourceStrings.GetInt(273605), ((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(273609))));
            ((global::MIRITIA.Components.UI.ToolBar)(BottomBar)).SetButtonVisibility(Surveying.ResourceStrings.GetInt(273613), ((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(273617))));
            ((global::MIRITIA.Components.UI.ToolBar)(BottomBar)).RegisterBarListener(((global::MIRITIA.Components.UI.ToolBar.IOnBarListener)(this)));
            // The dialog's drawable and its integer setting both come from the resource table, and
            // its selection is routed to OnColorSelected.
            ColorPicker = new global::MIRITIA.Components.UI.ColorDialog(((global::Android.App.Activity)(this)), this.Resources.GetDrawable(Surveying.ResourceStrings.GetInt(273621)), Surveying.ResourceStrings.GetInt(273625));
            ColorPicker.OnSelectedColor += this.OnColorSelected;
            // Created here, before InitializePages, so the lists exist before any page fragment
            // can be made.
            SelectedPoints = new global::System.Collections.Generic.List<XPAD.Survey.TTopoPoint>();
            Breaklines = new global::System.Collections.ArrayList();
            Boundaries = new global::System.Collections.ArrayList();
            InitializePages();
        }
        
        /// <summary>
        /// Applies the picked color only while the pager shows page 0. The int is narrowed to short
        /// unchecked, keeping its low 16 bits: 0x12345 becomes 0x2345. SaveSurface later copies
        /// this value into the surface.
        /// </summary>
        private void OnColorSelected(int color) {
            if ((PageControl.CurrentItem == 0)) {
                PropertiesFragment.colorInput.Color = ((short)(color));
            }
        }
        
        /// <summary>
        /// Builds four quick actions whose captions come from Labels and whose ids are resource
        /// integers widened to long. Those ids are what the click callback receives. The dimension
        /// resource is converted to pixels and truncated to int before it is passed on.
        /// </summary>
        internal void ShowQuickActionMenu(string title, MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick onItemClick) {
            global::System.Collections.Generic.List<MIRITIA.Components.UI.QuickAction> actions = new global::System.Collections.Generic.List<MIRITIA.Components.UI.QuickAction>();
            actions.Add(new MIRITIA.Components.UI.QuickAction(Labels[Surveying.ResourceStrings.GetInt(273629)], ((long)(Surveying.ResourceStrings.GetInt(273633)))));
            actions.Add(new MIRITIA.Components.UI.QuickAction(Labels[Surveying.ResourceStrings.GetInt(273637)], ((long)(Surveying.ResourceStrings.GetInt(273641)))));
            actions.Add(new MIRITIA.Components.UI.QuickAction(Labels[Surveying.ResourceStrings.GetInt(273645)], ((long)(Surveying.ResourceStrings.GetInt(273649)))));
            actions.Add(new MIRITIA.Components.UI.QuickAction(Labels[Surveying.ResourceStrings.GetInt(273653)], ((long)(Surveying.ResourceStrings.GetInt(273657)))));
            MIRITIA.Components.UI.Dialogs.DialogMenuList(((global::Android.Content.Context)(this)), title, actions, (Surveying.ResourceStrings.GetInt(273661)) != 0, (Surveying.ResourceStrings.GetInt(273665)) != 0, ((int)(this.Resources.GetDimension(Surveying.ResourceStrings.GetInt(273669))))
                        , onItemClick);
        }
        
        /// <summary>
        /// Walks the survey's points downward, with start offset, step and lower bound taken from
        /// the resource table. It appends each point whose type differs from two excluded values
        /// and that is not yet in SelectedPoints, so calling it again adds no duplicates. Because
        /// IndexOf is a linear search, the cost grows with the survey size times the selection
        /// size.
        /// </summary>
        internal void CollectTopoPoints() {
            {
                XPAD.Survey.TTopoPoint point;
                for (int i = (Project.Survey.TopoPoints.Count - Surveying.ResourceStrings.GetInt(273673)); (i >= Surveying.ResourceStrings.GetInt(273693)); i = (i - Surveying.ResourceStrings.GetInt(273689))) {
                    // TopoPoints is indexed untyped. An item that is not a TTopoPoint makes this
                    // cast throw InvalidCastException.
                    point = ((XPAD.Survey.TTopoPoint)(Project.Survey.TopoPoints[i]));
                    if ((((int)(point.PointType)) != Surveying.ResourceStrings.GetInt(273677))) {
                        if ((((int)(point.PointType)) != Surveying.ResourceStrings.GetInt(273681))) {
                            if ((SelectedPoints.IndexOf(point) < Surveying.ResourceStrings.GetInt(273685))) {
                                SelectedPoints.Add(point);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Starts the survey data screen with a short extra under a key from ExtraKeys. Its result
        /// returns through OnActivityResult with the request code given here.
        /// </summary>
        internal void StartSurveyDataActivity() {
            global::Android.Content.Intent intent = new global::Android.Content.Intent(((global::Android.Content.Context)(this)), typeof(XPAD.Survey.JobSurveyDataActivity));
            intent.PutExtra(Surveying.ExtraKeys.GetString2(445), ((short)(Surveying.ResourceStrings.GetInt(273697))));
            this.StartActivityForResult(intent, Surveying.ResourceStrings.GetInt(273701));
        }

        /// <summary>
        /// Same pattern as StartSurveyDataActivity, for the CAD screen with its own extra key and
        /// request code.
        /// </summary>
        internal void StartCadActivity() {
            global::Android.Content.Intent intent = new global::Android.Content.Intent(((global::Android.Content.Context)(this)), typeof(XPAD.CAD.XCad4DActivity));
            intent.PutExtra(Surveying.ExtraKeys.GetString2(8854), ((short)(Surveying.ResourceStrings.GetInt(273705))));
            this.StartActivityForResult(intent, Surveying.ResourceStrings.GetInt(273709));
        }
        
        /// <summary>
        /// Empties SelectedPoints, then refreshes the fragment on screen if the current page
        /// matches one of two resource values. The parameters page updates its count and the items
        /// page resets its selection. On any other page only the list is cleared.
        /// </summary>
        internal void ClearSelection() {
            SelectedPoints.Clear();
            if ((this.GetCurrentPage() == Surveying.ResourceStrings.GetInt(273713))) {
                ParametersFragment.RefreshFirstListCount();
            }
            else {
                if ((this.GetCurrentPage() == Surveying.ResourceStrings.GetInt(273717))) {
                    ItemsFragment.ResetSelection();
                }
            }
        }
        
        /// <summary>
        /// canSave is assigned from resource flags, once at the start and again in each failing
        /// branch. A failed check shows a message, focuses the input concerned and moves the
        /// indicator. Each flag is cast to byte before the zero test, so only the low eight bits
        /// count: 256 gives byte 0.
        /// </summary>
        private void SaveSurface() {
            bool canSave;
            canSave = (((byte)(Surveying.ResourceStrings.GetInt(273721))) != 0);
            // Trim makes a description of only spaces count as empty. The point-count check below
            // runs only when this first check passes.
            if ((((global::Android.Widget.TextView)(PropertiesFragment.descriptionInput.EditComponent)).Text.Trim().Length == 0)) {
                canSave = (((byte)(Surveying.ResourceStrings.GetInt(273725))) != 0);
                MIRITIA.Messages.MessageInformationOK(((global::Android.Content.Context)(this)), Labels[Surveying.ResourceStrings.GetInt(273729)], Labels[Surveying.ResourceStrings.GetInt(273733)]);
                PropertiesFragment.descriptionInput.EditComponent.RequestFocus();
                Indicator.SetCurrentItem(Surveying.ResourceStrings.GetInt(273737));
            }
            else {
                // The separator switch decides both whether the point count is checked and, below,
                // whether a build runs at all.
                if (!(((MIRITIA.Components.UI.SwitchButtonBase)(ParametersFragment.SeparatorSwitchInput.SwitchComponent)).Checked)) {
                    if ((SelectedPoints.Count < Surveying.ResourceStrings.GetInt(273741))) {
                        canSave = (((byte)(Surveying.ResourceStrings.GetInt(273745))) != 0);
                        MIRITIA.Messages.MessageInformationOK(((global::Android.Content.Context)(this)), Labels[Surveying.ResourceStrings.GetInt(273749)], Labels[Surveying.ResourceStrings.GetInt(273753)]);
                        ((MIRITIA.Components.UI.TextEdit)(ParametersFragment.FirstListInput.EditComponent)).RequestFocus();
                        Indicator.SetCurrentItem(Surveying.ResourceStrings.GetInt(273757));
                    }
                }
            }
            if (canSave) {
                // The trimmed description goes to the TSurface constructor. Each accepted Save
                // replaces any surface created earlier.
                Surface = new TSurface(Project, ((global::Android.Widget.TextView)(PropertiesFragment.descriptionInput.EditComponent)).Text.Trim());
                // Surface style is a two-way choice: one resource-table combo position selects one
                // style, and every other position selects the second.
                if ((PropertiesFragment.typeComboInput.ComboComponent.SelectedItemPosition == Surveying.ResourceStrings.GetInt(273761))) {
                    Surface.SurfaceStyle = ((TSurfaceStyle)(((short)(Surveying.ResourceStrings.GetInt(273765)))));
                }
                else {
                    Surface.SurfaceStyle = ((TSurfaceStyle)(((short)(Surveying.ResourceStrings.GetInt(273769)))));
                }
                // Color style tests three combo positions in turn and uses the fourth style for
                // any position that matches none of them.
                if ((PropertiesFragment.optionComboInput.ComboComponent.SelectedItemPosition == Surveying.ResourceStrings.GetInt(273773))) {
                    Surface.ColorStyle = ((TColorStyle)(((short)(Surveying.ResourceStrings.GetInt(273777)))));
                }
                else {
                    if ((PropertiesFragment.optionComboInput.ComboComponent.SelectedItemPosition == Surveying.ResourceStrings.GetInt(273781))) {
                        Surface.ColorStyle = ((TColorStyle)(((short)(Surveying.ResourceStrings.GetInt(273785)))));
                    }
                    else {
                        if ((PropertiesFragment.optionComboInput.ComboComponent.SelectedItemPosition == Surveying.ResourceStrings.GetInt(273789))) {
                            Surface.ColorStyle = ((TColorStyle)(((short)(Surveying.ResourceStrings.GetInt(273793)))));
                        }
                        else {
                            Surface.ColorStyle = ((TColorStyle)(((short)(Surveying.ResourceStrings.GetInt(273797)))));
                        }
                    }
                }
                Surface.SurfaceColor = PropertiesFragment.colorInput.Color;
                // With the switch on, BuildSurface is skipped. OnBuildCompleted gets a resource
                // flag directly, so that flag alone decides whether the surface is saved.
                if (((MIRITIA.Components.UI.SwitchButtonBase)(ParametersFragment.SeparatorSwitchInput.SwitchComponent)).Checked) {
                    this.OnBuildCompleted((Surveying.ResourceStrings.GetInt(273801) != 0));
                }
                else {
                    this.RunBuildSurface();
                }
            }
        }
        
        /// <summary>
        /// Runs BuildSurfaceTask inside a progress dialog task, with OnBuildCompleted as its
        /// completion callback and no cancel callback. The string array passed to Execute holds
        /// only nulls, and its length comes from the resource table. BuildSurfaceTask never reads
        /// it.
        /// </summary>
        private void RunBuildSurface() {
            new MIRITIA.Dialogs.ProgressDialogTask(((global::Android.Content.Context)(this)), Labels[Surveying.ResourceStrings.GetInt(273805)], Labels[Surveying.ResourceStrings.GetInt(273809)], this.BuildSurfaceTask, this.OnBuildCompleted, (Surveying.ResourceStrings.GetInt(273813)) != 0, ((global::MIRITIA.Dialogs.ProgressDialogTaskCancelProc)(null))).Execute(new Java.Lang.String[Surveying.ResourceStrings.GetInt(273817)]);
        }
        
        /// <summary>
        /// Passes the shared point, breakline and boundary collections and the progress callback to
        /// Surface.BuildSurface against the project database. The bool it returns is the build's
        /// success flag.
        /// </summary>
        private bool BuildSurfaceTask(MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc updateProgress, params Java.Lang.String[] args) {
            return Surface.BuildSurface(Project.Database, SelectedPoints, Breaklines, Boundaries, updateProgress);
        }
        
        /// <summary>
        /// On success the surface is saved to the database, appended to SurfaceRecords and made the
        /// only entry of SelectedSurfaces, which is created if null. In both branches the activity
        /// sets a resource-derived result and finishes, so a failed build also closes this screen.
        /// </summary>
        private void OnBuildCompleted(bool success) {
            if (success) {
                Surface.Save(Project.Database);
                Project.SurfaceRecords.Add(Surface);
                if ((Project.SelectedSurfaces == null)) {
                    Project.SelectedSurfaces = new global::System.Collections.Generic.List<TSurface>();
                }
                Project.SelectedSurfaces.Clear();
                Project.SelectedSurfaces.Add(Surface);
                this.SetResult(((global::Android.App.Result)(Surveying.ResourceStrings.GetInt(273821))));
                this.Finish();
            }
            else {
                this.SetResult(((global::Android.App.Result)(Surveying.ResourceStrings.GetInt(273825))));
                this.Finish();
            }
        }

        /// <summary>
        /// Titles are stored before the adapter is attached because the adapter's Count reads
        /// TabTitles.Length. The page-change listener is registered on the indicator, which is how
        /// OnPageSelected gets called.
        /// </summary>
        private void InitializePages() {
            string[] titles = new string[Surveying.ResourceStrings.GetInt(273829)];
            titles[Surveying.ResourceStrings.GetInt(273833)] = Labels[Surveying.ResourceStrings.GetInt(273837)];
            titles[Surveying.ResourceStrings.GetInt(273841)] = Labels[Surveying.ResourceStrings.GetInt(273845)];
            titles[Surveying.ResourceStrings.GetInt(273849)] = Labels[Surveying.ResourceStrings.GetInt(273853)];
            this.TabTitles = titles;
            PageAdapter = new dlgNewSurface.TabPageAdapter(this.SupportFragmentManager, this);
            PageControl = ((global::Android.Support.V4.View.ViewPager)(base.FindViewById<MIRITIA.Components.UI.AdvanceViewPager>(Surveying.ResourceStrings.GetInt(273857))));
            PageControl.Adapter = ((global::Android.Support.V4.View.PagerAdapter)(PageAdapter));
            ((MIRITIA.Components.UI.AdvanceViewPager)(PageControl)).PagerEnabled = Surveying.ResourceStrings.GetInt(273861)!=0;
            Indicator = base.FindViewById<MIRITIA.Components.UI.TabPageIndicator>(Surveying.ResourceStrings.GetInt(273865));
            Indicator.SetViewPager(PageControl);
            ((MIRITIA.Components.UI.TabPageIndicator)(Indicator)).Visibility = ((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(273869)));
            ((MIRITIA.Components.UI.TabPageIndicator)(Indicator)).SetOnPageChangeListener(((global::Android.Support.V4.View.ViewPager.IOnPageChangeListener)(this)));
        }
        
        /// <summary>
        /// Sets the bottom bar for the page just selected. Page 0 also focuses the description
        /// input once its fragment exists. Each matched branch sets the spacer and five button
        /// visibilities. A page matching no branch leaves the bar as it was.
        /// </summary>
        public void OnPageSelected(int iPage) {
            if (iPage == 0) {
                if (!(PropertiesFragment == null)) {
                    PropertiesFragment.descriptionInput.EditComponent.RequestFocus();
                }
                BottomBar.SetSpaceVisibility(((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(273873))));
                ((global::MIRITIA.Components.UI.ToolBar)(BottomBar)).SetButtonVisibility(Surveying.ResourceStrings.GetInt(273877), ((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(273881))));
                ((global::MIRITIA.Components.UI.ToolBar)(BottomBar)).SetButtonVisibility(Surveying.ResourceStrings.GetInt(273885), ((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(273889))));
                ((global::MIRITIA.Components.UI.ToolBar)(BottomBar)).SetButtonVisibility(Surveying.ResourceStrings.GetInt(273893), ((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(273897))));
                ((global::MIRITIA.Components.UI.ToolBar)(BottomBar)).SetButtonVisibility(Surveying.ResourceStrings.GetInt(273901), ((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(273905))));
                ((global::MIRITIA.Components.UI.ToolBar)(BottomBar)).SetButtonVisibility(Surveying.ResourceStrings.GetInt(273909), ((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(273913))));
            }
            else {
                if (iPage == Surveying.ResourceStrings.GetInt(273917)) {
                    BottomBar.SetSpaceVisibility(((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(273921))));
                    ((global::MIRITIA.Components.UI.ToolBar)(BottomBar)).SetButtonVisibility(Surveying.ResourceStrings.GetInt(273925), ((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(273929))));
                    ((global::MIRITIA.Components.UI.ToolBar)(BottomBar)).SetButtonVisibility(Surveying.ResourceStrings.GetInt(273933), ((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(273937))));
                    ((global::MIRITIA.Components.UI.ToolBar)(BottomBar)).SetButtonVisibility(Surveying.ResourceStrings.GetInt(273941), ((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(273945))));
                    ((global::MIRITIA.Components.UI.ToolBar)(BottomBar)).SetButtonVisibility(Surveying.ResourceStrings.GetInt(273949), ((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(273953))));
                    ((global::MIRITIA.Components.UI.ToolBar)(BottomBar)).SetButtonVisibility(Surveying.ResourceStrings.GetInt(273957), ((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(273961))));
                }
                else {
                    if (iPage == Surveying.ResourceStrings.GetInt(273965)) {
                        ((global::MIRITIA.Components.UI.ToolBar)(BottomBar)).SetButtonVisibility(Surveying.ResourceStrings.GetInt(273969), ((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(273973))));
                        ((global::MIRITIA.Components.UI.ToolBar)(BottomBar)).SetButtonVisibility(Surveying.ResourceStrings.GetInt(273977), ((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(273981))));
                        BottomBar.SetSpaceVisibility(((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(273985))));
                        ((global::MIRITIA.Components.UI.ToolBar)(BottomBar)).SetButtonVisibility(Surveying.ResourceStrings.GetInt(273989), ((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(273993))));
                        ((global::MIRITIA.Components.UI.ToolBar)(BottomBar)).SetButtonVisibility(Surveying.ResourceStrings.GetInt(273997), ((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(274001))));
                        ((global::MIRITIA.Components.UI.ToolBar)(BottomBar)).SetButtonVisibility(Surveying.ResourceStrings.GetInt(274005), ((global::Android.Views.ViewStates)(Surveying.ResourceStrings.GetInt(274009))));
                    }
                }
            }
        }

        /// <summary>
        /// Left empty. Only page selection matters to this screen.
        /// </summary>
        public void OnPageScrolled(int p0, float p1, int p2) {
        }
        
        public void OnPageScrollStateChanged(int p0) {
        }
        
        /// <summary>
        /// Moves the indicator to a resource-table page and clears the items fragment's point
        /// selection. OnActivityResult calls it only after checking that ItemsFragment exists.
        /// </summary>
        internal void ShowListPage() {
            Indicator.SetCurrentItem(Surveying.ResourceStrings.GetInt(274013));
            ItemsFragment.ClearPointSelection();
        }
        
        /// <summary>
        /// Reads the page from the indicator, not the pager. Every page test in this class uses it
        /// except OnColorSelected and OnPageSelected, which take the page from elsewhere.
        /// </summary>
        internal int GetCurrentPage() {
            return ((MIRITIA.Components.UI.TabPageIndicator)(Indicator)).CurrentPage;
        }
        
        /// <summary>
        /// On page 0, Back ends the screen with a resource-derived result. Otherwise it may call
        /// the parameters fragment's OnPause directly, outside the framework lifecycle. It then
        /// steps back a resource amount when above a resource threshold, refreshes the parameters
        /// views on the matching page, and moves the indicator.
        /// </summary>
        private void GoToPreviousPage() {
            int c = this.GetCurrentPage();
            if (c == 0) {
                this.SetResult(((global::Android.App.Result)(Surveying.ResourceStrings.GetInt(274017))));
                this.Finish();
            }
            else {
                if (c == Surveying.ResourceStrings.GetInt(274021)) {
                    ParametersFragment.OnPause();
                }
                if (c > Surveying.ResourceStrings.GetInt(274025)) {
                    c = (c - Surveying.ResourceStrings.GetInt(274029));
                }
                if (c == Surveying.ResourceStrings.GetInt(274033)) {
                    ParametersFragment.RefreshViews();
                }
                Indicator.SetCurrentItem(c);
            }
        }
        
        /// <summary>
        /// On page 0, PropertiesFragment.OnPause is called directly before moving on. The step is
        /// taken only if the new index stays below PageAdapter.Count. Otherwise c is unchanged and
        /// the indicator is set to the same page again.
        /// </summary>
        private void GoToNextPage() {
            int c = this.GetCurrentPage();
            if (c == 0) {
                PropertiesFragment.OnPause();
            }
            if ((c + Surveying.ResourceStrings.GetInt(274037)) < PageAdapter.Count) {
                c = (c + Surveying.ResourceStrings.GetInt(274041));
            }
            Indicator.SetCurrentItem(c);
        }
        
        /// <summary>
        /// Pager adapter that creates each page's fragment at most once and stores it in the owning
        /// activity's field, so the activity can call the fragments directly. It also supplies the
        /// titles the indicator shows.
        /// </summary>
        public class TabPageAdapter : global::Android.Support.V4.App.FragmentPagerAdapter, MIRITIA.Components.UI.TitleProvider {
            private dlgNewSurface m_Activity;

            public TabPageAdapter(global::Android.Support.V4.App.FragmentManager fm, dlgNewSurface activity) : 
                    base(fm) {
                m_Activity = activity;
            }
            
            /// <summary>
            /// Positions 0, 1 and 2 reuse the fragment already held by the activity or create it.
            /// Any other position gets a blank Fragment that is not stored, so titles beyond the
            /// third appear as empty pages.
            /// </summary>
            public override global::Android.Support.V4.App.Fragment GetItem(int position) {
                global::Android.Support.V4.App.Fragment r = null;
                switch (position) {
                case 0:
                    if (m_Activity.PropertiesFragment == null) {
                        m_Activity.PropertiesFragment = new dlgNewSurface_PropFragment(m_Activity);
                    }
                    r = m_Activity.PropertiesFragment;
                    break;
                case 1:
                    if (m_Activity.ParametersFragment == null) {
                        m_Activity.ParametersFragment = new dlgNewSurface_ParamFragment(m_Activity);
                    }
                    r = m_Activity.ParametersFragment;
                    break;
                case 2:
                    if (m_Activity.ItemsFragment == null) {
                        m_Activity.ItemsFragment = new dlgNewSurface_ListFragment(m_Activity);
                    }
                    r = m_Activity.ItemsFragment;
                    break;
                default:
                    r = new global::Android.Support.V4.App.Fragment();
                    break;
                }
                return r;
            }

            /// <summary>
            /// A page that the fragment manager restores (after a rotation) does not pass through
            /// GetItem, so its field is set here to the instance the pager uses.
            /// </summary>
            public override global::Java.Lang.Object InstantiateItem(global::Android.Views.ViewGroup container, int position) {
                global::Java.Lang.Object item = base.InstantiateItem(container, position);
                // The fragment's type, not the position, decides which activity field is updated.
                if (item is dlgNewSurface_PropFragment) m_Activity.PropertiesFragment = (dlgNewSurface_PropFragment)item;
                else if (item is dlgNewSurface_ParamFragment) m_Activity.ParametersFragment = (dlgNewSurface_ParamFragment)item;
                else if (item is dlgNewSurface_ListFragment) m_Activity.ItemsFragment = (dlgNewSurface_ListFragment)item;
                return item;
            }
            
            public override int Count {
                get {
                    // Throws if TabTitles is still null, which is why InitializePages fills it
                    // before attaching the adapter.
                    return m_Activity.TabTitles.Length;
                }
            }

            public string GetTitle(int position) {
                // The modulo folds any position into range; with three titles, position 4 yields
                // index 1. A negative position keeps its sign under % and throws, and an empty
                // array divides by zero. ToUpper uses the current culture.
                return m_Activity.TabTitles[position % m_Activity.TabTitles.Length].ToUpper();
            }

            public bool IsVisible(int position) {
                // The position is ignored, so every page gets the same visibility, read from the
                // resource table.
                return (Surveying.ResourceStrings.GetInt(274049) != 0);
            }
        }
    }
}
