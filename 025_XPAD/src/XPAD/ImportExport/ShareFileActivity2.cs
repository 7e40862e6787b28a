/*
 * Lets the user save, share, open or publish exported files that a caller hands in through intent
 * extras. OnCreate reads the extras, asks the package manager which apps can receive the files,
 * and builds the operation list; the bottom bar's OK button then runs the chosen operation. Saving
 * goes out to SaveFileActivity under RC_EXPORT and comes back through OnActivityResult into
 * SaveFile, which copies or zips the files, refreshes DXF/KML sketches and may start a background
 * upload. m_sFiles holds the input paths and m_sResultFiles the paths produced, and every
 * operation passes files along through these two fields. Temporary inputs are deleted on close
 * unless the document is being copied or the XLive flag was passed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;

using MIRITIA.Dialogs;
using MIRITIA.FileDialogs;
using MIRITIA.Cloud;
using MIRITIA.Core;
using MIRITIA.Collaborative;
using MIRITIA.Components.UI;

using Ionic.Zip;

using Surveying;

using Exception = System.Exception;
using File = System.IO.File;
using Path = System.IO.Path;
using Directory = System.IO.Directory;
using OpenFileActivity = MIRITIA.FileDialogs.OpenFileActivity;
using Utils = MIRITIA.Core.Utils; // also the name of a class in MIRITIA.Components.UI

namespace XPAD.ImportExport
{
    [Activity(Label = "ShareFile")]
    public partial class ShareFileActivity2 : BaseTabFormActivity,
                                      ToolBar.IOnBarListener
    {
        /// <summary>
        /// Intent extra keys that OnCreate reads; callers such as ShowShareFile fill them before
        /// starting this activity.
        /// </summary>
        public const string PARAM_SHARE_TITLE = "_title";
        public const string PARAM_SHARE_COPYFILE = "_copy";
        public const string PARAM_SHARE_EXT = "_ext";
        /// <summary>
        /// OnCreate reads this key with GetStringArrayExtra, so callers put a string array under
        /// it; if it is missing or empty, the screen closes at once.
        /// </summary>
        public const string PARAM_SHARE_FILE = "_file";
        public const string PARAM_SHARE_TMPFILE = "_tmpfile";
        public const string PARAM_OPEN_INTENTTYPE = "_intentType";
        public const string PARAM_SHARE_AUTOZIP = "_autoZip";
        public const string PARAM_ISDXFILE = "_isDXFFile";
        public const string PARAM_ISKMLFILE = "_isKMLFile";
        public const string PARAM_ZIPKMLFILE = "_ZIPKMLFile";
        public const string PARAM_EXPORTTOFOLDERSITE = "_exportToFolderSite";
        public const string PARAM_SHARE_XLIVE = "_shareCollaborative";
        public const string PARAM_SHARE_XLIVE_MESSAGE = "_shareCollaborative_Message";
        // Whether the share screen opens the file too (the Google Earth export passes false; this screen does not read it).
        public const string EXTRA_KEY_OPENFILE = "_openFile";

        /// <summary>
        /// OnActivityResult branches on these request codes: RC_EXPORT marks the SaveFileActivity
        /// request and RC_CLOUD_CONNECT marks the cloud login that CloudService.Connect starts.
        /// </summary>
        public const short RC_EXPORT = 100;
        public const short RC_CLOUD_CONNECT = 200;

        #region Private Fields

        /// <summary>
        /// The same package manager is used to query the apps and to load their icons and labels in
        /// OnShareTo.
        /// </summary>
        private PackageManager manager;
        /// <summary>
        /// Apps that accept a send of any type. The id of each share menu entry is its index in
        /// this list, and DialogMenuList_Click uses that index to read the list back.
        /// </summary>
        private IList<ResolveInfo> lista;
        /// <summary>
        /// Apps that handle the caller's mime type. It stays null when no mime type was passed, and
        /// the open-with entry is then hidden.
        /// </summary>
        private IList<ResolveInfo> lista_pxLive;

        /// <summary>
        /// m_sFiles is never null after OnCreate, because an empty array replaces a missing extra.
        /// m_sResultFiles is null until an operation fills it.
        /// </summary>
        private string[] m_sFiles;
        private string[] m_sResultFiles;
        /// <summary>
        /// CopyFiles appends this as is, so a value with its dot, such as ".csv", gives "name.csv".
        /// </summary>
        private string m_sExtension;

        /// <summary>
        /// labels is indexed both by Texts and by ResourceIds values. When saveToDocument is true,
        /// the project document itself is copied instead of the input files, and those inputs are
        /// kept on close.
        /// </summary>
        internal string[] labels;
        internal bool saveToDocument = false;

        private string m_sTitle;
        private string m_sMimetype;

        private bool m_bAutoZip;
        private bool m_isDXFile;
        private bool m_isKMLFile;
        private bool m_isZIPKMLFile;
        private bool m_ExportToFolderSite;
        private bool m_ExistsLive = false;

        private string m_sCollaborative_Message;

        /// <summary>
        /// When true, OnSavefile proposes the first input's own folder even when it is the
        /// document's folder.
        /// </summary>
        private bool m_bSaveInPlace;
        #endregion Private Fields

        #region Controls

        private PanelLabelInput txtFileName;
        /// <summary>
        /// The editable name the files are saved or shared under; every operation builds its
        /// destination from it.
        /// </summary>
        private PanelTextInput txtTitle;
        private RadioGroupMenu COMPLIST;
        private TextView lblSubtitle;
        private PanelMemoInput txtMessage;
        private ScrollView scrDocument;
        
        #endregion

        /// <summary>
        /// Opens with no app bar options; OnCreate sets the title itself.
        /// </summary>
        public ShareFileActivity2() : base(AppBarOptions.None){ }

        /// <summary>The screen's language form (its class name, as ShareFileActivity's).</summary>
        const string TITLE_SHAREFILE = "ShareFileActivity2";

        /// <summary>The places of the texts OnCreate reads in the form, in the order it first reads them.</summary>
        enum Texts { Title, SaveFile, ShareTo, OpenWith, XLive }

        #region IOnBarListener implementation

        /// <summary>
        /// The bottom bar has two buttons: position 0 closes the screen and position 1 runs the
        /// operation chosen in COMPLIST.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case 0:
                        // The temporary inputs are deleted only when neither the document copy nor
                        // the XLive flag is in use. m_ExportToFolderSite is reloaded first so that
                        // DeleteTempFiles also removes the extra DXF/KML folder when the resource
                        // value is nonzero.
                        if (!saveToDocument && !m_ExistsLive)
                        {
                            m_ExportToFolderSite = ResourceIds.GetInt(336805) != 0;
                            DeleteTempFiles();
                        }
                        // A plain close still reports Result.Ok to the caller.
                        this.SetResult(Result.Ok);
                        this.Finish();
                        break;

                    case 1:
                        // Each item's view carries an int tag. Tag 0 selects the save operation,
                        // and the other operations are matched against resource values.
                        int operationTag = (int)((View)COMPLIST.Items[COMPLIST.SelectedItemIndex]).Tag;
                        if (operationTag == 0)
                        {
                            OnSavefile();
                        }
                        else if (operationTag == ResourceIds.GetInt(336813))
                        {
                            OnShareTo();
                        }
                        else if (operationTag == ResourceIds.GetInt(336817))
                        {
                            OnShareToX();
                        }
                        else if (operationTag == ResourceIds.GetInt(336821))
                        {
                            OnXliveClick();
                        }
                        break;

                }
            }
        }

        #endregion

        #region Controller Events

        /// <summary>
        /// Shows the message box only when the clicked position equals a resource value, scrolling
        /// the page to the bottom so the box comes into view; any other position hides it again.
        /// </summary>
        private void COMPLIST_ItemChanged(object sender, int position, int tag)
        {
            if (position == ResourceIds.GetInt(336853))
            {
                txtMessage.Visibility = ViewStates.Visible;
                bool scrolled = scrDocument.FullScroll(FocusSearchDirection.Down);
                return;
            }
            txtMessage.Visibility = ViewStates.Gone;
        }

        #endregion

        #region Activity Events

        /// <summary>
        /// Reads the extras, then either builds the screen or closes it when there is nothing to
        /// share.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            labels = MIRITIA.LanguageManager.LoadStrings(TITLE_SHAREFILE);
            SetContentView(Resource.Layout.ShareFile2);

            // Every extra has a fallback (a default title, an empty array or string, false), so
            // none of the fields read later is null.
            m_sTitle = Intent.GetStringExtra(PARAM_SHARE_TITLE) ?? labels[(int)Texts.Title];
            m_sFiles = Intent.GetStringArrayExtra(PARAM_SHARE_FILE) ?? new string[0];
            m_sExtension = Intent.GetStringExtra(PARAM_SHARE_EXT) ?? "";
            m_sMimetype = Intent.GetStringExtra(PARAM_OPEN_INTENTTYPE) ?? "";
            saveToDocument = Intent.GetBooleanExtra(PARAM_SHARE_COPYFILE, false);
            m_bAutoZip = Intent.GetBooleanExtra(PARAM_SHARE_AUTOZIP, false);
            m_isDXFile = Intent.GetBooleanExtra(PARAM_ISDXFILE, false);
            m_isKMLFile = Intent.GetBooleanExtra(PARAM_ISKMLFILE, false);
            m_isZIPKMLFile = Intent.GetBooleanExtra(PARAM_ZIPKMLFILE, false);
            m_ExportToFolderSite = Intent.GetBooleanExtra(PARAM_EXPORTTOFOLDERSITE, false);
            m_ExistsLive = Intent.GetBooleanExtra(PARAM_SHARE_XLIVE, false);
            m_sCollaborative_Message = Intent.GetStringExtra(PARAM_SHARE_XLIVE_MESSAGE) ?? "";

            // As in ShareFileActivity: without a file and an extension there is nothing to share.
            if ((m_sFiles.Length > 0) && (m_sExtension.Trim().Length > 0))
            {
                AppBar.Title = m_sTitle;
                // Bottom bar: close (0) and run the chosen operation (1).
                BottomBar.AddButton(BottomBarButton.Back);
                BottomBar.AddButton(BottomBarButton.OK);
                BottomBar.RegisterBarListener(this);

                scrDocument = FindViewById<ScrollView>(Resource.Id.scrollView);
                // The name the file is shared under: the document's, with the export's extension.
                txtTitle = FindViewById<PanelTextInput>(Resource.Id.edtFileName);
                // For example, a document "/p/site.prj" exported with ".dxf" proposes "site.dxf".
                txtTitle.EditComponent.Text = Path.ChangeExtension(Path.GetFileName(MainActivity.AppActivity.Document.DocumentPath), m_sExtension);
                // The XLive message, shown while the XLive operation is chosen.
                txtMessage = FindViewById<PanelMemoInput>(Resource.Id.edtShareText);
                txtMessage.EditComponent.Text = m_sCollaborative_Message;
                txtMessage.Visibility = ViewStates.Gone;

                // Both queries run before the list is built, because the open-with item's
                // visibility depends on lista_pxLive.
                PopulateAndroidSharingMenuList();
                PopulateMxLiveMenuList();

                // The operations, tagged with their place: save, share to an app, open in an app
                // (shown when one opens the type), XLive. The first is chosen.
                COMPLIST = FindViewById<RadioGroupMenu>(Resource.Id.lytShare);
                Android.Graphics.Color separatorColor = Resources.GetColor(Resource.Color.imp_Separator_Color);
                COMPLIST.AddItem(labels[(int)Texts.SaveFile], "", true, separatorColor, ViewStates.Visible);
                COMPLIST.AddItem(labels[(int)Texts.ShareTo], "", true, separatorColor, ViewStates.Visible);
                COMPLIST.AddItem(labels[(int)Texts.OpenWith], "", true, separatorColor, (lista_pxLive != null && lista_pxLive.Count > 0) ? ViewStates.Visible : ViewStates.Gone);
                COMPLIST.AddItem(labels[(int)Texts.XLive], "", false, separatorColor, ViewStates.Visible);
                // The save operation starts selected, so OK with no change opens the save dialog.
                COMPLIST.SelectedItemIndex = 0;
                COMPLIST.OnItemClick += COMPLIST_ItemChanged;
                // Return here skips the Finish below, which runs only when files or extension are
                // missing.
                return;
            }
            Finish();
        }

        /// <summary>
        /// Deletes the temporary inputs on every close unless they must survive for the document
        /// copy or XLive. DeleteTempFiles checks existence first, so running it again after an
        /// earlier deletion does no harm.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (!saveToDocument && !m_ExistsLive)
            {
                DeleteTempFiles();
            }
        }

        /// <summary>
        /// Routes the two child results: a chosen save target goes to SaveFile, and a completed
        /// cloud login retries OnCloudSave.
        /// </summary>
        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            if(requestCode == RC_EXPORT)
            {
                if (resultCode == Result.Ok && data != null)
                {
                    string sFileName = data.GetStringExtra(SaveFileActivity.PARAM_SELECTED_FILE);
                    // Missing extras fall back to device storage and a default server type.
                    OpenFileActivity.StorageType storageType = (OpenFileActivity.StorageType)data.GetShortExtra(SaveFileActivity.PARAM_STORAGETYPE, (short)OpenFileActivity.StorageType.DeviceStorage);
                    // The cloud-use flag reaches SaveFile as bProject, so it decides whether
                    // SaveFile uploads and stays open or finishes with a toast.
                    bool bCopy = data.GetBooleanExtra(SaveFileActivity.PARAM_CLOUD_USE, false);
                    CloudServerType cloudServerType = (CloudServerType)data.GetShortExtra(SaveFileActivity.PARAM_CLOUD_SERVER, (short)CloudServerType.SkyDrive);

                    SaveFile(sFileName, bCopy, cloudServerType, storageType);
                }
            }
            else if (requestCode == RC_CLOUD_CONNECT)
            {
                if (resultCode == Result.Ok)
                {
                    // After a successful login, OnCloudSave finds the service connected and goes
                    // on to the upload.
                    OnCloudSave();
                }
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Fills lista with every activity that can receive a send intent of any type.
        /// </summary>
        private void PopulateAndroidSharingMenuList()
        {
            manager = PackageManager;
            Intent intent = new Intent(Intent.ActionSend, (Android.Net.Uri)null);
            intent.SetType("*/*");
            lista = manager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
        }

        /// <summary>
        /// Fills lista_pxLive only when a mime type was passed; the action string comes from the
        /// string table.
        /// </summary>
        private void PopulateMxLiveMenuList()
        {
            if (m_sMimetype != "")
            {
                manager = PackageManager;
                Intent intent = new Intent(StringTable.GetString2(10730), (Android.Net.Uri)null);
                Intent sMime = intent.SetType(m_sMimetype);
                lista_pxLive = manager.QueryIntentActivities(intent, PackageInfoFlags.MatchDefaultOnly);
            }
        }

        /// <summary>
        /// Proposes a destination path and starts SaveFileActivity, whose answer returns through
        /// OnActivityResult with RC_EXPORT.
        /// </summary>
        private void OnSavefile()
        {
            Intent intent = new Intent(this, typeof(SaveFileActivity));
            // By default the proposal is the document's folder plus the typed name with the export
            // extension.
            string exportituluString = Path.Combine(Path.GetDirectoryName(MainActivity.AppActivity.Document.DocumentPath), Path.ChangeExtension(txtTitle.EditComponent.Text, m_sExtension));

            if (m_sFiles != null && m_sFiles.Length > 0)
            {
                if (m_sFiles[0].Length > 0)
                {
                    if (!m_bSaveInPlace)
                    {
                        // An input that sits beside the document sends the proposal into the
                        // default export subfolder, which is created if missing; an input
                        // elsewhere keeps its own folder.
                        if (Path.GetDirectoryName(m_sFiles[0]) == Path.GetDirectoryName(MainActivity.AppActivity.Document.DocumentPath))
                        {
                            exportituluString = Path.Combine(Path.GetDirectoryName(MainActivity.AppActivity.Document.DocumentPath), CommandLineInvoker.StrDefaultExportFolder);
                            if (!Directory.Exists(exportituluString))
                            {
                                Directory.CreateDirectory(exportituluString);
                            }
                            exportituluString = Path.Combine(exportituluString, Path.ChangeExtension(txtTitle.EditComponent.Text, m_sExtension));

                        }
                        else
                        {
                            exportituluString = Path.Combine(Path.GetDirectoryName(m_sFiles[0]), Path.ChangeExtension(txtTitle.EditComponent.Text, m_sExtension));
                        }
                    }
                    else
                    {
                        exportituluString = Path.Combine(Path.GetDirectoryName(m_sFiles[0]), Path.ChangeExtension(txtTitle.EditComponent.Text, m_sExtension));
                    }
                }
            }

            intent.PutExtra(SaveFileActivity.PARAM_SELECTED_FILE, exportituluString);
            // The filter takes the form "ext|*ext", for example ".csv|*.csv".
            intent.PutExtra(SaveFileActivity.PARAM_FILTER, m_sExtension + "|*" + m_sExtension);
            intent.PutExtra(StringTable.GetString2(2107), CommandLineInvoker.CloudClientId + StringTable.GetString2(966) + CommandLineInvoker.AppFolder);
            intent.PutExtra(StringTable.GetString2(2136), CommandLineInvoker.CloudClientId);
            // Cloud use starts off; SaveFileActivity returns the user's own choice under the same
            // key.
            intent.PutExtra(SaveFileActivity.PARAM_CLOUD_USE, false);

            StartActivityForResult(intent, RC_EXPORT);
        }

        /// <summary>
        /// Lists the apps from lista with their icons and labels. Each entry's id is its index, and
        /// no dialog opens when no app was found.
        /// </summary>
        private void OnShareTo()
        {
            List<QuickAction> items = new List<QuickAction>();
            for (int i = 0; i < lista.Count; i++)
            {

                items.Add(new QuickAction(lista[i].LoadIcon(manager), lista[i].LoadLabel(manager), (long)i));
            }

            if (items.Count > 0)
            {
                Dialogs.DialogMenuList(this, labels[ResourceIds.GetInt(336917)], items, false, false, Resources.GetDimensionPixelSize(Resource.Dimension.DialogMenu_MaxWidth), new Dialogs.DialogMenuListItemClick(DialogMenuList_Click));
            }
        }

        /// <summary>
        /// Prepares the result files in the export subfolder, then sends each one to the app chosen
        /// at _position.
        /// </summary>
        private void DialogMenuList_Click(int _position)
        {
            // Finish only marks the activity to close; the rest of this method still runs and
            // starts the share intents.
            this.SetResult(Result.Ok);
            this.Finish();

            // The target is the document's default export subfolder plus the typed name with the
            // export extension.
            string sNameZip = Path.Combine(Path.GetDirectoryName(MainActivity.AppActivity.Document.DocumentPath), CommandLineInvoker.StrDefaultExportFolder, Path.ChangeExtension(txtTitle.EditComponent.Text, m_sExtension));

            // With saveToDocument the project is copied to the target. If a companion folder (the
            // target's base name plus a suffix from the string table) exists, the project file and
            // that folder are zipped together, and the zip is what gets shared.
            if (saveToDocument)
            {
                m_sResultFiles = new string[] { sNameZip };

                MainActivity.AppActivity.Document.CopyProjectTo(sNameZip);
                string sPathDirectory = Path.GetDirectoryName(sNameZip);
                string sNameDirectory = Path.GetFileNameWithoutExtension(sNameZip) + StringTable.GetString2(15991);
                if (Directory.Exists(Path.Combine(sPathDirectory, sNameDirectory)))
                {
                    using (var zip = new ZipFile())
                    {
                        // The project file goes to the zip root, and the folder goes under its own
                        // name.
                        zip.AddFile(sNameZip, "");
                        ZipEntry eCol = zip.AddDirectory(Path.Combine(sPathDirectory, sNameDirectory), sNameDirectory);
                        zip.Save(Path.ChangeExtension(sNameZip, StringTable.GetString2(1749)));
                        m_sResultFiles = new string[] { Path.ChangeExtension(sNameZip, StringTable.GetString2(1749)) };
                    }
                }
            }else{
                CopyFiles(sNameZip, false, OpenFileActivity.StorageType.DeviceStorage);
            }

            // The temporary inputs are no longer needed once CopyFiles has produced the copies.
            if (!saveToDocument)
            {
                DeleteTempFiles();
            }

            if (m_isDXFile && m_sFiles.Length > 0)
            {
                // RefreshDxfSketches can change bAutoZip through ref. When it ends up true, the
                // zip beside the target is shared instead of the target.
                bool bAutoZip = ResourceIds.GetInt(336965) != 0;
                ExportDXFActivity.RefreshDxfSketches(m_sFiles[0], sNameZip, ref bAutoZip);

                if (bAutoZip)
                    m_sResultFiles = new string[] { Path.ChangeExtension(sNameZip, StringTable.GetString2(1749)) };
            }
            else if (m_isKMLFile && m_sFiles.Length > 0)
            {
                string sZipExtension;
                // The KML refresh reports a zip extension through its out argument. A zipped KML
                // or any returned extension replaces the result with the target under that
                // extension.
                ExportKMLActivity.RefreshKmlSketches(m_sFiles[0], sNameZip, m_isZIPKMLFile, ResourceIds.GetInt(336989) != 0, out sZipExtension);
                if (m_isZIPKMLFile || !String.IsNullOrEmpty(sZipExtension))
                {
                    m_sResultFiles = new string[] { Path.ChangeExtension(sNameZip, sZipExtension) };
                }
            }

            // Sends one intent per result file, each aimed at the chosen app by package and class
            // name.
            for (int k = 0; k < m_sResultFiles.Length; k++)
            {
                Intent shareIntent = new Intent(Intent.ActionSend);

                // The shared text is the file name, with a label in front when the chosen
                // activity's name contains the given marker.
                if (lista[_position].ActivityInfo.Name.IndexOf("com.oneDrive")>=0){
                    shareIntent.PutExtra(Intent.ExtraText, labels[ResourceIds.GetInt(337009)] + StringTable.GetString2(435) + Path.GetFileName(m_sResultFiles[k]));
                }else{
                    shareIntent.PutExtra(Intent.ExtraText, Path.GetFileName(m_sResultFiles[k]));

                }
                sNameZip = sNameZip.Replace(StringTable.GetString2(16973), "");
                shareIntent.PutExtra(Intent.ExtraStream, Android.Net.Uri.Parse("file://" + m_sResultFiles[k]));
                shareIntent.SetClassName(lista[_position].ActivityInfo.ApplicationInfo.PackageName, lista[_position].ActivityInfo.Name);
                shareIntent.SetType(StringTable.GetString2(35408));
                StartActivity(shareIntent);
            }
        }

        /// <summary>
        /// Copies the inputs into the document's folder under the typed name, then asks a viewer to
        /// open the first result with the caller's mime type.
        /// </summary>
        private void OnShareToX()
        {
            string sDestFile = Path.Combine(Path.GetDirectoryName(MainActivity.AppActivity.Document.DocumentPath), Path.ChangeExtension(txtTitle.EditComponent.Text, m_sExtension));

            CopyFiles(sDestFile, false, OpenFileActivity.StorageType.DeviceStorage);

            if (m_sResultFiles.Count() > 0)
            {
                Java.IO.File file = new Java.IO.File(m_sResultFiles[0]);
                Intent shareIntent = new Intent(StringTable.GetString2(10730));
                Intent uriIntent = shareIntent.SetDataAndType(Android.Net.Uri.FromFile(file), m_sMimetype);
                StartActivity(shareIntent);
            }
        }

        /// <summary>
        /// Finishes a save whose destination came from SaveFileActivity. bProject is that dialog's
        /// cloud-use flag, and it selects between upload and a plain finish. Failures anywhere are
        /// caught and shown as a toast, leaving the screen open.
        /// </summary>
        private void SaveFile(string cloudPath, bool bProject, CloudServerType cloudServerType, OpenFileActivity.StorageType storageType)
        {
            try
            {
                bool bOk = false;

                // The destination itself is the default result; later copies, zips and refreshes
                // may replace it.
                m_sResultFiles = new string[] { cloudPath };

                //Save Sketch File
                if (saveToDocument)
                {
                    // Only the document copy reports success; the file copy below counts as
                    // successful unless it throws.
                    bOk = MainActivity.AppActivity.Document.CopyProjectTo(cloudPath);
                }
                else
                {

                    CopyFiles(cloudPath, bProject, storageType);
                    bOk = true;
                }

                //Save DXF/KML Files
                if (m_isDXFile && m_sFiles.Length > 0)
                {
                    // Here the DXF zip choice starts from the cloud-use flag, unlike the share
                    // path, which reads a resource value.
                    bool bAutoZip = bProject;
                    ExportDXFActivity.RefreshDxfSketches(m_sFiles[0], cloudPath, ref bAutoZip);

                    if (bAutoZip)
                        m_sResultFiles = new string[] { Path.ChangeExtension(cloudPath, StringTable.GetString2(1749)) };
                }
                else if (m_isKMLFile && m_sFiles.Length > 0)
                {
                    string sZipExtension;
                    ExportKMLActivity.RefreshKmlSketches(m_sFiles[0], cloudPath, m_isZIPKMLFile, ResourceIds.GetInt(337073) != 0, out sZipExtension);
                    // On this path only the zipped-KML flag switches the result to a fixed
                    // extension.
                    if (m_isZIPKMLFile)
                    {
                        m_sResultFiles = new string[] { Path.ChangeExtension(cloudPath, StringTable.GetString2(1669)) };
                    }
                }

                // In the upload branch the activity stays open; the upload task's OnPostExecute
                // finishes it and shows the outcome.
                if (bProject)
                {
                    bOk = true;

                    if (cloudServerType != CloudServerType.None)
                    {
                        new ShareFileUploadTask(this, m_sResultFiles).Execute(new Java.Lang.Object[] { "" });
                    }
                }
                else
                {
                    // On success, a caller of a file copy gets the destination path back under a
                    // string-table key, while a document copy returns a plain Ok. Failure returns
                    // Canceled. Either way the activity closes after the toast.
                    if (bOk)
                    {
                        if (!saveToDocument)
                        {
                            Intent MainActivityString = new Intent();
                            Intent dialog = MainActivityString.PutExtra(StringTable.GetString2(3799), cloudPath);
                            SetResult(Result.Ok, MainActivityString);
                        }
                        else
                        {
                            SetResult(Result.Ok);
                        }

                        if (!saveToDocument)
                        {
                            MIRITIA.Core.Toast.MakeText(this, labels[ResourceIds.GetInt(337109)], ToastLength.Long).Show();
                        }
                        else
                        {
                            MIRITIA.Core.Toast.MakeText(this, labels[ResourceIds.GetInt(337117)], ToastLength.Long).Show();
                        }
                    }
                    else
                    {
                        SetResult(Result.Canceled);
                        if (!saveToDocument)
                        {
                            MIRITIA.Core.Toast.MakeText(this, labels[ResourceIds.GetInt(337129)], ToastLength.Long).Show();
                        }
                        else
                        {
                            MIRITIA.Core.Toast.MakeText(this, labels[ResourceIds.GetInt(337137)], ToastLength.Long).Show();
                        }
                    }

                    this.Finish();
                }
            }
            catch (Exception e)
            {
                // The toast includes the exception message; the result and the open screen are
                // left as they were.
                if (!saveToDocument)
                {
                    MIRITIA.Core.Toast.MakeText(this, labels[ResourceIds.GetInt(337145)] + StringTable.GetString2(5410) + e.Message, ToastLength.Long).Show();
                }
                else
                {
                    MIRITIA.Core.Toast.MakeText(this, labels[ResourceIds.GetInt(337153)] + StringTable.GetString2(5410) + e.Message, ToastLength.Long).Show();
                }
                Android.Util.Log.Debug("saveFile", "error:" + e.Message);
            }
        }

        /// <summary>
        /// Copies the inputs to _destFile and fills m_sResultFiles. Several inputs are each renamed
        /// after the destination; a single input either moves its companion folder or is copied to
        /// the destination. USB copies end with the temporary inputs being deleted.
        /// </summary>
        private void CopyFiles(string _destFile, bool _bAutoZip, OpenFileActivity.StorageType storageType)
        {
            bool _bZip = false;

            if (m_sFiles.Length > 1)
            {
                //Copiamos multiples proyectos
                string sDestFile = "";
                // Each input's base name has the export file's base name replaced by the
                // destination's. For example, with export base "E" and destination "/d/site.csv",
                // the input "/t/E_pts.csv" becomes "/d/site_pts" plus the extension.
                m_sResultFiles = new string[m_sFiles.Length];
                for (int i = 0; i < m_sFiles.Length; i++)
                {
                    sDestFile = Path.GetFileNameWithoutExtension(m_sFiles[i]);
                    sDestFile = sDestFile.Replace(Path.GetFileNameWithoutExtension(CommandLineInvoker.ExportFileName), Path.GetFileNameWithoutExtension(_destFile));
                    sDestFile = Path.Combine(Path.GetDirectoryName(_destFile), sDestFile + m_sExtension);
                    m_sResultFiles[i] = sDestFile;
                    // _bZip ends up holding the result of the last copy only.
                    _bZip = CopySingleFile(m_sFiles[i], sDestFile, storageType);
                }
            }
            else if (m_sFiles.Length > 0)
            {
                // The companion folder is the input's path without its extension. It is moved to
                // the same parent under the destination's base name, and any folder already there
                // is deleted first so the move cannot collide.
                string sPathDirectory = Path.Combine(Path.GetDirectoryName(m_sFiles[0]), Path.GetFileNameWithoutExtension(m_sFiles[0]));
                if (Directory.Exists(sPathDirectory))
                {
                    string sNameDirectory = Path.Combine(Path.GetDirectoryName(m_sFiles[0]), Path.GetFileNameWithoutExtension(_destFile));

                    if (Directory.Exists(sNameDirectory))
                    {
                        Directory.Delete(sNameDirectory, true);
                    }

                    Directory.Move(sPathDirectory, sNameDirectory);

                    // Zipping needs both the caller's autoZip extra and this call's _bAutoZip; the
                    // zip takes the destination's name with a fixed extension.
                    if (m_bAutoZip)
                    {
                        if (_bAutoZip && Directory.Exists(sNameDirectory))
                        {
                            if (MIRITIA.Core.Utils.ZipFolder(sNameDirectory, Path.ChangeExtension(_destFile, StringTable.GetString2(1749))))
                            {
                                m_sResultFiles = new string[] { Path.ChangeExtension(_destFile, StringTable.GetString2(1749)) };
                            }
                            else
                            {
                                m_sResultFiles = new string[ResourceIds.GetInt(337205)];
                            }
                        }
                    }

                }
                else
                {
                    m_sResultFiles = new string[] { _destFile };
                    // The case-insensitive match skips copying a file onto itself. Without it,
                    // CopySingleFile would delete the output, which is also the input, before
                    // copying.
                    if (m_sFiles[0].ToUpper() != _destFile.ToUpper())
                    {
                        _bZip = CopySingleFile(m_sFiles[0], _destFile, storageType);
                    }
                }
            }

            // _bZip is true only after a USB copy, and the temporary inputs are then removed.
            if (_bZip)
            {
                DeleteTempFiles();
            }
        }
        
        /// <summary>
        /// For each input, deletes its companion folder (same path without extension) and the file
        /// itself. With m_ExportToFolderSite it also deletes a suffixed DXF or KML folder,
        /// depending on the file kind.
        /// </summary>
        private void DeleteTempFiles()
        {
            for (int i = 0; i < m_sFiles.Length; i++)
            {
                string sname = Path.Combine(Path.GetDirectoryName(m_sFiles[i]), Path.GetFileNameWithoutExtension(m_sFiles[i]));
                if (Directory.Exists(sname))
                {
                    Directory.Delete(sname, true);
                }

                if (File.Exists(m_sFiles[i]))
                {
                    File.Delete(m_sFiles[i]);
                }

                if (m_ExportToFolderSite)
                {
                    if (m_isDXFile)
                    {
                        if (Directory.Exists(sname + StringTable.GetString2(34614)))
                        {
                            Directory.Delete(sname + StringTable.GetString2(34614), true);
                        }
                    }
                    else if (m_isKMLFile)
                    {

                        if (Directory.Exists(sname + StringTable.GetString2(1692)))
                        {
                            Directory.Delete(sname + StringTable.GetString2(1692), true);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Copies one file and returns true only when it went through USB storage; that route
        /// retries once on failure and returns true whatever the outcome. When USB is not allowed,
        /// it falls through to the normal copy.
        /// </summary>
        private bool CopySingleFile(string _onput, string _outpu, OpenFileActivity.StorageType storageType)
        {
            if (Utils.IsUsbPath(_outpu) || storageType == OpenFileActivity.StorageType.USB)
            {
                if (UsbStorage.AllowUSBConnection)
                {
                    UsbStorage usbstorage = new UsbStorage(this);
                    usbstorage.CopyFileToUSBStorage(this, _onput, _outpu);
                    if (!usbstorage.Result)
                    {
                        //Retry
                        usbstorage.CopyFileToUSBStorage(this, _onput, _outpu);
                    }
                    usbstorage.Dispose();
                    return true;
                }
            }

            // The existing output is deleted first, and the copy happens only if the input exists;
            // a missing input therefore leaves no output at all.
            if (File.Exists(_outpu))
            {
                File.Delete(_outpu);
            }
            if (File.Exists(_onput))
            {
                File.Copy(_onput, _outpu, true);
            }
            return false;
        }

        #endregion Private Methods

        #region Static Methods

        /// <summary>
        /// Starts this screen with one file, an extension and a mime type; all the flags keep their
        /// false defaults.
        /// </summary>
        public static void ShowShareFile(Context cContext, string sFileName, string sFormat, string sMimeType)
        {
            Intent intent = new Intent(cContext, typeof(ShareFileActivity2));
            intent.PutExtra(ShareFileActivity2.PARAM_SHARE_FILE, new string[] { sFileName });
            intent.PutExtra(ShareFileActivity2.PARAM_SHARE_EXT, sFormat);
            intent.PutExtra(ShareFileActivity2.PARAM_OPEN_INTENTTYPE, sMimeType);

            cContext.StartActivity(intent);
        }

        #endregion Static Methods

        /// <summary>
        /// With the XLive flag, hands the typed name (its base plus the export extension), the
        /// first input and the message back to the caller and closes; an empty name does nothing.
        /// Without the flag, the files go to the cloud.
        /// </summary>
        private void OnXliveClick()
        {
            if (m_ExistsLive)
            {
                if (txtTitle.EditComponent.Text.Length > 0)
                {
                    string sName = Path.GetFileNameWithoutExtension(txtTitle.EditComponent.Text);
                    sName = sName + m_sExtension;

                    Intent intentErrorTest = new Intent();
                    Intent sName2 = intentErrorTest.PutExtra(StringTable.GetString2(3799), sName);
                    // In this result intent the file key carries a single string, not an array.
                    Intent separatorCRCR = intentErrorTest.PutExtra(PARAM_SHARE_FILE, m_sFiles[0]);
                    Intent txtMessageEditComponentText = intentErrorTest.PutExtra(StringTable.GetString2(3810), txtMessage.EditComponent.Text);
                    SetResult(Result.Ok, intentErrorTest);
                    this.Finish();
                }
            }
            else
            {
                OnCloudSave();
            }
        }

        /// <summary>
        /// Reads the server type from the XLive settings. When the service is not logged in, or is
        /// logged into another server, it is initialised for that type; a login then starts only if
        /// no access token is available. A None server type shows a warning instead.
        /// </summary>
        private void OnCloudSave()
        {
            if (CloudService.GetCloudServerType(MainActivity.AppActivity.XLiveManager.Settings.CloudServer) != CloudServerType.None)
            {
                CloudServerType cloudService = CloudService.GetCloudServerType(MainActivity.AppActivity.XLiveManager.Settings.CloudServer);
                if (!CloudService.IsLogged || CloudService.Server != cloudService)
                {
                    if (cloudService == CloudServerType.GDrive)
                    {
                        CloudService.InitCloudService(CloudServerType.GDrive, this, CommandLineInvoker.CloudClientId, null);
                    }
                    else if (cloudService == CloudServerType.SkyDrive)
                    {
                        CloudService.InitCloudService(CloudServerType.SkyDrive, this, CommandLineInvoker.CloudClientId, null);
                    }
                    else if (cloudService == CloudServerType.DropBox)
                    {
                        CloudService.InitCloudService(CloudServerType.DropBox, this, CommandLineInvoker.CloudClientId, null);
                    }

                    if (!MIRITIA.Cloud.CloudService.IsAvailableAccessToken())
                    {
                        // The login answers through OnActivityResult with RC_CLOUD_CONNECT, which
                        // calls this method again.
                        CloudService.Connect(RC_CLOUD_CONNECT);
                    }
                    else {
                        StartCloudUpload();
                    }
                }
                else
                {
                    StartCloudUpload();
                }
            }
            else
            {
                MIRITIA.Messages.MessageWarningOK(this, labels[ResourceIds.GetInt(337305)], labels[ResourceIds.GetInt(337309)] + MIRITIA.Core.Common.CRCR + labels[ResourceIds.GetInt(337313)]);
            }
        }

        /// <summary>
        /// Runs runUpload under a waiting dialog and passes its bool result to
        /// uploadConfirmationProc.
        /// </summary>
        internal void StartCloudUpload()
        {
            WaitingDialogTask task = new WaitingDialogTask(this, labels[ResourceIds.GetInt(337317)], labels[ResourceIds.GetInt(337321)], runUpload, uploadConfirmationProc);
            task.Execute(new Java.Lang.Object[] { "" });
        }

        /// <summary>
        /// Shares the first input under the typed name, with the message as note, through the XLive
        /// manager. The attach type is xliveURL only when the extension equals the directory
        /// separator string.
        /// </summary>
        private bool runUpload(WaitingDialogTaskUpdateMessage _updateMessage, params Java.Lang.String[] _params)
        {
            string _sServerFileName = m_sFiles[0];
            string _sSharedName = txtTitle.EditComponent.Text;
            string _sNote = txtMessage.EditComponent.Text;

            CloudServerType cloudServerType = CloudService.GetCloudServerType(MainActivity.AppActivity.XLiveManager.Settings.CloudServer);
            Collaborative_MessageAttachType collaborative_MessageType = Collaborative_MessageAttachType.None;

            if (m_sExtension == CommandLineInvoker.DirectorySeparator)
            {
                collaborative_MessageType = Collaborative_MessageAttachType.xliveURL;
            }

            return MainActivity.AppActivity.XLiveManager.ShareFileToCloud(
                this,
                _sNote,
                cloudServerType,
                _sServerFileName,
                _sSharedName,
                collaborative_MessageType
                );
        }

        /// <summary>
        /// Shows one message box for success and another for failure.
        /// </summary>
        private void uploadConfirmationProc(bool b)
        {
            if (b)
            {
                MIRITIA.Messages.MessageInformationOK(this, labels[ResourceIds.GetInt(337345)], labels[ResourceIds.GetInt(337349)]);
            }
            else
            {
                MIRITIA.Messages.MessageInformationOK(this, labels[ResourceIds.GetInt(337353)], labels[ResourceIds.GetInt(337357)]);
            }
        }

        /// <summary>
        /// Uploads the result files on a worker thread. OnPreExecute and OnPostExecute run on the
        /// UI thread, and the activity is closed when the task finishes.
        /// </summary>
        private class ShareFileUploadTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>
        {
            ShareFileActivity2 activity;
            ProgressDialog progressDialog;

            string[] m_sSelecteds;

            public ShareFileUploadTask(ShareFileActivity2 activity, string[] _sSelecteds)
            {
                this.activity = activity;
                m_sSelecteds = _sSelecteds;
            }

            protected override void OnPreExecute()
            {
                // API level 10 and below get a simple progress dialog; later levels get a styled,
                // cancelable one.
                if ((int)Build.VERSION.SdkInt <= 10) // gingerbread
                {
                    this.progressDialog = ProgressDialog.Show(activity, "", this.activity.labels[ResourceIds.GetInt(337369)], true);
                    return;
                }

                this.progressDialog = new ProgressDialog(activity, MIRITIA.Core.Common.StyleManager.Dialog_Style);
                this.progressDialog.SetMessage("");
                this.progressDialog.SetMessage(this.activity.labels[ResourceIds.GetInt(337377)]);
                this.progressDialog.Indeterminate = true;
                this.progressDialog.SetCancelable(true);
                // RequestFeature must come before Show, because Android rejects window features
                // once the content exists.
                bool feat = this.progressDialog.Window.RequestFeature(WindowFeatures.NoTitle);
                this.progressDialog.Show();
                // change dialog style
                int textId = this.progressDialog.Context.Resources.GetIdentifier(StringTable.GetString2(16183), StringTable.GetString2(16204), StringTable.GetString2(16209));
                this.progressDialog.FindViewById<TextView>(textId).SetTextAppearance(this.progressDialog.Context, MIRITIA.Core.Common.StyleManager.DialogTitle_Style);
                this.progressDialog.FindViewById<TextView>(Resource.Id.alertTitle).SetTextAppearance(this.progressDialog.Context, MIRITIA.Core.Common.StyleManager.Dialog_Style);
            }

            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                try
                {
                    bool result = false;
                    // Uploads the files in order and stops at the first failure. An empty list
                    // returns false, and any exception also yields false.
                    for (int k = 0; k < m_sSelecteds.Length; k++)
                    {
                        result = CloudService.UploadFile(m_sSelecteds[k]);
                        if (!result)
                        {
                            break;
                        }
                    }
                    return result;
                }
                catch
                {
                    return false;
                }
            }

            /// <summary>
            /// Dismisses the progress dialog, closes the activity and shows a toast chosen by mode
            /// and result; an exception here is written to the log file with logging switched on.
            /// </summary>
            protected override void OnPostExecute(bool result)
            {
                try
                {
                    progressDialog.Dismiss();

                    activity.Finish();
                    if (!activity.saveToDocument)
                    {
                        if (result)
                        {
                            MIRITIA.Core.Toast.MakeText(activity, activity.labels[ResourceIds.GetInt(337413)], ToastLength.Long).Show();
                        }
                        else
                        {
                            MIRITIA.Core.Toast.MakeText(activity, activity.labels[ResourceIds.GetInt(337421)], ToastLength.Long).Show();
                        }
                    }
                    else
                    {
                        if (result)
                        {
                            MIRITIA.Core.Toast.MakeText(activity, activity.labels[ResourceIds.GetInt(337429)], ToastLength.Long).Show();
                        }
                        else
                        {
                            MIRITIA.Core.Toast.MakeText(activity, activity.labels[ResourceIds.GetInt(337437)], ToastLength.Long).Show();
                        }
                    }

                }
                catch (Exception e)
                {
                    MIRITIA.LogManager.Active = true;
                    MIRITIA.LogManager.WriteLogFile(e.Message);
                }
            }

        }
    }
}
