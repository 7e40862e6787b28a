/*
 * Lists the localization package zip files found in the app's external files folder and in the
 * external storage root, and returns the one the user taps to the calling activity. Prepare builds
 * the bottom bar and list, then runs WaitingDialogTaskProc inside a WaitingDialogTask. That step
 * scans both folders into filePackages, extracting each package's icon with
 * PackageLocalization.GetPackageIcon. PrepareComplete then binds PackageListAdapter to that list.
 * Icons created by the scan are recorded in extractedIcons and deleted in OnDestroy, while icons
 * already on disk are kept. The result is Ok with the path under PARAM_PACKAGEFILE, Canceled from
 * the bottom bar, or FirstUser when the tap handler throws.
 */
using System;
using System.IO;
using Path = System.IO.Path;
using System.Collections.Generic;
using System.Linq;
using System.Collections;

using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Android.Runtime;
using Android.Views;
using Android.Util;
using Android.Graphics.Drawables;
using Android.Hardware;
using Android.Locations;

using XPAD.Document;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Dialogs;

using Java.IO;


using Android.Content.PM;
using static Android.Content.Res.Resources;

namespace XPAD.Misc
{
    [Activity(Label = "@string/app_name")]
    public class SelectInstallPackageLocalizationActivity : MIRITIA.Components.UI.BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener
    {
        /// <summary>
        /// Extra key under which the chosen package's full path is returned.
        /// </summary>
        public const string PARAM_PACKAGEFILE = "_file";


        private ListView lv;
        private TextView tvInfoNoFiles;
        PackageListAdapter listAdapter;
        private List<FilePackageInfo> filePackages;
        /// <summary>
        /// Icon paths this activity created, so OnDestroy removes only those and leaves icons that
        /// existed before the scan.
        /// </summary>
        private HashSet<string> extractedIcons = new HashSet<string>();

        /// <summary>
        /// Localized UI strings: index 0 is the title, 3 and 4 label the waiting dialog, and 6 is
        /// the empty-list message.
        /// </summary>
        private string[] strList;

        public SelectInstallPackageLocalizationActivity()
            : base(AppBarOptions.None)
        {
        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Strings must be loaded before Prepare, which reads them for the title and the
            // dialog.
            strList = MIRITIA.LanguageManager.LoadStrings("SelectInstallPackageLocalizationActivity");

            SetContentView(Resource.Layout.SelectInstallPackageLocalization);

            Prepare();
        }




        protected override void OnDestroy()
        {
            base.OnDestroy();

            // filePackages is created in Prepare, which OnCreate calls; the placeholder entry has
            // an empty IcoFile and is never in extractedIcons.
            for (int i = 0; i < filePackages.Count; i++)
            {
                if (extractedIcons.Contains(filePackages[i].IcoFile) && System.IO.File.Exists(filePackages[i].IcoFile))
                {
                    System.IO.File.Delete(filePackages[i].IcoFile);
                }
            }

        }


        public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
        {
            // Only position 0 of the bottom bar is handled, cancelling and closing the activity;
            // other positions do nothing here.
            if (sender == BottomBar)
            {
                if (position == 0)
                {
                    SetResult(Result.Canceled);
                    Finish();
                }
            }
        }

        void Prepare()
        {
            AppBar.Title = strList[0];

            BottomBar.AddButton(XPAD.Language.XPADStrings.LoadBottomButton("csv_help", false));
            BottomBar.AddButton(XPAD.Language.XPADStrings.LoadBottomButton("options", false));

            BottomBar.AddButton(XPAD.Language.XPADStrings.LoadBottomButton("back", true));

            BottomBar.RegisterBarListener(this);

            lv = FindViewById<ListView>(Resource.Id.LvWorkFiles);
            tvInfoNoFiles = FindViewById<TextView>(Resource.Id.TvInfoNoFiles);
            lv.ItemClick += LvWorkFiles_ItemClick;


            // Filled by WaitingDialogTaskProc; the adapter is created only in PrepareComplete, so
            // the list stays empty until the scan finishes.
            filePackages = new List<FilePackageInfo>();

            WaitingDialogTask wd = new WaitingDialogTask(this, strList[3], strList[4], new WaitingDialogTaskMainProc(WaitingDialogTaskProc), new ProgressDialogTaskCompleteProc(PrepareComplete));

            // The empty string parameter is not read by WaitingDialogTaskProc.
            Android.OS.AsyncTask task = wd.Execute(new Java.Lang.String(""));

        }



