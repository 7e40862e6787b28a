/*
 * Shows DXF export options read from the open document's CAD configuration, writes the user's
 * choices back, runs the export behind a progress dialog, and then opens a share screen for the
 * result. OnCreate fills each panel from bits of CadConfig.DXFOptions and related settings. Accept
 * goes through xExecuteTask, which saves the config and starts a ProgressDialogTask that calls
 * XExportDXFFile and then XFinishExportDXFFile. The static RefreshDxfSketches renames a temporary
 * "(sketches)" folder to match a final DXF file, rewrites the folder name inside that file, and
 * can pack both into a zip.
 */
namespace XPAD.ImportExport
{
	using System;
	using System.IO;
	using Ionic.Zip;
	using MIRITIA;
	using MIRITIA.Components.UI;
	using MIRITIA.Core;
	using MIRITIA.Dialogs;
	using Android.Content;
	using Android.OS;
	using Android.Widget;
	using Android.Views;
	using Android.App;

	using XPAD.CAD;
	using XPAD;
	using Surveying;

	/// <summary>
	/// Activity behind the DXF export screen; it implements ToolBar.IOnBarListener so the bottom
	/// bar can report button taps to OnBarItemClicked.
	/// </summary>
	[Activity(Label = "ExportDXF")]
	public class ExportDXFActivity: BaseActivity, ToolBar.IOnBarListener
	{
		// Note: if the matching strings in the lang XML file order are changed these constants must be reordered.
		private const short PARAM_TITLE_INDEX = 0;
		private const short SAVE_PROCCESS_TITLE_INDEX = 1;
		private const short CONFIRM_IMPORT_TITLE_INDEX = 1;

		public const string PARAM_FILE = "_file";    // file to export

		// Local variables
		private string[] XPLanguages;
		private PanelLabelInput InputCaption;
		private PanelLabelInput InputScreenName;
		private PanelSwitchInput InputMultiLayer;
		private PanelDoubleInput InputPointLabelHeight;
		private PanelSwitchInput InputMxLineWeights;
		private PanelSwitchInput InputMxPolygonFaces;
		private PanelComboInput InputACADVersion;
		private PanelSwitchInput InputOnlyEdited;
		private PanelSwitchInput InputStringDxf;
		private PanelSwitchInput InputFileCreatePoints;
		private PanelSwitchInput InputFileCreateEntities;
		private PanelSwitchInput InputUnZipFile;
		/// <summary>
		/// Document taken from MainActivity in OnCreate; its CadConfig supplies the initial panel
		/// values and receives the edited ones.
		/// </summary>
		private CommandLineInvoker vPelledoc;
		/// <summary>
		/// Export target path, fixed in OnCreate and used by both exporters and by the share
		/// screen.
		/// </summary>
		private string sFileName;

		public ExportDXFActivity()
			: base((AppBarOptions)ResourceIds.GetInt(201231))
		{
		}
		/// <summary>
		/// Order matters here: the language strings must be loaded before any caption is set, and
		/// the document must be fetched before sFileName and the switches are derived from it.
		/// </summary>
		protected override void OnCreate(Android.OS.Bundle bundle)
		{
			base.OnCreate(bundle);

			XPLanguages = LanguageManager.LoadStrings(ResourceIds.GetInt(200779));
			SetContentView(ResourceIds.GetInt(200783));

			AppBar.Title = XPLanguages[PARAM_TITLE_INDEX];

			BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(200791));
			BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(200795));
			BottomBar.AddButton((BottomBarButton)ResourceIds.GetInt(200799));
			BottomBar.RegisterBarListener(this);

