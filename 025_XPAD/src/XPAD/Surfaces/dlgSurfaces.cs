/*
 * Lists the surfaces of the current document and lets the user inspect, edit, stake out, delete,
 * create or import them. The screen runs in one of three modes read from the launching intent:
 * PROPERTIES, DELETE or OUTLINE_SELECTION. Row taps open a popup menu, or in outline selection
 * they return the tapped surface to the caller. To hand one surface to a child screen, the
 * document's ListSurfaceProperties is cleared and refilled with it, and it is cleared again when
 * an edit or view screen returns. m_Popup.Tag carries the tapped row's position from the popup or
 * delete button to the confirmation callback.
 */
namespace XPAD.Surfaces
{
    using Surveying;
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Views;
    using Android.Widget;
    using MIRITIA;
    using MIRITIA.Components.UI;
    using MIRITIA.Core;
    using MIRITIA.Dialogs;
    using MIRITIA.ImportExport;
    using System;
    using System.Collections.Generic;
    using XPAD.Stakeout;
    using System.IO;
    using PopupMenu = MIRITIA.Components.UI.PopupMenu;
    using Toast = MIRITIA.Core.Toast;

    /// <summary>
    /// Implements the bottom-bar, popup-item and popup-dismiss listener interfaces, so the toolbar
    /// and popup menu can call back into this activity once OnCreate_ registers it.
    /// </summary>
    [Activity(Label = "dlgSurfaces")]
    public class dlgSurfaces : BaseActivity, ToolBar.IOnBarListener, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
    {
        // ------------------
        // Intent Parameters
        // ------------------

        public const string PARAM_MODE_TYPE = "_type";
        /// <summary>
        /// Returned as a bool extra on the result intent, so the caller can tell whether any
        /// surface was deleted or had its check state toggled here.
        /// </summary>
        public const string PARAM_CHANGED = "_changed";

        // ------------
        // Constants
        // ------------

        private const short BAR_BTN_OK = 0;
        private const short BAR_BTN_OPEN = 1;
        private const short BAR_BTN_NEW = 2;
        /// <summary>
        /// Tags for the import menu entries. Their values 0, 1 and 2 are the same numbers
        /// OnDialogMenuImportClicked compares against, so they must stay in that order.
        /// </summary>
        private const short MENU_IMP_REB = 0;
        private const short MENU_IMP_LAND = 1;
        private const short MENU_IMP_TIN = 2;
        /// <summary>
        /// Action ids handed back to OnPopUpMenuItemClick. The popup shows them in the order edit,
        /// view, stakeout, delete, so these values do not follow menu position.
        /// </summary>
        private const short POPUP_CMD_EDIT = 0;
        private const short POPUP_CMD_VIEW = 1;
        private const short POPUP_CMD_DELETE = 2;
        private const short POPUP_CMD_STAKEOUT = 3;
        /// <summary>
        /// Request codes for child activities; OnActivityResult tells the returning screens apart
        /// only by these values, so each must be distinct.
        /// </summary>
        private const short LAUNCH_ACTIVITY_PROPERTIES = 1;
        private const short LAUNCH_ACTIVITY_BACK = 2;
        private const short LAUNCH_ACTIVITY_OP = 3;
        private const int LAUNCH_ACTIVITY_IMP_REB = 4;
        private const int LAUNCH_ACTIVITY_IMP_LAND = 5;
        private const int LAUNCH_ACTIVITY_IMP_TIN = 6;
        /// <summary>
        /// Shown untranslated as the third import entry, which OnCmdNew_ adds only for the German
        /// language suffix.
        /// </summary>
        private const string strTIN = "TIN";

        // ------------
        // Attributes
        // ------------

        private string[] m_Strings = null; // Text strings used for internationalization
        /// <summary>
        /// The application-wide document taken from MainActivity. The surface list, session label,
        /// TPS configuration and the ListSurfaceProperties hand-off list are all read through it.
        /// </summary>
        private CommandLineInvoker m_Doc = null; // Current document
        private TextView m_TextView = null;
        private ListView m_List = null;
        /// <summary>
        /// Wraps m_Doc.ListSurfaces directly. Any change to that list must be followed by
        /// NotifyDataSetChanged or OnAfterPropertiesChanges_ for the screen to match.
        /// </summary>
        private SurfaceListAdapter m_Adapter = null; // List adapter for surfaces
        /// <summary>
        /// Besides the menu, its Tag holds the row position of the pending command;
        /// OnPopUpMenuItemClick and OnDialogMessageDelete cast it back to int.
        /// </summary>
        private PopupMenu m_Popup = null; // Pop-up menu (contextual menu) associated to this form
        /// <summary>
        /// Set just before an import task starts and read both by the task's main procedure and by
        /// the completion toast that names the file.
        /// </summary>
        private string m_ImportExportFileName = ""; // Contains file name for import/export
        /// <summary>
        /// Chosen once in OnCreate. It decides the bottom-bar buttons, the popup entries, swipe
        /// deletion, the row tap behaviour and the row check images.
        /// </summary>
        private dlgSurfacesType m_Type = dlgSurfacesType.PROPERTIES;
        /// <summary>
        /// Reset to false at the end of OnCreate_. It is set only by a confirmed deletion or a
        /// toggled check box, and reported back through PARAM_CHANGED.
        /// </summary>
        private bool m_Changed = false;

