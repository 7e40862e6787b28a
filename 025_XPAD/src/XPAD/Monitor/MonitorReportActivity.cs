/*
 * Shows the report log of either the GPS or the TPS monitor as a list, last written entry first,
 * and lets the user share it. MonitorReportActivity takes the log path from the monitor picked by
 * an intent extra. It copies the log to a Report.txt file in the same folder and parses that copy
 * inside a WaitingDialogTask. The parsed entries go to ReportListAdapter through a list that both
 * classes hold. Sharing sends the copy rather than the live log, and the copy is deleted when the
 * activity is destroyed.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using Android.Runtime;
using Android.Views;
using Android.Views.Animations;
using Android.Widget;
using Android.Text;

using MIRITIA;
using MIRITIA.Dialogs;
using MIRITIA.Monitor;
using MIRITIA.Components.UI;

namespace XPAD.Monitor
{
	/// <summary>
	/// Full-screen viewer for a monitor report log. It is its own bottom-bar listener, so the bar's
	/// button positions drive every user action.
	/// </summary>
	[Activity(Label = "ReportActivity")]
	public class MonitorReportActivity : BaseActivity, ToolBar.IOnBarListener
    {
        #region Constants

        /// <summary>
        /// Intent extra key chosen by the caller. True, or a missing extra, selects the GPS
        /// monitor; false selects the TPS monitor.
        /// </summary>
        public const string PARAM_MONITORGPS = "_monitorGPS";
        /// <summary>
        /// Name of the working copy of the log. It is created next to the original log, so the two
        /// share a directory.
        /// </summary>
        private const string PARAM_REPORT_FILENAME = "Report.txt";

        #endregion
        #region Declarations

        /// <summary>
        /// These values are bar positions, not ids. They match only because InitDataApp adds the
        /// close, upload and email buttons in exactly this order.
        /// </summary>
        private const short MENU_ITEM_BTN_CLOSE = 0;
        private const short MENU_ITEM_BTN_EXPORT = 1;
        private const short MENU_ITEM_BTN_SEND_EMAIL = 2;

        private ListView _reportLogListView;
        private ReportListAdapter _reportListAdapter;
        /// <summary>
        /// The one list instance the adapter keeps a reference to. LoadDatas refills it in place
        /// and never replaces it.
        /// </summary>
        private List<ReportLogData> _reportLogDataList;
        private string _reportLogFileName;
        /// <summary>
        /// Path of the working copy. It is empty until a log has been found, and it is the file
        /// that is shared and later deleted.
        /// </summary>
        private string _reportFileName;
        private bool _monitorGPS = true;
        /// <summary>
        /// Localized strings indexed by position: 0 is the title, 1 the waiting message, 2 the mail
        /// subject, 3 the chooser title and 4 the mail body.
        /// </summary>
        private string[] CellLabels;

        #endregion

        public MonitorReportActivity() : base(AppBarOptions.None)
        {
        }

        protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

            // The labels must be loaded before InitDataApp runs, because it sets the title from
            // CellLabels[0].
            this.CellLabels = LanguageManager.LoadStrings("ReportActivityMessages");

            this._monitorGPS = this.Intent.GetBooleanExtra(PARAM_MONITORGPS, true);

			// The layout must be set before InitDataApp, which looks up the list view with
			// FindViewById.
			this.SetContentView(Resource.Layout.MonitorReport);

            this.InitDataApp();
        }

        public void OnBarItemClicked(ToolBar sender, int position)
        {
            // Only the bottom bar is handled; clicks from any other toolbar are ignored.
            if (sender == this.BottomBar)
            {
                switch (position)
                {
                    case MENU_ITEM_BTN_CLOSE:
                        this.SetResult(Result.Ok);
                        this.Finish();
                        break;
                    // The upload button does not export anything here. It re-copies and re-parses
                    // the log, so the list picks up entries written since the last load.
                    case MENU_ITEM_BTN_EXPORT:
                        this.LoadDatas();
                        break;
                    case MENU_ITEM_BTN_SEND_EMAIL:
                        this.ExportReport();
                        break;
                }
            }
        }

        /// <summary>
        /// Removes the working copy so it does not outlive the screen. The original log is never
        /// touched.
        /// </summary>
        protected override void OnDestroy()
        {
            base.OnDestroy();

            if (File.Exists(this._reportFileName))
            {
                File.Delete(this._reportFileName);
            }
        }
        
        /// <summary>
        /// Binds the chosen monitor to this activity, builds the bars, and then starts the first
        /// load.
        /// </summary>
        private void InitDataApp()
        {
            if (this._monitorGPS == true)
            {
                // The monitor is given this activity as its current context before its report path
                // is read.
                MainActivity.AppActivity.MonitorGPS.UpdateContext(this);
                this._reportLogFileName = MainActivity.AppActivity.MonitorGPS.Report.ReportLogFileName;
            }
            else
            {
                MainActivity.AppActivity.MonitorTPS.UpdateContext(this);
                this._reportLogFileName = MainActivity.AppActivity.MonitorTPS.Report.ReportLogFileName;
            }

            // The copy path is set here if the log exists when the screen opens. Otherwise it
            // stays empty until a load finds the log.
            this._reportFileName = "";
            // If the log is missing at open time the list stays empty. Each later reload checks
            // for the log again.
            if (File.Exists(this._reportLogFileName) == true)
            {
                this._reportFileName = Path.Combine(Path.GetDirectoryName(this._reportLogFileName), PARAM_REPORT_FILENAME);
            }

            this._reportLogDataList = new List<ReportLogData>();

            this.AppBar.Title = this.CellLabels[0];
            this.BottomBar.AddButtonWithImage(Resource.Drawable.close, GetString(Resource.String.closeStr));
            this.BottomBar.AddButtonWithImage(Resource.Drawable.upload, GetString(Resource.String.export));
            this.BottomBar.AddButtonWithImage(Resource.Drawable.email, GetString(Resource.String.export_email));
            this.BottomBar.RegisterBarListener(this);

            this._reportLogListView = FindViewById<ListView>(Resource.Id.report_log_list);

            // The first load runs only after the list view has been found, because the completion
            // step assigns the adapter to it.
            this.LoadDatas();
        }

        private void LoadDatas()
        {
            // With no log file, nothing happens and the current list is kept as it is.
            if (File.Exists(this._reportLogFileName))
            {
                // Results are collected in a separate list and only moved into the shared list
                // when the task completes. This way the adapter never sees a half-filled list.
                List<ReportLogData> loadedList = new List<ReportLogData>();
                WaitingDialogTask wTask = new WaitingDialogTask(this, this.AppBar.Title, this.CellLabels[1],
                                                                //Main procedure
                                                                (WaitingDialogTaskUpdateMessage wUpdMsg, Java.Lang.String[] parms) =>
                                                                {
                                                                    // Checked again inside the task because the log may
                                                                    // have disappeared after the outer check. Returning
                                                                    // false makes the completion step leave the list
                                                                    // unchanged.
                                                                    if (File.Exists(this._reportLogFileName) == false)
                                                                    {
                                                                        return false;
                                                                    }

                                                                    // Covers a log that was created after the screen
                                                                    // opened, when InitDataApp left the copy path empty.
                                                                    if (string.IsNullOrEmpty(this._reportFileName))
                                                                    {
                                                                        this._reportFileName = Path.Combine(Path.GetDirectoryName(this._reportLogFileName), PARAM_REPORT_FILENAME);
                                                                    }

                                                                    // crea un file temporaneo dal file principale
                                                                    File.Copy(this._reportLogFileName, this._reportFileName, true);

                                                                    // leggo il file temporaneo. l'originale rimane intoccabile
                                                                    StreamReader sr = new StreamReader(this._reportFileName);
                                                                    string line;
                                                                    line = sr.ReadLine();
                                                                    loadedList.Clear();
                                                                    // Reading stops at end of file or at the first empty
                                                                    // line. Any entries after a blank line are never
                                                                    // shown.
                                                                    while ((line != null) && (line.Length > 0))
                                                                    {
                                                                        string str = line;
                                                                        string[] values;

                                                                        values = str.Split(new char[] { (char)ReportLogData.TOKEN_SEPARATOR });
                                                                        // Lines with fewer than three tokens are skipped.
                                                                        // Extra tokens beyond the ones indexed by
                                                                        // ReportLogDataTokenPos are ignored.
                                                                        if (values.Length >= 3)
                                                                        {
                                                                            ReportLogType type;

                                                                            // The type match ignores case, and any text that
                                                                            // does not match defaults to Information. For
                                                                            // example, "warning" becomes Warning and "debug"
                                                                            // becomes Information.
                                                                            type = ReportLogType.Information;
                                                                            if (values[(short)ReportLogDataTokenPos.Type].ToUpper() == ReportLogType.Information.ToString().ToUpper())
                                                                            {
                                                                                type = ReportLogType.Information;
                                                                            }
                                                                            else if (values[(short)ReportLogDataTokenPos.Type].ToUpper() == ReportLogType.Warning.ToString().ToUpper())
                                                                            {
                                                                                type = ReportLogType.Warning;
                                                                            }
                                                                            else if (values[(short)ReportLogDataTokenPos.Type].ToUpper() == ReportLogType.Error.ToString().ToUpper())
                                                                            {
                                                                                type = ReportLogType.Error;
                                                                            }

                                                                            // The time token is converted with
                                                                            // Convert.ToDateTime, so its text must be in a date
                                                                            // format the current culture can parse.
                                                                            ReportLogData rLogData = new ReportLogData(Convert.ToDateTime(values[(short)ReportLogDataTokenPos.Time]),
                                                                                type,
                                                                                values[(short)ReportLogDataTokenPos.Message]);
                                                                            // Inserting at the front reverses the file order. A
                                                                            // log written A, B, C is shown as C, B, A.
                                                                            loadedList.Insert(0, rLogData);
                                                                        }

                                                                        line = sr.ReadLine();
                                                                    }

                                                                    return true;
                                                                },
                                                                // Complete procedure
                                                                (bool result) =>
                                                                {
                                                                    // On success the shared list is cleared and refilled
                                                                    // rather than replaced, because the adapter holds a
                                                                    // reference to it.
                                                                    if (result == true)
                                                                    {
                                                                        this._reportLogDataList.Clear();
                                                                        this._reportLogDataList.AddRange(loadedList);
                                                                        // The adapter is created on the first successful
                                                                        // load. Later loads only tell it that the data
                                                                        // changed.
                                                                        if (this._reportListAdapter == null)
                                                                        {
                                                                            this._reportListAdapter = new ReportListAdapter(this, this._reportLogDataList);
                                                                            this._reportLogListView.Adapter = this._reportListAdapter;
                                                                        }
                                                                        else
                                                                        {
                                                                            this._reportListAdapter.NotifyDataSetChanged();
                                                                        }
                                                                    }
                                                                });
                // The argument is passed to the task; the main procedure shown reads only the log
                // paths.
                wTask.Execute("");
            }
        }

        /// <summary>
        /// Shares the working copy as a text/csv attachment through the system chooser. Nothing
        /// happens until a load has produced the copy.
        /// </summary>
        private void ExportReport()
        {
            if (File.Exists(this._reportFileName) == true)
            {
                Intent intent = new Intent(Intent.ActionSend);
                intent.SetType("text/csv");
                intent.PutExtra(Intent.ExtraSubject, this.CellLabels[2]);
                intent.PutExtra(Intent.ExtraText, this.CellLabels[4]);
                intent.PutExtra(Intent.ExtraStream, Android.Net.Uri.Parse("file://" + this._reportFileName));
                StartActivity(Intent.CreateChooser(intent, this.CellLabels[3]));
            }
        }
    }

    /// <summary>
    /// Adapter that shows ReportLogData entries. It reads the list passed in at construction, so
    /// changes made by the activity appear after NotifyDataSetChanged.
    /// </summary>
    public class ReportListAdapter : BaseAdapter<ReportLogData>
    {
        #region Declarations

		Context _context;
        List<ReportLogData> _items;

        #endregion

        public ReportListAdapter(Context context, List<ReportLogData> objects)
        {
			_context = context;
            _items = objects;
        }

        #region Overrides

        /// <summary>
        /// The id is just the row position, so ids are not stable across reloads that add entries
        /// at the front.
        /// </summary>
        public override long GetItemId(int position)
        {
            return position;
        }

        public override ReportLogData this[int position]
        {
            get { return _items[position]; }
        }

        public override int Count
        {
            get { return _items.Count; }
        }
      
        public override View GetView(int position, View convertView, ViewGroup parent)
        {
            View view;

            // A recycled view is reused only if its Tag is null. Otherwise, or when there is none,
            // a new row is inflated from MonitorReport_Item.
            if ((convertView == null) || (convertView.Tag != null))
            {
                view = ((Activity)this._context).LayoutInflater.Inflate(Resource.Layout.MonitorReport_Item, parent, false) as LinearLayout;
            }
            else
            {
                view = convertView;
            }

            if (view != null)
            {
                try
                {
                    ImageView imgVIco = view.FindViewById<ImageView>(Resource.Id.monitor_report_img);
                    TextView ltText1 = view.FindViewById<TextView>(Resource.Id.monitor_report_lt1);
                    TextView ltText2 = view.FindViewById<TextView>(Resource.Id.monitor_report_lt2);
                    TextView ltText3 = view.FindViewById<TextView>(Resource.Id.monitor_report_lt3);

                    // The row's item is obtained through the base adapter's GetItem for this
                    // position.
                    ReportLogData item = (ReportLogData)base.GetItem(position);
                    if (item != null)
                    {
                        // Errors get the error icon, warnings the warning icon, and every other
                        // type, Information included, gets the ok icon.
                        if (item.Type == ReportLogType.Error || item.Type == ReportLogType.Error)
                        {
                            imgVIco.SetImageResource(Resource.Drawable.mini_report_error);
                        }
                        else if (item.Type == ReportLogType.Warning)
                        {
                            imgVIco.SetImageResource(Resource.Drawable.mini_report_warn);
                        }
                        else
                        {
                            imgVIco.SetImageResource(Resource.Drawable.mini_report_ok);
                        }
                        // The first line shows the short date followed by the long time of the
                        // entry.
                        ltText1.Text = MIRITIA.Core.Common.DateToStringShort(item.LogTime) + " " + MIRITIA.Core.Common.TimeToStringLong(item.LogTime).ToString();
                        // The second line is always cleared, so a reused row never keeps text from
                        // an earlier item.
                        ltText2.Text = "";
                        ltText3.Text = item.Message;
                    }
                }
                catch
                {
                }
            }

            return view;
        }

        #endregion
    }
}
