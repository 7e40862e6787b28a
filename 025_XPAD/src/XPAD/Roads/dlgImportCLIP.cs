/*
 * Imports road design data into the project axis list of the main activity's document: a
 * horizontal alignment, a longitudinal profile and cross sections, each read from its own text
 * file in the format chosen by the "Type" intent extra. Each file button opens the shared file
 * dialog. OnActivityResult stores the chosen path in firstFilePath, secondFilePath or
 * thirdFilePath, checks it and shows its name. Accept runs ProcessData inside a
 * ProgressDialogTask, and ProcessData calls the readers for alignment, profile and sections in
 * that order. The readers share XAlignment: the first reader that finds data creates the
 * alignment, and later readers add to that same one. Reader errors collect in fProcessError, and
 * ProcessEnd reports them, sets the activity result and finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Android.App;
using Android.OS;
using Android.Widget;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;

using Surveying;
using Environment = System.Environment;

namespace XPAD.Roads {
		[Activity (Label = "dlgImportCLIP")]
	public partial class dlgImportCLIP : BaseActivity, ToolBar.IOnBarListener { 
		const int requestFileOpenAlignments = 0;
		const int requestFileOpenProfiles = 1;
		const int requestFileOpenSections = 9999;

		/// <summary>
		/// Full path of the alignment file, read by the alignment readers; it is set to an empty
		/// string when the chosen file fails its check, so the reader then finds no file and does
		/// nothing.
		/// </summary>
		internal string firstFilePath;
		/// <summary>
		/// Full path of the profile file; for ISTRAM it can also be filled automatically from the
		/// alignment's sibling file with the F_L extension.
		/// </summary>
		internal string secondFilePath;
		/// <summary>
		/// Full path of the section file; for ISTRAM it can also be filled automatically from the
		/// alignment's sibling file with the Sez extension.
		/// </summary>
		internal string thirdFilePath;
		/// <summary>
		/// Folder of the most recently picked file, given as the starting folder of the next file
		/// dialog; it starts empty in OnCreate.
		/// </summary>
		internal string fileDirectory;

		private PanelSwitchInput uxAlignments;
		private PanelSwitchInput uxProfiles;
		private PanelSwitchInput uxSections;
		private PanelTextButtonInput uxNameFileAlignments;
		private PanelTextButtonInput uxNameFileProfiles;
		private PanelTextButtonInput uxNameFileSections;
		private PanelLabelInput uxLegend;

		/// <summary>
		/// Taken from MainActivity.AppActivity.Document in OnCreate; every imported element,
		/// vertex, section and surface goes through its ProjectAxisList.
		/// </summary>
		private CommandLineInvoker fDocument;
		/// <summary>
		/// With None, no title or captions are set, the file buttons open nothing and accept starts
		/// no import, because every action below branches only on CLIP or ISTRAM.
		/// </summary>
		public enum TType { None, CLIP, ISTRAM };
		private TType fType;
		//--------------------------------------
		private uint XAlignment;
		/// <summary>
		/// Messages from caught exceptions or failed header checks; ProcessEnd joins them into one
		/// toast when the import fails.
		/// </summary>
		private ArrayList fProcessError;
		//--------------------------------------
		private string[] fLanguage;

		/// <summary>
		/// Request codes handed to DoOpenFileDialog and compared in OnActivityResult to tell which
		/// of the three pickers returned.
		/// </summary>
		private int fRequestFileRefreshAlignments = 444;
		private int fRequestFileRefreshProfiles = 445;
		private int fRequestFileRefreshSections = 446;
		/// <summary>
		/// File-name filters for CLIP pickers; the ISTRAM alignment and profile filters come from
		/// the string table instead.
		/// </summary>
		private string uxDialogFileFilterAlignments = "tracciato-*.txt";
		private string uxDialogFileFilterProfiles = "profiloLongitudinale_tracciato-*.txt";
		private string uxDialogFileFilterSectionsCLIP = "sezioniTrasversali_tracciato-*.txt";
		private string uxDialogFileFilterAlignmentsISTRAM = StringTable.GetString2 (7817);
		private string uxDialogFileFilterProfilesISTRAM = StringTable.GetString2 (7908);
		private string uxDialogFileFilterSectionsISTRAM = "Sezioni-*.txt";

		public dlgImportCLIP () 
      		: base (AppBarOptions.None) {}

    	/// <summary>
    	/// Wires the screen: loads the localized strings that every message below indexes into,
    	/// adds the bottom bar buttons, finds the panels, reads the import kind and hooks the
    	/// switch and button handlers.
    	/// </summary>
    	protected override void OnCreate (Bundle bundle)	{
    		base.OnCreate (bundle);
			SetContentView (Resource.Layout.Import_CLIP);
			//------------------------------------------------
			fLanguage = LanguageManager.LoadStrings (Resource.Array.ImportCLIP);
			//------------------------------------------------
			BottomBar.AddButton (BottomBarButton.Undo, fLanguage[2]);
			BottomBar.AddButton (BottomBarButton.OK, fLanguage[3]);
			BottomBar.AddButton (BottomBarButton.OK, fLanguage[4]);
			//------------------------------------------------
			BottomBar.RegisterBarListener (this);
			//------------------------------------------------
			fDocument = MainActivity.AppActivity.Document;
			//------------------------------------------------
			fileDirectory = "";
			//------------------------------------------------
			uxAlignments = FindViewById<PanelSwitchInput> (Resource.Id.uxAlignments);
			uxProfiles = FindViewById<PanelSwitchInput> (Resource.Id.uxProfiles);
			uxSections = FindViewById<PanelSwitchInput> (Resource.Id.uxSections);
			uxNameFileAlignments = FindViewById <PanelTextButtonInput> (Resource.Id.uxNameFileAlignments);
			uxNameFileProfiles = FindViewById <PanelTextButtonInput> (Resource.Id.uxNameFileProfiles);
			uxNameFileSections = FindViewById <PanelTextButtonInput> (Resource.Id.uxNameFileSections);
			uxLegend = FindViewById<PanelLabelInput> (Resource.Id.uxLegend);
			uxLegend.Caption = fLanguage [5];
			// The kind defaults to None when the caller passes no "Type" extra.
			fType = (TType) Intent.GetIntExtra ("Type", (int) TType.None);

			if (fType == TType.CLIP)
			{
				AppBar.Title = fLanguage [6];
				uxAlignments.Caption = "AL";
				uxProfiles.Caption = "PF";
				uxSections.Caption = "ST";
			}
			else  
				if (fType == TType.ISTRAM)
			{
				AppBar.Title = fLanguage [7];
				uxAlignments.Caption = "AL";
				uxProfiles.Caption = "PF";
				uxSections.Caption = "SZ";
			} 
			// All three parts start switched on. The handlers below enable or disable the matching
			// file field, and ProcessData reads these switches to decide which readers run.
			uxAlignments.SwitchComponent.Checked = true;
			uxProfiles.SwitchComponent.Checked = true;
			uxSections.SwitchComponent.Checked = true;
			uxAlignments.SwitchComponent.OnChangedValue += OnChangedValueAl;
			uxProfiles.SwitchComponent.OnChangedValue += OnChangedValuePf;
			uxSections.SwitchComponent.OnChangedValue += OnChangedValueSt;
			uxNameFileAlignments.EditComponent.OnEditButtonClick += OnEditButtonClickAl;
			uxNameFileProfiles.EditComponent.OnEditButtonClick += OnEditButtonClickPf;
			uxNameFileSections.EditComponent.OnEditButtonClick += OnEditButtonClickSt;
			fProcessError = new ArrayList ();
		}

		/// <summary>
		/// Keeps the alignment file field usable only while its switch is on.
		/// </summary>
		private void OnChangedValueAl (object sender, EventArgs eventArgs) {
			uxNameFileAlignments.Enabled = uxAlignments.SwitchComponent.Checked;
		}

		private void OnChangedValuePf (object sender, EventArgs eventArgs) {
			uxNameFileProfiles.Enabled = uxProfiles.SwitchComponent.Checked;
		}

		private void OnChangedValueSt (object sender, EventArgs eventArgs) {
			uxNameFileSections.Enabled = uxSections.SwitchComponent.Checked;
		}

		/// <summary>
		/// Opens the picker with the alignment filter of the current kind, starting in the last
		/// used folder; the chosen path returns through OnActivityResult under
		/// fRequestFileRefreshAlignments.
		/// </summary>
		private void OnEditButtonClickAl (object sender, EventArgs eventArgs) {
			if (fType == TType.CLIP)
				MainActivity.AppActivity.DoOpenFileDialog (this, fileDirectory, uxDialogFileFilterAlignments, true, fRequestFileRefreshAlignments);
			else if (fType == TType.ISTRAM)
				MainActivity.AppActivity.DoOpenFileDialog (this, fileDirectory, uxDialogFileFilterAlignmentsISTRAM, true, fRequestFileRefreshAlignments);
		}

		/// <summary>
		/// Same as the alignment button, with the profile filter and request code.
		/// </summary>
		private void OnEditButtonClickPf (object sender, EventArgs eventArgs) {
			if (fType == TType.CLIP)
				MainActivity.AppActivity.DoOpenFileDialog (this, fileDirectory, uxDialogFileFilterProfiles, true, fRequestFileRefreshProfiles);
			else if (fType == TType.ISTRAM)
				MainActivity.AppActivity.DoOpenFileDialog (this, fileDirectory, uxDialogFileFilterProfilesISTRAM, true, fRequestFileRefreshProfiles);
		}

		/// <summary>
		/// Same as the alignment button, with the section filter and request code.
		/// </summary>
		private void OnEditButtonClickSt (object sender, EventArgs eventArgs) {
			if (fType == TType.CLIP)
				MainActivity.AppActivity.DoOpenFileDialog (this, fileDirectory, uxDialogFileFilterSectionsCLIP, true, fRequestFileRefreshSections);
			else if (fType == TType.ISTRAM)
				MainActivity.AppActivity.DoOpenFileDialog (this, fileDirectory, uxDialogFileFilterSectionsISTRAM, true, fRequestFileRefreshSections);
		}

		/// <summary>
		/// Each request code fills one of the three paths. A cancelled picker or null data leaves
		/// the previous path and shown name as they were.
		/// </summary>
		protected override void OnActivityResult (int requestCode, Result resultCode, Android.Content.Intent data) {
			base.OnActivityResult (requestCode, resultCode, data);
			if (requestCode == fRequestFileRefreshAlignments)
			{
					if (resultCode == Result.Ok && data != null) {
						firstFilePath = data.GetStringExtra ("path");
						// The folder is the full path with the file name removed, for example
						// /data/road/tracciato-1.txt gives /data/road/.
						fileDirectory = Path.GetFullPath (firstFilePath).Replace (Path.GetFileName (firstFilePath), "");
						bool isfile = true;
						// For CLIP, FileIsCLIP accepts any path. For ISTRAM, the file is accepted
						// only when a line starting with "I " appears among its first 20 lines.
						if (fType == TType.CLIP)
							isfile = FileIsCLIP (firstFilePath);
						else if (fType == TType.ISTRAM)
							isfile = ValidateFileISTRAM (firstFilePath, "I ", 20);					
						if (isfile)
						{
							uxNameFileAlignments.EditComponent.Text = Path.GetFileName (firstFilePath);
						}
						else
						{
							// The warning text is the part's caption followed by a localized
							// message. Clearing the path makes the matching reader skip this part,
							// and the import still succeeds.
							Messages.MessageWarningOK (this, fLanguage[1], uxAlignments.Caption + fLanguage[8]);
							firstFilePath = "";
							uxNameFileAlignments.EditComponent.Text = "";
						}
						// For ISTRAM the profile and section files are looked up next to the
						// alignment, with the same base name and the extensions F_L and Sez. The
						// displayed names, secondFilePath and thirdFilePath are filled in only
						// when those files exist.
						if (fType == TType.ISTRAM && isfile)
						{
							// Path.ChangeExtension replaces only the last extension, so road.txt
							// next to road.F_L and road.Sez fills both other parts. The sibling
							// files are not run through ValidateFileISTRAM.
							string siblingPath = Path.ChangeExtension (firstFilePath, "F_L");
							if (File.Exists (siblingPath))
							{
								secondFilePath = siblingPath;
								uxNameFileProfiles.EditComponent.Text = Path.GetFileName (secondFilePath);
							}
							siblingPath = Path.ChangeExtension (firstFilePath, "Sez");
							if (File.Exists (siblingPath))
							{
								thirdFilePath = siblingPath;
								uxNameFileSections.EditComponent.Text = Path.GetFileName (thirdFilePath);
							}
						}
					}
			}
			else if (requestCode == fRequestFileRefreshProfiles)
			{
					if (resultCode == Result.Ok && data != null) {
						secondFilePath = data.GetStringExtra ("path");
						fileDirectory = Path.GetFullPath (secondFilePath).Replace (Path.GetFileName (secondFilePath), "");
						bool isfile = true;
						// ISTRAM profile files get the same "I " check within the first 20 lines
						// as alignments.
						if (fType == TType.CLIP)
							isfile = FileIsCLIP (secondFilePath);
						else if (fType == TType.ISTRAM)
							isfile = ValidateFileISTRAM (secondFilePath, "I ", 20);
						if (isfile)
							uxNameFileProfiles.EditComponent.Text = Path.GetFileName (secondFilePath);
						else
						{
							Messages.MessageWarningOK (this, fLanguage[1], uxProfiles.Caption + fLanguage[9]);
							secondFilePath = "";
							uxNameFileProfiles.EditComponent.Text = "";
						}
					}
			}
			else if (requestCode == fRequestFileRefreshSections)
			{
					if (resultCode == Result.Ok && data != null) {
						thirdFilePath = data.GetStringExtra ("path");
						fileDirectory = Path.GetFullPath (thirdFilePath).Replace (Path.GetFileName (thirdFilePath), "");
						// ISTRAM section files are accepted only when a line starting with "TP:"
						// appears among their first 20 lines.
						bool isfile = true;
						if (fType == TType.CLIP)
							isfile = FileIsCLIP (thirdFilePath);
						else if (fType == TType.ISTRAM)
							isfile = ValidateFileISTRAM (thirdFilePath, "TP:", 20);
						if (isfile)
							uxNameFileSections.EditComponent.Text = Path.GetFileName (thirdFilePath);
						else
						{
							Messages.MessageWarningOK (this, fLanguage[1], uxSections.Caption + fLanguage[10]);
							thirdFilePath = "";
							uxNameFileSections.EditComponent.Text = "";
						}
					}
			}
		}

		/// <summary>
		/// Accepts every path. The CLIP readers check the header on the first line themselves when
		/// they run.
		/// </summary>
		private bool FileIsCLIP (string path) {
    		return true;
		}
		
		public	bool ValidateFileISTRAM (string sFileName,  string sIndexForValidation, int iMaxRowToRead) {
			bool rtnVal = false; 	int iReadRow = 0;   string line;
			if (fType == TType.ISTRAM)
			{
 				if (File.Exists (sFileName)) {
					StreamReader sr = new StreamReader (sFileName);
					line = sr.ReadLine ();
					while (line != null) {
						if (iReadRow == iMaxRowToRead)
							break;
						else 
							if ((line.StartsWith (sIndexForValidation))) {
								rtnVal = true;
								break;
							}
						iReadRow += 1;
						line = sr.ReadLine ();
					}
					sr.Close ();
					sr.Dispose ();
				}
			}
			else
				rtnVal = true;
			return rtnVal; 
		}

		/// <summary>
		/// Handles only the bottom bar. Position 0 cancels and position 1 starts the import; other
		/// positions do nothing.
		/// </summary>
		public void OnBarItemClicked(ToolBar sender, int position) {
			if (sender == BottomBar)
			{
				switch (position)
				{
					case 0: //Cancel
						SetResult (Result.Canceled);
						this.Finish ();
						break;

					case 1: //Accept
						// The progress dialog title, taken from the string table by import kind.
						string c = (fType == TType.ISTRAM) ? StringTable.GetString2 (7220) : StringTable.GetString2 (7183);
						//-------------------------------------------------------------
						if (fType == TType.ISTRAM)
						{
							// When ISTRAM sections are switched on and their file exists, the user
							// must first choose how to import them. MenuAction starts the task
							// with that choice, and the return keeps the plain task below from
							// also starting.
							if ((uxNameFileSections.EditComponent.Text != "") && (File.Exists (thirdFilePath)) 
								&& (uxSections.SwitchComponent.Checked == true))
							{
								List<QuickAction> menuItems = new List<QuickAction> ();
								menuItems.Add (new QuickAction (fLanguage[11], 0xF089));
								menuItems.Add (new QuickAction (fLanguage[14], 0xF1B3));
								Dialogs.DialogMenuList (this, fLanguage[13], menuItems, true, false, 
									(int) Resources.GetDimension (Resource.Dimension.MenuListSize), MenuAction);
								return;
							}
						} 
						//-------------------------------------------------------------
						if ((fType == TType.ISTRAM) || (fType == TType.CLIP))
							new ProgressDialogTask (this, c, fLanguage[16] + System.Environment.NewLine + 
								Path.GetFileNameWithoutExtension (firstFilePath),
								(updateProgress, args) => { return ProcessData (updateProgress, args); },
								(success) => { ProcessEnd (success); }).Execute ();
						break;
				}
			}
		}

		/// <summary>
		/// Menu item 0 passes string 540, which ProcessData reads as "import as sections". Any
		/// other item passes string 467, which does not match and so selects the surfaces reader.
		/// </summary>
		void MenuAction (int position) {
			string c = (fType == TType.ISTRAM) ? StringTable.GetString2 (7220) : StringTable.GetString2 (7183);
			//-------------------------------------------------------------
			if (position == 0)
#pragma warning disable CS0612
                new ProgressDialogTask (this, c, fLanguage[16] + System.Environment.NewLine + 
				Path.GetFileNameWithoutExtension (firstFilePath),
				(updateProgress, args) => { return ProcessData (updateProgress, args); },
				(success) => { ProcessEnd (success); }).Execute (new Java.Lang.Object[] { StringTable.GetString2 (540) });
#pragma warning restore CS0612
			else
#pragma warning disable CS0612
            new ProgressDialogTask (this, c, fLanguage[16] + System.Environment.NewLine + 
				Path.GetFileNameWithoutExtension (firstFilePath),
				(updateProgress, args) => { return ProcessData (updateProgress, args); },
				(success) => { ProcessEnd (success); }).Execute (new Java.Lang.Object[] { StringTable.GetString2 (467) });
#pragma warning restore CS0612
		}

		/// <summary>
		/// Runs when the task ends. On success it shows a toast and returns Ok; otherwise it shows
		/// every collected message, one per line, and returns Canceled. The activity finishes in
		/// both cases.
		/// </summary>
		void ProcessEnd (bool success) {
			if (success)
			{
				MIRITIA.Core.Toast.MakeText (this, fLanguage[19], ToastLength.Long).Show ();
				SetResult (Result.Ok);
			}
			else
			{
				string lines = "";
				for (int i = 0; i < fProcessError.Count; i+= 1) { 
					lines = lines + fProcessError[i].ToString () + Common.CR;
				}
				MIRITIA.Core.Toast.MakeText (this, lines, ToastLength.Long).Show ();
				SetResult (Result.Canceled);
			}
			this.Finish ();
		}

		/// <summary>
		/// The import task: the alignments, then the profiles and the sections whose switches are
		/// on, each from its own file, stopping at the first that fails. For ISTRAM sections the
		/// task parameter is the choice made in MenuAction: its first item (string 540) imports
		/// them as sections, the other as surfaces.
		/// </summary>
		bool ProcessData (ProgressDialogTaskUpdateProgressProc updateProgress, Java.Lang.String[] args) {
			// A null or empty argument list, or string 540 as the first argument, means sections;
			// any other first argument means surfaces.
			bool asSections = args == null || args.Length == 0 || args[0].ToString () == StringTable.GetString2 (540);
			bool success = true;
			// success stays true when a part is switched off or has no file, so only a reader that
			// actually fails stops the parts after it.
			if (fType == TType.ISTRAM) {
				if (uxAlignments.SwitchComponent.Checked)
					success = ProcessDataISTRAM (updateProgress);
				if (success && uxProfiles.SwitchComponent.Checked)
					success = ProcessDataISTRAMProfile (updateProgress);
				if (success && uxSections.SwitchComponent.Checked)
					success = asSections ? ProcessDataISTRAMSection (updateProgress) : ProcessDataISTRAMSurfaces (updateProgress);
			}
			else if (fType == TType.CLIP) {
				if (uxAlignments.SwitchComponent.Checked)
					success = ProcessDataCLIP (updateProgress);
				if (success && uxProfiles.SwitchComponent.Checked)
					success = ProcessDataCLIPProfile (updateProgress);
				if (success && uxSections.SwitchComponent.Checked)
					success = ProcessDataCLIPSection (updateProgress);
			}
			return success;
		}

  		/// <summary>
  		/// Skips lines until one contains string 7250. Each line after that is read as fixed-width
  		/// columns until a line whose trimmed length is below a set minimum, or the end of the
  		/// file. The first valid row creates the alignment at its vX. Each later row adds the
  		/// horizontal element that starts at the previous row's point, azimuth and radius, with vX
  		/// minus the previous vX as its length.
  		/// </summary>
  		bool ProcessDataISTRAM (ProgressDialogTaskUpdateProgressProc updateProgress) {
			bool success = true;
			bool headerFound = false;
			bool cont = true;
			if (File.Exists (firstFilePath)) {
				StreamReader sr = null;
				try	{
					long length = (new FileInfo (firstFilePath)).Length;
					int readSoFar = 0;
					sr = new StreamReader (firstFilePath);
					bool errX, errE, errN, errRad, errR, errP;
					double vX, vAzimuth, vR, vP, vLength, vDist;
					XYPoint vXY;
					XYPoint prevPoint = new XYPoint (0, 0);
					double prevX = 0, prevR = 0, prevAzimuth = 0, prevP = 0;
					List<string> fields = new List<string> ();
					string line = sr.ReadLine ();
					while ((line != null) && cont) {
						if (headerFound && (line.Trim ().Length < ResourceIds.GetInt (27024)))
							cont = false;
						else if (headerFound)
						{
							fields.Clear ();
							// Progress is the share of file bytes consumed, counting one newline
							// per line; for example, 500 bytes read of a 2000-byte file reports
							// 25. Header lines are not counted.
							readSoFar += line.Length + Environment.NewLine.Length;
							updateProgress ((int) (100 * readSoFar / length));
							// Each column is cut by a start and length taken from ResourceIds. A
							// line too short for a column makes Substring throw, and the catch
							// below then ends the whole read with a failure.
							fields.Add (line.Substring (ResourceIds.GetInt (27044), ResourceIds.GetInt (27048)).Trim ());
							fields.Add (line.Substring (ResourceIds.GetInt (27052), ResourceIds.GetInt (27056)).Trim ());
							fields.Add (line.Substring (ResourceIds.GetInt (27060), ResourceIds.GetInt (27064)).Trim ());
							fields.Add (line.Substring (ResourceIds.GetInt (27068), ResourceIds.GetInt (27072)).Trim ());
							fields.Add (line.Substring (ResourceIds.GetInt (27076), ResourceIds.GetInt (27080)).Trim ());
							fields.Add (line.Substring (ResourceIds.GetInt (27084), ResourceIds.GetInt (27088)).Trim ());
							// Blank columns get string 467 as their text before parsing.
							for (int i = 0; i < fields.Count; i += 1)
							{
								if (string.IsNullOrEmpty (fields[i]))
									fields[i] = StringTable.GetString2 (467);
							}
							if (fields.Count == 6)
							{
								vX = Common.StringToDouble (fields[ResourceIds.GetInt (27104)], out errX);
								vXY.X = Common.StringToDouble (fields[ResourceIds.GetInt (27108)], out errE);
								vXY.Y = Common.StringToDouble (fields[ResourceIds.GetInt (27112)], out errN);
								vR = Common.StringToDouble (fields[ResourceIds.GetInt (27116)], out errR);
								vP = Common.StringToDouble (fields[ResourceIds.GetInt (27120)], out errP);
								vAzimuth = Maths.GradsToRadians (Common.StringToDouble (fields[ResourceIds.GetInt (27124)], out errRad));
								double vRRead = vR;
								// A row with any unparsable value is dropped and does not become
								// the previous row, so the next element starts from the last good
								// row.
								if ((!errX) && (!errE) && (!errN) && (!errRad) && (!errR) && (!errP)) {
									if (XAlignment == 0)
										XAlignment = fDocument.ProjectAxisList.AddAlignmentExt(Path.GetFileNameWithoutExtension(firstFilePath), vX);
									else {
										vLength = vX - prevX;
										// When the previous row's P is zero, the element ends with
										// the previous radius as well, so start and end radius are
										// equal; otherwise it runs from prevR to this row's
										// radius.
										if (Maths.IsZero (prevP, 0))
											vR = prevR;
										fDocument.ProjectAxisList.AddHALElementExt (XAlignment, new XDouble(0, true), prevPoint.X, prevPoint.Y, prevAzimuth, vLength, prevR, vR, prevP, out vDist);
									}
									prevPoint = vXY;
									prevX = vX;
									// If this row's P is zero, the radius carried forward is the
									// one read from this row. Otherwise it is vR, which equals the
									// previous radius whenever the previous P was zero.
									prevR = Maths.IsZero (vP, 0) ? vRRead : vR;
									prevAzimuth = vAzimuth;
									prevP = vP;
								}
							}
						}
						else if (line.Contains (StringTable.GetString2 (7250)))
							headerFound = true;
						line = sr.ReadLine ();
					}
 				} 
				catch (Exception e) { 
					// Any exception ends this reader: its message is kept for ProcessEnd, and the
					// finally block closes the file and reports 100 percent progress.
					fProcessError.Add (e.Message);
					success = false;
				} 
				finally {
					if (sr != null) {
						sr.Close ();
						sr.Dispose ();
					}
					updateProgress(100);
				}
 			} 
			return success == true;
		}

		/// <summary>
		/// Reads vertical alignment vertices. After the line containing string 7250, two more lines
		/// are skipped. Each following fixed-width line, until a short one, gives at most one
		/// point. All points go to AddVALVertexesList in a single call after the whole file is
		/// read.
		/// </summary>
		bool ProcessDataISTRAMProfile (ProgressDialogTaskUpdateProgressProc updateProgress) {
			bool success = true;
			bool headerFound = false;
			bool cont = true;
			if (File.Exists (secondFilePath)) {
				StreamReader sr = null;
				try
				{
					long length = (new FileInfo (secondFilePath)).Length;
					int readSoFar = 0;
					List<XYZPoint> points = new List<XYZPoint>();
					sr = new StreamReader (secondFilePath);
					XYZPoint p;
					bool notValid;
					List<string> fields = new List<string> ();
					string line = sr.ReadLine ();
					while ((line != null) && cont) {
						if (headerFound && (line.Trim ().Length < ResourceIds.GetInt (27188)))
							cont = false;
						else if (headerFound)
						{
							fields.Clear ();
							readSoFar += line.Length + Environment.NewLine.Length;
							updateProgress((int) (100 * readSoFar / length));
							fields.Add (line.Substring (ResourceIds.GetInt (27212), ResourceIds.GetInt (27216)).Trim ());
							fields.Add (line.Substring (ResourceIds.GetInt (27220), ResourceIds.GetInt (27224)).Trim ());
							fields.Add (line.Substring (ResourceIds.GetInt (27228), ResourceIds.GetInt (27232)).Trim ());
							fields.Add (line.Substring (ResourceIds.GetInt (27236), ResourceIds.GetInt (27240)).Trim ());
							fields.Add (line.Substring (ResourceIds.GetInt (27244), ResourceIds.GetInt (27248)).Trim ());
							// Columns six and seven are cut only from lines longer than a set
							// length, so fields holds either five or seven entries.
							if (line.Length > ResourceIds.GetInt (27252))
							{
								fields.Add (line.Substring (ResourceIds.GetInt (27256), ResourceIds.GetInt (27260)).Trim ());
								fields.Add (line.Substring (ResourceIds.GetInt (27264), ResourceIds.GetInt (27268)).Trim ());
							}
							// p is reset for every line. The first of the tested columns that is
							// not empty decides which columns give X and Y, and whether Z is
							// parsed or set from ResourceIds.
							p = default (XYZPoint);
							if (!string.IsNullOrEmpty (fields[ResourceIds.GetInt (27272)]))
							{
								p.X = Common.StringToDouble (fields[ResourceIds.GetInt (27276)], out notValid);
								p.Y = Common.StringToDouble (fields[ResourceIds.GetInt (27280)], out notValid);
								p.Z.Value = Common.StringToDouble (fields[ResourceIds.GetInt (27284)], out notValid);
								p.Z.IsValue = true;
							}
							else if (!string.IsNullOrEmpty (fields[ResourceIds.GetInt (27292)]))
							{
								p.X = Common.StringToDouble (fields[ResourceIds.GetInt (27296)], out notValid);
								p.Y = Common.StringToDouble (fields[ResourceIds.GetInt (27300)], out notValid);
								p.Z.Value = ResourceIds.GetDouble (27304);
								p.Z.IsValue = ResourceIds.GetInt (27312) != 0;
							}
							else if (fields.Count > ResourceIds.GetInt (27316))
							{
								p.X = Common.StringToDouble (fields[ResourceIds.GetInt (27320)], out notValid);
								p.Y = Common.StringToDouble (fields[ResourceIds.GetInt (27324)], out notValid);
								p.Z.Value = ResourceIds.GetDouble (27328);
								p.Z.IsValue = ResourceIds.GetInt (27336) != 0;
							}
							else
								notValid = ResourceIds.GetInt (27340) != 0;
							if (!notValid)
								points.Add (p);
						}
						else if (line.Contains (StringTable.GetString2 (7250)))
						{
							headerFound = true;
							// The two lines after the header are discarded without being checked
							// or counted toward progress.
							sr.ReadLine ();
							sr.ReadLine ();
						}
						line = sr.ReadLine ();
					}
					// A file with no usable points leaves the document unchanged and still counts
					// as a success. If no earlier part created the alignment, it is created here
					// at the first point's X.
					if (points.Count > 0)
					{
						if (XAlignment == 0)
							XAlignment = fDocument.ProjectAxisList.AddAlignmentExt(Path.GetFileNameWithoutExtension(secondFilePath), points[0].X);
						fDocument.ProjectAxisList.AddVALVertexesList (XAlignment, points, true);
					}
				}
				catch (Exception e) { 
					fProcessError.Add (e.Message);
					success = false;
				} 
				finally {
					if (sr != null) {
						sr.Close ();
						sr.Dispose ();
					}
					updateProgress(100);
				}
			}
			return success == true;
		}

		/// <summary>
		/// A section begins at a line whose trimmed text starts with string 7271. Its station is
		/// cut from one field of that line, which is split on a set character, and the nine lines
		/// after it are skipped. The next line longer than a set length starts the point block. One
		/// section and one surface, named after the file, are created, and each following line
		/// above a length threshold adds its parsed points to that surface.
		/// </summary>
		bool ProcessDataISTRAMSection (ProgressDialogTaskUpdateProgressProc updateProgress) {
			bool success = true;
			bool inSection = false;
 			if (File.Exists (thirdFilePath)) {
				StreamReader sr = null;
				try
				{
					double keySection = 0;
					string line;
					long length = (new FileInfo (thirdFilePath)).Length;
					int readSoFar = 0;
					double height;
					List<XYPoint> points = new List<XYPoint>();
					List<XYPoint> linePoints = new List<XYPoint>();
					sr = new StreamReader (thirdFilePath);
					for (line = sr.ReadLine (); line != null; line = sr.ReadLine ())
					{
						readSoFar += line.Length + Environment.NewLine.Length;
						updateProgress((int) (100 * readSoFar / length));
						// While inSection is set, lines at or below the threshold are only tested
						// as section headers, until the first longer line opens the point block.
						if (inSection && (line.Length > ResourceIds.GetInt (27408)))
						{
							inSection = false;
							// Points are collected per section, so each surface receives only the
							// points of its own block.
							points.Clear ();
							if (XAlignment == 0)
								XAlignment = fDocument.ProjectAxisList.AddAlignmentExt(Path.GetFileNameWithoutExtension(thirdFilePath), keySection);
							object xSection = fDocument.ProjectAxisList.AddXSectionExt (XAlignment, keySection, "", out height);
							object ySfc = fDocument.ProjectAxisList.AddXSectionSurfaceExt (xSection, Path.GetFileNameWithoutExtension (thirdFilePath));
							while ((line != null) && (line.Length > ResourceIds.GetInt (27460)))
							{
								readSoFar += line.Length + Environment.NewLine.Length;
								updateProgress ((int)(100 * readSoFar / length));
								linePoints = ParseSectionLine (line);
								// Only lines that parsed into more than a set count of points
								// contribute, and only their first points up to a set count.
								// Points equal to the filler pair that ParseSectionLine adds for
								// blank columns are skipped.
								if (linePoints.Count > ResourceIds.GetInt (27428))
								{
									for (int i = 0; i < ResourceIds.GetInt (27456); i += 1)
									{
										if ((linePoints[i].X == ResourceIds.GetDouble (27436)) && (linePoints[i].Y == ResourceIds.GetDouble (27444)))
											continue;
										points.Add (linePoints[i]);
									}
								}
								line = sr.ReadLine ();
							}
							// Removes repeated points using XYPoint equality while keeping
							// first-seen order; for example, (1,2),(3,4),(1,2) becomes
							// (1,2),(3,4).
							points = points.Distinct ().ToList ();
							foreach (XYPoint point in points)
								fDocument.ProjectAxisList.AddXSectionSurfaceVertexExt (ySfc, point.X, point.Y, "", ResourceIds.GetInt (27464) != 0);
							fDocument.ProjectAxisList.CheckSurfaceAndSave (ySfc);
							// continue moves to the for loop's ReadLine, so the short line that
							// ended the block is discarded rather than tested as a section header.
							// At the end of the file, ReadLine returns null again and the loop
							// ends.
							continue;
						}
						if (line.Trim ().StartsWith (StringTable.GetString2 (7271)))
						{
							inSection = true;
							string[] ss = line.Split ((char) ResourceIds.GetInt (27480));
							keySection = Common.StringToDouble (ss[ResourceIds.GetInt (27484)].Trim ().Substring (ResourceIds.GetInt (27488), ResourceIds.GetInt (27492)));
							sr.ReadLine ();
							sr.ReadLine ();
							sr.ReadLine ();
							sr.ReadLine ();
							sr.ReadLine ();
							sr.ReadLine ();
							sr.ReadLine ();
							sr.ReadLine ();
							sr.ReadLine ();
						}
					}
				}
				catch (Exception e) { 
					fProcessError.Add (e.Message);
					success = false;
				} 
				finally {
					if (sr != null) {
						sr.Close ();
						sr.Dispose ();
					}
					updateProgress(100);
				}
			}
			return success == true;
		}

		/// <summary>
		/// Walks the sections like ProcessDataISTRAMSection, but splits each parsed line into four
		/// column lists, one per surface family. Each list is then cut into separate surfaces at
		/// filler points by AddSectionSurfaces. The four name bases come from the string table and
		/// advance each time a surface is made.
		/// </summary>
		bool ProcessDataISTRAMSurfaces (ProgressDialogTaskUpdateProgressProc updateProgress) {
			bool success = true;
			bool inSection = false;
 			if (File.Exists (thirdFilePath)) {
				StreamReader sr = null;
				try
				{
					double keySection = 0;
					string line;
					long length = (new FileInfo (thirdFilePath)).Length;
					int readSoFar = 0;
					double height;
					List<XYPoint> linePoints = new List<XYPoint>();
					List<string> surfaceNames = new List<string>();
					surfaceNames.Add (StringTable.GetString2 (7278));
					surfaceNames.Add (StringTable.GetString2 (7293));
					surfaceNames.Add (StringTable.GetString2 (7308));
					surfaceNames.Add (StringTable.GetString2 (7329));
					List<XYPoint> firstPoints = new List<XYPoint>();
					List<XYPoint> secondPoints = new List<XYPoint>();
					List<XYPoint> thirdPoints = new List<XYPoint>();
					List<XYPoint> fourthPoints = new List<XYPoint>();
					sr = new StreamReader (thirdFilePath);
					for (line = sr.ReadLine (); line != null; line = sr.ReadLine ())
					{
						readSoFar += line.Length + Environment.NewLine.Length;
						updateProgress((int) (100 * readSoFar / length));
						if (inSection && (line.Length > ResourceIds.GetInt (27540)))
						{
							inSection = false;
							if (XAlignment == 0)
								XAlignment = fDocument.ProjectAxisList.AddAlignmentExt(Path.GetFileNameWithoutExtension(thirdFilePath), keySection);
							object xSection = fDocument.ProjectAxisList.AddXSectionExt (XAlignment, keySection, "", out height);
							while ((line != null) && (line.Length > ResourceIds.GetInt (27580)))
							{
								readSoFar += line.Length + Environment.NewLine.Length;
								updateProgress ((int)(100 * readSoFar / length));
								linePoints = ParseSectionLine (line);
								// A line feeds all four lists or none, depending on whether it
								// parsed into more than a set count of points, so the lists grow
								// together row by row.
								if (linePoints.Count > ResourceIds.GetInt (27560))
								{
									firstPoints.Add (linePoints[ResourceIds.GetInt (27564)]);
									secondPoints.Add (linePoints[ResourceIds.GetInt (27568)]);
									thirdPoints.Add (linePoints[ResourceIds.GetInt (27572)]);
									fourthPoints.Add (linePoints[ResourceIds.GetInt (27576)]);
								}
								line = sr.ReadLine ();
							}
							// Each column list is given its own name slot in surfaceNames. The
							// names advance across sections, so every new surface in that column
							// gets the next name from Common.GetNextName.
							AddSectionSurfaces (xSection, firstPoints, ref surfaceNames, ResourceIds.GetInt (27584));
							AddSectionSurfaces (xSection, secondPoints, ref surfaceNames, ResourceIds.GetInt (27588));
							AddSectionSurfaces (xSection, thirdPoints, ref surfaceNames, ResourceIds.GetInt (27592));
							AddSectionSurfaces (xSection, fourthPoints, ref surfaceNames, ResourceIds.GetInt (27596));
							continue;
						}
						if (line.Trim ().StartsWith (StringTable.GetString2 (7271)))
						{
							inSection = true;
							string[] ss = line.Split ((char) ResourceIds.GetInt (27612));
							keySection = Common.StringToDouble (ss[ResourceIds.GetInt (27616)].Trim ().Substring (ResourceIds.GetInt (27620), ResourceIds.GetInt (27624)));
							sr.ReadLine ();
							sr.ReadLine ();
							sr.ReadLine ();
							sr.ReadLine ();
							sr.ReadLine ();
							sr.ReadLine ();
							sr.ReadLine ();
							sr.ReadLine ();
							sr.ReadLine ();
						}
					}
				}
				catch (Exception e) { 
					fProcessError.Add (e.Message);
					success = false;
				} 
				finally {
					if (sr != null) {
						sr.Close ();
						sr.Dispose ();
					}
					updateProgress(100);
				}
			}
			return success == true;
		}

		/// <summary>
		/// Repeatedly takes the next run of points from ExtractNextSegment and makes one surface
		/// per run. The name at nameIndex is used and then advanced. A null run makes no surface,
		/// but the loop keeps going while more is true. Path.GetFileNameWithoutExtension drops
		/// anything from the last dot of a name.
		/// </summary>
		private void AddSectionSurfaces (object xSection, List<XYPoint> points, ref List<string> surfaceNames, int nameIndex) {
			object surface;
			bool more = true;
			List<XYPoint> segment = new List<XYPoint> ();
			while (more)
			{
				segment = ExtractNextSegment (points, out more);
				if (segment != null)
				{
					surface = fDocument.ProjectAxisList.AddXSectionSurfaceExt (xSection, Path.GetFileNameWithoutExtension (surfaceNames[nameIndex]));
					surfaceNames[nameIndex] = Common.GetNextName (surfaceNames[nameIndex]);
					foreach (XYPoint point in segment)
						fDocument.ProjectAxisList.AddXSectionSurfaceVertexExt (surface, point.X, point.Y, "", ResourceIds.GetInt (27644) != 0);
					fDocument.ProjectAxisList.CheckSurfaceAndSave (surface);
				}
			}
		}

		/// <summary>
		/// First removes the point at a set position for as long as both its X and Y equal set
		/// filler values. Then it moves points from that position into the segment until one
		/// matches the filler X or the filler Y, or the list reaches a set count. more reports
		/// whether the list is still above a set count, and a segment at or below a set size is
		/// returned as null.
		/// </summary>
		private List<XYPoint> ExtractNextSegment (List<XYPoint> points, out bool more) {
			List<XYPoint> segment = new List<XYPoint> ();
			while ((points.Count > ResourceIds.GetInt (27652))
				&& (points[ResourceIds.GetInt (27656)].X == ResourceIds.GetDouble (27660))
				&& (points[ResourceIds.GetInt (27668)].Y == ResourceIds.GetDouble (27672)))
				points.RemoveAt (ResourceIds.GetInt (27648));
			while ((points.Count > ResourceIds.GetInt (27688))
				&& (points[ResourceIds.GetInt (27692)].X != ResourceIds.GetDouble (27696))
				&& (points[ResourceIds.GetInt (27704)].Y != ResourceIds.GetDouble (27708)))
			{
				segment.Add (points[ResourceIds.GetInt (27680)]);
				points.RemoveAt (ResourceIds.GetInt (27684));
			}
			more = points.Count > ResourceIds.GetInt (27716);
			if (segment.Count > ResourceIds.GetInt (27720))
				return segment;
			return null;
		}

		/// <summary>
		/// Cuts up to four X,Y pairs from fixed columns, reading each further pair only when the
		/// line is longer than a set length. A pair that fails to parse becomes a filler point, or
		/// adds nothing when IsMarkerLine matches. When the line ends before later pairs, filler
		/// points take their places unless a marker was seen. An ordinary line therefore always
		/// yields four points, and a line at or below the first length yields four fillers.
		/// </summary>
		private List<XYPoint> ParseSectionLine (string line) {
			bool notValid;
			bool marker = false;
			double x, y;
			string sx, sy;
			List<XYPoint> points = new List<XYPoint> ();
			if (line.Length > ResourceIds.GetInt (27728))
			{
				sx = line.Substring (ResourceIds.GetInt (27732), ResourceIds.GetInt (27736)).Trim ();
				sy = line.Substring (ResourceIds.GetInt (27740), ResourceIds.GetInt (27744)).Trim ();
				x = Common.StringToDouble (sx, out notValid);
				y = Common.StringToDouble (sy, out notValid);
				if (notValid)
				{
					if (IsMarkerLine (line))
						marker = true;
					else
						points.Add (new XYPoint (ResourceIds.GetDouble (27752), ResourceIds.GetDouble (27760)));
				}
				else
					points.Add (new XYPoint (x, y));
				if (line.Length > ResourceIds.GetInt (27768))
				{
					sx = line.Substring (ResourceIds.GetInt (27772), ResourceIds.GetInt (27776)).Trim ();
					sy = line.Substring (ResourceIds.GetInt (27780), ResourceIds.GetInt (27784)).Trim ();
					x = Common.StringToDouble (sx, out notValid);
					y = Common.StringToDouble (sy, out notValid);
					if (notValid)
					{
						if (IsMarkerLine (line))
							marker = true;
						else
							points.Add (new XYPoint (ResourceIds.GetDouble (27792), ResourceIds.GetDouble (27800)));
					}
					else
						points.Add (new XYPoint (x, y));
					if (line.Length > ResourceIds.GetInt (27808))
					{
						sx = line.Substring (ResourceIds.GetInt (27812), ResourceIds.GetInt (27816)).Trim ();
						sy = line.Substring (ResourceIds.GetInt (27820), ResourceIds.GetInt (27824)).Trim ();
						x = Common.StringToDouble (sx, out notValid);
						y = Common.StringToDouble (sy, out notValid);
						if (notValid)
						{
							if (IsMarkerLine (line))
								marker = true;
							else
								points.Add (new XYPoint (ResourceIds.GetDouble (27832), ResourceIds.GetDouble (27840)));
						}
						else
							points.Add (new XYPoint (x, y));
						if (line.Length > ResourceIds.GetInt (27848))
						{
							sx = line.Substring (ResourceIds.GetInt (27852), ResourceIds.GetInt (27856)).Trim ();
							sy = line.Substring (ResourceIds.GetInt (27860), ResourceIds.GetInt (27864)).Trim ();
							x = Common.StringToDouble (sx, out notValid);
							y = Common.StringToDouble (sy, out notValid);
							if (notValid)
							{
								if (IsMarkerLine (line))
									marker = true;
								else
									points.Add (new XYPoint (ResourceIds.GetDouble (27872), ResourceIds.GetDouble (27880)));
							}
							else
								points.Add (new XYPoint (x, y));
						}
						else if (!marker)
							points.Add (new XYPoint (ResourceIds.GetDouble (27888), ResourceIds.GetDouble (27896)));
					}
					else if (!marker)
					{
						points.Add (new XYPoint (ResourceIds.GetDouble (27904), ResourceIds.GetDouble (27912)));
						points.Add (new XYPoint (ResourceIds.GetDouble (27920), ResourceIds.GetDouble (27928)));
					}
				}
				else if (!marker)
				{
					points.Add (new XYPoint (ResourceIds.GetDouble (27936), ResourceIds.GetDouble (27944)));
					points.Add (new XYPoint (ResourceIds.GetDouble (27952), ResourceIds.GetDouble (27960)));
					points.Add (new XYPoint (ResourceIds.GetDouble (27968), ResourceIds.GetDouble (27976)));
				}
			}
			else
			{
				points.Add (new XYPoint (ResourceIds.GetDouble (27984), ResourceIds.GetDouble (27992)));
				points.Add (new XYPoint (ResourceIds.GetDouble (28000), ResourceIds.GetDouble (28008)));
				points.Add (new XYPoint (ResourceIds.GetDouble (28016), ResourceIds.GetDouble (28024)));
				points.Add (new XYPoint (ResourceIds.GetDouble (28032), ResourceIds.GetDouble (28040)));
			}
			return points;
		}

		/// <summary>
		/// Decides by line length alone: true only when the length equals one of three set values.
		/// </summary>
		private bool IsMarkerLine (string line) {
			return (line.Length == ResourceIds.GetInt (28048)) || (line.Length == ResourceIds.GetInt (28052))
				|| (line.Length == ResourceIds.GetInt (28056));
		}

		/// <summary>
		/// The first line must start with "TRACCIATO"; otherwise a localized message is recorded
		/// and the reader fails, which stops the profile and section parts. Each later line, split
		/// on ';', must have exactly seven fields, and the first six are parsed. As in the ISTRAM
		/// reader, the first good row creates the alignment and each later row adds the element
		/// from the previous row.
		/// </summary>
		bool ProcessDataCLIP (ProgressDialogTaskUpdateProgressProc updateProgress) {
			bool success = true;
			StreamReader sr = null;
			if (File.Exists (firstFilePath)) {
				try	{
					long length = (new FileInfo (firstFilePath)).Length;
					int readSoFar = 0;
					//-------------------------------------
					sr = new StreamReader (firstFilePath);
					String line = sr.ReadLine ();
                    if ((line != null) && (line.IndexOf("TRACCIATO") == 0))
                    {
                        readSoFar += line.Length + Environment.NewLine.Length;
                        bool errX, errE, errN, errRad, errCurv, errL; double vnorth, vcurv, vl, vX, vrad, prevDist; XYPoint vXY;
                        XYPoint prevPoint = new XYPoint(0, 0); double prevX = 0; double prevCurv = 0, prevAzimuth = 0;
                        line = sr.ReadLine();
                        while (line != null)
                        {
                            readSoFar += line.Length + Environment.NewLine.Length;
                            updateProgress((int)(100 * readSoFar / length));
                            string[] sl = line.Split(';');
                            if (sl.Length == 7)
                            {
                                vX = Common.StringToDouble(sl[0], out errX); vXY.X = Common.StringToDouble(sl[1], out errE); vXY.Y = Common.StringToDouble(sl[2], out errN);
                                vrad = Maths.GradsToRadians(Common.StringToDouble(sl[3], out errRad)); vcurv = Common.StringToDouble(sl[4], out errCurv); vl = Common.StringToDouble(sl[5], out errL);
                                if ((!errX) && (!errE) && (!errN) && (!errRad) && (!errCurv) && (!errL))
                                {
                                    if (XAlignment == 0)
                                        XAlignment = fDocument.ProjectAxisList.AddAlignmentExt(Path.GetFileNameWithoutExtension(firstFilePath), vX);
                                    else
                                    {
                                        vnorth = vX - prevX;
                                        // When this row's vl is zero, the element starts with this
                                        // row's curvature, so start and end curvature match; vl
                                        // itself is passed as the element's last argument.
                                        if (Maths.IsZero(vl, 0))
                                            prevCurv = vcurv;
                                        fDocument.ProjectAxisList.AddHALElementExt(XAlignment, new XDouble(0, true), prevPoint.X, prevPoint.Y, prevAzimuth, vnorth, prevCurv, vcurv, vl, out prevDist);
                                    }
                                    // Only rows that parsed fully become the previous row; a bad
                                    // row leaves the previous values in place.
                                    prevPoint = vXY; prevX = vX; prevCurv = vcurv; prevAzimuth = vrad;
                                }
                            }
                            line = sr.ReadLine();
                        }
                    }
                    else
                    {
                        success = false;
                        fProcessError.Add (fLanguage[ResourceIds.GetInt (28192)]);
                    }
                        //-------------------------------------
                }
                catch (Exception e) { 
					fProcessError.Add (e.Message);
					success = false;
				}
				finally {
					if (sr != null) {
						sr.Close ();
						sr.Dispose ();
					}
					updateProgress (100);
				}
			}
			return success == true;
		}

		/// <summary>
		/// The first line must start with "PROFILO LONGITUDINALE PER TRACCIATO". Each later
		/// seven-field line gives X from field 0, Y from field 1 and Z from field 2, and the points
		/// are stored in one call at the end. With a bad header the reader fails, and the empty
		/// point list adds nothing.
		/// </summary>
		bool ProcessDataCLIPProfile (ProgressDialogTaskUpdateProgressProc updateProgress) {
			XYZPoint p = default (XYZPoint);
			bool success = true;
			if (File.Exists (secondFilePath)) {
				StreamReader sr = null;
				try
				{
					string line;
					long length = (new FileInfo (secondFilePath)).Length;
					int readSoFar = 0;

					List<XYZPoint> points = new List<XYZPoint>();
					// //-------------------------------------
					sr = new StreamReader (secondFilePath);
					line = sr.ReadLine ();

					if ((line != null) && (line.IndexOf ("PROFILO LONGITUDINALE PER TRACCIATO") == 0))
					{
						readSoFar += line.Length + Environment.NewLine.Length;
						line = sr.ReadLine ();
						while (line != null)
						{
							readSoFar += line.Length + Environment.NewLine.Length;
							updateProgress ((int) (100 * readSoFar / length));
							string[] sl = line.Split (';');
							if (sl.Length == 7)
							{
								bool errX, errY, errZ;
								sl[ResourceIds.GetInt (28248)] = sl[ResourceIds.GetInt (28252)].Trim ();
								sl[ResourceIds.GetInt (28256)] = sl[ResourceIds.GetInt (28260)].Trim ();
								p.X = Common.StringToDouble (sl[0], out errX);
								// A value ending in ')' is read directly as Y once its enclosing
								// characters are cut off.
								if ((sl[1].Length > ResourceIds.GetInt (28272)) && (sl[1][sl[1].Length - 1] == ')'))
								{
									sl[1] = sl[1].Substring (ResourceIds.GetInt (28300), sl[1].Length - ResourceIds.GetInt (28308));
									p.Y = Common.StringToDouble (sl[1], out errY);
								}
								else if ((sl[1].Length > ResourceIds.GetInt (28320)) && (sl[1][sl[1].Length - 1] == ']')
									&& (points.Count >= ResourceIds.GetInt (28340)))
								{
									// A value ending in ']' is a slope, scaled by a set divisor
									// and applied from the last stored point. For example, a
									// scaled slope of 0.02 with the last point at X 100, Y 50
									// gives Y 51 at X 150.
									sl[1] = sl[1].Substring (ResourceIds.GetInt (28352), sl[1].Length - ResourceIds.GetInt (28360));
									double slope = Common.StringToDouble (sl[1], out errY) / ResourceIds.GetDouble (28368);
									XYZPoint p1 = points[points.Count - 1];
									p.Y = p1.Y + (slope * (p.X - p1.X));
								}
								else
								{
									// Y falls back to 100, and whether the point is kept depends
									// on the set flag assigned to errY.
									p.Y = 100;
									errY = ResourceIds.GetInt (28388) != 0;
								}
								// Z is parsed only when field 2 ends in one of two set characters,
								// after those enclosing characters are removed; otherwise it is
								// set from ResourceIds.
								if ((sl[2].Length > ResourceIds.GetInt (28396)) && (sl[2][sl[2].Length - 1] == ResourceIds.GetInt (28412)))
								{
									sl[2] = sl[2].Substring (ResourceIds.GetInt (28424), sl[2].Length - ResourceIds.GetInt (28432));
									p.Z.Value = Common.StringToDouble (sl[2], out errZ);
									p.Z.IsValue = true;
								}
								else if ((sl[2].Length > ResourceIds.GetInt (28448)) && (sl[2][sl[2].Length - 1] == ResourceIds.GetInt (28464)))
								{
									sl[2] = sl[2].Substring (ResourceIds.GetInt (28476), sl[2].Length - ResourceIds.GetInt (28484));
									p.Z.Value = Common.StringToDouble (sl[2], out errZ);
									p.Z.IsValue = true;
								}
								else
								{
									p.Z.Value = ResourceIds.GetDouble (28496);
									p.Z.IsValue = ResourceIds.GetInt (28504) != 0;
									errZ = ResourceIds.GetInt (28508) != 0;
								}
								if ((!errX) && (!errY) && (!errZ))
									points.Add (p);
							}
							line = sr.ReadLine ();
						}
					}
					else
					{
						success = false;
						fProcessError.Add (fLanguage[ResourceIds.GetInt (28516)]);
					}
					if (points.Count > 0)
					{
						if (XAlignment == 0)
							XAlignment = fDocument.ProjectAxisList.AddAlignmentExt(Path.GetFileNameWithoutExtension(secondFilePath), points[0].X);
						fDocument.ProjectAxisList.AddVALVertexesList (XAlignment, points, true);
					}
				}
				catch (Exception e) { 
					fProcessError.Add (e.Message);
					success = false;
				}
				finally {
					if (sr != null) {
						sr.Close ();
						sr.Dispose ();
					}
					updateProgress (100);
				}
			}
			return success == true;
		}

		/// <summary>
		/// The first line must start with "SEZIONI TRASVERSALI PER TRACCIATO", and the next line is
		/// skipped. A three-field row with a valid station and a positive count ix opens a section
		/// with one surface named after the file. That surface then reads one line for every two
		/// counted values, so an ix of 6 or 5 reads 3 lines. Each of those lines gives X, Y and a
		/// description.
		/// </summary>
		bool ProcessDataCLIPSection (ProgressDialogTaskUpdateProgressProc updateProgress) {
			bool success = true;
			StreamReader sr = null;
			if (File.Exists (thirdFilePath)) {
				try	{
					long length = (new FileInfo (thirdFilePath)).Length;
					int readSoFar = 0;
					//-------------------------------------
					sr = new StreamReader (thirdFilePath);
					String line = sr.ReadLine ();
					if ((line != null) && (line.IndexOf ("SEZIONI TRASVERSALI PER TRACCIATO") == 0))
					{
						readSoFar += line.Length + Environment.NewLine.Length;
						line = sr.ReadLine();
						readSoFar += line.Length + Environment.NewLine.Length;
						line = sr.ReadLine();
						bool errKey, errCount; int ix; double keyX, height, XFactor, YFactor; string desc;
						while (line != null) {
							readSoFar += line.Length + Environment.NewLine.Length;
							updateProgress ((int) (100 * readSoFar / length));
							string[] sl = line.Split (';');
							if (sl.Length == 3)
							{
								keyX = Common.StringToDouble (sl[0], out errKey);
								ix = Common.StringToInt (sl[1], out errCount);
								if ((!errKey) && (!errCount) && (ix > 0))
								{
									if (XAlignment == 0)
										XAlignment = fDocument.ProjectAxisList.AddAlignmentExt(Path.GetFileNameWithoutExtension(thirdFilePath), keyX);
									object XSection = fDocument.ProjectAxisList.AddXSectionExt (XAlignment, keyX, "", out height);
									object YSfc = fDocument.ProjectAxisList.AddXSectionSurfaceExt (XSection, Path.GetFileNameWithoutExtension (thirdFilePath));
									for (int i = 0; i < ix; i += 2)
									{
			  							line = sr.ReadLine ();
										// The end of the file inside a block stops the block
										// early; the surface built so far is still checked and
										// saved, and the outer loop then ends.
										if (line == null)
											break;
										readSoFar += line.Length + Environment.NewLine.Length;
										updateProgress ((int) (100 * readSoFar / length));
										sl = line.Split (';');
										// Vertex lines with other than three fields, or with an
										// unparsable X or Y, are skipped but still count toward
										// the block's lines.
										if (sl.Length == 3)
										{
											XFactor = Common.StringToDouble (sl[0], out errKey);
											YFactor = Common.StringToDouble (sl[1], out errCount);
											desc = sl[2];
											if ((!errKey) && (!errCount))
												fDocument.ProjectAxisList.AddXSectionSurfaceVertexExt (YSfc, XFactor, YFactor, desc, true);
										}
									}
									fDocument.ProjectAxisList.CheckSurfaceAndSave(YSfc);
								}
							}
							line = sr.ReadLine ();
						}
					}
					else
					{
						success = false;
						fProcessError.Add (fLanguage[ResourceIds.GetInt (28656)]);
					}
					//-------------------------------------
				}
				catch (Exception e) { 
					fProcessError.Add (e.Message);
					success = false;
				}
				finally {
					if (sr != null) {
						sr.Close ();
						sr.Dispose ();
					}
					updateProgress (100);
				}
			}
			return success == true;
		}
	}
}
