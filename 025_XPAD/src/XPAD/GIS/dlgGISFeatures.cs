/*
 * Lists the GIS features held in the shared document's library and lets the user pick one, add,
 * edit, delete, import or export them. The activity starts in one of three modes taken from the
 * PARAM_MODE extra. The mode decides the bottom-bar buttons, what a row tap does and how
 * OnBarItemClicked maps a button position to an action, so the buttons added in
 * InitCustomComponents and SwitchMode must stay in step with those switch cases. Changes are made
 * directly on the library's feature list, and mOldChanged records them; this activity calls
 * SaveGISFeatures only when the user leaves through Back. Editor and file-picker results come back
 * through OnActivityResult, and a picked feature reaches the caller through the document's
 * SelectedGISFeatures list rather than the result intent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Communication;

using MIRITIA.Components.UI;

using MIRITIA.Dialogs;
using MIRITIA.FileDialogs;
using XPAD;
using Surveying;

namespace XPAD.GIS
{
    /// <summary>
    /// Activity that hosts the feature list, a multi-select action bar, a per-row popup menu and
    /// the bottom toolbar, and receives toolbar and popup events through the interfaces it
    /// implements.
    /// </summary>
    [Activity(Label = "dlgGISFeatures")]
    public class dlgGISFeatures : MIRITIA.Components.UI.BaseActivity, ToolBar.IOnBarListener, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
    {
        /// <summary>
        /// Intent extra keys. PARAM_MODE carries the start mode as a short, and PARAM_CHANGED is
        /// returned to the caller as a bool saying whether the library was modified.
        /// </summary>
        public const string PARAM_MODE = "_mode";
        public const string PARAM_FEATURE = "_obj";
        public const string PARAM_CHANGED = "_changed";

        /// <summary>
        /// Browse is a picker that returns the tapped feature. Edit adds management actions and can
        /// be toggled back to Browse through SwitchMode. Manager has the same actions plus a delete
        /// button at position 3, and its bar handler never calls SwitchMode.
        /// </summary>
        public enum GISFeaturesActivityMode
        {
            Browse,
            Edit,
            Manager
        }

        /// <summary>
        /// Current mode. It starts from the intent extra, but SwitchMode changes it between Browse
        /// and Edit at runtime, so GetView and the click handlers read it on every call.
        /// </summary>
        private GISFeaturesActivityMode mActivityMode;
           
        private ListView mListViewGISFeatures;

        private LinearLayout mLayoutMultiActionBar;
        private TextView mTextViewSelectedCount;
        private TextView mTextViewEmpty;
        private GISFeaturesAdapter mGISFeaturesAdapter;
        private MIRITIA.Components.UI.PopupMenu mContextMenu;

        /// <summary>
        /// Dirty flag set by add, edit, import and delete. On Back it decides whether
        /// SaveGISFeatures runs, and it is returned as PARAM_CHANGED.
        /// </summary>
        private bool mOldChanged;

        /// <summary>
        /// Path of the last successful export, kept so the confirmation callback can store it as
        /// the GIS library reference after the dialog closes.
        /// </summary>
        private string mExportPath;

        /// <summary>
        /// Shared document taken from the main activity. Its LibraryGIS.Features list is what the
        /// adapter shows and what add, remove and import change.
        /// </summary>
        private CommandLineInvoker mDocument;
        /// <summary>
        /// Localized strings for this dialog, indexed by number; OnCreate fills the array before
        /// any other code reads it.
        /// </summary>
        private string[] mStrings;

        public dlgGISFeatures() : base(AppBarOptions.None)
        {
        }

        /// <summary>
        /// Strings must be loaded before InitCustomComponents, which reads them for titles and
        /// buttons. The layout must also be set first so that FindViewById finds the views. When
        /// the mode extra is absent, the activity opens in Manager mode.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            mStrings = LanguageManager.LoadStrings("dlgGISFeatures");
            this.mActivityMode = (GISFeaturesActivityMode)Intent.GetShortExtra(PARAM_MODE, (short)GISFeaturesActivityMode.Manager);

            SetContentView(Resource.Layout.miritia_ui_appbar);
            InitCustomComponents();            
        }
        
        /// <summary>
        /// Maps a bottom-bar button position to an action for the current mode. The positions match
        /// the order in which InitCustomComponents and SwitchMode add the buttons. Clicks from any
        /// toolbar other than BottomBar are ignored.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                switch (this.mActivityMode)
                {
                    case GISFeaturesActivityMode.Browse:
                        {
                            switch (position)
                            {
                                // Back saves the library only if something changed, then finishes
                                // with Result.Canceled while still attaching the changed flag. The
                                // flag, not the result code, tells the caller whether the library
                                // was modified.
                                case 0:
                                    if (this.mOldChanged == true)
                                        mDocument.LibraryGIS.SaveGISFeatures();

                                    Intent data;
                                    data = new Intent();
                                    data.PutExtra(PARAM_CHANGED, this.mOldChanged);
                                    SetResult(Result.Canceled, data);
                                    Finish();
                                    break;
                                // Position 1 in Browse is Select, which switches to Edit mode; no
                                // other position does anything in this mode.
                                case 1:
                                    SwitchMode();
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }

                    case GISFeaturesActivityMode.Edit:
                        {
                            switch (position)
                            {

                                // While rows are checked, Back only leaves multi-delete by
                                // clearing the selection; otherwise it returns from Edit to Browse
                                // rather than closing the activity.
                                case 0:
                                    {
                                        if (mGISFeaturesAdapter.State == GISFeaturesAdapter.AdapterState.MultiDelete)
                                            mGISFeaturesAdapter.ClearSelection();
                                        else
                                            SwitchMode();
                                    }
                                    break;
                                case 1:
                                    ShowMenuBottomBar();
                                    break;
                                case 2:
                                    {
                                        // Opens the feature editor for a new feature; its result
                                        // arrives in OnActivityResult under
                                        // REQUEST_ADD_GIS_FEATURE.
                                        Intent intent = new Intent(this, typeof(dlgEditGISFeature));
                                        intent.PutExtra(dlgEditGISFeature.PARAM_GISFEATURE_NEW, true);
                                        StartActivityForResult(intent, dlgEditGISFeature.REQUEST_ADD_GIS_FEATURE);
                                    }
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }

                    case GISFeaturesActivityMode.Manager:
                        {
                            switch (position)
                            {
                                case 0:
                                    {
                                        // Unlike Edit, Back in Manager closes the activity and
                                        // saves first when the flag is set. While in multi-delete
                                        // it only clears the checks.
                                        if (mGISFeaturesAdapter.State != GISFeaturesAdapter.AdapterState.MultiDelete)
                                        {
                                            if (this.mOldChanged == true)
                                                mDocument.LibraryGIS.SaveGISFeatures();

                                            Intent data;
                                            data = new Intent();
                                            data.PutExtra(PARAM_CHANGED, this.mOldChanged);
                                            SetResult(Result.Canceled, data);
                                            Finish();
                                        }
                                        else
                                            mGISFeaturesAdapter.ClearSelection();
                                    }
                                    break;
                                case 1:
                                    ShowMenuBottomBar();
                                    break;
                                case 2:
                                    {
                                        Intent intent = new Intent(this, typeof(dlgEditGISFeature));
                                        intent.PutExtra(dlgEditGISFeature.PARAM_GISFEATURE_NEW, true);
                                        StartActivityForResult(intent, dlgEditGISFeature.REQUEST_ADD_GIS_FEATURE);
                                    }
                                    break;
                                case 3:
                                    {
                                        // Deleting checked rows does nothing when none are
                                        // checked. Otherwise it asks for confirmation, then runs
                                        // DeleteGISFeatures inside a progress dialog; on
                                        // completion it clears the checks, scrolls to the first
                                        // row and refreshes the empty-list text. Answering No only
                                        // clears the checks.
                                        if (mGISFeaturesAdapter.CheckedItems.Count > 0)
                                        {
                                            MIRITIA.Messages.MessageWarningYesNo(this, mStrings[50], mStrings[51], (btn) =>
                                            {
                                                if (btn == MIRITIA.Messages.DialogButton.Yes)
                                                {
                                                    // Empty argument array; DeleteGISFeatures does not
                                                    // read its arguments.
                                                    var params2 = new Java.Lang.String[0];
                                                    new ProgressDialogTask(this, mStrings[1007], mStrings[1006], DeleteGISFeatures, (result) =>
                                                    {
                                                        mGISFeaturesAdapter.ClearSelection();
                                                        Utils.EnsureVisible(mListViewGISFeatures, 0);
                                                        UpdateMessage();
                                                    }, false, null).Execute(params2);
                                                }
                                                else
                                                {
                                                    this.mGISFeaturesAdapter.ClearSelection();
                                                }
                                            });
                                        }

                                    }
                                    break;
                                default:
                                    break;
                            }
                            break;
                        }
                    default:
                        break;
                }

            }
        }

        /// <summary>
        /// Dispatches results from the feature editor and the two file pickers. Any result other
        /// than Ok falls through and changes nothing.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {            
            base.OnActivityResult(requestCode, resultCode, data);

            if (requestCode == dlgEditGISFeature.REQUEST_ADD_GIS_FEATURE &&
                resultCode == Result.Ok)
            {                
                // A new feature is treated as added only when the editor sent back data.
                if(data!=null)
                    DynamicImport();
                return;
            }
            if (requestCode == dlgEditGISFeature.REQUEST_EDIT_GIS_FEATURE &&
                resultCode == Result.Ok)
            {
                SaveEditGISFeature();
                return;
            }
            if (requestCode == MIRITIA.FileDialogs.OpenFileActivity.PICK_FILE_RESULT_CODE
                && resultCode == Android.App.Result.Ok)
            {
                // The open picker returns the chosen file path under PARAM_SELECTED_FILE, and that
                // file is imported into the library.
                string path = data.GetStringExtra(OpenFileActivity.PARAM_SELECTED_FILE);
                ImportGISFeatures(path);
                return;
            }
            if (requestCode == MIRITIA.FileDialogs.SaveFileActivity.PICK_FILE_RESULT_CODE
                && resultCode == Android.App.Result.Ok)
            {
                // The save picker returns the target path, and the library is exported there.
                string path = data.GetStringExtra(SaveFileActivity.PARAM_SELECTED_FILE);
                ExportGISFeatures(path);
                return;
            }
        }

        /// <summary>
        /// Builds the UI for the starting mode: toolbar buttons, list, adapter and the row popup
        /// menu. It also resets the changed flag and the export path, so it runs once per activity
        /// instance from OnCreate.
        /// </summary>
        private void InitCustomComponents()
        {            
            this.mOldChanged = false;
            this.mDocument = MainActivity.AppActivity.Document;

            this.mExportPath = "";

            ChangeTitleByMode();

            switch (mActivityMode)
            {
                case GISFeaturesActivityMode.Browse:
                    {
                        // The Browse bar has Back, Select and Add, plus a fourth placeholder at
                        // index 3 that starts hidden and that OnStateChange can reveal.
                        BottomBar.AddButton(BottomBarButton.Back);
                        BottomBar.AddButton(BottomBarButton.Select);
                        BottomBar.AddButton(BottomBarButton.Add);
                        BottomBar.AddButton(BottomBarButton.None);
                        BottomBar.RegisterBarListener(this);
                        BottomBar.SetButtonVisibility(3, ViewStates.Invisible);
                    }
                    break;
                default:
                    {
                        // Edit and Manager start with Back, Options and a labelled button at index
                        // 2, which OnBarItemClicked treats as Add in both modes.
                        BottomBar.AddButton(BottomBarButton.Back);
                        BottomBar.AddButton(BottomBarButton.Option);
                        BottomBar.AddButton(BottomBarButton.None, mStrings[76]);
                        BottomBar.RegisterBarListener(this);
                    }
                    break;
            }

            mLayoutMultiActionBar = FindViewById<LinearLayout>(Resource.Id.linear_layout_multi_action);
            mTextViewSelectedCount = FindViewById<TextView>(Resource.Id.text_view_selected_count);

            mListViewGISFeatures = FindViewById<ListView>(Resource.Id.list_view_list);
            mTextViewEmpty = FindViewById<TextView>(Resource.Id.text_view_empty);

            //Gestiamo il click dell'action bar
            if (this.mActivityMode == GISFeaturesActivityMode.Browse)
            {
                // In Browse the multi-action bar is hidden, and a tap on it returns an empty
                // choice through NoSearchClickEventHandler. That handler is wired only when the
                // activity starts in Browse.
                mLayoutMultiActionBar.Visibility = ViewStates.Gone;
                mLayoutMultiActionBar.Click += NoSearchClickEventHandler;
            }
            else
                mLayoutMultiActionBar.Visibility = ViewStates.Visible;

            mTextViewEmpty.Text= mStrings[105];
            mTextViewSelectedCount.Text = mStrings[1];

            // The adapter reads rows from the library's feature list and raises item clicks and
            // state changes, which drive the popup menu and the toolbar.
            this.mGISFeaturesAdapter = new GISFeaturesAdapter(this, mDocument.LibraryGIS.Features, mListViewGISFeatures);
            mListViewGISFeatures.Adapter = mGISFeaturesAdapter;
            mGISFeaturesAdapter.OnItemClick += GISFeaturesAdapter_OnItemClick;
            mGISFeaturesAdapter.OnStateChange += GISFeaturesAdapter_OnStateChange;

            // Row popup with action id 1 for edit and 2 for delete. OnPopUpMenuItemClick switches
            // on these ids, so the two must stay matched.
            this.mContextMenu=new MIRITIA.Components.UI.PopupMenu(this, MIRITIA.Components.UI.PopupMenu.PopupAnchor.Right);
            this.mContextMenu.AddPopupItem(new PopupItem(1, mStrings[97], this.Resources.GetDrawable(Resource.Drawable.ic_action_edit)));
            this.mContextMenu.AddPopupItem(new PopupItem(2, mStrings[98], this.Resources.GetDrawable(Resource.Drawable.ic_action_remove)));
            this.mContextMenu.SetOnActionItemClickListener(this);
            this.mContextMenu.SetOnDismissListener(this);

            UpdateMessage();
        }

        private void ChangeTitleByMode()
        {
            // Browse uses one title string, and Edit and Manager share another.
            if (this.mActivityMode == GISFeaturesActivityMode.Browse)
                AppBar.Title = mStrings[0];
            else
                AppBar.Title = mStrings[2];
        }

        private void UpdateMessage()
        {
            // Shows the empty-list text only when the adapter has no rows; it is called again
            // after each change to the list.
            if (mGISFeaturesAdapter.Count > 0)            
                mTextViewEmpty.Visibility = ViewStates.Gone;
            else
                mTextViewEmpty.Visibility = ViewStates.Visible;
        }

        /// <summary>
        /// Toggles between Browse and Edit and shows a toast for the new mode. It shows the
        /// multi-action bar in Edit and hides it in Browse. It then drops any checks and rebuilds
        /// the bottom bar so that its positions match OnBarItemClicked for the new mode.
        /// </summary>
        private void SwitchMode()
        {
            if (this.mActivityMode == GISFeaturesActivityMode.Browse)
            {
                this.mLayoutMultiActionBar.Visibility = ViewStates.Visible;
                this.mActivityMode = GISFeaturesActivityMode.Edit;
                
                MIRITIA.Core.Toast.MakeText(this, mStrings[9], ToastLength.Short).Show();
            }
            else if (this.mActivityMode == GISFeaturesActivityMode.Edit)
            {
                this.mLayoutMultiActionBar.Visibility = ViewStates.Gone;
                this.mActivityMode = GISFeaturesActivityMode.Browse;
                
                MIRITIA.Core.Toast.MakeText(this, mStrings[3], ToastLength.Short).Show();
            }
            this.mGISFeaturesAdapter.ClearSelection();
            ChangeTitleByMode();
            BottomBar.Clear();
            // The rebuilt Browse bar has Back, Select and a labelled third button. The Edit bar
            // has Back, Options, Add and a hidden fourth slot at index 3.
            if (this.mActivityMode == GISFeaturesActivityMode.Browse)
            {
                BottomBar.AddButton(BottomBarButton.Back);
                BottomBar.AddButton(BottomBarButton.Select);
                BottomBar.AddButton(BottomBarButton.None, mStrings[76]);
            }
            else
            {
                BottomBar.AddButton(BottomBarButton.Back);
                BottomBar.AddButton(BottomBarButton.Option);
                BottomBar.AddButton(BottomBarButton.Add);
                BottomBar.AddButton(BottomBarButton.None);
                BottomBar.SetButtonVisibility(3, ViewStates.Invisible);
            }
        }

        private void NoSearchClickEventHandler(object sender, System.EventArgs e)
        {
            // Returns a selection holding a single null entry, so the caller receives an explicit
            // empty choice. The list is created first when the document has none yet.
            if (this.mDocument.SelectedGISFeatures == null)
            {
                this.mDocument.SelectedGISFeatures = new List<GISFeature>();
            }
            this.mDocument.SelectedGISFeatures.Clear();
            this.mDocument.SelectedGISFeatures.Add(null);
            SetResult(Result.Ok);
            Finish();
        }

        private void GISFeaturesAdapter_OnItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            //In browse-mode bisogna ritornare l'elemento selezionato
            if (this.mActivityMode == GISFeaturesActivityMode.Browse)
            {
                GISFeature feature = this.mGISFeaturesAdapter.GetItem(e.Position) as GISFeature;
                if (mDocument.SelectedGISFeatures == null)
                {
                    mDocument.SelectedGISFeatures = new List<GISFeature>();
                }
                mDocument.SelectedGISFeatures.Clear();                                
                mDocument.SelectedGISFeatures.Add(feature);
                SetResult(Result.Ok);
                Finish();
            }
            else if (this.mActivityMode == GISFeaturesActivityMode.Manager || this.mActivityMode == GISFeaturesActivityMode.Edit)
            {
                GISFeature f = this.mGISFeaturesAdapter.GetItem(e.Position) as GISFeature;
                if (f != null)
                {
                      ShowContextMenu(sender, e.Position);
                }
            }
        }

        private void GISFeaturesAdapter_OnStateChange(GISFeaturesAdapter.AdapterState state)
        {
            // Shows toolbar positions 3 and 4 while multi-delete is active and hides them
            // otherwise.
            if (state == GISFeaturesAdapter.AdapterState.MultiDelete)
            {
                BottomBar.SetButtonVisibility(3, ViewStates.Visible);
                BottomBar.SetButtonVisibility(4, ViewStates.Visible);
            }
            else
            {
                BottomBar.SetButtonVisibility(3, ViewStates.Invisible);
                BottomBar.SetButtonVisibility(4, ViewStates.Invisible);
            }
        }

        private void ShowMenuBottomBar()
        {
            // In Normal state the menu offers import, export and multi-select; in multi-delete it
            // offers select all and deselect all. The options carry the tags 0 to 4.
            List<QuickAction> actions = new List<QuickAction>();

            if (mGISFeaturesAdapter.State == GISFeaturesAdapter.AdapterState.Normal)
            {
                actions.Add(new QuickAction(mStrings[11], 0));
                actions.Add(new QuickAction(mStrings[12], 1));
                actions.Add(new QuickAction(mStrings[13], 2));
            }
            else if(this.mGISFeaturesAdapter.State==GISFeaturesAdapter.AdapterState.MultiDelete)
            {
                actions.Add(new QuickAction(mStrings[15], 3));
                actions.Add(new QuickAction(mStrings[16], 4));
            }

            // The callback receives the chosen item's tag, and the branches below are keyed on
            // that tag.
            Dialogs.DialogMenuList(this, mStrings[20], actions, false, false, this.Resources.GetDimensionPixelSize(Resource.Dimension.miritia_widget_image_button_size), (position) =>
            {
                if (position == 0) //Importa da file
                {
                    // The suggested file is named after the library config file without its
                    // extension, placed in the app data folder with the import/export extension.
                    // For a config named site.cfg, this gives AppDataFolder + "/site" + that
                    // extension.
                    string sPath = MainActivity.AppDataFolder + "/" + System.IO.Path.GetFileNameWithoutExtension(MainActivity.AppActivity.Document.LibraryConfigPath) + Constants.EXTENSION_IMPORT_EXPORT_CNF;
                    Intent intent = new Intent(this, typeof(OpenFileActivity));
                    intent.PutExtra(OpenFileActivity.PARAM_SELECTED_FILE, sPath);
                    intent.PutExtra(OpenFileActivity.PARAM_FILTER, ".gisvalues");
                    // This second PARAM_FILTER replaces the .gisvalues value set just above,
                    // because a later intent extra with the same key overwrites the earlier one.
                    intent.PutExtra(OpenFileActivity.PARAM_FILTER, Constants.OPEN_IMPORT_EXPORT_CNF_EXTENSIONS);
                    intent.PutExtra(OpenFileActivity.PARAM_EXTENSIONS_DESCR, CommandLineInvoker.CloudClientId);
                    intent.PutExtra(OpenFileActivity.PARAM_ONLY_EXTERNAL, false);
                    intent.PutExtra(OpenFileActivity.PARAM_SHOW_HIDDEN_FILE, false);
                    StartActivityForResult(intent, OpenFileActivity.PICK_FILE_RESULT_CODE);
                }
                else if (position == 1)//Esporta su file
                {
                    // Export is offered only when the library holds at least one feature, and the
                    // previous export path is cleared before the picker opens.
                    if (mDocument.LibraryGIS.Features.Count > 0)
                    {
                        this.mExportPath = "";
                        string sPath = MainActivity.AppDataFolder + "/" + System.IO.Path.GetFileNameWithoutExtension(MainActivity.AppActivity.Document.LibraryConfigPath) + Constants.EXTENSION_IMPORT_EXPORT_CNF;
                        Intent intent = new Intent(this, typeof(SaveFileActivity));
                        intent.PutExtra(SaveFileActivity.PARAM_SELECTED_FILE, sPath);
                        intent.PutExtra(SaveFileActivity.PARAM_FILTER, ".gisvalues");
                        intent.PutExtra(SaveFileActivity.PARAM_FILTER, Constants.OPEN_IMPORT_EXPORT_CNF_EXTENSIONS);
                        intent.PutExtra(SaveFileActivity.PARAM_EXTENSIONS_DESCR, CommandLineInvoker.CloudClientId);
                        intent.PutExtra(SaveFileActivity.PARAM_ONLY_EXTERNAL, false);
                        intent.PutExtra(SaveFileActivity.PARAM_SHOW_HIDDEN_FILE, false);                        
                        StartActivityForResult(intent, SaveFileActivity.PICK_FILE_RESULT_CODE);
                    }
                }
                else if (position == 2) //Selezione multipla
                {
                    mGISFeaturesAdapter.SetMultiDeleteMode();
                }
                else if (position == 3) //Seleziona tutti
                {
                    mGISFeaturesAdapter.SelectAll();
                }
                else if (position == 4) //Deseleziona tutti
                {                                        
                    mGISFeaturesAdapter.DeselectAll();
                }                
            });
        }

        
        /// <summary>
        /// Runs after the editor adds a feature. It marks the library changed, drops the checks,
        /// scrolls to the last row and refreshes the empty-list text.
        /// </summary>
        private void DynamicImport()
        {
            this.mOldChanged = true;
            mGISFeaturesAdapter.ClearSelection();
            Utils.EnsureVisible(mListViewGISFeatures, mGISFeaturesAdapter.Count-1);
            UpdateMessage();
        }
        /// <summary>
        /// Writes the library to the given path. On success it remembers the path and asks whether
        /// to make it the GIS library reference in the app settings, reading mExportPath when the
        /// user answers. On failure only a toast is shown and no path is stored.
        /// </summary>
        private void ExportGISFeatures(string path)
        {
            if (mDocument.LibraryGIS.Export(path) == true)
            {
                this.mExportPath = path;
                MIRITIA.Core.Toast.MakeText(this, mStrings[23], ToastLength.Short).Show();
                MIRITIA.Messages.MessageInformationYesNo(this, mStrings[24], mStrings[25], (btn) =>
                {
                    if (btn == MIRITIA.Messages.DialogButton.Yes)
                    {
                        MainActivity.AppActivity.AppSettings.RefLibGIS = this.mExportPath;
                    }
                });
            }
            else
                MIRITIA.Core.Toast.MakeText(this, mStrings[24], ToastLength.Short).Show();
        }
        private void ImportGISFeatures(string path)
        {
            // The library is marked changed before importing, whatever Import does, because its
            // outcome is not checked. Afterwards the checks are cleared and the empty-list text is
            // updated.
            this.mOldChanged = true;
            mDocument.LibraryGIS.Import(path);
            this.mGISFeaturesAdapter.ClearSelection();
            UpdateMessage();
        }
        private void SaveEditGISFeature()
        {
            // Nothing is copied back from the editor's result here; the activity only records that
            // the library changed and clears the checks.
            this.mOldChanged = true;
            this.mGISFeaturesAdapter.ClearSelection();
        }

        /// <summary>
        /// Work function for the progress task. It removes every checked feature from the library
        /// list, walking the checked items from last to first, and reports progress as a percentage
        /// of the items handled. With 4 checked items the updates are 25, 50, 75 and 100, and
        /// entries that are not features are skipped but still counted. With none checked the loop
        /// never runs, so the division is never reached. Any exception returns false, and features
        /// removed before it stay removed.
        /// </summary>
        private bool DeleteGISFeatures(ProgressDialogTaskUpdateProgressProc update, params Java.Lang.String[] args)
        {
            try
            {
                int k = mGISFeaturesAdapter.CheckedItems.Count;
                int ks = 0;
                for (int i = k - 1; i >= 0; i -= 1)
                {
                    ks++;
                    var feature = mGISFeaturesAdapter.CheckedItems[i] as GISFeature;
                    if (feature != null)
                    {
                        // Removal is by reference, so the feature's position in the library list
                        // does not matter.
                        mDocument.LibraryGIS.Features.Remove(feature);
                        this.mOldChanged = true;
                    }
                    update((int)(100.0 * ks / k));
                }
                return true;
            }
            catch { return false; }
        }

        private void ShowContextMenu(object sender, int position)
        {
            // Stores the row position in the popup's Tag so the chosen action knows which row it
            // applies to, then anchors the popup to the sender view.
            var feature = this.mGISFeaturesAdapter.GetItem(position) as GISFeature;
            if (feature != null)
            {
                mContextMenu.Tag = position;
                mContextMenu.Show((View)sender);
            }
        }
        public void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId)
        {
            // Both actions read the row position back from the Tag set in ShowContextMenu; Edit
            // also clears the checks before opening the editor.
            switch (actionId) 
            { 
                case 1: //Edit
                    this.mGISFeaturesAdapter.ClearSelection();                    
                    int position=(int)mContextMenu.Tag;
                    EditGISFeature(position);
                    break;
                case 2: //Delete
                    position=(int)mContextMenu.Tag;
                    DeleteGISFeature(position);
                    break;

                default:  
                    break; 
            }  
        }

        public void OnPopupDismiss ()
        {
            // Closing the popup clears the checks.
            this.mGISFeaturesAdapter.ClearSelection();
        }


        private void EditGISFeature(int position)
        {
            // Ignores positions outside the list. Otherwise it opens the editor on an existing
            // feature by index, and the result is handled under REQUEST_EDIT_GIS_FEATURE.
            if (position < 0)
                return;
            if (position >= mGISFeaturesAdapter.Count)
                return;

            Intent intent = new Intent(this, typeof(dlgEditGISFeature));
            intent.PutExtra(dlgEditGISFeature.PARAM_GISFEATURE_NEW, false);
            intent.PutExtra(dlgEditGISFeature.PARAM_GISFEATURE_INDEX, position);
            StartActivityForResult(intent, dlgEditGISFeature.REQUEST_EDIT_GIS_FEATURE);
        }
        private void DeleteGISFeature(int position)
        {
            // Asks for confirmation before deleting. When the user answers, the index is read
            // again from the popup Tag and checked against the current count, because the list may
            // have changed while the dialog was open. The feature is then removed by index from
            // the library list.
            if (position < 0)
                return;
            if (position >= mGISFeaturesAdapter.Count)
                return;

            MIRITIA.Messages.MessageWarningYesNo(this, mStrings[98], mStrings[99], (btn) =>
            {
                if (btn == MIRITIA.Messages.DialogButton.Yes)
                {
                    int index = (int)this.mContextMenu.Tag;
                    if (index < 0)
                        return;
                    if (index >= mGISFeaturesAdapter.Count)
                        return;
                    this.mOldChanged = true;
                    var feature = mGISFeaturesAdapter.GetItem(index) as GISFeature;
                    mDocument.LibraryGIS.Features.RemoveAt(index);
                    mGISFeaturesAdapter.ClearSelection();
                    // Scrolls to the slot the removed row occupied, so the list stays near where
                    // the user was.
                    Utils.EnsureVisible(mListViewGISFeatures, index);
                    UpdateMessage();
                }
            });
        }
        /// <summary>
        /// Row adapter over the library's feature list. It gets its layout handling from
        /// AdvanceListViewAdapter, which also provides the checked items and the Normal or
        /// MultiDelete state used by the activity.
        /// </summary>
        public class GISFeaturesAdapter : AdvanceListViewAdapter
        {
            readonly dlgGISFeatures context;
            readonly List<GISFeature> objects;
            /// <summary>
            /// Views of the row currently being bound. They are reassigned on every GetView call
            /// and hold nothing between rows.
            /// </summary>
            ImageView mImageViewIcon;
            TextView mTextViewName;
            TextView mTextViewMaterial;            
            ImageButton mImageButtonMenu;


            public GISFeaturesAdapter(dlgGISFeatures activity, List<GISFeature> objects, ListView listView) : base(activity, activity, listView, objects, Resource.Layout.search_import_gis_item_list, Resource.Id.list_item_layout_style)
            {
                this.context = activity;
                this.objects = objects;
            }

            /// <summary>
            /// Takes the row view from the base adapter and inflates the item layout only if that
            /// returned null. It then fills in a fixed icon, the feature name, and a second line
            /// made of a label string followed by the attribute count, such as the label plus "3"
            /// for three attributes. The per-row menu button is visible only in Edit or Manager
            /// while the adapter is in Normal state, so it disappears during multi-delete.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View view = base.GetView(position, convertView, parent);

                if (view == null)
                {
                    view = context.LayoutInflater.Inflate(Resource.Layout.search_import_gis_item_list, null);
                }

                mImageViewIcon = view.FindViewById<ImageView>(Resource.Id.image_view_icon);
                mTextViewName = view.FindViewById<TextView>(Resource.Id.text_view_name);
                mTextViewMaterial = view.FindViewById<TextView>(Resource.Id.text_view_material);
                mImageButtonMenu = view.FindViewById<ImageButton>(Resource.Id.image_button_menu);

                GISFeature feature = this.GetItem(position) as GISFeature;
                mImageViewIcon.SetImageResource(Resource.Drawable.ic_tree_type4);
                // The attribute line is cleared first, so a recycled row shows no stale count when
                // the item is null.
                mTextViewMaterial.Text = "";
                if (feature!=null)
                {
                    mTextViewName.Text = feature.Name;
                    mTextViewMaterial.Text = context.mStrings[104]+ feature.Attributes.Count.ToString();                    
                }

                if (context.mActivityMode == GISFeaturesActivityMode.Edit || context.mActivityMode == GISFeaturesActivityMode.Manager)
                {
                    if (this.State == GISFeaturesAdapter.AdapterState.Normal)
                        mImageButtonMenu.Visibility = ViewStates.Visible;
                    else
                        mImageButtonMenu.Visibility = ViewStates.Invisible;
                }
                else
                    mImageButtonMenu.Visibility = ViewStates.Invisible;


                return view;
            }

            /// <summary>
            /// The row count comes straight from the list given to the constructor, so changes made
            /// to that list show up in Count.
            /// </summary>
            public override int Count
            {
                get
                {
                    return objects.Count;
                }
            }
        }
    }
}