        // --------------------------------
        // Constructors & class destructor
        // --------------------------------

        /// <summary>
        /// Constructor.
        /// Initializes a new instance of the dlgSurfaces class.
        /// </summary>
        public dlgSurfaces()
            : base(AppBarOptions.None) {
        }

        // ---------
        // Methods
        // ---------

        protected override void OnCreate(Bundle bundle) {
            // m_Type and m_Strings must be ready before OnCreate_ runs, because it picks buttons
            // by mode and indexes the string table. The layout is set first so that FindViewById
            // can find the views.
            base.OnCreate(bundle);
            //
            m_Type = (dlgSurfacesType)Intent.GetShortExtra(PARAM_MODE_TYPE, (short)dlgSurfacesType.PROPERTIES);
            //
            m_Strings = LanguageManager.LoadStrings(LanguageManager.BG_SURFACES);
            //
            SetContentView(Resource.Layout.dlgsurfaces);
            //
            OnCreate_();
        }

        /// <summary>
        /// Releases the list adapter and drops the reference, so no later callback reaches a
        /// disposed adapter through the field.
        /// </summary>
        protected override void OnDestroy() {
            if (m_Adapter != null) {
                m_Adapter.Dispose();
                m_Adapter = null;
            }
            //
            base.OnDestroy();
        }

        // Event for handling item/menu clicks on toolbar

        public void OnBarItemClicked(ToolBar sender, int position) {
            // Only the bottom bar is handled. Positions follow the order in which OnCreate_ added
            // the three buttons, which is the same in both layouts.
            if (sender == BottomBar) {
                switch (position) {
                    // The first button is Save in PROPERTIES mode and Cancel otherwise; either way
                    // it finishes with Result.Ok and the current m_Changed flag.
                    case 0:
                        Intent intent = new Intent();
                        intent.PutExtra(PARAM_CHANGED, m_Changed);
                        SetResult(Result.Ok, intent);
                        Finish();
                        break;
                    case 1:
                        OnCmdNew_();
                        break;
                    case 2:
                        OnCmdNewSurface();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// This function is called when a child activity has finished.
        /// </summary>
        /// <param name="requestCode"></param>
        /// <param name="resultCode"></param>
        /// <param name="data"></param>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data) {
            // Each child screen started here comes back through this method, and the request code
            // selects the branch. The import branches act only when the file dialog returned Ok
            // with data.
            base.OnActivityResult(requestCode, resultCode, data);
            //

            if (requestCode == dlgSurfaces.LAUNCH_ACTIVITY_PROPERTIES) {
                // The edited surface is the single entry put in ListSurfaceProperties by
                // Popup_CmdEdit. It is saved under the session label only on Ok, but the list is
                // cleared whether or not the edit was accepted.
                if (resultCode == Result.Ok) {
                    // If surface properties changed, save the changes
                    if (m_Doc.ListSurfaceProperties.Count > 0)
                        m_Doc.ListSurfaceProperties[0].Save(m_Doc.SessionLabel);
                }
                //
                OnClearSurfaceProperties_();
            }
            else if (requestCode == dlgSurfaces.LAUNCH_ACTIVITY_BACK)
            {
                //
                // Clear selected items
                //
                m_Adapter.ClearSelection();
                //
                OnClearSurfaceProperties_();
            }
            else if (requestCode == dlgSurfaces.LAUNCH_ACTIVITY_OP && resultCode == Result.Ok)
            {
                //
                // Clear selected items
                //
                m_Adapter.ClearSelection();
                //
                OnAfterPropertiesChanges_();
                //
                // Open surface view for the new surface
                //
                Intent intent = new Intent(this, typeof(dlgSurfaceView));
                // Reuses the BACK request code, so when this surface view closes, the BACK branch
                // clears the selection and the hand-off list.
                this.StartActivityForResult(intent, dlgSurfaces.LAUNCH_ACTIVITY_BACK);
            }
            else if (requestCode == dlgSurfaces.LAUNCH_ACTIVITY_IMP_REB) {
                //
                // Import surfaces from selected file
                //
                if (resultCode == Result.Ok && data != null) {
                    // The selected path comes from the file dialog's result extra and is passed
                    // straight to the matching import routine.
                    String filename = data.GetStringExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_SELECTED_FILE);
                    //
                    OnImportRebIFN_(filename);
                }
            }
            else if (requestCode == dlgSurfaces.LAUNCH_ACTIVITY_IMP_LAND) {
                //
                // Import surfaces from selected file
                //
                if (resultCode == Result.Ok && data != null) {
                    String filename = data.GetStringExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_SELECTED_FILE);
                    //
                    OnImportLandIFN_(filename);
                }
            }
            else if (requestCode == dlgSurfaces.LAUNCH_ACTIVITY_IMP_TIN) {
                //
                // Import surfaces from selected file
                //
                if (resultCode == Result.Ok && data != null) {
                    String filename = data.GetStringExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_SELECTED_FILE);
                    //
                    OnImportSurfIFN_(filename);
                }
            }
        }

