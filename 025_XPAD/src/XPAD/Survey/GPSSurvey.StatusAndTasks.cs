/*
 * Drives the GPS survey screen's status display and its background work. The panels and status
 * text are refreshed from the receiver's current GPS data and the occupation progress. Survey
 * event handlers that re-check quality or reset control quality switch the survey mode to Manual
 * while they run, then restore the saved mode. Three AsyncTasks share the activity through an
 * owner back-reference. One polls the locator between stops and restarts of the poll timer, one
 * downloads point history from the collaboration channel and offers to import it, and one
 * publishes a surveyed point.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Collections;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Cad;
using XPAD.Locator;
using XPAD.GPS;
using Android.Provider;
using Android.Content;
using Surveying;

namespace XPAD.Survey
{
	public partial class GPSSurvey : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, Android.Hardware.ISensorEventListener
	{
		//Update gps information panels
		void RefreshGpsPanels()
        {
            // Both panels get the same receiver GPSData, and polling is started again on every
            // refresh.
            coordsPanel.SetGPSData(gpsReceiver.GPSData);
            gpsPanel.SetGPSData(gpsReceiver.GPSData);
            
            //Start polling thread
            StartPolling();
        }
			
		/// <summary>
		/// With an occupation time of zero, the receiver's logging time is shown. Otherwise the
		/// progress value is scaled by the first divisor whose threshold it reaches, then joined to
		/// a shared separator string and the label for that range.
		/// </summary>
		void UpdateStatusText()
		{
			if(surveyContext.SurveyConfig.OccupationTime == 0)
			{				
				statusText.Text = gpsReceiver.LoggingTime();
			}else{
				// The branches are tested in order and the first match wins. A progress value that
				// fails both thresholds is shown unscaled with the last label.
				if(progressBar.Progress >= ResourceIds.GetInt(146985))
					statusText.Text = (progressBar.Progress / ResourceIds.GetInt(146989)) + StringTable.GetString2(435) + labels[ResourceIds.GetInt(146993)];
				else if(progressBar.Progress >= ResourceIds.GetInt(146997))
					statusText.Text = (progressBar.Progress / ResourceIds.GetInt(147001)) + StringTable.GetString2(435) + labels[ResourceIds.GetInt(147005)];
				else
					statusText.Text = progressBar.Progress + StringTable.GetString2(435) + labels[ResourceIds.GetInt(147009)];
			}
		}
		
#region Events
		
		void ConfirmStopMeasure () 
        {
			// Calls StopStaticMeasure exactly as if the user had answered Cancel.
			StopStaticMeasure(MIRITIA.Messages.DialogButton.Cancel);
		}

        void ResetSurveyView()
        {            
			//Update controls
			UpdateEpochCount();
			// The epoch count is refreshed first, so the bar shows the current EpochCount before
			// the measure restarts.
			progressBar.Progress = EpochCount;
			RestartMeasure(ResourceIds.GetInt(147017) != 0);
			ConfirmLocalSystem();
		}

        void ApplySurveyOptions()
        {
			// Logging is finished and the pending system cleared before a new measure begins, so
			// the new measure starts from no pending state.
			FinishPointLogging(ResourceIds.GetInt(147021) != 0);
			ResetPendingSystem();
			BeginMeasure(ResourceIds.GetInt(147025) != 0);
        }

        void ValidateSurveyQuality()
        {      
			// Disable change of survey mode for the duration of this method
			GPSSurveyMode savedMode = surveyMode;
			try
			{
				// Forcing Manual stops survey-mode changes during the check, and the finally block
				// restores the saved mode even when an exception escapes.
				surveyMode = GPSSurveyMode.Manual;
				holdFix = ResourceIds.GetInt(147033) != 0;
				
				//Requirements to abort measure:
				if(!isMeasuring && !gpsReceiver.GPSData.ControlQualityStatus)
				{
					//GPS control quality failed
					string msg = labels[ResourceIds.GetInt(147045)] + MIRITIA.Core.Common.CRCR
						+ surveyContext.LineStore.FormatName(gpsReceiver.GPSData.HRMS) + StringTable.GetString2(2669)
						+ surveyContext.LineStore.FormatName(surveyContext.SurveyConfig.HRMSMax) + StringTable.GetString2(2681) + MIRITIA.Core.Common.CR
						+ surveyContext.LineStore.FormatName(gpsReceiver.GPSData.VRMS) + StringTable.GetString2(2669)
						+ surveyContext.LineStore.FormatName(surveyContext.SurveyConfig.VRMSMax) + StringTable.GetString2(2681) + MIRITIA.Core.Common.CRCR
						+ labels[ResourceIds.GetInt(147097)];
					// The prompt lists measured HRMS and VRMS beside the configured maxima. The
					// user's button is passed to ForceMeasureWithLocator.
					MIRITIA.Messages.MessageInformationYesNo(this, "", msg, new MIRITIA.Messages.MessageProc(ForceMeasureWithLocator));
					
				}else if(!isMeasuring && gpsReceiver.GPSData.QualityOutBecauseOfBubble){
					// A failure caused only by the bubble skips the prompt and proceeds as if Yes
					// had been chosen.
					ForceMeasureWithLocator(MIRITIA.Messages.DialogButton.Yes);
				}else{
					// Reached when a measure is running or quality passed, so only the pending
					// system is reset.
					ResetPendingSystem();
				}
				
				//Update locator information
				locatorPanel.Update(MainActivity.AppActivity.Locator.IsConnected);
			}
			finally
			{
				// Enable change of survey mode
				surveyMode = savedMode;
			}
		}

        void ApplyControlQualitySettings()
        {
			// Disable change of survey mode for the duration of this method
			GPSSurveyMode savedMode = surveyMode;
			// There is no try/finally here, so the saved mode comes back only if both reset calls
			// return normally.
			surveyMode = GPSSurveyMode.Manual;
			
			gpsReceiver.GPSData.ResetControlQuality();
            ResetPendingSystem();
            
            // Enable change of survey mode
			surveyMode = savedMode;
			// The previous control quality is reset before the new thresholds are applied, and
			// every check flag and limit comes from the survey config.
			gpsReceiver.GPSData.SetControlQuality(surveyContext.SurveyConfig.CheckRMS, surveyContext.SurveyConfig.HRMSMax, surveyContext.SurveyConfig.VRMSMax,
				surveyContext.SurveyConfig.CheckDOP, surveyContext.SurveyConfig.DOPMax, surveyContext.SurveyConfig.CheckSatellites, surveyContext.SurveyConfig.SatellitesMin, 
				surveyContext.SurveyConfig.CheckEBubble, surveyContext.SurveyConfig.SensorsMode, surveyContext.SurveyConfig.EBubbleMaxErr, surveyContext.SurveyConfig.CheckFixedPosition);
		}

#endregion
		
#region Task to poll the locator
		
		/// <summary>
		/// Runs one locator poll cycle. The poll timer is stopped before the work so ticks cannot
		/// overlap, and restarted afterwards unless the activity is saving state on destroy.
		/// </summary>
		private class LocatorPollTask : AsyncTask<Java.Lang.String, int, bool>
		{			
			GPSSurvey owner;
			/// <summary>
			/// Written on the background thread and read in OnPostExecute to update the panel.
			/// </summary>
			bool locatorConnected;
				
			public LocatorPollTask(GPSSurvey parent) : base()
			{
				owner = parent;	            
			}
			
			protected override void OnPreExecute()
			{
				owner.locatorPollTimer.Stop();
			}
			
			protected override bool RunInBackground(params Java.Lang.String[] @params) 
			{
                try{

                    // Gives the worker thread a Looper if it lacks one, before any locator calls
                    // are made on it.
                    if (null == Android.OS.Looper.MyLooper())
                    {
                        Android.OS.Looper.Prepare();
                    }

                    // Stays false when no Locator exists.
                    locatorConnected = false;

                    bool bRes = false;

					//Check for locator connection
					if(MainActivity.AppActivity.Locator != null)
					{
						locatorConnected = MainActivity.AppActivity.Locator.IsConnected;
						System.DateTime dtNow = System.DateTime.Now;
						System.TimeSpan time = dtNow.Subtract(MainActivity.AppActivity.Locator.LastTimeDataReceive);
						// More than 30 seconds without data counts as lost even while IsConnected
						// is true. For example, data last received 45 seconds ago gives a
						// TotalSeconds of 45, which exceeds 30, so the locator is treated as lost.
						if(time.TotalSeconds > 30)
						{
							locatorConnected = false;
							
							if(MainActivity.AppActivity.Locator.IsConnected)
							{
								bRes = true;
								
								//Locator unplugged
								MainActivity.AppActivity.Locator.OnGetDepthData -= new MIRITIA.Instruments.Locator.EventHandler_LocatorGetDepthData(owner.OnAntennaHeightChanged);
								MainActivity.AppActivity.DisconnectLocator(false);
							}
						}
					}
					
					// A reconnect is tried only in the same cycle that disconnected a stale but
					// connected locator.
					if(bRes)
					{
						if(MainActivity.AppActivity.Locator == null || (MainActivity.AppActivity.Locator != null && !MainActivity.AppActivity.Locator.IsConnected))
						{
							//Try to connect to locator
							MainActivity.AppActivity.ConnectLocator(null);

							if(MainActivity.AppActivity.Locator.IsConnected)
							{
								//Locator plugged
								locatorConnected = true;
								owner.locatorPanel.SetLocatorData(MainActivity.AppActivity.Locator.LocatorData);
								// The depth handler is re-attached so antenna height changes reach
								// the activity again.
								MainActivity.AppActivity.Locator.OnGetDepthData += new MIRITIA.Instruments.Locator.EventHandler_LocatorGetDepthData(owner.OnAntennaHeightChanged);
							}
						}
					}

					// Returns true whether or not a locator ended up connected. False means an
					// exception occurred and was logged, and OnPostExecute does not use the
					// result.
					return true;

				}catch(Exception e){
					Android.Util.Log.Debug(nameof(GPSSurvey), "SendReceive: " + e.Message);
					return false;
				}
			}
			
			protected override void OnPostExecute(bool result) 
			{
				// Skipped while the activity saves state on destroy, so the timer stays stopped.
				// Panel or timer exceptions are swallowed.
				if(!owner.SaveStateOnDestroy)
				{
					try{						
						//Update locator info panel
						owner.locatorPanel.Update(locatorConnected);
						//Restart update timer
						owner.locatorPollTimer.Start();
					}catch{}
				}
			}
		}
		
#endregion
		
#region Task to Receive data from TX
		
		/// <summary>
		/// Downloads the survey channel's point history and, if any points exist, asks the user
		/// whether to add them to the project.
		/// </summary>
		private class HistoryLoadTask : AsyncTask<Java.Lang.String, int, bool>
		{			
			GPSSurvey owner;
			System.Collections.ArrayList historyPoints;

			public HistoryLoadTask(GPSSurvey parent) : base()
			{
				owner = parent;
				// Starts empty, so a failed or skipped download leaves a count of zero.
				historyPoints = new System.Collections.ArrayList();
			}

			protected override void OnPreExecute()
			{
			}
			
			protected override bool RunInBackground(params Java.Lang.String[] @params) 
			{
				try
				{
					if (null == Android.OS.Looper.MyLooper())
					{
						Android.OS.Looper.Prepare();
					}

					//Check for connection
					if(owner.Collaboration.IsChannelConnected(owner.Collaboration.SurveyChannel))
					{
						//Download history
						historyPoints = owner.Collaboration.History(owner.Collaboration.SurveyChannel, MIRITIA.Collaborative.CollaborativeHistoryType.Point);
						
						return true;
					}else{
						return false;
					}
				}catch(Exception){
						return false;
				}
			}

			protected override void OnPostExecute(bool result) 
			{
				try
				{
					if(result)
					{
						//Ask before adding received points to local project
						if(historyPoints.Count > 0)
						{
							// The prompt appears only when at least one history point was
							// received.
							owner.RunOnUiThread(ShowHistoryPrompt);
						}
					}
				}catch(Exception){
				}
			}

			void OnHistoryConfirmed(MIRITIA.Messages.DialogButton button)
			{
				// Any answer other than Yes discards the downloaded points.
				if(button == MIRITIA.Messages.DialogButton.Yes)
				{
					owner.RunOnUiThread(AddHistoryPoints);
				}
			}

			void ShowHistoryPrompt()
			{
				MIRITIA.Messages.MessageInformationYesNo(owner, owner.labels[ResourceIds.GetInt(147241)],
					owner.labels[ResourceIds.GetInt(147245)] + MIRITIA.Core.Common.CRCR + owner.labels[ResourceIds.GetInt(147249)],
					new MIRITIA.Messages.MessageProc(OnHistoryConfirmed));
			}
		
	        void AddHistoryPoints()
	        {
				// Each entry is cast to a history point. Entries carrying neither GPS nor XYZ data
				// are skipped.
				foreach (object msg in historyPoints)
	            {
					MIRITIA.Collaborative.Collaborative_HistoryPoint history_Point = (MIRITIA.Collaborative.Collaborative_HistoryPoint)msg;

	                if(history_Point != null)
	                {
	                    if(history_Point.Message.GPSData || history_Point.Message.XYZData)
	                    {
	                        //Create TopoPoint
	                        TTopoPoint topoPoint = new TTopoPoint();
							
	                        //Point data
	                        topoPoint.PointType = TPointType.Normal;
	                        // The name joins user code and point name, so "AB" and "P1" give
	                        // "AB_P1".
	                        topoPoint.PointName = history_Point.Message.UserCode + "_" + history_Point.Message.Name;

	                        // When both flags are set, GPS data takes precedence and the message's
	                        // X, Y and Z are ignored.
	                        if(history_Point.Message.GPSData)
	                        {
	                            topoPoint.GPSData = true;
	                            topoPoint.PointGPSPosition = new MIRITIA.Core.GPSPosition(history_Point.Message.Lat, history_Point.Message.Lon, history_Point.Message.Height);
						
								//Compute UTM coordinates
								if(owner.surveyContext.GpsStore.HasHorizontalLocalization())
								{
									// XYZData is set from Forward's result, so it stays false
									// without horizontal localization or when the projection
									// fails.
									bool ok = owner.surveyContext.GpsStore.Forward(history_Point.Message.Lat, 
										history_Point.Message.Lon, history_Point.Message.Height, out topoPoint.PointPosition.X, 
										out topoPoint.PointPosition.Y, out topoPoint.PointPosition.Z);
									topoPoint.XYZData = ok;
								}

	                        }else if(history_Point.Message.XYZData){
								
	                            topoPoint.XYZData = true;
								topoPoint.PointPosition = new MIRITIA.Core.XYZPoint(history_Point.Message.X, history_Point.Message.Y, history_Point.Message.Z, false);
							}
	                        
							//Save received point
							topoPoint.Save(owner.surveyContext.Database);
							
							// Add the new topo point to the project list
							owner.surveyContext.Survey.TopoPoints.Insert(0, topoPoint);
							
							// Paint the new point in the Cad
							topoPoint.DrawWithLayer(owner.surveyContext, owner.cadView, DrawingMode.cdmNormal);
							// The CAD view is repainted after each point is added.
							owner.cadView.Repaint();
						}
					}
				}
			}
		}
		
#endregion
		
#region Task to Send topo points by TX
		
		/// <summary>
		/// Publishes one surveyed point in the background, only if sending topo points is enabled
		/// in the collaboration settings. An exception makes the result false, and the result is
		/// not used.
		/// </summary>
		private class SavePointTask : AsyncTask<Java.Lang.String, int, bool>
		{			
			GPSSurvey owner;
			TTopoPoint point;
				
			public SavePointTask(GPSSurvey parent, TTopoPoint topoPoint)
			{
				owner = parent;
				point = topoPoint;
			}
			
			protected override void OnPreExecute() 
			{
			}
			
			protected override bool RunInBackground(params Java.Lang.String[] @params) 
			{
                try{

                    if (null == Android.OS.Looper.MyLooper())
                    {
                        Android.OS.Looper.Prepare();
                    }

					//Publish surveyed point in TX
					if(owner.Collaboration.Settings.Send_TopoPoint)
					{
						point.Publish(MainActivity.AppActivity.XLiveManager);
					}

                    return true;

                }catch(Exception){
					return false;
				}
			}

			protected override void OnPostExecute(bool result)
			{
			}
		}
		
#endregion

	}
}