        private void LvWorkFiles_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            try
            {
                // GetItem returns a Java.Lang.Object, which FilePackageInfo derives from, so the
                // cast recovers the entry.
                FilePackageInfo info = listAdapter.GetItem(e.Position) as FilePackageInfo;
                if (info != null)
                {

                    Intent data = new Intent();
                    // For the placeholder entry Info is null, so this line throws and the catch
                    // returns Result.FirstUser.
                    var resultData = data.PutExtra(PARAM_PACKAGEFILE, info.Info.FullName);
                    SetResult(Result.Ok, data);
                    Finish();
                }
            }
            catch
            {
                SetResult(Result.FirstUser);
                Finish();
            }
        }

        /// <summary>
        /// Appends the folder's .zip files to filePackages, sorted by name; a missing folder adds
        /// nothing. Each call sorts only its own files, so the first folder's files precede the
        /// second's.
        /// </summary>
        void LoadFileToLVPackage(string folder)
        {
            DirectoryInfo workDir = new DirectoryInfo(folder);
            if (!workDir.Exists) return;

            // GetFiles with only a pattern searches the top level only, so subfolders are not
            // scanned.
            FileInfo[] fl_pkg = workDir.GetFiles("*.zip");

            List<FileInfo> listPkg = new List<FileInfo>();

            foreach (FileInfo fi in fl_pkg)
            {
                listPkg.Add(fi);
            }

            IComparer<FileInfo> comparerFI;

            comparerFI = new TFilePackageSortClass();

            listPkg.Sort(comparerFI);
            foreach (FileInfo fi in listPkg)
            {
                // Path.Combine returns its second argument when that is rooted, so for /sd/it.zip
                // this is /sd/it.png, the same path GetPackageIcon writes.
                string icoPath = Path.Combine(Path.GetDirectoryName(fi.FullName), Path.ChangeExtension(fi.FullName, ".png"));
                // Checked before extraction so an icon already on disk is not marked for deletion.
                bool icoExisted = System.IO.File.Exists(icoPath);
                filePackages.Add(new FilePackageInfo(fi, icoPath));
                PackageLocalization.GetPackageIcon(fi.FullName);
                if (!icoExisted) extractedIcons.Add(icoPath);

            }
        }









