/*
 * Shows and edits the coordinate-system settings of the shared document. OnCreate loads the
 * localized strings and takes the document from MainActivity, and OnResume rebuilds a menu of up
 * to four rows from the document's GPS store and survey configuration. Tapping a row starts a
 * child activity with StartActivityForResult, and OnActivityResult picks its branch by request
 * code: it saves the GPS store, applies a returned CoordSystem, or starts the next activity. The
 * bottom bar's import/export menu reads or writes coordinate-system files. Cloud sharing runs as a
 * chain: ShareToCloud, a background XML export, a share picker, then a background upload.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Cloud;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;
using MIRITIA.Collaborative;
using MIRITIA.CoordTransf;
using XPAD.ImportExport;
using MIRITIA.FileDialogs;
using MIRITIA.Core;
using Surveying;

namespace XPAD.CoordSystems
{
	/// <summary>
	/// Activity holding the coordinate-system menu; it receives bottom-bar clicks through
	/// ToolBar.IOnBarListener, registered in CompleteUI.
	/// </summary>
	[Activity(Label = "CoordSystems")]
	public class CoordSystemsActivity : BaseActivity, ToolBar.IOnBarListener
	{
		/// <summary>
		/// Request codes given to StartActivityForResult or CloudService.Connect and matched in
		/// OnActivityResult; the codes that OnActivityResult tests all have different values, so
		/// each result reaches exactly one branch.
		/// </summary>
		const Int16 BTN_BACK_MAIN_PROC_ID = 0x64;
		const Int16 BTN_IMPORTEXPORT_PROC_ID = 0x65;
		const Int16 BTN_PARAMETERS_CARTOGRAPHIC_PROC_ID = 0x66;
		const Int16 BTN_CARTOGRAPHIC_PROC_ID = 0x67;
		const Int16 BTN_GPS_PROC_ID = 0x12C;
		const Int16 BTN_TPS_PROC_ID = 0x12D;
		const Int16 BTN_GRID_AVERAGE_ELEVATION_PROC_ID = 0x00;
		const Int16 BTN_GRID_SCALE_FACTOR_PROC_ID = 0x01;
		const Int16 IMPORT_PARAMETERS_CARTOGRAPHIC_PROC_ID = 0x00;
		const Int16 EXPORT_PARAMETERS_CARTOGRAPHIC_PROC_ID = 0x01;
		const Int16 EXPORT_PARAMETERS_SWOREG_PROC_ID = 0x02;
		const Int16 EXPORT_PARAMETERS_SWOREG1990_PROC_ID = 0x03;
		const Int16 EXPORT_PARAMETERS_NORMAL_GAL_PROC_ID = 0x04;
		const Int16 EXPORT_PARAMETERS_DATUM_PROC_ID = 0x05;

		/// <summary>
		/// Description|pattern pairs for the file dialogs; the same extension appears in three
		/// letter cases so that files on case-sensitive storage still match.
		/// </summary>
		public const string SYSTEMCOORD_FILTER = "Sistema coordinate (*.pcs)|*.pcs|Sistema coordinate (*.pcs)|*.Pcs|Sistema coordinate (*.pcs)|*.PCS";

		#region Members

		/// <summary>
		/// Container for the menu rows; found in CompleteUI and cleared and refilled by each
		/// LoadMenu call.
		/// </summary>
		LinearLayout LayoutMenu;
		/// <summary>
		/// The application-wide document taken from MainActivity; every read and write of GPS
		/// store, survey config and storage goes through it.
		/// </summary>
		CommandLineInvoker Document;
		/// <summary>
		/// Mode sent to CoordSystemsModeActivity; it switches to BaseSet after a cartographic
		/// system is applied and is set back to CoordSystem before the menu's mode row opens that
		/// activity.
		/// </summary>
		FixStage CoordSystemMode;
		/// <summary>
		/// Localized texts indexed by LanguageManager constants; some messages use consecutive
		/// indexes (base, base+1, base+2) for title and body parts.
		/// </summary>
		string[] strsLanguage;
		#endregion

		#region Constructors
		public CoordSystemsActivity() :
			base(AppBarOptions.None)
		{ }
		#endregion

		#region Overrides

		#region OnCreate
		protected override void OnCreate(Bundle bundle)
		{
			// The base call must run before SetContentView and CompleteUI, because AppBar and
			// BottomBar come from the base activity.
			base.OnCreate(bundle);
			strsLanguage = LanguageManager.LoadStrings(LanguageManager.MIRITIA_ACTIVITIES);
			Document = MainActivity.AppActivity.Document;
			CoordSystemMode = FixStage.CoordSystem;

			SetContentView(Resource.Layout.coordsystemslayout);

			// CompleteUI finds LayoutMenu here, and Android calls OnResume after OnCreate, so
			// LoadMenu always finds the container set.
			CompleteUI();
		}
		#endregion

		#region OnBarItemClicked
		public void OnBarItemClicked(ToolBar sender, Int32 position)
		{
			// Positions follow the AddButton order in CompleteUI: 0 Back, 1 ImportExport, 2 Help;
			// position 2 has no case here.
			if (sender == BottomBar)
			{
				switch (position)
				{
					case 0: //Back
						// Returns Ok so that the caller knows the user left normally.
						SetResult(Result.Ok);
						Finish();
						break;
					case 1:
						OnImport();
						break;
				}
			}
		}
		#endregion

		#region OnActivityResult
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			// Result from CoordSystemsModeActivity, started by menu tag 1.
			if (requestCode == BTN_IMPORTEXPORT_PROC_ID)
			{
				if (resultCode == Result.Ok)
				{
					// The GPS store is written to Storage before global coordinates and GPS points
					// are recomputed, so CalculateGPSPoints, which is passed Storage, works on the
					// saved settings.
					Document.GpsStore.WriteTo(Document.Storage);
					Document.UpdateGlobalCoords();
					Document.Survey.CalculateGPSPoints(Document.Storage);
				}
			}
			else if (requestCode == BTN_CARTOGRAPHIC_PROC_ID)
			{
				if (resultCode == Result.Ok)
				{
					CoordSystem coordSystem = data.GetSerializableExtra(CartographicSystemActivity.PARAM_SYSTEM) as CoordSystem;
					if (coordSystem != null) OnBtnSetCartographicItemClicked(coordSystem);
				}
			}
			else if (requestCode == BTN_PARAMETERS_CARTOGRAPHIC_PROC_ID)
			{
				if (resultCode == Result.Ok)
				{
					CoordSystem coordSystem = data.GetSerializableExtra(CartographicSystemActivity.PARAM_SYSTEM) as CoordSystem;
					if (coordSystem != null) OnBtnSetMenuCartographicItemClicked(coordSystem);
				}
			}
			else if (requestCode == BTN_GPS_PROC_ID)
			{
				// Runs whatever the result code is, copying the stored base position into the live
				// GPS data; skipped when no GPS is attached.
				if (MainActivity.AppActivity.Gps != null)
					MainActivity.AppActivity.Gps.GPSData.BaseShiftingFromRoverPosition = Document.GpsStore.BasePosition;
			}
			else if (requestCode == IMPORT_PARAMETERS_CARTOGRAPHIC_PROC_ID)
			{
				if (resultCode == Result.Ok)
				{
					string strFilePath = data.GetStringExtra(OpenFileActivity.PARAM_SELECTED_FILE);
					OnImportParametersCartographic(strFilePath);
				}
			}
			else if (requestCode == EXPORT_PARAMETERS_CARTOGRAPHIC_PROC_ID)
			{
				if (resultCode == Result.Ok)
				{
					string strFilePath = data.GetStringExtra(SaveFileActivity.PARAM_SELECTED_FILE);
					OnExportParametersCartographic(strFilePath);
				}
			}
			else if (requestCode == EXPORT_PARAMETERS_SWOREG_PROC_ID)
			{
				if (resultCode == Result.Ok)
				{
					ShareToCloud();
				}
			}
			else if (requestCode == EXPORT_PARAMETERS_SWOREG1990_PROC_ID)
			{
				if (resultCode == Result.Ok)
				{
					string strFilePath = System.IO.Path.Combine(MainActivity.AppDataFolder, CommandLineInvoker.CoordSystemFileName);
					string strCloudService = data.GetStringExtra(ShareFileActivity2.EXTRA_SHARE_FILE_CLOUD_SERVICE);
					string strDestinataryXLivingID = data.GetStringExtra(ShareFileActivity2.EXTRA_SHARE_FILE_DESTINATARY_XLIVINGID);
					UploadCoordFiles(strFilePath, strCloudService, strDestinataryXLivingID);
				}
			}
		}
		#endregion

		protected override void OnResume()
		{
			base.OnResume();

			// Rebuilds the menu on every return from a child activity, so labels show any changes
			// made there.
			LoadMenu();
		}

		#endregion

		#region Methods

		#region CompleteUI
		void CompleteUI()
		{
			AppBar.Title = strsLanguage[LanguageManager.COORDSYSSET_TITLE];
			//Buttons
			BottomBar.AddButton(BottomBarButton.Back);
			BottomBar.AddButton(BottomBarButton.ImportExport);
			BottomBar.AddButton(BottomBarButton.Help);
			BottomBar.RegisterBarListener(this);

			LayoutMenu = FindViewById<LinearLayout>(Resource.Id.layout);
		}
		#endregion

		#region LoadMenu
		/// <summary>
		/// Builds the menu rows in order. Row index and Tag differ: rows 0 and 1 use tags 0 and 1,
		/// the base-shifting row uses tag 3 and the TPS row uses tag 2, and OnMenuItemClicked
		/// dispatches on the tag.
		/// </summary>
		public void LoadMenu()
		{
			string[] values = new string[]
			{
				strsLanguage[LanguageManager.COORDSYSSET_MENU_COORD_SYSTEM_ITEM],
				strsLanguage[LanguageManager.COORDSYSSET_MENU_PARAMETERS_CARTOGRAPHIC_ITEM],
				strsLanguage[LanguageManager.COORDSYSSET_MENU_BASE_SHIFTING_FOR_GPS_POSITION_ITEM],
				strsLanguage[LanguageManager.COORDSYSSET_MENU_TPS_COEFF_ITEM]
			};

			// Default label for row 0; it is kept, with an empty description, when the project
			// name is blank or only whitespace.
			string label = strsLanguage[LanguageManager.COORDSYSSET_MENU_COORD_SYSTEM_ITEM];
			string description = "";
			int[] features = LicenseManager.GetFeatureFlags();
			// Licence feature flag that decides whether the cartographic-parameters row is enabled
			// and whether the TPS row is shown at all.
			bool bFeatureEnabled = features[LicenseManager.FeatureTwo] > 0;

			// Clears all existing rows and separators so that repeated calls from OnResume do not
			// duplicate the menu.
			LayoutMenu.RemoveViews(0, LayoutMenu.ChildCount);
			for (int i = 0; i < values.Length; i++)
			{
				switch (i)
				{
					case 0:
						if (Document.GpsStore.Project.Name.Trim().Length > 0)
						{
							label = Document.GpsStore.Project.Name;
							description = Document.GpsStore.Project.LocalizationDetails(true);
						}
						CreateMenuItem(MenuItemType.TwoLine,
							values[i], label, description, Resource.Drawable.right_arrow, true, true, 0);
						break;
					case 1:
						label = strsLanguage[LanguageManager.COORDSYSSET_MENU_PARAMETERS_CARTOGRAPHIC_ITEM];
						description = strsLanguage[LanguageManager.COORDSYSSET_MENU_PARAMETERS_CARTOGRAPHIC_DESCRIPTION];
						// Outside CoordinateSystem mode, the row shows the horizontal and vertical
						// labels from the GPS store in place of the fixed texts.
						if (Document.GpsStore.SurveyMode != LocalizationHorizMode.CoordinateSystem)
						{
							label = CoefHGridName();
							description = CoefVGridName();
						}
						CreateMenuItem(MenuItemType.TwoLine,
							values[i], label, description, Resource.Drawable.right_arrow, bFeatureEnabled, true, 1);
						break;
					case 2:
						GetLocalizationMenuItem(out label, out description);

						bool bEnable = true;
						// The row is shown in every case but disabled when no GPS is attached.
						if (MainActivity.AppActivity.Gps == null)
							bEnable = false;
						CreateMenuItem(MenuItemType.TwoLine,
							values[i], label, description,
							Resource.Drawable.right_arrow, true, bEnable, 3);
						break;
					case 3:
						// Without the feature the loop adds nothing for index 3, so the menu has
						// three rows.
						if (bFeatureEnabled)
						{
							label = TPSAverageElevation();
							description = TPSScaleFactor();
							CreateMenuItem(MenuItemType.TwoLine,
								values[i], label, description, Resource.Drawable.right_arrow, true, true, 2);
						}
						break;
				}
			}
		}

		/// <summary>
		/// Adds one row, and optionally a separator after it, to LayoutMenu. The int tag is stored
		/// boxed in Tag and unboxed with an (Int32) cast in OnMenuItemClicked, so it must stay an
		/// int. Disabled rows get the gray text style and enabled rows the black one.
		/// </summary>
		private void CreateMenuItem(MenuItemType type, string menuText, string subText1, string subText2,
									int iconId, bool bHasSelector, bool bEnabled, int tag)
		{
			MenuItem item = new MenuItem(this, type);
			item.Text = menuText;
			item.SubText1 = subText1;
			item.SubText2 = subText2;
			item.Enabled = bEnabled;
			item.Tag = tag;
			item.MenuIcon.SetImageResource(iconId);

			LinearLayout.LayoutParams lyttParams = new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
			item.SetVerticalGravity(GravityFlags.Center);
			item.LayoutParameters = lyttParams;

			item.Click += OnMenuItemClicked;
			if (bEnabled)
				item.SetTextApparance(Resource.Style.SubItemFourBlackTextStyle);
			else
				item.SetTextApparance(Resource.Style.SubItemFourGrayTextStyle);
			item.SetBackgroundResource(Resource.Drawable.imagebuttoncapsule_search_states);
			item.SetPadding(10, BaseActivity.ItemPaddingSize, 5, BaseActivity.ItemPaddingSize);
			LayoutMenu.AddView(item);

			// bHasSelector only decides whether a separator line follows the row.
			if (bHasSelector)
			{
				Separator separator1 = new Separator(this, Separator.SeparatorOriantation.orizontal, 0, Resources.GetColor(Resource.Color.xplore_white), 1);
				separator1.Tag = "Separator1";
				LayoutMenu.AddView(separator1);
			}
		}
		#endregion

		#region CoefHGridName
		string CoefHGridName()
		{
			// The horizontal label depends on the current survey mode.
			return Document.GpsStore.GetHorizontalLabel(Document.GpsStore.SurveyMode);
		}
		#endregion

		#region CoefVGridName
		string CoefVGridName()
		{
			// The vertical label depends on the projection kind, not on the survey mode.
			return Document.GpsStore.GetVerticalLabel(Document.GpsStore.ProjectionKind);
		}
		#endregion

		#region TPSAverageElevation
		string TPSAverageElevation()
		{
			// With no stored average elevation, the row title itself is shown as the label.
			if (Document.SurveyConfig.AverageElevation.IsValue)
			{
				return strsLanguage[LanguageManager.COORDSYSSET_GRID_AVERAGE_ELEVATION] + Common.VALUE_PREFIX +
					Document.LineStore.FormatElevation(Document.SurveyConfig.AverageElevation.Value) + Common.VALUE_SUFFIX;
			}
			return strsLanguage[LanguageManager.COORDSYSSET_MENU_TPS_COEFF_ITEM];
		}
		#endregion

		#region TPSScaleFactor
		string TPSScaleFactor()
		{
			if (Document.SurveyConfig.ScaleFactor.IsValue)
			{
				// Formatted with the fixed number-format info, e.g. a stored factor is printed
				// with SCALE_FACTOR_FORMAT between VALUE_PREFIX and VALUE_SUFFIX.
				return strsLanguage[LanguageManager.COORDSYSSET_GRID_SCALE_FACTOR] + Common.VALUE_PREFIX +
					Document.SurveyConfig.ScaleFactor.Value.ToString(Common.SCALE_FACTOR_FORMAT, Common.nfs.nfi) + Common.VALUE_SUFFIX;
			}
			// With no stored scale factor, the row description text is shown.
			return strsLanguage[LanguageManager.COORDSYSSET_MENU_TPS_COEFF_DESCRIPTION];
		}
		#endregion

		#region GetLocalizationMenuItem
		void GetLocalizationMenuItem(out string label, out string description)
		{
			// Builds the base-shifting row from the stored base position: latitude and longitude
			// form the label and the height forms the description.
			GPSPosition basePosition = Document.GpsStore.BasePosition;
			label = Common.LATITUDE_PREFIX + Document.LineStore.FormatLatLong(basePosition.Latitude, true);
			label = label + Common.LONGITUDE_PREFIX + Document.LineStore.FormatLatLong(basePosition.Longitude, false);
			description = Common.HEIGHT_PREFIX + Document.LineStore.FormatElevation(basePosition.Height);
		}
		#endregion

		#region OnMenuItemClicked
		private void OnMenuItemClicked(object sender, EventArgs e)
		{
			MenuItem item = (MenuItem)sender;
			// Tag was set by CreateMenuItem; see LoadMenu for how tags map to rows.
			int btnProcId = (Int32)item.Tag;
			switch (btnProcId)
			{
				case 0:
					// With a project system present the editor opens on it directly; otherwise the
					// user is asked whether to pick from the system list or create a new one, as
					// handled in OnResultMsgInfoYesNo.
					if (Document.GpsStore.Project.Name.Length > 0)
					{
						OnBtnSetCartographicItemClicked(Document.GpsStore.Project);
						return;
					}
					Messages.MessageInformationYesNo(this, strsLanguage[LanguageManager.COORDSYSSET_NOZERO_SYSTEM], strsLanguage[LanguageManager.COORDSYSSET_SELECT_SYSTEM],
						new Messages.MessageProc(OnResultMsgInfoYesNo));
					break;
				case 1:
					// Set back to CoordSystem because OnResultMsgInfoYesNoCartographic may have
					// left it at BaseSet.
					CoordSystemMode = FixStage.CoordSystem;
					Intent coordSystemsModeIntent = new Intent(this, typeof(CoordSystemsModeActivity));
					Intent intentcartographicMode = coordSystemsModeIntent.PutExtra(CoordSystemsModeActivity.PARAM_COORDSYSTMODE_TYPE, (Int16)CoordSystemMode);
					StartActivityForResult(coordSystemsModeIntent, BTN_IMPORTEXPORT_PROC_ID);
					break;
				case 2:
					Intent tpsCoeffIntent = new Intent(this, typeof(TPSCoeffActivity));
					// Started without a request code, so nothing is handled on return except the
					// menu refresh in OnResume.
					StartActivity(tpsCoeffIntent);
					break;
				case 3:
					Intent intentBaseShiftFromRover = new Intent(this, typeof(XPAD.Survey.ShiftGPSBaseActivity));
					StartActivityForResult(intentBaseShiftFromRover, BTN_GPS_PROC_ID);
					break;
			}
		}
		#endregion

		#region OnImport
		void OnImport()
		{
			// Each QuickAction carries the number that OnDialogImportMenuItemClick switches on;
			// the list order is not the number order, since 5 comes before 4.
			System.Collections.Generic.List<QuickAction> items = new System.Collections.Generic.List<QuickAction>();
			items.Add(new QuickAction(strsLanguage[LanguageManager.XPORE_IMPORT_FROM_FILE_SYSTEM_COORD], 0));
			items.Add(new QuickAction(strsLanguage[LanguageManager.XPORE_EXPORT_TO_FILE_SYSTEM_COORD], 1));
			items.Add(new QuickAction(strsLanguage[LanguageManager.XPORE_LATTHEX_EXPORT_TO_FILE_SYSTEM_COORD], 2));
			items.Add(new QuickAction(strsLanguage[LanguageManager.XPORE_OGEDGRID_EXPORT_TO_FILE_SYSTEM_COORD], 3));
			items.Add(new QuickAction(strsLanguage[LanguageManager.XPORE_SEND_TO_COORD_BOOK], 5));
			// Sharing of the cartographic system and datum is offered only while the XLive manager
			// reports a connection.
			if (MainActivity.AppActivity.XLiveManager.Connected)
			{
				items.Add(new QuickAction(strsLanguage[LanguageManager.XPORE_SHARE_CART_SYSTEM_DATUM], 4));
			}
			MIRITIA.Components.UI.Dialogs.DialogMenuList(
				this,
				strsLanguage[LanguageManager.XPORE_PARAMETERS_DESCRIPTION],
				items,
				true,
				false,
				Resources.GetDimensionPixelSize(Resource.Dimension.IconAndSubTitleWithSeparatorSize),
				OnDialogImportMenuItemClick);
		}
		#endregion

		#region OnDialogImportMenuItemClick
		private void OnDialogImportMenuItemClick(int caption)
		{
			// The case values are the numbers attached to the QuickActions in OnImport.
			switch (caption)
			{
				case 0:
					Intent openFileIntent = new Intent(this, typeof(OpenFileActivity));
					// The picker opens on the current document path, filtered to coordinate-system
					// files, with the cloud app folder as its cloud root.
					Intent intentOpenFilePath = openFileIntent.PutExtra(OpenFileActivity.PARAM_SELECTED_FILE, Document.FilePath);
					Intent intentOpenFileFilter = openFileIntent.PutExtra(OpenFileActivity.PARAM_FILTER, CoordSystemsActivity.SYSTEMCOORD_FILTER);
					Intent intentOpenFileInitDir = openFileIntent.PutExtra(OpenFileActivity.PARAM_CLOUD_APPFOLDER, CommandLineInvoker.CloudClientId + Common.DIRSEP + CommandLineInvoker.AppFolder);
					openFileIntent.PutExtra(OpenFileActivity.EXTRA_OPEN_FILE_INIT_FILE, CommandLineInvoker.CloudClientId);
					Intent intentOpenFileInitShowDeleteButton = openFileIntent.PutExtra(OpenFileActivity.EXTRA_OPEN_FILE_SHOW_DELETE_BUTTON, AppUsesFiles.ACTAPPUSESFILE_DELETE);
					StartActivityForResult(openFileIntent, IMPORT_PARAMETERS_CARTOGRAPHIC_PROC_ID);
					break;
				case 1:
					Intent saveFileIntent = new Intent(this, typeof(SaveFileActivity));
					// The suggested file name is the document path with its extension changed,
					// e.g. a project file "site.xyz" suggests "site" plus SYSCOOR2_EXT.
					saveFileIntent.PutExtra(SaveFileActivity.PARAM_SELECTED_FILE, System.IO.Path.ChangeExtension(Document.FilePath, CommandLineInvoker.SYSCOOR2_EXT));
					saveFileIntent.PutExtra(SaveFileActivity.PARAM_FILTER, CoordSystemsActivity.SYSTEMCOORD_FILTER);
					saveFileIntent.PutExtra(SaveFileActivity.PARAM_CLOUD_APPFOLDER, CommandLineInvoker.CloudClientId + Common.DIRSEP + CommandLineInvoker.AppFolder);
					Intent intentSaveFileInitFile = saveFileIntent.PutExtra(SaveFileActivity.EXTRA_SAVE_FILE_INIT_FILE, CommandLineInvoker.CloudClientId);
					Intent intentSaveFileInitShowDeleteButton = saveFileIntent.PutExtra(SaveFileActivity.EXTRA_SAVE_FILE_SHOW_DELETE_BUTTON, AppUsesFiles.ACTAPPUSESFILE_DELETE);
					StartActivityForResult(saveFileIntent, EXPORT_PARAMETERS_CARTOGRAPHIC_PROC_ID);
					break;
				case 2:
					ExportCoordSystemFile(true);
					break;
				case 3:
					// Writes the Latthex export to CoordSystemFileName inside the project's
					// folder.
					string strDir = System.IO.Path.GetDirectoryName(Document.FilePath);
					string strFile = System.IO.Path.Combine(strDir, CommandLineInvoker.CoordSystemFileName);
					Document.GpsStore.ExportCoordSystem_Latthex(this, Document, strFile);
					break;
				case 4:
					ShareToCloud();
					break;
				case 5:
					ExportCoordSystemFile(false);
					break;
			}
		}
		#endregion

		#region OnImportParametersCartographic
		/// <summary>
		/// Loads a coordinate-system file into the GPS store and takes the average elevation and
		/// scale factor it returns. The survey config is saved, then the GPS store is written, then
		/// the menu is rebuilt to show the new values. The return value of TryLoadCoordinates is
		/// not checked, so the out values are assigned in every case.
		/// </summary>
		void OnImportParametersCartographic(string strFilePath)
		{
			XDouble grAE, grSF;
			Document.GpsStore.TryLoadCoordinates(this, strFilePath, true, out grAE, out grSF);
			Document.SurveyConfig.AverageElevation = grAE;
			Document.SurveyConfig.ScaleFactor = grSF;
			Document.SurveyConfig.Save(Document.Storage);
			Document.GpsStore.WriteTo(Document.Storage);
			LoadMenu();
		}
		#endregion

		#region OnExportParametersCartographic
		private void OnExportParametersCartographic(string filepath)
		{
			// Writes the project system together with the current average elevation and scale
			// factor to the path picked in SaveFileActivity.
			Document.GpsStore.SaveProjectXml(this, filepath, Document.SurveyConfig.AverageElevation, Document.SurveyConfig.ScaleFactor);
		}
		#endregion

		#region ExportCoordSystemFile
		/// <summary>
		/// Exports the project system as XML either next to the project (true) or into the app's
		/// coordinate-book location (false). Any existing file at the target path is deleted before
		/// writing.
		/// </summary>
		void ExportCoordSystemFile(bool bNextToProject)
		{
			String strFile;
			if (bNextToProject)
			{
				// The extension is appended to the directory path itself, so for a project in
				// "/jobs/site1" the file is "/jobs/site1" plus LATTHEX_FILE_EXT, next to that
				// folder rather than inside it.
				strFile = System.IO.Path.GetDirectoryName(Document.FilePath) + Common.LATTHEX_FILE_EXT;
				if (System.IO.File.Exists(strFile))
				{
					System.IO.File.Delete(strFile);
				}
			}
			else
			{
				// The coordinate-book folder is created when missing; paths here are joined by
				// plain concatenation, so the constants carry their own separators.
				if (!System.IO.Directory.Exists(MainActivity.AppDataFolder + Common.COORD_BOOK_FOLDER))
				{
					System.IO.DirectoryInfo dirInfo = System.IO.Directory.CreateDirectory(MainActivity.AppDataFolder + Common.COORD_BOOK_FOLDER);
				}
				strFile = MainActivity.AppDataFolder + Common.COORD_FILENAME;
				if (System.IO.File.Exists(strFile))
				{
					System.IO.File.Delete(strFile);
				}
			}
			Document.GpsStore.SaveProjectXml(this, strFile, Document.SurveyConfig.AverageElevation, Document.SurveyConfig.ScaleFactor);
		}
		#endregion

		#region ShareToCloud
		/// <summary>
		/// Starts the share flow for the configured cloud server. With no server configured it
		/// shows a warning built from three consecutive strings. If the user is not logged in, or
		/// is logged in to a different server, the service is set up for the configured one. Then
		/// either the sign-in runs, and OnActivityResult calls back here, or the file is prepared
		/// right away.
		/// </summary>
		internal void ShareToCloud()
		{
			CloudServerType Server = CloudService.GetCloudServerType(MainActivity.AppActivity.XLiveManager.Settings.CloudServer);
			if (Server != CloudServerType.None)
			{
				CloudServerType serverCloudType = CloudService.GetCloudServerType(MainActivity.AppActivity.XLiveManager.Settings.CloudServer);
				// Only GDrive, DropBox and SkyDrive are set up here; for other server types
				// nothing is set up before the token check.
				if (!CloudService.IsLogged || CloudService.Server != serverCloudType)
				{
					if (serverCloudType == CloudServerType.GDrive)
					{
						CloudService.InitCloudService(CloudServerType.GDrive, this, CommandLineInvoker.CloudClientId, null);
					}
					else if (serverCloudType == CloudServerType.DropBox)
					{
						CloudService.InitCloudService(CloudServerType.DropBox, this, CommandLineInvoker.CloudClientId, null);
					}
					else if (serverCloudType == CloudServerType.SkyDrive)
					{
						CloudService.InitCloudService(CloudServerType.SkyDrive, this, CommandLineInvoker.CloudClientId, null);
					}
					if (!CloudService.IsAvailableAccessToken())
					{
						// The sign-in result returns to OnActivityResult under this code, which
						// calls ShareToCloud again.
						CloudService.Connect(EXPORT_PARAMETERS_SWOREG_PROC_ID);
					}
					else
					{
						PrepareShareToCloud();
					}
				}
				else
				{
					PrepareShareToCloud();
				}
			}
			else
			{
				Messages.MessageWarningOK(this, strsLanguage[LanguageManager.COORDSYSSET_NO_CLOUD_SERVER],
					strsLanguage[LanguageManager.COORDSYSSET_NO_CLOUD_SERVER + 1] + Common.CRCR + strsLanguage[LanguageManager.COORDSYSSET_NO_CLOUD_SERVER + 2]);
			}
		}
		/// <summary>
		/// Runs OnPrepareShareToCloud behind a progress dialog and passes its bool result to
		/// OnShareToCloudPrepared; the single empty string is only a placeholder argument.
		/// </summary>
		void PrepareShareToCloud()
		{
			ProgressDialogTask task = new ProgressDialogTask((Context)this, strsLanguage[LanguageManager.COORDSYSSET_TASK_MESSAGE], strsLanguage[LanguageManager.COORDSYSSET_TASK_MESSAGE + 1],
				new ProgressDialogTaskMainProc(OnPrepareShareToCloud), new ProgressDialogTaskCompleteProc(OnShareToCloudPrepared), true, null);
			task.Execute(new Java.Lang.Object[] { "" });
		}
		/// <summary>
		/// Writes a fresh XML export to AppDataFolder/CoordSystemFileName, deleting any old file
		/// first. Any exception makes it return false, so the completion step does not open the
		/// share screen.
		/// </summary>
		bool OnPrepareShareToCloud(ProgressDialogTaskUpdateProgressProc updateProc, params Java.Lang.String[] values)
		{
			try
			{
				string strFile = System.IO.Path.Combine(MainActivity.AppDataFolder, CommandLineInvoker.CoordSystemFileName);
				if (System.IO.File.Exists(strFile))
				{
					System.IO.File.Delete(strFile);
				}
				Document.GpsStore.SaveProjectXml(this, strFile, Document.SurveyConfig.AverageElevation, Document.SurveyConfig.ScaleFactor);
				return true;
			}
			catch
			{
				return false;
			}
		}
		/// <summary>
		/// When the export succeeded, it opens ShareFileActivity2 with that one file, the
		/// SYSCOOR2_EXT extension and the cloud option hidden. The localized "send to coord book"
		/// text is passed as the recipient extra. The result comes back to OnActivityResult under
		/// EXPORT_PARAMETERS_SWOREG1990_PROC_ID.
		/// </summary>
		void OnShareToCloudPrepared(Boolean boolToUpdate)
		{
			if (boolToUpdate)
			{
				String strFile = System.IO.Path.Combine(MainActivity.AppDataFolder, CommandLineInvoker.CoordSystemFileName);
				Intent shareFileIntent = new Intent(this, typeof(ShareFileActivity2));
				Intent intentShareFilePaths = shareFileIntent.PutExtra(ShareFileActivity2.PARAM_SHARE_FILE, new String[] { strFile });
				Intent intentShareFileTitle = shareFileIntent.PutExtra(ShareFileActivity2.PARAM_SHARE_EXT, CommandLineInvoker.SYSCOOR2_EXT);
				Intent intentShareFileCloud = shareFileIntent.PutExtra(ShareFileActivity2.EXTRA_SHARE_FILE_SHOW_CLOUD, false);
				Intent intentShareFileXLivingID = shareFileIntent.PutExtra(ShareFileActivity2.EXTRA_SHARE_FILE_DESTINATARY_XLIVINGID, strsLanguage[LanguageManager.XPORE_SEND_TO_COORD_BOOK]);
				StartActivityForResult(shareFileIntent, EXPORT_PARAMETERS_SWOREG1990_PROC_ID);
			}
		}
		#endregion

		#region UploadCoordFiles
		/// <summary>
		/// Runs the upload in the background behind a waiting dialog. The three values travel as
		/// Java strings in this exact order, because OnUploadCoordFiles reads them back by position
		/// 0, 1 and 2.
		/// </summary>
		internal void UploadCoordFiles(string strFilePath, string strCloudService, string strDestinataryXLivingID)
		{
			Java.Lang.String[] args = new Java.Lang.String[]
			{
				new Java.Lang.String(strFilePath),
				new Java.Lang.String(strCloudService),
				new Java.Lang.String(strDestinataryXLivingID)
			};
			WaitingDialogTask task = new WaitingDialogTask((Context)this, strsLanguage[LanguageManager.COORDSYSSET_UPLOAD_MESSAGE], strsLanguage[LanguageManager.COORDSYSSET_UPLOAD_MESSAGE + 1],
				new WaitingDialogTaskMainProc(OnUploadCoordFiles), new ProgressDialogTaskCompleteProc(OnUploadCoordFilesComplete));
			task.Execute(args);
		}
		bool OnUploadCoordFiles(WaitingDialogTaskUpdateMessage updateMessage, params Java.Lang.String[] values)
		{
			string strFilePath = values[0].ToString();
			string strCloudService = values[1].ToString();
			string strDestinataryXLivingID = values[2].ToString();
			// The server type is read again from the settings at upload time rather than being
			// passed along.
			CloudServerType server = CloudService.GetCloudServerType(MainActivity.AppActivity.XLiveManager.Settings.CloudServer);
			return MainActivity.AppActivity.XLiveManager.ShareFileToCloud(this, strDestinataryXLivingID, server, strFilePath, strCloudService, Collaborative_MessageAttachType.GenericFile);
		}
		void OnUploadCoordFilesComplete(Boolean bResult)
		{
			// Each outcome shows a title and body taken from two consecutive string indexes.
			if (bResult)
			{
				Messages.MessageInformationOK(this, strsLanguage[LanguageManager.COORDSYSSET_SHARE_DONE], strsLanguage[LanguageManager.COORDSYSSET_SHARE_DONE + 1]);
				return;
			}
			Messages.MessageInformationOK(this, strsLanguage[LanguageManager.COORDSYSSET_SHARE_FAILED], strsLanguage[LanguageManager.COORDSYSSET_SHARE_FAILED + 1]);
		}
		#endregion

		#region OnResultMsgInfoYesNo
		/// <summary>
		/// Yes opens the list of known systems, and its pick comes back under
		/// BTN_CARTOGRAPHIC_PROC_ID. Any other button opens an empty editor in Edit mode, whose
		/// result comes back under BTN_PARAMETERS_CARTOGRAPHIC_PROC_ID.
		/// </summary>
		private void OnResultMsgInfoYesNo(Messages.DialogButton msgButton)
		{
			if (msgButton == Messages.DialogButton.Yes)
			{
				Intent cartographicSystemsIntent = new Intent(this, typeof(CartographicSystemsActivity));
				StartActivityForResult(cartographicSystemsIntent, BTN_CARTOGRAPHIC_PROC_ID);
				return;
			}
			Intent cartographicSystemIntent = new Intent(this, typeof(CartographicSystemActivity));
			cartographicSystemIntent.PutExtra(CartographicSystemActivity.PARAM_MODE, (Int16)CartographicSystemActivity.CartographicSystemMode.Edit);
			StartActivityForResult(cartographicSystemIntent, BTN_PARAMETERS_CARTOGRAPHIC_PROC_ID);
		}
		#endregion

		#region OnBtnSetCartographicItemClicked
		/// <summary>
		/// Opens the editor on the given system; the edited result is applied in
		/// OnBtnSetMenuCartographicItemClicked.
		/// </summary>
		void OnBtnSetCartographicItemClicked(CoordSystem coordSystem)
		{
			Intent cartographicSystemIntent = new Intent(this, typeof(CartographicSystemActivity));
			Intent intentCartographicMode = cartographicSystemIntent.PutExtra(CartographicSystemActivity.PARAM_MODE, (Int16)CartographicSystemActivity.CartographicSystemMode.Edit);
			cartographicSystemIntent.PutExtra(CartographicSystemActivity.PARAM_SYSTEM, coordSystem);
			StartActivityForResult(cartographicSystemIntent, BTN_PARAMETERS_CARTOGRAPHIC_PROC_ID);
		}
		#endregion

		#region OnBtnSetMenuCartographicItemClicked
		/// <summary>
		/// Applies an edited system to the project. boolAsk is computed before Assign because
		/// Assign replaces the project name. The question about setting the base is skipped only
		/// when the project had no name and the survey mode is not CoordinateSystem.
		/// </summary>
		void OnBtnSetMenuCartographicItemClicked(CoordSystem coordSystem)
		{
			Boolean boolAsk = true;
			if (Document.GpsStore.Project.Name.Trim().Length == 0 && Document.GpsStore.SurveyMode != LocalizationHorizMode.CoordinateSystem)
			{
				boolAsk = false;
			}

			Document.GpsStore.Project.Assign(coordSystem);
			// Marked as not user-defined once it has been set from a returned system.
			Document.GpsStore.Project.UserDefined = false;
			Document.GpsStore.WriteTo(Document.Storage);
			// GPS points are recomputed only when positions come from the coordinate system.
			if (Document.GpsStore.SurveyMode == LocalizationHorizMode.CoordinateSystem)
			{
				Document.Survey.CalculateGPSPoints(Document.Storage);
			}
			// The menu is rebuilt before the question so that it already shows the new system.
			LoadMenu();

			if (boolAsk)
			{
				Messages.MessageInformationYesNo(this, strsLanguage[LanguageManager.COORDSYSSET_ACTIVATE_BASE_ERROR],
					strsLanguage[LanguageManager.COORDSYSSET_ACTIVATE_BASE_ERROR + 1], new Messages.MessageProc(OnResultMsgInfoYesNoCartographic));
			}
		}

		private void OnResultMsgInfoYesNoCartographic(Messages.DialogButton msgButton)
		{
			if (msgButton == Messages.DialogButton.Yes)
			{
				CoordSystemMode = FixStage.BaseSet;
				Intent coordSystemsModeIntent = new Intent(this, typeof(CoordSystemsModeActivity));
				Intent intentcartographicMode = coordSystemsModeIntent.PutExtra(CoordSystemsModeActivity.PARAM_COORDSYSTMODE_TYPE, (Int16)CoordSystemMode);
				Intent intentcartographicModeIsAndFromCoordSys = coordSystemsModeIntent.PutExtra(CoordSystemsModeActivity.PARAM_COORDSYSTMODE_SET_CARTOGRAPHIC, true);
				// Opens the mode screen in BaseSet mode, flagged as coming from setting a
				// cartographic system. This request code matches no branch in OnActivityResult, so
				// on return only OnResume's menu refresh runs.
				StartActivityForResult(coordSystemsModeIntent, 0x06);
			}
		}
		#endregion
		#endregion
	}
}