        /// <summary>
        /// Initializes UI components and displays list of surfaces in current session.
        /// </summary>
        private void OnCreate_() {
            // Takes the shared document first, because the adapter and every later handler read
            // m_Doc.
            m_Doc = MainActivity.AppActivity.Document;
            //
            m_ImportExportFileName = "";
            //
            AppBar.Title = m_Strings[Resource.String.SURFACES_TITLE];
            //
            if (m_Type == dlgSurfacesType.PROPERTIES)
            {
                // PROPERTIES mode gets Save, Load, Add; the other modes swap Save for Cancel,
                // which keeps the three positions OnBarItemClicked switches on.
                BottomBar.AddButton(BottomBarButton.Save);
                BottomBar.AddButton(BottomBarButton.Load);
                BottomBar.AddButton(BottomBarButton.Add);
            }
            else
            {       
                BottomBar.AddButton(BottomBarButton.Cancel);
                BottomBar.AddButton(BottomBarButton.Load);
                BottomBar.AddButton(BottomBarButton.Add);
            }
            //
            BottomBar.RegisterBarListener(this);
            //
            // UI components
            //
            //
            m_TextView = FindViewById<TextView>(Resource.Id.textViewSurfaces);
            m_TextView.Text = m_Strings[Resource.String.SURF_LISTEMPTY];
            //
            m_List = FindViewById<ListView>(Resource.Id.listViewSurfaces);
            //
            m_Adapter = new dlgSurfaces.SurfaceListAdapter(this, this, m_List, m_Doc.ListSurfaces, Resource.Layout.listviewsurfacesrow);
            // Swipe-to-delete is enabled only when the screen was opened in DELETE mode.
            m_Adapter.DeleteWithSwipe = (m_Type == dlgSurfacesType.DELETE);
            m_Adapter.OnItemClick += OnItemClick;
            m_Adapter.OnDeleteButtonClick += OnDeleteButtonClick; 
            //
            m_List.Adapter = m_Adapter;
            //
            m_Popup = new PopupMenu(this, PopupMenu.PopupAnchor.Right);
            // Edit and delete are offered in every mode. View and stakeout are added between them
            // only in PROPERTIES mode.
            m_Popup.AddPopupItem(new PopupItem(
                POPUP_CMD_EDIT,
                m_Strings[Resource.String.SURF_MENUEDIT],
                Resources.GetDrawable(Resource.Drawable.popup_edit)));
            //
            if (m_Type == dlgSurfacesType.PROPERTIES)
            {
                m_Popup.AddPopupItem(new PopupItem(
                    POPUP_CMD_VIEW,
                    m_Strings[Resource.String.SURF_MENUVIEW],
                    Resources.GetDrawable(Resource.Drawable.popup_view)));
                m_Popup.AddPopupItem(new PopupItem(
                    POPUP_CMD_STAKEOUT,
                    m_Strings[Resource.String.SURF_MENUSTAKE],
                    Resources.GetDrawable(Resource.Drawable.popup_view)));
            }

            m_Popup.AddPopupItem(new PopupItem(
                POPUP_CMD_DELETE,
                m_Strings[Resource.String.SURF_MENUDELETE],
                Resources.GetDrawable(Resource.Drawable.popup_delete)));
            //
            m_Popup.SetOnActionItemClickListener(this);
            // Dismissing the popup without choosing an entry still clears the row highlight,
            // through OnPopupDismiss.
            m_Popup.SetOnDismissListener(this);
            //
            OnAfterPropertiesChanges_();
            //
            m_Changed = false;
            //
            if (m_Type == dlgSurfacesType.OUTLINE_SELECTION)
            {
                // In outline selection a tap returns immediately, so this toast tells the user
                // what to pick.
                Toast.MakeText(this, m_Strings[Resource.String.SURF_VISIBLESURF], ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Shows the empty-list text in place of the list when the adapter has no rows. For
        /// example, after the only surface is deleted the count is 0, so the text becomes visible
        /// and the list becomes invisible.
        /// </summary>
        private void OnAfterPropertiesChanges_() {
            if (m_Adapter.Count > 0) {
                m_TextView.Visibility = ViewStates.Gone;
                m_List.Visibility = ViewStates.Visible;
            }
            else {
                m_TextView.Visibility = ViewStates.Visible;
                // Invisible rather than Gone, so the list keeps its layout space while the empty
                // message is shown.
                m_List.Visibility = ViewStates.Invisible;
            }
        }

        /// <summary>
        /// Empties the hand-off list after a child screen returns. A null list is left as it is;
        /// the popup commands create one on demand.
        /// </summary>
        private void OnClearSurfaceProperties_() {
            if (m_Doc.ListSurfaceProperties != null) {
                m_Doc.ListSurfaceProperties.Clear();
            }
        }
 
        // ---------------------------------------------------
        // Surface import menu
        // ---------------------------------------------------

        private void OnCmdNew_() {
            //
            List<QuickAction> items = new List<QuickAction>();
            //
            items.Add(new QuickAction(this, Resource.Drawable.icon_document_new, m_Strings[Resource.String.SURF_CREREB]) { Tag = MENU_IMP_REB });
            // Both entries use the same icon; only the caption and the tag tell the import types
            // apart.
            items.Add(new QuickAction(this, Resource.Drawable.icon_document_new, m_Strings[Resource.String.SURF_CRELAND]) { Tag = MENU_IMP_LAND });
            //
            if (MainActivity.AppActivity.AppSettings.LanguageSuffix == LanguageManager.LANGUAGE_GERMAN) {
                // The TIN entry exists only when the app language suffix is German; otherwise the
                // menu has two entries.
                items.Add(new QuickAction(this, Resource.Drawable.icon_document_new, strTIN) { Tag = MENU_IMP_TIN });
            }
            //
            Dialogs.DialogMenuList(this, m_Strings[Resource.String.SURF_CREATE], items, false, false,
                (int)Resources.GetDimension(Resource.Dimension.dlgitemtypemenu_size_w),
                OnDialogMenuImportClicked
                );
        }

        /// <summary>
        /// The which values are the tags of the items added in OnCmdNew_: MENU_IMP_REB, MENU_IMP_LAND,
        /// and MENU_IMP_TIN, which exists only in the German build.
        /// </summary>
        private void OnDialogMenuImportClicked(int which) {
            //
            if (which == 0) {
                //
                MainActivity.AppActivity.DoOpenFileDialog(this,
                    StringTable.GetString2(279),
                    dlgSurfaces.LAUNCH_ACTIVITY_IMP_REB);
            }
            else if (which == 1) {
                //
                MainActivity.AppActivity.DoOpenFileDialog(this,
                    StringTable.GetString2(8587),
                    dlgSurfaces.LAUNCH_ACTIVITY_IMP_LAND);
            }
            else if (which == 2) {
                //
                MainActivity.AppActivity.DoOpenFileDialog(this,
                    StringTable.GetString2(60722),
                    dlgSurfaces.LAUNCH_ACTIVITY_IMP_TIN);
            }
        }

        /// <summary>
        /// Opened for a result with the OP code. On Ok, OnActivityResult refreshes the empty-list
        /// state and then opens the surface view.
        /// </summary>
        private void OnCmdNewSurface()
        {   
            //
            // Start surface-creation dialog
            //
            Intent intent = new Intent(this, typeof(dlgNewSurface));
            this.StartActivityForResult(intent, dlgSurfaces.LAUNCH_ACTIVITY_OP);
        }
 
        // -------------------------------------------
        // Function for importing surfaces from Reb
        // -------------------------------------------
       
        private void OnImportRebIFN_(String filename) {
            // The file name must be stored before the task runs, because the main and completion
            // procedures read the field rather than an argument.
            m_ImportExportFileName = filename;
            //
            AsyncTask task = new ProgressDialogTask(this, m_Strings[Resource.String.DLGBTN_IMP],
                m_Strings[Resource.String.SURF_IMPREB] + Common.CODESTART + Path.GetFileNameWithoutExtension(filename) + Common.CODEEND,
                OnMainProc_ImportReb, OnCompleteProc_ImportReb, true, null).Execute(new Java.Lang.String[0]);
        }

        /// <summary>
        /// Runs the import through CommandParser against the shared document and forwards the
        /// parser's progress events to the dialog's progress callback.
        /// </summary>
        private bool OnMainProc_ImportReb(ProgressDialogTaskUpdateProgressProc updateProgress, params Java.Lang.String[] args) {
            try {
                //
                CommandParser parser = new CommandParser(this, m_Doc);
                //
                parser.ProgressUpdated += new ProgressDialogTaskUpdateProgressProc(updateProgress.Invoke);
                //
                Boolean res = parser.ImportSurface(m_ImportExportFileName);
                //
                return res;
            }
            catch {
                // Any exception during import is turned into false, so the completion procedure
                // shows the error toast instead of the screen failing.
                return false;
            }
        }

        /// <summary>
        /// On success the adapter is told the surface list changed and the empty-list state is
        /// recomputed. On failure the toast names the file with its extension.
        /// </summary>
        private void OnCompleteProc_ImportReb(bool success) {
            if (success) {
                m_Adapter.NotifyDataSetChanged();
                //
                OnAfterPropertiesChanges_();
                //
                Toast.MakeText(this, m_Strings[Resource.String.SURF_IMPREB2], ToastLength.Long).Show();
            }
            else {
                Toast.MakeText(this, m_Strings[Resource.String.SURF_IMPERR] + Common.CRCR + Path.GetFileName(m_ImportExportFileName), ToastLength.Long).Show();
            }
        }

        // -------------------------------------------
        // Function for importing surfaces from Land
        // -------------------------------------------

        private void OnImportLandIFN_(String filename) {
            m_ImportExportFileName = filename;
            //
            AsyncTask task = new ProgressDialogTask(this, m_Strings[Resource.String.DLGBTN_IMP],
                m_Strings[Resource.String.SURF_IMPLAND] + Common.CODESTART + Path.GetFileNameWithoutExtension(filename) + Common.CODEEND,
                OnMainProc_ImportLand, OnCompleteProc_ImportLand, true, null).Execute(new Java.Lang.String[0]);
        }

        /// <summary>
        /// Reads the file with TLandXML and gives it three ListSurfaces callbacks (add a surface,
        /// add a triangle, save a surface), so imported data goes straight into the document's
        /// list.
        /// </summary>
        private bool OnMainProc_ImportLand(ProgressDialogTaskUpdateProgressProc updateProgress, params Java.Lang.String[] args) {
            try {
                //
                m_Doc.SessionStarting = false;
                //
                TLandXML io = new TLandXML(this, m_ImportExportFileName);
                //
                io.OnSetProgressBar += new UpdateProgressProc(updateProgress.Invoke);
                //
                Boolean res = io.ImportSurfaces(
                    m_Doc.ListSurfaces.AddSurfaceExternal, m_Doc.ListSurfaces.AddSurfaceTriangleExternal, m_Doc.ListSurfaces.SaveSurfaceExternal);
                //
                io.OnSetProgressBar -= new UpdateProgressProc(updateProgress.Invoke);
                //
                m_Doc.SessionStarting = false;
                //
                return res;
            }
            catch {
                return false;
            }
        }

        private void OnCompleteProc_ImportLand(bool success) {
            if (success) {
                m_Adapter.NotifyDataSetChanged();
                //
                OnAfterPropertiesChanges_();
                //
                Toast.MakeText(this, m_Strings[Resource.String.SURF_IMPLAND2], ToastLength.Long).Show();
            }
            else {
                Toast.MakeText(this, m_Strings[Resource.String.SURF_IMPERR] + Common.CRCR + Path.GetFileName(m_ImportExportFileName), ToastLength.Long).Show();
            }
        }

        // -------------------------------------------
        // Function for importing surfaces from TIN
        // -------------------------------------------

        private void OnImportSurfIFN_(String filename) {
            m_ImportExportFileName = filename;
            //
            AsyncTask task = new ProgressDialogTask(this, m_Strings[Resource.String.DLGBTN_IMP],
                m_Strings[Resource.String.SURF_IMPLAND] + Common.CODESTART + Path.GetFileNameWithoutExtension(filename) + Common.CODEEND,
                OnMainProc_ImportSurf, OnCompleteProc_ImportSurf, true, null).Execute(new Java.Lang.String[0]);
        }

        /// <summary>
        /// Same flow as the LandXML import but through TREB, with the same three ListSurfaces
        /// callbacks and a progress handler that is attached and then detached.
        /// </summary>
        private bool OnMainProc_ImportSurf(ProgressDialogTaskUpdateProgressProc updateProgress, params Java.Lang.String[] args) {
            try {
                //
                m_Doc.SessionStarting = false;
                //
                TREB io = new TREB(this, m_ImportExportFileName);
                //
                io.OnSetProgressBar += new UpdateProgressProc(updateProgress.Invoke);
                //
                Boolean res = io.ImportSurfaces(
                    m_Doc.ListSurfaces.AddSurfaceExternal, m_Doc.ListSurfaces.AddSurfaceTriangleExternal, m_Doc.ListSurfaces.SaveSurfaceExternal);
                //
                io.OnSetProgressBar -= new UpdateProgressProc(updateProgress.Invoke);
                //
                m_Doc.SessionStarting = false;
                //
                return res;
            }
            catch {
                return false;
            }
        }

        /// <summary>
        /// On success the list and the empty-list state are refreshed. Failures, including
        /// exceptions caught in the main procedure, show the error toast with the file name.
        /// </summary>
        private void OnCompleteProc_ImportSurf(bool success) {
            if (success) {
                m_Adapter.NotifyDataSetChanged();
                //
                OnAfterPropertiesChanges_();
                //
                Toast.MakeText(this, m_Strings[Resource.String.SURF_IMPLAND2], ToastLength.Long).Show();
            }
            else {
                Toast.MakeText(this, m_Strings[Resource.String.SURF_IMPERR] + Common.CRCR + Path.GetFileName(m_ImportExportFileName), ToastLength.Long).Show();
            }
        }

        // ----------------------------------------
        // Surface list view for displaying items
        // ----------------------------------------

        void OnItemClick(object sender, AdapterView.ItemClickEventArgs args) {
            // Taps are ignored unless the adapter is in its Normal state.
            if (m_Adapter.State == AdvanceListViewAdapter.AdapterState.Normal) {
                // Show selected item;
                if (m_Type == dlgSurfacesType.PROPERTIES || m_Type == dlgSurfacesType.DELETE) {
                    m_Adapter.ClearSelection();
                    //
                    m_Adapter.SetSelectedItem(args.Position, true);
                    // Show popup menu
                    OnPopup_FreeDesignObject_(sender, args.Position);
                }
                else if (m_Type == dlgSurfacesType.OUTLINE_SELECTION) {
					// In outline selection the tapped surface becomes the only entry of
					// ListSurfaceProperties, and the activity finishes with Ok; this result
					// carries no PARAM_CHANGED extra.
					TSurface surf = m_Doc.ListSurfaces[args.Position] as TSurface;
					//
					if (surf != null) {
                        if (m_Doc.ListSurfaceProperties == null)
                        {
                            m_Doc.ListSurfaceProperties = new List<TSurface>();
                        }
                        //
                        m_Doc.ListSurfaceProperties.Clear();
						// Cleared first, so the caller finds exactly one surface in the list.
						m_Doc.ListSurfaceProperties.Add(surf);
						//
						SetResult(Result.Ok);
						//
						Finish();
					}
                }
            }
        }

        /// <summary>
        /// Event handler for when user clicks the delete button.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void OnDeleteButtonClick(object sender, EventArgs e) {
            // The delete button sits directly inside the row view, so its parent gives the row,
            // and the ListView maps that row back to an item position.
            Android.Views.View vitem = ((Android.Views.View)((Button)sender).Parent) as Android.Views.View;

            // The position is stored in m_Popup.Tag before asking for confirmation, because
            // OnDialogMessageDelete reads the Tag rather than an argument.
            int position = m_List.GetPositionForView(vitem);
            //
            m_Popup.Tag = position;
            //
            Popup_CmdDelete(position);
        }

        // ------------------
        // Popup menu stuff
        // ------------------

        private void OnPopup_FreeDesignObject_(object sender, int position) {
            // Remembers the row for whichever command is picked, then shows the popup anchored on
            // the sender.
            m_Popup.Tag = position;
            //
            m_Popup.Show((Android.Views.View)sender);
        }

        /// <summary>
        /// Each case reads the row back from m_Popup.Tag, which OnPopup_FreeDesignObject_ set when
        /// the popup was opened.
        /// </summary>
        public void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId) {
            switch (actionId) {
                case POPUP_CMD_EDIT:
                    {
                        int position = (int)(m_Popup.Tag);
                        //
                        Popup_CmdEdit(position);
                    }
                    break;
                case POPUP_CMD_VIEW:
                    {
                        int position = (int)(m_Popup.Tag);
                        //
                        Popup_CmdView(position);
                    }
                    break;
                case POPUP_CMD_DELETE:
                    {
                        int position = (int)(m_Popup.Tag);
                        //
                        Popup_CmdDelete(position);
                    }
                    break;
                case POPUP_CMD_STAKEOUT:
                    {
                        int position = (int)(m_Popup.Tag);
                        //
                        Popup_CmdStakeout(position);
                    }
                    break;
            }
        }

        /// <summary>
        /// Called whenever the popup closes, so the row highlight is removed even when no command
        /// was chosen.
        /// </summary>
        public void OnPopupDismiss() {
            // Undo highlights of selected item
            m_Adapter.ClearSelection();
        }

        /// <summary>
        /// Out-of-range positions and items that are not TSurface are ignored. The selection is
        /// cleared in every case, including right after the properties screen is started.
        /// </summary>
        public void Popup_CmdEdit(int position)
        {
            if (position >= 0) {
                if (position < m_Doc.ListSurfaces.Count) {
                    TSurface surf = m_Doc.ListSurfaces[position] as TSurface;
                    //
                    if (surf != null) {
                        if (m_Doc.ListSurfaceProperties == null)
                        {
                            m_Doc.ListSurfaceProperties = new List<TSurface>();
                        }
                        //
                        m_Doc.ListSurfaceProperties.Clear();
                        m_Doc.ListSurfaceProperties.Add(surf);
                        //
                        Intent intent = new Intent(this, typeof(dlgSurfaceProp));
                        // Its return goes to the PROPERTIES branch of OnActivityResult, which
                        // saves the surface on Ok and then empties the hand-off list.
                        this.StartActivityForResult(intent, dlgSurfaces.LAUNCH_ACTIVITY_PROPERTIES);
                    }
                }
            }
            //
            m_Adapter.ClearSelection();
        }

        /// <summary>
        /// Same hand-off as editing, but opens the read-only view with the BACK code, so on return
        /// the selection and the hand-off list are cleared whatever the result.
        /// </summary>
        public void Popup_CmdView(int position)
        {
            if (position >= 0) {
                if (position < m_Doc.ListSurfaces.Count) {
                    TSurface surf = m_Doc.ListSurfaces[position] as TSurface;
                    //
                    if (surf != null) {
                        if (m_Doc.ListSurfaceProperties == null)
                        {
                            m_Doc.ListSurfaceProperties = new List<TSurface>();
                        }
                        //
                        m_Doc.ListSurfaceProperties.Clear();
                        m_Doc.ListSurfaceProperties.Add(surf);
                        //
                        Intent intent = new Intent(this, typeof(dlgSurfaceView));
                        this.StartActivityForResult(intent, dlgSurfaces.LAUNCH_ACTIVITY_BACK);
                    }
                }
            }
            //
            m_Adapter.ClearSelection();
        }

        /// <summary>
        /// Contextual menu delete command.
        /// </summary>
        /// <param name="position"></param>
        public void Popup_CmdDelete(int position)
        {
            // Check valid position
            if (position < 0 || position >= m_Doc.ListSurfaces.Count)
                return;
            //
            Messages.MessageWarningYesNo(
                this,
                m_Strings[Resource.String.SURF_DELETEMSG1],
                m_Strings[Resource.String.SURF_DELETEMSG] + Common.CRCR + m_Strings[Resource.String.POPUP_MENU_QUESTION],
                OnDialogMessageDelete);
        }

        /// <summary>
        /// Contextual menu option "stakeout" on surface object.
        /// </summary>
        /// <param name="position"></param>
        public void Popup_CmdStakeout(int position)
        {
            //
            MainActivity.AppActivity.ConnectInstrument(null, false);
            //
            // GPS?
            //
            if (MainActivity.AppActivity.Gps != null &&
                MainActivity.AppActivity.Gps.IsConnected && MainActivity.AppActivity.StakeoutGPS_SurfaceEnabled())
            {
                // Check valid position
                if (position >= 0 && position < m_Doc.ListSurfaces.Count)
                {
                    // GPS is tried first and wins only when a receiver is connected and GPS
                    // surface stakeout is enabled; otherwise the TPS branch is checked. The
                    // instrument connection is requested before either check.
                    TSurface surf = m_Doc.ListSurfaces[position] as TSurface;
                    //
                    if (surf != null)
                    {
                        if (m_Doc.ListSurfaceProperties == null)
                        {
                            m_Doc.ListSurfaceProperties = new List<TSurface>();
                        }
                        //
                        m_Doc.ListSurfaceProperties.Clear();
                        m_Doc.ListSurfaceProperties.Add(surf);
                        //
                        Intent intent = new Intent(this, typeof(GPSStakeoutSurface));
                        this.StartActivity(intent);
                    }
                }
            }
            //
            // TPS?
            //
            else if (MainActivity.AppActivity.TpsInstrument != null)
            {
                // A TPS stakeout needs the instrument connected, TPS surface stakeout enabled and
                // a valid position. Failing any of these does nothing apart from clearing the
                // selection.
                if (MainActivity.AppActivity.TpsInstrument.IsConnected)
                {
                    if (MainActivity.AppActivity.StakeoutTPS_SurfaceEnabled())
                    {
                        // Check valid position
                        if (position >= 0 && position < m_Doc.ListSurfaces.Count)
                        {
                            // Both the instrument setup and the session setup must be done. If
                            // either is missing, a warning is shown and no stakeout screen opens.
                            if (m_Doc.TpsConfig.SetupDone && m_Doc.TpsConfig.SessionSetupDone)
                            {
                                TSurface surf = m_Doc.ListSurfaces[position] as TSurface;
                                //
                                if (surf != null)
                                {
                                    if (m_Doc.ListSurfaceProperties == null)
                                    {
                                        m_Doc.ListSurfaceProperties = new List<TSurface>();
                                    }
                                    //
                                    m_Doc.ListSurfaceProperties.Clear();
                                    m_Doc.ListSurfaceProperties.Add(surf);
                                    //
                                    Intent intent = new Intent(this, typeof(TPSStakeoutSurface));
                                    // Started without a result code, so OnActivityResult never
                                    // runs for it and the hand-off list is left filled.
                                    this.StartActivity(intent);
                                }
                            }
                            else
                            {
                                // Shown only when the TPS is connected, stakeout is enabled and
                                // the position is valid, but a setup step is missing.
                                Messages.MessageWarningOK(this, MainActivity.APP_NAME,
                                    m_Strings[Resource.String.SURF_SETUPMISSINGMSG]);
                            }
                        }
                    }
                }
            }
            //
            m_Adapter.ClearSelection();
        }

        /// <summary>
        /// Callback called with user's selected response.
        /// </summary>
        /// <param name="which"></param>
        private void OnDialogMessageDelete(Messages.DialogButton which) {
            // Check button clicked
            if (which == Messages.DialogButton.Yes) {

                // The row comes from m_Popup.Tag, set by the popup or the delete button. A No
                // answer skips deletion but still clears the highlight and refreshes the
                // empty-list state.
                int position = (int)(m_Popup.Tag);
                // Check valid position
                if (position >= 0) {
                    if (position < m_Adapter.Count) {
                        // The position is checked against the adapter count, then the surface's
                        // stored data is deleted under the session label before it is taken out of
                        // the document's list.
                        TSurface surf = m_Adapter.GetItem(position) as TSurface;
                        // Delete surface
                        surf.Delete(m_Doc.SessionLabel);
                        // Remove item from access structures
                        m_Doc.ListSurfaces.Remove(surf);

                        // Ensure item is visible on listview.
                        MIRITIA.Components.UI.Utils.EnsureVisible(m_List, position);

                        // Tells the caller on return that the surface set changed.
                        m_Changed = true;
                    }
                }
            }
            //
            // Undo highlights of selected item
            //
            m_Adapter.ClearSelection();
            //
            OnAfterPropertiesChanges_();
        }

        // -------------------------
        // Surfaces: List Adapter
        // -------------------------

        private class SurfaceListAdapter : AdvanceListViewAdapter {
            /// <summary>
            /// The owning activity, through which rows read its mode, strings, document and
            /// ListView.
            /// </summary>
            private dlgSurfaces m_Screen = null;

            /// <summary>
            /// Passes the check-button view id to the base adapter, which uses that view in each
            /// row.
            /// </summary>
            public SurfaceListAdapter(dlgSurfaces CurrentScreen, Context CurrentContext, ListView what,
                TSurfaces Data, int nRes_)
                : base(CurrentScreen, CurrentContext, what, Data, nRes_, Resource.Id.listViewSurfacesCheckButton) {
                //
                m_Screen = CurrentScreen;
            }

            /// <summary>
            /// The base adapter builds or reuses the row, and this fills in the surface's fields
            /// and the controls that depend on the mode.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent) {
                View itemView = base.GetView(position, convertView, parent);
                //
                if (itemView != null) {
                    TSurface surf = this.GetItem(position) as TSurface;
                    // Text fields

                    ImageView imView = itemView.FindViewById<ImageView>(Resource.Id.listViewSurfacesCheckButton);
                    //
                    TextView tvLabel = itemView.FindViewById<TextView>(Resource.Id.textViewSurfaceResultsLabel);
                    TextView tvType = itemView.FindViewById<TextView>(Resource.Id.textViewSurfaceResultsType);
                    TextView tvValMin = itemView.FindViewById<TextView>(Resource.Id.textViewSurfaceResultsElevelMin);
                    TextView tvValMax = itemView.FindViewById<TextView>(Resource.Id.textViewSurfaceResultsElevelMax);
                    TextView tvArea = itemView.FindViewById<TextView>(Resource.Id.textViewSurfaceResultsArea);
                    TextView tvArea2 = itemView.FindViewById<TextView>(Resource.Id.textViewSurfaceResultsArea2);
                    TextView tvVol = itemView.FindViewById<TextView>(Resource.Id.textViewSurfaceResultsVolume);
                    //
                    ImageButton imgDeleteButton = (ImageButton)itemView.FindViewById(Resource.Id.listViewSurfaceDeleteButton);

                    // In PROPERTIES and DELETE modes the check image follows the surface's
                    // IsSelected flag and can be tapped. Its minimum width comes from a DP
                    // dimension converted to pixels.
                    if (m_Screen.m_Type == dlgSurfacesType.PROPERTIES || m_Screen.m_Type == dlgSurfacesType.DELETE) {
                        if (surf.IsSelected) {
                            imView.SetImageResource(Resource.Drawable.check_box_unchecked);
                        }
                        else {
                            imView.SetImageResource(Resource.Drawable.check_box);
                        }

                        imView.SetMinimumWidth(Graphics.DPToPixel(m_Screen, (int)m_Screen.Resources.GetDimension(Resource.Dimension.surflist_chkbox_w)));

                        // The click handler is attached only when a new row is inflated. A
                        // recycled row keeps its handler, so it never gets a second one.
                        if (convertView == null) {
                            // Handle record's check button click events locally, do not pass them to the ListView.
                            // See: http://docs.xamarin.com/recipes/android/resources/lists_and_grids/handle_checkbox_clicks_in_a_android_listview/
                            imView.Clickable = true;
                            imView.Click += OnSurfCheckClicked;
                        }
                    }
                    else {
                        // In outline selection every row shows the same image and has no toggle
                        // handler attached here.
                        imView.SetImageResource(Resource.Drawable.checkbox_selected);
                    }

                    // Elevations and both area values are formatted through the document's
                    // LineStore, so they follow the session's distance format.
                    if (surf != null) {
                        tvLabel.Text = surf.Label;
                        tvType.Text = m_Screen.m_Strings[Resource.String.SURF_TYPETEXT];
                        tvValMin.Text = m_Screen.m_Doc.LineStore.FormatDistance(surf.ElevationMin);
                        tvValMax.Text = m_Screen.m_Doc.LineStore.FormatDistance(surf.ElevationMax);
                        tvArea.Text = m_Screen.m_Strings[Resource.String.SURF_AREA2DTEXT];
                        tvArea2.Text = m_Screen.m_Doc.LineStore.FormatDistance(
                            surf.Area2D.Value, true);
                        tvVol.Text = m_Screen.m_Doc.LineStore.FormatDistance(
                            surf.Area3D.Value, true);
                    }

                    // The per-row delete button is visible in PROPERTIES and OUTLINE_SELECTION
                    // modes and invisible in DELETE mode.
                    if (m_Screen.m_Type == dlgSurfacesType.PROPERTIES || m_Screen.m_Type == dlgSurfacesType.OUTLINE_SELECTION) {
                        imgDeleteButton.Visibility = ViewStates.Visible;
                    }
                    else {
                        imgDeleteButton.Visibility = ViewStates.Invisible;
                    }
                }

                return itemView;
            }

            /// <summary>
            /// The tapped image's parent is the row, and the ListView turns that row into a
            /// position, which picks the surface.
            /// </summary>
            private void OnSurfCheckClicked(object sender, EventArgs e) {
                View itemView = ((Android.Views.View)sender).Parent as Android.Views.View;
                int position = m_Screen.m_List.GetPositionForView(itemView);

                TSurface surf = this.GetItem(position) as TSurface;

                if (surf != null) {
                    // The new check state is saved under the session label, the rows are redrawn,
                    // and m_Changed is set so the caller learns of the change.
                    surf.IsSelected = !surf.IsSelected;

                    //
                    // Save modified value to binary file
                    //
                    surf.Save(m_Screen.m_Doc.SessionLabel);

                    // Notify list view adapter's data set has changed. This will trigger a re-read of the data set.
                    this.NotifyDataSetChanged();
                    //
                    m_Screen.m_Changed = true;
                }
            }
        }
    }
}
