/*
 * Shows the project's external documents and raster overlays from Prj.ExternalDocuments in a list,
 * imports new ones and edits each entry through a popup menu. The bottom bar either closes the
 * activity, returning a changed flag, or opens an import menu whose choices start file pickers.
 * Picked paths come back through OnActivityResult, which routes them by request code to import or
 * relink helpers, some of which start further activities. The tapped row index is kept in
 * Menu_ItemDocs.Tag and read back later by menu commands, the delete confirmation and picker
 * results, so it must be set before any of them run. Edits save the affected record to
 * Prj.ProjFilePath and set hasChanges, which is returned to the caller on Back.
 */
using System;

using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.PopupWindows;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Dialogs;
using static MIRITIA.Components.UI.Dialogs;
using XPAD.ImportExport;
using Surveying;
using static MIRITIA.Messages;

namespace XPAD.Document
{
    [Activity(Label = "dlgExtDocs")]
    public class dlgExtDocs : BaseActivity, ToolBar.IOnBarListener, PopupWindows.IActionItemClickListener, PopupWindows.IPopupDismissListener
    {
        /// <summary>
        /// Pattern pairs handed to DoOpenFileDialog; each extension is listed in both lower and
        /// upper case.
        /// </summary>
        const string DXF_IMPORT_FILTER = @"*.dxf|*.dxf|*.DXF|*.DXF";
        const string GEOTIFF_IMPORT_FILTER = @"*.gfd|*.gfd|*.GFD|*.GFD";

        public const string PARAM_CHANGED = "_changed";

        /// <summary>
        /// Bottom-bar positions; they match the order in which Init adds the three buttons, and
        /// OnBarItemClicked compares the clicked position against them.
        /// </summary>
        const Int16 tbbCmdBack = 0;
        const Int16 tbbCmdImport = 1;
        const Int16 tbbCmdNew = 2;
        /// <summary>
        /// Ids for the import menu built in Menu_Import: mnuCmdImport is the DXF entry,
        /// mnuCmdReplace the GeoTIFF entry and mnuCmdAppend the project entry, as decoded in
        /// Menu_ItemDXFGEOTIF_Click.
        /// </summary>
        const Int16 mnuCmdAppend = 1;
        const Int16 mnuCmdBack = 2;
        const Int16 mnuCmdImport = 3;
        const Int16 mnuCmdReplace = 4;

        /// <summary>
        /// Ids for the per-row popup; they reuse the numbers of the import menu, which does not
        /// clash because each menu reports to its own click handler.
        /// </summary>
        const Int16 mnuCmdDelete = 1;
        const Int16 mnuCmdLink = 2;
        const Int16 mnuCmdLoad = 3;
        const Int16 mnuCmdUnLoad = 4;
        const Int16 mnuCmdRename = 5;
        const Int16 mnuCmdZoomToDoc = 6;
        const Int16 mnuCmdZoomToLayer = 7;
        const Int16 mnuCmdSelectInactive = 8;
        const Int16 mnuCmdSelectActive = 9;
        const Int16 mnuCmdShow = 10;
        const Int16 mnuCmdHide = 11;


        /// <summary>
        /// The list view the adapter fills; Update swaps it with m_emptyText depending on the item
        /// count.
        /// </summary>
        ListView m_Lst = null;
        /// <summary>
        /// Wraps Prj.ExternalDocuments itself, so inserting into or removing from that list changes
        /// the positions the adapter reports.
        /// </summary>
        DocumentListAdapter m_Adp= null;
        /// <summary>
        /// Built once in Init and reused for every row; its Tag carries the row index between
        /// showing the menu and handling its results.
        /// </summary>
        PopupMenu Menu_ItemDocs = null;
        TextView m_emptyText;

        /// <summary>
        /// Localized strings indexed by ProjEnums values and, for two button captions, by the
        /// literal indexes 1 and 2.
        /// </summary>
        string[] m_langRes;
        /// <summary>
        /// Set in Init from MainActivity.AppActivity.Document; all saves use its ProjFilePath.
        /// </summary>
        CommandLineInvoker Prj;
        /// <summary>
        /// Internal so the nested adapter can set it when a row's icon is toggled.
        /// </summary>
        internal bool hasChanges = false;



        public dlgExtDocs() : base(MIRITIA.Components.UI.AppBarOptions.None)
        {

        }

        /// <summary>
        /// Strings must be loaded and the layout set before Init, because Init reads m_langRes and
        /// looks up views by id.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            m_langRes = MIRITIA.LanguageManager.LoadStrings("Dialogs");
            this.SetContentView(Resource.Layout.dlgExtDocs);
            Init();
        }


