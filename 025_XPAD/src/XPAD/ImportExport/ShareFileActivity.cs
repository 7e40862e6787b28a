/*
 * Lets the user save, share or open one or more prepared export files, which arrive as a path
 * array with a file extension in the launching Intent. OnCreate reads those extras, fills the name
 * panels and builds two menus from the installed activities that handle ACTION_SEND and, if a MIME
 * type was given, ACTION_VIEW. Picking an entry calls getFilePathOut, which copies the sources to
 * names built from the typed file name and stores them in pathOut. DeleteFile then removes the
 * sources that are not also outputs, unless KeepSourceFiles is set. The direct-save entry goes
 * through SaveFileActivity and UploadFile, which may hand pathOut to the UploadTask cloud upload.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Net;
using Android.OS;
using Android.Util;
using Android.Views;
using Android.Widget;


using MIRITIA.Components.UI;
using MIRITIA.Cloud;
using MIRITIA.Core;
using static MIRITIA.Core.Common;
using MIRITIA.FileDialogs;

using Surveying;

namespace XPAD.ImportExport
{
    [Activity(Label = "ShareFile")]
    public partial class ShareFileActivity : BaseTabFormActivity, ToolBar.IOnBarListener {
        // The styles of MIRITIA.Core.Common (the name is also the type's, which the usings bring in too).
        static StyleManager StyleManager { get { return Common.StyleManager; } }
        /// <summary>
        /// Intent extra keys read in OnCreate: title text, keep-source flag, file extension, source
        /// path array and the MIME type used for the open menu.
        /// </summary>
        public const string PARAM_SHARE_TITLE = "_title";
        public const string PARAM_SHARE_COPYFILE = "_copy";
        public const string PARAM_SHARE_EXT = "_ext";
        public const string PARAM_SHARE_FILE = "_file";
        public const string PARAM_SHARE_TMPFILE = "_tmpfile";
        public const string PARAM_OPEN_INTENTTYPE = "_intentType";
        /// <summary>
        /// Request code given to SaveFileActivity and matched in OnActivityResult, so only that
        /// result starts an upload.
        /// </summary>
        public const short RC_EXPORT = 100;
        PackageManager packageManager;
        /// <summary>
        /// Activities found for ACTION_SEND; a share menu item with Tag n maps to entry n - 1,
        /// because Tag 0 is the direct-save item.
        /// </summary>
        IList<ResolveInfo> resolveInfoShare;
        IList<ResolveInfo> resolveInfoOpen;
        /// <summary>
        /// Source files to export; after the first output name is set, DeleteFile removes these
        /// files.
        /// </summary>
        string[] _filePath;
        /// <summary>
        /// Output paths from the last getFilePathOut call (or UploadFile), one per source file;
        /// DeleteFile keeps any source listed here.
        /// </summary>
        string[] pathOut;
        /// <summary>
        /// Appended as-is to built names in getFilePathOut, so the leading dot must be part of the
        /// value to give a normal "name.ext".
        /// </summary>
        string fileExtension;
        /// <summary>
        /// Localized text indexed by Language values; UploadTask also reads it through the parent.
        /// </summary>
        internal string[] Strings;
        /// <summary>
        /// When false, the sources are deleted once outputs exist, on OK, and again on destroy.
        /// </summary>
        internal bool KeepSourceFiles;
        string shareTitle;
        string openIntent;
        LinearLayout containerMenuShare;
        LinearLayout containerMenuOpen;
        LinearLayout containerMenuDwg;
        PanelLabelInput pnlDocument;
        PanelLabelInput pnlFolder;
        PanelTextInput pnlFileName;
        PanelLabelInput pnlFormat;
        public ShareFileActivity() : base(AppBarOptions.None)
        { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            // Strings are loaded before the extras are read because the default share title comes
            // from them.
            Strings = MIRITIA.LanguageManager.LoadStrings(TITLE_IMPORTEXPORT);
            SetContentView(Resource.Layout.ShareFileActivity);

            shareTitle = Intent.GetStringExtra(ShareFileActivity.PARAM_SHARE_TITLE) ?? Strings[(int)Language.expShareFile];
            _filePath = Intent.GetStringArrayExtra(ShareFileActivity.PARAM_SHARE_FILE) ?? new string[0];
            fileExtension = Intent.GetStringExtra(ShareFileActivity.PARAM_SHARE_EXT) ?? "";
            KeepSourceFiles = Intent.GetBooleanExtra(ShareFileActivity.PARAM_SHARE_COPYFILE, false);
            openIntent = Intent.GetStringExtra(ShareFileActivity.PARAM_OPEN_INTENTTYPE) ?? "";
            // The activity only runs with at least one source path and a non-blank extension;
            // otherwise it finishes at once without showing anything.
            if ((_filePath.Length > 0) && (fileExtension.Trim().Length > 0))
            {
                AppBar.Title = shareTitle;
                BottomBar.AddButton(BottomBarButton.OK);
                BottomBar.AddButton(BottomBarButton.Cancel);
                BottomBar.AddButton(BottomBarButton.Rename);
                BottomBar.RegisterBarListener(this);

                pnlDocument = FindViewById<PanelLabelInput>(Resource.Id.panelImport_DocName);
                pnlFolder = FindViewById<PanelLabelInput>(Resource.Id.panelImport_FolderName);
                containerMenuShare = FindViewById<LinearLayout>(Resource.Id.shareFile_shareMenu);
                pnlFileName = FindViewById<PanelTextInput>(Resource.Id.panelImport_FileName);
                containerMenuOpen = FindViewById<LinearLayout>(Resource.Id.shareFile_otherApps);
                pnlFormat = FindViewById<PanelLabelInput>(Resource.Id.panelImport_ExportFormat);
                containerMenuDwg = FindViewById<LinearLayout>(Resource.Id.shareFile_DwgMenu);

                pnlDocument.Caption = Strings[(int)Language.expFileDocument];
                pnlFolder.Caption = Strings[(int)Language.expFileFolder];
                // An explicit file-name extra wins; otherwise the open document's file name is
                // used with its extension swapped, e.g. "site.prj" with ".csv" gives "site.csv".
                pnlFileName.EditComponent.Text = Intent.GetStringExtra(IE.FILE_NAME) ?? Path.ChangeExtension(Path.GetFileName(MainActivity.AppActivity.Document.DocumentPath), fileExtension);
                pnlFormat.Caption = Strings[(int)Language.expFileFormat];
                // Share menu creation
                CreateShareMenu();
                CreateOpenMenu();
                return;
            }
            Finish();
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Only OK is handled; Cancel and Rename clicks fall through the switch with no effect.
            if (sender == BottomBar)
            {
                switch (position)
                {
                    // OK
                    case (int)BottomBarButtonType.OK:
                        {
                            // No outputs may exist yet, so with pathOut still null every existing
                            // source file is deleted.
                            if (!KeepSourceFiles)
                                DeleteFile();
                            // Return values
                            SetResult(Result.Ok);
                            Finish();
                            break;
                        }
                }
            }

        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Repeats the cleanup for any way the activity closes; a second call does nothing to
            // files already gone because DeleteFile checks File.Exists first.
            if (!KeepSourceFiles)
                DeleteFile();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // A cancelled save dialog or a missing result Intent leaves everything as it was.
            if ((requestCode == RC_EXPORT) && (resultCode == Result.Ok))
            {
                if (data != null)
                {
                    string projectName = data.GetStringExtra(SaveFileActivity.PARAM_SELECTED_FILE);
                    // The cloud-use flag is passed to UploadFile as isNewFile, which chooses
                    // between uploading and finishing with a result.
                    bool isNewProject = data.GetBooleanExtra(SaveFileActivity.PARAM_CLOUD_USE, false);
                    CloudServerType cloudServer = (CloudServerType)data.GetShortExtra(SaveFileActivity.PARAM_CLOUD_SERVER, (short)CloudServerType.None);
                    UploadFile(projectName, isNewProject, cloudServer);
                }
            }
        }

        private void CreateShareMenu()
        {
            packageManager = PackageManager;
            Intent intent = new Intent(Android.Content.Intent.ActionSend, null).SetType("*/*");
            resolveInfoShare = packageManager.QueryIntentActivities(intent, PackageInfoFlags.IntentFilters);
            MenuItem itemDirect = new MenuItem(this);
            itemDirect.Text = Strings[(int)Language.expShareDirect];
            itemDirect.SetTextApparance(Resource.Style.Item_Style);
            // Tag 0 marks the direct-save item that MenuActivatedItem treats as "pick a
            // destination".
            itemDirect.Tag = 0;
            itemDirect.Clickable = true;
            itemDirect.MenuIcon.SetImageDrawable(Resources.GetDrawable(Resource.Drawable.icon_share_direct));
            LinearLayout.LayoutParams layout = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, Resources.GetDimensionPixelSize(Resource.Dimension.imp_menu_height));
            itemDirect.SetVerticalGravity(GravityFlags.CenterVertical);
            itemDirect.LayoutParameters = layout;
            itemDirect.SetBackgroundResource(Resource.Drawable.menu_item_style);
            itemDirect.SetPadding(Resources.GetDimensionPixelSize(Resource.Dimension.padding_border_width), 0, Resources.GetDimensionPixelSize(Resource.Dimension.padding_border_width), 0);
            itemDirect.Click += MenuActivatedItem;
            containerMenuShare.AddView(itemDirect);
            Separator separator = new Separator(this, Separator.SeparatorOriantation.orizontal, Resources.GetDimensionPixelSize(Resource.Dimension.imp_separator_height), Resources.GetColor(Resource.Color.imp_Separator_Color), Resources.GetDimensionPixelSize(Resource.Dimension.imp_separator_margin));
            separator.Tag = (int)Separator.SeparatorTag.MenuSeparator;
            containerMenuShare.AddView(separator);

            for (int i = 0; i < resolveInfoShare.Count; i++)
            {
                itemDirect = new MenuItem(this);
                itemDirect.Text = resolveInfoShare[i].LoadLabel(packageManager);
                itemDirect.SetTextApparance(Resource.Style.Item_Style);
                // Offset by one so the Tag never collides with the direct-save item;
                // MenuActivatedItem subtracts it again.
                itemDirect.Tag = i + 1;
                itemDirect.MenuIcon.SetImageDrawable(resolveInfoShare[i].LoadIcon(packageManager));
                layout = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, Resources.GetDimensionPixelSize(Resource.Dimension.imp_menu_item_height));
                itemDirect.SetVerticalGravity(GravityFlags.CenterVertical);
                itemDirect.LayoutParameters = layout;
                itemDirect.Clickable = true;
                itemDirect.SetBackgroundResource(Resource.Drawable.menu_item_style);
                itemDirect.SetPadding(Resources.GetDimensionPixelSize(Resource.Dimension.padding_border_width), 0, Resources.GetDimensionPixelSize(Resource.Dimension.padding_border_width), 0);
                itemDirect.Click += MenuActivatedItem;
                containerMenuShare.AddView(itemDirect);
                // A separator is added only after the first share app, and only when more apps
                // follow.
                if ((i == 0) && (i < (resolveInfoShare.Count - 1)))
                {
                    separator = new Separator(this, Separator.SeparatorOriantation.orizontal, Resources.GetDimensionPixelSize(Resource.Dimension.imp_separator_height), Resources.GetColor(Resource.Color.imp_Separator_Color), Resources.GetDimensionPixelSize(Resource.Dimension.imp_separator_margin));
                    separator.Tag = (int)Separator.SeparatorTag.MenuSeparator;
                    containerMenuShare.AddView(separator);
                }
            }
        }

        private void CreateOpenMenu()
        {
            // Without a MIME type extra the open section stays hidden and resolveInfoOpen remains
            // null.
            if (openIntent != "")
            {
                packageManager = PackageManager;
                Intent intent = new Intent(Android.Content.Intent.ActionView, null);
                intent.SetType(openIntent);
                // Items are added to containerMenuDwg, while only containerMenuOpen has its
                // visibility switched below.
                resolveInfoOpen = packageManager.QueryIntentActivities(intent, PackageInfoFlags.IntentFilters);
                for (int i = 0; i < resolveInfoOpen.Count; i += 1)
                {
                    MenuItem itemOpen = new MenuItem(this);
                    itemOpen.Text = resolveInfoOpen[i].LoadLabel(packageManager);
                    itemOpen.SetTextApparance(Resource.Style.Item_Style);
                    itemOpen.Tag = i + 1;
                    itemOpen.MenuIcon.SetImageDrawable(resolveInfoOpen[i].LoadIcon(packageManager));
                    LinearLayout.LayoutParams layout = new LinearLayout.LayoutParams(LinearLayout.LayoutParams.MatchParent, Resources.GetDimensionPixelSize(Resource.Dimension.imp_menu_item_height));
                    itemOpen.SetVerticalGravity(GravityFlags.CenterVertical);
                    itemOpen.LayoutParameters = layout;
                    itemOpen.Clickable = true;
                    itemOpen.SetBackgroundResource(Resource.Drawable.menu_item_style);
                    itemOpen.SetPadding(Resources.GetDimensionPixelSize(Resource.Dimension.padding_border_width), 0, Resources.GetDimensionPixelSize(Resource.Dimension.padding_border_width), 0);
                    itemOpen.Click += MenuActivatedOpenItem;
                    containerMenuDwg.AddView(itemOpen);
                    // Places a separator between consecutive entries but not after the last one.
                    if ((i >= 0) && (i < (resolveInfoOpen.Count - 1)))
                    {
                        Separator separator = new Separator(this, Separator.SeparatorOriantation.orizontal, Resources.GetDimensionPixelSize(Resource.Dimension.imp_separator_height), Resources.GetColor(Resource.Color.imp_Separator_Color), Resources.GetDimensionPixelSize(Resource.Dimension.imp_separator_margin));
                        separator.Tag = (int)Separator.SeparatorTag.MenuSeparator;
                        containerMenuDwg.AddView(separator);
                    }
                }
                // An empty query result falls through and hides the section, as when no type was
                // given.
                if (resolveInfoOpen.Count > 0)
                {
                    containerMenuOpen.Visibility = ViewStates.Visible;
                    return;
                }
            }
            containerMenuOpen.Visibility = ViewStates.Gone;
        }

        private void MenuActivatedItem(object sender, EventArgs e)
        {
            MenuItem item = (MenuItem)sender;
            int position = (int)item.Tag;
            // Select project
            if (position == 0)
            {
                // Direct save: the suggested path is the typed name, with the export extension, in
                // the open document's folder.
                Intent selectFileProject = new Intent(this, typeof(SaveFileActivity));
                string fileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(MainActivity.AppActivity.Document.DocumentPath), Path.ChangeExtension(pnlFileName.EditComponent.Text, fileExtension));
                selectFileProject.PutExtra(SaveFileActivity.PARAM_SELECTED_FILE, fileName);
                // The filter is the extension followed by "|*" and the extension again, e.g.
                // ".csv|*.csv".
                selectFileProject.PutExtra(SaveFileActivity.PARAM_FILTER, fileExtension + "|*" + fileExtension);
                selectFileProject.PutExtra(SaveFileActivity.PARAM_CLOUD_APPFOLDER, CommandLineInvoker.CloudClientId + "/" + CommandLineInvoker.AppFolder);
                selectFileProject.PutExtra(StringTable.GetString2(2136), CommandLineInvoker.CloudClientId);
                StartActivityForResult(selectFileProject, ShareFileActivity.RC_EXPORT);
                return;
            }
            // Share
            SetResult(Result.Ok);
            Finish();
            string sharePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(MainActivity.AppActivity.Document.DocumentPath), Path.ChangeExtension(pnlFileName.EditComponent.Text, fileExtension));
            // Fills pathOut with the renamed copies, which are the files actually shared.
            getFilePathOut(sharePath);
            // DeleteFile removes only the _filePath entries. When the renamed path equals a source
            // path, getFilePathOut skips the copy, and DeleteFile keeps that file because it is
            // listed in pathOut.
            if (!KeepSourceFiles)
                DeleteFile();
            // One ACTION_SEND is started per output file, each sent straight to the chosen app's
            // activity through SetClassName rather than through a chooser.
            for (int i = 0; i < pathOut.Length; i += 1)
            {
                Intent intent = new Intent(Android.Content.Intent.ActionSend);
                intent.SetClassName(resolveInfoShare[position - 1].ActivityInfo.ApplicationInfo.PackageName, resolveInfoShare[position - 1].ActivityInfo.Name);
                intent.SetType("*/*");
                // Activity names containing "mail" (case-sensitive match) get a subject with the
                // localized share title before the file name; others get the bare file name.
                if (resolveInfoShare[position - 1].ActivityInfo.Name.IndexOf("mail") >= 0)
                    intent.PutExtra(Android.Content.Intent.ExtraSubject, Strings[(int)Language.expShareTitle] + " " + System.IO.Path.GetFileName(pathOut[i]));
                else
                    intent.PutExtra(Android.Content.Intent.ExtraSubject, System.IO.Path.GetFileName(pathOut[i]));
                sharePath = sharePath.Replace("content://com.android.externalstorage.documents/tree/primary%3APRISMA-700/document/primary%3APRISMA-700", "");
                intent.PutExtra(Android.Content.Intent.ExtraStream, Android.Net.Uri.Parse("file:///" + pathOut[i]));
                StartActivity(intent);
            }
        }

        private void MenuActivatedOpenItem(object sender, EventArgs e)
        {
            // Rebuilds the output name from the current text, so edits made after the menus were
            // built are used.
            string sharePath = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(MainActivity.AppActivity.Document.DocumentPath), Path.ChangeExtension(pnlFileName.EditComponent.Text, fileExtension));
            getFilePathOut(sharePath);
            if (pathOut.Count() > 0)
            {
                // Only the first output is opened, even when several files were produced; the
                // system picks the handler from openIntent because no component is set.
                Java.IO.File file = new Java.IO.File(pathOut[0]);
                Intent intent = new Intent(Android.Content.Intent.ActionView);
                intent.SetDataAndType(Android.Net.Uri.FromFile(file), openIntent);
                StartActivity(intent);
            }
        }

        private void UploadFile(string fileName, bool isNewFile, CloudServerType cloudServer)
        {
            try
            {
                bool ResultOK = true;
                // Set before the branch so that with KeepSourceFiles the upload list is just the
                // chosen file; the other branch replaces it with the copied outputs.
                this.pathOut = new string[] { fileName };
                if (KeepSourceFiles)
                    ResultOK = MainActivity.AppActivity.Document.CopyProjectTo(fileName);
                else
                {
                    // Copies the sources to the chosen name, then deletes the originals that are
                    // not among the new outputs.
                    getFilePathOut(fileName);
                    DeleteFile();
                    ResultOK = true;
                }
                if (isNewFile)
                {
                    // The activity stays open here; UploadTask finishes it once the upload ends.
                    if (cloudServer != CloudServerType.None)
                        new UploadTask(this, pathOut).Execute(new Java.Lang.String(""));
                }
                else
                {
                    if (ResultOK)
                    {
                        // With KeepSourceFiles the caller gets the saved path back as a result
                        // extra; otherwise only Result.Ok is set.
                        if (KeepSourceFiles)
                        {
                            Intent intent = new Intent();
                            intent.PutExtra(StringTable.GetString2(3799), fileName);
                            SetResult(Result.Ok, intent);
                        }
                        else
                            SetResult(Result.Ok);
                        if (!KeepSourceFiles)
                            MIRITIA.Core.Toast.MakeText(this, Strings[(int)Language.expShareReadOnly], ToastLength.Long).Show();
                        else
                            MIRITIA.Core.Toast.MakeText(this, Strings[(int)Language.expModeEdit], ToastLength.Long).Show();
                    }
                    else
                    {
                        SetResult(Result.Canceled);
                        if (!KeepSourceFiles)
                            MIRITIA.Core.Toast.MakeText(this, Strings[(int)Language.expShareOpenError], ToastLength.Long).Show();
                        else
                            MIRITIA.Core.Toast.MakeText(this, Strings[(int)Language.expEditError], ToastLength.Long).Show();
                    }
                    Finish();
                }
            }
            catch (Exception ex)
            {
                // Any failure from copying or deleting is only logged; the activity stays open
                // with no result set.
                Log.Debug("ShareFileActivity", "Save error: " + ex.Message);
            }
        }


        private void getFilePathOut(string fileName)
        {
            // Multi-file case: each source name has the first source's base name swapped for the
            // new base name. Example: sources "/d/base.xml" and "/d/base_es.xml" with fileName
            // "/out/new.xml" and ".xml" give "/out/new.xml" and "/out/new_es.xml".
            if (_filePath.Length > 1)
            {
                // Si el fichero se llama _filePath + Cultura
                string outFilePath = "";
                pathOut = new string[_filePath.Length];
                for (int i = 0; i < _filePath.Length; i += 1)
                {
                    outFilePath = Path.GetFileNameWithoutExtension(_filePath[i]);
                    // Replace swaps every occurrence of the first base name, not just a prefix.
                    outFilePath = outFilePath.Replace(Path.GetFileNameWithoutExtension(_filePath[0]), Path.GetFileNameWithoutExtension(fileName));
                    outFilePath = Path.Combine(Path.GetDirectoryName(fileName), outFilePath + fileExtension);
                    pathOut[i] = outFilePath;
                    // Paths are compared ignoring case, and a file is never copied onto itself; an
                    // existing target is overwritten.
                    if (_filePath[i].ToUpper() != outFilePath.ToUpper())
                        System.IO.File.Copy(_filePath[i], outFilePath, true);
                }
                return;
            }
            // Single file: the output is fileName itself; with no sources pathOut keeps its
            // earlier value.
            if (_filePath.Length > 0)
            {
                pathOut = new string[] { fileName };
                if (_filePath[0].ToUpper() != fileName.ToUpper())
                    System.IO.File.Copy(_filePath[0], fileName, true);
            }
        }

        private void DeleteFile()
        {
            for (int i = 0; i < _filePath.Length; i += 1)
            {
                // Compared ignoring case, matching the ToUpper checks in getFilePathOut, so a
                // source reused as an output is not deleted.
                if (System.IO.File.Exists(_filePath[i]) && ((pathOut == null) || !pathOut.Contains(_filePath[i], StringComparer.OrdinalIgnoreCase)))
                    System.IO.File.Delete(_filePath[i]);
            }
        }

        /// <summary>
        /// Uploads the given paths to the cloud in the background with a blocking progress dialog,
        /// then finishes the parent and shows a result toast.
        /// </summary>
        private class UploadTask : AsyncTask<Java.Lang.String, int, bool>
        {
            private ShareFileActivity _parent;
            private string[] _files;
            private ProgressDialog _progress;

            public UploadTask(ShareFileActivity parent, string[] filePath)
            {
                _parent = parent;
                _files = filePath;
            }

            protected override void OnPreExecute()
            {
                // On API level 19 or lower the stock indeterminate dialog is used; newer levels
                // build a styled, non-cancelable one.
                if ((int)Android.OS.Build.VERSION.SdkInt <= 19)
                    _progress = ProgressDialog.Show(_parent, "", _parent.Strings[(int)Language.expDataConnection], true);
                else
                {
                    _progress = new ProgressDialog(_parent, StyleManager.Dialog_Style);
                    _progress.SetMessage("");
                    _progress.SetMessage(_parent.Strings[(int)Language.expDataConnection]);
                    _progress.Indeterminate = true;
                    _progress.SetCancelable(false);
                    _progress.Window.RequestFeature(WindowFeatures.NoTitle);
                    _progress.Show();
                    // The title view is found by its platform identifier so the dialog title style
                    // can be applied after Show has created the views.
                    var titleId = _progress.Context.Resources.GetIdentifier("alertTitle", "id", "android");
                    _progress.FindViewById<TextView>(titleId).SetTextAppearance(_progress.Context, StyleManager.DialogTitle_Style);
                    _progress.FindViewById<TextView>(Android.Resource.Id.Message).SetTextAppearance(_progress.Context, StyleManager.Dialog_Style);
                }
            }

            /// <summary>
            /// The string parameter passed to Execute is not read here; only the paths given to the
            /// constructor matter.
            /// </summary>
            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                try
                {
                    bool result = true;
                    // Files are uploaded in order and the loop stops at the first failure, so
                    // later files are not tried.
                    for (int i = 0; i < _files.Length; i += 1)
                    {
                        result = CloudService.UploadFile(_files[i]);
                        if (!result)
                            break;
                    }
                    return result;
                }
                catch
                {
                    // Any exception during upload is reported as a plain failure.
                    return false;
                }
            }

            protected override void OnPostExecute(bool result)
            {
                // Runs on the UI thread: the dialog is dismissed and the parent closed before the
                // toast, which is shown with the parent as its context.
                _progress.Dismiss();
                _parent.Finish();
                // The toast pair depends on KeepSourceFiles as well as on the upload result,
                // giving four possible messages.
                if (!_parent.KeepSourceFiles)
                {
                    if (result)
                        MIRITIA.Core.Toast.MakeText(_parent, _parent.Strings[(int)Language.expShareEdit], ToastLength.Long).Show();
                    else
                        MIRITIA.Core.Toast.MakeText(_parent, _parent.Strings[(int)Language.expSaveError], ToastLength.Long).Show();
                    return;
                }
                if (result)
                    MIRITIA.Core.Toast.MakeText(_parent, _parent.Strings[(int)Language.expShareSaveOK], ToastLength.Long).Show();
                else
                    MIRITIA.Core.Toast.MakeText(_parent, _parent.Strings[(int)Language.expShareSaveError], ToastLength.Long).Show();
            }
        }
    }
}
