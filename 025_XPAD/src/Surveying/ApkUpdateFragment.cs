/*
 * Lists the APK files found in a subfolder of the app data folder and, when one is tapped, asks
 * the user whether to install it. StartApkScan runs ScanApkFiles inside a waiting dialog task, and
 * ScanApkFiles builds a fresh list into scannedFileData. OnScanCompleted then copies that list
 * into laFileData, which the adapter created in OnCreateView shares, and refreshes the ListView. A
 * completed scan therefore relies on OnCreateView having run first. Tapping an APK row stores it
 * in apkServerApkFileData and shows one of two yes/no messages; OnInstallAnswer installs that
 * stored file when the answer matches.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.Update;
using XPAD;
using XPAD.Document;
using XPAD.Misc;

namespace Surveying
{
    public class ApkUpdateFragment : Android.Support.V4.App.Fragment {
        public Android.Views.View fragmentView;
        internal AboutActivity ownerActivity;
        private PanelLabelInput plRemoteText;
        private ListView lvChoice1;
        private ApkFileAdapter baFileApkData;
        private List<APkFileData> laFileData;
        /// <summary>
        /// Row picked by the most recent click, or null; OnInstallAnswer reads it after the dialog
        /// closes.
        /// </summary>
        private APkFileData apkServerApkFileData;
        /// <summary>
        /// Result of the last successful scan, held here until OnScanCompleted moves it into
        /// laFileData.
        /// </summary>
        private List<APkFileData> scannedFileData;

        /// <summary>
        /// Parameterless constructor creates the list; OnCreateView takes ownerActivity from the
        /// attached activity when it was not passed in.
        /// </summary>
        public ApkUpdateFragment() {
            laFileData = new List<APkFileData>();
        }

        /// <summary>
        /// Used when the owner is known at construction, so OnCreateView skips the lookup of the
        /// attached activity.
        /// </summary>
        public ApkUpdateFragment(AboutActivity activity) {
            ownerActivity = activity;
            laFileData = new List<APkFileData>();
        }

        public override Android.Views.View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) {
            if (ownerActivity == null) {
                // Becomes null if the fragment is attached to any other activity type, and the
                // caption lookup below then fails.
                ownerActivity = Activity as AboutActivity;
            }
            fragmentView = inflater.Inflate(Resource.Layout.remote, container, false);
            // Find PanelLabelInput
            plRemoteText = fragmentView.FindViewById<PanelLabelInput>(Resource.Id.plRemoteText);
            ((PanelInput)plRemoteText).Caption = ownerActivity.LocalStrings[JsonToken.apkversions];

            lvChoice1 = fragmentView.FindViewById<ListView>(Resource.Id.lvChoice1);
            // The adapter shares this list object, so the scan's completion callback clears and
            // refills it rather than replacing it.
            baFileApkData = new ApkFileAdapter(ownerActivity, ownerActivity, Resource.Layout.largeimageandtext, laFileData);
            lvChoice1.Adapter = baFileApkData;
            lvChoice1.ItemClick += new EventHandler<AdapterView.ItemClickEventArgs>(OnApkItemClick);
            return fragmentView;
        }

        /// <summary>
        /// ScanApkFiles ignores the single empty-string argument; it is passed only because Execute
        /// takes an argument array.
        /// </summary>
        internal void StartApkScan() {
            WaitingDialogTask task = new WaitingDialogTask(ownerActivity, ownerActivity.LocalStrings[JsonToken.documents], ownerActivity.LocalStrings[JsonToken.loadingapkversions], new WaitingDialogTaskMainProc(ScanApkFiles), new ProgressDialogTaskCompleteProc(OnScanCompleted));
            Java.Lang.Object[] args = new Java.Lang.Object[1];
            args[0] = (Java.Lang.Object)"";
            task.Execute(args);
        }

        private bool ScanApkFiles(WaitingDialogTaskUpdateMessage updateMessage, params Java.Lang.String[] args) {
            List<FileInfo> apkFiles;
            DirectoryInfo apkFolder;
            FileInfo[] foundFiles;
            IComparer<FileInfo> comparer;
            int start;
            int end;
            APkFileData fileData;
            List<APkFileData> scanned;
            bool result;
            try {
                apkFiles = new List<FileInfo>();
                // A fresh list keeps rows from a previous scan from being listed twice.
                scanned = new List<APkFileData>();
                // The folder path is the app data folder plus a fixed subfolder name. If the
                // folder is missing, no files are read and the scan falls through to the message
                // row.
                if (Directory.Exists(string.Concat(XPAD.MainActivity.AppDataFolder, StringTable.GetString2(32683)))) {
                    apkFolder = new DirectoryInfo(string.Concat(XPAD.MainActivity.AppDataFolder, StringTable.GetString2(32683)));
                    // The search pattern is the package name followed by a fixed suffix, so only
                    // files named after this app are listed.
                    foundFiles = apkFolder.GetFiles(string.Concat(ownerActivity.PackageName, StringTable.GetString2(32698)));
                    for (int i = 0; i < foundFiles.Length; i += 1) {
                        apkFiles.Add(foundFiles[i]);
                    }
                    comparer = new TFileApkSortClass();
                    // TFileApkSortClass negates the name comparison, so rows appear in descending
                    // name order.
                    apkFiles.Sort(comparer);
                    start = 0;
                    end = 0;
                    foreach (FileInfo file in apkFiles) {
                        fileData = new APkFileData();
                        fileData.Type = FileDataType.fddApk;
                        fileData.Info = file;
                        fileData.ApkDate = file.LastWriteTime;
                        // The version text lies between the first occurrence of one marker and the
                        // first occurrence of another. A missing first marker gives IndexOf -1, so
                        // start is 0.
                        start = file.Name.IndexOf(StringTable.GetString2(557)) + 1;
                        end = file.Name.IndexOf(StringTable.GetString2(32709));
                        // A missing end marker makes end -1, and Substring then throws. The catch
                        // turns that into a false result for the whole scan.
                        fileData.ApkVer = file.Name.Substring(start, end - start);
                        // Each occurrence of the start marker inside the extracted version text is
                        // replaced by another string.
                        fileData.ApkVer = fileData.ApkVer.Replace(StringTable.GetString2(557), StringTable.GetString2(3642));
                        scanned.Add(fileData);
                    }
                }

                if (scanned.Count <= 0) {
                    // A single message row with an empty second line stands in for an empty
                    // result, so the list never shows blank.
                    scanned.Add(new APkFileData(FileDataType.fddMessage, ownerActivity.LocalStrings[JsonToken.noapkversionsfound], ""));
                }
                // This is assigned only after every file has parsed, so a failed scan leaves the
                // previous result untouched.
                scannedFileData = scanned;
                result = true;
            } catch {
                // Any failure reports false, and the shown list is left as it was.
                result = false;
            }
            return result;
        }

        private void OnScanCompleted(bool success) {
            if (success) {
                // Clear and AddRange keep the same list instance that the adapter holds, so
                // NotifyDataSetChanged sees the new rows.
                laFileData.Clear();
                laFileData.AddRange(scannedFileData);
                baFileApkData.NotifyDataSetChanged();
            }
        }

        private void OnApkItemClick(object sender, AdapterView.ItemClickEventArgs e) {
            APkFileData item = baFileApkData.GetItem(e.Position) as APkFileData;
            // This is cleared first, so a tap on the message row leaves nothing for
            // OnInstallAnswer to install.
            apkServerApkFileData = null;
            if (item != null) {
                if (item.Type == FileDataType.fddApk) {
                    apkServerApkFileData = item;
                    // Both strings are parsed as System.Version and compared part by part as
                    // numbers, so "2.10" counts as newer than "2.9".
                    Version appVersion = new Version(XPAD.MainActivity.APP_VERSION);
                    Version apkVersion = new Version(apkServerApkFileData.ApkVer);
                    string versionText = XPAD.MainActivity.APP_NAME + StringTable.GetString2(435) + ownerActivity.LocalStrings[ResourceIds.GetInt(165319)] + apkServerApkFileData.ApkVer;
                    // A file older than the running app, for example 2.9 against 2.10, gets the
                    // dialog built from five parts. An equal or newer version gets the second
                    // dialog.
                    if (apkVersion < appVersion) {
                        string title = ownerActivity.LocalStrings[ResourceIds.GetInt(165323)];
                        string[] lines = new string[5];
                        lines[0] = ownerActivity.LocalStrings[ResourceIds.GetInt(165335)];
                        lines[1] = MIRITIA.Core.Common.CR;
                        lines[2] = ownerActivity.LocalStrings[ResourceIds.GetInt(165347)];
                        lines[3] = MIRITIA.Core.Common.CRCR;
                        lines[4] = versionText;
                        MIRITIA.Messages.MessageInformationYesNo(ownerActivity, title, string.Concat(lines), new MIRITIA.Messages.MessageProc(OnInstallAnswer));
                        // This return keeps the second dialog from opening as well.
                        return;
                    }
                    MIRITIA.Messages.MessageInformationYesNo(ownerActivity, ownerActivity.LocalStrings[ResourceIds.GetInt(165359)], ownerActivity.LocalStrings[ResourceIds.GetInt(165363)] + MIRITIA.Core.Common.CRCR + versionText, new MIRITIA.Messages.MessageProc(OnInstallAnswer));
                }
            }
        }

        private void OnInstallAnswer(MIRITIA.Messages.DialogButton answer) {
            // The button value is compared as an integer with a value looked up from ResourceIds.
            if ((int)answer == ResourceIds.GetInt(165367)) {
                if (apkServerApkFileData != null) {
                    // The full path of the chosen file is what gets handed to the installer.
                    AutoUpdate.InstallUpdate(apkServerApkFileData.Info.FullName);
                }
            }
        }

        /// <summary>
        /// Reads rows straight from the list passed to its constructor, so changes to that list
        /// show up after NotifyDataSetChanged.
        /// </summary>
        private class ApkFileAdapter : BaseAdapter<APkFileData> {
            private AboutActivity activity;
            private int layoutResId;
            private Android.Views.View headerView;
            private List<APkFileData> laData;

            public ApkFileAdapter(AboutActivity activity, Context context, int layoutResId, List<APkFileData> data) {
                this.activity = activity;
                this.layoutResId = layoutResId;
                headerView = null;
                laData = data;
            }

            /// <summary>
            /// A row's id is simply its position in the list.
            /// </summary>
            public override long GetItemId(int position) {
                return position;
            }

            public override APkFileData this[int position] {
                get {
                    return laData[position];
                }
            }

            public override int Count {
                get {
                    return laData.Count;
                }
            }

            public override Android.Views.View GetView(int position, Android.Views.View convertView, ViewGroup parent) {
                APkFileData item = (APkFileData)GetItem(position);
                TextView headerText;
                TextView headerFooter;
                // Every message row is drawn with one cached header view, inflated once and
                // refilled with the row's texts on each call.
                if (item.Type == FileDataType.fddMessage) {
                    if (headerView == null) {
                        headerView = activity.LayoutInflater.Inflate(Resource.Layout.header, parent, false) as LinearLayout;
                    }
                    headerText = headerView.FindViewById<TextView>(Resource.Id.header_text);
                    headerFooter = headerView.FindViewById<TextView>(Resource.Id.header_footer);
                    headerText.Text = item.Message1;
                    headerFooter.Text = item.Message2;
                    // A tag of 1 marks the header view so that the APK branch below never recycles
                    // it as an APK row.
                    headerView.Tag = (Java.Lang.Object)1;
                    return headerView;
                }
                Android.Views.View rowView;
                // A recycled view carrying a tag is the header, so a new APK row is inflated
                // instead of reusing it.
                if (convertView == null || convertView.Tag != null) {
                    rowView = activity.LayoutInflater.Inflate(Resource.Layout.largeimageandtext, parent, false) as LinearLayout;
                } else {
                    rowView = convertView;
                }
                // Clearing the tag marks this view as an APK row that later calls may recycle.
                rowView.Tag = null;
                ImageView icon = rowView.FindViewById<ImageView>(Resource.Id.imageView1);
                icon.SetImageResource(Resource.Drawable.icon_apk);
                TextView title = rowView.FindViewById<TextView>(Resource.Id.listTitle);
                title.Text = string.Concat(XPAD.MainActivity.APP_NAME, StringTable.GetString2(435), activity.LocalStrings[JsonToken.versionof], item.ApkVer);
                TextView size = rowView.FindViewById<TextView>(Resource.Id.txtSize);
                size.Text = MIRITIA.Core.Common.FileLengthToString(item.Info.Length);
                TextView date = rowView.FindViewById<TextView>(Resource.Id.txtDate);
                // The date and time of the file's last write, as stored by the scan, are joined by
                // a fixed separator string.
                date.Text = string.Concat(MIRITIA.Core.Common.DateToStringShort(item.ApkDate), StringTable.GetString2(435), MIRITIA.Core.Common.TimeToStringShort(item.ApkDate));
                return rowView;
            }
        }
    }
}
