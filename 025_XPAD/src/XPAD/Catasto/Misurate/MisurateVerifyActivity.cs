/*
 * Checks each automatically collected distance between two parcel points against the distances
 * stored in per-province database files, lists the matches in a two-level list, lets the user
 * change the tolerance class, and exports the results to a semicolon-separated file. OnCreate
 * reads the parameters, builds the bars and the list, then runs DoTask in a progress task, and
 * DoTaskComplete refreshes the list when it ends. DoTask clears each item's ResultData and refills
 * it through GetTestData, which sets the item's tolerance with GetTollerance and flags each stored
 * distance as in or out of tolerance. ReportAdapter displays the same shared list,
 * MisurateActivity.AppMisurate.lstMisurateAuto, that DoTask writes into. ExportData writes a file
 * and opens a share screen, and OnActivityResult deletes that file when the share screen returns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.Components.UI;
using Surveying;
using Utils = MIRITIA.Core.Utils; // also the name of a class in MIRITIA.Components.UI

namespace XPAD.Catasto.Misurate
{
    /// <summary>
    /// Attività di verifica
    /// </summary>
    [Activity(Label = "Verify")]
    public class MisurateVerifyActivity : BaseActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// Passaggio parametro tipo formula
        /// </summary>
        public const string PARAM_TYPECALC = "_type";

        const short ACTIVITY_VIEWMINIMAP = 100;

        /// <summary>
		/// Pulsanti nella toolbar inferiore
		/// </summary>
		const short BTN_Annulla = 0;
        /// <summary>
        /// These values are compared with the position passed to OnBarItemClicked, so they must
        /// follow the order of the AddButton calls in SetupAppBar: cancel, tolerance list, export.
        /// </summary>
        const short BTN_Tipo = 1;
        const short BTN_Export = 2;

        /// <summary>
		/// Percorso per database dati
		/// </summary>
		private string FOLDERDB = "";

        /// <summary>
        /// Documento contenete le misure
        /// </summary>
        CommandLineInvoker AppState;

        /// <summary>
		/// Tipo di formule di calcolo
		/// </summary>
		TypePFCalc _typeFormule = TypePFCalc.Sezioni;
        /// <summary>
        /// Elenco report
        /// </summary>
        ExpandableListView list;
        /// <summary>
        /// Wraps the very list object that DoTask fills, so new results show only after
        /// DoTaskComplete calls NotifyDataSetChanged.
        /// </summary>
        ReportAdapter adapter;

        public MisurateVerifyActivity()
            : base(MIRITIA.Components.UI.AppBarOptions.None)
        {

        }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            AppState = MainActivity.AppActivity.Document;

            // The calculation type travels as an int extra. When the extra is absent, the Sezioni
            // value is used.
            _typeFormule = (TypePFCalc)(this.Intent.Extras.GetInt(PARAM_TYPECALC, Convert.ToInt32(TypePFCalc.Sezioni)));

            SetContentView(Resource.Layout.MisurateVerifyActivityLayout);

            // GetTestData looks for the province database files in this folder, so it must be set
            // before the first verification task starts.
            FOLDERDB = MainActivity.AppDataFolder + "/databases/";

            SetupAppBar();

            // Starts only after SetupAppBar, because DoTaskComplete relies on the adapter and list
            // fields created there.
            new ProgressDialogTask(
                this,
                "",
                                Language.Get("POSIZIONAMENTO_VERIFICA_IN_CORSO"),
                new ProgressDialogTaskMainProc(DoTask),
                new ProgressDialogTaskCompleteProc(DoTaskComplete),
                false)
                .Execute("");
        }

        /// <summary>
        /// Pressione un pulsante della barra inferiore
        /// </summary>
        public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
        {
            // Only clicks from the bottom bar are handled. Any other sender is ignored.
            if (sender == this.BottomBar)
            {
                switch (position)
                {
                    case BTN_Annulla:
                        {
                            SetResult(Android.App.Result.Canceled);
                            this.Finish();
                        }
                        break;
                    case BTN_Tipo:
                        {
                            string[] lst = {
                                
                                    Language.Get("POSIZIONAMENTO_TOLLERANZA_NORMALE"),
                                    Language.Get("POSIZIONAMENTO_TOLLERANZA_STRETTA"),
                                    Language.Get("POSIZIONAMENTO_TOLLERANZA_EXTRASTRETTA")
                                };
                            
                            // The current TypeTollerance index is preselected. The three strings
                            // are in the same order as the class indexes in GetTollerance (0
                            // normal, 1 strict, 2 extra strict).
                            MIRITIA.Messages.MessagePrompt_List(this, 
                                MIRITIA.Messages.DialogButton.Cancel,
                                Language.Get("TOLLARANZA"), 
                                lst, 
                                MisurateActivity.AppMisurate.TypeTollerance, 
                                TypeChangeToll_MessageEvent);
                        }
                        break;
                    case BTN_Export:
                        {
                            ExportData();
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Ritorno da altra activity
        /// </summary>
        protected override void OnActivityResult(int requestCode, Android.App.Result resultCode, Android.Content.Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);

            // The exported file is removed once the share screen returns, whatever result code it
            // gives, so the file exists only while it is being shared.
            if (requestCode == MisurateActivity.ACTIVITY_EXPORT_VERIFICA) //delete file di verifica
            {
                string file = System.IO.Path.Combine(MainActivity.AppDataFolder, CommandLineInvoker.FILE_DATI_TEST_EXPORT);

                if (System.IO.File.Exists(file))
                {
                    System.IO.File.Delete(file);
                }
            }
        }

        /// <summary>
        /// Inizializzazione toolbar
        /// </summary>
        private void SetupAppBar()
        {
           //top
            this.AppBar.Title = Language.Get("POSIZIONAMENTO_VERIFICA");
            
            //bottom
            BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.Cancel);

            BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.List, Language.Get("TOLLARANZA"));

            BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.Export);

            this.BottomBar.RegisterBarListener(this);

            list = FindViewById<ExpandableListView>(Resource.Id.MisurateVerifyActivityLayout_list);

            // The adapter gets the shared list itself rather than a copy of its items, so the rows
            // reflect every change DoTask makes to it.
            adapter = new ReportAdapter(this, MisurateActivity.AppMisurate.lstMisurateAuto);

            list.SetAdapter(adapter);
        }

        /// <summary>
        /// Pressione pulsante tolleranza
        /// </summary>
        private void TypeChangeToll_MessageEvent(MIRITIA.Messages.DialogButton button, int res)
        {
            // Only Yes applies the choice, and res is the index picked in the list. The whole
            // verification then runs again, because each item's tolerance and each result's
            // in-tolerance flag depend on the class.
            if (button == MIRITIA.Messages.DialogButton.Yes)
            {
                MisurateActivity.AppMisurate.TypeTollerance = res;

                //verifica
                new ProgressDialogTask(
                        this,
                        "",
                                        Language.Get("POSIZIONAMENTO_VERIFICA_IN_CORSO"),
                        new ProgressDialogTaskMainProc(DoTask),
                        new ProgressDialogTaskCompleteProc(DoTaskComplete),
                        false)
                        .Execute("");
            }
        }

        /// <summary>
        /// Calcola tollerarza da utilizzare
        /// </summary>
        private double GetTollerance(double dDist, int type)
        {
            // Tolerance by class, with the index in the order of the tolerance dialog: 0 normal, 1
            // strict, 2 extra strict. Below the threshold it grows with the distance, above it it
            // is fixed. For example, 10 gives 0.34, 0.17 or 0.11. At 50, class 0 gives 0.4, class
            // 1 gives 0.20 and class 2 gives 0.15. At 100 or more, class 2 gives 0.20. Any other
            // index keeps 0.4.
            double val = 0.4;

            if (type == 0)
            {
                if (dDist < 30)
                    val = 0.30 + 0.004 * dDist;
                else
                    val = 0.4;

            }
            else if (type == 1)
            {
                if (dDist < 30)
                    val = 0.15 + 0.002 * dDist;
                else
                    val = 0.20;
            }
            else if (type == 2)
            {
                if (dDist < 100)
                    val = 0.10 + 0.001 * dDist;
                else
                    val = 0.10 + 0.001 * 100;
            }

            return val;


        }

        /// <summary>
        /// Dato un database, ricerca pf e calcola le distanze
        /// </summary>
        void GetTestData(string provincia, MisurataItem misura)
        {
            // An exception while opening or querying a database is swallowed. Results already
            // added for this item stay, and DoTask goes on with the next step.
            try
            {
                // The file is the province name plus ".db3" in FOLDERDB, on external storage when
                // WorkData_ExternalSD is set. If the file is missing, this province adds no
                // results and the item's tolerance is left unchanged.
                if (DBUtils.DataBaseExists(this,
                      MisurateActivity.AppMisurate.WorkData_ExternalSD,
                      FOLDERDB,
                      provincia + ".db3"))
                {
                    // The tolerance is stored on the item before the loop below, because each
                    // stored distance is compared with GetTollerance().
                    double dDist = misura.GetDist();

                    //tollerarza
                    misura.SetTollerance(GetTollerance(dDist, MisurateActivity.AppMisurate.TypeTollerance));

                    //query db
                    DBMisurate db = new DBMisurate(this, MisurateActivity.AppMisurate.WorkData_ExternalSD, FOLDERDB, provincia);

                    // Fetches the stored distances recorded between the two parcel-point codes of
                    // this measurement.
                    List<Distanze> dati = db.FindPF(misura.GetPF1().PF, misura.GetPF2().PF);

                    for (int i = 0; i < dati.Count; i++)
                    {
                        // A match is one whose distance lies within the tolerance. Example: a
                        // measured 52.30 with class 0 gives a tolerance of 0.4. A stored 52.60
                        // differs by 0.30 and is in tolerance, while 52.75 differs by 0.45 and is
                        // out.
                        misura.ResultData.Add(new ResultItem(
                            dati[i].Dist,
                            dati[i].Sq,
                            dati[i].Libretto,
                            (Math.Abs(dati[i].Dist - dDist) <= misura.GetTollerance()) ? true : false));
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Estare solo il codice dell'istat dalla stringa del PF
        /// </summary>
        string GetTestComuneFromPF(string PF)
        {
            // The municipality code returned here is the key that DoTask passes to dbProvince to
            // find the province database.
            return CatastoUtils.ExtractCodComune(PF);
        }

        /// <summary>
        /// Task per thread secondario
        /// </summary>
        bool DoTask(ProgressDialogTaskUpdateProgressProc updateProgress, params Java.Lang.String[] options)
        {
            try
            {
                string strComune, strComune2;

                List<MisurataItem> list = new List<MisurataItem>();

                // The local list shadows the list field. It refers to the shared collection, so
                // the ResultData changes below are exactly what the adapter displays.
                list = MisurateActivity.AppMisurate.lstMisurateAuto;

                int percentage = 0;

                //LOOP
                for (int i = 0; i < list.Count; i++)
                {
                    //pulisci
                    list[i].ResultData.Clear();
                    // Resetting first keeps a re-run after a tolerance change from piling new
                    // results onto the old ones.
                    list[i].NoDataMatch = false;

                    // Items with a zero distance are skipped. They keep an empty ResultData and
                    // NoDataMatch false, so their group has no children and their tolerance is not
                    // recomputed.
                    if (list[i].GetDist() != 0)
                    {
                        // Provisional value. It is settled after both databases have been
                        // searched.
                        list[i].NoDataMatch = true;

                        strComune = GetTestComuneFromPF(list[i].GetPF1().PF);
                        strComune2 = GetTestComuneFromPF(list[i].GetPF2().PF);

                        // GetTestData is called once per province. For a second province it
                        // appends to the same ResultData rather than replacing it.
                        string prov1 = MisurateActivity.AppMisurate.dbProvince.GetProvinciaFromCodComune(strComune);
                        
                        GetTestData(prov1, list[i]);

                        //secondo pf, db diverso
                        if (strComune != strComune2)
                        {
                            string prov2 = MisurateActivity.AppMisurate.dbProvince.GetProvinciaFromCodComune(strComune2);
                            
                            //db diverso
                            if (prov1 != prov2)
                            {
                                GetTestData(prov2, list[i]);
                            }
                        }

                        list[i].NoDataMatch = (list[i].ResultData.Count > 0) ? false : true;

                        // The placeholder row gives the group one child, which the adapter shows
                        // as the "no similar measures" row. ExportData writes it out as a zero
                        // distance and an empty booklet value.
                        if (list[i].NoDataMatch)
                            list[i].ResultData.Add(new ResultItem(0.0, 0.0, "", false)); //nessun risultato
                    }

                    // Integer progress over the whole list. With 3 items the steps are 33, 66 and
                    // 100. The loop body runs only when Count is above zero, so the division is
                    // never by zero.
                    percentage = (int)((100 * (i + 1)) / list.Count);

                    updateProgress(percentage);
                }

                return true;
            }
            catch
            {
                // Any exception stops the loop at the current item. DoTaskComplete ignores the
                // result and refreshes the list anyway.
                return false;
            }
        }

        /// <summary>
        /// Thread secondario finito
        /// </summary>
        void DoTaskComplete(bool result)
        {
            adapter.NotifyDataSetChanged();

            if (adapter.GroupCount > 0)
            {
                // Only the first group is opened automatically, and only if there is at least one.
                bool b = list.ExpandGroup(0);
            }
        }

        /// <summary>
        /// Esporta dati
        /// </summary>
        void ExportData()
        {
            try
            {
                System.Text.StringBuilder strExport = new System.Text.StringBuilder();

                // A child row starts with an empty field, so its four values fall under the second
                // to fifth header columns instead of under the pair-of-points column.
                string strFormat = "{0};{1};{2};{3};{4}",
                            strFormatChild = ";{0};{1};{2};{3}";

                strExport.AppendLine(string.Format(
                strFormat, 
                Language.Get("CATASTO_TOLL_DIST_ORIGINE"),
                Language.Get("CATASTO_TOLL_PF"),
                Language.Get("TOLLARANZA"),
                Language.Get("CATASTO_TOLL_TOLL"),
                ""));

                for (int i = 0; i < adapter.GroupCount; ++i)
                {
                    MisurataItem item = adapter.GetGroup(i) as MisurataItem;

                    // Group row: the two point codes joined by "-", the measured distance, the
                    // tolerance, and the verification flag.
                    strExport.AppendLine(string.Format(strFormat, item.GetPF1().PF + "-" + item.GetPF2().PF, AppState.Formatting.FormatName(item.GetDist()), AppState.Formatting.FormatName(item.GetTollerance()), MIRITIA.Core.Common.BooleanToString(item.IsVerify), ""));

                    int nChild = adapter.GetChildrenCount(i);

                    for (int j = 0; j < nChild; ++j)
                    {
                        ResultItem r = adapter.GetChild(i, j) as ResultItem;

                        // Child row: stored distance, Sqm (formatted with the extra true
                        // argument), booklet, and the in-tolerance flag.
                        strExport.AppendLine(string.Format(strFormatChild, AppState.Formatting.FormatName(r.Dist), AppState.Formatting.FormatName(r.Sqm, true), r.Libretto, MIRITIA.Core.Common.BooleanToString(r.InTollerance)));
                    }

                    // A blank line separates each group from the next.
                    strExport.AppendLine("");
                }

                // The file is written and shared only when the card is mounted. Otherwise the
                // export ends without any message.
                if (Utils.IsSDCardMounted())
                {
                    string sdFolder = MainActivity.AppDataFolder;

                    string fileOut = System.IO.Path.Combine(sdFolder, CommandLineInvoker.FILE_DATI_TEST_EXPORT);

                    // Append is false, so each export overwrites the previous file at the same
                    // path.
                    StreamWriter outStream = new StreamWriter(fileOut, false, System.Text.Encoding.ASCII);

                    outStream.Write(strExport.ToString());

                    outStream.Flush();
                    outStream.Close();

                    Intent t = new Intent(this, typeof(XPAD.ImportExport.ShareFileActivity2));

                    t.PutExtra(XPAD.ImportExport.ShareFileActivity2.PARAM_SHARE_FILE, new string[] { fileOut });
                    t.PutExtra(XPAD.ImportExport.ShareFileActivity2.PARAM_SHARE_TITLE, Language.Get("IMP_EXP_EXT"));

                    // This request code is the one OnActivityResult checks before deleting the
                    // exported file.
                    StartActivityForResult(t, MisurateActivity.ACTIVITY_EXPORT_VERIFICA);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Struttura 2 livello
        /// </summary>
        public class ReportAdapter : BaseExpandableListAdapter
        {
            /// <summary>
            /// ColumnLabels holds the activity, which supplies the layout inflater, the drawables
            /// and the AppState formatting settings. ReportStyles holds the shared list of
            /// measurements.
            /// </summary>
            MisurateVerifyActivity ColumnLabels;
            List<MisurataItem> ReportStyles;

            public ReportAdapter(MisurateVerifyActivity context, List<MisurataItem> report)
            {
                this.ColumnLabels = context;
                this.ReportStyles = report;
            }

            public override Java.Lang.Object GetChild(int groupPosition, int childPosition)
            {
                // Children are the ResultItem entries of a measurement, in the order DoTask added
                // them.
                return ReportStyles[groupPosition].ResultData[childPosition];
            }

            public override long GetChildId(int groupPosition, int childPosition)
            {
                return childPosition;
            }

            /// <summary>
            /// A fresh view is inflated every time instead of reusing convertView, because two
            /// different row layouts are used here and a recycled view could be of the wrong kind.
            /// </summary>
            public override View GetChildView(int groupPosition, int childPosition, bool isLastChild, View convertView, ViewGroup parent)
            {
                try
                {
                    ResultItem item = (ResultItem)GetChild(groupPosition, childPosition);

                    MisurataItem misura = (MisurataItem)GetGroup(groupPosition);

                    // A NoDataMatch group holds only the placeholder child, so its value fields
                    // are never displayed.
                    if (misura.NoDataMatch == true)
                    {

                        LayoutInflater inflater = (LayoutInflater)ColumnLabels.GetSystemService(Context.LayoutInflaterService);
                        convertView = inflater.Inflate(Resource.Layout.MisurateRowNoDati, null);

                        TextView txtLibretto = (TextView)convertView.FindViewById(Resource.Id.colLibretto);

                        txtLibretto.Text = Language.Get("CATASTO_NO_MISURE_SIMILI");
                    }
                    else
                    {

                        LayoutInflater inflater = (LayoutInflater)ColumnLabels.GetSystemService(Context.LayoutInflaterService);
                        convertView = inflater.Inflate(Resource.Layout.MisurateRow, null);

                        TextView txtDist = (TextView)convertView.FindViewById(Resource.Id.colDist),
                        txtSq = (TextView)convertView.FindViewById(Resource.Id.colSq),
                        txtLibretto = (TextView)convertView.FindViewById(Resource.Id.colLibretto);

                        ImageView imgColorLbl = (ImageView)convertView.FindViewById(Resource.Id.rowResult_colorCenter);

                        txtDist.Text = MIRITIA.Core.Maths.DistanceToString(item.Dist, ColumnLabels.AppState.Formatting.DistanceSettings.Unit, (int)ColumnLabels.AppState.Formatting.PrecisionSettings.Decimals, true);
                        txtSq.Text = MIRITIA.Core.Maths.DistanceToString(item.Sqm, ColumnLabels.AppState.Formatting.DistanceSettings.Unit, (int)ColumnLabels.AppState.Formatting.PrecisionSettings.Decimals, true);
                        txtLibretto.Text = item.Libretto;

                        Drawable drwColor = null;
                        // The circle icon shows whether this stored distance lies within the
                        // measurement's tolerance.
                        if (item.InTollerance)
                            drwColor = ColumnLabels.Resources.GetDrawable(Resource.Drawable.circle_INSIDE);
                        else
                            drwColor = ColumnLabels.Resources.GetDrawable(Resource.Drawable.circle_OUTSIDE);

                        imgColorLbl.SetImageDrawable(drwColor);
                    }
                }
                catch
                {
                }

                return convertView;
            }

            public override int GetChildrenCount(int groupPosition)
            {
                return ReportStyles[groupPosition].ResultData.Count;
            }

            public override Java.Lang.Object GetGroup(int groupPosition)
            {
                return ReportStyles[groupPosition];
            }

            public override int GroupCount
            {
                get { return ReportStyles.Count; }
            }

            public override long GetGroupId(int groupPosition)
            {
                return groupPosition;
            }

            public override View GetGroupView(int groupPosition, bool isExpanded, View convertView, ViewGroup parent)
            {
                try
                {
                    MisurataItem item = (MisurataItem)GetGroup(groupPosition);

                    // Group rows use a single layout, so a recycled convertView can be reused and
                    // only the texts and icon are reset.
                    if (convertView == null)
                    {
                        LayoutInflater inflater = (LayoutInflater)ColumnLabels.GetSystemService(Context.LayoutInflaterService);
                        convertView = inflater.Inflate(Resource.Layout.MisurateVerifyRow, null);
                    }

                    ImageView imgColorLbl = (ImageView)convertView.FindViewById(Resource.Id.rowResult_colorCenter);

                    TextView txtPf1 = (TextView)convertView.FindViewById(Resource.Id.colPf1),
                    txtPf2 = (TextView)convertView.FindViewById(Resource.Id.colPf2),
                    txtMis = (TextView)convertView.FindViewById(Resource.Id.colDist),
                    txtTol = (TextView)convertView.FindViewById(Resource.Id.colTollerance);

                    txtPf1.Text = item.GetPF1().PF;
                    txtPf2.Text = item.GetPF2().PF;
                    txtMis.Text = MIRITIA.Core.Maths.DistanceToString(item.GetDist(), ColumnLabels.AppState.Formatting.DistanceSettings.Unit, (int)ColumnLabels.AppState.Formatting.PrecisionSettings.Decimals, true);
                    txtTol.Text = MIRITIA.Core.Maths.DistanceToString(item.GetTollerance(), ColumnLabels.AppState.Formatting.DistanceSettings.Unit, (int)ColumnLabels.AppState.Formatting.PrecisionSettings.Decimals, true);

                    Drawable drwColor = null;
                    // A green or red square shows the item's IsVerify flag, and ExportData writes
                    // the same flag.
                    if (item.IsVerify)
                        drwColor = ColumnLabels.Resources.GetDrawable(Resource.Drawable.Square_Green);
                    else
                        drwColor = ColumnLabels.Resources.GetDrawable(Resource.Drawable.Square_Red);

                    imgColorLbl.SetImageDrawable(drwColor);
                }
                catch
                {
                }

                return convertView;
            }

            public override bool HasStableIds
            {
                // IDs are the group and child positions returned by GetGroupId and GetChildId.
                get { return true; }
            }

            public override bool IsChildSelectable(int groupPosition, int childPosition)
            {
                // Result rows are display-only and cannot be selected.
                return false;
            }
        }
    }
}