			vPelledoc = MainActivity.AppActivity.Document;
			// The export file is always placed in the folder of the document's FileName, under the
			// name given by CommandLineInvoker.ExportFileName.
			sFileName = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(vPelledoc.FileName), CommandLineInvoker.ExportFileName);

			InputCaption = FindViewById<PanelLabelInput>(ResourceIds.GetInt(200803));
			InputScreenName = FindViewById<PanelLabelInput>(ResourceIds.GetInt(200807));
			InputMultiLayer = FindViewById<PanelSwitchInput>(ResourceIds.GetInt(200811));
			InputPointLabelHeight = FindViewById<PanelDoubleInput>(ResourceIds.GetInt(200815));
			InputPointLabelHeight.SetEditWidthFromDrawable(Resources.GetDrawable(ResourceIds.GetInt(200819)));
			InputMxLineWeights = FindViewById<PanelSwitchInput>(ResourceIds.GetInt(200823));
			InputMxPolygonFaces = FindViewById<PanelSwitchInput>(ResourceIds.GetInt(200827));
			InputACADVersion = FindViewById<PanelComboInput>(ResourceIds.GetInt(200831));
			InputOnlyEdited = FindViewById<PanelSwitchInput>(ResourceIds.GetInt(200835));
			InputStringDxf = FindViewById<PanelSwitchInput>(ResourceIds.GetInt(200839));
			InputFileCreatePoints = FindViewById<PanelSwitchInput>(ResourceIds.GetInt(200843));
			InputFileCreateEntities = FindViewById<PanelSwitchInput>(ResourceIds.GetInt(200847));
			InputUnZipFile = FindViewById<PanelSwitchInput>(ResourceIds.GetInt(200851));

			InputCaption.Caption = XPLanguages[ResourceIds.GetInt(200855)];
			InputScreenName.Caption = XPLanguages[ResourceIds.GetInt(200859)];
			InputMultiLayer.Caption = XPLanguages[ResourceIds.GetInt(200863)];
			InputPointLabelHeight.Caption = XPLanguages[ResourceIds.GetInt(200867)];
			InputMxLineWeights.Caption = XPLanguages[ResourceIds.GetInt(200871)];
			InputMxPolygonFaces.Caption = XPLanguages[ResourceIds.GetInt(200875)];
			InputOnlyEdited.Caption = XPLanguages[ResourceIds.GetInt(200879)];
			InputStringDxf.Caption = XPLanguages[ResourceIds.GetInt(200883)];
			InputFileCreatePoints.Caption = XPLanguages[ResourceIds.GetInt(200887)];
			InputFileCreateEntities.Caption = XPLanguages[ResourceIds.GetInt(200891)];
			InputUnZipFile.Caption = XPLanguages[ResourceIds.GetInt(200895)];

			// The handler is attached before the initial Checked value is assigned, and it shows
			// or hides the panels that depend on the multi-layer option.
			InputMultiLayer.SwitchComponent.OnChangedValue += new EventHandler(InputMultiLayer_OnChangedValue);
			InputMultiLayer.SwitchComponent.Checked = (vPelledoc.CadConfig.DXFOptions & TImportExportDXFOptions.ieoMultiLayer) == TImportExportDXFOptions.ieoMultiLayer;

			InputPointLabelHeight.EditComponent.DecDigits = ResourceIds.GetInt(200907);
			InputPointLabelHeight.EditComponent.MinValue = ResourceIds.GetDouble(200911);
			// When the stored label height equals the resource-supplied value, the height saved in
			// the app settings is shown instead of the document's own value.
			InputPointLabelHeight.EditComponent.Value = (vPelledoc.CadConfig.PointLabelHeight == ResourceIds.GetSingle(200919) ? MainActivity.AppActivity.AppSettings.PointLabelHeight : vPelledoc.CadConfig.PointLabelHeight);
			InputPointLabelHeight.EditComponent.CheckMinValue = ResourceIds.GetInt(200923) != 0;

			InputMxLineWeights.SwitchComponent.Checked = (vPelledoc.CadConfig.DXFOptions & TImportExportDXFOptions.ieoMxLineWeights) == TImportExportDXFOptions.ieoMxLineWeights;
			InputMxLineWeights.Separator_Visibility = (ViewStates)ResourceIds.GetInt(200935);
			InputMxPolygonFaces.SwitchComponent.Checked = (vPelledoc.CadConfig.DXFOptions & TImportExportDXFOptions.ieoMxPolygonFaces) == TImportExportDXFOptions.ieoMxPolygonFaces;
			InputUnZipFile.SwitchComponent.Checked = (vPelledoc.CadConfig.DXFOptions & TImportExportDXFOptions.ieoUnZipFile) == TImportExportDXFOptions.ieoUnZipFile;

			// AutoCAD versions
			string[] versions = new string[ResourceIds.GetInt(200955)];
			versions[ResourceIds.GetInt(200959)] = StringTable.GetString2(35118);
			versions[ResourceIds.GetInt(200963)] = StringTable.GetString2(35137);
			versions[ResourceIds.GetInt(200967)] = StringTable.GetString2(35162);
			versions[ResourceIds.GetInt(200971)] = StringTable.GetString2(35187);
			versions[ResourceIds.GetInt(200975)] = StringTable.GetString2(35212);
			versions[ResourceIds.GetInt(200979)] = StringTable.GetString2(35237);
			// Default list position, used whenever the stored version index falls outside the
			// accepted range.
			int selectedVersion = ResourceIds.GetInt(200983);

			InputACADVersion.Caption = XPLanguages[ResourceIds.GetInt(200987)];
			InputACADVersion.ComboComponent.SetDialogStyle(ResourceIds.GetInt(200991));
			// The stored version is used only if it is at least the resource-supplied lower bound
			// and below versions.Length; for example, a stored index equal to versions.Length
			// falls back to the default.
			if (vPelledoc.CadConfig.ACADVersion >= ResourceIds.GetInt(200995))
			{
				if (vPelledoc.CadConfig.ACADVersion < versions.Length)
					selectedVersion = vPelledoc.CadConfig.ACADVersion;
			}
			InputACADVersion.ComboComponent.SetSpinner(InputACADVersion.Caption, versions, selectedVersion);

			InputOnlyEdited.SwitchComponent.Checked = (vPelledoc.CadConfig.DXFOptions & TImportExportDXFOptions.ieoOnlyEdited) == TImportExportDXFOptions.ieoOnlyEdited;
			InputStringDxf.SwitchComponent.Checked = (vPelledoc.CadConfig.DXFOptions & TImportExportDXFOptions.ieoStringDxf) == TImportExportDXFOptions.ieoStringDxf;
			InputFileCreatePoints.SwitchComponent.Checked = (vPelledoc.CadConfig.DXFOptions & TImportExportDXFOptions.ieoFileCreatePoints) == TImportExportDXFOptions.ieoFileCreatePoints;
			InputFileCreateEntities.SwitchComponent.Checked = (vPelledoc.CadConfig.DXFOptions & TImportExportDXFOptions.ieoFileCreateEntities) == TImportExportDXFOptions.ieoFileCreateEntities;
		}

		protected override void OnDestroy()
		{
			base.OnDestroy();

		}

		//
		// ToolBar item selected
		//
		public void OnBarItemClicked(ToolBar sender, int position)
		{
			// Only bottom bar taps are handled; any position other than 0 or 1 does nothing here.
			if (sender == BottomBar)
			{
				switch (position)
				{
					// Cancel closes the screen without writing anything to the CAD configuration.
					case 0:    // Cancel
						SetResult((Result)ResourceIds.GetInt(201031));
						Finish();
						break;

					case 1:    // Accept
						xExecuteTask();
						break;
				}
			}
		}
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			// Fires when the share screen opened after a successful export returns, if its request
			// code matches the resource-supplied code; this screen then closes.
			if (requestCode == ResourceIds.GetInt(201035))
			{
				this.Finish();
			}


		}

		/// <summary>
		/// sTmpFileName is overwritten with the rewritten content, and bZipFile is passed by
		/// reference so the caller can see whether a zip was really made.
		/// </summary>
		public static void RefreshDxfSketches(string sTmpFileName, string sFileName, ref bool bZipFile)
		{
			string sSketchesDir;

			// The folder name is built with Path.Combine, and both folder names here must be
			// built the same way or Directory.Exists will not match.
			sSketchesDir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(sFileName), System.IO.Path.GetFileNameWithoutExtension(sFileName) + "(sketches)");

			// A sketches folder left from an earlier export under the final name is deleted first
			// so the move below does not collide with it.
			if (Directory.Exists(sSketchesDir))
				Directory.Delete(sSketchesDir, true);

			bool fMove = false;
			string sTempSketchesDir;

			// Same naming rule applied to the temporary file, e.g. "/data/job/tmp1.dxf" gives
			// "/data/job/tmp1(sketches)" while a final "/data/job/site.dxf" gives
			// "/data/job/site(sketches)".
			sTempSketchesDir = System.IO.Path.Combine(System.IO.Path.GetDirectoryName(sTmpFileName), System.IO.Path.GetFileNameWithoutExtension(sTmpFileName) + "(sketches)");

			if (Directory.Exists(sTempSketchesDir))
			{
				fMove = true;
				Directory.Move(sTempSketchesDir, sSketchesDir);
			}

			// The file is rewritten only when a sketches folder was moved; without one there is
			// nothing to zip, so bZipFile is cleared.
			if (fMove)
			{
				StreamReader sr = new StreamReader(sFileName);
				StreamWriter sw = new StreamWriter(sTmpFileName);

				string sLine = sr.ReadLine();
				while (sLine != null)
				{
					// Each reference to the temporary folder name becomes the final one, e.g.
					// "tmp1(sketches)" turns into "site(sketches)"; ReadLine drops the original
					// line endings, so every line is written back followed by Common.CR.
					sLine = sLine.Replace(System.IO.Path.GetFileNameWithoutExtension(sTmpFileName) + "(sketches)", System.IO.Path.GetFileNameWithoutExtension(sFileName) + "(sketches)");
					sw.Write(sLine + Common.CR);
					sLine = sr.ReadLine();
				}
				sr.Close();
				sw.Flush();
				sw.Close();

				// The rewritten copy replaces the final file, overwriting it.
				File.Copy(sTmpFileName, sFileName, true);
			}
			else
				bZipFile = false;

			if (bZipFile)
			{
				using (ZipFile zip = new ZipFile())
				{
					// The DXF goes to the zip root and the folder keeps its "(sketches)" name, so
					// the references rewritten above still resolve after unpacking; the zip takes
					// the DXF's name with a .zip extension.
					ZipEntry file = zip.AddFile(sFileName, "");
					ZipEntry dir = zip.AddDirectory(sSketchesDir, System.IO.Path.GetFileNameWithoutExtension(sFileName) + "(sketches)");
					zip.Save(System.IO.Path.ChangeExtension(sFileName, ".zip"));
				}

				// After zipping, the loose DXF and sketches folder are removed so the zip is what
				// remains.
				if (File.Exists(sFileName))
					File.Delete(sFileName);

				if (Directory.Exists(sSketchesDir))
					Directory.Delete(sSketchesDir, true);
			}
		}

		/// <summary>
		/// Panel visibility values come from resources, one set for multi-layer on and one for off.
		/// </summary>
		private void InputMultiLayer_OnChangedValue(object sender, EventArgs e)
		{
			if (InputMultiLayer.SwitchComponent.Checked)
			{
				InputMultiLayer.Separator_Visibility		= (ViewStates)ResourceIds.GetInt(201063);
				InputPointLabelHeight.Visibility			= (ViewStates)ResourceIds.GetInt(201067);
				InputMxLineWeights.Visibility				= (ViewStates)ResourceIds.GetInt(201071);
				InputMxPolygonFaces.Visibility				= (ViewStates)ResourceIds.GetInt(201075);
				InputUnZipFile.Visibility					= (ViewStates)ResourceIds.GetInt(201079);
			}
			else
			{
				InputMultiLayer.Separator_Visibility		= (ViewStates)ResourceIds.GetInt(201083);
				InputPointLabelHeight.Visibility			= (ViewStates)ResourceIds.GetInt(201087);
				InputMxLineWeights.Visibility				= (ViewStates)ResourceIds.GetInt(201091);
				InputMxPolygonFaces.Visibility				= (ViewStates)ResourceIds.GetInt(201095);
				InputUnZipFile.Visibility					= (ViewStates)ResourceIds.GetInt(201099);
			}
		}

		/// <summary>
		/// Each switch sets or clears just its own bit with |= or &amp;= ~, so DXFOptions bits
		/// without a switch here keep their value; e.g. with ieoMultiLayer set and the switch off,
		/// only that bit is cleared.
		/// </summary>
		private void xExecuteTask()
		{
			// The combo position itself is stored as the version, so index 0 later selects
			// DxfExporter2 in XExportDXFFile.
			vPelledoc.CadConfig.ACADVersion = (short)InputACADVersion.ComboComponent.SelectedItemPosition;
			if (InputMultiLayer.SwitchComponent.Checked)
				vPelledoc.CadConfig.DXFOptions |= TImportExportDXFOptions.ieoMultiLayer;
			else
				vPelledoc.CadConfig.DXFOptions &= ~TImportExportDXFOptions.ieoMultiLayer;

			if (InputMxLineWeights.SwitchComponent.Checked)
				vPelledoc.CadConfig.DXFOptions |= TImportExportDXFOptions.ieoMxLineWeights;
			else
				vPelledoc.CadConfig.DXFOptions &= ~TImportExportDXFOptions.ieoMxLineWeights;

			if (InputMxPolygonFaces.SwitchComponent.Checked)
				vPelledoc.CadConfig.DXFOptions |= TImportExportDXFOptions.ieoMxPolygonFaces;
			else
				vPelledoc.CadConfig.DXFOptions &= ~TImportExportDXFOptions.ieoMxPolygonFaces;

			if (InputOnlyEdited.SwitchComponent.Checked)
				vPelledoc.CadConfig.DXFOptions |= TImportExportDXFOptions.ieoOnlyEdited;
			else
				vPelledoc.CadConfig.DXFOptions &= ~TImportExportDXFOptions.ieoOnlyEdited;

			if (InputStringDxf.SwitchComponent.Checked)
				vPelledoc.CadConfig.DXFOptions |= TImportExportDXFOptions.ieoStringDxf;
			else
				vPelledoc.CadConfig.DXFOptions &= ~TImportExportDXFOptions.ieoStringDxf;

			if (InputFileCreatePoints.SwitchComponent.Checked)
				vPelledoc.CadConfig.DXFOptions |= TImportExportDXFOptions.ieoFileCreatePoints;
			else
				vPelledoc.CadConfig.DXFOptions &= ~TImportExportDXFOptions.ieoFileCreatePoints;

			if (InputFileCreateEntities.SwitchComponent.Checked)
				vPelledoc.CadConfig.DXFOptions |= TImportExportDXFOptions.ieoFileCreateEntities;
			else
				vPelledoc.CadConfig.DXFOptions &= ~TImportExportDXFOptions.ieoFileCreateEntities;

			if (InputUnZipFile.SwitchComponent.Checked)
				vPelledoc.CadConfig.DXFOptions |= TImportExportDXFOptions.ieoUnZipFile;
			else
				vPelledoc.CadConfig.DXFOptions &= ~TImportExportDXFOptions.ieoUnZipFile;

			// The label height is written to both the document config and the app settings, so a
			// document holding the resource-supplied value will later show this height.
			vPelledoc.CadConfig.PointLabelHeight = (float)InputPointLabelHeight.EditComponent.Value;
			MainActivity.AppActivity.AppSettings.PointLabelHeight = (float)InputPointLabelHeight.EditComponent.Value;
			// The config is saved before the export starts, so the chosen options persist even if
			// the export fails.
			vPelledoc.CadConfig.Save(vPelledoc.ActiveDocumentFile);

			// XExportDXFFile does the export and its return value is handed to
			// XFinishExportDXFFile as the success flag.
			var xDXF = new ProgressDialogTask(this, XPLanguages[SAVE_PROCCESS_TITLE_INDEX], XPLanguages[CONFIRM_IMPORT_TITLE_INDEX], new ProgressDialogTaskMainProc(XExportDXFFile), new ProgressDialogTaskCompleteProc(XFinishExportDXFFile), true, null);
			// Run the task
			xDXF.Execute();
		}

		//
		// Progress dialog task methods
		//
		bool XExportDXFFile(ProgressDialogTaskUpdateProgressProc oUpdateProgress, params Java.Lang.String[] parameters)
		{
			// Version index 0 uses DxfExporter2 and every other index uses DxfExporter; both
			// receive sFileName and the state of the create-points switch.
			if (vPelledoc.CadConfig.ACADVersion == 0)
			{
				try
				{
					DxfExporter2 dxf = new DxfExporter2(this, vPelledoc);
					// The exporter's progress event is forwarded to the dialog's update callback.
					dxf.Progress += new ProgressDialogTaskUpdateProgressProc(oUpdateProgress.Invoke);


					if (dxf.ExportDxf(sFileName, InputFileCreatePoints.SwitchComponent.Checked))
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				catch
				{
					// Any exception during export is reported as false, which leads to the failure
					// toast.
					return false;
				}
			}
			else
			{
				try
				{
					DxfExporter dxf = new DxfExporter(this, vPelledoc);
					dxf.ProgressUpdated += new ProgressDialogTaskUpdateProgressProc(oUpdateProgress.Invoke);

					if (dxf.Export(sFileName, InputFileCreatePoints.SwitchComponent.Checked))
					{
						return true;
					}
					else
					{
						return false;
					}
				}
				catch
				{
					return false;
				}
			}

		}

		/// <summary>
		/// On failure a toast is shown and the screen stays open; on success the share screen is
		/// opened.
		/// </summary>
		void XFinishExportDXFFile(bool success)
		{
			if (!success)
			{
				MIRITIA.Core.Toast.MakeText(this, XPLanguages[CONFIRM_IMPORT_TITLE_INDEX], ToastLength.Long).Show();
			}

			if (success)
			{
				Intent viewIntent = new Intent(this, typeof(ShareFileActivity2));
				// The share screen receives the single export path, a ".dxf" description, a title
				// and comments turned off.
				viewIntent.PutExtra("_paths", new String[] { sFileName });
				viewIntent.PutExtra("_desc", ".dxf");
				viewIntent.PutExtra("_title", StringTable.GetString2(35271));
				viewIntent.PutExtra("_enableComment", false);

				// The screen stays open until OnActivityResult handles the share screen's return.
				StartActivityForResult(viewIntent, 1);

			}
		}
	}
}
