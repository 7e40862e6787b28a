using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Timers;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Dialogs;
using MIRITIA.Components.UI;
using Surveying;
using XPAD.Catasto;
using XPAD.GPS;
using XPAD.Instruments;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Survey
	{
	[Activity (Label = "GPSStaticSurvey")]			
	public class GPSStaticSurvey : BaseActivity, ToolBar.IOnBarListener
		{
		/// <summary>
		/// The accessories button also serves as the battery indicator; OnBatteryPolling sets its
		/// image from the receiver's battery A level.
		/// </summary>
		private ImageButton accessoriesButton = null;
		private GPSPanelCoords coordsPanel = null;
		private GPSPanel gpsPanel = null;
		private PanelTextInput pointNamePanel = null;
		private PanelCodesInput pointCodePanel = null;
		private PanelHAntennaGpsInput antHeightPanel = null;
		/// <summary>
		/// Its Max is the survey occupation time scaled by a ResourceIds factor, and during logging
		/// its Progress holds the remaining time, not the elapsed time.
		/// </summary>
		private ProgressBar occupationTime = null;
		private Separator propertiesSeparator = null;
		private TextView progressSeconds = null;
		
		/// <summary>
		/// The app bar options passed to BaseActivity come from ResourceIds as an integer cast to
		/// AppBarOptions.
		/// </summary>
		public GPSStaticSurvey () : base ((AppBarOptions) ResourceIds.GetInt(11464)) {}
		
		/// <summary>
		/// A System.Timers.Timer raises Elapsed on a pool thread, which is why
		/// OnUpdateSensorTimerEvent marshals the work to the UI thread.
		/// </summary>
		private Timer updateSensorTimer = null;
		
		/// <summary>
		/// Working point for the current occupation: it carries the name, code, description, layer
		/// and symbol data into StopStaticMeasure and StorePoint, and OnActivityResult replaces it
		/// with the point returned by the StorePoint activity.
		/// </summary>
		private TTopoPoint tmpPoint = null;
		private GPSReceiver gps = null;
		/// <summary>
		/// Shared application document taken from MainActivity; it gives access to the configs,
		/// stores, code library, fieldbook and database used throughout.
		/// </summary>
		private CommandLineInvoker Document = null;
		/// <summary>
		/// StartRead reads this before OnResume overwrites it at its end, so the value set in
		/// OnCreate governs only the first resume; later resumes use the value OnResume assigns.
		/// </summary>
		private bool refreshView = false;
		/// <summary>
		/// Gates the panel refresh in UpdateSensorScreen; that method rewrites it on every tick, so
		/// depending on the ResourceIds value it may alternate and refresh the panels only every
		/// other tick.
		/// </summary>
		private bool updateSensorView = false;
		/// <summary>
		/// Used once: FinishStaticMeasure consumes it when the GPS store has no horizontal
		/// localization, switching it off and taking a different StopStaticMeasure call.
		/// </summary>
		private bool logCustomPoint = false;
		/// <summary>
		/// When true, StopStaticMeasure hands the point to the StorePoint activity; when false it
		/// saves directly through StorePoint. OnCreate, the bar buttons, FinishStaticMeasure and
		/// OnActivityResult each reset it.
		/// </summary>
		private bool storePoint = false;
		/// <summary>
		/// Set after the StorePoint activity answers so that StorePoint keeps the description it
		/// had before FindCodeByDesc runs; StorePoint resets it at its end.
		/// </summary>
		private bool reDigitize = false;
		
		/// <summary>
		/// Request code used both when starting the StorePoint activity and when matching its
		/// answer in OnActivityResult.
		/// </summary>
		private int REQUESTCODE_STORE_POINT = ResourceIds.GetInt(11460);
		
		/// <summary>
		/// UI captions and messages, loaded in OnCreate and indexed by ResourceIds values.
		/// </summary>
		internal string[] languageStrings;
		
		protected override void OnCreate (Bundle bundle)
			{
			base.OnCreate (bundle);
			
			// Create your application here
			SetContentView(ResourceIds.GetInt(10452));
			// **************************************************************
			// Caricamento della lingua
			languageStrings = LanguageManager.LoadStrings(ResourceIds.GetInt(10456));
			// The three flags start from ResourceIds values; refreshView, in particular, decides
			// how the first StartRead brings up polling.
			this.refreshView = ResourceIds.GetInt(10460) != 0;
			this.logCustomPoint = ResourceIds.GetInt(10464) != 0;
			this.storePoint = ResourceIds.GetInt(10468) != 0;
			AppBar.Title = languageStrings[ResourceIds.GetInt(10472)];
			PanelLabelInput gpsSoftwareVersionPanel = FindViewById<PanelLabelInput>(ResourceIds.GetInt(10476));
			gpsSoftwareVersionPanel.Caption = languageStrings[ResourceIds.GetInt(10480)];			

			accessoriesButton = AppBar.AddNotifyButton(ResourceIds.GetInt(10484), ResourceIds.GetInt(10488),
																									(ToolBar.SeparatorType) ResourceIds.GetInt(10492), ResourceIds.GetInt(10496));
			accessoriesButton.Click += OnAccessoriesButtonClick;
			BottomBar.AddButton((BottomBarButton) ResourceIds.GetInt(10500));
			BottomBar.AddButton((BottomBarButton) ResourceIds.GetInt(10504));
			BottomBar.AddButtonWithImage(ResourceIds.GetInt(10508), languageStrings[ResourceIds.GetInt(10512)], (ViewStates) ResourceIds.GetInt(10516),
																ResourceIds.GetInt(10520));
			BottomBar.AddButtonWithImage(ResourceIds.GetInt(10524), languageStrings[ResourceIds.GetInt(10528)], (ViewStates) ResourceIds.GetInt(10532),
																ResourceIds.GetInt(10536));
			BottomBar.RegisterBarListener(this);
			
			// The working point starts with the points layer, the code of the last stored point
			// (saved by OnDestroy and StorePoint) and the next free name.
			Document = MainActivity.AppActivity.Document;
			this.tmpPoint = new TTopoPoint();
			this.tmpPoint.LayerIndex = Document.CadConfig.LayerPoints;
			this.tmpPoint.PointCode = Document.LineStore.LastPoint.PointCode;
			this.tmpPoint.PointName = Document.NextPointName();
			
			// *********************************************************************************
			// Setup dello strumento GPS
			this.gps = MainActivity.AppActivity.Gps;
			// The receiver object is shared through MainActivity and outlives this activity, so
			// these handlers must be removed in OnDestroy or its events would keep calling into a
			// destroyed screen.
			this.gps.GPSData.OnMeasuredEpoch += OnMeasuredEpoch;
			this.gps.GPSData.OnMeasureCompleted += OnMeasureCompleted;
			// Quality statistics are reset here and again in OnStartMeasure so that each
			// occupation's averages start empty.
			this.gps.GPSData.ResetControlQuality();
			// Assegnazione altezza asta di misura
			this.gps.GPSData.AntennaHeight = this.gps.GPSProfile.AntennaSettings.Height;
			this.gps.GPSData.BubblePosition.Rotation = Utils.GetSurfaceOrientation(this);
			this.gps.UseCompass = Document.SurveyConfig.CheckEBubblePlusCompass;
			// **********************
			this.gpsPanel = FindViewById<GPSPanel>(ResourceIds.GetInt(10540));
			gpsPanel.SetGPSData(this.gps.GPSData);
			gpsPanel.Click += gpsPanel_Click;
			// **********************
			this.coordsPanel = FindViewById<GPSPanelCoords>(ResourceIds.GetInt(10544));
			coordsPanel.SetGPSData(this.gps.GPSData);
			coordsPanel.ShowLatLong = this.Document.SurveyConfig.ShowGPSLatLong;
			eBubbleView eBubble = FindViewById<eBubbleView>(ResourceIds.GetInt(10548));
			eBubble.Visibility = (ViewStates) ResourceIds.GetInt(10552);
			// **********************
			this.pointNamePanel = FindViewById<PanelTextInput>(ResourceIds.GetInt(10556));
			pointNamePanel.Caption = languageStrings[ResourceIds.GetInt(10560)];
			this.pointNamePanel.EditComponent.SetUpperCaseEdit();
			// The maximum point-name length depends on the receiver family: one limit for PREXISO
			// GNSS and Zenith35 models, another for Zenith25; any other model keeps the edit's
			// default length.
			if ((this.gps.GPSProfile.IDInstrument == InstrumentsProfiles.ID_GPS_PREXISO_GNSS) ||
																											InstrumentsProfiles.IsZenith35Series(this.gps.GPSProfile.IDInstrument))
				{
				this.pointNamePanel.EditComponent.SetLenght(ResourceIds.GetInt(10564));
				}
			else if (InstrumentsProfiles.IsZenith25Series(this.gps.GPSProfile.IDInstrument))
				{
				this.pointNamePanel.EditComponent.SetLenght(ResourceIds.GetInt(10568));
				}
			this.pointNamePanel.EditComponent.Text = this.tmpPoint.PointName;
			// **********************
			this.pointCodePanel = FindViewById<PanelCodesInput>(ResourceIds.GetInt(10572));
			pointCodePanel.Caption = languageStrings[ResourceIds.GetInt(10576)];
			this.pointCodePanel.EditComponent.Text = this.tmpPoint.PointCode;
			// **********************
			this.antHeightPanel = FindViewById<PanelHAntennaGpsInput>(ResourceIds.GetInt(10580));
			antHeightPanel.Caption = languageStrings[ResourceIds.GetInt(10584)];
			this.antHeightPanel.EditComponent.DistanceType = Document.LineStore.DistanceUnits2.DistanceType;
			this.antHeightPanel.EditComponent.DecDigits = (int) Document.LineStore.Precision.HeightDigits;
			this.antHeightPanel.EditComponent.Value = this.gps.GPSData.AntennaHeight;
			this.antHeightPanel.PoleType = (TPoleType) ResourceIds.GetInt(10588);
			// **********************
			this.propertiesSeparator = FindViewById<Separator>(ResourceIds.GetInt(10592));
			this.occupationTime = FindViewById<ProgressBar>(ResourceIds.GetInt(10596));
			this.progressSeconds = FindViewById<TextView>(ResourceIds.GetInt(10600));
			// **********************
			// Segna lo stato degli aggiornamenti visivi
			this.updateSensorView = ResourceIds.GetInt(10604) != 0;
			// Interval is the profile update frequency divided by a ResourceIds value. The timer
			// is not started here; StartRead or FinalizeStartRead starts it once polling is
			// running.
			this.updateSensorTimer = new Timer();
			this.updateSensorTimer.Interval = this.gps.GPSProfile.GPSSettings.UpdateFrequency / ResourceIds.GetInt(10608);
			this.updateSensorTimer.Elapsed += OnUpdateSensorTimerEvent;
			}
		
		protected override void OnDestroy ()
			{
			// Only the timer and the GPSData measure are stopped; receiver file logging is left
			// running, which lets ExitAndContinueLog leave a log open for OnResume or
			// FinalizeStartRead to resume from the temp file.
			if (this.updateSensorTimer != null)
				{
				this.updateSensorTimer.Elapsed -= OnUpdateSensorTimerEvent;
				this.updateSensorTimer.Stop();
				this.updateSensorTimer.Dispose();
				}
			if (this.gps.GPSData.Measuring)
				{
				// Stoppo la misura
				this.gps.GPSData.StopMeasure();
				}
			this.gps.GPSData.OnMeasuredEpoch -= this.OnMeasuredEpoch;
			this.gps.GPSData.OnMeasureCompleted -= this.OnMeasureCompleted;
			// Salva il codice
			Document.LineStore.LastPoint.PointCode = this.tmpPoint.PointCode;
			Document.LineStore.Save(Document.Database);
			//*******************************************
			// Il profilo dello strumento raccoglie i parametri di
			// connessione, e parametri di funzionamento.
			// **
			// Salvataggio del profilo
			this.gps.GPSProfile.UpdateProfile();
			//*******************************************
			// Aggiornamento del parametro per la visualizzazione
			// della lettura da GPS della latitudine e longitudine
			if (this.coordsPanel.ShowLatLong != this.Document.SurveyConfig.ShowGPSLatLong)
				{
				this.Document.SurveyConfig.ShowGPSLatLong = this.coordsPanel.ShowLatLong;
				this.Document.SurveyConfig.Save(this.Document.Database);
				}
			base.OnDestroy ();
			}
		
		protected override void OnResume ()
			{
			base.OnResume ();
			// Avvia il pulling del GPS
			this.StartRead();
			// In the refreshView path the same resume check runs in FinalizeStartRead after the
			// first polling completes; here it runs right away when polling was started directly.
			if (!this.refreshView)
				{
				if (this.gps.IsLoggingData())
					{
					string logFile;
					string tmpPointName;
					DateTime startTime;
					short occupation;
					// A resume needs both a receiver still logging and a readable temp file; the
					// stored log file, start time and occupation restart the log, and the stored
					// point name goes back into the field.
					if (this.ReadTmpStaticLogData(out logFile, out tmpPointName, out startTime, out occupation))
						{
						this.gps.RestartStaticLogData(logFile, startTime, occupation);
						this.pointNamePanel.EditComponent.Text = tmpPointName;
						this.OnStartMeasurePoint (ResourceIds.GetInt(10612) != 0);
						}
					}
				}
			// From here on StartRead uses this value instead of the one set in OnCreate.
			this.refreshView = ResourceIds.GetInt(10616) != 0;
			}
		
		protected override void OnPause ()
			{
			base.OnPause ();
			// Ferma il pulling
			this.StopRead();
			}
		
		protected override void OnActivityResult(int requestCode, Result resultCode,	Intent data)
			{
			// Only answers from the StorePoint activity with the expected result code are handled;
			// any other answer leaves the measure state unchanged.
			base.OnActivityResult(requestCode, resultCode, data);
			// Check which request we're responding to
			if (requestCode == this.REQUESTCODE_STORE_POINT)
				{
				// Make sure the request was successful
				if ((int) resultCode == ResourceIds.GetInt(10620))
					{
					// The point edited in the StorePoint activity is taken from the survey's temp
					// list, which is then cleared so it cannot be picked up again.
					this.tmpPoint = Document.Survey.GetTmpTopoPointObj(ResourceIds.GetInt(10624));
					Document.Survey.ClearTmpTopoPointList();
					// The antenna height the operator entered in StorePoint; the default comes
					// from ResourceIds when the extra is absent.
					double AntennaHeight = data.GetDoubleExtra(StringTable.GetString2(2836), ResourceIds.GetDouble(10628));
					bool DescUpdated = ResourceIds.GetInt(10636) != 0;
					string oldDesc = this.tmpPoint.PointDesc;
					//
					this.pointNamePanel.EditComponent.Text = this.tmpPoint.PointName;
					this.pointCodePanel.EditComponent.Text = this.tmpPoint.PointCode;
					if (oldDesc != this.tmpPoint.PointDesc)
						{
						DescUpdated = ResourceIds.GetInt(10640) != 0;
						}
					this.tmpPoint.PointDesc = oldDesc;
					//
					this.reDigitize = ResourceIds.GetInt(10644) != 0;
					this.storePoint = ResourceIds.GetInt(10648) != 0;
					// The position is recomputed from GPSData with the new antenna height
					// replacing the measured one; DescUpdated goes in as the showMessage argument.
					this.StopStaticMeasure(ResourceIds.GetInt(10652) != 0, DescUpdated, ResourceIds.GetInt(10656) != 0, AntennaHeight);
					}
				}
			}
		
		public override void OnBatteryPolling ()
			{
			base.OnBatteryPolling ();
			// Levels are fetched from the receiver before the icon is set, so the indicator shows
			// the latest battery A reading.
			this.gps.GetBatteryLevels();
			SignalIndicator.SetSignalImage(accessoriesButton, gps.GPSData.BatteryALevel);
			}
		
		public override void OnConfigurationChanged (Android.Content.Res.Configuration newConfig)
			{
			base.OnConfigurationChanged (newConfig);
			}
		
		public void OnBarItemClicked(ToolBar sender, int position)
			{
			// Position 0 leaves the screen; while a measure is running the operator is asked
			// first, and confirming keeps the receiver log going through ExitAndContinueLog.
			if (position == 0)
				{
				if (this.gps.GPSData.Measuring)
					{
					Messages.MessageInformationYesNo(this, "", string.Concat(this.languageStrings[ResourceIds.GetInt(10660)], Common.CRCR,
						this.languageStrings[ResourceIds.GetInt(10664)]), new Messages.MessageProc(this.ExitAndContinueLog));
					}
				else
					{
					this.SetResult((Result) ResourceIds.GetInt(10668));
					this.Finish();
					}
				}
			else if ((position == ResourceIds.GetInt(10672)) || (position == ResourceIds.GetInt(10676)))
				{
				this.storePoint = ResourceIds.GetInt(10680) != 0;
				this.OnStartMeasurePoint(ResourceIds.GetInt(10684) != 0);
				}
			}
		
		private void OnAccessoriesButtonClick(object sender, EventArgs e)
			{
			Intent intent = new Intent(this, typeof(GPSBatteryActivity));
			StartActivity(intent);
			}
		
		private void gpsPanel_Click(object sender, EventArgs e)
		    {
			Intent intent = new Intent(this, typeof(GPSStatus));
			StartActivity(intent);
		    }
		
		public void ExitAndContinueLog(Messages.DialogButton button)
			{
			// Only the confirming button acts: the temp file is written before Finish so that a
			// later OnResume or FinalizeStartRead can resume the log still running on the
			// receiver.
			if ((int) button == ResourceIds.GetInt(10688))
				{
				this.WriteTmpStaticLogData();
				this.SetResult((Result) ResourceIds.GetInt(10692));
				this.Finish();
				}
			}
		
		private bool ReadTmpStaticLogData(out string logFile, out string tmpPointName, out DateTime startTime, out short occupation)
			{
			// Starts from a ResourceIds value and is replaced by another one on each missing line
			// or short field; the return compares the result, as 0 or 1, with a further
			// ResourceIds value.
			bool result = ResourceIds.GetInt(10696) != 0;
			logFile = "";
			tmpPointName = "";
			// Defaults returned when the file is missing or a field can't be read: empty names,
			// the current time and a ResourceIds occupation.
			occupation = (short) ResourceIds.GetInt(10700);
			startTime = DateTime.Now;
			// Same name as in WriteTmpStaticLogData and DeleteTmpStaticLogData: a StringTable
			// prefix, the receiver serial and the temp-log extension, so each receiver has its own
			// resume file in the app data folder.
			string tmpFileName = string.Concat(StringTable.GetString2(2847), this.gps.SerialReceiver, CommandLineInvoker.TempLogExtension);
			tmpFileName = Path.Combine(MainActivity.AppDataFolder, tmpFileName);
			//
			if (File.Exists(tmpFileName))
				{
				StreamReader sr = new StreamReader(tmpFileName);
				// The four lines must come in the order WriteTmpStaticLogData writes them: log
				// file, point name, start ticks, occupation; if any of them is missing the whole
				// read fails.
				string line = sr.ReadLine();
				string linePointName = sr.ReadLine();
				string lineTime = sr.ReadLine();
				string lineRate = sr.ReadLine();
				if ((line != null) && (linePointName != null) && (lineTime != null) && (lineRate != null))
					{
					// WriteTmpStaticLogData puts each value after a StringTable prefix; each line
					// is split on one character to take the value back out, and a line with too
					// few fields marks the read as failed.
					char[] separator = new char[ResourceIds.GetInt(10704)];
					separator[ResourceIds.GetInt(10708)] = (char) ResourceIds.GetInt(10712);
					string[] fields = line.Split(separator);
					if (fields.Length > ResourceIds.GetInt(10716))
						{
						logFile = fields[ResourceIds.GetInt(10720)];
						}
					else
						{
						result = ResourceIds.GetInt(10724) != 0;
						}
					separator = new char[ResourceIds.GetInt(10728)];
					separator[ResourceIds.GetInt(10732)] = (char) ResourceIds.GetInt(10736);
					fields = linePointName.Split(separator);
					if (fields.Length > ResourceIds.GetInt(10740))
						{
						tmpPointName = fields[ResourceIds.GetInt(10744)];
						}
					else
						{
						result = ResourceIds.GetInt(10748) != 0;
						}
					separator = new char[ResourceIds.GetInt(10752)];
					separator[ResourceIds.GetInt(10756)] = (char) ResourceIds.GetInt(10760);
					fields = lineTime.Split(separator);
					if (fields.Length > ResourceIds.GetInt(10764))
						{
						// The line holds DateTime ticks, written from StartLoggingTime.Ticks, so
						// the start time comes back exactly. Convert.ToInt64 and Convert.ToInt16
						// below throw on text that is not a number.
						startTime = new DateTime(Convert.ToInt64(fields[ResourceIds.GetInt(10768)]));
						}
					else
						{
						result = ResourceIds.GetInt(10772) != 0;
						}
					separator = new char[ResourceIds.GetInt(10776)];
					separator[ResourceIds.GetInt(10780)] = (char) ResourceIds.GetInt(10784);
					fields = lineRate.Split(separator);
					if (fields.Length > ResourceIds.GetInt(10788))
						{
						occupation = Convert.ToInt16(fields[ResourceIds.GetInt(10792)]);
						}
					else
						{
						result = ResourceIds.GetInt(10796) != 0;
						}
					}
				else
					{
					result = ResourceIds.GetInt(10800) != 0;
					}
				sr.Close();
				}
			else
				{
				result = ResourceIds.GetInt(10804) != 0;
				}
			return (result ? 1 : 0) == ResourceIds.GetInt(10808);
			}
		
		private void WriteTmpStaticLogData()
			{
			// Any older file is deleted first, so the file only ever describes the most recent
			// interrupted occupation.
			this.DeleteTmpStaticLogData();
			string logFileName = this.gps.GetLogFileName();
			long startTicks = this.gps.StartLoggingTime.Ticks;
			int occupation = this.gps.OccupationTime;
			string tmpFileName = StringTable.GetString2(2847) + this.gps.SerialReceiver + CommandLineInvoker.TempLogExtension;
			tmpFileName = Path.Combine(MainActivity.AppDataFolder, tmpFileName);
			StreamWriter sw = new StreamWriter(tmpFileName);
			// Line order must match ReadTmpStaticLogData: log file, the point name as typed in the
			// panel, start time in ticks, occupation time.
			sw.WriteLine(StringTable.GetString2(2860) + Document.SurveyConfig.LogFile);
			sw.WriteLine(StringTable.GetString2(2877) + this.pointNamePanel.EditComponent.Text);
			sw.WriteLine(StringTable.GetString2(2898) + startTicks.ToString());
			sw.WriteLine(StringTable.GetString2(2919) + occupation.ToString());
			sw.Close();
			}
		
		private void DeleteTmpStaticLogData()
			{
			// Also called when a measure finishes, so a completed or aborted occupation is never
			// resumed.
			string tmpFileName = StringTable.GetString2(2847) + this.gps.SerialReceiver + CommandLineInvoker.TempLogExtension;
			tmpFileName = Path.Combine(MainActivity.AppDataFolder, tmpFileName);
			if (File.Exists(tmpFileName))
				{
				File.Delete(tmpFileName);
				}
			}
		
		private void OnUpdateSensorTimerEvent(object sender, ElapsedEventArgs e)
		    {
		    // Marshals to the UI thread because the timer ticks on a pool thread and
		    // UpdateSensorScreen touches views.
		    this.RunOnUiThread(this.UpdateSensorScreen);
		    }	
		
		private void StartRead ()
		    {
		    // In the refreshView path MainActivity runs the first polling with its own progress
		    // dialog, and the timer waits for FinalizeStartRead; otherwise the timer and a polling
		    // request from ResourceIds start at once.
		    if (this.refreshView)
		    	{
				this.RunOnUiThread(() => MainActivity.AppActivity.StartFirstGPSPolling(this, new ProgressDialogTaskCompleteProc(this.FinalizeStartRead)));
		    	}
		    else
		    	{
		    	this.updateSensorTimer.Start();
		    	// Accendo il GPS
		    	this.gps.StartPolling((GPSPollingRequest) ResourceIds.GetInt(10812));
		    	}
		    }
		
		private void FinalizeStartRead (bool success)
			{
			// Zenith35 receivers get a pause of a ResourceIds number of milliseconds before the
			// logging state is queried.
			if (InstrumentsProfiles.IsZenith35Series(this.gps.GPSProfile.IDInstrument))
				{
				System.Threading.Thread.Sleep(ResourceIds.GetInt(10816));
				}
			if (this.gps.IsLoggingData())
				{
				string logFile;
				string tmpPointName;
				DateTime startTime;
				short occupation;
				if (this.ReadTmpStaticLogData(out logFile, out tmpPointName, out startTime, out occupation))
					{
					this.gps.RestartStaticLogData(logFile, startTime, occupation);
					this.pointNamePanel.EditComponent.Text = tmpPointName;
					this.OnStartMeasurePoint (ResourceIds.GetInt(10820) != 0);
					}
				}
			// The timer starts only after the optional resume, so screen updates begin once
			// polling is up.
			this.updateSensorTimer.Start();
			}
		
		private void StopRead ()
		    {
			this.updateSensorTimer.Stop();
		    this.gps.StopPolling();
		    }
		
		private void OnStartMeasurePoint(bool showMessage)
			{
			// When idle, the point name is validated before anything starts; when measuring, the
			// same button is a stop.
			if (!this.gps.GPSData.Measuring)
				{
				// Se devo inizializzare la misura di un nuovo punto
				if (this.CheckMeasurePoint())
					{
					// Iniziamo la misura
					this.OnStartMeasure(showMessage);
					}
				}
			else
				{
				// Altrimenti c'è una misura in corso
				if ((this.Document.SurveyConfig.OccupationTime != 0) && this.gps.LoggingCompleted())
					// Fermo la misura
					this.StopStaticMeasure((Messages.DialogButton) ResourceIds.GetInt(10828));
				else
					{
					// Conferma di interruzione della misura
					Messages.MessageInformationYesNo(this, AppBar.Title,
						this.languageStrings[ResourceIds.GetInt(10824)], new Messages.MessageProc(this.StopStaticMeasure));
					}
				}
			}
		
		private void OnMeasuredEpoch(short epoch)
			{
			// Aggiorna la barra di progresso
			if (this.gps.IsPointLogging)
				{
				// Remaining time is Max minus the logged seconds: with Max 300 and 120 seconds
				// logged, Progress becomes 180. The caption is refreshed on the UI thread.
				this.occupationTime.Progress = this.occupationTime.Max - this.gps.LoggingTimeSeconds();
				this.RunOnUiThread(this.UpdateProgressBar);
				// On completion the GPSData measure is stopped and a sound is played here on the
				// event's thread, while the point is finished and stored on the UI thread.
				if (this.gps.LoggingCompleted())
					{
					this.gps.GPSData.StopMeasure();
					MIRITIA.Core.Sound.PlaySound(string.Concat(MainActivity.AppActivity.RootSounds, StringTable.GetString2(2950)));
					this.RunOnUiThread(this.StopStaticMeasure);
					}
				}
			}
		
		private void OnMeasureCompleted()
			{
			// Posts an empty action to the UI thread; the completion event has no other effect on
			// this screen.
			this.RunOnUiThread(() => { });
			}
		
		private void OnStartMeasure(bool showMessage)
			{
		    // Reset dei parametri di qualità
		    this.gps.GPSData.ResetControlQuality();
		    this.AjustMeasureWindow(ResourceIds.GetInt(10832) != 0);
		    this.WatchProgress(showMessage);
			}
		
		private bool LaunchStaticGPSRecord(WaitingDialogTaskUpdateMessage updateMessage, params Java.Lang.String[] args)
			{
			// Runs as the background step of the WaitingDialogTask: any open log file is closed,
			// the post-processing flag is set, and a new log is opened on SurveyConfig.LogFile.
			this.gps.StopFileLogging();
			this.gps.GPSProfile.GPSSettings.LogDataPP = ResourceIds.GetInt(11304) != 0;
			bool loggingFileAlreadyExists;
			this.gps.StartFileLogging(ResourceIds.GetInt(11308) != 0, Document.SurveyConfig.LogFile, out loggingFileAlreadyExists);
			// The boolean returned depends on whether the log file already existed, and becomes
			// the loggingFileResult of FinalizeStaticGPSRecord.
			if (loggingFileAlreadyExists)
				{
				return ResourceIds.GetInt(11312) != 0;
				}
			return ResourceIds.GetInt(11316) != 0;
			}
		
		private void FinalizeStaticGPSRecord(bool loggingFileResult)
			{
			// On success the opening of the log is noted in the fieldbook and the timed point log
			// starts; on failure the receiver's last error, if any, is shown and the measure is
			// finished with a ResourceIds abort flag.
			if (loggingFileResult)
				{
				this.LogMeasureStart(Document.SurveyConfig.LogFile, Document.SurveyConfig.LoggingRate);
				this.StartStaticMeasure();
				}
			else
				{
				string msg = this.gps.LastErrorMessage;
				if (!string.IsNullOrWhiteSpace(msg))
					{
					Messages.MessageWarningOK(this, MainActivity.APP_NAME, string.Concat(this.languageStrings[ResourceIds.GetInt(11320)], Common.CRCR, msg));
					}
				else
					{
					Messages.MessageWarningOK(this, MainActivity.APP_NAME, this.languageStrings[ResourceIds.GetInt(11324)]);
					}
				// Interrompo
				this.FinishStaticMeasure(ResourceIds.GetInt(11328) != 0);
				}
			}
		
		// Chiude la misura statica e, se non interrotta, calcola il punto
		private void FinishStaticMeasure(bool abort)
			{
			// Order matters: the point log is stopped or aborted before StopLogFile, because
			// StopLogFileIfNeeded aborts any point log still open, which would throw away a
			// completed occupation.
			this.gps.GPSData.StopMeasure();
			this.FinalizeMeasurePoint(abort);
			this.StopLogFile();
			// The temp file goes away so the finished occupation is not resumed later.
			this.DeleteTmpStaticLogData();
			this.AjustMeasureWindow(ResourceIds.GetInt(10836) != 0);
			// Only a non-aborted measure goes on to compute and store the position.
			if (!abort)
				{
				this.storePoint = ResourceIds.GetInt(10840) != 0;
				// Without a horizontal localization the custom-point log is consumed once and
				// StopStaticMeasure is called with a different pair of flags than usual.
				if (!this.Document.GpsStore.HasHorizontalLocalization() && this.logCustomPoint)
					{
					this.logCustomPoint = ResourceIds.GetInt(10844) != 0;
					this.StopStaticMeasure(ResourceIds.GetInt(10848) != 0, ResourceIds.GetInt(10852) != 0);
					return;
					}
				this.StopStaticMeasure(ResourceIds.GetInt(10856) != 0, ResourceIds.GetInt(10860) != 0);
				}
			}
		
		// Avvia la registrazione del punto e la misura GPS
		private void StartStaticMeasure()
			{
			// Assegnazione dell'occupation time
			this.occupationTime.Max = this.Document.SurveyConfig.OccupationTime * ResourceIds.GetInt(10864);
			this.occupationTime.Progress = ResourceIds.GetInt(10868);
			// The GPSData measure starts only if the receiver accepted the point log; otherwise
			// the error is reported and the measure is finished with a ResourceIds abort flag.
			if (this.StartPointMeasure((short) (this.Document.SurveyConfig.OccupationTime * ResourceIds.GetInt(10872))))
				{
				// Start the GPS measure
				this.gps.GPSData.StartMeasure(ResourceIds.GetInt(10876));
				this.gps.GetGDOP();
				return;
				}
			string msg = this.gps.LastErrorMessage;
			if (!string.IsNullOrWhiteSpace(msg))
				{
				Messages.MessageWarningOK(this, MainActivity.APP_NAME, string.Concat(this.languageStrings[ResourceIds.GetInt(10880)], Common.CRCR, msg));
				}
			else
				{
				Messages.MessageWarningOK(this, MainActivity.APP_NAME, this.languageStrings[ResourceIds.GetInt(10884)]);
				}
			this.FinishStaticMeasure(ResourceIds.GetInt(10888) != 0);
			}
		
		public void StopStaticMeasure(Messages.DialogButton button)
			{
			// Public so it can serve as a MessageProc for the stop confirmation and be called by
			// OnStartMeasurePoint and the parameterless overload; any other button leaves the
			// measure running.
			if ((int) button == ResourceIds.GetInt(10892))
				{
				this.FinishStaticMeasure(ResourceIds.GetInt(10896) != 0);
				}
			}
		
		// Manages activation of controls and visibility of components
		// during data acquisition phase
		private void AjustMeasureWindow(bool ajust)
			{
		    // True gives the measuring layout: bottom-bar buttons swapped, progress shown and
		    // input panels switched; false restores the idle layout.
		    if (ajust)
		    	{
		        this.BottomBar.SetButtonVisibility(ResourceIds.GetInt(10900), (ViewStates) ResourceIds.GetInt(10904));
				this.BottomBar.SetButtonVisibility(ResourceIds.GetInt(10908), (ViewStates) ResourceIds.GetInt(10912));
				this.propertiesSeparator.Visibility = (ViewStates) ResourceIds.GetInt(10916);
				this.occupationTime.Visibility = (ViewStates) ResourceIds.GetInt(10920);
				this.progressSeconds.Visibility = (ViewStates) ResourceIds.GetInt(10924);
				this.pointNamePanel.Enabled = ResourceIds.GetInt(10928) != 0;
				this.pointNamePanel.EditComponent.RequestFocus();
				this.pointCodePanel.Enabled = ResourceIds.GetInt(10932) != 0;
				this.antHeightPanel.Enabled = ResourceIds.GetInt(10936) != 0;
		    	}
		    else
		    	{
				this.BottomBar.SetButtonVisibility(ResourceIds.GetInt(10940), (ViewStates) ResourceIds.GetInt(10944));
				this.BottomBar.SetButtonVisibility(ResourceIds.GetInt(10948), (ViewStates) ResourceIds.GetInt(10952));
				this.pointNamePanel.Enabled = ResourceIds.GetInt(10956) != 0;
				this.pointNamePanel.EditComponent.ClearFocus();
				this.pointCodePanel.Enabled = ResourceIds.GetInt(10960) != 0;
				this.antHeightPanel.Enabled = ResourceIds.GetInt(10964) != 0;
				this.propertiesSeparator.Visibility = (ViewStates) ResourceIds.GetInt(10968);
		        // The occupation bar's visibility is changed only when OccupationTime exceeds a
		        // ResourceIds threshold; otherwise it keeps the visibility it already had.
		        if (this.Document.SurveyConfig.OccupationTime > ResourceIds.GetInt(10972))
		        	{
					this.occupationTime.Visibility = (ViewStates) ResourceIds.GetInt(10976);							
		        	}
				this.progressSeconds.Visibility = (ViewStates) ResourceIds.GetInt(10980);
		    	}
			}
		
		private bool CheckMeasurePoint()
			{
			bool result = ResourceIds.GetInt(10984) != 0;
			TTopoPoint rifTopoPoint;
			// The name is compared trimmed and in upper case, which is also how StopStaticMeasure
			// stores it, so the duplicate lookup matches stored names.
			string tmpPointName = this.pointNamePanel.EditComponent.Text.Trim().ToUpper();
			// An empty or invalid name, or one already in the survey, replaces result, puts the
			// next free name back in the field with focus and shows a warning; OnStartMeasurePoint
			// starts the measure only when this returns true.
			if ((tmpPointName.Length == 0) || !Common.ValidNameExt(tmpPointName))
				{
				// Ripristina il nome del punto corrente
				this.pointNamePanel.EditComponent.Text = this.Document.NextPointName();
				this.pointNamePanel.EditComponent.RequestFocus();
				result = ResourceIds.GetInt(10988) != 0;
				Messages.MessageWarningOK(this, MainActivity.APP_NAME, this.languageStrings[ResourceIds.GetInt(10992)]);
				}
			else if (Document.Survey.FindPointByName(tmpPointName, ResourceIds.GetInt(10996) != 0, ResourceIds.GetInt(11000) != 0, out rifTopoPoint))
				{
				// Check duplicate point name
				Messages.MessageWarningOK(this, AppBar.Title,
					string.Concat(this.languageStrings[ResourceIds.GetInt(11004)], Common.CRCR, this.languageStrings[ResourceIds.GetInt(11008)]));
				// Ripristina il nome del punto corrente
				this.pointNamePanel.EditComponent.Text = this.Document.NextPointName();
				this.pointNamePanel.EditComponent.RequestFocus();
				result = ResourceIds.GetInt(11012) != 0;
				}
			return result;
			}
		
		private string ConcatLists(string prefix, string format, string suffix)
			{
			// Joins prefix, format and suffix with a StringTable separator between each pair, in
			// the slots given by the ResourceIds indices.
			string[] concatItems = new string[ResourceIds.GetInt(11016)];
			concatItems[ResourceIds.GetInt(11020)] = prefix;
			concatItems[ResourceIds.GetInt(11024)] = StringTable.GetString2(2983);
			concatItems[ResourceIds.GetInt(11028)] = format;
			concatItems[ResourceIds.GetInt(11032)] = StringTable.GetString2(2983);
			concatItems[ResourceIds.GetInt(11036)] = suffix;
			return string.Concat(concatItems);
			}
		
		// Calcola la statistica delle misura GPS
		private string[] GetStatistics()
			{
			// One display line per statistic, passed as an extra to the StorePoint activity; if
			// gps is null the array is empty.
			ArrayList temp = new ArrayList();
			if (this.gps != null)
				{
				GPSFixQuality quality;
				int numEpochs;
				short satGPS, satGLS, satBDU, satGAL;
				float hrms, vrms, xrms, yrms, hdop, pdop, vdop, gdop;
				double latitude, longitude;
				DateTime dateTimeBegin, dateTimeEnd;
				this.gps.GPSData.MeasureQuality(out numEpochs, out quality, out satGPS,
					out satGLS, out satBDU, out satGAL, out hrms,
					out vrms, out xrms, out yrms,
					out latitude, out longitude, out hdop, out pdop, out vdop, out gdop,
															out dateTimeBegin, out dateTimeEnd);
				temp.Add(this.ConcatLists(this.languageStrings[ResourceIds.GetInt(11040)],
												StringTable.GetString2(540), Document.LineStore.FormatName(latitude)));
				temp.Add(this.ConcatLists(this.languageStrings[ResourceIds.GetInt(11044)],
												StringTable.GetString2(540), Document.LineStore.FormatHeight(longitude)));
				// The empty entry separates the two position lines from the quality figures.
				temp.Add("");
				temp.Add(this.ConcatLists(this.languageStrings[ResourceIds.GetInt(11048)], StringTable.GetString2(540), Document.LineStore.FormatName(hrms)));
				temp.Add(this.ConcatLists(this.languageStrings[ResourceIds.GetInt(11052)], StringTable.GetString2(540), Document.LineStore.FormatHeight(vrms)));
				temp.Add(this.ConcatLists(this.languageStrings[ResourceIds.GetInt(11056)], StringTable.GetString2(540), numEpochs.ToString()));
				temp.Add(this.ConcatLists(this.languageStrings[ResourceIds.GetInt(11060)], StringTable.GetString2(540), satGPS.ToString()));
				temp.Add(this.ConcatLists(this.languageStrings[ResourceIds.GetInt(11064)], StringTable.GetString2(540), satGLS.ToString()));
				temp.Add(this.ConcatLists(this.languageStrings[ResourceIds.GetInt(11068)], StringTable.GetString2(540), satBDU.ToString()));
				temp.Add(this.ConcatLists(StringTable.GetString2(2986), StringTable.GetString2(540), satGAL.ToString()));
				// DOP values use a fixed StringTable format with the app's number format info, so
				// they print the same way whatever the device culture.
				temp.Add(this.ConcatLists(this.languageStrings[ResourceIds.GetInt(11072)], StringTable.GetString2(540), pdop.ToString(StringTable.GetString2(3011), MIRITIA.Core.Common.nfs.nfi)));
				temp.Add(this.ConcatLists(this.languageStrings[ResourceIds.GetInt(11076)], StringTable.GetString2(540), hdop.ToString(StringTable.GetString2(3011), MIRITIA.Core.Common.nfs.nfi)));
				temp.Add(this.ConcatLists(this.languageStrings[ResourceIds.GetInt(11080)], StringTable.GetString2(540), vdop.ToString(StringTable.GetString2(3011), MIRITIA.Core.Common.nfs.nfi)));
				temp.Add(this.ConcatLists(StringTable.GetString2(3016), StringTable.GetString2(540), gdop.ToString(StringTable.GetString2(3011), MIRITIA.Core.Common.nfs.nfi)));
				}
			return (string[])temp.ToArray(typeof(string));
			}
		
		// Access points return coordinates
		// Main access point
		private void StopStaticMeasure(bool recordMeasure, bool showMessage)
			{
			// Shorthand used by FinishStaticMeasure: the antenna-height replacement flag and
			// height come from ResourceIds.
			this.StopStaticMeasure(recordMeasure, showMessage, ResourceIds.GetInt(11084) != 0, ResourceIds.GetDouble(11088));
			}
		
		private void StopStaticMeasure(bool recordMeasure, bool showMessage, bool replaceAntennaHeight, double newAntennaHeight)
			{
			try
				{
				bool xyzValid = ResourceIds.GetInt(11096) != 0;
				int avgResult = ResourceIds.GetInt(11100);
				MIRITIA.Core.GPSPosition position;
				MIRITIA.Core.XYZPoint point;
				// Name and code are taken from the panels, trimmed and in upper case, before the
				// position is computed, so the stored point matches what the operator last typed.
				this.tmpPoint.PointName = this.pointNamePanel.EditComponent.Text.Trim().ToUpper();
				this.tmpPoint.PointCode = this.pointCodePanel.EditComponent.Text.Trim().ToUpper();
				// Calcolo delle coordinate medie: new calculation of coords
				avgResult = this.gps.GPSData.MeasurePosition(out position, out xyzValid, out point);
				// MeasurePosition returns a count; at or below the ResourceIds threshold nothing
				// is stored and no message is shown.
				if (avgResult > ResourceIds.GetInt(11104))
					{
					// Store the new antenna height
					if (replaceAntennaHeight)
						{
						// The measured height is shifted by old height minus new height: a ground
						// height of 100.000 measured with a 2.000 rod and corrected to 1.800
						// becomes 100.200. Z gets the same shift only when XYZ data is valid and Z
						// has a value.
						position.Height = position.Height + this.gps.GPSData.AntennaHeight - newAntennaHeight;
						if (xyzValid && point.Z.IsValue)
							{
							point.Z.Value = point.Z.Value + this.gps.GPSData.AntennaHeight - newAntennaHeight;
							}
						}
					// With recordMeasure the position is written to the GPS store, the survey's
					// GPS points are recalculated, and the XYZ coordinates and their validity come
					// from the store's Forward projection instead of the averaged ones.
					if (recordMeasure)
						{
						// Inserimento del nuovo punto nell'apposita lista
						Document.GpsStore.SetPosition(Document.Database, this.tmpPoint.PointName, position);
						Document.Survey.CalculateGPSPoints(Document.Database);
						xyzValid = Document.GpsStore.Forward(position.Latitude, position.Longitude,
																			position.Height, out point.X, out point.Y, out point.Z);
						}
					// Store the TopoPoint
					this.tmpPoint.PointGPSPosition = position;
					this.tmpPoint.XYZData = xyzValid;
					if (xyzValid)
						{
						this.tmpPoint.PointPosition = point;
						}
					else
						{
						// Without valid XYZ the stored planar position is reset, so no stale
						// coordinates from an earlier point remain.
						this.tmpPoint.PointPosition.Reset();
						}
					if (this.storePoint)
						{
						try
							{
							// Store the TopoPoint through the activity managers
							Intent storeIntent = new Intent(this, typeof(StorePoint));
							// The point reaches the StorePoint activity through the survey's temp
							// list, which OnActivityResult reads back and clears.
							Document.Survey.ClearTmpTopoPointList();
							Document.Survey.AddTmpTopoPointObj(this.tmpPoint);
							storeIntent.PutExtra(StringTable.GetString2(1391), ResourceIds.GetInt(11108) != 0);
							storeIntent.PutExtra(StringTable.GetString2(1418), ResourceIds.GetInt(11112) != 0);
							storeIntent.PutExtra(StringTable.GetString2(969), this.tmpPoint.PointName);
							storeIntent.PutExtra(StringTable.GetString2(982), this.tmpPoint.PointCode);
							// An existing description is passed on; if there is none and the name
							// is long enough, with two characters matching ResourceIds values, the
							// description is looked up through DBTaf.GetPFDescr instead.
							if (this.tmpPoint.PointDesc.Length > ResourceIds.GetInt(11116))
								{
								storeIntent.PutExtra(StringTable.GetString2(995), this.tmpPoint.PointDesc);
								}
							else if (this.tmpPoint.PointName.Length >= ResourceIds.GetInt(11120))
								{
								if ((this.tmpPoint.PointName[ResourceIds.GetInt(11124)] == ResourceIds.GetInt(11128)) && (this.tmpPoint.PointName[ResourceIds.GetInt(11132)] == ResourceIds.GetInt(11136)))
									{
									// ** Punto fiduciale
									string tmpSheetCode = DBTaf.GetPFDescr(this, this.tmpPoint.PointName, MainActivity.AppDataFolder);
									storeIntent.PutExtra(StringTable.GetString2(995), tmpSheetCode);
									}
								}
							storeIntent.PutExtra(StringTable.GetString2(1435), ResourceIds.GetInt(11140) != 0);
							storeIntent.PutExtra(StringTable.GetString2(3025), GetStatistics());
							StartActivityForResult(storeIntent, this.REQUESTCODE_STORE_POINT);
							}
						catch
							{
							}
						}
					else
						{
						// Direttamente salvataggio del punto
						this.StorePoint(showMessage, String.Empty, replaceAntennaHeight, newAntennaHeight);
						}
					}
				} 
			catch (Exception ex)
				{
				// Posizione non calcolabile
				this.gps.WriteLog(StringTable.GetString2(3046) + ex.Message);
				// The toast is posted to the UI thread because this method can run from
				// OnMeasuredEpoch's path; the same text is also written to the receiver log.
				RunOnUiThread(() => MIRITIA.Core.Toast.MakeText(this, StringTable.GetString2(3046) + ex.Message, ToastLength.Long).Show());
				}
			}
		
		private void StorePoint(bool showMessage, string GISData)
			{
			// Default overload: the antenna-height replacement flag and height come from
			// ResourceIds.
			this.StorePoint(showMessage, GISData, ResourceIds.GetInt(11144) != 0, ResourceIds.GetDouble(11148));
			}
		
		private void StorePoint(bool showMessage, string GISData, bool replaceAntennaHeight, double newAntennaHeight)
			{
			TTopoPoint tmpRifTopoPoint = null;
			// FindCodeByDesc overwrites the description from the code library; when the StorePoint
			// activity supplied one, reDigitize restores it afterwards.
			string oldPointDesc = this.tmpPoint.PointDesc;
			this.FindCodeByDesc(ResourceIds.GetInt(11156) != 0, ResourceIds.GetInt(11160) != 0);
			if (this.reDigitize)
				{
				this.tmpPoint.PointDesc = oldPointDesc;
				}
			// Creazione nuovo punto topografico
			tmpRifTopoPoint = new TTopoPoint();
			tmpRifTopoPoint.GPSData = ResourceIds.GetInt(11164) != 0;
			tmpRifTopoPoint.PointGPSPosition = this.tmpPoint.PointGPSPosition;
			tmpRifTopoPoint.PointName = this.tmpPoint.PointName;
			tmpRifTopoPoint.XYZData = this.tmpPoint.XYZData;
			if (tmpRifTopoPoint.XYZData)
				{
				tmpRifTopoPoint.PointPosition = this.tmpPoint.PointPosition;
				}
			tmpRifTopoPoint.PointType = (TPointType) ResourceIds.GetInt(11168);
			tmpRifTopoPoint.PointCode = this.tmpPoint.PointCode;
			tmpRifTopoPoint.PointDesc = this.tmpPoint.PointDesc;
			tmpRifTopoPoint.LayerIndex = this.tmpPoint.LayerIndex;
			tmpRifTopoPoint.ColorIndex = this.tmpPoint.ColorIndex;
			tmpRifTopoPoint.PointSymbol = this.tmpPoint.PointSymbol;
			tmpRifTopoPoint.SymbolSize = this.tmpPoint.SymbolSize;
			// Se sono presenti dati GIS
			tmpRifTopoPoint.GISData = GISData;
			tmpRifTopoPoint.SetRTCM31(this.Document.GpsStore);
			tmpRifTopoPoint.SaveWithSound(this.Document.Database);
			// Inserimento temporaneo del nuovo punto nella lista
			this.Document.Survey.TopoPoints.Insert(ResourceIds.GetInt(11172), tmpRifTopoPoint);
			// ********************************************
			// Calcolo statistiche della misura
			GPSFixQuality quality;
			int numEpochs;
			short satGPS, satGLS, satBDU, satGAL;
			float hrms, vrms, xrms, yrms, hdop, pdop, vdop, gdop;
			double X, Y;
			DateTime UTCDateTimeBegin, UTCDateTimeEnd;
			// Statistics are read again from GPSData for the fieldbook record; the latitude and
			// longitude outputs go into X and Y, which are not used here.
			this.gps.GPSData.MeasureQuality(
				out numEpochs,
				out quality, out satGPS, out satGLS, out satBDU, out satGAL,
				out hrms, out vrms,
				out xrms, out yrms,
				out X, out Y,
				out hdop, out pdop,
				out vdop, out gdop,
								out UTCDateTimeBegin, out UTCDateTimeEnd);
			string baseName;
			bool baseFixed;
			MIRITIA.Core.GPSPosition basePosition;
			this.gps.GetBaseData(out baseName, out baseFixed, out basePosition);
			// Creazione delle informazioni di statistica della misura
			FieldbookMeasureGPS newMeasure = new FieldbookMeasureGPS();
			newMeasure.LayerIndex = this.Document.CadConfig.LayerMeasures;
			newMeasure.BaseAntennaHeight = ResourceIds.GetSingle(11176);
			newMeasure.BaseName = baseName;
			newMeasure.BaseGPSPos = basePosition;
			newMeasure.PointName = this.tmpPoint.PointName;
			newMeasure.PointCode = this.tmpPoint.PointCode;
			newMeasure.PointDesc = this.tmpPoint.PointDesc;
			newMeasure.PointGPSPos = this.tmpPoint.PointGPSPosition;
			newMeasure.PointPos = this.tmpPoint.PointPosition;
			if (tmpRifTopoPoint != null)
				{
				newMeasure.PointID = tmpRifTopoPoint.DataFlags;
				}
			// The rover height recorded is the operator's corrected height when one was given,
			// otherwise the measured one, matching the shift applied in StopStaticMeasure.
			if (replaceAntennaHeight)
				{
				// L'altezza usata per il calcolo dei dati di statistica
				// è quella nuovamente indicata dall'operatore
				newMeasure.RoverAntennaHeight = (float) newAntennaHeight;
				}
			else
				{
				newMeasure.RoverAntennaHeight = (float) this.gps.GPSData.AntennaHeight;
				}
			this.gps.GPSData.MeasureCovarianceFactors(out newMeasure.CovXX, out newMeasure.CovXY, out newMeasure.CovXZ, out newMeasure.CovYY, out newMeasure.CovYZ, out newMeasure.CovZZ);
			newMeasure.HDOP = hdop;
			newMeasure.VDOP = vdop;
			newMeasure.PDOP = pdop;
			newMeasure.GDOP = gdop;
			newMeasure.HRMS = hrms;
			newMeasure.VRMS = vrms;
			newMeasure.XRMS = xrms;
			newMeasure.YRMS = yrms;
			newMeasure.Quality = quality;
			newMeasure.SatCountGPS = satGPS;
			newMeasure.SatCountGLS = satGLS;
			newMeasure.SatCountBDU = satBDU;
			newMeasure.SatCountGAL = satGAL;
			newMeasure.EpochsCount = numEpochs;
			newMeasure.State = (MeasureGPSState) ResourceIds.GetInt(11180);
			newMeasure.SetRTCM31(this.Document.GpsStore);
			// Informazioni aggiuntive
			newMeasure.RTKExtraSafe = this.gps.GPSProfile.RTKSettings.UseRTKExtraSafe;
			// Serve per annotare l'eventuale inclinazione dell'asta di misura
			newMeasure.AntennaTilt = this.gps.GPSData.AntennaTilt;
			// Se ci sono coordinate X,Y,Z la misura viene marcata di conseguenza
			if (this.tmpPoint.XYZData)
				{
				newMeasure.State |= (MeasureGPSState) ResourceIds.GetInt(11184);
				}
			// Se la base è stata specificata controllo le sue coordinate
			if (newMeasure.BaseName.Length > ResourceIds.GetInt(11188))
				{
				if ((newMeasure.BaseGPSPos.Latitude != ResourceIds.GetDouble(11192)) || (newMeasure.BaseGPSPos.Longitude != ResourceIds.GetDouble(11200)))
					{
					newMeasure.State |= (MeasureGPSState) ResourceIds.GetInt(11208);
					}
				}
			newMeasure.UTCDateTimeBegin = UTCDateTimeBegin;
			newMeasure.UTCDateTimeEnd = UTCDateTimeEnd;
			newMeasure.GPSModelID = (short) this.gps.GPSProfile.IDInstrument;
			newMeasure.AntennaModelID = (short) ResourceIds.GetInt(11212);
			// Salvataggio della misura
			newMeasure.Save(this.Document.Database);
			// Inserimento temporaneo della nuova misura nella lista
			this.Document.Survey.Fieldbook.Insert(ResourceIds.GetInt(11216), newMeasure);
			// The last point's name and code are kept so the next occupation starts from them.
			if (tmpRifTopoPoint != null)
				{
				// Salvataggio del codice per agevolare misure ripetute...
				this.Document.LineStore.LastPoint.PointName = tmpRifTopoPoint.PointName;
				this.Document.LineStore.LastPoint.PointCode = tmpRifTopoPoint.PointCode;
				}
			// With no code, the description is cleared so it isn't carried over to the next point.
			if (this.tmpPoint.PointCode.Length == 0)
				{
				this.tmpPoint.PointDesc = "";
				}
			this.tmpPoint.PointName = this.Document.NextPointName();
			this.pointNamePanel.EditComponent.Text = this.tmpPoint.PointName;
			//
			if (this.tmpPoint.PointCode != this.pointCodePanel.EditComponent.Text || !showMessage)
				{
				this.pointCodePanel.EditComponent.Text = this.tmpPoint.PointCode;
				}
			this.reDigitize = ResourceIds.GetInt(11220) != 0;
			}
		
		private void FindCodeByDesc(bool addNewCode, bool forceEmptyDesc)
			{
			string foundInputDesc = "";
			// An empty code resets the description, layer, colour and symbol to defaults and ends
			// the lookup.
			string pointCode = this.pointCodePanel.EditComponent.Text.Trim();
			if (pointCode.Length == 0)
				{
				this.tmpPoint.PointDesc = "";
				this.tmpPoint.LayerIndex = this.Document.CadConfig.LayerPoints;
				this.tmpPoint.ColorIndex = EntityLayer.DefaultColor;
				this.tmpPoint.PointSymbol = (short) ResourceIds.GetInt(11224);
				this.tmpPoint.SymbolSize = ResourceIds.GetSingle(11228);
				return;
				}
			else
				{
				// Loop for fix an insert behavior
				for (int i = ResourceIds.GetInt(11232); i < ResourceIds.GetInt(11256); i = i + ResourceIds.GetInt(11252))
					{ 
					int layerIndex;
					short symbol;
					short colorIndex;
					SurveyCodeType codeType;
					float symbolSize;
					if (this.Document.CodeLibrary.GetCodeData(pointCode, out foundInputDesc, out layerIndex, out symbol, out colorIndex, out codeType, out symbolSize))
						{
						this.tmpPoint.PointDesc = foundInputDesc;
						this.tmpPoint.LayerIndex = layerIndex;
						this.tmpPoint.ColorIndex = colorIndex;
						this.tmpPoint.PointSymbol = symbol;
						this.tmpPoint.SymbolSize = symbolSize;
						return;			
						}
					if (addNewCode)
						{
						SurveyCode addedCode = new SurveyCode();
						addedCode.Code = pointCode;
						addedCode.Description = pointCode;
						addedCode.Type = (SurveyCodeType) ResourceIds.GetInt(11236);
						this.Document.CodeLibrary.CodesList.Add(addedCode);
						// addNewCode is reset from ResourceIds so the code is added at most once
						// per call; if every pass ends without a return, tmpPoint keeps its
						// previous description and layer.
						addNewCode = ResourceIds.GetInt(11240) != 0;
						}
					else
						{
						this.tmpPoint.PointDesc = "";
						this.tmpPoint.LayerIndex = this.Document.CadConfig.LayerPoints;
						this.tmpPoint.ColorIndex = EntityLayer.DefaultColor;
						this.tmpPoint.PointSymbol = (short) ResourceIds.GetInt(11244);
						this.tmpPoint.SymbolSize = ResourceIds.GetSingle(11248);
						return;
						}
					}
				}
			}
		
		private void WatchProgress (bool ajust)
			{
		    // When true the GPSData measure starts at once without opening a log file or a point
		    // log; otherwise opening the log runs in a waiting dialog through
		    // LaunchStaticGPSRecord and FinalizeStaticGPSRecord.
		    if (ajust)
		        {
				this.occupationTime.Max = this.Document.SurveyConfig.OccupationTime * ResourceIds.GetInt(11260);
				this.occupationTime.Progress = ResourceIds.GetInt(11264);
				// Start the GPS measure
				this.gps.GPSData.StartMeasure(ResourceIds.GetInt(11268));
				this.gps.GetGDOP();
		        }
		    else
		    	{
				WaitingDialogTask task = new WaitingDialogTask(this, this.languageStrings[ResourceIds.GetInt(11272)], this.languageStrings[ResourceIds.GetInt(11276)],
																			this.LaunchStaticGPSRecord, this.FinalizeStaticGPSRecord);
				// The task takes an argument array; it gets a single empty string, which
				// LaunchStaticGPSRecord ignores.
				Java.Lang.Object[] args = new Java.Lang.Object[ResourceIds.GetInt(11280)];
				args[ResourceIds.GetInt(11284)] = "";
				task.Execute(args);
		    	}
			}
		
		private void StopLogFile()
			{
			// Closes the log in a waiting dialog with no completion callback; FinishStaticMeasure
			// goes on without waiting for it.
			WaitingDialogTask task = new WaitingDialogTask(this, this.languageStrings[ResourceIds.GetInt(11288)], this.languageStrings[ResourceIds.GetInt(11292)],
																		this.StopLogFileIfNeeded, null);
			Java.Lang.Object[] args = new Java.Lang.Object[ResourceIds.GetInt(11296)];
			args[ResourceIds.GetInt(11300)] = "";
			task.Execute(args);
			}
		
		private bool StopLogFileIfNeeded(WaitingDialogTaskUpdateMessage updateMessage, params Java.Lang.String[] args)
			{
			// A point log still open here is aborted, not stopped; FinishStaticMeasure stops it
			// first when it completed normally.
			if (this.gps.IsPointLogging)
				{
				this.gps.AbortPointLogging();
				}
			if (this.gps.IsFileLogging)
				{
				// Stop the log file
				this.gps.StopFileLogging();
				this.LogMeasureStop(Document.SurveyConfig.LogFile);
				}
			// The post-processing flag is reset from ResourceIds after the log is closed, whether
			// or not a log was open.
			this.gps.GPSProfile.GPSSettings.LogDataPP = ResourceIds.GetInt(11332) != 0;
			return ResourceIds.GetInt(11336) != 0;
			}
		
		private void UpdateProgressBar()
			{
			// With occupation time 0 the measure has no countdown, so the caption shows the
			// elapsed logging time from the receiver instead of the remaining time.
			if (this.Document.SurveyConfig.OccupationTime == 0)
				{
				this.progressSeconds.Text = this.gps.LoggingTime();
				}
			else if (this.occupationTime.Progress >= ResourceIds.GetInt(11428))
				{
				this.progressSeconds.Text = string.Concat((this.occupationTime.Progress / ResourceIds.GetInt(11432)), StringTable.GetString2(435), this.languageStrings[ResourceIds.GetInt(11436)]);
				}
			else if (this.occupationTime.Progress >= ResourceIds.GetInt(11440))
				{
				this.progressSeconds.Text = string.Concat((this.occupationTime.Progress / ResourceIds.GetInt(11444)), StringTable.GetString2(435), this.languageStrings[ResourceIds.GetInt(11448)]);
				}
			else
				{
				this.progressSeconds.Text = this.occupationTime.Progress.ToString() + StringTable.GetString2(435) + this.languageStrings[ResourceIds.GetInt(11452)];
				}
			}
		
		private void StopStaticMeasure()
			{
			// Parameterless form for RunOnUiThread in OnMeasuredEpoch; the ResourceIds button
			// value decides whether the measure is actually finished.
			this.StopStaticMeasure((Messages.DialogButton) ResourceIds.GetInt(11456));
			}
		
		// Annota nel libretto l'apertura del RAW file di registrazione dati
		private void LogMeasureStart(string logFile, short loggingRate)
			{
			FieldbookNote newNote = new FieldbookNote();
			newNote.NoteType = (FieldbookNoteType) ResourceIds.GetInt(11340);
			// Three specific logging-rate codes map to fixed rounded values from ResourceIds, and
			// any other rate is multiplied by a ResourceIds factor before being written into the
			// note.
			if (loggingRate == ResourceIds.GetInt(11344))
				{
				loggingRate = (short) Math.Round(ResourceIds.GetDouble(11348));
				}
			else if (loggingRate == ResourceIds.GetInt(11356))
				{
				loggingRate = (short) Math.Round(ResourceIds.GetDouble(11360));
				}
			else if (loggingRate == ResourceIds.GetInt(11368))
				{
				loggingRate = (short) Math.Round(ResourceIds.GetDouble(11372));
				}
			else
				{
				loggingRate = (short) (loggingRate * ResourceIds.GetInt(11380));
				}
			string[] noteItems = new string[ResourceIds.GetInt(11384)];
			noteItems[ResourceIds.GetInt(11388)] = StringTable.GetString2(3099);
			noteItems[ResourceIds.GetInt(11392)] = logFile;
			noteItems[ResourceIds.GetInt(11396)] = StringTable.GetString2(3172);
			noteItems[ResourceIds.GetInt(11400)] = loggingRate.ToString();
			noteItems[ResourceIds.GetInt(11404)] = StringTable.GetString2(3185);
			newNote.Note = string.Concat(noteItems);
			// Salvataggio delle note
			newNote.Save(this.Document.Database);
			// Inserimento temporaneo della nuova nota nella lista
			this.Document.Survey.Fieldbook.Insert(ResourceIds.GetInt(11408), newNote);
			}
		
		// Annota nel libretto la chiusura del RAW file di registrazione dati
		private void LogMeasureStop(string logFile)
			{
			FieldbookNote newNote = new FieldbookNote();
			newNote.NoteType = (FieldbookNoteType) ResourceIds.GetInt(11412);
			newNote.Note = StringTable.GetString2(3194) + logFile;
			// Salvataggio delle note
			newNote.Save(this.Document.Database);
			// Inserimento temporaneo della nuova nota nella lista
			this.Document.Survey.Fieldbook.Insert(ResourceIds.GetInt(11416), newNote);
			}
		
		// Start the measurement of one point
		// maxDuration is the max duration allowed
		private bool StartPointMeasure(short maxDuration)
			{
			// Without an open log file the receiver is not asked, and the ResourceIds default is
			// returned; StartStaticMeasure starts the GPSData measure only if this is true.
			bool result = ResourceIds.GetInt(11420) != 0;
			if (this.gps.IsFileLogging)
				{
				// An open point log is aborted first, because the receiver must not be holding a
				// point log when a new one starts.
				if (this.gps.IsPointLogging)
					{
					this.gps.AbortPointLogging();
					}
				// Dichiara l'inizio della misura
				result = this.gps.StartPointLogging(this.pointNamePanel.EditComponent.Text, maxDuration, this.gps.GPSData.AntennaHeight);
				}
			return result;
			}
		
		// Finalize the measurement of one point
		private void FinalizeMeasurePoint(bool abortTmpLog)
			{
			// Stopping records the point name from the panel and the measured antenna height;
			// aborting discards the point log.
			if (this.gps.IsPointLogging)
				{
				if (abortTmpLog)
					{
					this.gps.AbortPointLogging();
					}
				else
					{
					this.gps.StopPointLogging(this.pointNamePanel.EditComponent.Text, this.gps.GPSData.AntennaHeight);
					}
				}
			}
		
		private void UpdateSensorScreen ()
			{
		    if (this.updateSensorView)
		    	{
				// Aggiorno lo stato del GPS
				this.gpsPanel.Update();
				// Determino le coordinate
				bool xyzValid;
				MIRITIA.Core.GPSPosition position;
				MIRITIA.Core.XYZPoint point;
		    	// GetPosition reports whether a fix exists; without one the coordinates panel is
		    	// cleared instead of showing old values.
		    	if (this.gps.GPSData.GetPosition(out position, out xyzValid, out point))
			    	{
					this.coordsPanel.Update(position, xyzValid, point);
			    	}
		    	else
		    		{
		    		this.coordsPanel.NoCoords();
		    		}
		    	}
			// Mantenimento del sistema di comunicazione con il GPS
		    this.gps.KeepAlive();
		    // The next value is whether the current one, as 0 or 1, equals a ResourceIds value, so
		    // the flag either alternates, keeps its value, or turns false.
		    this.updateSensorView = (this.updateSensorView ? 1 : 0) == ResourceIds.GetInt(11424);
			}
		
		}
	}