        /// <summary>
        /// Routes each returned request code to a helper; the picked path is read from a different
        /// extra depending on which activity produced it.
        /// </summary>
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            switch (requestCode)
            {
                // import file DXF
                case ConstRequests.REQUEST_SELECT_DXF_FILE:
                    {
                        // Only the presence of data is tested here, not resultCode.
                        if (data != null)
                        {
                            // The picked DXF path goes to the one-argument DoImportRasterFile,
                            // which hands it to dlgImportRaster; that activity's answer comes back
                            // below as REQUEST_IMPORT_RASTER_FILE.
                            string path = data.GetStringExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_SELECTED_FILE);
                            DoImportRasterFile(path);
                        }
                    }
                    break;
                // appendi DXF
                case ConstRequests.REQUEST_APPEND_XPADDOC_EXT_DXF:
                    {
                        if (data != null)
                        {
                            // This result carries its path in PARAM_FILENAME, not in the file
                            // dialog's selected-file extra.
                            string path = data.GetStringExtra(ConstParameters.PARAM_FILENAME);
                            DoUpdateLinkToDXFFile(path);
                        }
                    }
                    break;
                // append XPADProj (importa il contenuto di un altro XPAD)
                case ConstRequests.REQUEST_SELECT_PROJECT_EXT:
                    {
                        if (data != null)
                        {
                            // The picked project path goes to DoImportDXFFile, which rejects the
                            // currently open project and otherwise opens dlgImportExtDoc with
                            // copying enabled.
                            string path = data.GetStringExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_SELECTED_FILE);
                            DoImportDXFFile(path);
                        }
                    }
                    break;
                case ConstRequests.REQUEST_APPEND_XPADDOC_EXT_SCREENSHOT:
                    {
                        if (resultCode == Result.Ok)
                        {
                            // Missing position extras default to 0; z is used as the overlay's
                            // pixel size by DoUpdateLinkToScreenshotFile.
                            string fileName= data.GetStringExtra(ConstParameters.PARAM_FILENAME);
                            double x = data.GetDoubleExtra(ConstParameters.PARAM_POSX, 0);
                            double y = data.GetDoubleExtra(ConstParameters.PARAM_POSY, 0);
                            double z = data.GetDoubleExtra(ConstParameters.PARAM_POSZ, 0);
                            DoUpdateLinkToScreenshotFile(fileName, x, y, z);
                        }
                    }
                    break;
                // Both codes share one handler: a GeoTIFF picked directly from the file dialog,
                // and the answer from dlgImportRaster after a DXF pick.
                case ConstRequests.REQUEST_SELECT_GEOTIFF_FILE:
                case ConstRequests.REQUEST_IMPORT_RASTER_FILE:
                    {
                        if (resultCode == Result.Ok)
                        {
                            // The path key depends on the sender, e.g. REQUEST_SELECT_GEOTIFF_FILE
                            // reads OpenFileActivity.PARAM_SELECTED_FILE, while
                            // REQUEST_IMPORT_RASTER_FILE reads dlgImportRaster.PARAM_FILENAME; for
                            // a plain file-dialog result the other extras are absent and fall back
                            // to their defaults.
                            string fileName = data.GetStringExtra(requestCode == ConstRequests.REQUEST_SELECT_GEOTIFF_FILE ? MIRITIA.FileDialogs.OpenFileActivity.PARAM_SELECTED_FILE : dlgImportRaster.PARAM_FILENAME);
                            // Only the value 1 turns the background layer on; a missing extra
                            // reads as 0, so it stays off.
                            bool addBkgLayer = data.GetIntExtra(ConstParameters.PARAM_OPTIONS, 0) == 1;
                            string crsWKT = data.GetStringExtra(ConstParameters.PARAM_PROJECTION);
                            // When no format extra is sent, the raster is treated as DTM.
                            Int16 iFormat = data.GetShortExtra(ConstParameters.PARAM_FORMAT, (Int16)MIRITIA.Geometries.RawImg.Formats.DTM);
                            bool outsideProjection = data.GetBooleanExtra(ConstParameters.PARAM_OUTSIDEPROJECTION, false);
                            bool insideProjection = data.GetBooleanExtra(ConstParameters.PARAM_INSIDEPROJECTION, false);
                            string ImageRotation = data.GetStringExtra(ConstParameters.PARAM_IMAGEROTATION);
                            DoImportRasterFile(fileName, addBkgLayer, crsWKT, iFormat, outsideProjection, insideProjection, ImageRotation);
                        }
                    }
                    break;
                // aggiorna path external XPAD
                case ConstRequests.REQUEST_APPEND_PROJECT_EXT:
                    {
                        if (data != null)
                        {
                            // The new path relinks the raster overlay whose index is in
                            // Menu_ItemDocs.Tag, via OnSetExternalPadFile.
                            string path = data.GetStringExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_SELECTED_FILE);
                            OnSetExternalPadFile(path);
                        }
                    }
                    break;
                // updetate external doc filename
                case ConstRequests.REQUEST_SELECT_EXTERNAL_DOC:
                // Both codes come from Popup_CmdLink for an ExternalDocument and are handled
                // identically.
                case ConstRequests.REQUEST_SELECT_EXTERNAL_DOC_EXT:
                    {
                        if (data != null)
                        {
                            string path = data.GetStringExtra(MIRITIA.FileDialogs.OpenFileActivity.PARAM_SELECTED_FILE);
                            OnUpdateExternalDocFilename(path);
                        }
                    }
                    break;
            }
        }

        /// <summary>
        /// Only clicks from BottomBar are handled; the position is matched against the tbbCmd
        /// constants.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                switch (position)
                {
                    // Back
                    case tbbCmdBack:
                        // The caller gets hasChanges under ConstParameters.PARAM_CHANGED together
                        // with the custom BACK_RESULT_CODE cast to Result, so it must test for
                        // that code rather than Result.Ok.
                        Intent i = new Intent();
                        i.PutExtra(ConstParameters.PARAM_CHANGED, hasChanges);
                        SetResult((Result)ConstRequests.BACK_RESULT_CODE, i);
                        Finish();
                        break;
                    // Menù
                    case tbbCmdImport:
                    case tbbCmdNew:
                        Menu_Import();
                        break;
                }
            }
        }


        void Init()
        {
            // Resets the flag so only edits made in this session are reported back.
            hasChanges = false;
            Prj = MainActivity.AppActivity.Document;
            AppBar.Title = m_langRes[(int)ProjEnums.RS_Import];

            // The order of these three calls fixes positions 0, 1 and 2, which must stay in step
            // with tbbCmdBack, tbbCmdImport and tbbCmdNew.
            BottomBar.AddButtonWithImage(Resource.Drawable.ic_back, m_langRes[1]);
            BottomBar.AddButtonWithImage(Resource.Drawable.ic_menu, m_langRes[2]);
            // This button (tbbCmdNew) also opens the import menu.
            BottomBar.AddButtonWithImage(Resource.Drawable.ic_new, m_langRes[1]);
            BottomBar.RegisterBarListener(this);

            
            m_Lst = FindViewById<ListView>(Resource.Id.lstExtDocs);
            m_emptyText = FindViewById<TextView>(Resource.Id.EmptyCollection);
            m_emptyText.Text = m_langRes[(int)ProjEnums.RS_EmptyCollection];

            // Swipe delete is turned off; rows are deleted through the delete button handler or
            // the popup.
            m_Adp = new DocumentListAdapter(this, this, m_Lst, Prj.ExternalDocuments, Resource.Layout.ExternalDocument_Item);
            m_Adp.DeleteWithSwipe = false;
            m_Adp.OnItemClick += new AdvanceListViewAdapter.EventHandler_ItemClick(Lst_ItemClick);
            m_Adp.OnDeleteButtonClick += new AdvanceListViewAdapter.EventHandler_DeleteButtonClick(ParBtnDelete_Click);
            m_Lst.Adapter = m_Adp;
            // Four actions are added once; ShowItemPopUp later toggles Load and Unload per row
            // before each show.
            Menu_ItemDocs = new PopupMenu(this, PopupMenu.PopupAnchor.Bottom);

            // item per external doc XPAD
            Menu_ItemDocs.AddPopupItem(new PopupItem(mnuCmdDelete, m_langRes[(int)ProjEnums.RS_Delete], Resources.GetDrawable(Resource.Drawable.ic_delete)));
            Menu_ItemDocs.AddPopupItem(new PopupItem(mnuCmdLink, m_langRes[(int)ProjEnums.RS_LinkToFile], Resources.GetDrawable(Resource.Drawable.ic_link)));
            Menu_ItemDocs.AddPopupItem(new PopupItem(mnuCmdLoad, m_langRes[(int)ProjEnums.RS_Load], Resources.GetDrawable(Resource.Drawable.ic_loadsrv)));
            Menu_ItemDocs.AddPopupItem(new PopupItem(mnuCmdUnLoad, m_langRes[(int)ProjEnums.RS_Unload]));
            Menu_ItemDocs.SetOnActionItemClickListener(this);
            Menu_ItemDocs.SetOnDismissListener(this);
            // Sets the initial choice between the list and the empty-collection text.
            Update();
        }



        /// <summary>
        /// Shows the empty text and hides the list when the adapter has no items, otherwise the
        /// reverse; called after changes that can alter the count.
        /// </summary>
        private void Update()
        {
            if (m_Adp.Count <= 0)
            {
                m_emptyText.Visibility = ViewStates.Visible;
                m_Lst.Visibility= ViewStates.Gone;
            }
            else
            {
                m_emptyText.Visibility = ViewStates.Gone;
                m_Lst.Visibility = ViewStates.Visible;
            }
        }



        // ---------------------------------------
        // Gestione Popup menu
        // ---------------------------------------
        void ShowItemPopUp(object sender, int index)
        {
            // get item and set visibility actions
            CadRecord bi = m_Adp.GetItem(index) as CadRecord;
            // For a raster overlay only the Load item is touched, and only to hide it when the
            // label's path does not exist; other items keep the visibility the shared menu had
            // from its previous show.
            if (bi is RasterOverlay)
            {
                if (!File.Exists(bi.Label))
                    Menu_ItemDocs.SetActionItemVisibility(mnuCmdLoad, ViewStates.Gone);
            }
            else if (bi is ExternalDocument)
            {
                ExternalDocument doc = (ExternalDocument)bi;
                // Load and Unload are shown exclusively, so a loaded document offers only Unload
                // and an unloaded one only Load.
                if (doc.Loaded)
                {
                    Menu_ItemDocs.SetActionItemVisibility(mnuCmdLoad, ViewStates.Gone);
                    Menu_ItemDocs.SetActionItemVisibility(mnuCmdUnLoad, ViewStates.Visible);
                }
                else
                {
                    Menu_ItemDocs.SetActionItemVisibility(mnuCmdLoad, ViewStates.Visible);
                    Menu_ItemDocs.SetActionItemVisibility(mnuCmdUnLoad, ViewStates.Gone);
                }
            }
            // Stores the row index for OnPopUpMenuItemClick and for the picker results that arrive
            // after the popup closes.
            Menu_ItemDocs.Tag = index;
            Menu_ItemDocs.Show(sender as View);
        }


        /// <summary>
        /// The row index comes from Menu_ItemDocs.Tag; pos is the item's place inside the menu and
        /// is not used.
        /// </summary>
        public void OnPopUpMenuItemClick(PopupWindows source, int pos, int actionId)
        {
            switch (actionId)
            {
                case mnuCmdDelete:
                    {
                        int index = (int)Menu_ItemDocs.Tag;
                        Popup_CmdDelete(index);
                    }
                    break;
                case mnuCmdLink:
                    {
                        int index = (int)Menu_ItemDocs.Tag;
                        Popup_CmdLink(index);
                    }
                    break;
                case mnuCmdLoad:
                    {
                        int index = (int)Menu_ItemDocs.Tag;
                        Popup_CmdLoad(index);
                    }
                    break;
                case mnuCmdUnLoad:
                    {
                        int index = (int)Menu_ItemDocs.Tag;
                        Popup_CmdUnload(index);
                    }
                    break;
            }
        }

        public void OnPopupDismiss()
        {
            // Removes the row highlight set in Lst_ItemClick.
            m_Adp.ClearSelection();
        }


        // ---------------------------------------
        // Gestione Menu
        // ---------------------------------------
        void Menu_Import()
        {
            List<QuickAction> items = new List<QuickAction>();
            // The placeholder #XPAD# in the DXF caption is replaced with the application name
            // before display.
            items.Add(new QuickAction(m_langRes[(int)ProjEnums.RS_ImportDXF].Replace("#XPAD#", MainActivity.APP_NAME), mnuCmdImport));
            items.Add(new QuickAction(m_langRes[(int)ProjEnums.RS_ImportGEOTIFF], mnuCmdReplace));
            items.Add(new QuickAction(m_langRes[(int)ProjEnums.RS_ImportXPAD], mnuCmdAppend));

            // The chosen entry's id is passed to Menu_ItemDXFGEOTIF_Click.
            Dialogs.DialogMenuList(this, m_langRes[(int)ProjEnums.RS_TemplateSelect], items, true, false,
                Resources.GetDimensionPixelSize(Resource.Dimension.iconSizeList), new Dialogs.DialogMenuListItemClick(Menu_ItemDXFGEOTIF_Click));
        }
        // DXF
        void Menu_ItemDXFGEOTIF_Click(int cmdId)
        {
            // importa file DXF
            if (cmdId == mnuCmdImport)
            {
                // The picked file comes back in OnActivityResult under REQUEST_SELECT_DXF_FILE and
                // goes on to dlgImportRaster.
                MainActivity.AppActivity.DoOpenFileDialog(
                    this,
                    ConstRequests.REQUEST_SELECT_DXF_FILE,
                    DXF_IMPORT_FILTER,
                    true,
                    false
                    );
            }
            // geotif
            else if(cmdId== mnuCmdReplace)
            {
                // The picked file comes back under REQUEST_SELECT_GEOTIFF_FILE and is imported at
                // once by the seven-argument DoImportRasterFile.
                MainActivity.AppActivity.DoOpenFileDialog(
                    this,
                    ConstRequests.REQUEST_SELECT_GEOTIFF_FILE,
                    GEOTIFF_IMPORT_FILTER,
                    true,
                    false
                    );
            }
            // evt. append external XPAD project
            else if (cmdId == mnuCmdAppend)
            {
                // This picker is opened with no filter and no extra flags; the result arrives
                // under REQUEST_SELECT_PROJECT_EXT.
                MainActivity.AppActivity.DoOpenFileDialog(
                    this,
                    ConstRequests.REQUEST_SELECT_PROJECT_EXT
                    );
            }
        }

        // importa file DXF esterno al '_Sketches\'
        void DoImportDXFFile(string fileName)
        {
            // A path that does not exist is ignored without a message.
            if (System.IO.File.Exists(fileName))
            {
                // Case-insensitive full-path comparison, e.g. "/sd/A.xpad" and "/SD/a.XPAD" count
                // as the same file, so a project cannot import itself.
                if (Prj.CurrentFile.ToUpper() == fileName.ToUpper())
                {
                    MIRITIA.Messages.MessageWarningOK(this, AppBar.Title, m_langRes[(int)ProjEnums.RS_SameProjectFile] + MIRITIA.Core.Common.CRCR + m_langRes[(int)ProjEnums.RS_SelectAnotherFile]);
                    return;
                }
                Intent i = new Intent(this, typeof(dlgImportExtDoc));
                i.PutExtra(ConstParameters.PARAM_FILENAME, fileName);
                // Copying into the project folder is requested here, whereas DoUpdateLinkToDXFFile
                // sends false for the same flag.
                i.PutExtra(ConstParameters.PARAM_COPYFILETOPROJFOLDER, true);
                i.PutExtra(ConstParameters.PARAM_KEEPSTYLEFORASHAPE, false);
                StartActivityForResult(i, ConstRequests.REQUEST_IMPORT_EXTERNALDOC);
            }
        }
        // importa file GEOTIFF esterno al '_Img\'
        void DoImportRasterFile(string fileName, bool addBkgLayer, string crsWKT, Int16 iFormat, 
            bool OutsideProjection, bool InsideProjection, string ImageRotation)
        {
            // append external doc (immagine, ecc)
            ExternalDocument bi = new ExternalDocument(Prj, fileName);
            // The new document starts hidden but marked loaded, and is saved before it is put into
            // the list.
            bi.IsHidden = true;
            bi.Options.AddBkgLayer = addBkgLayer;
            bi.Options.CRSWKT = crsWKT;
            bi.Options.iFormat = iFormat;
            bi.Options.OutsideProjection = OutsideProjection;
            bi.Options.InsideProjection = InsideProjection;
            bi.Options.ImageRotation = ImageRotation;
            bi.Loaded = true;
            bi.Save(Prj.ProjFilePath);
            // Inserting at position 0 makes the new entry the first row.
            Prj.ExternalDocuments.Insert(0, bi);

            // The task is given "0" because the new entry sits at index 0; OnLoadDocument parses
            // that string back into the index, so the two must stay in step if the insert position
            // changes.
            new ProgressDialogTask(this, m_langRes[(int)ProjEnums.RS_Load], Path.GetFileName(bi.Label) + "...", 
                (MIRITIA.Dialogs.ProgressDialogTaskMainProc)OnLoadDocument, null, true, null)
                .Execute(new Java.Lang.String("0"));

            m_Adp.ClearSelection();
            Update();
            hasChanges = true;
        }

        // import raster file DXF
        void DoImportRasterFile(string fileName)
        {
            // A missing file does nothing; otherwise dlgImportRaster collects the import options
            // and answers with REQUEST_IMPORT_RASTER_FILE.
            if (System.IO.File.Exists(fileName))
            {
                Intent i = new Intent(this, typeof(dlgImportRaster));
                i.PutExtra(ConstParameters.PARAM_FILENAME, fileName);
                StartActivityForResult(i, ConstRequests.REQUEST_IMPORT_RASTER_FILE);
            }
        }

        // aggiorna link file doc dxf
        void DoUpdateLinkToDXFFile(string fileName)
        {
            // Same hand-off as DoImportDXFFile but without the current-project check, with copying
            // off and with its own request code.
            if (System.IO.File.Exists(fileName))
            {
                Intent i = new Intent(this, typeof(dlgImportExtDoc));
                i.PutExtra(ConstParameters.PARAM_FILENAME, fileName);
                i.PutExtra(ConstParameters.PARAM_COPYFILETOPROJFOLDER, false);
                i.PutExtra(ConstParameters.PARAM_KEEPSTYLEFORASHAPE, false);
                StartActivityForResult(i, ConstRequests.REQUEST_IMPORT_EXTERNALDOC_UPD);
            }
        }
        // appendi screenshot file (raster)
        void DoUpdateLinkToScreenshotFile(string fileName, double x, double y, double z)
        {
            // The overlay is created hidden, with its origin from x and y and its pixel size from
            // z, and is not loaded by a progress task.
            RasterOverlay bi = new RasterOverlay(Prj, fileName);
            bi.IsHidden = true;
            bi.Origin.X = x;
            bi.Origin.Y = y;
            bi.PixelSize = z;
            bi.Save(Prj.ProjFilePath);
            // Inserted at the top like imported rasters, then the list state is refreshed.
            Prj.ExternalDocuments.Insert(0, bi);

            m_Adp.ClearSelection();
            Update();
            hasChanges = true;
        }

        // aggiorna dati dc esterno
        void OnUpdateExternalDocFilename(string fileName)
        {
            // The target row is the one whose index was stored in Menu_ItemDocs.Tag when the popup
            // was shown.
            if (System.IO.File.Exists(fileName))
            {
                int iPos = (int)Menu_ItemDocs.Tag;
                // The index is checked again because the list may have changed while the picker
                // was open.
                if ((iPos >= 0) && (iPos < m_Adp.Count))
                {
                    if (m_Adp.GetItem(iPos) is ExternalDocument)
                    {
                        ExternalDocument md = m_Adp.GetItem(iPos) as ExternalDocument;
                        md.Label = fileName;
                        // After relinking, the document is marked unloaded, so it must be loaded
                        // again from the popup.
                        md.Loaded = false;
                        md.Save(Prj.ProjFilePath);
                        hasChanges = true;
                    }
                }
            }
            // The highlight is cleared even when the file does not exist.
            m_Adp.ClearSelection();
        }

        /// <summary>
        /// Only asks for confirmation; the actual removal happens in MsgBoxDelDocConfirm, which
        /// reads the row from Menu_ItemDocs.Tag, so callers must set the tag first.
        /// </summary>
        public void Popup_CmdDelete(int position)
        {
            if (position >= 0)
            {
                if (position < Prj.ExternalDocuments.Count)
                {
                    // Both branches show the same confirmation; the type is told apart again in
                    // the callback.
                    if (m_Adp.GetItem(position) is RasterOverlay)
                    {
                        MIRITIA.Messages.MessageWarningYesNo(this, m_langRes[(int)ProjEnums.RS_Delete], m_langRes[(int)ProjEnums.RS_Message1], (MIRITIA.Messages.MessageProc)MsgBoxDelDocConfirm);
                        return;
                    }
                    else
                    {
                        MIRITIA.Messages.MessageWarningYesNo(this, m_langRes[(int)ProjEnums.RS_Delete], m_langRes[(int)ProjEnums.RS_Message1], (MIRITIA.Messages.MessageProc)MsgBoxDelDocConfirm);
                        return;
                    }
                }
            }
            // Reached only for an out-of-range position, e.g. -1 when ListView.GetPositionForView
            // cannot find the row.
            m_Adp.ClearSelection();
        }

        // confirm (messagebox)
        void MsgBoxDelDocConfirm(MIRITIA.Messages.DialogButton ret)
        {
            // Any answer other than Yes only clears the highlight and refreshes.
            if (ret == MIRITIA.Messages.DialogButton.Yes)
            {
                int index = (int)Menu_ItemDocs.Tag;
                if ((index >= 0) && (index < m_Adp.Count))
                {
                    if (m_Adp.GetItem(index) is RasterOverlay)
                    {
                        RasterOverlay o = m_Adp.GetItem(index) as RasterOverlay;
                        // The record's stored data is deleted against the project path before it
                        // is removed from the shared list that backs the adapter.
                        o.Delete(Prj.ProjFilePath);
                        Prj.ExternalDocuments.Remove(o);
                    }
                    else if (m_Adp.GetItem(index) is ExternalDocument)
                    {
                        ExternalDocument bi = m_Adp.GetItem(index) as ExternalDocument;
                        bi.Delete(Prj.ProjFilePath);
                        Prj.ExternalDocuments.Remove(bi);
                    }
                    // After the removal the same index points at the row that followed the deleted
                    // one.
                    MIRITIA.Components.UI.Utils.EnsureVisible(m_Lst, index);
                    hasChanges = true;
                }
            }
            m_Adp.ClearSelection();
            // Refreshing here shows the empty text once the last entry is gone.
            Update();
        }

        /// <summary>
        /// The position is validated against the list, but the row actually used is read from
        /// Menu_ItemDocs.Tag; OnPopUpMenuItemClick passes the same value for both.
        /// </summary>
        public void Popup_CmdLink(int position)
        {
            if (position >= 0)
            {
                if (position < Prj.ExternalDocuments.Count)
                {
                    int index = (int)Menu_ItemDocs.Tag;
                    if (m_Adp.GetItem(index) is ExternalDocument)
                    {
                        ExternalDocument o = (ExternalDocument)m_Adp.GetItem(index);
                        // choose XPAD file
                        if (o.Label.EndsWith(CommandLineInvoker.DirectorySeparator, StringComparison.CurrentCultureIgnoreCase))
                        {
                            MainActivity.AppActivity.DoOpenFileDialog(
                                this,
                                ConstRequests.REQUEST_SELECT_EXTERNAL_DOC_EXT,
                                true,
                                false
                                );
                        }
                        // choose dxf/pdf file
                        else
                        {
                            MainActivity.AppActivity.DoOpenFileDialog(
                                this,
                                ConstRequests.REQUEST_SELECT_EXTERNAL_DOC,
                                true,
                                false
                                );
                        }
                    }
                    else if(m_Adp.GetItem(index) is RasterOverlay)
                    {
                        // A raster overlay is relinked through REQUEST_APPEND_PROJECT_EXT, whose
                        // result goes to OnSetExternalPadFile.
                        MainActivity.AppActivity.DoOpenFileDialog(
                            this,
                            ConstRequests.REQUEST_APPEND_PROJECT_EXT
                            );
                    }
                    // Returning skips ClearSelection here; the result handlers clear the highlight
                    // once the picker returns.
                    return;
                }
            }
            m_Adp.ClearSelection();
        }



        // aggiorna path external XPAD
        void OnSetExternalPadFile(string fileName)
        {
            // Unlike OnUpdateExternalDocFilename, only the label is changed; there is no loaded
            // flag to reset on an overlay.
            if (System.IO.File.Exists(fileName))
            {
                int iPos = (int)Menu_ItemDocs.Tag;
                if ((iPos >= 0) && (iPos < m_Adp.Count))
                {
                    if (m_Adp.GetItem(iPos) is RasterOverlay)
                    {
                        RasterOverlay md = m_Adp.GetItem(iPos) as RasterOverlay;
                        md.Label = fileName;
                        md.Save(Prj.ProjFilePath);
                        hasChanges = true;
                    }
                }
            }
            m_Adp.ClearSelection();
        }


        /// <summary>
        /// Marks the document loaded and saves that before the load itself runs.
        /// </summary>
        public void Popup_CmdLoad(int position)
        {
            if (position >= 0)
            {
                if (position < Prj.ExternalDocuments.Count)
                {
                    int index = (int)Menu_ItemDocs.Tag;
                    if ((index >= 0) && (index < m_Adp.Count))
                    {
                        if (m_Adp.GetItem(index) is ExternalDocument)
                        {
                            ExternalDocument md = (ExternalDocument)m_Adp.GetItem(index);
                            md.Loaded = true;
                            md.Save(Prj.ProjFilePath);

                            // The row index travels to OnLoadDocument as a string, e.g. index 3
                            // becomes "3" and is parsed back to 3.
                            new ProgressDialogTask(this, m_langRes[(int)ProjEnums.RS_Load], Path.GetFileName(md.Label) + "...",
                                (MIRITIA.Dialogs.ProgressDialogTaskMainProc)OnLoadDocument, null, true, null)
                                .Execute(new Java.Lang.String(index.ToString()));
                            hasChanges = true;
                        }
                    }
                }
            }
            m_Adp.ClearSelection();
            Update();
        }

        // Carica ExternalDocument (xpad document lo carica setttando il PRJ)
        private bool OnLoadDocument(MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc askUpdate, params Java.Lang.String[] lpsz)
        {
            // Runs inside the ProgressDialogTask; the bounds are checked again because the list
            // may have changed since the task was queued.
            int index = MIRITIA.Core.Common.StringToInt(lpsz[0].ToString());
            if ((index >= 0) && (index < m_Adp.Count))
            {
                if (m_Adp.GetItem(index) is ExternalDocument)
                {
                    ExternalDocument md = (ExternalDocument)m_Adp.GetItem(index);
                    // askUpdate is handed to Load so the document can report progress to the
                    // dialog.
                    md.Load(this, askUpdate);
                }
            }
            // The return value is false on every path.
            return false;
        }

        public void Popup_CmdUnload(int position)
        {
            if (position >= 0)
            {
                if (position < Prj.ExternalDocuments.Count)
                {
                    int index = (int)Menu_ItemDocs.Tag;
                    if ((index >= 0) && (index < m_Adp.Count))
                    {
                        if (m_Adp.GetItem(index) is ExternalDocument)
                        {
                            ExternalDocument md = (ExternalDocument)m_Adp.GetItem(index);
                            // The flag is cleared before UnLoad and the state saved afterwards, so
                            // the stored record records the document as unloaded.
                            md.Loaded = false;
                            md.UnLoad();
                            md.Save(Prj.ProjFilePath);
                            hasChanges = true;
                        }
                    }
                }
            }
            m_Adp.ClearSelection();
            Update();
        }


        // Gestione Qui! ----------------------------------------------------------------------------------
        private void Lst_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // The popup opens only while the adapter is in its Normal state; the row is
            // highlighted first and the popup is then anchored to the sender.
            if (m_Adp.State == AdvanceListViewAdapter.AdapterState.Normal)
            {
                m_Adp.ClearSelection();
                m_Adp.SetSelectedItem(e.Position);
                ShowItemPopUp(sender, e.Position);
            }
        }

        private void ParBtnDelete_Click(object sender, EventArgs e)
        {
            // The row is taken as the button's direct parent, so the button must stay an immediate
            // child of the row layout.
            Android.Views.View parentRow = ((Android.Widget.Button)sender).Parent as Android.Views.View;
            int clickedPosition = m_Lst.GetPositionForView(parentRow);
            // The tag is set here because this path bypasses ShowItemPopUp, and
            // MsgBoxDelDocConfirm reads the row from it.
            Menu_ItemDocs.Tag = clickedPosition;
            Popup_CmdDelete(clickedPosition);
        }



        /// <summary>
        /// Draws one row per record in the project's external document list and toggles a record's
        /// selection when its icon is tapped.
        /// </summary>
        class DocumentListAdapter : MIRITIA.Components.UI.AdvanceListViewAdapter
        {
            /// <summary>
            /// Gives the icon handler access to the parent's list view, project and hasChanges
            /// flag.
            /// </summary>
            dlgExtDocs m_Parent;

            /// <summary>
            /// The swipe delete button id is passed to the base adapter, which manages that button
            /// for each row.
            /// </summary>
            public DocumentListAdapter(dlgExtDocs parent, Context ctx, ListView lv, SubDocuments arrayList, int layout) :
                base(parent, ctx, lv, arrayList, layout, Resource.Id.SwipeDeleteButton)
            {
                this.m_Parent = parent;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                // The base adapter creates or recycles the row; the rest only fills in and styles
                // its views.
                View row = base.GetView(position, convertView, parent);
                if (row != null)
                {
                    CadRecord bi = this.GetItem(position) as CadRecord;
                    ImageView Icon = row.FindViewById<ImageView>(Resource.Id.iconItem);
                    TextView Name = row.FindViewById<TextView>(Resource.Id.txtTitleItem);
                    TextView Detail = row.FindViewById<TextView>(Resource.Id.txtDetailItem);
                    ImageButton DeleteBtn = row.FindViewById<ImageButton>(Resource.Id.SwipeDeleteButton);

                    if (bi != null)
                    {
                        Icon.SetMinimumWidth(MIRITIA.Core.Graphics.DPToPixel(m_Parent, 32));
                        Name.Text = Path.GetFileNameWithoutExtension(bi.Label);
                        Detail.Text= bi.Label;
                        // The row's look depends on whether the label's path exists: an existing
                        // file gets normal styles and a checkbox icon, a missing one gets the
                        // unlink icon and struck-through styles.
                        if (File.Exists(bi.Label))
                        {
                            Name.SetTextAppearance(m_Parent, Resource.Style.captiontextS);
                            Detail.SetTextAppearance(m_Parent, Resource.Style.billet_legendtext);

                            // The checkbox icon mirrors IsSelected, which Icon_Click toggles.
                            if(bi.IsSelected)
                                Icon.SetImageResource(Resource.Drawable.check_checked);
                            else
                                Icon.SetImageResource(Resource.Drawable.check_unchecked);

                            if (bi is ExternalDocument)
                            {
                                ExternalDocument doc =(ExternalDocument)bi;
                                // An unloaded external document shows the unload icon instead of
                                // the checkbox, even when it is selected.
                                if (!doc.Loaded)
                                    Icon.SetImageResource(Resource.Drawable.ic_unload);
                            }
                        }
                        else
                        {
                            Icon.SetImageResource(Resource.Drawable.ic_unlink);
                            Name.SetTextAppearance(m_Parent, Resource.Style.captiontextS_strk);
                            Detail.SetTextAppearance(m_Parent, Resource.Style.billet_legendtext_strk);
                        }

                        // The click handler is attached only when a new row is created, so
                        // recycled rows never get it twice; the handler finds the row's position
                        // at click time, so a reused row still acts on its current item.
                        if (convertView == null)
                        {
                            Icon.Clickable = true;
                            Icon.Click += Icon_Click;
                        }
                    }

                    // The delete button is made visible and clickable on every row.
                    DeleteBtn.Visibility = ViewStates.Visible;
                    DeleteBtn.Clickable = true;
                }
                return row;
            }

            private void Icon_Click(object sender, EventArgs e)
            {

                // The position comes from the icon's parent row, so the icon must stay a direct
                // child of the row layout.
                Android.Views.View parentRow = ((Android.Widget.ImageView)sender).Parent as Android.Views.View;
                int clickedPosition = m_Parent.m_Lst.GetPositionForView(parentRow);

                CadRecord bi = this.GetItem(clickedPosition) as CadRecord;
                if (bi != null)
                {
                    m_Parent.hasChanges = true;
                    // The selection is flipped, saved to the project and the list redrawn so the
                    // checkbox icon follows.
                    bi.IsSelected = !bi.IsSelected;
                    bi.Save(m_Parent.Prj.ProjFilePath);
                    this.NotifyDataSetChanged();
                }
            }
        }
    }
}
