namespace XPAD.Survey
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.IO;

    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Views;
    using Android.Widget;

    using MIRITIA;
    using MIRITIA.Components.UI;
    using MIRITIA.Core;
    using MIRITIA.Dialogs;
    using MIRITIA.Instruments.GPS;

    using XPAD.ImportExport;
    using XPAD.Instruments;
    using Resource = XPAD.Resource;

    /// <summary>
    /// LogFileManager Activity.
    /// </summary>
    [Activity(Label = "LogFileManager")]
    public partial class LogFileManager : BaseActivity, ToolBar.IOnBarListener
    {
        // Menu item names
        private const int MENUITEM_SELECTALL = 0;
        private const int MENUITEM_DESELECTALL = 1;
        private const int MENUITEM_MULTIDELETE = 2;
        private const int MENUITEM_MULTISELECT = 3;
        private const int MENUITEM_ADVANCED = 4;

        /// <summary>
        /// Log file type.
        /// </summary>
        private enum LogFileType
        {
            Standard = 0,
            Alternate = 1
        }

        /// <summary>
        /// Mode.
        /// </summary>
        private const short MODE_VIEW = 0;
        private const short MODE_DELETE = 1;
        private const short MODE_DOWNLOAD = 2;

        /// <summary>
        /// Log file list.
        /// </summary>
        private ArrayList m_alLogFileList;

        private LogFileType m_llSource;

        /// <summary>
        /// Log file source list.
        /// </summary>
        private ArrayList m_alSourceList;

        /// <summary>
        /// Empty TextView.
        /// </summary>
        private TextView m_TextView;

        /// <summary>
        /// Log file ListView component.
        /// </summary>
        private ListView m_lvLogFileManager;

        /// <summary>
        /// GPS receiver.
        /// </summary>
        private GPSReceiver m_GPSReceiver;

        /// <summary>
        /// Current log file position.
        /// </summary>
        private int m_iPosition;

        /// <summary>
        /// Mode.
        /// </summary>
        private short m_sMode;

        /// <summary>
        /// Adapter.
        /// </summary>
        private LogFileListAdapter m_Adapter;

        /// <summary>
        /// ComboBoxPanel.
        /// </summary>
        private PanelComboInput m_PanelComboLogFiles;

        /// <summary>
        /// AppLanguages data.
        /// </summary>
        private string[] m_sLanguageData;

        /// <summary>
        /// Initializes a new instance of the <see cref="LogFileManager" /> class.
        /// </summary>
        public LogFileManager()
            : base(AppBarOptions.None)
        {
        }

        /// <summary>
        /// The on create.
        /// </summary>
        /// <param name="savedInstanceState">
        /// The saved instance state.
        /// </param>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Get language data
            this.m_sLanguageData = MIRITIA.LanguageManager.LoadStrings("LogFileManager");

            this.m_GPSReceiver = MainActivity.AppActivity.Gps;

            // Set our view from the "main" layout resource
            this.SetContentView(Resource.Layout.LogFileManager);

            // Set AppBar title
            this.AppBar.Title = this.m_sLanguageData[0];

            // Bottom Bar
            this.BottomBar.AddButton(BottomBarButton.Back);
            this.BottomBar.AddButton(BottomBarButton.OK);
            this.BottomBar.AddButton(BottomBarButton.Delete);
            this.BottomBar.AddButton(BottomBarButton.Option);
            this.BottomBar.AddButton(BottomBarButton.PdfFile);
            this.BottomBar.AddButton(BottomBarButton.ZnInfo);
            this.BottomBar.RegisterBarListener(this);
            // Bottom bar indices follow the AddButton order, starting with Left at 0. Only Left
            // and the last two buttons are shown at first; button 1 appears once the list has
            // items.
            this.BottomBar.SetButtonVisibility(1, ViewStates.Gone);
            this.BottomBar.SetButtonVisibility(2, ViewStates.Gone);
            this.BottomBar.SetButtonVisibility(3, ViewStates.Gone);

            // Create list;
            this.m_alLogFileList = new ArrayList();

            // Get selected log file
            this.m_iPosition = XPad.NoParameter;
            this.m_sMode = MODE_VIEW;
            // The intent extra chooses the initial source: 0 is Standard and 1 is Alternate. It
            // defaults to Standard when the extra is absent.
            this.m_llSource = (LogFileType)Intent.GetIntExtra(XPad.INTENTPARAM_SELECTEDPARAM, 0);

            // Create ListView data source
            this.m_Adapter = null;

            // Creating the listview mode source data .
            this.m_alSourceList = new ArrayList() { this.m_sLanguageData[5], this.m_sLanguageData[6] };

            this.m_TextView = this.FindViewById<TextView>(Resource.Id.TVNoLogFile);
            this.m_TextView.Text = this.m_sLanguageData[1];

            this.m_PanelComboLogFiles = this.FindViewById<PanelComboInput>(Resource.Id.CBLogFilesList);
            this.m_PanelComboLogFiles.Caption = this.m_sLanguageData[2];
            this.m_PanelComboLogFiles.ComboComponent.BeginUpdate();
            this.m_PanelComboLogFiles.ComboComponent.SetSpinner(this.m_PanelComboLogFiles.Caption, this.m_alSourceList, Resource.Drawable.spinner);
            this.m_PanelComboLogFiles.ComboComponent.EndUpdate();
            // The handler is attached after the spinner is filled, so filling it does not fire a
            // change; selecting an item later reloads the list.
            this.m_PanelComboLogFiles.ComboComponent.ItemSelected += this.OnLogFileSourceChange;

            this.m_lvLogFileManager = this.FindViewById<ListView>(Resource.Id.LogFileManagerList);

            // Create list view item using custom row layout 
            this.m_Adapter = new LogFileListAdapter(this, this, this.m_lvLogFileManager, this.m_alLogFileList, Resource.Layout.logfilestructure);
            this.m_Adapter.DeleteWithSwipe = (XPad.AppOptions.SwipeRightToDelete != 0);
            this.m_Adapter.MultiDelete = (XPad.AppOptions.DefaultMultiDelete != 0);
            this.m_Adapter.OnDeleteButtonClick += this.OnDeleteLogFileClick;
            this.m_Adapter.OnStateChange += this.OnStateChange;

            this.m_lvLogFileManager.Adapter = this.m_Adapter;

            // Loading runs behind a waiting dialog; the empty-list text and buttons are updated
            // when it completes.
            this.ReadLogFilesListAsynch();
        }

        /// <summary>
        /// Handles Log File Source Change according to combobox selection.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        private void OnLogFileSourceChange(object sender, Android.Widget.AdapterView.ItemSelectedEventArgs e)
        {
            // Get log file source
            if (e.Position == 0)
            {
                this.m_llSource = LogFileType.Standard;
            }
            else
            {
                this.m_llSource = LogFileType.Alternate;
            }

            // Read log files list
            this.ReadLogFilesListAsynch();
        }

        /// <summary>
        /// Verify list items count.
        /// </summary>
        private void VerifyListSize()
        {
            // Exactly one of the empty-message text and the list is shown.
            if (this.m_Adapter.Count > 0)
            {
                this.m_TextView.Visibility = ViewStates.Gone;
                this.m_lvLogFileManager.Visibility = ViewStates.Visible;
            }
            else
            {
                this.m_TextView.Visibility = ViewStates.Visible;
                this.m_lvLogFileManager.Visibility = ViewStates.Gone;
            }

            this.DisplayHelpShowcases();
        }

        /// <summary>
        /// Handles showcase visibility.
        /// </summary>
        private void DisplayHelpShowcases()
        {
            // The selection button is offered only when there are items to select.
            if (this.m_Adapter.Count > 0)
            {
                this.BottomBar.SetButtonVisibility(1, ViewStates.Visible);
            }
            else
            {
                this.BottomBar.SetButtonVisibility(1, ViewStates.Gone);
            }
        }

        /// <summary>
        /// Read log files list.
        /// </summary>
        private void ReadLogFilesListAsynch()
        {
            WaitingDialogTask mTask = new WaitingDialogTask(
                this,
                this.AppBar.Title,
                this.m_sLanguageData[43],
                this.ReadLogFilesListMain,
                this.AfterReadLogFilesListAsynch);

            mTask.Execute(new Java.Lang.String[] { string.Empty });
        }

        /// <summary>
        /// On Bottom Bar item click.
        /// Handles Previous -> return to previous activity with modified flag.
        /// Handles Menu button click.
        /// Handles Multisave button click.
        /// </summary>
        /// <param name="sender">Current bottom bar object instance.</param>
        /// <param name="position">Position clicked.</param>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == this.BottomBar)
            {
                switch (position)
                {
                    // The left button leaves a selection state and returns to view mode. From any
                    // other state it closes the screen with a Canceled result.
                    case 0:
                        // Check if we are in View or Download mode so we move to View Mode
                        if (this.m_Adapter.State == LogFileListAdapter.AdapterState.Normal
                            || this.m_Adapter.State == LogFileListAdapter.AdapterState.DownloadMode)
                        {
                            this.m_sMode = MODE_VIEW;

                            this.m_Adapter.DeleteWithSwipe = (XPad.AppOptions.SwipeRightToDelete != 0);
                            this.m_Adapter.ClearSelection();
                        }
                        else
                        {
                            // Canceled is returned even after files have been deleted.
                            this.SetResult(Result.Canceled);
                            this.Finish();
                        }

                        break;
                    case 1:
                        // Create context menu options according to inner state
                        if (this.m_Adapter.State == LogFileListAdapter.AdapterState.Normal
                            || this.m_Adapter.State == LogFileListAdapter.AdapterState.DownloadMode)
                        {
                            // Create selection menu
                            List<QuickAction> actionMenuDownload = new List<QuickAction>
                                                                       {
                                                                           new QuickAction(this.Resources.GetDrawable(Resource.Drawable.checkall), this.m_sLanguageData[9], COMMANDS_MENU.SELECTALL), 
                                                                           new QuickAction(this.Resources.GetDrawable(Resource.Drawable.uncheckall), this.m_sLanguageData[10], COMMANDS_MENU.DESELECTALL)
                                                                       };

                            // Show dialog
                            Dialogs.DialogMenuList(
                                this, 
                                this.m_sLanguageData[7], 
                                actionMenuDownload, 
                                false, 
                                true, 
                                this.Resources.GetDimensionPixelSize(Resource.Dimension.listview_item_height_small), 
                                this.OnSelectionMenu);
                        }
                        else
                        {
                            // Create selection and delete menu
                            List<QuickAction> actionMenuDelete = new List<QuickAction>
                                                                     {
                                                                         new QuickAction(this.Resources.GetDrawable(Resource.Drawable.checkall), this.m_sLanguageData[9], COMMANDS_MENU.SELECTALL), 
                                                                         new QuickAction(this.Resources.GetDrawable(Resource.Drawable.uncheckall), this.m_sLanguageData[10], COMMANDS_MENU.DESELECTALL), 
                                                                         new QuickAction(this.Resources.GetDrawable(Resource.Drawable.trash), this.m_sLanguageData[15], COMMANDS_MENU.TRASH)
                                                                     };

                            // Show dialog
                            Dialogs.DialogMenuList(
                                this, 
                                this.m_sLanguageData[7], 
                                actionMenuDelete, 
                                false, 
                                true, 
                                this.Resources.GetDimensionPixelSize(Resource.Dimension.listview_item_height_small), 
                                this.OnSelectionMenu);
                        }

                        break;
                    case 2:
                        // Check if we are not in View Or Download mode so we move to View Mode
                        if (this.m_Adapter.State != LogFileListAdapter.AdapterState.Normal
                            && this.m_Adapter.State != LogFileListAdapter.AdapterState.DownloadMode)
                        {
                            // Nothing happens when no item is checked, so no empty confirmation is
                            // ever shown.
                            if (this.m_Adapter.CheckedItems.Count > 0)
                            {
                                // Show delete log file message
                                Messages.MessageWarningYesNo(
                                    this, 
                                    this.AppBar.Title, 
                                    this.m_sLanguageData[14], 
                                    this.AfterDeleteFoundLogFilesClick);
                            }
                        }

                        break;

                    case 3:
                        if (this.m_Adapter.State != LogFileListAdapter.AdapterState.Normal
                            && this.m_Adapter.State != LogFileListAdapter.AdapterState.DownloadMode)
                        {
                            if (this.m_Adapter.CheckedItems.Count > 0)
                            {
                                // Show delete selected log file in instrument memory message
                                Messages.MessageWarningYesNo(
                                    this, 
                                    this.AppBar.Title, 
                                    this.m_sLanguageData[24], 
                                    this.AfterDeleteFoundLogFileInMemoryClick);
                            }
                        }

                        break;
                    case 4:
                        // Download is allowed from any state, as long as at least one item is
                        // checked.
                        if (this.m_Adapter.CheckedItems.Count > 0)
                        {
                            // Show download selected log file in instrument message
                            Messages.MessageWarningYesNo(
                                this, 
                                this.AppBar.Title, 
                                this.m_sLanguageData[33], 
                                this.AfterDownloadFoundLogFileInMemoryClick);
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// Management of OnActivityResult.
        /// </summary>
        /// <param name="requestCode">Number defining the activity that return result.</param>
        /// <param name="resultCode">Result returned.</param>
        /// <param name="data">Data returned.</param>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
        }

        /// <summary>
        /// On selection menu item clicked.
        /// </summary>
        /// <param name="position">Selected menu item position.</param>
        private void OnSelectionMenu(int position)
        {
            // Check if we are in View or Download mode so we move to View Mode
            if (this.m_Adapter.State == LogFileListAdapter.AdapterState.Normal
                || this.m_Adapter.State == LogFileListAdapter.AdapterState.DownloadMode)
            {
                // In view and download states the menu has only select and deselect entries, at
                // positions 0 and 1.
                switch (position)
                {
                    case MENUITEM_SELECTALL:
                        {
                            // Select all
                            this.m_Adapter.SelectAll();
                        }

                        break;

                    case MENUITEM_DESELECTALL:
                        {
                            // Deselect all
                            this.m_Adapter.DeselectAll();
                        }

                        break;
                }
            }
            else
            {
                // The menu position is stored as the mode. OnStateChange compares it with the
                // MENUITEM constants, so these values must stay equal to the menu indices.
                this.m_sMode = (short)position;

                switch (position)
                {
                    case MENUITEM_MULTIDELETE:
                        {
                            // Create delete mode
                            this.m_Adapter.SetMultiDeleteMode();
                        }

                        break;
                    case MENUITEM_MULTISELECT:
                        {
                            // Create multiselection mode
                            this.m_Adapter.DeleteWithSwipe = XPad.AppOptions.SwipeRightToDelete != 0;
                            this.m_Adapter.SetMultiSelectMode();
                        }

                        break;
                    case MENUITEM_ADVANCED:
                        {
                            // Create advanced multiselection mode
                            this.m_Adapter.DeleteWithSwipe = XPad.AppOptions.SwipeRightToDelete != 0;
                            this.m_Adapter.SetMultiSelectMode();
                        }

                        break;
                }
            }
        }

        /// <summary>
        /// On Delete Found Log Files Events Handler.
        /// </summary>
        /// <param name="button">Clicked Button.</param>
        private void AfterDeleteFoundLogFilesClick(Messages.DialogButton button)
        {
            if (button == Messages.DialogButton.Yes)
            {
                // Delete selected log files
                int iIndex = this.m_Adapter.CheckedItems.Count;
                LogFileData logFileData = null;
                while (iIndex > 0)
                {
                    // Delete selected log file 
                    logFileData = this.m_Adapter.CheckedItems[iIndex - 1] as LogFileData;
                    // True selects standard memory, and false selects the alternate source.
                    this.m_GPSReceiver.DeleteLogFile(logFileData.FileName, this.m_llSource == LogFileType.Standard);

                    // Remove from items
                    this.m_alLogFileList.Remove(logFileData);

                    // Set next
                    iIndex--;
                }

                // Reset
                this.m_Adapter.ClearSelection();

                // Scroll to visible
                MIRITIA.Components.UI.Utils.EnsureVisible(this.m_lvLogFileManager, XPad.NoParameter);

                // Verify list size
                this.VerifyListSize();
            }
        }

        /// <summary>
        /// On Delete Log Files In Memory.
        /// </summary>
        /// <param name="position">List position.</param>
        private void OnDeleteFoundLogFilesClick(int position)
        {
            // Bounds check against the backing list before asking for confirmation.
            if (position >= 0)
            {
                if (position < this.m_alLogFileList.Count)
                {
                    // Show Dialog
                    Messages.MessageWarningYesNo(
                    this,
                    this.AppBar.Title,
                    this.m_sLanguageData[13],
                    this.AfterConfirmDeleteFoundLogFilesClick);
                }
            }
        }

        /// <summary>
        /// After Confirm Delete Log File In Memory.
        /// </summary>
        /// <param name="button">Clicked Button.</param>
        private void AfterConfirmDeleteFoundLogFilesClick(Messages.DialogButton button)
        {
            if (button == Messages.DialogButton.Yes)
            {
                // m_iPosition is set by OnDeleteLogFileClick. It can be NoParameter or stale when
                // reached through another path, so it is range-checked again here.
                if (this.m_iPosition >= 0)
                {
                    if (this.m_iPosition < this.m_alLogFileList.Count)
                    {
                        // Get log file
                        LogFileData logFileData = (LogFileData)this.m_alLogFileList[this.m_iPosition];

                        // Delete log file
                        bool bResult = this.m_GPSReceiver.DeleteLogFile(
                            logFileData.FileName,
                            this.m_llSource == LogFileType.Standard);

                        // Remove from list
                        this.m_alLogFileList.RemoveAt(this.m_iPosition);
                        this.m_Adapter.NotifyDataSetChanged();

                        // Scroll to visible
                        MIRITIA.Components.UI.Utils.EnsureVisible(this.m_lvLogFileManager, this.m_iPosition);

                        // Reset position
                        this.m_iPosition = XPad.NoParameter;

                        // Verify list size
                        this.VerifyListSize();
                    }
                }
            }
            else
            {
                // Clear selection
                this.m_Adapter.ClearSelection();
            }
        }

        /// <summary>
        /// Read log files list main thread.
        /// </summary>
        /// <param name="UIUpdateProc">Thread.</param>
        /// <param name="args">Arguments.</param>
        /// <returns>Result.</returns>
        private bool ReadLogFilesListMain(WaitingDialogTaskUpdateMessage UIUpdateProc, params Java.Lang.String[] args)
        {
            // Verify not null
            if (this.m_GPSReceiver != null)
            {
                // Create list
                ArrayList alList = new ArrayList();

                // Get log files list
                this.m_GPSReceiver.GetLogFilesList(alList, this.m_llSource == LogFileType.Standard);

                // Get log files list
                this.RunOnUiThread(
                    delegate
                        {
                            // First Clear List
                            this.m_alLogFileList.Clear();
                            foreach (LogFileData logFileData in alList)
                            {
                                // Add to list
                                this.m_alLogFileList.Add(logFileData);
                            }
                        });

                // True is returned as soon as the swap is posted, before the list has necessarily
                // been refreshed.
                return true;
            }

            // With no receiver the list is left unchanged and only the visibility is updated.
            return false;
        }

        /// <summary>
        /// After read log files list.
        /// </summary>
        /// <param name="bResult">Result.</param>
        private void AfterReadLogFilesListAsynch(bool bResult)
        {
            if (bResult)
            {
                // Update list
                if (this.m_Adapter != null)
                {
                    // Notification happens only after a successful read; the empty view is updated
                    // in either case.
                    this.m_Adapter.NotifyDataSetChanged();
                }
            }

            this.VerifyListSize();
        }

        /// <summary>
        /// Handles download confirmation.
        /// </summary>
        /// <param name="button">Clicked Button.</param>
        private void AfterDownloadFoundLogFileInMemoryClick(Messages.DialogButton button)
        {
            if (button == Messages.DialogButton.Yes)
            {
                ProgressDialogTask progressDialogTask = new ProgressDialogTask(
                    this,
                    this.AppBar.Title,
                    this.m_sLanguageData[41],
                    this.DownloadLogFileInMemoryMainThread,
                    this.AfterDownloadLogFileInMemory,
                    true,
                    null);

                progressDialogTask.Execute(new Java.Lang.String[] { string.Empty });
            }
        }

        /// <summary>
        /// Downloads the selected log files.
        /// </summary>
        /// <param name="UpdateProgressProc">Progress update procedure.</param>
        /// <param name="args">Event arguments.</param>
        /// <returns>Result.</returns>
        private bool DownloadLogFileInMemoryMainThread(ProgressDialogTaskUpdateProgressProc UpdateProgressProc, params Java.Lang.String[] args)
        {
            try
            {
                // Call download thread
                return this.DownloadSelectedLogFileInInstrument(UpdateProgressProc, true);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// After download log files events.
        /// </summary>
        /// <param name="bResult">Result.</param>
        private void AfterDownloadLogFileInMemory(bool bResult)
        {
            // Reset
            this.m_Adapter.ClearSelection();

            // Scroll to visible
            MIRITIA.Components.UI.Utils.EnsureVisible(this.m_lvLogFileManager, XPad.NoParameter);

            // Verify list size
            this.VerifyListSize();

            // Move to final mode
            if (bResult)
            {
                string sDocumentsFolder = MainActivity.AppDataFolder;
                // This must be the same path DownloadSelectedLogFileInInstrument zipped into,
                // since the share screen opens this file.
                string sZipFilename = Path.Combine(sDocumentsFolder, XPad.SHARING_FILENAME);

                // Start activity
                Intent intent = new Intent(this, typeof(ShareFileActivity2));
                intent.PutExtra(XPad.INTENTPARAM_FILENAMETOSHARE, new string[] { sZipFilename });
                intent.PutExtra(XPad.INTENTPARAM_DEFAULTFILENAMETOSHARE, "LogFiles.zip");
                intent.PutExtra(XPad.INTENTPARAM_PREFERRED_MAIL, "support@vendor.example");

                this.StartActivity(intent);
            }
            else
            {
                // Show download log file not finished message
                Messages.MessageWarningOK(
                    this,
                    this.AppBar.Title,
                    this.m_sLanguageData[52] + MIRITIA.Core.Common.CR + this.m_sLanguageData[55]);
            }
        }

        /// <summary>
        /// Download selected log files from instrument.
        /// </summary>
        /// <param name="UpdateProgressProc">Progress update procedure.</param>
        /// <param name="isDownload">Download files.</param>
        /// <returns>Result.</returns>
        private bool DownloadSelectedLogFileInInstrument(ProgressDialogTaskUpdateProgressProc UpdateProgressProc, bool isDownload)
        {
            bool bResult = false;
            try
            {
                // Get download directory
                string sDirectory = Path.GetDirectoryName(MainActivity.AppActivity.Document.FilePath) + Path.DirectorySeparatorChar + Path.GetFileNameWithoutExtension(MainActivity.AppActivity.Document.FilePath) + @"_LOG\";
                if (!Directory.Exists(sDirectory))
                {
                    DirectoryInfo directoryInfo = Directory.CreateDirectory(sDirectory);
                }

                // Get log files list
                LogFileData logFileData;
                int iIndex = this.m_Adapter.CheckedItems.Count;
                int iCount = 0;
                ArrayList alFileNames = new ArrayList();
                // Remember whether polling was running, so it is restarted afterwards only if it
                // was active before the download.
                bool bPollingActive = this.m_GPSReceiver.PollingActive;

                // Stop polling tcp
                if (bPollingActive)
                {
                    // Polling is stopped for the length of the transfer, so the receiver is not
                    // polled while files are being downloaded.
                    this.m_GPSReceiver.StopPolling();
                }

                // Check if remote download files
                bool bRemoteFiles = false;
                // Only receivers of this series get the begin/end download calls; other receivers
                // go straight to the per-file download.
                if (InstrumentsProfiles.IsZenith25Series(this.m_GPSReceiver.GPSProfile.IDInstrument))
                {
                    // Begin download files
                    bRemoteFiles = ((GPS_Zenith25)this.m_GPSReceiver).BeginDownloadLogFile();
                }

                // Get log files information
                while (iCount < iIndex)
                {
                    // Integer progress for the current file before it is downloaded, so it runs
                    // from 0 up to below 100; with 4 files the steps are 0, 25, 50, 75.
                    // Multiplying by 100 before dividing keeps the integer division from always
                    // giving 0.
                    UpdateProgressProc(100 * iCount / iIndex);
                    // Items are read in checked order, and each one is downloaded under its
                    // instrument file name into the same folder.
                    logFileData = this.m_Adapter.CheckedItems[iCount] as LogFileData;

                    // Download log file
                    this.m_GPSReceiver.DownloadLogFile(logFileData.FileName, sDirectory, this.m_llSource == LogFileType.Standard);

                    // Add file
                    alFileNames.Add(sDirectory + logFileData.FileName);

                    // Increment
                    iCount++;
                }

                // Check if end download files
                if (InstrumentsProfiles.IsZenith25Series(this.m_GPSReceiver.GPSProfile.IDInstrument))
                {
                    // End download files
                    if (bRemoteFiles)
                    {
                        ((GPS_Zenith25)this.m_GPSReceiver).EndDownloadLogFile(bRemoteFiles);
                    }
                }

                // Start polling tcp
                if (bPollingActive)
                {
                    // This flag set is passed whenever polling is restarted after a download;
                    // requests that are left out here are not polled again after the transfer.
                    this.m_GPSReceiver.StartPolling(MIRITIA.Instruments.GPS.GPSPollingRequest.prStandard);
                }

                // Reaching here means every file was downloaded; the result is then replaced by
                // the zip result when zipping is requested.
                bResult = true;

                if (isDownload)
                {
                    // Zip files
                    string sDocumentsFolder = MainActivity.AppDataFolder;
                    string sZipFilename = Path.Combine(sDocumentsFolder, XPad.SHARING_FILENAME);
                    // The zip goes to a fixed name in the app data folder, so each run overwrites
                    // the previous archive. The share screen reads this same path.
                    bResult = MIRITIA.Core.Utils.ZipFile(alFileNames, sZipFilename);
                }
            }
            catch
            {
                // Any exception, including one from a single file, fails the whole run. Polling is
                // then not restarted by this method.
                bResult = false;
            }

            return bResult;
        }

        /// <summary>
        /// After Confirm Delete Log File In Memory.
        /// </summary>
        /// <param name="button">Clicked Button.</param>
        private void AfterDeleteFoundLogFileInMemoryClick(Messages.DialogButton button)
        {
            if (button == Messages.DialogButton.Yes)
            {
                ProgressDialogTask progressDialogTask = new ProgressDialogTask(
                    this,
                    this.AppBar.Title,
                    this.m_sLanguageData[25],
                    this.DeleteLogFileInMemoryMainThread,
                    this.AfterDeleteLogFileInMemory,
                    true,
                    null);

                progressDialogTask.Execute(new Java.Lang.String[] { string.Empty });
            }
        }

        /// <summary>
        /// Handles delete events.
        /// </summary>
        /// <param name="UpdateProgressProc">Progress update procedure.</param>
        /// <param name="args">Event arguments.</param>
        /// <returns>Result.</returns>
        private bool DeleteLogFileInMemoryMainThread(ProgressDialogTaskUpdateProgressProc UpdateProgressProc, params Java.Lang.String[] args)
        {
            try
            {
                // Call download thread, then delete selected log files in instrument memory
                bool bResult = this.DownloadSelectedLogFileInInstrument(UpdateProgressProc, false);
                if (bResult)
                {
                    foreach (LogFileData logFileData in this.m_Adapter.CheckedItems)
                    {
                        this.m_GPSReceiver.DeleteLogFile(logFileData.FileName, this.m_llSource == LogFileType.Standard);
                    }
                }

                return bResult;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// After delete log files in memory.
        /// </summary>
        /// <param name="bResult">Result.</param>
        private void AfterDeleteLogFileInMemory(bool bResult)
        {
            // Remove deleted files from items
            if (bResult)
            {
                foreach (LogFileData logFileData in this.m_Adapter.CheckedItems)
                {
                    this.m_alLogFileList.Remove(logFileData);
                }
            }

            // Reset
            this.m_Adapter.ClearSelection();

            // Scroll to visible
            MIRITIA.Components.UI.Utils.EnsureVisible(this.m_lvLogFileManager, XPad.NoParameter);

            // Verify list size
            this.VerifyListSize();
        }

        /// <summary>
        /// On Delete Log File In Memory.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        private void OnDeleteLogFileClick(object sender, System.EventArgs e)
        {
            Android.Views.View listview_item = (sender as Android.Widget.Button).Parent as Android.Views.View;
            // The row view is the button's parent. GetPositionForView gives the list position, or
            // a negative value if the view is not attached, which OnDeleteFoundLogFilesClick then
            // ignores.
            this.m_iPosition = this.m_lvLogFileManager.GetPositionForView(listview_item);

            // Delete log file
            this.OnDeleteFoundLogFilesClick(this.m_iPosition);
        }

        private void OnStateChange(LogFileListAdapter.AdapterState state)
        {
            if (state == LogFileListAdapter.AdapterState.Normal)
            {
                this.BottomBar.SetSpaceVisibility(ViewStates.Invisible);
                this.BottomBar.SetButtonVisibility(1, ViewStates.Visible);
                this.BottomBar.SetButtonVisibility(2, ViewStates.Gone);
                this.BottomBar.SetButtonVisibility(3, ViewStates.Gone);
            }
            else if (state == LogFileListAdapter.AdapterState.DownloadMode)
            {
                this.BottomBar.SetSpaceVisibility(ViewStates.Invisible);
                this.BottomBar.SetButtonVisibility(3, ViewStates.Visible);
            }
            else if (state == LogFileListAdapter.AdapterState.MultiSelect)
            {
                // m_sMode holds the last menu position that was chosen, so the buttons shown
                // depend on which menu entry led into multi-select.
                if (this.m_sMode == MENUITEM_MULTIDELETE)
                {
                    this.BottomBar.SetSpaceVisibility(ViewStates.Invisible);
                    this.BottomBar.SetButtonVisibility(2, ViewStates.Visible);
                }
                else if (this.m_sMode == MENUITEM_MULTISELECT)
                {
                    this.BottomBar.SetSpaceVisibility(ViewStates.Invisible);
                    // Index 4 is the fifth button that was added, and it triggers the download
                    // branch in OnBarItemClicked.
                    this.BottomBar.SetButtonVisibility(4, ViewStates.Visible);
                }
            }
        }

        /// <summary>
        /// Handles log file list item.
        /// </summary>
        private class LogFileListAdapter : AdvanceListViewAdapter
        {
            /// <summary>
            /// Parent activity instance.
            /// </summary>
            private LogFileManager m_llParent;

            /// <summary>
            /// Item layout resource.
            /// </summary>
            private int m_iItemLayout;

            /// <summary>
            /// Initializes a new instance of the <see cref="LogFileListAdapter"/> class.
            /// </summary>
            /// <param name="parent">Parent Activity</param>
            /// <param name="context">Current Context</param>
            /// <param name="listView">ListView instance.</param>
            /// <param name="listItems">ArrayList data instance.</param>
            /// <param name="itemLayout">Resource handling listitem Layout.</param>
            public LogFileListAdapter(LogFileManager parent, Context context, ListView listView, ArrayList listItems, int itemLayout)
                : base(parent, context, listView, listItems, itemLayout, Resource.Id.action_checkbox)
            {
                this.m_llParent = parent;
                this.m_iItemLayout = itemLayout;
            }

            /// <summary>
            /// Create a views representing obj on position of ArrayList structure.
            /// </summary>
            /// <param name="position">The position of view representing obj in the ArrayList structure.</param>
            /// <param name="convertView">A reusable view for inflation.</param>
            /// <param name="parent">The parent view group to inflate into.</param>
            /// <returns>Return The view representing obj.</returns>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View view = base.GetView(position, convertView, parent);
                if (view != null)
                {
                    // Get LogFileData instance
                    LogFileData logFileData = this.GetItem(position) as LogFileData;

                    // Set flag image
                    ImageView flagImageView = view.FindViewById<ImageView>(Resource.Id.logfiletype);
                    // Every row shows the same icon, whatever the file type.
                    flagImageView.SetImageResource(Resource.Drawable.win5file);

                    // Set log file name
                    TextView logFileNameTextView = view.FindViewById<TextView>(Resource.Id.logfilename);
                    logFileNameTextView.Text = Path.GetFileNameWithoutExtension(logFileData.FileName);

                    // Set log file extension
                    TextView logFileExtensionTextView = view.FindViewById<TextView>(Resource.Id.logfileextension);
                    // The extension is shown without dots; a name with no extension gives an empty
                    // string.
                    logFileExtensionTextView.Text = Path.GetExtension(logFileData.FileName).Replace(".", string.Empty);

                    // Set log file size
                    TextView logFileSizeTextView = view.FindViewById<TextView>(Resource.Id.logfilesize);
                    logFileSizeTextView.Text = logFileData.FileSize;

                    // Set log file Date and Time
                    TextView logFileDateTextView = view.FindViewById<TextView>(Resource.Id.logfiledatetime);
                    logFileDateTextView.Text = logFileData.FileDateTime;

                    // Show if download mode
                    CheckBox checkBox = view.FindViewById<CheckBox>(Resource.Id.action_checkbox);
                    // The checkbox is made visible only in download mode; in any other mode its
                    // visibility comes from the base adapter.
                    if (this.State == AdapterState.DownloadMode)
                    {
                        checkBox.Visibility = ViewStates.Visible;
                    }
                }

                return view;
            }
        }
    }
}
