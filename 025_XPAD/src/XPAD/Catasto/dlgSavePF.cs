/*
 * An Android activity that lists GPS-surveyed points whose names carry a sheet code, lets the user
 * acquire and name new points, and writes the checked points into a SQLite table. On start,
 * RefreshPFPointFeatures fills pfFeauturesList, which is the same collection the PFPointsAdapter
 * shows. The GPS button opens JobSurveyDataActivity, and OnActivityResult stores the returned
 * point in newPoint. AddAcquiredPoint and DoEnterFogliName then ask for a sheet code, which is
 * validated before AddUserData renames and appends the point. The add button runs QuerySaveFoglio
 * as a progress task, and ShowFinalMessage then closes the activity with an Ok result.
 */
using System;
using Android.App;
using Android.Content;
using Android.Database;
using Android.Database.Sqlite;
using Android.Graphics;
using Android.Views;
using Android.Widget;
using Android.OS;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using AndroidMIRITIA = MIRITIA;
using MIRITIA.Components.UI;
using Surveying;
using XPAD.Survey;
using Utils = MIRITIA.Core.Utils; // also the name of a class in MIRITIA.Components.UI


namespace XPAD.Catasto
{
    [Activity(Label = "dlgSavePF")]
    public class dlgSavePF : BaseActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// List adapter over the shared EntityCollection; each item is treated as a TTopoPoint and
        /// shown with its name split into a label and a code.
        /// </summary>
        public class PFPointsAdapter : AdvanceListViewAdapter
        {
            /// <summary>
            /// Caches a row's child views in the row's Tag so recycled rows skip the FindViewById
            /// lookups.
            /// </summary>
            public class ViewHolder : Java.Lang.Object
            {
                public ImageView ico;
                public ImageView icoFlag;
                public TextView lbPointName;
                public TextView lbPointCode;
                public TextView lbCoordN;
                public TextView lbCoordE;
                public TextView lbCoordZ;
                public TextView lbPointN;
                public TextView lbPointE;
                public TextView lbPointZ;
                public CheckBox chDelete;
                public LinearLayout pnlDati;
                public LinearLayout pnlCoord;
                public LinearLayout pnlDist;
                public TextView lbDist;
                public CompassView Compass;
            }

            private BaseActivity			activity;
            private EntityCollection    pointFeatures;
            private CommandLineInvoker							    document;

            public PFPointsAdapter(BaseActivity activity, EntityCollection objects, ListView listView)
                : base(activity, activity, listView, objects, 0, 1)
            {
                this.activity = activity;
                document = MainActivity.AppActivity.Document;
                this.pointFeatures = objects;
            }

            /// <summary>
            /// For a fresh row it inflates MultiSelectListRowDouble, fills a ViewHolder and stores
            /// it in Tag; a recycled convertView reuses its stored holder. Every bind then resets
            /// all the fields it shows, so recycled rows carry no stale text.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View v = base.GetView(position, convertView, parent);

                ViewHolder holder = null;

                if (convertView == null)
                {
                    v = activity.LayoutInflater.Inflate(Resource.Layout.MultiSelectListRowDouble, null);

                    holder = new ViewHolder();
                    holder.ico = v.FindViewById<ImageView>(Resource.Id.image);
                    holder.icoFlag = v.FindViewById<ImageView>(Resource.Id.imgFlag);
                    holder.lbPointName = v.FindViewById<TextView>(Resource.Id.item);
                    holder.lbPointCode = v.FindViewById<TextView>(Resource.Id.item2);
                    holder.lbCoordE = v.FindViewById<TextView>(Resource.Id.lbCoordE);
                    holder.lbCoordN = v.FindViewById<TextView>(Resource.Id.lbCoordN);
                    holder.lbCoordZ = v.FindViewById<TextView>(Resource.Id.lbCoordZ);
                    holder.lbPointE = v.FindViewById<TextView>(Resource.Id.lbPointE);
                    holder.lbPointN = v.FindViewById<TextView>(Resource.Id.lbPointN);
                    holder.lbPointZ = v.FindViewById<TextView>(Resource.Id.lbPointZ);
                    holder.chDelete = v.FindViewById<CheckBox>(Resource.Id.chDelete);
                    holder.pnlDati = v.FindViewById<LinearLayout>(Resource.Id.pnlDati);
                    holder.pnlCoord = v.FindViewById<LinearLayout>(Resource.Id.pnlCoord);
                    holder.pnlDist = v.FindViewById<LinearLayout>(Resource.Id.pnlDist);
                    holder.lbDist = v.FindViewById<TextView>(Resource.Id.lbDist);
                    holder.Compass = v.FindViewById<CompassView>(Resource.Id.CompassView);

                    holder.pnlDati.LayoutParameters = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.FillParent, ViewGroup.LayoutParams.WrapContent);

