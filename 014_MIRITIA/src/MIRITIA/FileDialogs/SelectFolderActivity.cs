/*
 * Runs a folder picker that lets the user browse device storage or a USB drive and returns the
 * chosen folder path and storage type through the activity result. OnCreate reads the intent
 * extras, builds the file-pattern list and sets up the bars. OnResume then loads the starting
 * folder through RefreshFilesList. That method sends each load either to the libaums FAT32 reader
 * or to System.IO, and both update the shared m_CurrFolder, m_directory and title. Tapping a
 * folder either descends into it or returns it. The nested adapter shows each subfolder with a
 * count of the matching files inside it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using System.IO;
using MIRITIA.Core;
using Com.Github.Pelsanex.Libaums;
using Com.Github.Pelsanex.Libaums.FS.Fat32;
using Com.Github.Pelsanex.Libaums.FS;
using Java.IO;
using SolriFen;

namespace MIRITIA.FileDialogs
{
    [Activity(Label = "SelectFolderActivity")]
    public class SelectFolderActivity : BaseActivity, ToolBar.IOnBarListener
    {
        #region Fields

        /// <summary>
        /// These keys name the incoming extras; PARAM_CURRENT_FOLDER and PARAM_DIRECTORYTYPE are
        /// also reused as the keys of the returned result.
        /// </summary>
        public const string PARAM_CURRENT_FOLDER = "_currFolder";
        public const string PARAM_EXCLUDE_FOLDER = "_excludeFolder";
        public const string PARAM_FILTER = "_filter";
        public const string PARAM_DIRECTORYTYPE = "_directorytype";
        public const string PARAM_OLDPATH = "_oldpath";

        private ListView m_lwFolders;
        private SelectFolderListAdapter m_adapter;
        private DirectoryInfo m_directory;
        private List<string> m_lstFilters;
        /// <summary>
        /// Pipe-separated filter string in description|pattern pairs; SetFiltersList calls Split on
        /// it directly, so the PARAM_FILTER extra has to be present.
        /// </summary>
        private string m_fileFilters = null;
        private string m_sPathUsb;
        private OpenFileActivity.StorageType m_StorageType;
        /// <summary>
        /// Device-storage folder to come back to when the user switches back from USB.
        /// </summary>
        private string m_sOldPath;
        private string m_CurrFolder = "";
        private string m_ExcludeFolder = "";
        #endregion

        public SelectFolderActivity() : base(AppBarOptions.None) { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            FileDialogs.SetStrings();
            SetContentView(Resource.Layout.SelectFolder);

            m_CurrFolder = Intent.GetStringExtra(SelectFolderActivity.PARAM_CURRENT_FOLDER);
            m_ExcludeFolder = Intent.GetStringExtra(SelectFolderActivity.PARAM_EXCLUDE_FOLDER);
            if (m_ExcludeFolder == null)
            {
                m_ExcludeFolder = "";
            }
            m_fileFilters = Intent.GetStringExtra(SelectFolderActivity.PARAM_FILTER);
            // A caller that omits the storage-type extra gets USB.
            m_StorageType = (OpenFileActivity.StorageType)Intent.GetIntExtra(SelectFolderActivity.PARAM_DIRECTORYTYPE, (int)OpenFileActivity.StorageType.USB);
            if (m_StorageType == OpenFileActivity.StorageType.DeviceStorage)
            {
                m_sOldPath = Intent.GetStringExtra(SelectFolderActivity.PARAM_OLDPATH);
            }
            SetFiltersList();

            // The initial subtitle count is only computed for device storage; USB starts at 0
            // until LoadFoldersFromUSB recounts it.
            int iCounter = 0;
            if (m_StorageType == OpenFileActivity.StorageType.DeviceStorage)
            {
                DirectoryInfo dir = new DirectoryInfo(m_CurrFolder);
                for (int i = 0; i < m_lstFilters.Count; i++)
                {
                    try
                    {
                        iCounter += GetFileCount(dir, m_lstFilters[i]);
                    }
                    catch { }
                }
            }

            AppBar.Title = FileDialogs.strList[6];
            ActionBar.SetActionBarLayout(ActionBarLayout.layout_DefaultWithSubtitle);
            ActionBar.SetLeftButtonIcon(Resource.Drawable.ic_folder);
            // The storage toggle exists only while a USB drive is detected, and its icon shows the
            // storage it switches to, not the current one.
            if (Core.Utils.CheckUsb(this, out m_sPathUsb))
            {
                if (m_StorageType == OpenFileActivity.StorageType.DeviceStorage)
                {
                    ActionBar.AddButtonWithImage(Resource.Drawable.ic_USB, "", true);
                }
                else
                {
                    ActionBar.AddButtonWithImage(Resource.Drawable.ic_Device, "", true);
                }
            }
            // Folder-up sits after the optional toggle, so its bar position depends on USB
            // presence; OnBarItemClicked compensates for this.
            ActionBar.AddButtonWithImage(Resource.Drawable.ic_folder_up, "", true);

            ActionBar.Title = GetShortPath();
            ActionBar.Subtitle = iCounter.ToString() + " " + (iCounter == 1 ? "file" : "files");
            ActionBar.RegisterBarListener(this);

            // OnBarItemClicked handles bottom-bar positions 0 (Cancel) and 1 (OK) only.
            BottomBar.AddButton(BottomBarButton.Cancel);
            BottomBar.AddButton(BottomBarButton.OK, 0);
            BottomBar.AddButton(BottomBarButton.Save);
            BottomBar.RegisterBarListener(this);

            m_lwFolders = FindViewById<ListView>(Resource.Id.lwFolders);
            m_lwFolders.ItemClick += ItemClick;
            // The adapter starts empty and shares m_lstFilters, so per-row counts use the same
            // patterns as the subtitle.
            m_adapter = new SelectFolderListAdapter(this, this, Resource.Layout.SelectFolderListRow, new FileSystemInfo[] { }, m_lstFilters);
            m_lwFolders.Adapter = m_adapter;
        }

        protected override void OnResume()
        {
            base.OnResume();
            // The folder listing is reloaded on every resume; m_directory is only rebuilt when a
            // current folder is known.
            if (m_CurrFolder != "")
            {
                m_directory = new DirectoryInfo(m_CurrFolder);
            }
            RefreshFilesList(m_CurrFolder, false);
        }

        #region Event handlers

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == ActionBar)
            {
                // CheckUsb is evaluated again at click time. With no drive the toggle button is
                // absent, so folder-up arrives at position 1 and is shifted to 2 to reach the same
                // case.
                if (!Core.Utils.CheckUsb(this, out m_sPathUsb))
                {
                    position++;
                }
                switch (position)
                {
                    case 1:
                        // Going to USB saves the current device folder in m_sOldPath first, so
                        // switching back can return to it.
                        if (m_StorageType == OpenFileActivity.StorageType.DeviceStorage)
                        {
                            m_StorageType = OpenFileActivity.StorageType.USB;
                            ActionBar.SetIconButton(1, Resource.Drawable.ic_Device);
                            if (m_directory != null)
                            {
                                m_sOldPath = m_directory.FullName;
                            }
                            m_CurrFolder = m_sPathUsb;
                            if (m_sPathUsb.Length > 0)
                            {
                                m_directory = new DirectoryInfo(m_sPathUsb);
                            }
                            // A forced clear empties the list before loading, so a failed USB read
                            // shows an empty list rather than the device folders.
                            RefreshFilesList(m_sPathUsb, true);
                        }
                        else
                        {
                            m_StorageType = OpenFileActivity.StorageType.DeviceStorage;
                            ActionBar.SetIconButton(1, Resource.Drawable.ic_USB);
                            // m_sOldPath is set by the caller's extra or by an earlier switch to
                            // USB; without either, device storage opens on external storage.
                            if (m_sOldPath == null)
                                m_sOldPath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath;
                            m_CurrFolder = m_sOldPath;
                            m_directory = new DirectoryInfo(m_sOldPath);
                            RefreshFilesList(m_sOldPath, true);
                        }
                        break;

                    case 2:
                        GoToBackUpFolder();
                        break;
                }
            }
            else if (sender == BottomBar)
            {
                switch (position)
                {
                    case 0:
                        SetResult(Result.Canceled);
                        Finish();
                        break;

                    case 1:
                        // The root "/" is returned as an empty string.
                        if (m_CurrFolder == "/")
                        {
                            m_CurrFolder = "";
                        }
                        var resultIntent = new Intent();
                        resultIntent.PutExtra(SelectFolderActivity.PARAM_CURRENT_FOLDER, m_CurrFolder);
                        resultIntent.PutExtra(SelectFolderActivity.PARAM_DIRECTORYTYPE, (int)m_StorageType);
                        SetResult(Result.Ok, resultIntent);
                        Finish();
                        break;
                }
            }
        }
        #endregion

        /// <summary>
        /// Keeps only the odd-index entries, which are the patterns. For example,
        /// "Text|*.txt|Data|*.dat" splits into 4 parts; i goes 0→1 (adds "*.txt")→2→3 (adds
        /// "*.dat")→4 and stops. A string with no pipe yields nothing, so the list falls back to
        /// "*.*".
        /// </summary>
        private void SetFiltersList()
        {
            m_lstFilters = new List<string>();
            string[] arrFilter = m_fileFilters.Split('|');
            for (int i = 0; i < arrFilter.Length - 1; )
            {
                i++;
                m_lstFilters.Add(arrFilter[i]);
                i++;
            }
            if (m_lstFilters.Count == 0)
            {
                m_lstFilters.Add("*.*");
            }
        }

        /// <summary>
        /// Errors are caught here and shown as a toast with strList[7] and the path. The loaders
        /// also swallow some failures themselves, so a failed load can leave the view unchanged
        /// without any toast.
        /// </summary>
        public void RefreshFilesList(string directory, bool bForceClear = false)
        {
            if (bForceClear)
            {
                ActionBar.Title = GetShortPath();
                m_adapter.Clear();
                ActionBar.Subtitle = "0 file";
            }
            try
            {
                if (m_StorageType == OpenFileActivity.StorageType.USB)
                {
                    // Only these two controller models read USB through the libaums FAT32 driver;
                    // on other models the USB path is browsed as an ordinary directory.
                    if (Core.Utils.ControllerModel == TControllerModel.GeoTabPro || Core.Utils.ControllerModel == TControllerModel.AlgizRT7)
                    {
                        LoadFoldersFromUSB(directory);
                    }
                    else
                    {
                        LoadFoldersFromStorage(directory);
                    }
                }
                else
                {
                    LoadFoldersFromStorage(directory);
                }
            }
            catch (Exception)
            {
                Core.Toast.MakeText(this, FileDialogs.strList[7] + " " + directory, ToastLength.Long).Show();
            }
        }

        /// <summary>
        /// Uses the first mass-storage device and its first partition, and casts the root to
        /// FatDirectory. Any failure, including a non-FAT32 file system, is silently swallowed,
        /// which leaves the previous listing in place.
        /// </summary>
        private void LoadFoldersFromUSB(string directory)
        {
            UsbMassStorageDevice[] devices = UsbMassStorageDevice.GetMassStorageDevices(this);
            if (devices.Length > 0)
            {
                try
                {
                    var device = devices[0];
                    device.Init();
                    Com.Github.Pelsanex.Libaums.FS.IFileSystem currentFs = device.Partitions[0].FileSystem;
                    Com.Github.Pelsanex.Libaums.FS.Fat32.FatDirectory rootDir = (Com.Github.Pelsanex.Libaums.FS.Fat32.FatDirectory)currentFs.RootDirectory;
                    Com.Github.Pelsanex.Libaums.FS.Fat32.FatDirectory dir = rootDir;
                    // Both "" and "/" mean the drive root; other paths are searched relative to
                    // the root.
                    if (directory != "" && directory != "/")
                    {
                        // Search may return null for a missing folder, in which case nothing below
                        // runs and the list and current folder stay as they were.
                        dir = (Com.Github.Pelsanex.Libaums.FS.Fat32.FatDirectory)rootDir.Search(directory);
                    }
                    if (dir != null)
                    {
                        Com.Github.Pelsanex.Libaums.FS.IUsbFile[] files = dir.ListFiles();
                        // The list is cleared only after ListFiles succeeded, so a read error
                        // keeps the old rows.
                        m_adapter.Clear();
                        foreach (Com.Github.Pelsanex.Libaums.FS.IUsbFile f in files)
                        {
                            // A folder is shown when its name does not contain the exclude text
                            // and does not contain "_IMG" in any letter case.
                            if (f.IsDirectory
                                && (m_ExcludeFolder.Length == 0 || f.Name.IndexOf(m_ExcludeFolder) < 0)
                                && f.Name.ToUpper().IndexOf("_IMG") < 0)
                            {
                                // USB rows store the bare folder name as FullName, not a full
                                // path.
                                m_adapter.Add(new FolderData(f.Name, f.Name, FileAttributes.Archive));
                            }
                        }
                        m_CurrFolder = directory;
                        m_directory = new DirectoryInfo(m_CurrFolder);
                        int iCounter = 0;
                        iCounter += GetUSBFileCount(dir);
                        ActionBar.Title = GetShortPath();
                        ActionBar.Subtitle = iCounter.ToString() + " " + (iCounter == 1 ? "file" : "files");
                        m_lwFolders.RefreshDrawableState();
                        m_adapter.NotifyDataSetChanged();
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Counts entries in a USB folder whose extension, prefixed with "*", exactly equals one of
        /// the patterns; for example, "log.TXT" becomes "*.TXT" and matches only a pattern written
        /// with that case. Only "" means root here, and any error yields the count reached so far.
        /// </summary>
        internal int GetUSBFileCount(UsbMassStorageDevice USBDevice, string directory)
        {
            int iCounter = 0;
            try
            {
                if (USBDevice != null)
                {
                    Com.Github.Pelsanex.Libaums.FS.IFileSystem currentFs = USBDevice.Partitions[0].FileSystem;
                    Com.Github.Pelsanex.Libaums.FS.Fat32.FatDirectory rootDir = (Com.Github.Pelsanex.Libaums.FS.Fat32.FatDirectory)currentFs.RootDirectory;
                    Com.Github.Pelsanex.Libaums.FS.Fat32.FatDirectory dir = rootDir;
                    if (directory != "")
                    {
                        dir = (Com.Github.Pelsanex.Libaums.FS.Fat32.FatDirectory)rootDir.Search(directory);
                    }
                    if (dir != null)
                    {
                        Com.Github.Pelsanex.Libaums.FS.IUsbFile[] files = dir.ListFiles();
                        foreach (Com.Github.Pelsanex.Libaums.FS.IUsbFile f in files)
                        {
                            if (m_lstFilters.Contains("*" + Path.GetExtension(f.Name)))
                                iCounter++;
                        }
                    }
                }
            }
            catch { }
            return iCounter;
        }

        /// <summary>
        /// Same exact "*" plus extension match as the overload above, applied to an already
        /// resolved directory; a listing error returns the partial count.
        /// </summary>
        internal int GetUSBFileCount(Com.Github.Pelsanex.Libaums.FS.Fat32.FatDirectory dir)
        {
            int iCounter = 0;
            try
            {
                Com.Github.Pelsanex.Libaums.FS.IUsbFile[] files = dir.ListFiles();
                foreach (Com.Github.Pelsanex.Libaums.FS.IUsbFile f in files)
                {
                    if (m_lstFilters.Contains("*" + Path.GetExtension(f.Name)))
                        iCounter++;
                }
            }
            catch { }
            return iCounter;
        }

        /// <summary>
        /// GetDirectories errors propagate to RefreshFilesList's toast handler.
        /// </summary>
        private void LoadFoldersFromStorage(string directory)
        {
            DirectoryInfo info = new DirectoryInfo(directory);
            DirectoryInfo[] directories = info.GetDirectories();
            // When the folder has no subfolders at all, nothing is updated, so the list,
            // m_CurrFolder and the title keep showing the previous folder.
            if (directories.Length > 0)
            {
                m_adapter.Clear();
                foreach (var d in directories)
                {
                    // Hidden folders are skipped, and the exclude text is matched against the full
                    // path rather than just the name.
                    if ((d.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden
                        && (m_ExcludeFolder.Length == 0 || d.FullName.IndexOf(m_ExcludeFolder) < 0)
                        && d.FullName.ToUpper().IndexOf("_IMG") < 0)
                    {
                        m_adapter.Add(new FolderData(d.FullName, d.Name, d.Attributes));
                    }
                }
                m_CurrFolder = directory;
                m_directory = info;
                int iCounter = 0;
                for (int i = 0; i < m_lstFilters.Count; i++)
                {
                    try
                    {
                        // Counts are summed per pattern, so a file that matches two patterns is
                        // counted twice.
                        iCounter += GetFileCount(info, m_lstFilters[i]);
                    }
                    catch { }
                }
                ActionBar.Title = GetShortPath();
                ActionBar.Subtitle = iCounter.ToString() + " " + (iCounter == 1 ? "file" : "files");
                m_lwFolders.RefreshDrawableState();
                m_adapter.NotifyDataSetChanged();
            }
        }

        /// <summary>
        /// Tapping descends only when the folder has a visible subfolder; a leaf folder is returned
        /// immediately as the result with the current storage type. Errors are swallowed, so the
        /// tap then does nothing.
        /// </summary>
        public void ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var item = (FolderData)m_lwFolders.Adapter.GetItem(e.Position);
            try
            {
                DirectoryInfo info = new DirectoryInfo(item.FullName);
                if (HasSubDirectories(item.FullName))
                {
                    RefreshFilesList(item.FullName, false);
                }
                else
                {
                    var resultIntent = new Intent();
                    resultIntent.PutExtra(SelectFolderActivity.PARAM_CURRENT_FOLDER, item.FullName);
                    resultIntent.PutExtra(SelectFolderActivity.PARAM_DIRECTORYTYPE, (int)m_StorageType);
                    SetResult(Result.Ok, resultIntent);
                    Finish();
                }
            }
            catch { }
        }

        /// <summary>
        /// Returns true at the first non-hidden subfolder, and false for a missing or unreadable
        /// folder.
        /// </summary>
        private bool HasSubDirectories(string sDir)
        {
            bool bExists = false;
            try
            {
                DirectoryInfo info = new DirectoryInfo(sDir);
                DirectoryInfo[] directories = info.GetDirectories();
                if (directories.Length > 0)
                {
                    foreach (var d in directories)
                    {
                        if ((d.Attributes & FileAttributes.Hidden) != FileAttributes.Hidden)
                        {
                            bExists = true;
                            break;
                        }
                    }
                }
            }
            catch { }
            return bExists;
        }

        /// <summary>
        /// Uses the wildcard matching of DirectoryInfo.GetFiles and returns 0 on any error.
        /// </summary>
        internal int GetFileCount(DirectoryInfo dir, string sFilter)
        {
            int iCounter = 0;
            try
            {
                iCounter = dir.GetFiles(sFilter).Count();
            }
            catch
            {
            }
            return iCounter;
        }

        /// <summary>
        /// Trims a trailing slash and cuts after the last '/', keeping that slash. For example,
        /// "/storage/emulated/0" gives "/storage/emulated/" and "/storage" gives "/". At the root
        /// nothing happens.
        /// </summary>
        private void GoToBackUpFolder()
        {
            if (m_directory != null && m_directory.FullName.Length > 0 && m_directory.FullName != "/")
            {
                string strParentName = m_directory.FullName;
                if (strParentName[strParentName.Length - 1] == '/')
                {
                    strParentName = strParentName.Substring(0, strParentName.Length - 1);
                }
                int indexChar = strParentName.LastIndexOf('/');
                if (indexChar >= 0)
                {
                    // m_directory only moves up if the load succeeds, which for device storage
                    // requires the parent to have subfolders.
                    RefreshFilesList(strParentName.Substring(0, indexChar + 1), false);
                }
            }
        }

        /// <summary>
        /// For USB, returns the raw folder or "USB storage" when it is empty. For device storage,
        /// returns the path starting at the parent folder's name: "/storage/emulated/0" has the
        /// parent name "emulated", found at index 9, so it yields "emulated/0".
        /// </summary>
        private string GetShortPath()
        {
            try
            {
                if (m_StorageType == OpenFileActivity.StorageType.USB)
                {
                    if (m_CurrFolder.Length > 0)
                    {
                        return m_CurrFolder;
                    }
                    else
                    {
                        return "USB storage";
                    }
                }
                // This trims a trailing slash from the field itself, not a copy. For "/" the field
                // becomes empty, GetParent then throws, and the empty string is returned.
                if (m_CurrFolder.LastIndexOf("/") == m_CurrFolder.Length - 1)
                {
                    m_CurrFolder = m_CurrFolder.Substring(0, m_CurrFolder.Length - 1);
                }
                DirectoryInfo parent = System.IO.Directory.GetParent(m_CurrFolder);
                if (parent != null)
                {
                    return m_CurrFolder.Substring(m_CurrFolder.IndexOf(Path.GetFileName(parent.FullName)));
                }
                else
                {
                    return m_CurrFolder;
                }
            }
            catch
            {
                return m_CurrFolder;
            }
        }
    }

    /// <summary>
    /// Each row counts the matching files inside its folder through the activity's GetFileCount,
    /// using a local DirectoryInfo on each GetView call.
    /// </summary>
    internal class SelectFolderListAdapter : ArrayAdapter
    {
        #region Private properties

        SelectFolderActivity activity;
        int m_rowResourceId;
        List<string> m_lstFilter;
        #endregion

        public SelectFolderListAdapter(SelectFolderActivity activity, Context context, int rowResourceId, object[] objects, List<string> lstFilter)
            : base(context, rowResourceId, objects)
        {
            this.activity = activity;
            m_rowResourceId = rowResourceId;
            m_lstFilter = lstFilter;
        }

        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            var item = (FolderData)this.GetItem(position);
            DirectoryInfo dir = new DirectoryInfo(item.FullName);

            int iCount = 0;
            for (int i = 0; i < m_lstFilter.Count; i++)
            {
                iCount += activity.GetFileCount(dir, m_lstFilter[i]);
            }

            FileListRowViewHolder viewHolder;
            View view;
            // New rows are inflated once and keep their view holder in Tag, and recycled rows
            // reuse it.
            if (convertView == null) // No view to reuse, inflate from scratch
            {
                view = activity.LayoutInflater.Inflate(Resource.Layout.SelectFolderListRow, parent, false);
                viewHolder = new FileListRowViewHolder(
                    view.FindViewById<TextView>(Resource.Id.cellFolder),
                    view.FindViewById<ImageView>(Resource.Id.cellIcon),
                    view.FindViewById<TextView>(Resource.Id.cellCounter)
                );

                viewHolder.TextView.SetTextAppearance(activity, Common.StyleManager.BoldFont);
                viewHolder.TvCellCounter.SetTextAppearance(activity, Common.StyleManager.NormalFontSmall);
                view.Tag = viewHolder;
            }
            else
            {
                view = convertView;
                viewHolder = (FileListRowViewHolder)view.Tag;
            }

            // A name ending in ".site" is shown without that suffix and with the Sites icon. For
            // example, in "Farm.site" the index is 4 and 9 - 5 = 4, so it shows "Farm".
            int iPosExtension = item.Name.IndexOf(".site");
            if (iPosExtension >= 0 && iPosExtension == item.Name.Length - ".site".Length)
            {
                viewHolder.Update(item.Name.Substring(0, iPosExtension), Resource.Drawable.Sites, iCount);
            }
            else
            {
                viewHolder.Update(item.Name, Resource.Drawable.ic_folders, iCount);
            }
            return view;
        }
    }

    /// <summary>
    /// Derives from Java.Lang.Object so it can be stored in View.Tag.
    /// </summary>
    public class FileListRowViewHolder : Java.Lang.Object
    {
        public FileListRowViewHolder(TextView textView, ImageView imageView, TextView tvCellCounter)
        {
            this.TextView = textView;
            this.ImageView = imageView;
            this.TvCellCounter = tvCellCounter;
        }

        public ImageView ImageView { get; private set; }
        public TextView TextView { get; private set; }
        public TextView TvCellCounter { get; private set; }

        public void Update(
            string fileName, int fileImageResourceId, int iFileCounter)
        {
            this.TextView.Text = fileName;
            this.ImageView.SetImageResource(fileImageResourceId);
            // Uses the singular "file" only for exactly 1.
            this.TvCellCounter.Text = iFileCounter.ToString() + " " + (iFileCounter == 1 ? "file" : "files");
        }
    }

    /// <summary>
    /// Java.Lang.Object lets ArrayAdapter hold it. FullName is an absolute path for device rows and
    /// a bare name for USB rows, and the parameterless constructor leaves FullName null.
    /// </summary>
    internal class FolderData : Java.Lang.Object
    {
        public string Name { get; set; }
        public string FullName { get; set; }
        public System.IO.FileAttributes Attributes { get; set; }

        public FolderData()
        {
            this.Name = "";
            this.Attributes = System.IO.FileAttributes.Archive;
        }

        public FolderData(string fullname, string name, System.IO.FileAttributes att)
        {
            FullName = fullname;
            Name = name;
            Attributes = att;
        }
    }
}
