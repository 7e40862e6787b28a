/*
 * Lets the user pick a file format from a menu and imports the chosen file into the current job,
 * which is held in BOQ and taken from MainActivity.AppActivity.Document. A menu click calls
 * BOQ.Survey.BeginImport and then opens a file dialog with an extension and a request code.
 * OnActivityResult routes the returned FILE_NAME to a starter for that format, and some starters
 * first open a settings activity, a choice dialog or a yes/no message before continuing. Most
 * formats then run a ProgressDialogTask: its main procedure resets the counters, sets
 * BOQ.IsDuringExport, gives the format's importer the job's add-point or add-line methods, clears
 * the flag and saves line store data. Its completion procedure shows a toast and, on success,
 * opens ImportReport through StartReport. gsFileName, gbDelete and the counters are shared by
 * these steps, so a starter must set gsFileName before its task or dialog reads it.
 */
using System;
using System.IO;
using System.Collections.Generic;
using Java.Lang;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Widget;
using Android.Views;
using Android.Content;

using MIRITIA.ImportExport;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;
using MIRITIA.Collaborative;

namespace XPAD.ImportExport
{
		
	[Activity(Label = "MainImport")] 		
	public partial class MainImport: MIRITIA.Components.UI.BaseActivity, 
		MIRITIA.Components.UI.ToolBar.IOnBarListener
	{
		#region Constants/Variables		
		/// <summary>
		/// Menu item identifiers. AddMenuItem stores one as the item's Tag, and the click handler
		/// switches on that value to pick a file extension and a request code.
		/// </summary>
		const short IMPORT_XPAD_DXF = 0;
		const short XPAD_DXF_IMPORT_FROM_XPAD = 0;
		const short IMPORT_CADNET_NCN = 1;
		const short IMPORT_XPAD_ASC = 2;
		const short IMPORT_XPAD_GSI = 3;
		const short IMPORT_XPAD_TopoXML = 4;
		const short IMPORT_XPAD_XML = 5;
		const short IMPORT_XPAD_TheoTachy = 6;
		const short IMPORT_XPAD_ShapeESRI = 9;
		const short IMPORT_XPAD_DXF_FromAC2006 = 10;
		const short IMPORT_XPAD_DXF_FromAC2007 = 11;
		const short IMPORT_XPAD_KOF = 12;
		const short IMPORT_XPAD_KOF_Big = 13;
		const int XPAD_DXF_TOPOGRAFIC_INFO = 1;
		const int XPAD_DXF_SURVEY_INFO = 2;		
		const int XLASC_NAME_NUMBER_CODE_EN_SE = 3;
		const int XLASC_INDEX_NUMBER_CODE_EN_SE_GENERIC = 4;
		const int XLASC_NUMBER_CODE_XY = 5;
		const int XLASC_NUMBER_XYZ_CODE = 6;
		const int XLASC_INDEX_NUMBER_X_Y = 7;
		const int XLASC_INDEX_NUMBER__Z = 8;
		const int XLASC_XL_NAME_CODE_Y_X = 9;
		const int XLASC_XL_NAME_CODE_EN_SE = 10;
		const int XLASC_NEZCD_COMMA = 20;
		const short XLASC_NAME__Y_X = 21;
		
		PanelLabelInput panelAppActivityName;
		LinearLayout menuLayout;

		/// <summary>
		/// Localized strings loaded in OnCreate. Every caption and message below is picked by a
		/// fixed index, and the highest index used is 55, so the MainImport resource must hold at
		/// least 56 strings or the lookup throws.
		/// </summary>
		string[] rsrcStringsArray;				
		/// <summary>
		/// The open job, cached in Init_Bars. The task procedures pass its Survey and Polylines
		/// methods to the importers as callbacks, toggle its IsDuringExport flag and save through
		/// its LineStore and GISFeatures.
		/// </summary>
		Surveying.CommandLineInvoker BOQ;
		
		/// <summary>
		/// Path of the file being imported. A starter sets it, and it is read later by the task
		/// procedure, by the GSI settings round trip or by a dialog callback. Each task procedure
		/// resets it to an empty string on both success and failure, so every new import must set
		/// it again.
		/// </summary>
		string gsFileName;
		string gsTargetFileName;

		/// <summary>
		/// Counts the importers assign through out parameters; StartReport reads them for the
		/// report screen. Every task procedure zeroes them first so that values from an earlier
		/// import are not carried into the next report.
		/// </summary>
		int m_iTotalPointsCount;
		int m_iTotalSurveyLinesCount;
		int m_iNullOrEmptyRefCode;
		
		/// <summary>
		/// Delete option chosen in the GSI settings, forwarded to the report. Only the GSI task
		/// procedures assign it; other imports pass its current value to the report unchanged.
		/// </summary>
		bool gbDelete;
		
		#endregion
		
		#region Activity events

		/// <summary>
		/// Constructor <c>MainImport</c>
		/// </summary>
		public MainImport() : base(MIRITIA.Components.UI.AppBarOptions.None)
		{
		}
		
		/// <summary>
		/// Called when the activity is first created and will be displayed.
		/// </summary>
		/// <param name="bundle">Bundle.</param>
		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);
					
			// Loaded before Init_Bars, which indexes into the array for the title, the panel
			// caption and the menu captions.
			rsrcStringsArray = MIRITIA.LanguageManager.LoadStrings(Resource.Raw.MainImport);

			// The layout must be set before Init_Bars, because FindViewById for the name panel and
			// the menu layout searches this content view.
			SetContentView(Resource.Layout.layMainImport);
			
