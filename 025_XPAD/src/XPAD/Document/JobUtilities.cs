/*
 * Shows a menu of job and site operations for the document held by MainActivity.AppActivity and
 * carries out each one through child activities, confirmation dialogs and progress tasks. OnCreate
 * loads the strings, takes the shared document and builds the bottom bar and the menu. A menu
 * click starts a file picker, the site manager, the new-job form or the share screen.
 * OnActivityResult routes each returned request code to a handler that confirms with the user and
 * then opens files, deletes a site folder, creates a site or converts a shape file. The fields
 * _ImportFiles, _RECSFile, _SiteName and _ExportFile carry values from each step to its later
 * dialog callbacks, which receive only the pressed button.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.IO;
using Android.Runtime;
using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.FileDialogs;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using Surveying;

namespace XPAD.Document
{
    /// <summary>
    /// Android activity whose app bar options are passed to the base constructor; it listens to its
    /// own bottom bar through ToolBar.IOnBarListener.
    /// </summary>
    [Activity(Label = "JobUtilities")]
    public class JobUtilities : BaseTabFormActivity, ToolBar.IOnBarListener
    {
        // Const menu
        private const short MNU_NONE = 0;
        /// <summary>
        /// Menu ids are compared in DoItemMenuClick with the int Tag stored on each MenuItem; that
        /// switch has cases only for the values 0 to 5.
        /// </summary>
        private const short MNU_NEW_DOCUMENT = 0;
        private const short MNU_SHARE_DOCUMENT = 1;
        private const short MNU_OPEN_DOCUMENT = 2;
        private const short MNU_CHANGE_SITE = 3;
        private const short MNU_IMPORT_BACKUP = 4;
        private const short MNU_IMPORT_FROM_SHAPE = 5;
        private const short MNU_RENAME_DOCUMENT = 100;
        private const short MNU_RENAME_NEW_DOCUMENT = 101;
        private const short MNU_DELETE_DOCUMENT = 102;
        private const short MNU_IMPORT_FROM_DIALOG = 103;
        private const short MNU_IMPORT_FROM_CLOUD = 104;
        private const short MNU_IMPORT_FROM_BROWSE_CLOUD = 105;


        // Local variables

        // Layout elements
        LinearLayout _MainLayout;

        // Strings
        string[] _Strings;

        // Files
        string[] _ImportFiles;
        /// <summary>
        /// Shared document taken from MainActivity.AppActivity; the length of its CurrentFile
        /// decides which menu items appear, which root folder the picker opens and whether sharing
        /// does anything.
        /// </summary>
        CommandLineInvoker _Document;
        /// <summary>
        /// Set by DeleteSite and read by DeleteSiteConfirmResult, because the dialog callbacks
        /// between them receive only the button result.
        /// </summary>
        string _SiteName = "";
        /// <summary>
        /// Holds the picked import file from OpenImportFile, is replaced by the path of its copy in
        /// ImportFileResult, and is passed to OpenNewSite when the new job form returns.
        /// </summary>
        string _RECSFile = "";
        /// <summary>
        /// Filled through the out argument of OutputShape and shown by ProgressOpenShpResult in the
        /// success message.
        /// </summary>
        string _ExportFile = "";

        // Constructor ////////////////////////////////
        public JobUtilities() : base((AppBarOptions)ResourceIds.GetInt(221119))
        {
        }

        /// <summary>
        /// Order matters here: _Strings must be loaded and _Document assigned before InitUI,
        /// because the title and menu texts index _Strings and LoadMenu reads
        /// _Document.CurrentFile.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            // Call base class
            base.OnCreate(bundle);

            // Strings
            this._Strings = LanguageManager.LoadStrings(ResourceIds.GetInt(220339));

            // Document
            this._Document = MainActivity.AppActivity.Document;

            // Layout
            SetContentView(ResourceIds.GetInt(220343));

            // Init UI
            InitUI();
        }


        // Manage click on buttom bar
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Only clicks from this activity's own bottom bar are handled; other ToolBar senders
            // are ignored.
            if (sender == this.BottomBar)
            {
                // Every position except the one resource-supplied value returns with no effect;
                // that one sets the activity result and closes.
                if (position != ResourceIds.GetInt(220347))
                {
                    return;
                }

                // Close window
                this.SetResult((Result)ResourceIds.GetInt(220351));
                // Finish returns control to the caller with the result set on the line above.
                this.Finish();
            }
        }


        // Return results from other activity
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            // Call base class
            base.OnActivityResult(requestCode, resultCode, data);

            // Result of open dialog
            if (requestCode == ResourceIds.GetInt(220355))
            {
                // The picker returns an array of paths, which OpenRECSFiles stores and confirms;
                // if this result code does not match, execution falls through to the request-code
                // checks below.
                if ((int)resultCode == ResourceIds.GetInt(220359))
                {
                    // Get filenames
                    String[] files = data.GetStringArrayExtra(StringTable.GetString2(41433));

                    // Open selected RECS files
                    OpenRECSFiles(files);
                    // Returning here stops the later branches from testing the same result.
                    return;
                }
            }

            // Result of import file dialog
            if (requestCode == ResourceIds.GetInt(220363) && (int)resultCode == ResourceIds.GetInt(220367))
            {
                // Get filename
                string file = data.GetStringExtra(StringTable.GetString2(245));

                // Import selected file
                this.OpenImportFile(file);
                // OpenImportFile only stores the path and shows a warning; the copy and the new
                // job form follow in ImportFileResult.
                return;
            }

            // Result of new job dialog
            if (requestCode == ResourceIds.GetInt(220371) && (int)resultCode == ResourceIds.GetInt(220375))
            {
                // Get new job dialog results
                bool importSession = ResourceIds.GetInt(220379) != 0;
                // importSession comes from a resource value, not from the returned intent; the
                // remaining values are read from the extras the new job form set.
                string importPath = data.GetStringExtra(StringTable.GetString2(14280));
                string importFile = data.GetStringExtra(StringTable.GetString2(14297));
                string openMode = data.GetStringExtra(StringTable.GetString2(14312));
                string cloudType = data.GetStringExtra(StringTable.GetString2(11475));
                string openCode = data.GetStringExtra(StringTable.GetString2(11494));
                // GetDoubleExtra uses the resource-supplied default when the extra is absent, so
                // both sea level values are always defined.
                double setSeaLevel = data.GetDoubleExtra(StringTable.GetString2(11513), ResourceIds.GetDouble(220383));
                double currentSeaLevel = data.GetDoubleExtra(StringTable.GetString2(11528), ResourceIds.GetDouble(220391));
                // The ?? "" fallback means OpenNewSite always gets non-null configuration and
                // notes strings, even when the form did not set them.
                string sessionConfiguration = data.GetStringExtra(StringTable.GetString2(14329)) ?? "";
                string sessionNotes = data.GetStringExtra(StringTable.GetString2(14358)) ?? "";

                // Create new site
                OpenNewSite(
                    importPath,
                    importSession,
                    importFile,
                    openMode,
                    this._RECSFile,
                    cloudType,
                    openCode,
                    setSeaLevel,
                    currentSeaLevel,
                    sessionConfiguration,
                    sessionNotes
                );
                // The recsFile argument passed above is the copy path that ImportFileResult stored
                // after starting the form.
                return;
            }

            // Result of delete site dialog
            if (requestCode == ResourceIds.GetInt(220399) && (int)resultCode == ResourceIds.GetInt(220403))
            {
                // Get site name
                string siteName = data.GetStringExtra(StringTable.GetString2(14253));

                // Delete site
                DeleteSite(siteName);
                // DeleteSite may still refuse the deletion when the chosen site holds the loaded
                // job.
                return;
            }

            // Result of open shp files dialog
            if (requestCode == ResourceIds.GetInt(220407) && (int)resultCode == ResourceIds.GetInt(220411))
            {
                // Get filename
                String file = data.GetStringExtra(StringTable.GetString2(245));

                // Open selected SHP files
                OpenImportShp(file);
            }
        }


        // Init IU //////////////////////////////////

        // Init UI
        void InitUI()
        {
            // Set title
            this.AppBar.Title = _Strings[ResourceIds.GetInt(220415)];

            // Setup Bottom Bar
            this.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(220419));
            // Buttons appear on the bar in the order they are added.
            this.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(220423));
            this.BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(220427));

            // Register listener
            this.BottomBar.RegisterBarListener(this);

            // Load menu
            LoadMenu();
        }

        // Load menu
        public void LoadMenu()
        {
            // Items for the loaded job
            if (this._Document.CurrentFile.Length > ResourceIds.GetInt(220431))
            {
                // These two items are added only when CurrentFile is longer than the
                // resource-supplied threshold. Each call passes an id, a text from _Strings and
                // whether a separator follows the item.
                AddItemToMenu((short)ResourceIds.GetInt(220435), _Strings[ResourceIds.GetInt(220439)], ResourceIds.GetInt(220443) != 0);
                AddItemToMenu((short)ResourceIds.GetInt(220447), _Strings[ResourceIds.GetInt(220451)], ResourceIds.GetInt(220455) != 0);
            }

            // Operations
            AddItemToMenu((short)ResourceIds.GetInt(220459), _Strings[ResourceIds.GetInt(220463)], ResourceIds.GetInt(220467) != 0);
            // Items always present; because AddItemToMenu appends views, the call order here is
            // the order on screen.
            AddItemToMenu((short)ResourceIds.GetInt(220471), _Strings[ResourceIds.GetInt(220475)], ResourceIds.GetInt(220479) != 0);
            AddItemToMenu((short)ResourceIds.GetInt(220483), _Strings[ResourceIds.GetInt(220487)], ResourceIds.GetInt(220491) != 0);
            AddItemToMenu((short)ResourceIds.GetInt(220495), _Strings[ResourceIds.GetInt(220499)], ResourceIds.GetInt(220503) != 0);
        }

        // Add item to menu
        private void AddItemToMenu(short id, string text, bool separator)
        {
            // UI elements
            this._MainLayout = FindViewById<LinearLayout>(ResourceIds.GetInt(220507));
            // The layout is looked up again on each call and the new item is appended to it. Tag
            // holds the id boxed as an int, which the (int) unboxing in DoItemMenuClick requires;
            // a boxed short there would throw InvalidCastException.
            MenuItem retData = new MenuItem(this);
            retData.Text = text;
            retData.Tag = (int)id;

            // Add menu item
            LinearLayout.LayoutParams layoutParams = new LinearLayout.LayoutParams(ResourceIds.GetInt(220511), Resources.GetDimensionPixelSize(ResourceIds.GetInt(220515)));
            retData.SetVerticalGravity((GravityFlags)ResourceIds.GetInt(220519));
            // Width comes from a resource value and height from a dimension resource converted to
            // pixels for the device density.
            retData.LayoutParameters = layoutParams;
            // Every item shares one handler, which tells items apart only by their Tag.
            retData.Click += DoItemMenuClick;
            retData.SetTextApparance(ResourceIds.GetInt(220523));
            retData.SetBackgroundResource(ResourceIds.GetInt(220527));
            retData.SetPadding(ResourceIds.GetInt(220531), ResourceIds.GetInt(220535), ResourceIds.GetInt(220539), ResourceIds.GetInt(220543));
            this._MainLayout.AddView(retData);

            // Add separator
            if (separator)
            {
                // The separator is a separate view placed directly after its item in the same
                // layout.
                Separator sep = new Separator(
                    this,
                    (Separator.SeparatorOriantation)ResourceIds.GetInt(220547),
                    ResourceIds.GetInt(220551),
                    Resources.GetColor(ResourceIds.GetInt(220555)),
                    ResourceIds.GetInt(220559));
                // Separators get a string tag and no Click handler, so only MenuItem senders reach
                // DoItemMenuClick and its unboxing cast.
                sep.Tag = StringTable.GetString2(20643);

                this._MainLayout.AddView(sep);
            }
        }

        // Click on menu item
        private void DoItemMenuClick(object sender, EventArgs e)
        {
            // Ui elements
            MenuItem menuItem = (MenuItem)sender;

            // Menu indentification
            int idMenu = (int) menuItem.Tag;

            // Manage menu item
            switch (idMenu)
            {
                // New document
                case MNU_NEW_DOCUMENT:
                    // NewJob is started without a request code, so its result never reaches
                    // OnActivityResult; only the import path below uses the form for a result.
                    DoNewDocument();
                    break;

                // Share document
                case MNU_SHARE_DOCUMENT:
                    // DoShareDocument does nothing when no file is loaded, even if the item is
                    // shown.
                    DoShareDocument();
                    break;

                // Open document
                case MNU_OPEN_DOCUMENT:
                    // The picker's request code is a resource value that OnActivityResult compares
                    // against its request-code checks.
                    DoOpenDocument();
                    break;

                // Change site
                case MNU_CHANGE_SITE:
                    DoChangeSite();
                    break;

                // Import backup
                case MNU_IMPORT_BACKUP:
                    DoImportBackup();
                    break;

                // Import from shape
                case MNU_IMPORT_FROM_SHAPE:
                    DoImportFromShape();
                    break;
            }
        }

        // Open file dialog
        public void DoOpenFileDialog(Context context, string filter, int command, bool cloud, bool multiSelect)
        {
            // Open dialog intent
            Intent openFile = new Intent(context, typeof(OpenFileActivity));

            // Root path
            if (this._Document.CurrentFile.Length > ResourceIds.GetInt(220563))
            {
                // With a loaded file the picker starts from that file. Otherwise the root is built
                // as SitesPath + separator + CurrentSite + JobFolderSuffix + separator +
                // DataFolder, so a current site named A gives a path ending in A plus the suffix,
                // then the data folder.
                openFile.PutExtra(StringTable.GetString2(245), this._Document.CurrentFile);
            }
            else
            {
                openFile.PutExtra(StringTable.GetString2(245), MainActivity.AppActivity.AppSettings.SitesPath +
                    StringTable.GetString2(966) + MainActivity.AppActivity.AppSettings.CurrentSite + CommandLineInvoker.JobFolderSuffix +
                    StringTable.GetString2(966) + CommandLineInvoker.DataFolder);
            }

            // Filter
            openFile.PutExtra(StringTable.GetString2(1894), filter);

            // Cloud configuration
            openFile.PutExtra(StringTable.GetString2(2107), CommandLineInvoker.CloudClientId + StringTable.GetString2(966) + CommandLineInvoker.AppFolder);
            // The cloud folder is the client id joined to AppFolder by the same separator used for
            // local paths; the client id is also passed on its own.
            openFile.PutExtra(StringTable.GetString2(2136), CommandLineInvoker.CloudClientId);
            // cloud and multiSelect are passed through unchanged, so each caller decides whether
            // the cloud source and multiple selection are offered.
            openFile.PutExtra(StringTable.GetString2(2167), cloud);

            // Settings
            openFile.PutExtra(StringTable.GetString2(3933), multiSelect);

            // Start activity dialog
            ((Activity)context).StartActivityForResult(openFile, command);
        }

        // Open site dialog
        public void DoOpenSiteDialog(Context context, int command)
        {
            // Open site manager
            Intent openSite = new Intent(this, typeof(SitesManager2));

            // Configuration
            openSite.PutExtra(StringTable.GetString2(14385), MainActivity.AppActivity.AppSettings.SitesPath);
            // The site manager's result carries a site name that OnActivityResult passes to
            // DeleteSite.
            openSite.PutExtra(StringTable.GetString2(15406), ResourceIds.GetInt(220595) != 0);

            // Open dialog
            this.StartActivityForResult(openSite, ResourceIds.GetInt(220599));
        }


        // Do new document
        private void DoNewDocument()
        {
            // Create intent
            Intent newJob = new Intent(this, typeof(NewJob));

            // Configuration
            newJob.PutExtra(StringTable.GetString2(14385), MainActivity.AppActivity.AppSettings.SitesPath);
            // The form is told the sites folder and the current site so it opens in the site in
            // use.
            newJob.PutExtra(StringTable.GetString2(14253), MainActivity.AppActivity.AppSettings.CurrentSite);
            newJob.PutExtra(StringTable.GetString2(14681), ResourceIds.GetInt(220603) != 0);

            // Open started actiivty
            this.StartActivity(newJob);
        }

        // Do share document
        private void DoShareDocument()
        {
            // With file loaded
            if (this._Document.CurrentFile.Length > ResourceIds.GetInt(220607))
            {
                // Create intent
                Intent shareFile = new Intent(this, typeof(XPAD.ImportExport.ShareFileActivity2));

                // Configuration
                shareFile.PutExtra(StringTable.GetString2(10612), this._Strings[ResourceIds.GetInt(220611)]);
                // Exactly one file, the loaded document, is shared. The subject is a localized
                // prefix, a string-table separator and the file name without its folder.
                shareFile.PutExtra(StringTable.GetString2(1503), new string[] { this._Document.CurrentFile });
                shareFile.PutExtra(StringTable.GetString2(3799), this._Strings[ResourceIds.GetInt(220623)] +
                    StringTable.GetString2(557) + Path.GetFileName(this._Document.CurrentFile));
                shareFile.PutExtra(StringTable.GetString2(1520), CommandLineInvoker.DirectorySeparator);
                shareFile.PutExtra(StringTable.GetString2(35323), ResourceIds.GetInt(220627) != 0);
                shareFile.PutExtra(StringTable.GetString2(41452), ResourceIds.GetInt(220631) != 0);
                // Started without a request code, so this screen gets no result back from sharing.
                this.StartActivity(shareFile);
            }
        }

        // Do open document
        private void DoOpenDocument()
        {
            // Open File dialog
            this.DoOpenFileDialog(this, StringTable.GetString2(3921) + CommandLineInvoker.DirectorySeparator, ResourceIds.GetInt(220635), ResourceIds.GetInt(220639) != 0, ResourceIds.GetInt(220643) != 0);
        }

        // Open RECS files
        private void OpenRECSFiles(String[] files)
        {
            // File list
            this._ImportFiles = files;

            // Check list
            if (this._ImportFiles.Length > ResourceIds.GetInt(220647))
            {
                // At least one from this current document to open again
                bool thisFileToReopen = ResourceIds.GetInt(220651) != 0;

                // Selected files
                string fileNames = "";
                // After the loop this holds the last selected file; the second dialog uses it to
                // name the folder. For example, /s/Site1.dir/f.recs gives /s/Site1.dir from
                // GetDirectoryName and Site1 from GetFileNameWithoutExtension.
                string currentFile = "";

                // Add each file to list
                for (int i = ResourceIds.GetInt(220655); i < files.Length; i += ResourceIds.GetInt(220663))
                {
                    // Set current file
                    currentFile = files[i];

                    // Add
                    fileNames += Path.GetFileNameWithoutExtension(currentFile) + Common.CR;

                    // Is the same file?
                    if (currentFile.ToUpper() == this._Document.CurrentFile.ToUpper())
                    {
                        // Paths are compared case-insensitively through ToUpper, and the flag is
                        // set if any selected file equals the open document.
                        thisFileToReopen = ResourceIds.GetInt(220659) != 0;
                    }
                }

                // Reopen of the current file
                if (thisFileToReopen)
                {
                    // Show confirm dialog
                    Messages.MessageWarningYesNo(
                        this,
                        _Strings[ResourceIds.GetInt(220667)],
                        _Strings[ResourceIds.GetInt(220671)]
                            + Common.CRCR + _Strings[ResourceIds.GetInt(220675)],
                        MessageResult
                    );
                    // When the open document is among the selection, only the reopen question is
                    // shown. MessageResult then closes the document and restarts this activity; it
                    // opens none of the selected files.
                    return;
                }

                // Show confirm dialog
                Messages.MessageWarningYesNo(
                    this,
                    _Strings[ResourceIds.GetInt(220679)],
                    _Strings[ResourceIds.GetInt(220691)]
                        + StringTable.GetString2(435) + Path.GetFileNameWithoutExtension(Path.GetDirectoryName(currentFile))
                        + Common.CRCR + _Strings[ResourceIds.GetInt(220711)]
                        + Common.CR + fileNames
                        + Common.CR + _Strings[ResourceIds.GetInt(220731)],
                    OpenFilesResult
                );
            }
        }

        // Result for reopening the current file
        private void MessageResult(Messages.DialogButton result)
        {
            // Must continue?
            if ((int)result == ResourceIds.GetInt(220735))
            {
                // Close current document
                this._Document.CloseDocument(ResourceIds.GetInt(220739) != 0);
                // The document is closed first and MainActivity is then told its open state, so
                // the two stay in step before the restart.
                MainActivity.AppActivity.SetDocumentOpen(ResourceIds.GetInt(220743) != 0);

                // Restart window
                this.Finish();
                // A fresh instance rebuilds its menu through LoadMenu against the now closed
                // document; _ImportFiles does not carry over to that instance.
                Intent restart = new Intent(this, typeof(JobUtilities));
                this.StartActivity(restart);
            }
        }

        // Result for open RECS files
        private void OpenFilesResult(Messages.DialogButton result)
        {
            // Must continue?
            if ((int)result == ResourceIds.GetInt(220747))
            {
                // Progress dialog
                ProgressDialogTask progressDialog =
                    new ProgressDialogTask(this, _Strings[ResourceIds.GetInt(220751)],
                    _Strings[ResourceIds.GetInt(220755)], ProgressOpenRECSCheckId, null, ResourceIds.GetInt(220759) != 0, null);

                // Execute progress dialog
                progressDialog.Execute(new Java.Lang.String[ResourceIds.GetInt(220763)]);
            }
        }

        // Open selected RECS files with progress
        private bool ProgressOpenRECSCheckId(ProgressDialogTaskUpdateProgressProc updateProgress, params Java.Lang.String[] p)
        {
            // Files are opened one by one on the shared _Document in array order, and progress is
            // reported in proportion to the files processed out of _ImportFiles.Length.
            try
            {
                // Open selected RECS files
                for (int i = ResourceIds.GetInt(220767); i < _ImportFiles.Length; i += ResourceIds.GetInt(220783))
                {
                    // Open file
                    _Document.OpenRECS(_ImportFiles[i]);

                    // Progress
                    updateProgress((int)(ResourceIds.GetDouble(220771) * (i + ResourceIds.GetInt(220779)) / this._ImportFiles.Length));
                }

                // Reached only if every OpenRECS call returned without throwing.
                return ResourceIds.GetInt(220787) != 0;
            }
            catch
            {
                // The first exception ends the loop and returns the failure value; files already
                // processed are not undone here. The task is built with a null completion
                // callback, so this value is shown nowhere.
                return ResourceIds.GetInt(220791) != 0;
            }
        }

        // Do change site
        private void DoChangeSite()
        {
            // Open site dialog
            this.DoOpenSiteDialog(this, ResourceIds.GetInt(220795));
        }

        // Delete site
        private void DeleteSite(string siteName)
        {
            // Stored first so the two later confirmation callbacks can build the folder path.
            this._SiteName = siteName;

            // Site of the loaded job can't be deleted
            if (this._Document.CurrentFile.ToUpper().IndexOf((siteName + CommandLineInvoker.JobFolderSuffix).ToUpper()) > ResourceIds.GetInt(220799))
            {
                // The loaded job's site is detected by a case-insensitive substring search for the
                // site name plus JobFolderSuffix inside CurrentFile. When it matches, only an OK
                // warning is shown and deletion stops.
                Messages.MessageWarningOK(
                    this,
                    _Strings[ResourceIds.GetInt(220803)],
                    _Strings[ResourceIds.GetInt(220807)] + Common.CRCR + _Strings[ResourceIds.GetInt(220811)]
                );
                return;
            }

            // Show confirm dialog
            Messages.MessageWarningYesNo(
                this,
                _Strings[ResourceIds.GetInt(220815)],
                _Strings[ResourceIds.GetInt(220827)]
                    + Common.CRCR + siteName
                    + Common.CRCR + _Strings[ResourceIds.GetInt(220847)],
                DeleteSiteResult
            );
        }

        // Result for delete site
        private void DeleteSiteResult(Messages.DialogButton result)
        {
            // Must continue?
            if ((int)result == ResourceIds.GetInt(220851))
            {
                // Show second confirm dialog
                Messages.MessageWarningYesNo(
                    this,
                    _Strings[ResourceIds.GetInt(220855)],
                    _Strings[ResourceIds.GetInt(220859)] + Common.CRCR + _Strings[ResourceIds.GetInt(220863)] + _Strings[ResourceIds.GetInt(220867)],
                    DeleteSiteConfirmResult
                );
            }
        }

        // Delete site folder after confirm
        private void DeleteSiteConfirmResult(Messages.DialogButton result)
        {
            // Must continue?
            if ((int)result != ResourceIds.GetInt(220851))
            {
                // Both confirmation steps must return the same resource-defined button before
                // anything is deleted.
                return;
            }

            try
            {
                // The folder path is built the same way as the picker root (SitesPath, separator,
                // site name, JobFolderSuffix), and the second argument chooses whether its
                // contents are deleted too. If the delete throws, the toast is skipped and an
                // error message is shown.
                Directory.Delete(MainActivity.AppActivity.AppSettings.SitesPath + StringTable.GetString2(966) + this._SiteName + CommandLineInvoker.JobFolderSuffix, ResourceIds.GetInt(220871) != 0);
                MIRITIA.Core.Toast.MakeText(this, _Strings[ResourceIds.GetInt(220875)], (ToastLength)ResourceIds.GetInt(220879)).Show();
            }
            catch
            {
                Messages.MessageError(this, _Strings[ResourceIds.GetInt(220883)]);
            }
        }

        // Do import backup
        private void DoImportBackup()
        {
            // A warning comes first; ImportBackupResult ignores which button closed it and always
            // opens the picker.
            Messages.MessageWarningOK(
                this,
                _Strings[ResourceIds.GetInt(220887)],
                _Strings[ResourceIds.GetInt(220891)] + Common.CRCR + _Strings[ResourceIds.GetInt(220895)],
                ImportBackupResult,
                ResourceIds.GetInt(220899) != 0
            );
        }

        // Open file dialog for backups
        private void ImportBackupResult(Messages.DialogButton result)
        {
            // Open File dialog
            this.DoOpenFileDialog(this, StringTable.GetString2(3921) + CommandLineInvoker.BackupExtension, ResourceIds.GetInt(220903), ResourceIds.GetInt(220907) != 0, ResourceIds.GetInt(220911) != 0);
        }

        // Import file
        private void OpenImportFile(string file)
        {
            // Records
            this._RECSFile = file;

            // Show warning
            Messages.MessageWarningOK(
                this,
                _Strings[ResourceIds.GetInt(220915)],
                _Strings[ResourceIds.GetInt(220919)],
                ImportFileResult,
                ResourceIds.GetInt(220923) != 0
            );
        }

        // Copy imported file and open new job dialog
        private void ImportFileResult(Messages.DialogButton result)
        {
            // The button result is ignored; the copy and the new job form run whatever the user
            // chose in the warning.
            try
            {
                // Copy file
                string copyFile = Path.Combine(Path.GetDirectoryName(this._RECSFile), StringTable.GetString2(41491));
                // The file is copied into its own folder under a fixed name from the string table,
                // with overwrite chosen by a resource value.
                File.Copy(this._RECSFile, copyFile, ResourceIds.GetInt(220927) != 0);

                // Configuration
                Intent newJob = new Intent(this, typeof(NewJob));
                newJob.PutExtra(StringTable.GetString2(14385), MainActivity.AppActivity.AppSettings.SitesPath);
                newJob.PutExtra(StringTable.GetString2(14253), MainActivity.AppActivity.AppSettings.CurrentSite);
                // The form receives the import file name without folder or extension as its import
                // path.
                newJob.PutExtra(StringTable.GetString2(14280), Path.GetFileNameWithoutExtension(this._RECSFile));

                // Open new job dialog
                this.StartActivityForResult(newJob, ResourceIds.GetInt(220931));

                // Set after StartActivityForResult; this is safe because the result is delivered
                // later on the UI thread. If any step above throws, the exception is swallowed,
                // the form is not opened and _RECSFile keeps the original path.
                this._RECSFile = copyFile;
            }
            catch
            {
            }
        }

        // Create new site
        private void OpenNewSite(string importPath, bool importSession, string importFile, String openMode, String recsFile, string cloudType, String aOpenCode,
            double aSetSeaLevel, double aCurrentSeaLevel, string sessionConfiguration, string sessionNotes)
        {
            // Create site
            _Document.Invoke(
                importPath,
                importSession,
                importFile,
                openMode,
                recsFile,
                cloudType,
                aOpenCode,
                aSetSeaLevel,
                aCurrentSeaLevel,
                sessionConfiguration,
                sessionNotes
            );

            // Close window
            this.Finish();
        }


        // Do import from shape
        private void DoImportFromShape()
        {
            // Same picker setup as opening a document but with its own request code, whose result
            // goes to OpenImportShp.
            this.DoOpenFileDialog(this, StringTable.GetString2(3921) + CommandLineInvoker.DirectorySeparator, ResourceIds.GetInt(220935), ResourceIds.GetInt(220939) != 0, ResourceIds.GetInt(220943) != 0);
        }

        // Open shape file
        private void OpenImportShp(string file)
        {
            // The single file is wrapped in an array so the same _ImportFiles field feeds the
            // reopen check, the progress task and the result messages.
            this._ImportFiles = new string[] { file };

            // With a one-element array this check and loop see only the picked file; they mirror
            // the RECS path.
            if (this._ImportFiles.Length > ResourceIds.GetInt(220955))
            {
                // At least one from this current document to open again
                bool thisFileToReopen = ResourceIds.GetInt(220959) != 0;
                string currentFile = "";

                for (int i = ResourceIds.GetInt(220963); i < this._ImportFiles.Length; i += ResourceIds.GetInt(220971))
                {
                    currentFile = this._ImportFiles[i];

                    // Is the same file?
                    if (currentFile.ToUpper() == this._Document.CurrentFile.ToUpper())
                    {
                        thisFileToReopen = ResourceIds.GetInt(220967) != 0;
                    }
                }

                // Reopen of the current file
                if (thisFileToReopen)
                {
                    // Reuses MessageResult, so choosing to continue closes the open document and
                    // restarts this activity instead of converting the file.
                    Messages.MessageWarningYesNo(
                        this,
                        _Strings[ResourceIds.GetInt(220975)],
                        _Strings[ResourceIds.GetInt(220979)]
                            + Common.CRCR + _Strings[ResourceIds.GetInt(220983)],
                        MessageResult
                    );
                    return;
                }

                // Show confirm dialog
                Messages.MessageWarningYesNo(
                    this,
                    _Strings[ResourceIds.GetInt(220987)],
                    _Strings[ResourceIds.GetInt(220999)]
                        + Common.CRCR + StringTable.GetString2(470)
                        + Path.GetFileNameWithoutExtension(this._ImportFiles[ResourceIds.GetInt(221015)])
                        + StringTable.GetString2(9393),
                    ProgressOutputShpDialogResult
                );
            }
        }

        // Progress open shape result
        private void ProgressOutputShpDialogResult(Messages.DialogButton result)
        {
            // Must continue?
            if ((int)result == ResourceIds.GetInt(221023))
            {
                // Progress dialog
                ProgressDialogTask progressDialog =
                    new ProgressDialogTask(this, _Strings[ResourceIds.GetInt(221027)],
                     _Strings[ResourceIds.GetInt(221031)] + StringTable.GetString2(435) + Path.GetFileNameWithoutExtension(this._ImportFiles[ResourceIds.GetInt(221035)])
                     + StringTable.GetString2(438),
                    ProgressOutputShpDialog, ProgressOpenShpResult, ResourceIds.GetInt(221039) != 0, null);

                // Execute progress dialog
                progressDialog.Execute(new Java.Lang.Object[] { "" });
            }
        }

        // Output shape with progress dialog
        private bool ProgressOutputShpDialog(ProgressDialogTaskUpdateProgressProc updateProgress, params Java.Lang.String[] p)
        {
            // Ouput
            bool ret = ResourceIds.GetInt(221051) != 0;

            // A separate CommandLineInvoker does the conversion, so the shared _Document and its
            // open job are not used for it.
            try
            {
                // Output shape
                CommandLineInvoker output =
                    new CommandLineInvoker();
                // Cleared before each run so a failed conversion does not show the name from an
                // earlier export.
                this._ExportFile = "";

                // Output file
                ret = output.OutputShape(this._ImportFiles[ResourceIds.GetInt(221055)], updateProgress, out this._ExportFile);

                // Reached only when OutputShape returns; if it throws, CloseDocument is skipped,
                // the exception is swallowed and ret keeps its initial resource value.
                output.CloseDocument(ResourceIds.GetInt(221059) != 0);
            }
            catch
            {
            }

            // Return ok/error
            return ret;
        }

        // Show result after progress dialog
        private void ProgressOpenShpResult(bool completeCorrect)
        {
            // This is the completion callback passed to the progress task, given the value
            // returned by ProgressOutputShpDialog.
            if (completeCorrect)
            {
                // On success the message shows the name of the written file from _ExportFile.
                Messages.MessageInformationOK(
                    this,
                    _Strings[ResourceIds.GetInt(221063)],
                    _Strings[ResourceIds.GetInt(221075)]
                        + Common.CRCR + _Strings[ResourceIds.GetInt(221087)]
                        + Common.CR + StringTable.GetString2(470)
                        + Path.GetFileName(this._ExportFile)
                        + StringTable.GetString2(9393)
                    );
                return;
            }

            // On failure the message names the source shape file instead, because _ExportFile may
            // be empty.
            Messages.MessageWarningOK(
                this,
                _Strings[ResourceIds.GetInt(221107)],
                _Strings[ResourceIds.GetInt(221111)] + Common.CRCR + Path.GetFileNameWithoutExtension(this._ImportFiles[ResourceIds.GetInt(221115)])
                );
        }
    }
}
