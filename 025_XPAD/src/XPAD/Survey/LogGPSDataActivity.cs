/*
 * Android screen for the settings of GPS raw-data logging: log file name, logging rate, occupation
 * time, raw file format, antenna height and receiver memory type, with the choices shown depending
 * on the receiver model in the active GPS profile. OnCreate fills each input from the document's
 * SurveyConfig and the GPS profile, and CheckDataInputs writes the choices back when OK is
 * pressed. UpdateFileInfo starts FileSizeTask on IsZenith25Series and IsZenith35Series receivers
 * to read receiver memory on a background thread. That task sets FMemNumFiles, which
 * CheckDataInputs uses to refuse saving. In static mode the screen starts GPSStaticSurvey at most
 * once, guarded by staticSurveyPending, and finishes with Ok when that activity or the file
 * manager returns Ok.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Widget;
using MIRITIA.Components.UI;
using MIRITIA.Instruments.GPS;
using XPAD.Instruments;

namespace XPAD.Survey
{
	[Activity(Label = "dlgLogGPSData")]
	public class LogGPSDataActivity : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener
	{
		/// <summary>
		/// Boolean intent extra. When true, the screen uses the static title, hides the record-time
		/// field, shows the level combo and may launch the static survey.
		/// </summary>
		public const string PARAM_STATIC = "_static";
		public const int RC_FILEMANAGER = 1;
		public const int RC_CALC_HANTENNA = 2;

		/// <summary>
		/// Used three ways: as the reset value of FMemNumFiles that means enough memory, as the
		/// minimum length for a stored log file name to be reused, and as the bound on the file
		/// name limit. FMemNumFiles values below it block saving.
		/// </summary>
		const int MIN_FILE_SZ = 3;

		private PanelTextInput FFileName;
		private PanelUpDownIntegerInput FRecTime;
		private PanelComboInput FLevel;
		private PanelComboInput FFileRate;
		private PanelComboInput FRawFileFormat;
		private PanelTextInput FDiskSpace;
		private PanelIntegerInput FSecsPosition;
		private PanelDistanceButtonInput FGPSHeight;
		private PanelComboInput FMemoryType;

		bool FStatic;
		Surveying.CommandLineInvoker FDocument;
		MIRITIA.Instruments.GPS.GPSReceiver FGPS;

		/// <summary>
		/// Written by FileSizeTask on a background thread and read by CheckDataInputs on the UI
		/// thread. 0 means the memory query failed, and 1 means free space is at or below 10
		/// percent.
		/// </summary>
		int FMemNumFiles;
		/// <summary>
		/// Cleared by LaunchStaticSurvey, so the static survey is started at most once for each
		/// creation of this activity.
		/// </summary>
		internal bool staticSurveyPending;
		/// <summary>
		/// Strings are addressed by position, so the order of entries in LogGPSData.json must match
		/// the indices used throughout this class.
		/// </summary>
		string[] FLangStrings;

		protected override void OnCreate(Bundle bundle)
		{
			base.OnCreate(bundle);

			FLangStrings = MIRITIA.LanguageManager.LoadStrings("Survey\\LogGPSData.json");
			FDocument = MainActivity.AppActivity.Document;
			FGPS = MainActivity.AppActivity.Gps;

			FMemNumFiles = MIN_FILE_SZ;

			this.SetContentView(Resource.Layout.logGPSDataLayout);

			//Static settings
			FStatic = Intent.GetBooleanExtra(PARAM_STATIC, false);
			// Set before any call to UpdateFileInfo so that the first memory query or direct call
			// can still launch the static survey.
			staticSurveyPending = true;

			if (FStatic)
				this.AppBar.Title = FLangStrings[0];
			else
				this.AppBar.Title = FLangStrings[1];

			PanelLabelInput panelRec = FindViewById<PanelLabelInput>(Resource.Id.panelLabelRec);
			panelRec.Caption = FLangStrings[2];

			// set rate items and its index
			int niC = 0;
			string[] itemsRate;
			// On the ID_GPS_ZALNOLIX_ZENITH15 profile the list has 8 entries and no 1 Hz or 2 Hz.
			// Every position is therefore 2 lower than in the 10-entry list used for other models,
			// and niC fills both arrays from the first free slot.
			if (FGPS.GPSProfile.IDInstrument == InstrumentsProfiles.ID_GPS_ZALNOLIX_ZENITH15)
				itemsRate = new string[8];
			else
			{
				itemsRate = new string[10];

				itemsRate[niC++] = "1 Hz";
				itemsRate[niC++] = "2 Hz";
			}
			itemsRate[niC++] = "5 Hz";
			itemsRate[niC++] = FLangStrings[3];
			itemsRate[niC++] = FLangStrings[4];
			itemsRate[niC++] = FLangStrings[5];
			itemsRate[niC++] = FLangStrings[6];
			itemsRate[niC++] = FLangStrings[7];
			itemsRate[niC++] = FLangStrings[8];
			itemsRate[niC++] = FLangStrings[9];

			// Maps the stored rate to its position in the full 10-entry list. Any unlisted rate
			// falls back to position 3, IGPSLR_SEC1.
			int niIndex;
			if (FDocument.SurveyConfig.LoggingRate == GPSLoggingRate.IGPSLR_1HZ)
				niIndex = 0;
			else if (FDocument.SurveyConfig.LoggingRate == GPSLoggingRate.IGPSLR_2HZ)
				niIndex = 1;
			else if (FDocument.SurveyConfig.LoggingRate == GPSLoggingRate.IGPSLR_5HZ)
				niIndex = 2;
			else if (FDocument.SurveyConfig.LoggingRate == GPSLoggingRate.IGPSLR_SEC1)
				niIndex = 3;
			else if (FDocument.SurveyConfig.LoggingRate == GPSLoggingRate.IGPSLR_SEC2)
				niIndex = 4;
			else if (FDocument.SurveyConfig.LoggingRate == GPSLoggingRate.IGPSLR_SEC5)
				niIndex = 5;
			else if (FDocument.SurveyConfig.LoggingRate == GPSLoggingRate.IGPSLR_SEC15)
				niIndex = 6;
			else if (FDocument.SurveyConfig.LoggingRate == GPSLoggingRate.IGPSLR_MIN1)
				niIndex = 7;
			else if (FDocument.SurveyConfig.LoggingRate == GPSLoggingRate.IGPSLR_MIN5)
				niIndex = 8;
			else if (FDocument.SurveyConfig.LoggingRate == GPSLoggingRate.IGPSLR_MIN15)
				niIndex = 9;
			else
				niIndex = 3;

			// Converts to a position in the 8-entry list. For example, SEC5 goes from 5 to 3. 1 Hz
			// (0) and 2 Hz (1) become negative and are set to 2, which CheckDataInputs maps back
			// as 2 + 2 = 4, IGPSLR_SEC2.
			if (FGPS.GPSProfile.IDInstrument == InstrumentsProfiles.ID_GPS_ZALNOLIX_ZENITH15)
			{
				niIndex -= 2;
				if (niIndex < 0)
					niIndex = 2;
			}

			// set level items and its index

			string[] itemsLevel = {
					FLangStrings[13],
					FLangStrings[14],
					FLangStrings[15],
					FLangStrings[16],
					FLangStrings[17],
					FLangStrings[18],
					FLangStrings[19],
					FLangStrings[20],
					FLangStrings[21],
					FLangStrings[22],
					FLangStrings[24]
				};

			// Position 0 is used when OccupationTime is 0 or less, and positions 1 to 9 stand for
			// the preset seconds 5 to 240. Any other positive value selects position 10, the
			// custom entry whose seconds come from FSecsPosition. CheckDataInputs reverses this
			// mapping.
			int niIndexLevel;
			if (FDocument.SurveyConfig.OccupationTime > 0)
			{
				if (FDocument.SurveyConfig.OccupationTime == 5)
					niIndexLevel = 1;
				else if (FDocument.SurveyConfig.OccupationTime == 10)
					niIndexLevel = 2;
				else if (FDocument.SurveyConfig.OccupationTime == 15)
					niIndexLevel = 3;
				else if (FDocument.SurveyConfig.OccupationTime == 30)
					niIndexLevel = 4;
				else if (FDocument.SurveyConfig.OccupationTime == 60)
					niIndexLevel = 5;
				else if (FDocument.SurveyConfig.OccupationTime == 90)
					niIndexLevel = 6;
				else if (FDocument.SurveyConfig.OccupationTime == 120)
					niIndexLevel = 7;
				else if (FDocument.SurveyConfig.OccupationTime == 180)
					niIndexLevel = 8;
				else if (FDocument.SurveyConfig.OccupationTime == 240)
					niIndexLevel = 9;
				else
					niIndexLevel = 10;
			}
			else
				niIndexLevel = 0;

			//Raw File
			FFileName = FindViewById<PanelTextInput>(Resource.Id.panelTextFName);
			FFileName.Caption = FLangStrings[25];

			// Sets the file name limit by model: 20 by default and 35 on IsZenith25Series. On
			// ID_GPS_PREXISO_GNSS or IsZenith35Series it is 8 in static mode and 35 otherwise.
			int niMaxFTextLen = 20;
			if (InstrumentsProfiles.IsZenith25Series(FGPS.GPSProfile.IDInstrument))
				niMaxFTextLen = 35;
			else if ((FGPS.GPSProfile.IDInstrument == InstrumentsProfiles.ID_GPS_PREXISO_GNSS) ||
					(InstrumentsProfiles.IsZenith35Series(FGPS.GPSProfile.IDInstrument)))
			{
				if (FStatic)
					niMaxFTextLen = 8;
				else
					niMaxFTextLen = 35;
			}

			FFileName.EditComponent.SetLenght(niMaxFTextLen);

			// Reuses the stored log file name when it is longer than 3 characters, and otherwise
			// uses the document name. The extension is dropped in both cases.
			if (FDocument.SurveyConfig.LogFile.Length > MIN_FILE_SZ)
				FFileName.EditComponent.Text = System.IO.Path.GetFileNameWithoutExtension(FDocument.SurveyConfig.LogFile);
			else
				FFileName.EditComponent.Text = System.IO.Path.GetFileNameWithoutExtension(FDocument.Name);

			if (niMaxFTextLen > MIN_FILE_SZ )
			{
				// Cuts a preloaded name that exceeds the limit. For example, a 12-character name
				// with the static limit of 8 keeps its first 8 characters.
				if (FFileName.EditComponent.Text.Length > niMaxFTextLen)
					FFileName.EditComponent.Text = FFileName.EditComponent.Text.Substring(0, niMaxFTextLen);
			}

            FFileName.EditComponent.RequestFocus();

			//Every ??? sec
			FRecTime = FindViewById<PanelUpDownIntegerInput>(Resource.Id.panelRecTime);
			FRecTime.Caption = FLangStrings[26];
			// Record time has a minimum of 10. The field is hidden in static mode, but
			// CheckDataInputs still saves its value into SecsOnPointPP.
			FRecTime.EditComponent.MinValue = 10;
			FRecTime.EditComponent.CheckMinValue = true;
			FRecTime.EditComponent.Value = FDocument.SurveyConfig.SecsOnPointPP;
			if (FStatic)
				FRecTime.Visibility = Android.Views.ViewStates.Gone;

			//Observation time
			FSecsPosition = FindViewById<PanelIntegerInput>(Resource.Id.panelSecsPos);
			FSecsPosition.Caption = FLangStrings[27];
			FSecsPosition.EditComponent.MinValue = 1;
			FSecsPosition.EditComponent.CheckMinValue = true;
			// Only read when the level combo is on position 10. OnLevelChange hides it when
			// position 0 is selected.
			FSecsPosition.EditComponent.Value = FDocument.SurveyConfig.OccupationTime;

			//Level (send)
			FLevel = FindViewById<PanelComboInput>(Resource.Id.panelComboLevel);
			FLevel.Caption = FLangStrings[28];
			FLevel.ComboComponent.ItemSelected += OnLevelChange;
			FLevel.ComboComponent.SetSpinner(FLevel.Caption, itemsLevel, niIndexLevel);
			// When the combo is hidden outside static mode, its selection stays at the index
			// derived from the stored OccupationTime. CheckDataInputs therefore writes that value
			// back unchanged.
			if (!FStatic)
				FLevel.Visibility = Android.Views.ViewStates.Gone;

			//Rate
			FFileRate = FindViewById<PanelComboInput>(Resource.Id.panelComboFRate);
			FFileRate.Caption = FLangStrings[29];
			FFileRate.ComboComponent.SetSpinner(FFileRate.Caption, itemsRate, niIndex);

			//Raw File Format
			int niIndexRFType;
			string[] itemsRFType;
			string[] itemsMemType = null;
			int niIndexMemType = 0;

			// Zenith25 and Zenith35 receivers offer three raw file types, in the same order as the
			// switch in CheckDataInputs. Any PPFileType other than continuous or triggered selects
			// position 2.
			if (InstrumentsProfiles.IsZenith25Series(FGPS.GPSProfile.IDInstrument))
			{
				itemsRFType = new string[3];
				itemsRFType[0] = "Continuous";
				itemsRFType[1] = "Triggered";
				itemsRFType[2] = "Dynamic";

				if (FGPS.GPSProfile.GPSSettings.PPFileType == TPPFileType.IPPFT_Continuous)
					niIndexRFType = 0;
				else if (FGPS.GPSProfile.GPSSettings.PPFileType == TPPFileType.IPPFT_Triggered)
					niIndexRFType = 1;
				else
					niIndexRFType = 2;
			}
			else if (InstrumentsProfiles.IsZenith35Series(FGPS.GPSProfile.IDInstrument))
			{
				itemsRFType = new string[3];
				itemsRFType[0] = FLangStrings[30];
				itemsRFType[1] = "Triggered";
				itemsRFType[2] = "Dynamic";

				if (FGPS.GPSProfile.GPSSettings.PPFileType == TPPFileType.IPPFT_Continuous)
					niIndexRFType = 0;
				else if (FGPS.GPSProfile.GPSSettings.PPFileType == TPPFileType.IPPFT_Triggered)
					niIndexRFType = 1;
				else
					niIndexRFType = 2;

				// The spinner position is the numeric value of PPMemoryType, so itemsMemType must
				// list its entries in enum order. OnMemoryTypeChange and CheckDataInputs cast the
				// position straight back to the enum.
				if (FGPS.GPSProfile.GPSSettings.PPMemoryType == PPMemoryType.SDCard)
					niIndexMemType = (int)PPMemoryType.SDCard;
				else
					niIndexMemType = (int)PPMemoryType.InternalReceiverMemory;

				itemsMemType = new string[2];
				itemsMemType[0] = FLangStrings[33];
				itemsMemType[1] = FLangStrings[34];
			}
			else
			{
				// Other models have a single format entry, and CheckDataInputs always stores
				// IPPFT_Continuous for them.
				itemsRFType = new string[1];
				itemsRFType[0] = FLangStrings[35];

				niIndexRFType = 0;
			}

			FRawFileFormat = FindViewById<PanelComboInput>(Resource.Id.panelComboRawFFormat);
			FRawFileFormat.Caption = FLangStrings[36];
			FRawFileFormat.ComboComponent.SetSpinner(FRawFileFormat.Caption, itemsRFType, niIndexRFType);

			//Height
			FGPSHeight = FindViewById<PanelDistanceButtonInput>(Resource.Id.panelGPSHeight);
			FGPSHeight.Caption = FLangStrings[37];
			// The edit button opens the height calculator, and every text change writes the height
			// straight into the profile and GPSData. Pressing Cancel does not undo those writes.
			FGPSHeight.EditComponent.Value = FGPS.GPSProfile.AntennaSettings.Height;
			FGPSHeight.EditComponent.OnEditButtonClick += OnHeightCalc;
			FGPSHeight.EditComponent.AfterTextChanged += OnHeightTextChanged;
			((DistanceEdit)FGPSHeight.EditComponent).DistanceType = FDocument.LineStore.DistanceUnits2.Distance;
			FGPSHeight.EditComponent.DecDigits = (int)FDocument.LineStore.Precision.Decimals;

			//Memory
			FMemoryType = FindViewById<PanelComboInput>(Resource.Id.panelComboMemoryType);
			FMemoryType.Caption = FLangStrings[38];

			FDiskSpace = FindViewById<PanelTextInput>(Resource.Id.panelMemFree);
			FDiskSpace.Caption = FLangStrings[39];
			FDiskSpace.EditComponent.Enabled = false;

			// The free-space field and the height separator are shown only on the two model series
			// that UpdateFileInfo queries for memory.
			if (InstrumentsProfiles.IsZenith25Series(FGPS.GPSProfile.IDInstrument) ||
				InstrumentsProfiles.IsZenith35Series(FGPS.GPSProfile.IDInstrument))
			{	
				FGPSHeight.Separator_Visibility = Android.Views.ViewStates.Visible;
				FDiskSpace.Visibility = Android.Views.ViewStates.Visible;
			}
			else
			{
				FGPSHeight.Separator_Visibility = Android.Views.ViewStates.Gone;
				FDiskSpace.Visibility = Android.Views.ViewStates.Gone;
			}

			if (InstrumentsProfiles.IsZenith35Series(FGPS.GPSProfile.IDInstrument))
			{
				FMemoryType.Visibility = Android.Views.ViewStates.Visible;
				// The handler is attached after SetSpinner has set the initial position.
				FMemoryType.ComboComponent.SetSpinner(FMemoryType.Caption, itemsMemType, niIndexMemType);
				FMemoryType.ComboComponent.ItemSelected += OnMemoryTypeChange;
			}
			else
				FMemoryType.Visibility = Android.Views.ViewStates.Gone;

			//toolbar
			BottomBar.AddButton(BottomBarButton.Cancel);
			BottomBar.AddButtonWithImage(Resource.Id.ToolBarBottomButton2, FLangStrings[40], Android.Views.ViewStates.Visible, Resource.Drawable.load_cloud_button);
			if (!InstrumentsProfiles.IsZenith25Series(FGPS.GPSProfile.IDInstrument))
				BottomBar.SetButtonVisibility(Resource.Id.ToolBarBottomButton2, Android.Views.ViewStates.Invisible);
			BottomBar.AddButton(BottomBarButton.OK, FLangStrings[41]);
			BottomBar.RegisterBarListener(this);

			// Starts the first memory query, or the static survey when the model has no memory
			// query, once all views exist.
			UpdateFileInfo();
		}
		/// <summary>
		/// Stores the new memory type in the profile at once and queries memory again, so the
		/// free-space figure follows the selected memory.
		/// </summary>
		void OnMemoryTypeChange(object sender, EventArgs e)
		{
			FGPS.GPSProfile.GPSSettings.PPMemoryType = (MIRITIA.Instruments.GPS.PPMemoryType)FMemoryType.ComboComponent.SelectedItemPosition;
			UpdateFileInfo();
		}

		/// <summary>
		/// Keeps the profile's antenna height and the live GPSData height equal to the typed value.
		/// </summary>
		void OnHeightTextChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
		{
			FGPS.GPSProfile.AntennaSettings.Height = FGPSHeight.EditComponent.Value;
			FGPS.GPSData.AntennaHeight = FGPS.GPSProfile.AntennaSettings.Height;
		}

		/// <summary>
		/// The current height goes to the calculator as its starting value. The result comes back
		/// through OnActivityResult under RC_CALCHEIGHT.
		/// </summary>
		void OnHeightCalc(object sender, EventArgs e)
		{
			Intent intent = new Intent(this, typeof(XPAD.Survey.dlgCalcHeightGPSBase));
			intent.PutExtra(XPAD.Survey.dlgCalcHeightGPSBase.PARAM_HANTENNA, FGPSHeight.EditComponent.Value);
			this.StartActivityForResult(intent, XPAD.Survey.GPSPointSurveyFragment.RC_CALCHEIGHT);
		}
			
		void OnLevelChange(object sender, AdapterView.ItemSelectedEventArgs e)
		{
			// Position 0 needs no seconds value, so the custom seconds field is hidden for it.
			if (e.Position == 0)
				FSecsPosition.Visibility = Android.Views.ViewStates.Gone;
			else
				FSecsPosition.Visibility = Android.Views.ViewStates.Visible;
		}
			
		/// <summary>
		/// Both the file manager and GPSStaticSurvey are started with RC_FILEMAN, so an Ok from
		/// either one closes this screen with Ok. Any other result refreshes the memory
		/// information.
		/// </summary>
		protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);

			//Save file
			if (requestCode == XPAD.Survey.GPSPointSurveyFragment.RC_SELECTFILE)
			{
				UpdateFileInfo();
			}
			//Height calculation result
			else if (requestCode == XPAD.Survey.GPSPointSurveyFragment.RC_CALCHEIGHT)
			{
				if (resultCode == Result.Ok)
				{
					// If the calculator returned no extra, the current value is used as the
					// fallback, so the height stays the same.
					FGPSHeight.EditComponent.Value = data.GetDoubleExtra(XPAD.Survey.dlgCalcHeightGPSBase.PARAM_HANTENNA, FGPSHeight.EditComponent.Value);
					FGPS.GPSProfile.AntennaSettings.Height = FGPSHeight.EditComponent.Value;
					FGPS.GPSData.AntennaHeight = FGPS.GPSProfile.AntennaSettings.Height;
				}
			}
			//File Manager
			else if (requestCode == XPAD.Survey.GPSPointSurveyFragment.RC_FILEMAN)
			{
				if (resultCode == Result.Ok)
				{
					SetResult(Result.Ok);
					this.Finish();
				}
				else
				{
				    UpdateFileInfo();
				}
			}
		}

		protected override void OnResume()
		{
			base.OnResume();
		}

		/// <summary>
		/// The flag is cleared before the logging check. If the receiver is not logging at the
		/// first call, later calls do nothing and the static survey is never started from this
		/// screen.
		/// </summary>
		internal void LaunchStaticSurvey()
		{
			if (FStatic)
			{
				if (this.staticSurveyPending)
				{
					staticSurveyPending = false;
					if (FGPS.IsLoggingData())
					{
						Intent intent = new Intent(this, typeof(GPSStaticSurvey));
						this.StartActivityForResult(intent, GPSPointSurveyFragment.RC_FILEMAN);
					}
				}
			}
		}

		/// <summary>
		/// Cancel closes the screen with Canceled. OK closes it only when CheckDataInputs has
		/// validated and stored the settings.
		/// </summary>
		public void OnBarItemClicked(MIRITIA.Components.UI.ToolBar sender, int position)
		{
			if (sender == BottomBar)
			{
				switch (position)
				{
				case 0:
					SetResult(Result.Canceled);
					this.Finish();
					break;
				case 1:
					{
						Intent intent = new Intent(this, typeof(LogFileManager));
						this.StartActivityForResult(intent,XPAD.Survey.GPSPointSurveyFragment.RC_FILEMAN);
					}
					break;
				case 2:
					if (CheckDataInputs())
					{
						SetResult(Result.Ok);
						this.Finish();
					}
					break;
				}
			}
		}
			
		/// <summary>
		/// Checks the file name first and the memory state second. Only when both pass does it
		/// write the survey config and the GPS profile and push the logging rate to the receiver.
		/// </summary>
		bool CheckDataInputs()
		{
			bool bCanSave = false;
			// FMemNumFiles holds the result of the last memory query. An invalid file name
			// returns false without saving anything.

			if (!MIRITIA.Core.Common.ValidFileName(FFileName.EditComponent.Text))
			{
				MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, FLangStrings[42]);
				FFileName.EditComponent.RequestFocus();
			}
			else 
			{
				// Saving is blocked whenever FMemNumFiles is below 3. Value 0 shows the
				// memory-read failure message and value 1 shows the low-space message.
				if (FMemNumFiles < MIN_FILE_SZ)
				{
					if (FMemNumFiles == 0)
					{
						MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, FLangStrings[43] + MIRITIA.Core.Common.CR + FLangStrings[44]);
					}
					else if (FMemNumFiles == 1)
						MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, FLangStrings[45]);
				}
				else
				{
					FDocument.SurveyConfig.SecsOnPointPP = (short)FRecTime.EditComponent.Value;
					FDocument.SurveyConfig.LogFile = FFileName.EditComponent.Text;

					// Inverse of the level index chosen in OnCreate. Position 10 stores the custom
					// seconds cast to short.
					switch (FLevel.ComboComponent.SelectedItemPosition)
					{
					case 0: FDocument.SurveyConfig.OccupationTime = 0;
						break;
					case 1: FDocument.SurveyConfig.OccupationTime = 5;
						break;
					case 2: FDocument.SurveyConfig.OccupationTime = 10;
						break;
					case 3: FDocument.SurveyConfig.OccupationTime = 15;
						break;
					case 4: FDocument.SurveyConfig.OccupationTime = 30;
						break;
					case 5: FDocument.SurveyConfig.OccupationTime = 60;
						break;
					case 6: FDocument.SurveyConfig.OccupationTime = 90;
						break;
					case 7: FDocument.SurveyConfig.OccupationTime = 120;
						break;
					case 8: FDocument.SurveyConfig.OccupationTime = 180;
						break;
					case 9: FDocument.SurveyConfig.OccupationTime = 240;
						break;
					case 10: FDocument.SurveyConfig.OccupationTime = (short)FSecsPosition.EditComponent.Value;
						break;
					}

					//Rec Time xx "z" Hz
					int niSelItem = FFileRate.ComboComponent.SelectedItemPosition;

					// Turns the 8-entry position back into the full-list position. For example,
					// the first entry "5 Hz" goes from 0 to 2, which is IGPSLR_5HZ.
					if (FGPS.GPSProfile.IDInstrument == InstrumentsProfiles.ID_GPS_ZALNOLIX_ZENITH15)
						niSelItem += 2; //ZALNOLIX has minimum time 2 (instead of 0)

					switch (niSelItem)
					{
					case 0: FDocument.SurveyConfig.LoggingRate = GPSLoggingRate.IGPSLR_1HZ;
						break;
					case 1: FDocument.SurveyConfig.LoggingRate = GPSLoggingRate.IGPSLR_2HZ;
						break;
					case 2: FDocument.SurveyConfig.LoggingRate = GPSLoggingRate.IGPSLR_5HZ;
						break;
					case 3: FDocument.SurveyConfig.LoggingRate = GPSLoggingRate.IGPSLR_SEC1;
						break;
					case 4: FDocument.SurveyConfig.LoggingRate = GPSLoggingRate.IGPSLR_SEC2;
						break;
					case 5: FDocument.SurveyConfig.LoggingRate = GPSLoggingRate.IGPSLR_SEC5;
						break;
					case 6: FDocument.SurveyConfig.LoggingRate = GPSLoggingRate.IGPSLR_SEC15;
						break;
					case 7: FDocument.SurveyConfig.LoggingRate = GPSLoggingRate.IGPSLR_MIN1;
						break;
					case 8: FDocument.SurveyConfig.LoggingRate = GPSLoggingRate.IGPSLR_MIN5;
						break;
					case 9: FDocument.SurveyConfig.LoggingRate = GPSLoggingRate.IGPSLR_MIN15;
						break;
					}

					// Both series map positions 0 and 1 to continuous and triggered, and any other
					// position to IPPFT_DynamicAlwaysRecording.
					if (InstrumentsProfiles.IsZenith25Series(FGPS.GPSProfile.IDInstrument))
					{
						TPPFileType PPFileType;
						int niIndexRFType = FRawFileFormat.ComboComponent.SelectedItemPosition;
						switch (niIndexRFType - 0)
						{
						case 0: PPFileType = TPPFileType.IPPFT_Continuous;
							break;
						case 1: PPFileType = TPPFileType.IPPFT_Triggered;
							break;
						default: PPFileType = TPPFileType.IPPFT_DynamicAlwaysRecording;
							break;
						}

						FGPS.GPSProfile.GPSSettings.PPFileType = PPFileType;
					}
					else if (InstrumentsProfiles.IsZenith35Series(FGPS.GPSProfile.IDInstrument))
					{
						TPPFileType PPFileType;
						int niIndexRFType = FRawFileFormat.ComboComponent.SelectedItemPosition;
						switch (niIndexRFType - 0)
						{
						case 0: PPFileType = TPPFileType.IPPFT_Continuous;
							break;
						case 1: PPFileType = TPPFileType.IPPFT_Triggered;
							break;
						default: PPFileType = TPPFileType.IPPFT_DynamicAlwaysRecording;
							break;
						}

						FGPS.GPSProfile.GPSSettings.PPFileType = PPFileType;
					}
					else
						FGPS.GPSProfile.GPSSettings.PPFileType = TPPFileType.IPPFT_Continuous;


					// Only Zenith35 receivers let the user pick the memory. All other models are
					// set to internal receiver memory.
					if (InstrumentsProfiles.IsZenith35Series(FGPS.GPSProfile.IDInstrument))
						FGPS.GPSProfile.GPSSettings.PPMemoryType = (MIRITIA.Instruments.GPS.PPMemoryType)FMemoryType.ComboComponent.SelectedItemPosition;
					else
						FGPS.GPSProfile.GPSSettings.PPMemoryType = MIRITIA.Instruments.GPS.PPMemoryType.InternalReceiverMemory;

					// The rate is copied into the profile before UpdateActiveProfile stores the
					// profile, and then SetLoggingRate sends it to the receiver.
					FGPS.GPSProfile.GPSSettings.LoggingRate = FDocument.SurveyConfig.LoggingRate;
					InstrumentsProfiles profiles = new InstrumentsProfiles();
					profiles.UpdateActiveProfile(FGPS.GPSProfile);

					FGPS.SetLoggingRate(FDocument.SurveyConfig.LoggingRate);

					bCanSave = true;

				}
			}
			return bCanSave;
		}

		void UpdateFileInfo()
		{
		    // On models with a memory query it refreshes memory, unless a static survey is pending
		    // and the receiver is already logging, in which case the survey starts at once.
		    // Without a query, static mode launches the survey directly.
		    if (InstrumentsProfiles.IsZenith25Series(FGPS.GPSProfile.IDInstrument) ||
				InstrumentsProfiles.IsZenith35Series(FGPS.GPSProfile.IDInstrument))
			{
				if (FStatic && staticSurveyPending)
				{
					if (FGPS.IsLoggingData())
					{
						LaunchStaticSurvey();
					}
					else
					{
						new FileSizeTask(this).Execute("");
					}
				}
				else
				{
				
					new FileSizeTask(this).Execute("");
				}
			}
			else if (FStatic)
			{
				LaunchStaticSurvey();
			}
		}

		/// <summary>
		/// Reads receiver memory off the UI thread. It writes FMemNumFiles on the parent directly
		/// and sends every view update through RunOnUiThread.
		/// </summary>
		private class FileSizeTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>
		{
			private XPAD.Survey.LogGPSDataActivity FParent;

			public FileSizeTask(XPAD.Survey.LogGPSDataActivity poParent)
			{
				FParent = poParent;
			}

			protected override void OnPreExecute()
			{
			}

			protected override bool RunInBackground(params Java.Lang.String[] @params)
			{
				bool bRes = false;

				// Resetting to 3 first means a query whose totals are not usable leaves saving
				// allowed.
				FParent.FMemNumFiles = MIN_FILE_SZ;
				
				try
				{
					long lFSzTot;
					long lFreeSpace;

					if (FParent.FGPS.GetMemoryInfo(out lFSzTot, out lFreeSpace))
					{
						FParent.RunOnUiThread(() => (FParent.FDiskSpace.EditComponent as TextView).Text = MIRITIA.Core.Common.FileLengthToString(lFreeSpace));
						if (lFSzTot > 0)
						{
							// A free-to-total ratio of 0.1 or less counts as low memory. For
							// example, 90 of 1000 units free gives 0.09, so FMemNumFiles becomes
							// 1.
							if ((double)lFreeSpace / (double)lFSzTot <= 0.1)
								FParent.FMemNumFiles = 1;
						}
					}
					else
					{
						// A failed memory read blocks saving and shows the failure text in the
						// free-space field.
						FParent.FMemNumFiles = 0;
						FParent.RunOnUiThread(() => (FParent.FDiskSpace.EditComponent as TextView).Text = FParent.FLangStrings[46]);
					}
				}
				catch
				{
				}

				// Exceptions are swallowed, which leaves FMemNumFiles at whatever value it
				// reached. The result is always false and OnPostExecute does not use it.
				return bRes;
			}

			/// <summary>
			/// In static mode the static survey launch happens only after the memory check has
			/// finished. LaunchStaticSurvey's flag stops a second start when the query runs again.
			/// </summary>
			protected override void OnPostExecute(bool result)
			{
				FParent.RunOnUiThread(() =>
				{
					if (FParent.FStatic)
						FParent.LaunchStaticSurvey();
				});
			}
		}
	}
}
