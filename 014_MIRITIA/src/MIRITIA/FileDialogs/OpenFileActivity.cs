/*
 * Shows a file browser that lets another screen pick one or more files to open, or a file name to
 * save, on device storage, a USB stick or a cloud service, and hands the choice back through the
 * result intent. OnCreate reads the intent extras, lays out both bars and picks the starting
 * folder, then starts LoadFilesList for it. Sorting, storage switches and folder picks later
 * change m_currFolder or m_otOrderType and start LoadFilesList again. Save mode is fixed by
 * SaveFileActivity setting m_bSaveMode before OnCreate runs. Folder picking and cloud sign-in run
 * in other activities, whose answers come back in OnActivityResult under the request codes
 * declared here; a successful pick ends with SetResult(Result.Ok, ...) and Finish.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Cloud;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using static MIRITIA.Messages;
using Com.Github.Pelsanex.Libaums;
using Com.Github.Pelsanex.Libaums.FS;
using Android.Hardware.Usb;
using Java.IO;
using Com.Github.Pelsanex.Libaums.FS.Fat32;
using System.Threading.Tasks;
using SolriFen;

namespace MIRITIA.FileDialogs
{
    [Activity(Label = "FileManager")]
    public class OpenFileActivity : BaseActivity,ToolBar.IOnBarListener
    {
        /// <summary>
        /// Request codes for the activities this one starts; OnActivityResult tells their answers
        /// apart by these numbers, so they must stay distinct.
        /// </summary>
        private const short CMD_SELECT_FOLDER = 100 ;
        private const short RC_CLOUD_CONNEXT = 200;
        private const short RC_CLOUD_OPENJOB = 201;
        /// <summary>
        /// Returned under PARAM_STORAGETYPE as a short, so USB arrives as 0 and DeviceStorage as 1.
        /// </summary>
        public enum StorageType { USB, DeviceStorage };

        #region interface parameters

        /// <summary>
        /// Read on start as a full path, whose folder becomes the starting folder and whose name
        /// without extension fills the name field; written back with the chosen path on a
        /// single-file result.
        /// </summary>
        public const string PARAM_SELECTED_FILE = "_selFile";

        /// <summary>
        /// Written only by a multi-select result, as a string array of full paths.
        /// </summary>
        public const string PARAM_SELECTED_FILES = "_selFiles";

        //File filters(ex:"csv|*.csv|All files(*.*)|*.*|")
        public const string PARAM_FILTER = "_filter";

        /// <summary>
        /// false disables the name field; the default is true.
        /// </summary>
        public const string PARAM_EDITFILE = "_editFile";
        /// <summary>
        /// Passed unchanged to SelectFolderActivity.
        /// </summary>
        public const string PARAM_EXCLUDE_FOLDER = "_excludeFolder";

        //Enable cloud button  (default = true)
        public const string PARAM_CLOUD_ENABLE = "_cloudEnable";

        //Returns if cloud have to be used 
        public const string PARAM_CLOUD_USE = "_cloud";
        
        //Cloud application folder
        public const string PARAM_CLOUD_APPFOLDER = "_cloudAppFolder";

        //Cloud server type (local/owncloud/onedrive)
        public const string PARAM_CLOUD_SERVER = "_cloudServer";

        /// <summary>
        /// false hides the action bar button at index 1; the default is true.
        /// </summary>
        public const string PARAM_CHANGEFOLDER = "_changeFolder";

        /// <summary>
        /// true adds the OK button in open mode, and the checked files are returned under
        /// PARAM_SELECTED_FILES instead of a tap ending the dialog.
        /// </summary>
        public const string PARAM_MULTISELECT = "_multiSelect";

        /// <summary>
        /// In open mode, true starts in the "Import" subfolder of the given folder when that
        /// subfolder exists.
        /// </summary>
        public const string PARAM_IMPORTFOLDER = "_imp";

        // Passed by the settings screen's load and save-as; this dialog keeps no path history and
        // always asks before overwriting, so it reads neither.
        public const string PARAM_PATH_HISTORY_ENABLE = "_pathHistory";
        public const string PARAM_CONFIRM_OVERWRITE = "_confirmOverwrite";
        // The new job screen's names: the folder to start in (taken, as PARAM_SELECTED_FILE's, as
        // the folder of the path given) and a description of the files sought, which is not shown.
        public const string KeyInitDir = PARAM_SELECTED_FILE;
        public const string KeyDescriptionText = "_descriptionText";
        // Passed by the GIS features screen's import and export; this dialog has no such options
        // and reads none of them.
        public const string PARAM_EXTENSIONS_DESCR = "_extDescr";
        public const string PARAM_ONLY_EXTERNAL = "_onlyExternal";
        public const string PARAM_SHOW_HIDDEN_FILE = "_showHidden";

        //Returns the type of file(friendly: USB or DeviceStorage)
        public const string PARAM_STORAGETYPE = "_storageType";

        //Request code under which the app's screens start the dialog and know its result
        public const int PICK_FILE_RESULT_CODE = 1;
        // The file a caller starts the dialog on (the coordinate systems screen passes its cloud
        // client) and whether the dialog shows a delete button (AppUsesFiles); the dialog reads neither.
        public const string EXTRA_OPEN_FILE_INIT_FILE = "_initFile";
        public const string EXTRA_OPEN_FILE_SHOW_DELETE_BUTTON = "_showDeleteButton";


        #endregion
        /// <summary>
        /// Values 0 to 3 match the item ids of the sort menu, which are cast straight to this type.
        /// </summary>
        internal enum OrderType { DateAsc, DateDesc, FileNameAsc, FileNameDesc}

        #region Private members
        internal List<FileData> m_lstFiles;
        public ListView m_lwFiles;
        public ProgressBar m_progress;
        LinearLayout lytFileName;

        public TextEdit m_edtFileName;
        /// <summary>
        /// Folder shown now; on USB storage an empty string stands for the USB root in GetShortPath
        /// and DownloadFileFromUSB.
        /// </summary>
        string m_currFolder;
        string m_sDefaultFolder;
        string IMPORT_FOLDER = "Import";

        public string m_fileFilters;

        string m_ExcludeFolder;

        //Cloud application folder
        string m_CloudAppFolder;

        internal bool m_bCloudEnable = true;
        /// <summary>
        /// Extension patterns taken from m_fileFilters; after SetFiltersList it holds at least
        /// "*.*".
        /// </summary>
        internal ArrayList m_lstFilters;
        /// <summary>
        /// Set only by SaveFileActivity, before OnCreate reads it.
        /// </summary>
        internal bool m_bSaveMode;
        internal bool m_bEditFile = true;
        internal bool m_bChangeFolder = true;
        internal bool m_bMultiSelect;
        internal bool m_bImport;
        /// <summary>
        /// Filled by Core.Utils.CheckUsb on each call; it is the folder the storage button switches
        /// to.
        /// </summary>
        internal string m_sPathUsb;
        internal OrderType m_otOrderType;
        internal StorageType m_StorageType;
        /// <summary>
        /// A tap copies the file off the USB device only when this is non-null and the storage type
        /// is USB.
        /// </summary>
        internal Com.Github.Pelsanex.Libaums.UsbMassStorageDevice m_USBDevice;
        #endregion

        #region Methods

        public OpenFileActivity():base(AppBarOptions.None)
        { }
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Fills FileDialogs.strList, which the titles and labels below index into.
            FileDialogs.SetStrings();
            SetContentView(Resource.Layout.FileManager);

            // A missing filter becomes "", which SetFiltersList turns into the single pattern
            // "*.*".
            m_fileFilters = Intent.GetStringExtra(PARAM_FILTER) ?? "";
            m_ExcludeFolder = Intent.GetStringExtra(PARAM_EXCLUDE_FOLDER);
            m_CloudAppFolder = Intent.GetStringExtra(PARAM_CLOUD_APPFOLDER) ?? "";
            m_bCloudEnable = Intent.GetBooleanExtra(PARAM_CLOUD_ENABLE, true);
            m_bEditFile = Intent.GetBooleanExtra(PARAM_EDITFILE, true);
            m_bChangeFolder = Intent.GetBooleanExtra(PARAM_CHANGEFOLDER, true);
            m_bMultiSelect = Intent.GetBooleanExtra(PARAM_MULTISELECT, false);
            m_bImport = Intent.GetBooleanExtra(PARAM_IMPORTFOLDER, false);
            m_otOrderType = OrderType.DateDesc;
            m_StorageType = StorageType.DeviceStorage;
            if (m_bSaveMode)
            {
                AppBar.Title = FileDialogs.strList[8];
            }
            else
            {
                AppBar.Title = FileDialogs.strList[0];
            }

            // Bottom bar positions are 0 back, 1 sort, 2 cloud and 3 OK, and OnBarItemClicked
            // switches on these numbers.
            if (!m_bSaveMode)
            {
                BottomBar.AddButton(BottomBarButton.Back);
                BottomBar.AddButton(TalnoNo.Resource.Drawable.ic_SortDatDesc);
                if (m_bCloudEnable)
                {
                    BottomBar.AddButtonWithImage(SolriFen.Resource.Drawable.ic_cloud);
                }
                else
                {
                    // The cloud button is added even when disabled, only hidden, so that OK keeps
                    // position 3.
                    BottomBar.AddButtonWithImage(SolriFen.Resource.Drawable.ic_cloud, "", ViewStates.Invisible);
                }
                
                if (m_bMultiSelect)
                {
                    // Single-select open mode has no OK button; a tap on a file ends the dialog
                    // instead.
                    BottomBar.AddButton(BottomBarButton.OK);
                }
            }
            else
            {
                BottomBar.AddButton(BottomBarButton.Back);
                BottomBar.AddButton(TalnoNo.Resource.Drawable.ic_SortDatDesc);
                if (m_bCloudEnable)
                {
                    BottomBar.AddButtonWithImage(SolriFen.Resource.Drawable.ic_cloud);
                }
                else
                {
                    BottomBar.AddButtonWithImage(SolriFen.Resource.Drawable.ic_cloud, "", ViewStates.Invisible);
                }
                BottomBar.AddButton(BottomBarButton.OK);

            }

           

            BottomBar.RegisterBarListener(this);
            ActionBar.SetActionBarLayout(ActionBarLayout.layout_Default);
            ActionBar.SetLeftButtonIcon(SolriFen.Resource.Drawable.ic_folder);

            // The USB button is added only when a USB path is found, which moves the list button
            // from position 1 to 2; OnBarItemClicked evens this out.
            if (Core.Utils.CheckUsb(this, out m_sPathUsb))
            {
                ActionBar.AddButtonWithImage(SolriFen.Resource.Drawable.ic_USB);
            }

            ActionBar.AddButton(ActionBarButton.List);


            // Index 1 is the USB button when a USB path was found and the list button otherwise.
            if (!m_bChangeFolder)
                ActionBar.SetButtonVisibility(1, ViewStates.Gone);

            ActionBar.RegisterBarListener(this);
            m_lwFiles = FindViewById<ListView>(Resource.Id.lwFileMan);
            m_lwFiles.ItemClick += ItemClick;
            m_progress = FindViewById<ProgressBar>(Resource.Id.pbMain);

            lytFileName = FindViewById<LinearLayout>(Resource.Id.lytFileName);
            TextView txt = FindViewById<TextView>(Resource.Id.lbFileName);
            txt.Text = FileDialogs.strList[1];
            m_edtFileName = FindViewById<TextEdit>(Resource.Id.edtJobName);
            m_edtFileName.Caption = FileDialogs.strList[1];
            if (!m_bSaveMode)
            {
                lytFileName.Visibility = ViewStates.Gone;
            }
            else
            {
                lytFileName.Visibility = ViewStates.Visible;

            }


            m_lstFiles = new List<FileData>();

            // With no cloud folder the cloud button is hidden whatever PARAM_CLOUD_ENABLE says.
            if (m_CloudAppFolder.Length <= 0)
                BottomBar.SetButtonVisibility(2, ViewStates.Invisible);

            m_edtFileName.Enabled = m_bEditFile;
            // Must run before FileName or OpenCloudJob read m_lstFilters.
            SetFiltersList();
            // For "/sdcard/Jobs/a.csv" the folder is "/sdcard/Jobs" and the name field below gets
            // "a"; a missing extra gives null for both, which the fallbacks handle.
            m_currFolder = Path.GetDirectoryName(Intent.GetStringExtra(PARAM_SELECTED_FILE));
            if (!m_bSaveMode && m_bImport && (m_currFolder != null) && Directory.Exists(Path.Combine(m_currFolder, IMPORT_FOLDER)))
            {
                m_currFolder = Path.Combine(m_currFolder, IMPORT_FOLDER);
            }
            m_edtFileName.Text = (Path.GetFileNameWithoutExtension(Intent.GetStringExtra(PARAM_SELECTED_FILE)) ?? "");

            // Falls back to the root of external storage when no usable folder was given.
            if ((m_currFolder == null) || (!Directory.Exists(m_currFolder)))
                m_currFolder = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;

            // GetShortPath also drops one trailing slash from m_currFolder, so it runs before the
            // list is loaded.
            ActionBar.Title = GetShortPath();
            new LoadFilesList(this).Execute(m_currFolder, m_fileFilters);
        }


        /// <summary>
        /// Builds the path to save: the typed name in the current folder, plus the first filter's
        /// extension when the name has none. With filter "csv|*.csv|All files(*.*)|*.*|" the first
        /// pattern is "*.csv", which becomes ".csv", so "job1" gives "&lt;folder&gt;/job1.csv",
        /// while "job1.txt" is kept as typed.
        /// </summary>
        private string FileName
        {
            get
            {
                string result = Path.Combine(m_currFolder, m_edtFileName.Text);
                if ((Path.GetExtension(m_edtFileName.Text).Length <= 0) && (m_lstFilters.Count > 0))
                {
                    string sExtension = (string)m_lstFilters[0];
                    sExtension = sExtension.Replace("*.", ".");
                    result = result + sExtension;
                }
                return result;
            }
        }

        /// <summary>
        /// Callback of the overwrite question; only Yes saves, and any other answer leaves the
        /// dialog open for another name.
        /// </summary>
        private void CheckFileOverwrite(DialogButton button)
        {
            if (button == DialogButton.Yes)
            {
                CompleteSaveFileDialog();
            }
        }
        /// <summary>
        /// Returns the built path and the storage type as a short; an exception is caught and
        /// leaves the activity open without a result.
        /// </summary>
        private void CompleteSaveFileDialog()
        {
            try
            {
                Intent OpenFileIntent = new Intent();
                OpenFileIntent.PutExtra(PARAM_SELECTED_FILE, FileName);
                OpenFileIntent.PutExtra(PARAM_STORAGETYPE, (short)m_StorageType);
                SetResult(Result.Ok, OpenFileIntent);
                Finish();
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Collects the adapter's checked items as full paths; the array is sized by the checked
        /// count, so an item that is not a FileData leaves a null slot.
        /// </summary>
        private void CompleteSelectFiles()
        {
            int count = ((AdvanceListViewAdapter)m_lwFiles.Adapter).CheckedItems.Count;
            var files = new string[count];
            for (int i = 0; i < count; i++)
            {
                FileData info = ((AdvanceListViewAdapter)m_lwFiles.Adapter).CheckedItems[i] as FileData;
                if (info != null)
                    files[i] = info.Info.FullName;
            }
            Intent OpenFileIntent = new Intent();
            OpenFileIntent.PutExtra(PARAM_SELECTED_FILES, files);
            SetResult(Result.Ok, OpenFileIntent);
            Finish();
        }

        /// <summary>
        /// Builds the action bar title. On USB it is the folder itself, or "USB storage" at the
        /// root. Otherwise one trailing slash is cut from m_currFolder and the text starts at the
        /// parent folder's name: "/storage/emulated/0/Jobs/" becomes "/storage/emulated/0/Jobs",
        /// the parent name is "0" and the title "0/Jobs". A folder with no parent is returned
        /// whole.
        /// </summary>
        private string GetShortPath()
        {
            if (m_StorageType == StorageType.USB)
            {
                if (m_currFolder.Length > 0)
                    return m_currFolder;
                return "USB storage";
            }
            if (m_currFolder.LastIndexOf("/") == (m_currFolder.Length - 1))
            {
                m_currFolder = m_currFolder.Substring(0, m_currFolder.Length - 1);
            }

            DirectoryInfo oParent = System.IO.Directory.GetParent(m_currFolder);
            if (oParent != null)
            {
                return (m_currFolder.Substring(m_currFolder.IndexOf(Path.GetFileName(oParent.FullName))));
            }
            else
                return m_currFolder;
        }

        /// <summary>
        /// Opens the cloud file list, passing the filters with the leading '*' cut off and a ';'
        /// after each, so ["*.csv","*.*"] gives ".csv;.*;". The answer comes back under
        /// RC_CLOUD_OPENJOB.
        /// </summary>
        private void OpenCloudJob()
        {
            Intent cloudActivity = new Intent(this, typeof(MIRITIA.Cloud.CloudJob));
            string sFilters = "";
            for (int i = 0; i < m_lstFilters.Count; i++)
            {
                sFilters = sFilters + ((string)m_lstFilters[i]).Substring(1) + ";";
            }
            cloudActivity.PutExtra(PARAM_FILTER, sFilters);
            cloudActivity.PutExtra("_path", m_currFolder);
            this.StartActivityForResult(cloudActivity, RC_CLOUD_OPENJOB);
        }

        /// <summary>
        /// When signed in, returns the built file name with PARAM_CLOUD_USE true and the server
        /// type, leaving the upload to the caller; when not signed in it finishes with no result
        /// set, which Android reports to the caller as canceled.
        /// </summary>
        private void SaveToCloud()
        {
            if (CloudService.IsLogged)
            {
                Intent OpenFileIntent = new Intent();
                OpenFileIntent.PutExtra(PARAM_SELECTED_FILE, FileName);
                OpenFileIntent.PutExtra(PARAM_CLOUD_USE, true);
                OpenFileIntent.PutExtra(PARAM_CLOUD_SERVER, (short)CloudService.Server);
                SetResult(Result.Ok, OpenFileIntent);
            }
            Finish();
        }
        /// <summary>
        /// The index is the position in the list from CloudService.AvailableCloudServer, mapped
        /// here by position: 0 to DropBox, 1 to GDrive, 2 to SkyDrive. If that server is not the
        /// one signed in, the service is set up for it and sign-in starts under RC_CLOUD_CONNEXT,
        /// and OnActivityResult carries on from there; otherwise the open or save goes ahead at
        /// once.
        /// </summary>
        private void CloudDialogMenuListItemClick(int selectedItemIndex)
        {
            int i = selectedItemIndex;
            switch (i)
            {
                case 0: // Local cloud
                    if (!CloudService.IsLogged || (CloudService.Server != CloudServerType.DropBox))
                    {
                        CloudService.InitCloudService(CloudServerType.DropBox, this, m_CloudAppFolder);
                        CloudService.Connect(RC_CLOUD_CONNEXT);
                    }
                    else
                    {
                        if (!m_bSaveMode)
                        {
                            OpenCloudJob();
                        }
                        else
                        {
                            SaveToCloud();
                        }

                    }
                    break;
                case 1: // OWNCLOUD
                    if (!CloudService.IsLogged || (CloudService.Server != CloudServerType.GDrive))
                    {
                        CloudService.InitCloudService(CloudServerType.GDrive, this, m_CloudAppFolder);
                        CloudService.Connect(RC_CLOUD_CONNEXT);
                    }
                    else
                    {
                        if (!m_bSaveMode)
                        {
                            OpenCloudJob();
                        }
                        else
                        {
                            SaveToCloud();
                        }
                    }
                    break;
                case 2: // ONEDRIVE
                    if (!CloudService.IsLogged || (CloudService.Server != CloudServerType.SkyDrive))
                    {
                        CloudService.InitCloudService(CloudServerType.SkyDrive, this, m_CloudAppFolder);
                        CloudService.Connect(RC_CLOUD_CONNEXT);
                    }
                    else
                    {
                        if (!m_bSaveMode)
                        {
                            OpenCloudJob();
                        }
                        else
                        {
                            SaveToCloud();
                        }
                    }
                    break;
            }
        }
        #endregion
        #region Android methods
        /// <summary>
        /// Handles the answers of the three activities this one starts, told apart by request code.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            if (requestCode == CMD_SELECT_FOLDER)
            {
                if (resultCode == Result.Ok)
                {
                    // The folder the picker ended in; when a USB path is present, the picker also
                    // reports which storage that folder is on.
                    m_currFolder = data.GetStringExtra("_currFolder");
                    if (Core.Utils.CheckUsb(this, out m_sPathUsb))
                    {
                        m_StorageType = (StorageType)data.GetIntExtra("_directorytype",(int)StorageType.DeviceStorage);
                        if (m_StorageType == StorageType.DeviceStorage)
                        {
                            // The button shows the storage a tap switches to, so device storage
                            // shows the USB icon.
                            ActionBar.SetIconButton(1, SolriFen.Resource.Drawable.ic_USB);
                        }
                        else
                        {
                            ActionBar.SetIconButton(1, SolriFen.Resource.Drawable.ic_Device);
                        }
                    }
                    ActionBar.Title = GetShortPath();
                    new LoadFilesList(this).Execute(m_currFolder);
                }
            }
            else
            if (requestCode == RC_CLOUD_CONNEXT)
            {
                if (resultCode == Result.Ok)
                {
                    if (!m_bSaveMode)
                    {
                        // Sign-in has finished, so the open or save that asked for it goes on.
                        OpenCloudJob();
                    }
                    else
                    {
                        SaveToCloud();
                    }
                }
            }
            else
            if (requestCode == RC_CLOUD_OPENJOB)
            {
                if (resultCode == Result.Ok)
                {
                    // After the cloud list ends with Ok, the local folder is listed again.
                    new LoadFilesList(this).Execute(m_currFolder);
                }
            }
        }
        #endregion

        #region OnBarListener implementation
        /// <summary>
        /// async void because the storage switch awaits the USB permission request; the list reload
        /// after it runs only once that answer is back.
        /// </summary>
        public async void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == ActionBar)
            {
                // Evens out the action bar positions: without a USB path the list button sits at
                // 1, and adding 1 sends it to case 2; with one, USB is at 1 and the list button
                // already at 2.
                if (!Core.Utils.CheckUsb(this, out m_sPathUsb))
                {
                    position = position + 1;
                }
                switch (position)
                {
                    case 1: //Storage volume
                        if (m_StorageType == StorageType.DeviceStorage)
                        {
                            m_StorageType = StorageType.USB;
                            ActionBar.SetIconButton(1, SolriFen.Resource.Drawable.ic_Device);
                            // The device folder is kept so that switching back to device storage
                            // returns to it; m_sDefaultFolder is only set here, so switching back
                            // without having switched to USB first falls back to external storage.
                            m_sDefaultFolder = m_currFolder;
                            m_currFolder = m_sPathUsb;
                            // The title and list reload below wait until the permission answer
                            // returns.
                            await DoRequestPermissionUSB();
                        }
                        else
                        {
                            m_StorageType = StorageType.DeviceStorage;
                            ActionBar.SetIconButton(1, SolriFen.Resource.Drawable.ic_USB);
                            m_currFolder = m_sDefaultFolder ?? Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
                        }

                        ActionBar.Title = GetShortPath();
                        new LoadFilesList(this).Execute(m_currFolder);
                        break;

                    case 2: //Display folder
                        // Passes the storage type and the kept device folder so the picker can
                        // work on either storage; the answer comes back under CMD_SELECT_FOLDER.
                        Intent folderActivity = new Intent(this, typeof(SelectFolderActivity));
                        folderActivity.PutExtra("_currFolder", m_currFolder);
                        folderActivity.PutExtra(PARAM_EXCLUDE_FOLDER, m_ExcludeFolder);
                        folderActivity.PutExtra(PARAM_FILTER, m_fileFilters);
                        folderActivity.PutExtra("_directorytype", (int) m_StorageType);
                        folderActivity.PutExtra("_oldpath", m_sDefaultFolder);
                        folderActivity.SetAction("android.intent.action.GET_CONTENT");
                        this.StartActivityForResult(folderActivity, CMD_SELECT_FOLDER);
                        break;
                }
            }
            else if (sender == BottomBar)
            {
                switch (position)
                {
                    case 0: //Cancel
                        SetResult(Result.Canceled);
                        Finish();
                        break;
                    case 1: //Order files
                        List<QuickAction> menuList = new List<QuickAction>();
                        menuList.Add(new QuickAction(FileDialogs.strList[11], 0));
                        menuList.Add(new QuickAction(FileDialogs.strList[12], 1));
                        menuList.Add(new QuickAction(FileDialogs.strList[13], 2));
                        menuList.Add(new QuickAction(FileDialogs.strList[9], 3));
                        // Sort menu; item ids 0 to 3 become OrderType values in
                        // OrderDialogMenuListItemClick.
                        Components.UI.Dialogs.DialogMenuList(this, FileDialogs.strList[10], menuList, false, true, Resources.GetDimensionPixelSize(Resource.Dimension.menuItem_height), OrderDialogMenuListItemClick);
                        break;
                    case 2: //Select cloud
                        List<QuickAction> listMenu = new List<QuickAction>();
                        // Item ids are list positions, which CloudDialogMenuListItemClick maps to
                        // server types.
                        List<CloudServer> cloudSVR = CloudService.AvailableCloudServer();
                        for (int i = 0; i < cloudSVR.Count; i++)
                        {
                            listMenu.Add(new QuickAction(cloudSVR[i].Icon, cloudSVR[i].Title, i));
                        }
                        Components.UI.Dialogs.DialogMenuList(this, FileDialogs.strList[2], listMenu, false, true, Resources.GetDimensionPixelSize(Resource.Dimension.menuItem_height), CloudDialogMenuListItemClick);
                        break;
                    case 3: // Ok
                        if (m_bSaveMode)
                        {
                            // An empty name does nothing and leaves the dialog open.
                            if (m_edtFileName.Text.Length > 0)
                            {
                                // FileName adds the default extension, so the existence check
                                // tests the very path that would be returned.
                                if (System.IO.File.Exists(FileName))
                                {
                                    MessageProc d = CheckFileOverwrite;
                                    MessageWarningYesNo(this, AppBar.Title, FileDialogs.strList[3] + Common.CRCR + FileDialogs.strList[4], d);
                                }
                                else
                                {
                                    CompleteSaveFileDialog();
                                }

                            }

                        }
                        else
                        {

                            // In single-select open mode there is no OK button and nothing happens
                            // here.
                            if (m_bMultiSelect)
                            {
                                CompleteSelectFiles();
                            }
                        }
                        break;
                }
            }
        }



        /// <summary>
        /// The item id is cast straight to OrderType, so menu ids 0 to 3 give DateAsc, DateDesc,
        /// FileNameAsc and FileNameDesc; the sort button icon is matched to it and the list is
        /// reloaded with the new m_otOrderType.
        /// </summary>
        private void OrderDialogMenuListItemClick(int selectedItemIndex)
        {
            m_otOrderType = (OrderType)selectedItemIndex;
            switch (m_otOrderType)
            {
                case OrderType.DateAsc:
                    BottomBar.SetIconButton(1, TalnoNo.Resource.Drawable.ic_SortDatAsc);
                    break;
                case OrderType.DateDesc:
                    BottomBar.SetIconButton(1, TalnoNo.Resource.Drawable.ic_SortDatDesc);
                    break;
                case OrderType.FileNameAsc:
                    BottomBar.SetIconButton(1, TalnoNo.Resource.Drawable.ic_SortNameAsc);
                    break;
                case OrderType.FileNameDesc:
                    BottomBar.SetIconButton(1, TalnoNo.Resource.Drawable.ic_SortNameDesc);
                    break;
            }
            new LoadFilesList(this).Execute(m_currFolder, m_fileFilters);
        }

        /// <summary>
        /// Looks only at the first mass storage device found; if the app lacks permission for it,
        /// awaits the system request. With no device found it returns at once.
        /// </summary>
        private async Task DoRequestPermissionUSB()
        {
            UsbManager usbManager = (UsbManager)GetSystemService(Context.UsbService);

            UsbMassStorageDevice[] devices = UsbMassStorageDevice.GetMassStorageDevices(this);
            
            if (devices.Length > 0)
            {
                UsbMassStorageDevice device = devices[0];

                bool permission = usbManager.HasPermission(device.UsbDevice);
                if (!permission)
                {
                    bool permissionGranted = await usbManager.RequestPermissionAsync(device.UsbDevice, this);
                }
            }
        }

        #endregion

        #region Events
        /// <summary>
        /// In open single-select mode a tap on an entry with file info ends the dialog with that
        /// file. In save mode the tap copies the name without extension into the name field, so
        /// FileName adds the first filter's extension back. In open multi-select mode nothing
        /// happens here.
        /// </summary>
        public void ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            if (!m_bSaveMode)
            {
                if (!m_bMultiSelect)
                {
                    FileData fdata = (FileData)m_lwFiles.Adapter.GetItem(e.Position);
                    
                    if (fdata.Info != null)
                    {
                        // An exception while copying or returning the file leaves the dialog open
                        // with no result.
                        try
                        {
                            bool fileReaded = false;
                            string filename = "";
                            // From USB the file is first copied to local storage, and the copy's
                            // path is returned.
                            if ((m_StorageType == StorageType.USB) && (m_USBDevice != null)) // OTG USB storage
                            {
                                fileReaded = DownloadFileFromUSB(fdata, ref filename);
                            }
                            else
                            {
                                filename = fdata.Info.FullName;
                                fileReaded = true;
                            }
                            if (fileReaded)
                            {
                                Intent OpenFileIntent = new Intent();
                                OpenFileIntent.PutExtra(PARAM_SELECTED_FILE, filename);
                                SetResult(Result.Ok, OpenFileIntent);
                                Finish();
                            }
                        }
                        catch { }
                    }
                }
            }
            else
            {
                FileData fdata = (FileData)m_lwFiles.Adapter.GetItem(e.Position);
                if (fdata.Info != null)
                    m_edtFileName.Text = Path.GetFileNameWithoutExtension(fdata.Info.FullName);
            }
        }


        /// <summary>
        /// Copies the tapped file from the first partition of m_USBDevice into the Downloads folder
        /// of external storage and returns the copy's path through sFileName. The folder is looked
        /// up from the root by m_currFolder, empty meaning the root, then the file by name. Returns
        /// false, copying nothing, when the Downloads folder does not exist.
        /// </summary>
        private bool DownloadFileFromUSB(FileData fdata, ref string sFileName)
        {
            bool result = false;
            Com.Github.Pelsanex.Libaums.FS.IFileSystem fileSystem;
            FatDirectory root;
            FatDirectory currentDir;
            IUsbFile entry;
            string savePath;
            Java.IO.OutputStream os;
            Java.IO.InputStream inputStream;
            byte[] buffer;
            int bufferLength;

            fileSystem = m_USBDevice.Partitions[0].FileSystem;
            root = (FatDirectory)fileSystem.RootDirectory;
            currentDir = root;
            if (m_currFolder != "")
                currentDir = (FatDirectory)root.Search(m_currFolder);
            entry=currentDir.Search(fdata.Info.Name);

            savePath =Path.Combine(global::Android.OS.Environment.ExternalStorageDirectory.AbsolutePath,global::Android.OS.Environment.DirectoryDownloads);
            if (System.IO.Directory.Exists(savePath))
            {
                result = true;
                sFileName = Path.Combine(savePath, fdata.Info.Name);
                // FileOutputStream replaces any file of the same name already in Downloads.
                os= new FileOutputStream(sFileName); ;
                inputStream = new Com.Github.Pelsanex.Libaums.FS.UsbFileInputStream(entry);
                buffer = new byte[4096];
                // Copies in 4096-byte chunks; Read returns -1 at the end of the stream.
                while ((bufferLength = inputStream.Read(buffer)) != -1)
                {
                    os.Write(buffer, 0, bufferLength);
                }
                os.Close();
                inputStream.Close();
            }
            return result;
        }
        /// <summary>
        /// Starts the folder picker with only the folder and the excluded folder, unlike the action
        /// bar's list button, which also passes filters, storage type and the kept device folder.
        /// </summary>
        private void SelFolderClick(object sender, EventArgs e)
        {
            Intent folderActivity = new Intent(this, typeof(SelectFolderActivity));
            folderActivity.PutExtra("_currFolder", m_currFolder);
            folderActivity.PutExtra(PARAM_EXCLUDE_FOLDER, m_ExcludeFolder);
            folderActivity.SetAction("android.intent.action.GET_CONTENT");
            this.StartActivityForResult(folderActivity, CMD_SELECT_FOLDER);
        }
        #endregion

        /// <summary>
        /// Takes every second '|' field, the pattern after each description. "csv|*.csv|All
        /// files(*.*)|*.*|" splits into five fields, and i landing on 1 and 3 gives "*.csv" and
        /// "*.*"; an empty string gives one field, no pattern, and so the fallback "*.*".
        /// </summary>
        private void SetFiltersList()
        {
            m_lstFilters = new ArrayList();
            string[] aStr = m_fileFilters.Split('|');
            for (int i = 0; i + 1 < aStr.Length; i++)
            {
                i++;
                m_lstFilters.Add(aStr[i]);
            }
            if (m_lstFilters.Count == 0)
            {
                m_lstFilters.Add("*.*");
            }
        }
    }

    /// <summary>
    /// The same dialog in save mode: m_bSaveMode is set before base.OnCreate because OnCreate reads
    /// it to choose the title, the OK button and whether the name field shows. The two constants
    /// are the open dialog's keys under save names.
    /// </summary>
    [Activity(Label = "SaveFile")]
    public class SaveFileActivity : OpenFileActivity
    {
        public const string EXTRA_SAVE_FILE_INIT_FILE = EXTRA_OPEN_FILE_INIT_FILE;
        public const string EXTRA_SAVE_FILE_SHOW_DELETE_BUTTON = EXTRA_OPEN_FILE_SHOW_DELETE_BUTTON;
        protected override void OnCreate(Bundle bundle)
        {
            m_bSaveMode = true;
            base.OnCreate(bundle);
        }
    }
}