                    // The checkbox visibility is decided only when a row is inflated, from the
                    // adapter state at that moment; recycled rows keep the visibility they were
                    // created with.
                    if (State == AdapterState.MultiSelect)
                    {
                        holder.chDelete.Visibility = Android.Views.ViewStates.Visible;
                    }

                    v.Tag = holder;
                }
                else
                {
                    v = convertView;
                    holder = (ViewHolder)v.Tag;
                }

                TTopoPoint pointItem = pointFeatures[position] as TTopoPoint;
                // The name is split on '/'. For example, "001.0.084/P12" shows "P12" with an empty
                // code, and "001.0.084/P12/X" shows "P12" with code "X". A name without '/' is
                // shown whole.
                string[] sections = pointItem.PointName.Split((char)'/');

                holder.ico.Visibility = Android.Views.ViewStates.Gone;
                holder.icoFlag.Visibility = Android.Views.ViewStates.Gone;

                if (sections.Length > 1)
                {
                    holder.lbPointName.Text = sections[1];
                }
                else
                {
                    holder.lbPointName.Text = pointItem.PointName;
                }
                holder.lbPointCode.Text = "";
                if (sections.Length > 2)
                {
                    holder.lbPointCode.Text = sections[2];
                }

                // Coordinate and distance panels are always hidden and blanked, so only the name
                // and code are visible in this list.
                holder.pnlCoord.Visibility = Android.Views.ViewStates.Gone;
                holder.pnlDist.Visibility = Android.Views.ViewStates.Gone;
                holder.lbCoordE.Text = "";
                holder.lbCoordN.Text = "";
                holder.lbCoordZ.Text = "";
                holder.lbPointE.Text = "";
                holder.lbPointN.Text = "";
                holder.lbPointZ.Text = "";