			Init_Bars();
		}
		
		/// <summary>		
		/// Bottom Bar Item clicked
		/// </summary>
		/// <param name="sender">Bar.</param>
		/// <param name="position">Index.</param>
		public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
		{
			// Only the bottom bar is handled. Position 0 is Cancel because Init_Bars adds it
			// first; it closes the screen with Result.Canceled. The other positions do nothing
			// here.
			if (sender == BottomBar)
			{
				int iIndex = position;
				if (iIndex == 0)
				{
					SetResult(Result.Canceled);
					Finish();
					return;
				}
			}
		}
		
		/// <summary>
		/// Raises the activity result event.
		/// </summary>
		/// <param name="requestCode">Request code.</param>
		/// <param name="resultCode">Result code.</param>
		/// <param name="data">Data.</param>
		protected override void OnActivityResult(int requestCode, 
			[GeneratedEnum] Android.App.Result resultCode, 
			Android.Content.Intent data)
		{
			// Each request code belongs to a file dialog or an activity started from this screen.
			// Most branches ignore resultCode and only need a non-null intent carrying
			// Const.FILE_NAME; with a null intent nothing happens.
			base.OnActivityResult(requestCode, resultCode, data);			
			
			//- XPAD DXF part
			if (requestCode == Const.REQUEST_XPAD_XPADDXF_IMPORT_FROM_XPAD)
			{
				if (data != null)
				{
				    string sFile = data.GetStringExtra(Const.FILE_NAME);
					// DXF is handed to the main activity's JobImportDXF with this screen as
					// context and the default topo colors, so none of the task procedures or
					// counters in this class take part.
					MainActivity.AppActivity.JobImportDXF(this, sFile, 
						Const.XPAD_IMPORT_FROM_XPAD_TOPO_DEFAULT_COLORS);					
				}
			}			
			else if (requestCode == Const.REQUEST_XPAD_ASC_IMPORT)
			{
				if (data != null)
				{
				    string sFile = data.GetStringExtra(Const.FILE_NAME);
					XPAD_ASCII_Import(sFile);
				}
			}
			else if (requestCode == Const.REQUEST_XPAD_GSI_IMPORT)
			{
				if (data != null)
				{
				    string sFile = data.GetStringExtra(Const.FILE_NAME);
					// GSI does not import yet. The path is stored and the settings activity is
					// opened; its answer arrives in the REQUEST_XPAD_GSI_IMPORT_SETTINGS branch
					// further down.
					XPAD_GSI_Import(sFile);
				}
			}
			else if (requestCode == Const.REQUEST_XPAD_TopoXML_Import)
			{
				if (data != null)
				{
				    string sFile = data.GetStringExtra(Const.FILE_NAME);
					XPAD_LandXML_Import(sFile);
				}
			}
			else if (requestCode == Const.REQUEST_XPAD_ShapeESRI_IMPORT)
			{
				if (data != null)
				{
				    string sFile = data.GetStringExtra(Const.FILE_NAME);
					XPAD_ShapeESRI_Import(sFile);
				}
			}
			else if (requestCode == Const.REQUEST_XPAD_CADNET_IMPORT)
			{
				if (data != null)
				{
				    string sFile = data.GetStringExtra(Const.FILE_NAME);
					XPAD_CADNET_Import(sFile);
				}
			}
			else if (requestCode == Const.REQUEST_XPAD_TheoTachy_IMPORT)
			{
				if (data != null)
				{					
					string sFileName = data.GetStringExtra(Const.FILE_NAME);
					XPAD_TheoTachy_Import(sFileName);
				}
			}
			else if (requestCode == Const.REQUEST_XPAD_XML_Import)
			{
				if (data != null)
				{
				    string sFile = data.GetStringExtra(Const.FILE_NAME);
					XPAD_XML_Import(sFile);
				}
			}
			else if (requestCode == Const.REQUEST_XPAD_XML_IMPORT_RASTER)
			{
				// Only this branch and the GSI settings branch require Result.Ok. The raster
				// dialog returns the origin and its scale (meters per pixel), and each defaults
				// to 0 when absent.
				if ((resultCode == Result.Ok) && (data != null))
				{
					string sFileName = data.GetStringExtra(dlgImportRaster.PARAM_FILENAME);
					double dEast = data.GetDoubleExtra(dlgImportRaster.PARAM_POSITION_X, 0);
					double dNorth = data.GetDoubleExtra(dlgImportRaster.PARAM_POSITION_Y, 0);
					double dScala = data.GetDoubleExtra(dlgImportRaster.PARAM_SCALA, 0);
				
					// Example: east 1000, north 2000 and scale 0.5 produce a raster whose origin
					// is (1000, 2000) and whose pixel size is 0.5.
					XPAD_RasterSmallSettings_Import(sFileName, dEast, dNorth, dScala);
				}		
			}
			else if (requestCode == Const.REQUEST_XPAD_KOF_IMPORT)
			{
				if (data != null)
				{
				    string sFile = data.GetStringExtra(Const.FILE_NAME);
					Init_XPAD_KOF_Import(sFile);
				}
			}
			else if ((requestCode == Const.REQUEST_XPAD_GSI_IMPORT_SETTINGS) 
				&& (resultCode == Result.Ok) && (data != null))
			{
				//- GSI import settings received - start import -
				short siImportType = data.GetShortExtra("ImportType", 
					(short)MIRITIA.ImportExport.TImportExportASCIIData.CodeIsNameEastNorthElevation);
				
				// Delete defaults to false when the extra is absent. It reaches the task procedure
				// as a string argument.
				bool bDelete = data.GetBooleanExtra("Delete", false);
				
				// A missing ImportType extra falls back to CodeIsNameEastNorthElevation, which
				// imports topo points. NameEastNorthElevationCode imports datum points, and any
				// other value starts nothing.
				if (siImportType == (short)MIRITIA.ImportExport.TImportExportASCIIData.CodeIsNameEastNorthElevation)
				{					
					XPAD_GSI_ImportPoints(bDelete);
				}
				else if (siImportType == (short)MIRITIA.ImportExport.TImportExportASCIIData.NameEastNorthElevationCode)
				{
					XPAD_GSI_ImportDatumPoints(bDelete);
				}
			}
			else if (requestCode == Const.REQUEST_XPAD_KOF_IMPORT_Big)
			{
				if (data != null)
				{
				    string sFile = data.GetStringExtra(Const.FILE_NAME);
					// The second KOF menu item goes through the SBG importer rather than the plain
					// KOF one.
					Init_XPAD_KOF_Import_Big(sFile);
				}
			}
		}

		#endregion
		
		#region Layout XML - ImportExport
		
		/// <summary>
		/// Init The Top and the Bottom Bars
		/// </summary>
		private void Init_Bars()
		{				
			// Cached once here; the task procedures use this reference and do not read
			// MainActivity.AppActivity.Document again.
			BOQ = MainActivity.AppActivity.Document;
			AppBar.Title = rsrcStringsArray[0];
			
			//- Init. The Tool Bottom -			
			BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.Cancel);
			BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.Help);
			BottomBar.AddButton(MIRITIA.Components.UI.BottomBarButton.Help);
			// Registers this activity so that bar clicks reach OnBarItemClicked.
			BottomBar.RegisterBarListener(this);
			
			panelAppActivityName = FindViewById<PanelLabelInput>(Resource.Id.panelAppActivityName);
			// String 1 is the caption of the name panel, and string 0 above is the app bar title.
			panelAppActivityName.Caption = rsrcStringsArray[1];
			
			LoadMenu();
		}
				
		public void LoadMenu()
		{			
			// Items appear in call order, each followed by a separator. The constant passed here,
			// not the string index, decides what the click handler opens.
			AddMenuItem(IMPORT_XPAD_DXF, rsrcStringsArray[2], true);
			AddMenuItem(IMPORT_XPAD_ASC, rsrcStringsArray[3], true);
			AddMenuItem(IMPORT_XPAD_GSI, rsrcStringsArray[4], true);
			AddMenuItem(IMPORT_XPAD_TopoXML, rsrcStringsArray[5], true);
			AddMenuItem(IMPORT_XPAD_XML, rsrcStringsArray[6], true);
			AddMenuItem(IMPORT_XPAD_ShapeESRI, rsrcStringsArray[7], true);
			AddMenuItem(IMPORT_XPAD_KOF, rsrcStringsArray[8], true);
			AddMenuItem(IMPORT_XPAD_KOF_Big, rsrcStringsArray[9], true);
			
			// At most one extra DXF item is added, depending on LanguageSuffix; any other language
			// adds none. The Norwegian and Swedish captions are literals, while the Turkish one
			// comes from string 10.
			if (MainActivity.AppActivity.AppSettings.LanguageSuffix == MIRITIA.LanguageManager.LANGUAGE_NORWAY)
			{
				AddMenuItem(IMPORT_XPAD_DXF_FromAC2007, "Import to XPAD from AutoCad: DXF file", true);
			}
			else if (MainActivity.AppActivity.AppSettings.LanguageSuffix == MIRITIA.LanguageManager.LANGUAGE_SWEDISH)
			{
				AddMenuItem(IMPORT_XPAD_DXF_FromAC2006, "Import till XPAD från AutoCad: DXF fil", true);
			}
			else if (MainActivity.AppActivity.AppSettings.LanguageSuffix == MIRITIA.LanguageManager.LANGUAGE_TURKISH)
			{
				AddMenuItem(IMPORT_XPAD_DXF_FromAC2007, rsrcStringsArray[10], true);
			}
		}
		
		/// <summary>
		/// Add Menu Item programatically
		/// </summary>
		/// <param name="siIndex">Menu item index.</param>
		/// <param name="txt1">Txt1.</param>
		/// <param name="sep">Add a separator after the item.</param>
		private void AddMenuItem(short siIndex, string txt1, bool sep)
		{			
			// Looked up again on every call; every item and separator is appended to the same
			// LinearLayout from the content view.
			menuLayout = FindViewById<LinearLayout>(Resource.Id.menuLayout);
			MenuItem newItem = new MenuItem(this);
			newItem.Text = txt1;	
			// The short index is boxed as an int Java object so that the click handler can cast
			// the Tag back to int and compare it with the const cases.
			newItem.Tag = (Java.Lang.Object)(int)siIndex;
			newItem.MenuIcon.Visibility = ViewStates.Gone;

			// Full width, with the height taken in pixels from the list_element_heigth dimension.
			LinearLayout.LayoutParams layoutParams = 
				new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, 
					Resources.GetDimensionPixelSize(Resource.Dimension.list_element_heigth));
				
			newItem.SetVerticalGravity(GravityFlags.CenterVertical);
			newItem.LayoutParameters = layoutParams;
			
			// Each item gets its own handler. The handler reads the index back from the sender's
			// Tag instead of capturing siIndex.
			newItem.Click +=
				new System.EventHandler(
					delegate(object sender, System.EventArgs eventArgs)
				     {
						MenuItem sndMenu = (MenuItem)sender;
						int iIndex = (int)sndMenu.Tag;												
						// BeginImport runs on every click, before any file has been chosen,
						// whichever item was clicked.
						BOQ.Survey.BeginImport();						
						switch (iIndex)
						{
							// Each case opens the file dialog filtered by extension, with a
							// request code that OnActivityResult matches to a starter. LandXML and
							// raster XML both use .xml and the two KOF items both use .kof; in
							// each pair only the request code tells them apart.
							case IMPORT_XPAD_DXF:
								//- DXF file selection for XPAD point&lines import							
								MainActivity.AppActivity.DoOpenFileDialog(this, ".dxf", Const.REQUEST_XPAD_XPADDXF_IMPORT_FROM_XPAD);
								break;
							case IMPORT_CADNET_NCN:
								MainActivity.AppActivity.DoOpenFileDialog(this, ".ncn", Const.REQUEST_XPAD_CADNET_IMPORT);
								break;
							case IMPORT_XPAD_ASC :
								MainActivity.AppActivity.DoOpenFileDialog(this, ".asc", Const.REQUEST_XPAD_ASC_IMPORT);								
								break;
							case IMPORT_XPAD_GSI:
								MainActivity.AppActivity.DoOpenFileDialog(this, ".gsi", Const.REQUEST_XPAD_GSI_IMPORT);								
								break;
							case IMPORT_XPAD_TopoXML:
								MainActivity.AppActivity.DoOpenFileDialog(this, ".xml", Const.REQUEST_XPAD_TopoXML_Import);								
								break;
							case IMPORT_XPAD_XML:
								MainActivity.AppActivity.DoOpenFileDialog(this, ".xml", Const.REQUEST_XPAD_XML_Import);								
								break;
							case IMPORT_XPAD_TheoTachy :
								MainActivity.AppActivity.DoOpenFileDialog(this, ".tsoc", Const.REQUEST_XPAD_TheoTachy_IMPORT);
								break;
							case IMPORT_XPAD_KOF:
								MainActivity.AppActivity.DoOpenFileDialog(this, ".kof", Const.REQUEST_XPAD_KOF_IMPORT);								
								break;
							case IMPORT_XPAD_ShapeESRI:
								MainActivity.AppActivity.DoOpenFileDialog(this, ".shp", Const.REQUEST_XPAD_ShapeESRI_IMPORT);
								break;
							case IMPORT_XPAD_KOF_Big:
								MainActivity.AppActivity.DoOpenFileDialog(this, ".kof", Const.REQUEST_XPAD_KOF_IMPORT_Big);								
								break;								
						}
				      });			
			
			newItem.SetTextApparance(Android.Resource.Style.TextAppearanceMedium);
			newItem.SetBackgroundResource(Resource.Drawable.menu_item_background);
			newItem.SetPadding(10, 0, 10, 0);
			
			menuLayout.AddView(newItem);
			
			if (sep)
			{
				// A one-pixel dark gray horizontal line. It is tagged with Const.NO_PRN_MNU_ITM,
				// unlike the menu items, which carry an int index.
				Separator liItem = 
					new Separator(this, 
						Separator.SeparatorOriantation.orizontal, 
						ViewGroup.LayoutParams.MatchParent, 
						Resources.GetColor(Android.Resource.Color.DarkerGray),
						1);
				
				liItem.Tag = Const.NO_PRN_MNU_ITM;
				menuLayout.AddView(liItem);
			}

		}
		
		#endregion //- Layout XML -
		
		#region Private Procedures/Functions Global

		/// <summary>
		/// External procedure to generate Report after Import EndImport
		/// </summary>
		/// <param name="sASCIIFileFullPath">Text passed to the report as file path.</param>
		/// <param name="siImportType">Si import type.</param>
		private void StartReport(
			string sASCIIFileFullPath, 
			ImportExportType siImportType)
		{		
			//- Start activity for report -
			Intent xpadReport = new Intent(this, typeof(ImportReport));
			// The ascii_file_path extra receives whatever text the caller passes. In this class
			// that is a resource string or a literal such as "KOF", not the imported path.
			xpadReport.PutExtra ("ascii_file_path", sASCIIFileFullPath);
			// The enum travels as a short, so the receiving activity has to read it back as a
			// short extra.
			xpadReport.PutExtra ("import_type", (short)siImportType);
			// The counters are sent as they stand when StartReport runs. Calling it from a
			// completion procedure ensures the importer has already assigned them.
			xpadReport.PutExtra ("PointsCount", m_iTotalPointsCount);
			xpadReport.PutExtra ("SurveyLinesCount", m_iTotalSurveyLinesCount);
			xpadReport.PutExtra ("NullOrEmptyRefCode", m_iNullOrEmptyRefCode);	
			xpadReport.PutExtra ("Delete", gbDelete);	
			// The report is started as a plain activity, not for a result, so this screen stays
			// open beneath it.
			this.StartActivity(xpadReport);
		}		

		#endregion		
		
		#region Private procedures & functions
		
		/// <summary>
		/// ImportExport of ASCII XPAD files
		/// </summary>
		/// <param name="sFileName">File Name.</param>
		private void XPAD_ASCII_Import(string sFileName)
		{			
			//- Call new activity for Import XY XPAD Ascii File -
			if (System.IO.File.Exists (sFileName)) 
			{
				// ASCII import runs entirely in ImportASCIIActivity, which is started without a
				// result, so no counters, toast or report from this class are used. A missing file
				// does nothing.
				Intent newActivy = new Intent(this, typeof(ImportASCIIActivity));	
				newActivy.PutExtra("ascii_file_path", sFileName);
				StartActivity(newActivy);
			}
		}
		
		private void XPAD_GSI_Import(string sFileName)
		{
			// No existence check here. The path is kept in gsFileName across the settings activity
			// and is checked when the chosen import starts.
			gsFileName = sFileName;			
			Intent newActivity = new Intent(this, typeof(ImportGSIActivity)); 					
			this.StartActivityForResult(newActivity, Const.REQUEST_XPAD_GSI_IMPORT_SETTINGS);
		}
		
		private void XPAD_GSI_ImportPoints(bool _bDelete)
		{
			if (System.IO.File.Exists (gsFileName)) 
			{
				// The Delete choice reaches the task as a Java string. For example,
				// true.ToString() gives "True", which Convert.ToBoolean in the main procedure
				// turns back into true.
				Java.Lang.String[] stringArgs = new Java.Lang.String[1];
				stringArgs[0] = new Java.Lang.String(_bDelete.ToString());

				// The task shows strings 23 and 24 with the file name, runs GSITask_ImportPoints
				// with stringArgs and hands its bool result to GSITask_ImportPointsComplete.
				MIRITIA.Dialogs.ProgressDialogTask importGSITask = new MIRITIA.Dialogs.ProgressDialogTask(
					this,
					rsrcStringsArray[23],
					rsrcStringsArray[24] + " - " + Path.GetFileNameWithoutExtension(
						gsFileName) + "...",
					new MIRITIA.Dialogs.ProgressDialogTaskMainProc(
						GSITask_ImportPoints),
					new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(
						GSITask_ImportPointsComplete),
					false,
					null);
				importGSITask.Execute(stringArgs);
			}
		}
		
		/// <summary>
		/// Topo point variant. The importer gets BOQ.Survey.External_AddTopoPoint as its add-point
		/// callback. The method returns the importer's result, or false if anything throws.
		/// </summary>
		private bool GSITask_ImportPoints(
			MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc _oUpdateProgressDelegate,
			params Java.Lang.String[] args)
		{
			try
			{
				gbDelete = Convert.ToBoolean(args[0].ToString());
				m_iTotalPointsCount = 0;
				m_iTotalSurveyLinesCount = 0;
				m_iNullOrEmptyRefCode = 0;

				// IsDuringExport stays true while the importer calls back into the job to add
				// points. If the importer throws, the catch block resets it.
				BOQ.IsDuringExport = true;

				TImpExpGSI importGSIFile = 
					new TImpExpGSI(this, gsFileName); 
				// The task's progress delegate is wrapped so the importer can report progress.
				// Removing a fresh wrapper later works because delegate equality compares the
				// target and the method.
				importGSIFile.OnSetProgressBar += new UpdateProgressProc(
					_oUpdateProgressDelegate);
				// The counters are out parameters: the importer assigns them.
				bool bResult = importGSIFile.ImportPoints(
				             		new TExternal_AddPoint( 
						           		BOQ.Survey.External_AddTopoPoint), 
			                   		        gbDelete, 
			                   		        out m_iTotalPointsCount, 
			                             		out m_iTotalSurveyLinesCount, 
			                             		out m_iNullOrEmptyRefCode);
				importGSIFile.OnSetProgressBar -= new UpdateProgressProc(
					_oUpdateProgressDelegate);

				BOQ.IsDuringExport = false;
				
				// Line store quick table data is saved to the job directory after a completed
				// import; an exception skips this save.
				BOQ.LineStore.SaveQuickTableData(BOQ.DirectoryPath);

				gsFileName = "";
				return bResult;
			}
			catch
			{
				BOQ.IsDuringExport = false;
				gsFileName = "";
				return false;
			}
		}
		
		/// <summary>
		/// Receives the main procedure's result. On success it shows a toast and opens the report
		/// with the GSI type; on failure it shows only a toast.
		/// </summary>
		private void GSITask_ImportPointsComplete(bool _bResult)
		{
			if (_bResult)
			{
				MIRITIA.Core.Toast.MakeText(this, 
	                                  rsrcStringsArray[25],
	                                  ToastLength.Long).Show();
				this.StartReport(rsrcStringsArray[26],
						 		ImportExportType.ImportGSI);
			}
			else
			{
	            MIRITIA.Core.Toast.MakeText(this, 
	                                  rsrcStringsArray[27] + Common.CRCR +
	                                  Path.GetFileName(gsFileName),
	                                  ToastLength.Long).Show();
			}
		}
		
		/// <summary>
		/// Same flow as XPAD_GSI_ImportPoints, chosen when the settings return
		/// NameEastNorthElevationCode. It shows strings 28 and 29 and runs the datum variant of the
		/// task.
		/// </summary>
		private void XPAD_GSI_ImportDatumPoints(bool _bDelete)
		{
			if (System.IO.File.Exists (gsFileName)) 
			{
				Java.Lang.String[] stringArgs = new Java.Lang.String[1];
				stringArgs[0] = new Java.Lang.String(_bDelete.ToString());

				MIRITIA.Dialogs.ProgressDialogTask importGSITask = new MIRITIA.Dialogs.ProgressDialogTask(
					this,
					rsrcStringsArray[28],
					rsrcStringsArray[29] + " - " + Path.GetFileNameWithoutExtension(
						gsFileName) + "...",
					new MIRITIA.Dialogs.ProgressDialogTaskMainProc(
						GSITask_ImportDatumPoints),
					new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(
						GSITask_ImportDatumPointsComplete),
					false,
					null);
				importGSITask.Execute(stringArgs);
			}							
		}
		
		private bool GSITask_ImportDatumPoints(
			MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc _oUpdateProgressDelegate,
			params Java.Lang.String[] args)
		{
			try
			{
				gbDelete = Convert.ToBoolean(args[0].ToString());
				m_iTotalPointsCount = 0;
				m_iTotalSurveyLinesCount = 0;
				m_iNullOrEmptyRefCode = 0;

				BOQ.IsDuringExport = true;

				TImpExpGSI importGSIFile = 
					new TImpExpGSI(this, gsFileName); 
				importGSIFile.OnSetProgressBar += new UpdateProgressProc(
					_oUpdateProgressDelegate);
				// The only difference from GSITask_ImportPoints is the add-point callback,
				// External_AddDatumPoint.
				bool bResult = importGSIFile.ImportPoints(
				             		new TExternal_AddPoint( 
						           		BOQ.Survey.External_AddDatumPoint), 
			                     		gbDelete,
			                   		        out m_iTotalPointsCount, 
			                             		out m_iTotalSurveyLinesCount, 
			                             		out m_iNullOrEmptyRefCode);
				importGSIFile.OnSetProgressBar -= new UpdateProgressProc(
					_oUpdateProgressDelegate);

				BOQ.IsDuringExport = false;

				BOQ.LineStore.SaveQuickTableData(BOQ.DirectoryPath);

				gsFileName = "";
				return bResult;
			}
			catch
			{
				BOQ.IsDuringExport = false;
				gsFileName = "";
				return false;
			}
		}
		
		/// <summary>
		/// Mirrors GSITask_ImportPointsComplete, with strings 30 to 32 and the same GSI report
		/// type.
		/// </summary>
		private void GSITask_ImportDatumPointsComplete(bool _bResult)
		{
			if (_bResult)
			{
				MIRITIA.Core.Toast.MakeText(this, 
	                                  rsrcStringsArray[30],
	                                  ToastLength.Long).Show();
				this.StartReport(rsrcStringsArray[31],
						 		ImportExportType.ImportGSI);
			}
			else
			{
	            MIRITIA.Core.Toast.MakeText(this, 
	                                  rsrcStringsArray[32] + Common.CRCR +
	                                  Path.GetFileName(gsFileName),
	                                  ToastLength.Long).Show();
			}
		}
		
		#endregion
				
		#region Private procedures & function XPAD_XML_IMPORT

		/// <summary>
		/// Import of a LandXML file
		/// </summary>
		/// <param name="sFileName">File name.</param>
		private void XPAD_LandXML_Import(string sFileName)
		{
			// Runs the task directly, with no settings step. The task takes the path from
			// gsFileName, not from its empty argument array.
			gsFileName = sFileName;
			if (System.IO.File.Exists (sFileName)) 
			{
				MIRITIA.Dialogs.ProgressDialogTask importLandXMLTask = new MIRITIA.Dialogs.ProgressDialogTask(
					this,
					rsrcStringsArray[33],
					rsrcStringsArray[34] + " - " + Path.GetFileNameWithoutExtension(
						sFileName) + "...",
					new MIRITIA.Dialogs.ProgressDialogTaskMainProc(
						LandXMLTask_Import),
					new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(
						LandXMLTask_ImportComplete),
					false,
					null);
				importLandXMLTask.Execute(new Java.Lang.String[0]);
			}
		}
		
		private bool LandXMLTask_Import(
			MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc _oUpdateProgressDelegate,
			params Java.Lang.String[] args)
		{
			try
			{
				m_iTotalPointsCount = 0;
				m_iTotalSurveyLinesCount = 0;
				m_iNullOrEmptyRefCode = 0;

				BOQ.IsDuringExport = true;

				TLandXML landXML = new TLandXML(this, gsFileName);
				landXML.OnSetProgressBar += new UpdateProgressProc(
					_oUpdateProgressDelegate);
				// LandXML gets three callbacks: topo points and datum points go to BOQ.Survey, and
				// lines go to BOQ.Polylines.
				bool bResult = landXML.Import( 
					             new TExternal_AddPoint (
						             BOQ.Survey.External_AddTopoPoint),
					             new TExternal_AddPoint (
						             BOQ.Survey.External_AddDatumPoint),
					             new TExternal_AddLine (
						             BOQ.Polylines.External_AddLine),
					             out m_iTotalPointsCount,
					             out m_iTotalSurveyLinesCount,
					             out m_iNullOrEmptyRefCode);
				landXML.OnSetProgressBar -= new UpdateProgressProc(
					_oUpdateProgressDelegate);

				BOQ.IsDuringExport = false;

				BOQ.LineStore.SaveQuickTableData(BOQ.DirectoryPath);

				gsFileName = "";
				return bResult;
			}
			catch
			{
				BOQ.IsDuringExport = false;
				gsFileName = "";
				return false;
			}
		}
		
		/// <summary>
		/// On success the report is opened with the ImportXPADXML type.
		/// </summary>
		private void LandXMLTask_ImportComplete(bool _bResult)
		{
			if (_bResult)
			{
				MIRITIA.Core.Toast.MakeText(this, 
	                                  rsrcStringsArray[35],
	                                  ToastLength.Long).Show();
				this.StartReport(rsrcStringsArray[36],
						 		ImportExportType.ImportXPADXML);
			}
			else
			{
	            MIRITIA.Core.Toast.MakeText(this, 
	                                  rsrcStringsArray[37] + Common.CRCR +
	                                  Path.GetFileName(gsFileName),
	                                  ToastLength.Long).Show();
			}
		}

		/// <summary>
		/// Raster XML file: ask for the raster settings
		/// </summary>
		/// <param name="sFileName">File name.</param>
		private void XPAD_XML_Import(string sFileName)
		{	
			// The raster file is not read here. The overlay is created in OnActivityResult under
			// REQUEST_XPAD_XML_IMPORT_RASTER, and only when the dialog returns Result.Ok.
			gsFileName = sFileName;
			if (System.IO.File.Exists (sFileName)) 
			{
				Intent newActivity = new Intent(this, typeof(dlgImportRaster));
				// The returned intent is the same object as newActivity. The file name extra is
				// sent to the raster settings dialog and comes back under the same key.
				Intent intent = newActivity.PutExtra(dlgImportRaster.PARAM_FILENAME, gsFileName);
				StartActivityForResult(newActivity, Const.REQUEST_XPAD_XML_IMPORT_RASTER);
			}				
		}
		#endregion			
		
		#region Private procedures & functions for SHAPE_ESRI
		
		/// <summary>
		/// Ask the import type of an ESRI Shape file
		/// </summary>
		/// <param name="_sFileName">File name.</param>
		private void XPAD_ShapeESRI_Import(string _sFileName)
		{
			// Offers two import types in a menu dialog. The first caption ends with the job's
			// east, north and elevation names, and the second comes from string 14. The choice
			// comes back through ListIemClick.
			gsFileName = _sFileName;
			if (System.IO.File.Exists(gsFileName))
			{
				List<QuickAction> QuickActions = new List<QuickAction>();				

				QuickActions.Add(new QuickAction(rsrcStringsArray[38] + " - " +
					MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.EastName +
					MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.NorthName +
					MainActivity.AppActivity.Document.DocumentSettings.CoordinateNames.ElevName
					, QuickAction.MENU_TAG_FIRST));
				
				QuickActions.Add(new QuickAction(rsrcStringsArray[14], QuickAction.MENU_TAG_LAST));
				
				// The dialog calls ListIemClick with the index of the chosen entry.
				MIRITIA.Components.UI.Dialogs.DialogMenuList(this, rsrcStringsArray[15], QuickActions, 
					true, false, 
					Resources.GetDimensionPixelSize(Resource.Dimension.list_element_heigth), 
					new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(ListIemClick));
			}
		}
		
		void ListIemClick(int _iIndex)
		{
			// Any exception while building or starting the task is caught and dropped, so no toast
			// appears in that case.
			try
			{
				Java.Lang.String[] stringArgs = new Java.Lang.String[1];
				// The index travels as a string and is parsed back in ShapeESRITask_Import.
				stringArgs[0] = new Java.Lang.String(_iIndex.ToString());

				MIRITIA.Dialogs.ProgressDialogTask importShapeTask = new MIRITIA.Dialogs.ProgressDialogTask(
					this,
					rsrcStringsArray[39],
					rsrcStringsArray[40] + " - " + Path.GetFileNameWithoutExtension(
						gsFileName) + "...",
					new MIRITIA.Dialogs.ProgressDialogTaskMainProc(
						ShapeESRITask_Import),
					new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(
						ShapeESRITask_ImportComplete),
					false,
					null);
				importShapeTask.Execute(stringArgs);
			}
			catch
			{
			}
		}
		
		private bool ShapeESRITask_Import(
			MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc _oUpdateProgressDelegate,
			params Java.Lang.String[] args)
		{
			try
			{
				// Example for the import type below: the argument "0" (the first action) gives
				// bXYZ true, and "1" gives false.
				m_iTotalPointsCount = 0;
				m_iTotalSurveyLinesCount = 0;
				m_iNullOrEmptyRefCode = 0;

				//- X, Y, Z displacement import type -
				bool bXYZ = Convert.ToInt32(args[0].ToString()) == 0;

				BOQ.IsDuringExport = true;

				TEsriShape esriShape = new TEsriShape(this, gsFileName);
				esriShape.OnSetProgressBar += new UpdateProgressProc(
					_oUpdateProgressDelegate);

				bool bGISFeaturesAdded = false;
				bool bResult = false;
				// The GIS feature and attribute callbacks are passed only when IsFeatureTen
				// returns true. Otherwise typed nulls are passed, and the casts keep the call
				// bound to the same Import overload.
				if (Surveying.LicenseManager.IsFeatureTen())
				{
					bResult = esriShape.Import(
						new TExternal_AddPoint(
							BOQ.Survey.External_AddTopoPoint),
						new TExternal_AddPolyLine(
							BOQ.Polylines.External_AddPolyLine),
						new TExternal_AddPolyLine3D(
							BOQ.Polylines.External_AddPolyLine3D),
						new TExternal_AddGISFeature(
							BOQ.External_AddGISFeature),
						new TExternal_AddGISAttribute(
							BOQ.External_AddGISAttribute),
						new TExternal_CalculateNEZ(
							BOQ.External_CalculateNEZ),
						bXYZ,
						out m_iTotalPointsCount,
						out m_iTotalSurveyLinesCount,
						out m_iNullOrEmptyRefCode,
						out bGISFeaturesAdded);
				}
				else
				{
					bResult = esriShape.Import(
						new TExternal_AddPoint(
							BOQ.Survey.External_AddTopoPoint),
						new TExternal_AddPolyLine(
							BOQ.Polylines.External_AddPolyLine),
						new TExternal_AddPolyLine3D(
							BOQ.Polylines.External_AddPolyLine3D),
						(TExternal_AddGISFeature)null,
						(TExternal_AddGISAttribute)null,
						new TExternal_CalculateNEZ(
							BOQ.External_CalculateNEZ),
						bXYZ,
						out m_iTotalPointsCount,
						out m_iTotalSurveyLinesCount,
						out m_iNullOrEmptyRefCode,
						out bGISFeaturesAdded);
				}

				esriShape.OnSetProgressBar -= new UpdateProgressProc(
					_oUpdateProgressDelegate);

				BOQ.IsDuringExport = false;

				// bGISFeaturesAdded is an out value from the importer. GIS features are saved only
				// when it reports that some were added.
				if (bGISFeaturesAdded)
				{
					BOQ.GISFeatures.SaveGISFeatures();
				}

				BOQ.LineStore.SaveQuickTableData(BOQ.DirectoryPath);

				gsFileName = "";
				return bResult;
			}
			catch
			{
				BOQ.IsDuringExport = false;
				gsFileName = "";
				return false;
			}
		}
		
		/// <summary>
		/// On success the report is opened with the ImportShapeESRI type.
		/// </summary>
		private void ShapeESRITask_ImportComplete(bool _bResult)
		{
			if (_bResult)
			{
				MIRITIA.Core.Toast.MakeText(this, 
	                                  rsrcStringsArray[41],
	                                  ToastLength.Long).Show();
				this.StartReport(rsrcStringsArray[42],
						 		ImportExportType.ImportShapeESRI);
			}
			else
			{
	            MIRITIA.Core.Toast.MakeText(this, 
	                                  rsrcStringsArray[43] + Common.CRCR +
	                                  Path.GetFileName(gsFileName),
	                                  ToastLength.Long).Show();
			}
		}
		#endregion
		
		#region Private procedures & functions CADNET_IMPORT
		
		private void XPAD_CADNET_Import(string _sFileName)
		{
			// The NetCad import follows the LandXML pattern, but its importer gets only a topo
			// point callback.
			gsFileName = _sFileName;
			if (System.IO.File.Exists(_sFileName))
			{
				MIRITIA.Dialogs.ProgressDialogTask importNCNTask = new MIRITIA.Dialogs.ProgressDialogTask(
					this,
					rsrcStringsArray[45],
					rsrcStringsArray[46] + " - " + Path.GetFileNameWithoutExtension(
						_sFileName) + "...",
					new MIRITIA.Dialogs.ProgressDialogTaskMainProc(
						CADNETTask_Import),
					new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(
						CADNETTask_ImportComplete),
					false,
					null);
				importNCNTask.Execute(new Java.Lang.String[0]);
			}
		}
		
		private bool CADNETTask_Import(
			MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc _oUpdateProgressDelegate,
			params Java.Lang.String[] args)
		{
			try
			{
				m_iTotalPointsCount = 0;
				m_iTotalSurveyLinesCount = 0;
				m_iNullOrEmptyRefCode = 0;

				BOQ.IsDuringExport = true;

				TNetCadNCN importNCNFile = 
					new TNetCadNCN(this, gsFileName);
				importNCNFile.OnSetProgressBar += new UpdateProgressProc(
					_oUpdateProgressDelegate);
				bool bResult = importNCNFile.Import(
					new TExternal_AddPoint( 
					         BOQ.Survey.External_AddTopoPoint), 
					       		out m_iTotalPointsCount, 
					            		out m_iTotalSurveyLinesCount, 
					            		out m_iNullOrEmptyRefCode
					          );
				importNCNFile.OnSetProgressBar -= new UpdateProgressProc(
					_oUpdateProgressDelegate);

				BOQ.IsDuringExport = false;

				BOQ.LineStore.SaveQuickTableData(BOQ.DirectoryPath);

				gsFileName = "";
				return bResult;
			}
			catch
			{
				BOQ.IsDuringExport = false;
				gsFileName = "";
				return false;
			}
		}
		
		private void CADNETTask_ImportComplete(bool _bResult)
		{
			if (_bResult)
			{
				MIRITIA.Core.Toast.MakeText(this, 
	                                  rsrcStringsArray[47],
	                                  ToastLength.Long).Show();
				this.StartReport(rsrcStringsArray[48],
						 		ImportExportType.ImportCADNET);
			}
			else
			{
	            MIRITIA.Core.Toast.MakeText(this, 
	                                  rsrcStringsArray[49] + Common.CRCR +
	                                  Path.GetFileName(gsFileName),
	                                  ToastLength.Long).Show();
			}
		}
		#endregion
		
		#region Private procedures & functions for TheoTachy

		private void XPAD_TheoTachy_Import(string _sFileName)
		{			
			gsFileName = _sFileName;
			if (System.IO.File.Exists (_sFileName)) 
			{
				// If CheckLocalization returns true, the user must confirm with a yes/no message
				// before the import runs. If it returns false, the import starts at once.
				if (TheoTachy_CheckLocalization())
				{
					//- Questions -
					MIRITIA.Messages.MessageInformationYesNo(
						this,
						rsrcStringsArray[16],
						rsrcStringsArray[17] + Common.CRCR +
							rsrcStringsArray[18],
						new MIRITIA.Messages.MessageProc(TheoTachy_ImportCheckLoc));
					// The return keeps the import from starting now; TheoTachy_ImportCheckLoc
					// starts it after the answer.
					return;
				}
				TheoTachy_Import();
			}
		}		
		#endregion
		
		#region Message box proc.
		
		private void TheoTachy_ImportCheckLoc(MIRITIA.Messages.DialogButton _ioDialogButton)
		{
			// Any button other than Yes drops the import, and gsFileName keeps the chosen path.
			if (MIRITIA.Messages.DialogButton.Yes == _ioDialogButton)
			{
				bool bResult = TheoTachy_Import();
			}
		}
		
		private bool TheoTachy_CheckLocalization()
		{
			// A separate TBrimetoDC instance is built just for the check. The import task creates
			// its own instance.
			TBrimetoDC brimetoDC = new TBrimetoDC(this, BOQ, gsFileName);
			return brimetoDC.CheckLocalization();
		}
		
		/// <summary>
		/// Always returns true once the task is started. The actual import result reaches
		/// TheoTachyTask_TheoTachyImportComplete instead.
		/// </summary>
		private bool TheoTachy_Import()
		{						
			MIRITIA.Dialogs.ProgressDialogTask importThoTachyTask = new MIRITIA.Dialogs.ProgressDialogTask(
				this,
				rsrcStringsArray[19],
				rsrcStringsArray[20] + " - " + Path.GetFileNameWithoutExtension(
					gsFileName) + "...",					
				new MIRITIA.Dialogs.ProgressDialogTaskMainProc(
				TheoTachyTask_TheoTachyImport),					
				new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(
				                                  TheoTachyTask_TheoTachyImportComplete),
				false,
				null);//no cancel method		
			importThoTachyTask.Execute(new Java.Lang.String[0]);			

			return true;
		}
		
		private bool TheoTachyTask_TheoTachyImport(
			MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc _oUpdateProgressDelegate,
			params Java.Lang.String[] args)
		{			
			try
			{
				m_iTotalPointsCount = 0;
				m_iTotalSurveyLinesCount = 0;
				m_iNullOrEmptyRefCode = 0;

				BOQ.IsDuringExport = true;
				
				// TBrimetoDC is given the job itself rather than add-point callbacks, and it
				// assigns the counters through out parameters.
				TBrimetoDC theoTachy = new TBrimetoDC(this, BOQ, gsFileName);
				theoTachy.OnSetProgressBar += new UpdateProgressProc(
					_oUpdateProgressDelegate);
				bool bResult = theoTachy.Import(
					out m_iTotalPointsCount,
					out m_iTotalSurveyLinesCount,
					out m_iNullOrEmptyRefCode);
				theoTachy.OnSetProgressBar -= new UpdateProgressProc(					
					_oUpdateProgressDelegate);
				
				BOQ.IsDuringExport = false;
				
				BOQ.LineStore.SaveQuickTableData(BOQ.DirectoryPath);
				
				gsFileName = "";
				return bResult;
			}
			catch
			{				
				BOQ.IsDuringExport = false;
				gsFileName = "";
				return false;
			}
		}
		
		
		private void TheoTachyTask_TheoTachyImportComplete(bool _bResult)
		{
			if (_bResult)
			{	
				MIRITIA.Core.Toast.MakeText(this, 
	                                  rsrcStringsArray[21],
	                                  ToastLength.Long).Show();
				// The report caption is string 44, and the report type is ImportTHEOTACHY.
				this.StartReport(rsrcStringsArray[44],
						 		ImportExportType.ImportTHEOTACHY);
			}
			else
			{
	            MIRITIA.Core.Toast.MakeText(this, 
	                                  rsrcStringsArray[22] + Common.CRCR +
	                                  Path.GetFileName(gsFileName),
	                                  ToastLength.Long).Show();
			}
		}
		#endregion

		#region Private procedures & function XPAD_KOF_IMPORT
		/// <summary>
		/// Import NEZ KOF
		/// </summary>
		/// <param name="_sFileName">File name.</param>
		private void Init_XPAD_KOF_Import(string _sFileName)
		{
			gsFileName = _sFileName;			
			
			if (System.IO.File.Exists (gsFileName)) 
			{
				// The dialog title is a fixed literal, while the message comes from string 50 plus
				// the file name.
				MIRITIA.Dialogs.ProgressDialogTask importKOFTask = new MIRITIA.Dialogs.ProgressDialogTask(
					this,
					"KOF Import",
					rsrcStringsArray[50] + " - " + Path.GetFileNameWithoutExtension(
						gsFileName) + "...",
					new MIRITIA.Dialogs.ProgressDialogTaskMainProc(
						KOFTask_Import),
					new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(
						KOFTask_ImportComplete),
					false,
					null);
				importKOFTask.Execute(new Java.Lang.String[0]);
			}
		}
		
		private bool KOFTask_Import(
			MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc _oUpdateProgressDelegate,
			params Java.Lang.String[] args)
		{
			try
			{
				m_iTotalPointsCount = 0;
				m_iTotalSurveyLinesCount = 0;
				m_iNullOrEmptyRefCode = 0;

				BOQ.IsDuringExport = true;
				
				TImpExpKOF importKOFFile = 
					new TImpExpKOF(this, gsFileName); 
				importKOFFile.OnSetProgressBar += new UpdateProgressProc(
					_oUpdateProgressDelegate);
				// KOF gets a topo point callback and a survey polyline callback, both on
				// BOQ.Survey.
				bool bResult = importKOFFile.ImportPoints(
					new TExternal_AddPoint(
						BOQ.Survey.External_AddTopoPoint),
					new TExternal_AddSurveyPolyline(
						BOQ.Survey.External_AddSurveyPolyline),
					out m_iTotalPointsCount, 
					out m_iTotalSurveyLinesCount, 
					out m_iNullOrEmptyRefCode);
				importKOFFile.OnSetProgressBar -= new UpdateProgressProc(
					_oUpdateProgressDelegate);
				
				BOQ.IsDuringExport = false;
				
				BOQ.LineStore.SaveQuickTableData(BOQ.DirectoryPath);
				
				gsFileName = "";
				return bResult;
			}
			catch
			{
				BOQ.IsDuringExport = false;
				gsFileName = "";
				return false;
			}
		}
		
		private void KOFTask_ImportComplete(bool _bResult)
		{
			if (_bResult)
			{
				MIRITIA.Core.Toast.MakeText(this, 
	                                  rsrcStringsArray[51],
	                                  ToastLength.Long).Show();
				// The literal "KOF" becomes the report's ascii_file_path text.
				this.StartReport("KOF",
				                 ImportExportType.ImportKOF);
			}
			else
			{
	            MIRITIA.Core.Toast.MakeText(this, 
	                                  rsrcStringsArray[52] + Common.CRCR +
	                                  Path.GetFileName(gsFileName),
	                                  ToastLength.Long).Show();
			}
		}

		/// <summary>
		/// Import NEZ SBG
		/// </summary>
		/// <param name="_sFileName">File name.</param>
		private void Init_XPAD_KOF_Import_Big(string _sFileName)
		{
			// Starter for the second KOF menu item. It imports through TSBG and labels its dialog
			// and report "SBG".
			gsFileName = _sFileName;
			if (System.IO.File.Exists (gsFileName)) 
			{
				MIRITIA.Dialogs.ProgressDialogTask importSBGTask = new MIRITIA.Dialogs.ProgressDialogTask(
					this,
					"SBG Import",
					rsrcStringsArray[53] + " - " + Path.GetFileNameWithoutExtension(
						gsFileName) + "...",
					new MIRITIA.Dialogs.ProgressDialogTaskMainProc(
						KOFBigTask_Import),
					new MIRITIA.Dialogs.ProgressDialogTaskCompleteProc(
						KOFBigTask_ImportComplete),
					false,
					null);
				importSBGTask.Execute(new Java.Lang.String[0]);
			}
		}
		
		private bool KOFBigTask_Import(
			MIRITIA.Dialogs.ProgressDialogTaskUpdateProgressProc _oUpdateProgressDelegate,
			params Java.Lang.String[] args)
		{
			try
			{
				m_iTotalPointsCount = 0;
				m_iTotalSurveyLinesCount = 0;
				m_iNullOrEmptyRefCode = 0;

				BOQ.IsDuringExport = true;
				
				TSBG importSBGFile = 
					new TSBG(this, gsFileName); 
				importSBGFile.OnSetProgressBar += new UpdateProgressProc(
					_oUpdateProgressDelegate);
				// Name lookup lets polylines refer to points that are already in the job. Like
				// GSI, the counters are out parameters that the importer assigns.
				bool bResult = importSBGFile.ImportPoints(
						new TExternal_AddPoint(
							BOQ.Survey.External_AddTopoPoint),
						new TExternal_AddSurveyPolyline(
							BOQ.Survey.External_AddSurveyPolyline),
						new TExternal_FindPointByName(
							BOQ.Survey.FindPointByName),
						out m_iTotalPointsCount, 
						out m_iTotalSurveyLinesCount, 
						out m_iNullOrEmptyRefCode);
				importSBGFile.OnSetProgressBar -= new UpdateProgressProc(
					_oUpdateProgressDelegate);
				
				BOQ.IsDuringExport = false;
				
				BOQ.LineStore.SaveQuickTableData(BOQ.DirectoryPath);
				
				gsFileName = "";
				return bResult;
			}
			catch
			{
				BOQ.IsDuringExport = false;
				gsFileName = "";
				return false;
			}
		}
		
		private void KOFBigTask_ImportComplete(bool _bResult)
		{
			if (_bResult)
			{
				MIRITIA.Core.Toast.MakeText(this, 
	                                  rsrcStringsArray[54],
	                                  ToastLength.Long).Show();
				// Uses ImportKOF as its report type, the same as the plain KOF import; only the
				// text "SBG" tells them apart in the report.
				this.StartReport("SBG",
						 		ImportExportType.ImportKOF);
			}
			else
			{
	            MIRITIA.Core.Toast.MakeText(this, 
	                                  rsrcStringsArray[55] + Common.CRCR +
	                                  Path.GetFileName(gsFileName),
	                                  ToastLength.Long).Show();
			}
		}
		
		#endregion

		#region Private procedures & function RASTER
		private void XPAD_RasterSmallSettings_Import(string _sFileName, double _dX, double _dY, double _dAlt)
		{
			// Builds a visible raster overlay from the dialog's origin and scale and saves it to
			// the job directory before it is added to the records.
			Surveying.RasterOverlay raster = new Surveying.RasterOverlay(BOQ, _sFileName);
			raster.IsHidden = false;
			raster.Origin.X = _dX;
			raster.Origin.Y = _dY;
			// The third value from the raster dialog (its scale) is stored as the pixel size,
			// not as an altitude.
			raster.PixelSize = _dAlt;
			raster.Save(BOQ.DirectoryPath);
			
			// Inserted at index 0, so the raster becomes the first entry in BOQ.Records. No
			// progress task, counters or report are used for rasters.
			BOQ.Records.Insert(0, (Surveying.CadRecord)raster);
			MIRITIA.Core.Toast.MakeText(this, rsrcStringsArray[12],
					ToastLength.Long).Show();
		}
		#endregion
		
	}
}
