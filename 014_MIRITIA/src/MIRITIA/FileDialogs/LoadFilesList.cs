/*
 * Loads the file picker's entries in the background and hands them to the owning activity's list
 * view. The task takes the folder path as a parameter and reads the filters from the activity. On
 * two controller models with USB storage it lists matching files from the first USB mass storage
 * device's FAT file system; otherwise it lists them from the device file system. It then sorts
 * them by the activity's chosen order and writes them into the activity's shared file list.
 * UI-thread steps bracket the work: before loading the list is cleared and a progress indicator
 * shown, and afterwards a new FileManagerListAdapter is bound over that list.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Content;
using Android.Widget;
using Android.Util;
using Android.Views;
using Android.Views.Animations;

using MIRITIA.Core;
using SolriFen;

using Java.IO;
using Java.Lang;
using Com.Github.Pelsanex.Libaums;
using Com.Github.Pelsanex.Libaums.FS;
using Com.Github.Pelsanex.Libaums.FS.Fat32;
using Com.Github.Pelsanex.Libaums.Partition;

namespace MIRITIA.FileDialogs
{
    /// <summary>
    /// Derives from Java.Lang.Object so instances can pass through the Android adapter's item API;
    /// the adapter casts GetItem results back to this type.
    /// </summary>
    internal class FileData : Java.Lang.Object
    {
        public FileDataType Type { get; set; }
        public FileInfo Info { get; set; }
        public string Message { get; set; }
        /// <summary>
        /// Size and date are kept apart from Info because for USB entries Info is built from a bare
        /// name and holds no file system data.
        /// </summary>
        public long FileSize { get; set; }
        public DateTime DateLastModified { get; set; }

        // Constructor
        public FileData()
        {
            Info = null;
            Type = FileDataType.File;
        }
        public FileData(FileDataType t, FileInfo fi, long fileSize, DateTime dtLastModified)
        {
            Type = t;
            Info = fi;
            FileSize = fileSize;
            DateLastModified = dtLastModified;
        }
        /// <summary>
        /// Builds a text-only row; Info stays null, and the adapter handles these rows before it
        /// would touch Info.
        /// </summary>
        public FileData(FileDataType t, string sMessage)
        {
            Type = t;
            Message = sMessage;
        }
    }

    /// <summary>
    /// Takes the folder path as its only parameter and returns true in every case, even when
    /// loading failed.
    /// </summary>
    public class LoadFilesList : AsyncTask<Java.Lang.String, int, bool>
    {
        private OpenFileActivity m_activity;

        public LoadFilesList(Activity activity) { m_activity = (OpenFileActivity)activity; }

        /// <summary>
        /// Runs on the UI thread before RunInBackground, so the list is empty and the progress
        /// indicator visible while loading.
        /// </summary>
        protected override void OnPreExecute()
        {
            m_activity.m_edtFileName.Visibility = ViewStates.Gone;
            m_activity.m_progress.Visibility = ViewStates.Visible;
            m_activity.m_lstFiles.Clear();
        }

        protected override bool RunInBackground(params Java.Lang.String[] @params)
        {
            string sPath = "";
            // Without parameters the path stays empty, which the USB loader treats as its root
            // directory.
            if (@params != null) sPath = (@params[0]).ToString();

            try
            {
                List<FileData> fiSorted = new List<FileData>();

                if (m_activity.m_StorageType == OpenFileActivity.StorageType.USB)
                {
                    if (Core.Utils.ControllerModel == TControllerModel.GeoTabPro || Core.Utils.ControllerModel == TControllerModel.AlgizRT7)
                        LoadFilesFromUSB(sPath, fiSorted);
                    else
                        LoadFilesFromStorage(sPath, fiSorted);
                }
                else
                {
                    LoadFilesFromStorage(sPath, fiSorted);
                }


                // Any other order value keeps the order in which the loader found the files.
                switch (m_activity.m_otOrderType)
                {
                    case OpenFileActivity.OrderType.DateAsc:
                        fiSorted = fiSorted.OrderBy(f => f.DateLastModified).ToList();
                        break;
                    case OpenFileActivity.OrderType.DateDesc:
                        fiSorted = fiSorted.OrderByDescending(f => f.DateLastModified).ToList();
                        break;
                    case OpenFileActivity.OrderType.FileNameAsc:
                        fiSorted = fiSorted.OrderBy(f => f.Info.Name).ToList();
                        break;
                    case OpenFileActivity.OrderType.FileNameDesc:
                        fiSorted = fiSorted.OrderByDescending(f => f.Info.Name).ToList();
                        break;
                }

                foreach (FileData fi in fiSorted)
                {
                    m_activity.m_lstFiles.Add(new FileData(FileDataType.File, fi.Info, fi.FileSize, fi.DateLastModified));
                }

                // An empty result becomes one message row, so the list shows a notice rather than
                // nothing.
                if (m_activity.m_lstFiles.Count <= 0)
                {
                    m_activity.m_lstFiles.Add(new FileData(FileDataType.Message, FileDialogs.strList[5]));
                }
            }
            catch (System.Exception e)
            {
                // Errors are logged and swallowed; entries already added remain and no message row
                // is added.
                Log.Debug("SOLRIFEN", "ERROR LoadFilesList :" + e.Message);
                // do nothing
            }

            return true;
        }

        /// <summary>
        /// Lists the top-level files of sPath for each filter pattern in turn and skips any file
        /// already collected, so a file matching both "*.txt" and "*.*" appears once.
        /// </summary>
        private void LoadFilesFromStorage(string sPath, List<FileData> fiSorted)
        {
            bool bAdd;
            DirectoryInfo dirInfo = new DirectoryInfo(sPath);

            for (int i = 0; i < m_activity.m_lstFilters.Count; i++)
            {
                FileInfo[] arrFiles = dirInfo.GetFiles((string)m_activity.m_lstFilters[i]).ToArray();
                foreach (FileInfo fInfo in arrFiles)
                {
                    bAdd = true;
                    foreach (FileData fData in fiSorted)
                    {
                        if (fData.Info.FullName == fInfo.FullName)
                        {
                            bAdd = false;
                            break;
                        }
                    }

                    if (bAdd)
                    {
                        fiSorted.Add(new FileData(FileDataType.File, fInfo, fInfo.Length, fInfo.LastWriteTime));
                    }
                }
            }
        }

        private void LoadFilesFromUSB(string sPath, List<FileData> fiSorted)
        {
            // Only the first detected device and its first partition are used; the device is
            // stored on the activity and initialised here.
            UsbMassStorageDevice[] usbDevices = UsbMassStorageDevice.GetMassStorageDevices(m_activity);
            if (usbDevices.Length > 0)
            {
                try
                {
                    m_activity.m_USBDevice = usbDevices[0];
                    m_activity.m_USBDevice.Init();
                    IFileSystem fs = m_activity.m_USBDevice.Partitions[0].FileSystem;

                    FatDirectory storageRoot = (FatDirectory)fs.RootDirectory;
                    bool bAdd = false;

                    FatDirectory dir = storageRoot;
                    // A non-empty path is searched relative to the USB root; if the search returns
                    // null, nothing is listed.
                    if (sPath != "")
                    {
                        // Get specific directory
                        dir = (FatDirectory)storageRoot.Search(sPath);
                    }

                    if (dir != null)
                    {
                        IUsbFile[] idirs = dir.ListFiles();
                        foreach (IUsbFile file in idirs)
                        {
                            // A file qualifies when "*" plus its extension equals a filter entry,
                            // e.g. "log.csv" needs "*.csv"; folders are skipped.
                            if (!file.IsDirectory && m_activity.m_lstFilters.Contains("*" + Path.GetExtension(file.Name)))
                            {
                                bAdd = true;
                                foreach (FileData fData in fiSorted)
                                {
                                    if (fData.Info.FullName == file.Name)
                                    {
                                        bAdd = false;
                                        break;
                                    }
                                }

                                if (bAdd)
                                {
                                    // LastModified counts milliseconds from the Unix epoch.
                                    // ToLocalTime treats this unspecified-kind value as UTC, so
                                    // 86400000 gives one day after the epoch in UTC, shown in
                                    // local time.
                                    DateTime dtLastModified = new DateTime(1970, 1, 1, 0, 0, 0, 0);
                                    dtLastModified = dtLastModified.AddMilliseconds(file.LastModified()).ToLocalTime();

                                    // The FileInfo is made from the bare name only; it serves for
                                    // Name in sorting and display.
                                    FileData fiData = new FileData(FileDataType.File, new FileInfo(file.Name), file.Length, dtLastModified);
                                    fiSorted.Add(fiData);
                                }
                            }
                        }
                    }
                }
                catch
                {
                    // do nothing
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread once loading ends; the file-name field reappears only in save
        /// mode.
        /// </summary>
        protected override void OnPostExecute(bool result)
        {
            m_activity.m_progress.Visibility = ViewStates.Gone;
            if (m_activity.m_bSaveMode) m_activity.m_edtFileName.Visibility = ViewStates.Visible;

            // A new adapter is built on every load, over the same list that the background step
            // filled.
            FileManagerListAdapter a = new FileManagerListAdapter(m_activity, m_activity, m_activity.m_lwFiles, m_activity.m_lstFiles, Resource.Layout.FileManagerListRow);
            a.DeleteWithSwipe = false;

            if (m_activity.m_bMultiSelect)
            {
                a.SetMultiSelectMode();
            }

            m_activity.m_lwFiles.Adapter = a;
        }

    }
}