        /// <summary>
        /// Scans the app-specific external files folder first, then the external storage root.
        /// </summary>
        bool WaitingDialogTaskProc(WaitingDialogTaskUpdateMessage update, params Java.Lang.String[] parameters)
        {
            LoadFileToLVPackage(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/Android/data/" + this.PackageName + "/files");

            LoadFileToLVPackage(Android.OS.Environment.ExternalStorageDirectory.AbsolutePath);

            if (filePackages.Count <= 0)
            {
                // With no packages, a single ProgettoInfo placeholder makes the adapter show the
                // empty-list row.
                filePackages.Add(new FilePackageInfo(FileDataType.ProgettoInfo));
            }
            return true;
        }

        /// <summary>
        /// Binds the list whatever the success flag, using whatever filePackages holds.
        /// </summary>
        void PrepareComplete(bool success)
        {


            listAdapter = new PackageListAdapter(this, this, filePackages);
            lv.Adapter = listAdapter;
        }




        /// <summary>
        /// Turns filePackages into rows: the ProgettoInfo placeholder shows strList[6], and every
        /// other entry shows its icon, name, modification time, size and folder.
        /// </summary>
        class PackageListAdapter : BaseAdapter<FilePackageInfo>
        {

            SelectInstallPackageLocalizationActivity _context;
            private LinearLayout rowInfoNoFiles;
            private View rowSelectImportFile;
            private List<FilePackageInfo> _items;

            /// <summary>
            /// The Context argument is not stored; the activity supplies both the inflater and the
            /// strings.
            /// </summary>
            public PackageListAdapter(SelectInstallPackageLocalizationActivity context, Context c, List<FilePackageInfo> strings)
            {
                _context = context;
                _items = strings;
            }

            public override long GetItemId(int position)
            {
                return position;
            }

            public override FilePackageInfo this[int position]
            {
                get { return _items[position]; }
            }

            public override int Count
            {
                get { return _items.Count; }
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                FilePackageInfo item = this[position];

                if (item.Type == FileDataType.ProgettoInfo)
                {
                    // The placeholder row is inflated once and reused on later calls.
                    if (rowInfoNoFiles == null) rowInfoNoFiles = (_context.LayoutInflater.Inflate(Resource.Layout.WorkFileInfoNoFiles, parent, false) as LinearLayout);

                    TextView tvTitoloInfoProgettoList = rowInfoNoFiles.FindViewById<TextView>(Resource.Id.TvTitoloInfoProgettoList);
                    TextView tvNoteInfoProgettoList = rowInfoNoFiles.FindViewById<TextView>(Resource.Id.TvNoteInfoProgettoList);
                    tvTitoloInfoProgettoList.Text = _context.strList[6];
                    tvNoteInfoProgettoList.Text = "";

                    return rowInfoNoFiles;
                }
                else
                {
                    // A fresh row is inflated on every call for file entries.
                    rowSelectImportFile = _context.LayoutInflater.Inflate(Resource.Layout.work_file_template, parent, false);

                    ImageView ivFile = rowSelectImportFile.FindViewById<ImageView>(Resource.Id.IvFile);
                    TextView tvFileName = rowSelectImportFile.FindViewById<TextView>(Resource.Id.TvFileName);
                    TextView tvFileDate = rowSelectImportFile.FindViewById<TextView>(Resource.Id.TvFileDate);
                    TextView tvFileSize = rowSelectImportFile.FindViewById<TextView>(Resource.Id.TvFileSize);
                    TextView tvFolder = rowSelectImportFile.FindViewById<TextView>(Resource.Id.TvFolder);

                    // flag_it is shown unless the package's extracted icon file exists.
                    ivFile.SetImageResource(Resource.Drawable.flag_it);
                    if (System.IO.File.Exists(item.IcoFile))
                    {
                        using (Bitmap fileIco = Android.Graphics.BitmapFactory.DecodeFile(item.IcoFile))
                        {
                            ivFile.SetImageBitmap(fileIco);
                        }
                    }
                    tvFileName.Text = Path.GetFileNameWithoutExtension(item.Info.Name);
                    tvFileDate.Text = MIRITIA.Core.Common.DateToStringShort(item.Info.LastWriteTime) + " " + MIRITIA.Core.Common.TimeToStringShort(item.Info.LastWriteTime);
                    tvFileSize.Text = MIRITIA.Core.Common.FileLengthToString(item.Info.Length);
                    tvFolder.Text = Path.GetDirectoryName(item.Info.FullName);


                    return rowSelectImportFile;
                }
            }
        }



    }

    /// <summary>
    /// List entry wrapping a package FileInfo and its icon path; deriving from Java.Lang.Object
    /// lets it pass through the adapter's GetItem. The type-only constructor leaves Info null and
    /// IcoFile empty.
    /// </summary>
    public class FilePackageInfo : Java.Lang.Object
    {
        private FileDataType type;
        private FileInfo fi;
        private string icoFile;

        public FilePackageInfo()
        {
            this.Info = null;
            this.IcoFile = "";
            this.Type = FileDataType.Work;
        }

        public FilePackageInfo(FileInfo fi, string icoFile)
        {
            this.Type = FileDataType.Work;
            this.Info = fi;
            this.IcoFile = icoFile;
        }

        public FilePackageInfo(FileDataType type)
        {
            this.Type = type;
            this.Info = null;
            this.IcoFile = "";
        }



        public FileDataType Type
        {
            get
            {
                return this.type;
            }
            set
            {
                this.type = value;
            }
        }
        public FileInfo Info
        {
            get
            {
                return this.fi;
            }
            set
            {
                this.fi = value;
            }
        }
        public string IcoFile
        {
            get
            {
                return this.icoFile;
            }
            set
            {
                this.icoFile = value;
            }
        }
    }

    /// <summary>
    /// Orders files by name only, using culture-sensitive string comparison, not by folder or date.
    /// </summary>
    public class TFilePackageSortClass : IComparer<FileInfo>
    {
        int IComparer<FileInfo>.Compare(FileInfo a, FileInfo b)
        {
            return a.Name.CompareTo(b.Name);
        }
    }

}