                return v;
            }

            public override int Count
            {
                get
                {
                    // Reads the live collection, so items added to pfFeauturesList appear once the
                    // adapter is notified.
                    return pointFeatures.Count;
                }
            }
        }

        /// <summary>
        /// The GPS and blank ids are bottom-bar button positions, checked in OnBarItemClicked;
        /// the Back button, added first, is position 0.
        /// </summary>
        private const short CV_LISTA = 0,
            CV_GPS = 1,
            CV_BLANK = 2,
            BTN_ADD = 1,
            BTN_EDIT = 2;

        private ListView lvCoord;
        private TextView tvNoOps;
        /// <summary>
        /// Holds the sheet code typed in the keyboard dialog; it is built in code rather than found
        /// in the layout.
        /// </summary>
        private PFTextEdit edPFName;

        private CommandLineInvoker document;
        /// <summary>
        /// The single collection shared with pointFeautersAdapter; additions here must be followed
        /// by a notify call to reach the list.
        /// </summary>
        private EntityCollection pfFeauturesList;

        private PFPointsAdapter pointFeautersAdapter;

		/// <summary>
		/// Point returned by the last GPS acquisition, kept between OnActivityResult and
		/// AddUserData, which renames and adds it.
		/// </summary>
		private TTopoPoint newPoint;
        
        public dlgSavePF() : 
		    base(AppBarOptions.None)
		{
		}

		/// <summary>
		/// The layout must be set before InitializeScreen, because that method looks up views in
		/// it.
		/// </summary>
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			SetContentView(Resource.Layout.SavePF);

            InitializeScreen();
		}

        /// <summary>
        /// Positions follow the order of the AddButton calls in InitializeScreen: 0 is Back, 1 the
        /// my-places image (GPS) and 2 the add image, which saves the checked rows.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
			if (sender == BottomBar)
			{
				if (position == 0)
				{
					// Press "<--"
					SetResult(Android.App.Result.Canceled);
					Finish();
				}
				else
				if (position == CV_GPS)
				{
					// Cleared first, so an acquisition that does not return Ok leaves no point
					// from an earlier run.
					newPoint = null;
					Intent newActivity = new Intent(this, typeof(JobSurveyDataActivity));
					// The pfMapping type goes in as the input parameter, and the AcquirePoint
					// request code routes the result back to OnActivityResult.
					newActivity.PutExtra(AndroidMIRITIA.Constants.CV_INPUT_PARM_1, (short)JobSurveyData.TJobItemTypeOrientation.pfMapping);
					StartActivityForResult(newActivity, (int)JobSurveyData.TJobItemAction.AcquirePoint);
				}
				else
				if (position == CV_BLANK)
				{
					TagMultiSelectList();
				}
			}
		}

		/// <summary>
		/// Handles two request codes: a finished GPS acquisition and a finished sheet-code entry.
		/// Non-Ok results from either are ignored.
		/// </summary>
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			if (requestCode == (int)JobSurveyData.TJobItemAction.AcquirePoint)
			{
				if ((int)resultCode == (int)Android.App.Result.Ok)
				{
					// Only the first temporary point is taken, and the temporary list is then
					// emptied so it does not carry over into the next acquisition.
					newPoint = document.Survey.GetTmpTopoPointObj(0);
					document.Survey.ClearTmpTopoPointList();
					AddAcquiredPoint();
				}
			}
			else
			if (requestCode == (int)AndroidMIRITIA.Constants.CV_DATA_ENTRY)
			{
				if ((int)resultCode == (int)Android.App.Result.Ok)
				{
					// Same sheet-code test as RefreshPFPointFeatures: the text must start with
					// "001.0", be at least 7 characters, and have '.' at index 5 and '0' at index
					// 6. For example "001.0.084" passes and "002.0.084" does not.
					if (edPFName.Text.IndexOf("001.0") == 0)
					{
						if (edPFName.Text.Length >= 7)
						{
							if (edPFName.Text[5] == '.')
							{
								if (edPFName.Text[6] == '0')
								{
									// New PF, Add user data entry..
									AddUserData();
									return;
								}
							}
						}
					}

                    // The warning's button callback reopens the code entry, so the user keeps
                    // being asked until a valid code is entered or the keyboard dialog is left
                    // without Ok.
                    Messages.MessageWarningOK(this, "Attenzione", "Il codice foglio deve rispettare lo standard AAA.P.0. (es.: 001.2.084 per il foglio 84 del comune di Ancona)" + AndroidMIRITIA.Core.Common.CRCR +
                                                "/Per il foglio 84 in Provincia", AskUserForFoglio_DialogButtonClicked, false);
				}
			}
		}

		/// <summary>
		/// The document must be set before RefreshPFPointFeatures reads the survey. The list must
		/// be created before the adapter so both hold the same instance. The button order fixes the
		/// positions tested in OnBarItemClicked.
		/// </summary>
		private void InitializeScreen()
		{
            document = MainActivity.AppActivity.Document;

            pfFeauturesList = new EntityCollection();

			AppBar.Title = "Punti foglio";
			BottomBar.AddButton(BottomBarButton.Back);
			BottomBar.AddButtonWithImage(Android.Resource.Drawable.IcMenuMyPlaces);
			BottomBar.AddButtonWithImage(Android.Resource.Drawable.IcMenuAdd);
			BottomBar.RegisterBarListener(this);

			lvCoord = FindViewById<ListView>(Resource.Id.lvCoords);

			tvNoOps = FindViewById<TextView>(Resource.Id.tvNoOps);
			tvNoOps.Text = "Non ci sono punti disponibili.";

            pointFeautersAdapter = new PFPointsAdapter(this, pfFeauturesList, lvCoord);
            // Multi-select is set before the adapter is attached, so rows inflated afterwards show
            // their checkbox and can be checked for saving.
            pointFeautersAdapter.SetMultiSelectMode();
            lvCoord.Adapter = pointFeautersAdapter;

			edPFName = new PFTextEdit(this);

            RefreshPFPointFeatures();
		}

		/// <summary>
		/// Shows the list when it has at least one point; otherwise it shows the "no points"
		/// message.
		/// </summary>
		private void CheckEnabled()
		{
            if (pfFeauturesList.Count > 0)
			{
                tvNoOps.Visibility = Android.Views.ViewStates.Gone;
                lvCoord.Visibility = Android.Views.ViewStates.Visible;
			}
			else
			{
				lvCoord.Visibility = Android.Views.ViewStates.Gone;
                tvNoOps.Visibility = Android.Views.ViewStates.Visible;
			}
		}

		/// <summary>
		/// Appends to pfFeauturesList without clearing it, which matters because InitializeScreen
		/// is its only caller. It scans every survey point and keeps non-rover GPS points that pass
		/// the sheet-code test. GPS points that start with "001.0" but fail the rest of the test
		/// only raise the warning.
		/// </summary>
		private void RefreshPFPointFeatures()
		{
			TTopoPoint tPoint;

			bool someGPSPointsNotShown = false;

            for (int i = 0; i < document.Survey.TopoPoints.Count; i++)
			{
                tPoint = (TTopoPoint)document.Survey.TopoPoints[i];

				// Rover points and points without GPS data are skipped silently, whatever their
				// name.
				if ((tPoint.PointType != XPAD.Survey.TPointType.psRover) && tPoint.GPSData)
				{
					if (tPoint.PointName.IndexOf("001.0") == 0)
					{
						if (tPoint.PointName.Length >= 7)
						{
							// Examples: "001.0.084" is kept. "001.0" is flagged because its length
							// is under 7. "001.01x" is flagged because index 5 is '1'. "002.0.084"
							// is skipped without a warning.
							if ((tPoint.PointName[5] == '.') && (tPoint.PointName[6] == '0'))
							{
								pfFeauturesList.Add((CadEntity)tPoint);
								// The continue skips the flag assignment, so only names that fail
								// after the "001.0" prefix raise the warning.
								continue;
							}
						}
						someGPSPointsNotShown = true;
					}
				}
			}

            pointFeautersAdapter.NotifyDataSetInvalidated();
			CheckEnabled();

			if (someGPSPointsNotShown)
			{
				Messages.MessageWarningOK(this, "Attenzione", "Alcuni punti gps non sono stati mostrati in quanto non rispettano lo standard AAA.P.0. (es.: 001.2.084 per il foglio 84 del comune di Ancona)");
			}
		}

		/// <summary>
		/// Does nothing when no point was returned. A point without GPS data gets a warning.
		/// Otherwise the code field is emptied before the keyboard dialog opens, so the previous
		/// code is not offered again.
		/// </summary>
		private void AddAcquiredPoint()
		{
			if (newPoint != null)
			{
				if (newPoint.GPSData)
				{
					edPFName.Text = "";

					DoEnterFogliName();
				}
				else
				{
					Messages.MessageWarningOK(this, "Attenzione", "La posizione del punto non è stata acquisita con il GPS.");
				}
			}
		}

		/// <summary>
		/// Only reached after the code passed the test in OnActivityResult. An empty code does
		/// nothing, and a code already used by a listed point is rejected.
		/// </summary>
		private void AddUserData()
		{
			if (((TextView)edPFName).Text.Length > 0)
			{
				bool fCedeNotValid = false;
				for (int i = 0; i < pfFeauturesList.Count; i++)
				{
					TTopoPoint pPF = pfFeauturesList[i] as TTopoPoint;
					// Duplicate check compares the code segment (before any '/') of each stored
					// name against the entered code.
					if (pPF.PointName.Split((char)'/')[0] == ((TextView)edPFName).Text)
					{
						fCedeNotValid = true;
						break;
					}
				}

				if (fCedeNotValid)
				{
                    Messages.MessageWarningOK(this, "Attenzione", "Foglio già esistente.");
					return;
				}

                // Prefixes the code to the point's own name, so "P12" with code "001.0.084"
                // becomes "001.0.084/P12". This is the form that GetView and QuerySaveFoglio
                // split.
                newPoint.PointName = ((TextView)edPFName).Text + "/" + newPoint.PointName;
                pfFeauturesList.Add((CadEntity)newPoint);
                pointFeautersAdapter.NotifyDataSetChanged();
				CheckEnabled();
			}
		}

        /// <summary>
        /// With no checked rows nothing happens. Otherwise QuerySaveFoglio is passed as the task's
        /// work and ShowFinalMessage as its completion, which takes the bool that QuerySaveFoglio
        /// returns.
        /// </summary>
        private void TagMultiSelectList()
        {
            if (pointFeautersAdapter.CheckedItems.Count > 0)
            {
                ProgressDialogTask task = new ProgressDialogTask(this, AppBar.Title, "Inserimento dati in corso", QuerySaveFoglio, ShowFinalMessage);
                task.Execute("");
            }
        }

        /// <summary>
        /// Writes every checked point into the table in one transaction and reports progress per
        /// item. It returns true only if the loop and the commit finish without an exception, and
        /// false if the writable database is null.
        /// </summary>
        private bool QuerySaveFoglio(ProgressDialogTaskUpdateProgressProc updateProgressProc, params Java.Lang.String[] file)
        {
            bool retval = false;

            // The database file lives in the app data folder; each item's province is opened from
            // this same path as a separate DBTaf.
            string cataste = MainActivity.AppDataFolder + Constants_Catasto.CV_DBTAF_FILE;

            DBTaf dbTaf = new DBTaf(this, Utils.IsSDCardMounted(), cataste, Constants_Catasto.CV_DBTAF_FILE_TAX);
            ICursor c = null;

            SQLiteDatabase db = dbTaf.WritableDatabase;
            if (db != null)
            {
                DBProvince dbProv = new DBProvince(this);

                try
                {
                    SQLiteDatabase dbp = dbProv.ReadableDatabase;

                    DatabaseUtils.InsertHelper ih = new DatabaseUtils.InsertHelper(db, Constants_Catasto.CV_DBTAF_TABLEPF);
                    TTopoPoint item;
                    DBTaf dbTax = null;
                    ICursor ct = null;
                    string cod_pfoglio, cod_provincia, cod_comune, old_comune, cod_prov_file, cod_prov_db;
                    string[] x;
                    TPFData pfData = null;

                    db.SetLockingEnabled(true);
                    db.BeginTransaction();

                    int pfCount = pointFeautersAdapter.CheckedItems.Count;
                    int r = 0;

                    old_comune = "";
                    // Items are walked from last to first. The progress counter r still counts up
                    // from 1, so four items report 25, 50, 75 and 100.
                    for (int i = pfCount - 1; i >= 0; i--)
                    {
                        r++;

                        item = pointFeautersAdapter.CheckedItems[i] as TTopoPoint;
                        if (item != null)
                        {
                            x = item.PointName.Split((char)'/');
                            // The code before the first '/' is both the lookup key and the value
                            // stored in the row.
                            cod_pfoglio = x[0];

                            CatastoUtils.GetPFData(cod_pfoglio, out cod_comune, out cod_prov_file, out cod_provincia);

                            cod_prov_db = dbProv.GetProvinciaFromCodComune(cod_comune);
                            // A province DBTaf is reopened only when the province changes, so
                            // consecutive items in the same province share one handle; old_comune
                            // holds the province code despite its name.
                            if (cod_prov_db != old_comune)
                            {
                                dbTax = new DBTaf(this, Utils.IsSDCardMounted(), cataste, cod_prov_db);
                                old_comune = cod_prov_db;
                            }

                            // pfData is reset for each item, so an item with no reference row
                            // never reuses the previous item's data.
                            pfData = null;
                            if (dbTax != null)
                            {
                                ct = dbTax.GetPF(cod_pfoglio);
                                if (ct != null)
                                {
                                    if (ct.MoveToFirst())
                                    {
                                        pfData = DBTaf.GetPFDataFromCursor(ct);
                                    }
                                }
                            }

                            // An existing row with this code is updated; otherwise a new row is
                            // inserted.
                            c = dbTaf.GetPF(cod_pfoglio);
                            if (c.Count > 0)
                            {
                                if (c.MoveToFirst())
                                {
                                    int Row = c.GetInt(c.GetColumnIndex(DBTaf.CV_TAFDB_COLUMN__ID));
                                    // Only a positive _id is updated; a row with id 0 or less is
                                    // left unchanged.
                                    if (Row > 0)
                                    {
                                        ContentValues values = new ContentValues();

                                        // The reference fields are overwritten only when the
                                        // province database has a row for this code; the GPS
                                        // position is always updated.
                                        if (pfData != null)
                                        {
                                            values.Put(DBTaf.CV_TAFDB_PF_PART, pfData.Part);
                                            values.Put(DBTaf.CV_TAFDB_PF_DEFCATANTICO, pfData.Desc);
                                            values.Put(DBTaf.CV_TAFDB_PF_ATTCATANTICO, pfData.Att);
                                            values.Put(DBTaf.CV_TAFDB_PF_DEFCATUAT, pfData.DescAlt);
                                            values.Put(DBTaf.CV_TAFDB_PF_ATTCATUAT, pfData.AttAlt);
                                        }

                                        values.Put(DBTaf.CV_TAFDB_PF_LAT, item.PointGPSPosition.Latitude);
                                        values.Put(DBTaf.CV_TAFDB_PF_LON, item.PointGPSPosition.Longitude);
                                        values.Put(DBTaf.CV_TAFDB_PF_HEIGHT, item.PointGPSPosition.Height);

                                        int ris = db.Update(DBTaf.CV_TAFDB_TABLEPF, values, "_id=?", new string[] { Row.ToString() });
                                    }
                                }
                            }
                            else
                            {
                                // New rows take the region, province, comune and code fields from
                                // GetPFData, plus fixed 'N' and 'F' flags.
                                ih.PrepareForInsert();
                                ih.Bind(ih.GetColumnIndex(DBTaf.CV_TAFDB_PF_REGION), cod_comune);
                                ih.Bind(ih.GetColumnIndex(DBTaf.CV_TAFDB_PF_PROVINCE), cod_provincia);
                                ih.Bind(ih.GetColumnIndex(DBTaf.CV_TAFDB_PF_COMUNE), cod_prov_file);

                                ih.Bind(ih.GetColumnIndex(DBTaf.CV_TAFDB_PF_CODTAF), cod_pfoglio);

                                ih.Bind(ih.GetColumnIndex(DBTaf.CV_TAFDB_PF_PALI), 'N');
                                ih.Bind(ih.GetColumnIndex(DBTaf.CV_TAFDB_PF_NATURA), 'F');

                                if (pfData != null)
                                {
                                    ih.Bind(ih.GetColumnIndex(DBTaf.CV_TAFDB_PF_PART), pfData.Part);
                                    ih.Bind(ih.GetColumnIndex(DBTaf.CV_TAFDB_PF_DEFCATANTICO), pfData.Desc);
                                    ih.Bind(ih.GetColumnIndex(DBTaf.CV_TAFDB_PF_ATTCATANTICO), pfData.Att);
                                    ih.Bind(ih.GetColumnIndex(DBTaf.CV_TAFDB_PF_DEFCATUAT), pfData.DescAlt);
                                    ih.Bind(ih.GetColumnIndex(DBTaf.CV_TAFDB_PF_ATTCATUAT), pfData.AttAlt);
                                }
                                else
                                {
                                    // Default values are used when the province database has no
                                    // row for this code.
                                    ih.Bind(ih.GetColumnIndex(DBTaf.CV_TAFDB_PF_PART), Constants_Catasto.CV_PART_DEFAULT);
                                    ih.Bind(ih.GetColumnIndex(DBTaf.CV_TAFDB_PF_DEFCATANTICO), Constants_Catasto.CV_DEFCATA_DEFAULT);
                                    ih.Bind(ih.GetColumnIndex(DBTaf.CV_TAFDB_PF_ATTCATANTICO), Constants_Catasto.CV_ATTCATA_DEFAULT);
                                    ih.Bind(ih.GetColumnIndex(DBTaf.CV_TAFDB_PF_DEFCATUAT), Constants_Catasto.CV_DEFCAUAT_DEFAULT);
                                    ih.Bind(ih.GetColumnIndex(DBTaf.CV_TAFDB_PF_ATTCATUAT), Constants_Catasto.CV_ATTCAUAT_DEFAULT);
                                }

                                ih.Bind(ih.GetColumnIndex(DBTaf.CV_TAFDB_PF_LAT), item.PointGPSPosition.Latitude);
                                ih.Bind(ih.GetColumnIndex(DBTaf.CV_TAFDB_PF_LON), item.PointGPSPosition.Longitude);
                                ih.Bind(ih.GetColumnIndex(DBTaf.CV_TAFDB_PF_HEIGHT), item.PointGPSPosition.Height);

                                long ris = ih.Execute();
                            }
                        }

                        // Progress is computed in float before scaling, because integer division
                        // would give 0 for every item but the last.
                        updateProgressProc((int)(((float)r / pfCount) * 100));
                    }

                    if (ct != null)
                    {
                        ct.Close();
                        ct.Dispose();
                    }

                    if (dbTax != null)
                    {
                        dbTax.Close();
                        dbTax.Dispose();
                    }

                    // Marking the transaction successful before ending it commits every row
                    // written in the loop.
                    if (db.InTransaction())
                    {
                        db.SetTransactionSuccessful();
                        db.EndTransaction();
                    }

                    db.SetLockingEnabled(false);
                    db.Close();

                    retval = true;
                }
                catch
                {
                    retval = false;
                    if (db.InTransaction())
                    {
                        db.EndTransaction();
                    }
                    db.Close();
                }
                finally
                {
                    // Only the last cursor from the loop is still held here; it is closed together
                    // with the main DBTaf on both paths.
                    if (c != null)
                    {
                        c.Close();
                        c.Dispose();
                    }

                    dbTaf.Close();
                    dbTaf.Dispose();
                }
            }
            
            return retval;
        }

        /// <summary>
        /// The toast appears only on success, but the activity always finishes with an Ok result,
        /// even when the save failed.
        /// </summary>
        private void ShowFinalMessage(bool Result)
        {
            if (Result)
            {
                AndroidMIRITIA.Core.Toast.MakeText(this, "Dati acquisiti correttamente", ToastLength.Short).Show();
            }
            SetResult(Android.App.Result.Ok);
            Finish();
        }

		/// <summary>
		/// The keyboard dialog is given edPFName and a prompt before it starts; its CV_DATA_ENTRY
		/// result is validated in OnActivityResult.
		/// </summary>
		private void DoEnterFogliName()
		{
			BaseDlgKeyboardActivity.SetDlgKeyboard("Imposta il codice del foglio", edPFName);

			Intent newActivity = new Intent(this, typeof(BaseDlgKeyboardActivity));
            this.StartActivityForResult(newActivity, AndroidMIRITIA.Constants.CV_DATA_ENTRY);
		}

		/// <summary>
		/// Runs when the invalid-code warning is dismissed and reopens the code entry for another
		/// try.
		/// </summary>
		private void AskUserForFoglio_DialogButtonClicked(AndroidMIRITIA.Messages.DialogButton sender)
		{
			DoEnterFogliName();
		}
    }
}
