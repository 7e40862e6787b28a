/*
 * Shows a list of provinces for one of two archive kinds, Misurate or Fiduciali, and lets the user
 * download, re-import or delete each province's data. The mode and the archive kind arrive as
 * short extras on the intent. A Download-mode screen opens a second instance of itself in Select
 * mode, and when that returns, the first screen refreshes its list. Tapping a province opens
 * dialogs that lead to DownloadAndUnzipFileFromURL, an AsyncTask that fetches a zip and extracts
 * it into appDataPath, or takes a local file, then parses its fixed-width lines into a
 * per-province SQLite database. FArr and the list's Tag carry the candidate files and the tapped
 * position from the dialogs to the later callbacks.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Java.Util.Zip;

using Javax.Net.Ssl;

using Android.App;
using Android.OS;
using Android.Database;
using Android.Database.Sqlite;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Graphics;



using MIRITIA;
using MIRITIA.Core;
using MIRITIA.GMaps;
using MIRITIA.GMaps.WMS;
using MIRITIA.Components.UI;

using Surveying;

using static MIRITIA.Core.Common;

using ProgressDialogStyle = Android.App.ProgressDialogStyle;

using InputTypes = Android.Text.InputTypes;
using Utils = MIRITIA.Core.Utils; // also the name of a class in MIRITIA.Components.UI


namespace XPAD.Catasto
{
	[Activity(Label = "Province")]
	public class ProvinceActivity : BaseActivity, ToolBar.IOnBarListener
	{
		// The styles of MIRITIA.Core.Common (the name is also the type's, which the usings bring in too).
		static StyleManager StyleManager { get { return Common.StyleManager; } }
		/// <summary>
		/// URL templates: {0} receives the upper-cased Sigla of the province. In the new templates
		/// a literal "1" follows the placeholder, so a Sigla of "to" is formatted as "TO1".
		/// </summary>
		const String archDistURL = @"http://wwwt.agenziaentrate.gov.it/servizi/UfficiProvinciali/Province/{0}/dist.zip";
		const String nuovoArchDistURL = @"https://www1.agenziaentrate.gov.it/servizi/TafDis/download.php?&tipofile=DIST&iduff={0}1";

		const String archTafURL = @"http://wwwt.agenziaentrate.gov.it/servizi/UfficiProvinciali/Province/{0}/taf.zip";
		const String nuovoArchTafURL = @"https://www1.agenziaentrate.gov.it/servizi/TafDis/download.php?&tipofile=TAF&iduff={0}1";

		const short C_MODE_DOWNLOAD = 0;
		const short C_MODE_SELECT = 1;
		const short C_MAX_LIST = 100;

		/// <summary>
		/// Intent extra keys. Both are written and read as short values, and OnCreate falls back to
		/// Download and Misurate when an extra is absent.
		/// </summary>
		public const String PARAM_MODE = "_mode";
		public const String PARAM_ARCHTYPE = "_archType";

		/// <summary>
		/// Subfolders appended to MainActivity.AppDataFolder to form appDataPath, one per archive
		/// kind.
		/// </summary>
		public const String DBMISURATE_PATH = "Misurate/";
        public const String DBFIDUCIALI_PATH = "Fiduciali/";


        private List<Provincia> FProvincie = null;
        private LinearLayout pnlSearch = null;
        private ListView pnlList;
        private ProvinceAdapter FAdapter;
        private PanelTextInput pnlText;
		private TextView pnlNoData;
		private bool FSearchVisible;
		 
		/// <summary>
		/// Set once in OnCreate from the intent. It decides the bottom-bar labels, the adapter's
		/// delete options, the toolbar behaviour and which database and URL every later step uses.
		/// </summary>
		private ProvinceActivityMode FProvinceMode;
		private ProvinceArchType FArchiveType;
        /// <summary>
        /// Local archive paths found for the tapped province. They are filled in OnListItemClick
        /// and read later by SelectLocalFileMisurate, SelectLocalFileFiduciali and
        /// OnLocalFileSelected, which run from dialog callbacks.
        /// </summary>
        private String[] FArr = null;
        /// <summary>
        /// Folder where archives are extracted and the province databases live. The background task
        /// reads it through its FContext reference.
        /// </summary>
        internal String appDataPath = "";

        public ProvinceActivity()
              : base(AppBarOptions.None)
        {
            
        }

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			// The extras are read before SetContentView and InitBottomBar because both the bar
			// labels and the list query depend on them.
			FProvinceMode = (ProvinceActivityMode)Intent.GetShortExtra(PARAM_MODE, (short)ProvinceActivityMode.Download);
			FArchiveType = (ProvinceArchType)Intent.GetShortExtra(PARAM_ARCHTYPE, (short)ProvinceArchType.Misurate);

			SetContentView(Resource.Layout.ProvinceActivity);

			// Any other archive kind leaves appDataPath empty.
			if (FArchiveType == ProvinceArchType.Misurate) { appDataPath = MainActivity.AppDataFolder + DBMISURATE_PATH; }
            else if (FArchiveType == ProvinceArchType.Fiduciali) { appDataPath = MainActivity.AppDataFolder + DBFIDUCIALI_PATH; }
            
            // Starts empty so that code reading FArr before a province is tapped sees a length of
            // zero rather than null.
            FArr = new String[0];

            pnlNoData = FindViewById<TextView>(Resource.Id.province_no_data);
			pnlList = FindViewById<ListView>(Resource.Id.province_list);
            pnlSearch = FindViewById<LinearLayout>(Resource.Id.province_pnlSearch);
            // The search panel starts hidden, matching FSearchVisible's default of false.
            // ShowSearchPanel toggles the two together.
            pnlSearch.Visibility = ViewStates.Gone;
			pnlText = FindViewById<PanelTextInput>(Resource.Id.panlFilter);
			// Typed filter text is forced to upper case. FilterTextChanged then re-filters the
			// list on every keystroke.
			pnlText.EditComponent.SetUpperCaseEdit();	
            ((TextView)pnlText.EditComponent).TextChanged += FilterTextChanged;
            InitBottomBar();
		}

		#region "Gestione toolbar"
		public void OnBarItemClicked(ToolBar sender, int position)
		{
			// Only the bottom bar's buttons are handled here. Positions follow the order of the
			// buttons added in InitBottomBar: 0 is Search and 1 is Province.
			if (sender != BottomBar) { return; }

			switch (position) 
			{
				case 0:
					// In Download mode this button closes the screen with Ok. In Select mode it
					// first closes an open search panel, and only a second press finishes the
					// activity.
					if (FProvinceMode == ProvinceActivityMode.Download) 
					{
						SetResult(Result.Ok);
						Finish(); 
					}
					else if (FSearchVisible) { ShowSearchPanel(); }
					else 
                    {
						SetResult(Result.Ok);
						Finish(); 
					}
					break;

				// Provincia
				case 1:
					// In Download mode this opens a second ProvinceActivity in Select mode for the
					// same archive kind. Request code 1 is what OnActivityResult checks before it
					// reloads the list.
					if (FProvinceMode == ProvinceActivityMode.Download) 
					{
						Intent intent = new Intent(this, typeof(ProvinceActivity));					
						intent.PutExtra(PARAM_MODE, (short)ProvinceActivityMode.Select);
						intent.PutExtra(PARAM_ARCHTYPE, (short)FArchiveType);
						StartActivityForResult(intent, 1);
					}
					else { ShowSearchPanel(); }
					break;
			} 
		}

		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			// Only the Select-mode child opened with request code 1 triggers a reload. The result
			// code is ignored, so the list is refreshed even when the child was cancelled.
			if (requestCode == 1) 
			{
				UpdateDownloadList();
			}
		}

		private void InitBottomBar() 
		{
			AppBar.Title = GetString(Resource.String.Settings_Label_Catasto);

			BottomBar.AddButton(BottomBarButton.Search);
			BottomBar.AddButton(BottomBarButton.Province);

			String sCaricaCancella;
			// The label of the third button is the opposite action to the mode: Delete in Download
			// mode, Download in Select mode.
			if (FProvinceMode == ProvinceActivityMode.Download) { sCaricaCancella = GetString(Resource.String.Catasto_Button_Delete); }
			else { sCaricaCancella = GetString(Resource.String.Catasto_Button_Download); }

			BottomBar.AddButtonWithImage(Resource.Drawable.downloadselector, sCaricaCancella);

			BottomBar.RegisterBarListener(this);

			pnlNoData.Text = GetString(Resource.String.Catasto_Sel_Prov);

			// The first load happens here rather than in OnCreate, after pnlNoData has its text,
			// so an empty result shows the "select province" message.
			UpdateDownloadList();

			pnlList.FastScrollEnabled = true;
            pnlList.ItemClick += OnListItemClick;
        }
        #endregion


        #region "Gestione delle province"
        /// <summary>
        /// Rebuilds FProvincie from the province table of the matching archive application. The
        /// second argument to GetProvince is true only in Download mode. A new adapter replaces the
        /// old one, so any active search filter is dropped.
        /// </summary>
        private void UpdateDownloadList() 
		{ 
			if (FArchiveType == ProvinceArchType.Misurate)
            {
                FProvincie = XPAD.Catasto.Misurate.MisurateActivity.AppMisurate.dbProvince.GetProvince(FArchiveType, (FProvinceMode == ProvinceActivityMode.Download));
            }
            else
            { 
                FProvincie = XPAD.Catasto.Fiduciali.FiducialiActivity.AppFiduciali.dbProvince.GetProvince(FArchiveType, (FProvinceMode == ProvinceActivityMode.Download)); 
            }

			FAdapter = new ProvinceAdapter(this, FProvincie, pnlList);
            // Multi-delete and swipe-to-delete are enabled only in Download mode.
            FAdapter.MultiDelete = FProvinceMode == ProvinceActivityMode.Download;
            FAdapter.DeleteWithSwipe = FProvinceMode == ProvinceActivityMode.Download;
            pnlList.Adapter = FAdapter;

			// With no rows the list is hidden and the no-data message is shown instead.
			if (FAdapter.Count <= 0) 
			{
				pnlList.Visibility = ViewStates.Gone;
				pnlNoData.Visibility = ViewStates.Visible;
			}
			else 
			{
				pnlList.Visibility = ViewStates.Visible;
				pnlNoData.Visibility = ViewStates.Gone;
			}		
		}

        /// <summary>
        /// Opens a dialog for the tapped province. A province not yet updated gets an update
        /// dialog, with a local-file choice when more than one archive is on disk. An updated one
        /// gets download, delete and cancel choices.
        /// </summary>
        private void OnListItemClick(Object sender, ListView.ItemClickEventArgs e)
        {
            Provincia provincia = FAdapter.GetItem(e.Position) as Provincia;
			// The position is kept in the list's Tag because the local-file callbacks run later
			// and must fetch the same Provincia again.
			pnlList.Tag = e.Position;

			if (provincia != null)
			{
				if (!provincia.IsUpdate)
				{
					// The folder is created before GetFiles, which would throw on a missing
					// directory.
					if  (!Directory.Exists(appDataPath)) { DirectoryInfo di = Directory.CreateDirectory(appDataPath); }
					if (FArchiveType == ProvinceArchType.Misurate)
					{
						// Collects existing local archives named with the province code, an
						// underscore and any suffix, for example "TO_*.dbf" for Misurate and
						// "TO_*.taf" for Fiduciali.
						FArr = Directory.GetFiles(appDataPath, provincia.Sigla +  @"_*.dbf");
					}
					else { FArr = Directory.GetFiles(appDataPath, provincia.Sigla + @"_*.taf"); }

                    AlertDialog.Builder alert = new AlertDialog.Builder(new Android.Views.ContextThemeWrapper(this, StyleManager.Dialog_Style));
					alert.SetIcon(Android.Resource.Drawable.IcDialogInfo)
						.SetTitle(Resource.String.Settings_Label_Catasto);
						
					// The local-file option is offered only when more than one match exists. With
					// zero or one match only the download choice is shown.
					if (FArr.Length > 1)
					{	
						if (FArchiveType == ProvinceArchType.Misurate)
						{							
							alert.SetMessage(GetString(Resource.String.Catasto_Msg_Update_Select_CD));
						}
						else
						{
							alert.SetMessage(GetString(Resource.String.Catasto_Msg_Update_Select_TPF));	
						}
						
						alert.SetPositiveButton(GetString(Resource.String.Catasto_Button_Select_Local), (s, args) => {
							if (FArchiveType == ProvinceArchType.Misurate) { SelectLocalFileMisurate(); }
							else { SelectLocalFileFiduciali(); } }); 
						alert.SetNeutralButton(GetString(Resource.String.Catasto_Button_Select_Download), (s, args) => {
							DownloadFile(provincia);});
						alert.SetNegativeButton(GetString(Resource.String.Common_Button_Cancel), delegate { });
					}
					else
					{
						alert.SetMessage(String.Format(GetString(Resource.String.Catasto_Msg_Update), provincia.Nome));
						alert.SetPositiveButton(GetString(Resource.String.Catasto_Button_Select_Download), (s, args) => {
						DownloadFile(provincia);}); 
						alert.SetNegativeButton(GetString(Resource.String.Common_Button_Cancel), delegate { });
					}

					AlertDialog d = alert.Create();
					d.Show();

					// The title and message views are looked up after Show, once the dialog's
					// views exist. The title id is resolved by name from the android package at
					// runtime.
					int alertTitle =  this.Resources.GetIdentifier("alertTitle", "id", "android");
					d.FindViewById<TextView>(alertTitle).SetTextAppearance(this, StyleManager.DialogTitle_Style);
					d.FindViewById<TextView>(Android.Resource.Id.Message).SetTextAppearance(this, StyleManager.Dialog_Style);
				} 
				else
				{
					AlertDialog.Builder alert = new AlertDialog.Builder(new Android.Views.ContextThemeWrapper(this, StyleManager.Dialog_Style));
					alert.SetIcon(Android.Resource.Drawable.IcDialogInfo)
						.SetTitle(Resource.String.Settings_Label_Catasto)
							 .SetMessage(String.Format(GetString(Resource.String.Catasto_Msg_DownloadOld), provincia.Nome))
							 .SetPositiveButton(GetString(Resource.String.Catasto_Button_Download), (s, args) => {
								DownloadFile(provincia);})
							 .SetNeutralButton(GetString(Resource.String.Catasto_Button_Delete), (s, args) => {
								ShowDeleteDialog(provincia);})
							 .SetNegativeButton(GetString(Resource.String.Common_Button_Cancel), delegate { });
							
					AlertDialog d = alert.Create();
					d.Show();

					int alertTitle =  this.Resources.GetIdentifier("alertTitle", "id", "android");
					d.FindViewById<TextView>(alertTitle).SetTextAppearance(this, StyleManager.DialogTitle_Style);
					d.FindViewById<TextView>(Android.Resource.Id.Message).SetTextAppearance(this, StyleManager.Dialog_Style);
				} 
			}                
		}

		/// <summary>
		/// With several candidates it shows a pick list whose item ids are indexes into FArr, and
		/// the choice comes back through OnLocalFileSelected. Otherwise FArr[0] is imported for the
		/// province stored in the list's Tag.
		/// </summary>
		private void SelectLocalFileMisurate()
		{
			if (FArr.Length > 1)
			{
				List<QuickAction> FActions = new List<QuickAction>();
				for (int i = 0; i < FArr.Length; i+=1)
				{
					FActions.Add(new QuickAction(System.IO.Path.GetFileName(FArr[i]), i));
				}
					
				Dialogs.DialogMenuList(this, GetString(Resource.String.Select_file_title), FActions, true, true, Resources.GetDimensionPixelSize(Resource.Dimension.MsgListButtonWidth), new Dialogs.DialogMenuListItemClick(OnLocalFileSelected));
				return;
			}

			Provincia provincia = FAdapter.GetItem((int)pnlList.Tag) as Provincia;
			DownloadFileNew(provincia, FArr[0]);
		}

		/// <summary>
		/// Same flow as SelectLocalFileMisurate, but the single-file path goes to
		/// DownloadFileNewTaf.
		/// </summary>
		private void SelectLocalFileFiduciali()
		{
			if (FArr.Length > 1)
			{
				List<QuickAction> FActions = new List<QuickAction>();
				for (int i = 0; i < FArr.Length; i+=1)
				{
					FActions.Add(new QuickAction(System.IO.Path.GetFileName(FArr[i]), i));
				}
					
				Dialogs.DialogMenuList(this, GetString(Resource.String.Select_file_title), FActions, true, true, Resources.GetDimensionPixelSize(Resource.Dimension.MsgListButtonWidth), new Dialogs.DialogMenuListItemClick(OnLocalFileSelected));
				return;
			}

			Provincia provincia = FAdapter.GetItem((int)pnlList.Tag) as Provincia;
			DownloadFileNewTaf(provincia, FArr[0]);
		}

		/// <summary>
		/// p is the index from the pick list. A negative value or one past the end of FArr does
		/// nothing. A valid index is handed to DownloadFileNew, together with the province at the
		/// position stored in the list's Tag.
		/// </summary>
		private void OnLocalFileSelected(int p)
		{
			if (p >= 0) 
			{ 
				if (p < FArr.Length) 
				{
                    Provincia provincia = FAdapter.GetItem((int)pnlList.Tag) as Provincia;
                    DownloadFileNew(provincia, FArr[p]); 
				}
			}
		}

		/// <summary>
		/// A network download needs both an internet connection and a mounted SD card, and each
		/// missing condition shows its own warning. The URL template is chosen by archive kind.
		/// </summary>
		private void DownloadFile(Provincia provincia)
		{
			if (Utils.CheckInternet(this))
			{
				if (!Utils.IsSDCardMounted())
				{
					Messages.MessageWarningOK(this, MainActivity.APP_NAME, GetString(Resource.String.Catasto_Msg_NoSDCard));
					return;
				}
				else
				{
					var dTask = new DownloadAndUnzipFileFromURL(this, provincia);
					if (FArchiveType == ProvinceArchType.Misurate)
					{						 
						dTask.Execute(new Java.Lang.String(String.Format(nuovoArchDistURL, provincia.Sigla.ToUpper())));				
					}
					else
					{
						dTask.Execute(new Java.Lang.String(String.Format(nuovoArchTafURL, provincia.Sigla.ToUpper())));
					}
				}	
			
			}
			else 
			{
				Messages.MessageWarningOK(this, MainActivity.APP_NAME, GetString(Resource.String.Catasto_Msg_NoInternetAvaible));
				return;
			}
		}

		/// <summary>
		/// Passes a local archive to the task. Because localArch is not empty, RunInBackground
		/// processes that file and never opens the URL it is given.
		/// </summary>
		private void DownloadFileNew(Provincia provincia, string localArch)
		{
			if (Utils.IsSDCardMounted())
			{
				DownloadAndUnzipFileFromURL dTask = new DownloadAndUnzipFileFromURL(this, provincia, localArch);
				dTask.Execute(new Java.Lang.String(String.Format(nuovoArchDistURL, provincia.Sigla.ToUpper())));
			}
			else
			{
				Messages.MessageWarningOK(this, MainActivity.APP_NAME, GetString(Resource.String.Catasto_Msg_NoSDCard));
				return;
			}
		}

		private void DownloadFileNewTaf(Provincia provincia, string localArch)
		{
			if (Utils.IsSDCardMounted())
			{
				DownloadAndUnzipFileFromURL dTask = new DownloadAndUnzipFileFromURL(this, provincia, localArch);
				dTask.Execute(new Java.Lang.String(String.Format(nuovoArchTafURL, provincia.Sigla.ToUpper())));
			}
			else
			{
				Messages.MessageWarningOK(this, MainActivity.APP_NAME, GetString(Resource.String.Catasto_Msg_NoSDCard));
				return;
			}
		}

		/// <summary>
		/// After a non-cancelable Yes/No confirmation, it deletes the province's database file,
		/// which is Sigla_Cadastro.s3db or Sigla_Topografia.taf. It then clears the update mark
		/// both in the province table and on the Provincia object, and reloads the list.
		/// </summary>
		private void ShowDeleteDialog(Provincia provincia)
		{
			AlertDialog.Builder alert = new AlertDialog.Builder(new Android.Views.ContextThemeWrapper(this, StyleManager.Dialog_Style));
			alert.SetIcon(Android.Resource.Drawable.IcDialogInfo)
				.SetTitle(String.Format(GetString(Resource.String.Catasto_Msg_DownloadOld), provincia.Nome));
			alert.SetMessage(GetString(Resource.String.Catasto_Msg_Delete));
			alert.SetCancelable(false);
			alert.SetPositiveButton(GetString(Resource.String.Common_Button_Yes), (s, args) => {
				if (FArchiveType == ProvinceArchType.Misurate)
				{
					DBUtils.DeleteDataBase(this, XPAD.Catasto.Misurate.MisurateActivity.AppMisurate.WorkData_ExternalSD, 
						appDataPath, provincia.Sigla + "_Cadastro.s3db");
					XPAD.Catasto.Misurate.MisurateActivity.AppMisurate.dbProvince.SetNullUpdate(FArchiveType, provincia.id);
				}
				else
				{
					DBUtils.DeleteDataBase(this, XPAD.Catasto.Fiduciali.FiducialiActivity.AppFiduciali.WorkData_ExternalSD, 
						appDataPath, provincia.Sigla + "_Topografia.taf");
					XPAD.Catasto.Fiduciali.FiducialiActivity.AppFiduciali.dbProvince.SetNullUpdate(FArchiveType, provincia.id);
				}
				provincia.SetNullUpdate();
				UpdateDownloadList(); });
			alert.SetNegativeButton(GetString(Resource.String.Common_Button_No), delegate { });

			AlertDialog d = alert.Create();
			d.Show();

			int alertTitle =  this.Resources.GetIdentifier("alertTitle", "id", "android");
			d.FindViewById<TextView>(alertTitle).SetTextAppearance(this, StyleManager.DialogTitle_Style);
			d.FindViewById<TextView>(Android.Resource.Id.Message).SetTextAppearance(this, StyleManager.Dialog_Style);
		}

		/// <summary>
		/// Runs one import. OnPreExecute shows a progress dialog on the UI thread. RunInBackground
		/// downloads and extracts, or takes the local file, and feeds each file to the parser for
		/// the archive kind. OnPostExecute records the update time when the result is true.
		/// Cancelling through the dialog sets IsCancelled, which every loop polls.
		/// </summary>
		public class DownloadAndUnzipFileFromURL : AsyncTask<Java.Lang.String, int, Boolean> 
		{
			ProgressDialog mProgressDialog;
	        ProvinceActivity FContext;
	        Provincia FProvincia;
			/// <summary>
			/// An empty string means download mode. A non-empty path means the file is imported
			/// as-is and deleted after processing.
			/// </summary>
			String FLocalArch = "";

	        public DownloadAndUnzipFileFromURL(ProvinceActivity context, Provincia provincia)
	        {
	            FContext = context;
				FProvincia = provincia;
				FLocalArch  = "";
			}

			public DownloadAndUnzipFileFromURL(ProvinceActivity context, Provincia provincia, string localArch)
			{
				FContext = context;
				FProvincia = provincia;
				FLocalArch = localArch; 
			}

	        protected override void OnPreExecute()
	        {
	           	// API level 10 and below get an unthemed dialog. Later levels use the style
	           	// manager's progress style.
	           	if ((int)Build.VERSION.SdkInt <= 10) {
					mProgressDialog = new ProgressDialog(FContext);
				} else {
					mProgressDialog = new ProgressDialog(FContext, StyleManager.DialogProgress_Style);
				}	
					
	            mProgressDialog.SetTitle(String.Format(FContext.GetString(Resource.String.Catasto_Msg_DownloadOld), FProvincia.Nome));
	           	if (FLocalArch.Trim().Length > 0) { mProgressDialog.SetMessage(FContext.GetString(Resource.String.Catasto_Msg_ArcholocalProgress)); }
	            else { mProgressDialog.SetMessage(FContext.GetString(Resource.String.Catasto_Msg_DownloadProgress)); }	            
	            mProgressDialog.Indeterminate = true;
	            mProgressDialog.Max = 100;
	            mProgressDialog.SetProgressStyle(ProgressDialogStyle.Horizontal);
	            mProgressDialog.SetCancelable(true);
	            // The Cancel button calls Cancel(true). Work already in progress stops at the next
	            // IsCancelled check, and Android then calls OnCancelled instead of OnPostExecute,
	            // so the province is not marked updated.
	            mProgressDialog.SetButton(FContext.GetString(Resource.String.Common_Button_Cancel), (s,e) => { Cancel(true); });
				if (StyleManager.ProgressBarStyle != 0)
				{
					mProgressDialog.SetProgressDrawable(FContext.Resources.GetDrawable(StyleManager.ProgressBarStyle));
				}
	            mProgressDialog.Show();
	        }

	        /// <summary>
	        /// Returns true when no exception escapes, even if a loop stopped early. On an
	        /// exception it deletes whatever local_file names at that moment: the chosen local
	        /// archive or the last extracted entry.
	        /// </summary>
	        protected override Boolean RunInBackground(params Java.Lang.String[] @params) {
	            Boolean result = false;
				String local_file = FLocalArch;

			    try
				{
					// The validation callback is static on ServicePointManager, so it applies
					// process-wide and not only to this task.
					System.Net.ServicePointManager.ServerCertificateValidationCallback = new System.Net.Security.RemoteCertificateValidationCallback(AcceptAllCertifications);

					if (local_file.Trim().Length > 0)
					{
						// A local file starts the bar at 50 just as each extracted entry does,
						// before the parser adds its own steps.
						PublishProgress(new int[] { 50 });
						if (FContext.FArchiveType == ProvinceArchType.Misurate)
						{ 
							ProcessSQLFileCadastro(local_file); 
						}
						else { ProcessSQLFileTopografia(local_file); }
					}
					else
					{
	            	Java.Net.URL url = new Java.Net.URL(((Java.Lang.String)@params[0]).ToString());
					
					Java.Net.URLConnection c = url.OpenConnection();
	                c.Connect();						
					
					if  (!Directory.Exists(FContext.appDataPath))
					{
						DirectoryInfo di = Directory.CreateDirectory(FContext.appDataPath);
					}
						
	               	// The zip is read as a stream straight from the URL. Nothing is saved as an
	               	// intermediate zip file.
	               	Stream input = url.OpenStream();
	                ZipInputStream zis = new ZipInputStream(input);
						
					ZipEntry ze = zis.NextEntry;					
					while (ze != null)
					{
							String entryFile = System.IO.Path.Combine(FContext.appDataPath, ze.Name);
							// Entries whose combined path resolves outside appDataPath are
							// skipped. For example, "../x.dbf" under "/data/Misurate/" resolves to
							// "/data/x.dbf" and is neither written nor parsed.
							if (!IsInsideFolder(FContext.appDataPath, entryFile))
							{
								zis.CloseEntry();
								ze = zis.NextEntry;
								continue;
							}
							local_file = entryFile;
							Java.IO.File fmd = new Java.IO.File(local_file);
							// Cancellation is checked before any existing file is deleted, so a
							// cancelled run leaves the current entry's previous copy in place.
							if (IsCancelled == true)
							{
								break;
							}
							// An existing file with the same name is deleted first, so each
							// extraction replaces earlier data.
							if (fmd.Exists())
							{
								fmd.Delete();
							}						
							if(ze.IsDirectory)
							{
								fmd.Mkdirs();
							}
							else
							{
								Java.IO.OutputStream output = new Java.IO.FileOutputStream(local_file);
								
								int count = 0;
								// Copies the entry in 32 KB chunks. If cancelled, the loop stops
								// mid-entry but the partial file is still flushed and closed.
								int bufferSize = 32 * 1024;
	                            byte[] buffer = new byte[bufferSize];
								while ((count = zis.Read(buffer)) != -1)
								{
									if (IsCancelled == true)
									{
										break;
									}
									output.Write(buffer, 0, count);	               
								}
								output.Flush();
								output.Close();
							} 
							
							zis.CloseEntry();
							PublishProgress(new int[] { 50 });  
							// Every extracted entry is parsed as soon as it is written, one at a
							// time, before the next entry is read.
							if (FContext.FArchiveType == ProvinceArchType.Misurate)
							{ 
								ProcessSQLFileCadastro(local_file); 
							}
							else { ProcessSQLFileTopografia(local_file); }
							ze = zis.NextEntry;
						}
						
						zis.Close();
					}
						
			   		result = true;
				} catch (System.Exception e) {
					Log.Error("DownloadAndUnzipFileFromURL::RunInBackground", e.Message);
					if (File.Exists(local_file)) {File.Delete(local_file);}
				}

				return result;
	        }

			/// <summary>
			/// Compares full paths ordinally. The path counts as inside when it equals the base,
			/// ignoring trailing separators, or starts with the base plus a separator.
			/// "/data/MisurateX/a" is therefore rejected for the base "/data/Misurate/". An empty
			/// base is treated as the current directory.
			/// </summary>
			private static bool IsInsideFolder(String baseFolder, String path)
			{
				String basePath = System.IO.Path.GetFullPath(String.IsNullOrEmpty(baseFolder) ? "." : baseFolder);
				String fullPath = System.IO.Path.GetFullPath(path);
				String separator = System.IO.Path.DirectorySeparatorChar.ToString();
				String baseTrimmed = basePath.TrimEnd(System.IO.Path.DirectorySeparatorChar);
				if (String.Equals(fullPath.TrimEnd(System.IO.Path.DirectorySeparatorChar), baseTrimmed, StringComparison.Ordinal)) { return true; }
				return fullPath.StartsWith(baseTrimmed + separator, StringComparison.Ordinal);
			}

			/// <summary>
			/// Returns true only when the platform reported no SSL policy errors.
			/// </summary>
			public bool AcceptAllCertifications(object sender, System.Security.Cryptography.X509Certificates.X509Certificate certification, System.Security.Cryptography.X509Certificates.X509Chain chain, System.Net.Security.SslPolicyErrors sslPolicyErrors)
			{
				return sslPolicyErrors == System.Net.Security.SslPolicyErrors.None;
			}

	        /// <summary>
	        /// Rebuilds Sigla_Cadastro.s3db from one fixed-width text file. The old database is
	        /// deleted, and every readable line becomes one row in Cartografia inside a single
	        /// transaction. Lines too short for the fixed offsets, which reach character 93, throw
	        /// in Substring. The inner catch logs them and skips them, without advancing progress.
	        /// </summary>
	        private void ProcessSQLFileCadastro(String sqlFile)
			{
				String fileLine  = "";

				if (IsCancelled == false)
				{
					if (DBUtils.DataBaseExists(FContext, XPAD.Catasto.Misurate.MisurateActivity.AppMisurate.WorkData_ExternalSD, 
						FContext.appDataPath, FProvincia.Sigla + "_Cadastro.s3db")) { 
					DBUtils.DeleteDataBase(FContext, XPAD.Catasto.Misurate.MisurateActivity.AppMisurate.WorkData_ExternalSD, 
							FContext.appDataPath, FProvincia.Sigla + "_Cadastro.s3db"); }

				DBMisurate dbM = new DBMisurate(FContext, XPAD.Catasto.Misurate.MisurateActivity.AppMisurate.WorkData_ExternalSD, 
						FContext.appDataPath, FProvincia.Sigla);	
				
				SQLiteDatabase db = dbM.WritableDatabase;
					
				if (db != null)
				{
					try
					{
						var insertHelper = new DatabaseUtils.InsertHelper(db, "Cartografia");
						var counter = insertHelper.GetColumnIndex("Id");

							
						// Synchronous writes off, locking off and one transaction make the bulk
						// insert faster. All three are restored after the loop in reverse order.
						db.ExecSQL("pragma synchronous = off;");
						db.SetLockingEnabled(false);
						db.BeginTransaction();

						long lCurrentPos = 0;
					
						FileInfo fInfo = new FileInfo(sqlFile);
						long lMaxPos = fInfo.Length;
						// Progress advances one step for each hundredth of the file. A 20,000-byte
						// file gives steps of 200 characters. lCurrentPos counts line characters
						// without newlines. For files under 100 bytes the step is 0, so every line
						// publishes a step.
						long lGap = lMaxPos/100;
						long lNextPos = lGap;

						StreamReader DbReader = new StreamReader(sqlFile);
				
						while ((fileLine = DbReader.ReadLine()) != null)
						{      
							if (IsCancelled == true) {break;} 
							try
							{
								// Columns 10–14 hold the child code, trimmed and left-padded with
								// zeros to four characters, so "  12 " becomes "0012". The mother
								// code is built the same way from columns 15–19, and then the
								// character at column 26 is appended.
								String codFiglio = fileLine.Substring(10, 5).Trim().PadLeft(4, '0');
								String codMadre = fileLine.Substring(15, 5).Trim().PadLeft(4, '0');
								if (fileLine[26] == '8') { codMadre = codMadre + '8'; }
								else { codMadre = codMadre + fileLine[26]; }
									
								// The key is "00" + child + "00" + mother + "00" + sheet. With
								// child 0012, mother 00345 and sheet 7 it is "000012000034500"
								// followed by "7". It is bound to the Id column first, but the
								// later bind of the first ten characters to Id replaces it in the
								// executed row.
								String key = "00" + codFiglio + "00" + codMadre + "00" + fileLine.Substring(21, 5).Trim();

								// The two 15-character codes are zero-padded to 15 characters, and
								// the mother code also gets the character at column 67 appended.
								// The unpadded trimmed texts are stored separately as Allegato and
								// Sviluppo.
								String CodF = fileLine.Substring(27, 15).Trim().PadLeft(15, '0');
								String CodM = fileLine.Substring(47, 15).Trim().PadLeft(15, '0');
								if (fileLine[67] == '9') {CodM = CodM + '9'; }
								else {CodM = CodM + fileLine[67];}

								String codTip = fileLine.Substring(68, 4).Trim();
									
								insertHelper.PrepareForInsert();
								insertHelper.Bind(counter, key);
								insertHelper.Bind(insertHelper.GetColumnIndex("CodF"), CodF);
								insertHelper.Bind(insertHelper.GetColumnIndex("CodM"), CodM);
								insertHelper.Bind(insertHelper.GetColumnIndex("CodTip"), codTip);
								insertHelper.Bind(insertHelper.GetColumnIndex("Id"), fileLine.Substring(0, 10).Trim() );
								insertHelper.Bind(insertHelper.GetColumnIndex("CodFiglio"), codFiglio );
								insertHelper.Bind(insertHelper.GetColumnIndex("CodMadre"), codMadre );
								insertHelper.Bind(insertHelper.GetColumnIndex("Foglio"), fileLine.Substring(21, 5).Trim());
								insertHelper.Bind(insertHelper.GetColumnIndex("Mappale"), fileLine.Substring(72, 5).Trim());
								insertHelper.Bind(insertHelper.GetColumnIndex("Allegato"), fileLine.Substring(27, 15).Trim());
								insertHelper.Bind(insertHelper.GetColumnIndex("Sviluppo"), fileLine.Substring(47, 15).Trim());
								insertHelper.Bind(insertHelper.GetColumnIndex("Quaderno"), fileLine.Substring(77, 5).Trim());
								insertHelper.Bind(insertHelper.GetColumnIndex("Scala"), fileLine.Substring(83, 3).Trim());
								insertHelper.Bind(insertHelper.GetColumnIndex("Pagina"), fileLine.Substring(86, 4).Trim());
								insertHelper.Bind(insertHelper.GetColumnIndex("TipoCarta"), fileLine.Substring(90, 4).Trim());

								long rowId = insertHelper.Execute();

								lCurrentPos += fileLine.Length;
								if (lCurrentPos >= lNextPos) 
								{ 
									PublishProgress(new int[] { 1 }); 
									lNextPos += lGap;
								}
							} catch (System.Exception e) {
								Log.Error("DownloadAndUnzipFileFromURL::ProcessSQLCadastro", e.Message);
							}
						}
						
						
						DbReader.Close();
			
						
						db.SetTransactionSuccessful();
						db.EndTransaction();
						db.SetLockingEnabled(true);
							
						db.ExecSQL("pragma synchronous = normal;");
						db.Close();						
						
						

						PublishProgress(new int[] { 100 });
							
						// The source file is removed when the run was cancelled or when it was a
						// user-chosen local archive. A completed download keeps its extracted
						// file.
						if ((IsCancelled == true) || (FLocalArch.Trim().Length > 0))
						{
							if (File.Exists(sqlFile))
							{
								File.Delete(sqlFile);
							}
						}
					}
					catch (System.Exception e)
					{
						Log.Error("DownloadAndUnzipFileFromURL::ProcessSQLCadastro", e.Message);
						db.EndTransaction();
						db.Close();
					}

				 }	        

				}
			}

			/// <summary>
			/// Rebuilds Sigla_Topografia.taf from fixed-width lines into the Tpfecc table. Lines
			/// shorter than 73 characters, the end of the Z field, are skipped. Each line's planar
			/// X/Y is also converted to latitude and longitude using origins looked up for the
			/// line's graph.
			/// </summary>
			private void ProcessSQLFileTopografia(String sqlFile)
			{
				if (IsCancelled == false)
				{
					String fileLine   = "";
					if (DBUtils.DataBaseExists(FContext, XPAD.Catasto.Fiduciali.FiducialiActivity.AppFiduciali.WorkData_ExternalSD, 
						FContext.appDataPath, FProvincia.Sigla + "_Topografia.taf")) { 
					    bool bTmp = DBUtils.DeleteDataBase(FContext, XPAD.Catasto.Fiduciali.FiducialiActivity.AppFiduciali.WorkData_ExternalSD, 
						FContext.appDataPath, FProvincia.Sigla + "_Topografia.taf"); }

					DBTaf dbM = new DBTaf(FContext, XPAD.Catasto.Fiduciali.FiducialiActivity.AppFiduciali.WorkData_ExternalSD, 
						FContext.appDataPath, FProvincia.Sigla);	
				
					SQLiteDatabase db = dbM.WritableDatabase;
					
					if (db != null)
					{
						try
						{
							var insertHelper = new DatabaseUtils.InsertHelper(db, "Tpfecc");
							
							db.ExecSQL("pragma synchronous = off;");
							db.SetLockingEnabled(false);
							db.BeginTransaction();

							long lCurrentPos = 0;
					
							FileInfo fInfo = new FileInfo(sqlFile);
							long lMaxPos = fInfo.Length;
							long lGap = lMaxPos/100;
							long lNextPos = lGap;

							StreamReader DbReader = new StreamReader(sqlFile);

							// A single TPFData is reused for every line, so each field is
							// overwritten before it is bound.
							TPFData tFData = new TPFData();

							bool bTmp = false;

							double dLat1, dLon1, dX1, dY1, dLat2, dLon2, dX2, dY2;
							String graphId = "";
							bool bFind = false;
							bool bConform = false;

							CoordinateConverter2 converter = new CoordinateConverter2();
							AdjustmentTable adjustment = new AdjustmentTable();

							while ((fileLine = DbReader.ReadLine()) != null)
							{      
								if (IsCancelled == true) {break;} 
								if (fileLine.Length >= 73)
								{
									try
									{
								
										String sId = fileLine.Substring(0, 10).Trim().PadLeft(10, ' ');
										String sGraph = fileLine.Substring(10, 15);
										String sAtt = fileLine.Substring(26, 5);
										// The five characters at columns 26–30 get one more
										// character appended: the geodetic symbol when column 29
										// is '7', otherwise column 29 itself. The result is
										// trimmed and left-padded to six characters with the fill
										// symbol.
										if (fileLine[29] == '7') { sAtt = sAtt + Constants.C_SYMBOL_GEODETIC; } else { sAtt = sAtt + fileLine[29]; }
										sAtt = sAtt.Trim().PadLeft(6, Constants.C_FILL_SYMBOL);
										tFData.Part = fileLine.Substring(30, 1).Trim();
										tFData.Desc = fileLine.Substring(31, 1).Trim();
										// Coordinate Y X
										tFData.Position.Y = StringToDouble( fileLine.Substring(32, 10).Trim());
										tFData.Position.X = StringToDouble( fileLine.Substring(42, 10).Trim());
										tFData.Att = StringToInt(fileLine.Substring(52, 5).Trim());
										tFData.DescAlt = fileLine.Substring(57,1).Trim();
										tFData.AttAlt = StringToInt(fileLine.Substring(58, 5).Trim());
										// The Z value counts as present only when its text parsed,
										// as reported through bTmp.
										tFData.Position.Z.Value = StringToDouble(fileLine.Substring(63, 10).Trim(), out bTmp);
										tFData.Position.Z.IsValue = (bTmp == true);

										// Origins are recomputed only when the graph id changes.
										// Lines of the same graph therefore need to be contiguous
										// to reuse one transform, and each change resets bConform.
										if (graphId != sGraph) // Nuovo CEC - Ricalcolo del punto di origine
										{
											bConform = false;
											graphId = sGraph;
											// Prova a recuperare i punti di origine
											if (CatastoUtils.FindOrigine(FContext, FProvincia.Sigla, sGraph, out dLat1, out dLon1, 
												out dX1, out dY1, out dLat2, out dLon2, out dX2, out dY2, out bFind))
											{
												// When the lookup reports two origin points, a
												// two-point adjustment is computed. bFind then stays
												// true only if the resulting scale is positive.
												if (bFind == true)
												{
													LocationRecord[] origins = new LocationRecord[2];
													origins[0] = new LocationRecord();
													origins[0].GpsPosition.Latitude = dLat1;
													origins[0].GpsPosition.Longitude = dLon1;
													origins[0].GpsPosition.Height = 0.0;
													origins[0].CartesianPosition.X = dX1;
													origins[0].CartesianPosition.Y = dY1;
													origins[0].IsValid = true;
													origins[0].IsActive = true;
													origins[1] = new LocationRecord();
													origins[1].GpsPosition.Latitude = dLat2;
													origins[1].GpsPosition.Longitude = dLon2;
													origins[1].GpsPosition.Height = 0.0;
													origins[1].CartesianPosition.X = dX2;
													origins[1].CartesianPosition.Y = dY2;
													origins[1].IsValid = true;
													origins[1].IsActive = true;

													bool bComputed = adjustment.Compute(origins, null);
													bFind = (adjustment.Scale > 0.0);
													bConform = true;
												}
												// Without a usable two-point fit, a single-origin
												// converter is built from the first point. Both
												// paths set bConform, so later lines of this graph
												// get geographic coordinates.
												if (bFind == false)
												{
													converter.Origin.Name = "";
													converter.Origin.GpsPosition.Latitude = dLat1;
													converter.Origin.GpsPosition.Longitude = dLon1;
													converter.Origin.GpsPosition.Height = 0.0;
													converter.Origin.IsEnabled = true;
													converter.Origin.Address = "";
													converter.Origin.CartesianPosition.X = dX1;
													converter.Origin.CartesianPosition.Y = dY1;
													converter.Origin.CartesianPosition.Z.IsValue = false;
													converter.Origin.CartesianPosition.Z.Value = 0.0;
													converter.Compute();
													bConform = true;
												}
											}
										}

										if (bConform == true)
										{
											if (bFind == true)
											{
												tFData.bGPSPosition = adjustment.ToGeographic(tFData.Position.X, tFData.Position.Y, tFData.Position.Z, 
													out tFData.GPSPosition.Latitude, out tFData.GPSPosition.Longitude, out tFData.GPSPosition.Height);
											}
											else
											{
												tFData.bGPSPosition = converter.ToGeographic(tFData.Position.X, tFData.Position.Y, tFData.Position.Z, 
													out tFData.GPSPosition.Latitude, out tFData.GPSPosition.Longitude, out tFData.GPSPosition.Height);
											}
										}
										else
										{
											tFData.bGPSPosition = false;
											tFData.GPSPosition.Reset();
										}

										insertHelper.PrepareForInsert();
										insertHelper.Bind(insertHelper.GetColumnIndex("Id"), sId);
										insertHelper.Bind(insertHelper.GetColumnIndex("Grafo"), sGraph);
										insertHelper.Bind(insertHelper.GetColumnIndex("Att"), sAtt);
										insertHelper.Bind(insertHelper.GetColumnIndex("Pti"), tFData.Part);
										insertHelper.Bind(insertHelper.GetColumnIndex("DescPto"), tFData.Desc);
										insertHelper.Bind(insertHelper.GetColumnIndex("AttPto"), tFData.Att);
										insertHelper.Bind(insertHelper.GetColumnIndex("Y"), tFData.Position.Y);
										insertHelper.Bind(insertHelper.GetColumnIndex("X"), tFData.Position.X);
										insertHelper.Bind(insertHelper.GetColumnIndex("DescAlt"), tFData.DescAlt);
										insertHelper.Bind(insertHelper.GetColumnIndex("AttAlt"), tFData.AttAlt);
										insertHelper.Bind(insertHelper.GetColumnIndex("Z"), tFData.Position.Z.Value);
										insertHelper.Bind(insertHelper.GetColumnIndex("Lat"), tFData.GPSPosition.Latitude);
										insertHelper.Bind(insertHelper.GetColumnIndex("Lon"), tFData.GPSPosition.Longitude);
										long rowId = insertHelper.Execute();

										lCurrentPos += fileLine.Length;
										if (lCurrentPos >= lNextPos) 
										{ 
											PublishProgress(new int[] { 1 }); 
											lNextPos += lGap;
										}
									} catch (System.Exception e) {
										Log.Error("DownloadAndUnzipFileFromURL::ProcessSQLTopografia", e.Message);
										db.EndTransaction();
									}
								}
							}
						
							DbReader.Close();
			
							db.SetTransactionSuccessful();
							db.EndTransaction();
							db.SetLockingEnabled(true);
							
							db.ExecSQL("pragma synchronous = normal;");
							db.Close();						
						
							PublishProgress(new int[] { 100 });
							
							// Same cleanup rule as the Cadastro parser: the file is deleted when
							// cancelled or when it came from a local archive.
							if ((IsCancelled == true) || (FLocalArch.Trim().Length > 0))
							{
								if (File.Exists(sqlFile))
								{
									File.Delete(sqlFile);
								}
							}
						}
						catch (System.Exception e)
						{
							Log.Error("DownloadAndUnzipFileFromURL::ProcessSQLTopografia", e.Message);
							db.EndTransaction();
							db.Close();
						}

					}	        
				}
			}

	        /// <summary>
	        /// Values are increments, not totals: 50 before parsing, 1 per percent of the file, and
	        /// 100 at the end.
	        /// </summary>
	        protected override void OnProgressUpdate(params int[] values) {
	            mProgressDialog.IncrementProgressBy(values[0]);
	        }

	        /// <summary>
	        /// Runs on the UI thread after a run that was not cancelled. On success it stamps the
	        /// current time in the province table and on the Provincia object, then reloads the
	        /// activity's list.
	        /// </summary>
	        protected override void OnPostExecute(Boolean result) {
				mProgressDialog.Dismiss();
	        	if (result)
				{
					if (FContext.FArchiveType == ProvinceArchType.Misurate)
					{
						int updated = XPAD.Catasto.Misurate.MisurateActivity.AppMisurate.dbProvince.SetUpdate(FContext.FArchiveType, FProvincia.id, DateTime.Now);
					}
					else
					{
						int updated = XPAD.Catasto.Fiduciali.FiducialiActivity.AppFiduciali.dbProvince.SetUpdate(FContext.FArchiveType, FProvincia.id, DateTime.Now);	
					}
						FProvincia.SetUpdate(DateTime.Now);
						FContext.UpdateDownloadList(); 
					}
	   		}
		}
		#endregion

		#region "Ricerca"

		/// <summary>
		/// Toggles the search panel and its flag together, focusing the input when it opens. The
		/// list is re-filtered when it opens and shows all entries again when it closes.
		/// </summary>
		private void ShowSearchPanel() {
			FSearchVisible = !FSearchVisible;
			if (FSearchVisible) {
				pnlSearch.Visibility = ViewStates.Visible;
				pnlText.EditComponent.RequestFocus();				
			}
			else {
				pnlSearch.Visibility = ViewStates.Gone;
			}
			UpdateProvinceAdapter(FSearchVisible);
		}

		/// <summary>
		/// Filtering applies only when bFilter is true and the text is not empty. The test is an
		/// ordinal, case-sensitive substring match of the upper-cased text against Nome, so "TO"
		/// keeps both "TORINO" and "PISTOIA". In every other case the full FProvincie list is shown
		/// again.
		/// </summary>
		private void UpdateProvinceAdapter(bool bFilter)
		{
			List<Provincia> FFilterList = new List<Provincia>();

			if (bFilter)
			{
				if (((TextView)pnlText.EditComponent).Text.Length > 0)
				{
					for (int i = 0; i < FProvincie.Count; i++)
					{
						Provincia item = FProvincie[i];
						if (item.Nome.Contains(((TextView)pnlText.EditComponent).Text.ToUpper()))
						{
							FFilterList.Add(item);
						}
					}
				}
			}
			
			if ((bFilter) && (((TextView)pnlText.EditComponent).Text.Length > 0))
			{
				FAdapter = new ProvinceAdapter(this, FFilterList, pnlList);
				pnlList.Adapter = FAdapter;
			}
			else
			{
				FAdapter = new ProvinceAdapter(this, FProvincie, pnlList);
				pnlList.Adapter = FAdapter;
			}
		}

		/// <summary>
		/// Runs on every text change, even while the panel is hidden.
		/// </summary>
		private void FilterTextChanged(Object sender, Android.Text.TextChangedEventArgs e)
		{
			UpdateProvinceAdapter(true);
		}
		#endregion

		#region "Adapter"
		/// <summary>
		/// List adapter for provinces. The base class receives the row layout and the delete
		/// drawable, and this class fills in each row's name and last-update text.
		/// </summary>
		public class ProvinceAdapter : AdvanceListViewAdapter
		{
            ProvinceActivity FActivity;
			List<Provincia> FObjects; 
			TextView pnlName;
			TextView pnlUpdate;
            	
			public ProvinceAdapter(ProvinceActivity activity, List<Provincia> objects, ListView listView)
                : base(activity, activity, listView, objects, Resource.Layout.Catasto_Province_Item_Layout, Resource.Drawable.province_delete_base)
            {
                FActivity = activity;
				FObjects = objects;
            }

			/// <summary>
			/// Reuses the base class's row view and inflates the item layout only if the base
			/// returns null. The row shows "Nome (Sigla)". Updated provinces get the normal styles
			/// and a short update date, and the others get the no-data styles and an empty date.
			/// </summary>
			public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent) 
			{
				Android.Views.View itemView = base.GetView (position, convertView, parent);

				if (itemView == null) 
				{
					itemView = FActivity.LayoutInflater.Inflate(Resource.Layout.Catasto_Province_Item_Layout, null);
				}
				
				pnlName = itemView.FindViewById<TextView>(Resource.Id.Scheda_Nome);
				pnlUpdate = itemView.FindViewById<TextView>(Resource.Id.Scheda_Update);
				var p = GetItem(position) as Provincia;
				if (p != null) 
				{
					
					pnlName.Text = p.Nome + " (" + p.Sigla + ")";
					if (p.IsUpdate == true)
					{
						pnlName.SetTextAppearance(FActivity, Resource.Style.AppListName);
					    pnlUpdate.SetTextAppearance(FActivity, Resource.Style.AppListUpdate);
					    pnlUpdate.Text = FActivity.GetString(Resource.String.Common_Update_Label) + Common.DateToStringShort(p.LastUpdate);
					}
                    else
                    {
                        pnlName.SetTextAppearance(FActivity, Resource.Style.AppListName_NoData);
                        pnlUpdate.SetTextAppearance(FActivity, Resource.Style.AppListUpdate_NoData);
                        pnlUpdate.Text = "";
                    }
				}
				return itemView;
			}

			public override int Count 
		    {
		    	// Reports 0 when the adapter was built with a null list.
		    	get { if (FObjects!= null) { return FObjects.Count; } return  0; }
		    }
		}
		#endregion
	}
}
