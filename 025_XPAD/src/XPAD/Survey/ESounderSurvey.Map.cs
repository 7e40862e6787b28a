/*
 * Runs the map and sensor side of an echo-sounder survey screen. Two delegates, gpsPositionHandler
 * and ViewToggled, are rebound whenever the screen switches between the CAD view and the map, so
 * each GPS fix and each reset goes to whichever view is showing. PollSensors runs on every timer
 * tick: it reads GPS and depth on some ticks, but the bubble level and receiver keep-alive on
 * every tick. BuildSurface collects the vertices of the surveyed lines and builds a surface in a
 * progress-dialog task. OnSurfaceBuilt then saves that surface and clears the lines.
 */
using System ;
using System.Linq ;
using System.Collections.Generic;
using Android.App ;
using Android.OS ;
using Android.Content.PM ;
using Android.Widget ;
using Android.Views ;
using Android.Content ;
using Android.Preferences ;

using Old=MIRITIA.Core ;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.GMaps;
using MIRITIA.GMaps.WMS;
using MIRITIA.Instruments.ESounder;
using MIRITIA.Instruments.GPS;

using Surveying;
using XPAD.MAP;
using XPAD.Surfaces;

namespace XPAD.Survey
{
    public partial class ESounderSurvey : BaseActivity, ToolBar.IOnBarListener
    {
		// Delegates
		delegate void GpsPositionHandler(GPSPosition gpsPos, bool bCoords, XYZPoint pos, double dDir) ;
		/// <summary>
		/// ViewToggled is invoked before every view switch and whenever GPS has no fix, so the
		/// current view can clear its position display.
		/// </summary>
		delegate void ResetHandler() ;
		
		/// <summary>
		/// The previous view's reset runs first, before its delegate is replaced. The map is
		/// initialized with a refresh request only when the database changed after mapRevision was
		/// last stored. mapRevision is then updated, so the next switch skips the refresh unless
		/// something was written.
		/// </summary>
		private void SwitchToMapView() {
			ViewToggled();
			try {
				MapViewer.HideGPSPosition();
                MapViewer.InitializeMap(this, (project.Database.LastWriteTicks > mapRevision)) ;
				mapRevision = project.Database.LastWriteTicks;
				cadView.Visibility = ViewStates.Gone ;
				MapViewer.Visibility = ViewStates.Visible ;
				gpsPositionHandler = new GpsPositionHandler(OnGpsPositionReceived);
				ViewToggled = new ResetHandler(HideGpsMarker);
			} catch {
				// Any failure while preparing the map falls back to the CAD view, so the screen
				// never ends up with no view visible.
				SwitchToSounderView(null, null) ;
			}
		}
		/// <summary>
		/// The sender and event arguments are not read, so this method can also be called directly
		/// with nulls.
		/// </summary>
		private void SwitchToSounderView(object sender, EventArgs e) {
			MapViewer.Visibility = ViewStates.Gone;
			cadView.Visibility = ViewStates.Visible;
			// From here on, GPS fixes update the sounder view's current position, and resets clear
			// that position.
			gpsPositionHandler = new GpsPositionHandler(UpdateCurrentPosition);
			ViewToggled = new ResetHandler(ClearCurrentPosition) ;
		}
		/// <summary>
		/// Nothing changes unless bForceMap is set. When it is, project settings choose between the
		/// online layer and an offline map.
		/// </summary>
		private void UpdateMapMode(OsmMapViewer osmMapViewer, bool bForceMap) {
			if (bForceMap) {
				if (project.MapSettings.OnlineMode)	{
					MapViewer.CurrentMapOnline = project.MapSettings.MapOnline;
				} else {
					MapViewer.SetOfflineMap(project.MapSettings.MapOnffline);
				}
			}
		}

		/// <summary>
		/// Reads whichever server list matches the mode and passes a copy of it, as a List, to the
		/// map viewer.
		/// </summary>
		private void LoadWmsLayers(bool bOnLine) {
			List<TWMSMap_Server> ws = null;

			if (bOnLine) {
				ws = project.MapSettings.WMSOnlineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>() ;
			} else {
				ws = project.MapSettings.WMSOfflineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>() ;
			}
			if (ws != null) {
				MapViewer.LoadWMSLayer(ws, bOnLine, ResourceIds.GetInt(342081) != 0) ;
			}
		}

		/// <summary>
		/// The surface overlay is redrawn only once a surface exists. The current survey line is
		/// redrawn on every call.
		/// </summary>
		private void RegenerateMap(OsmMapViewer osmMapViewer) {
			if (surface != null) {
				surface.RegenOsmMap(osmMapViewer);
			}
			project.RegenCurrentLineMap(osmMapViewer);
		}
		
		private void ShowMapSelector()	{
			dlgSelectMap.SelectMap(this, selectMapRequestCode, MapViewer);
		}

		private void OnRightButtonClick(object sender, EventArgs e) {
			SetBubbleRightMargin();
		}

		private void OnLeftButtonClick(object sender, EventArgs e) {
			ResetBubbleRightMargin();
		}

		private void OnGpsPositionReceived(GPSPosition gpsPos, bool bCoords, XYZPoint pos, double dDir) {
			MapViewer.UpdateGPSPosition(ResourceIds.GetInt(342085) != 0, gpsPos, dDir, gpsPanel.ControlQuality);
		}

		private void HideGpsMarker() {
			MapViewer.HideGPSPosition();
		}
		
		// Checks name
		private bool ValidateLineName() {
			
			// The starting result is a resource flag. InitialName is used only once and then
			// cleared, so later calls check what the user typed instead.
			bool bRes = ResourceIds.GetInt(342089) != 0 ;
            if (InitialName.Length > 0) {
				NameInput.EditComponent.Text = InitialName;

				InitialName = "";
			}
			
			ESounderLine eSnLine;
			string sName = NameInput.EditComponent.Text.Trim().ToUpper();
			// An empty or invalid name is replaced with the project's next line name. The method
			// then warns the user and returns the resource-defined failure flag.
			if (sName.Length == 0 || !Common.ValidNameExt(sName)) {
				NameInput.EditComponent.Text = project.NextLineName();
				NameInput.EditComponent.RequestFocus();
				bRes = ResourceIds.GetInt(342097) != 0;
				MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, messages[ResourceIds.GetInt(342101)]);
			} else if (project.Survey.FindESounderLineByName(sName, out eSnLine)) {
				NameInput.EditComponent.RequestFocus();
				MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, messages[ResourceIds.GetInt(342105)]+
				                          Common.CRCR+
				                          messages[ResourceIds.GetInt(342109)]);
				bRes = ResourceIds.GetInt(342113) != 0;
			}
			return bRes;
		}	
		
		private void UpdateLocalizationState()
		{
			// intervalCounter gets the first value only when area checking is on, a horizontal
			// localization exists and the survey mode matches. In every other case it gets the
			// second value. PollSensors reads this counter to decide when to check the zone.
			if (project.SurveyConfig.CheckLocalizationArea)
			{
				if (project.GpsStore.HasHorizontalLocalization() &&
				    (int) project.GpsStore.SurveyMode == ResourceIds.GetInt(342117))  {
					intervalCounter = ResourceIds.GetInt(342121);
				} else {
					intervalCounter = ResourceIds.GetInt(342125);
				}
			} else {
				intervalCounter = ResourceIds.GetInt(342125);
			}
		}

		private void ShowToast(string message) {
			// The toast is posted to the UI thread, so this method can be called from background
			// work.
			RunOnUiThread(() => Old.Toast.MakeText(Application.Context, message, (ToastLength) ResourceIds.GetInt(352775)).Show());
		}

		private void OpenSessions() {
			Intent esSessions = new Intent(this, typeof(ESounderSessions)) ;
			// An extra is added so the sessions screen knows which kind of caller opened it. The
			// result comes back under surfaceSessionsRequestCode.
			esSessions.PutExtra(StringTable.GetString2(445), (short) ResourceIds.GetInt(342129));
            StartActivityForResult(esSessions, surfaceSessionsRequestCode);
		}

		private void BuildSurface() {
			
			try { 
				// surfacePoints is rebuilt from scratch each time. It holds the vertex locations
				// of every line, line by line and in vertex order.
				surfacePoints = new List<XYZPoint>();
				
                foreach (ESounderLine esl in project.ESounderLines)
                {
                    int iIndx = 0 ;
                    while (iIndx < esl.Vertices.Count)
                    {
                        surfacePoints.Add(esl.Vertices[iIndx].Location);
                        iIndx += 1 ;
                    }
                }
                
                surface = new TSurface(project,
				                                surfaceName.Trim()) ;
				surface.ColorStyle = (TColorStyle) ResourceIds.GetInt(342149) ;
				surface.DrawContour = drawContour ;
				surface.ContourStep = contourStep ;
				surface.ContourColor = contourColor; 

                // Surface settings must be set before the task starts, because the build reads
                // them on the task's thread.
                RunSurfaceTask();
				
			} catch {
				// If an exception occurs, no task is started and any surface created so far is not
				// saved.
				return ;
			}
		}

		private void RunSurfaceTask() {
			// BuildSurfaceStep does the work while the dialog shows progress. Its boolean result
			// is then passed to OnSurfaceBuilt.
			AsyncTask updateESndLine = 
				(
					new ProgressDialogTask(this, 
					                       messages[ResourceIds.GetInt(342153)],
					                       messages[ResourceIds.GetInt(342157)],
					                       BuildSurfaceStep,
					                       OnSurfaceBuilt,
					                       ResourceIds.GetInt(342161) != 0,
					                       null)
				).Execute();
		}

		private bool BuildSurfaceStep(ProgressDialogTaskUpdateProgressProc updateProg, params Java.Lang.String[] args) {
			// updateProg is passed on, so the surface builder can drive the progress dialog.
			return surface.BuildESounderSurface(project.Database,
			                                            surfacePoints, updateProg) ;
		}

		private void OnSurfaceBuilt(bool bResult) {

			if (bResult) {
				// The spatial index is dropped before saving and rebuilt after the surface joins
				// the project. The CAD view is then redrawn to show it.
				surface.DestroyIndex() ;
				surface.Save(project.Database) ;
				project.Surfaces.Add(surface) ;

                surface.CreateIndex();

                cadView.Regen();
			}
            // The collected lines are cleared whether or not the build succeeded.
            project.ESounderLines.Clear() ;
        }

        private void PollSensors()
        {
			bool bCoords ;
			GPSPosition gpsPos ;
			XYZPoint pos ;
			double eSndDepth ;
			bool bEsD ;

            // GPS and depth are read only on ticks where pollTicks is zero. The bubble and
            // keep-alive sections below run on every call.
            if (pollTicks == 0) {  
				// GPS Section
				gpsPanel.Update();
				if (gpsReceiver.GPSData.GetPosition(out gpsPos, out bCoords, out pos)) {
					UpdateStakeoutPanel(gpsPos.Latitude, gpsPos.Longitude, gpsPos.Height, bCoords, pos.X, pos.Y, pos.Z,
					                    gpsReceiver.GPSData.Direction + project.GpsStore.AzimuthOffset);
					// Depending on the active view, this either moves the map marker or updates
					// the sounder view.
					gpsPositionHandler(gpsPos, bCoords, pos, gpsReceiver.GPSData.Direction);

					if (intervalCounter == 0) {
						// The zone check runs only while intervalCounter is zero.
						GpsPanelCoords.CoordinatesWarning = project.IsInZone(pos) == (ResourceIds.GetInt(342169) != 0) ;					
					}

					// Once the counter reaches the threshold, it advances by the timer interval on
					// each polled fix. When it reaches the upper limit, it is reset.
					if (intervalCounter >= ResourceIds.GetInt(342173))
					{
						intervalCounter += (int) PollTimer.Interval;
						if (intervalCounter >= ResourceIds.GetInt(342177))
						{
							intervalCounter = ResourceIds.GetInt(342181);
						}
					}
					GpsPanelCoords.Update(gpsPos, bCoords, pos) ;

					directionView.Text = Maths.AngleToString(gpsReceiver.GPSData.Direction, 
					                                    project.LineStore.DistanceUnits2.AngleType, 
					                                    (AngleDirection) ResourceIds.GetInt(342185),
					                                    ResourceIds.GetInt(342189),
					                                    ResourceIds.GetInt(342193) != 0,
					                                    ResourceIds.GetInt(342197) != 0) ;
					speedView.Text = gpsReceiver.GPSData.Speed.ToString(StringTable.GetString2(34738), Common.nfs.nfi) + StringTable.GetString2(64237) ;

				} else {
					// Without a fix, the active view clears its position, and the coordinate and
					// stakeout panels are blanked.
					ViewToggled();
					GpsPanelCoords.NoCoords();
					StakeoutView.ResetAll();
				}

				// ESOUNDER SECTION
				bEsD = esounderInstrument.ESounderData.GetData(out eSndDepth) ;
				if (bEsD)
				{
					depthButton.Text = project.LineStore.FormatHeight(eSndDepth) ;
				}
				// Icons are swapped only when depth availability changes, not on every tick. When
				// depth is lost, the button also shows placeholder text.
				if (lastSounderState != bEsD) {
					lastSounderState = bEsD ;
					if (bEsD) {
						if (useLargeIcons) {
							depthButton.SetCompoundDrawablesWithIntrinsicBounds(ResourceIds.GetInt(342201), ResourceIds.GetInt(342205),
							                                                    ResourceIds.GetInt(342209), ResourceIds.GetInt(342213));
						} else {
							depthButton.SetCompoundDrawablesWithIntrinsicBounds(ResourceIds.GetInt(342217), ResourceIds.GetInt(342221),
							                                                    ResourceIds.GetInt(342225), ResourceIds.GetInt(342229));
						}
					} else {
						if (useLargeIcons) {
							depthButton.SetCompoundDrawablesWithIntrinsicBounds(ResourceIds.GetInt(342233), ResourceIds.GetInt(342237),
							                                                    ResourceIds.GetInt(342241), ResourceIds.GetInt(342245));
						} else {
							depthButton.SetCompoundDrawablesWithIntrinsicBounds(ResourceIds.GetInt(342249), ResourceIds.GetInt(342253),
							                                                    ResourceIds.GetInt(342257), ResourceIds.GetInt(342261));
						}
						depthButton.Text = StringTable.GetString2(6750) ;
					}
				}
            }

            // EBubble view section
            float dBubX, dBubY, dBubZ ;
            bool bBubblePitch, bEnableBubble ;
            // The bubble updates only when its view exists and the survey configuration enables
            // it.
            if (bubbleView != null) {
				if (project.SurveyConfig.CheckEBubble) {
	                bEnableBubble = gpsReceiver.GPSData.BubblePosition.GetCurrentBubblePosition(out dBubX, out dBubY, out dBubZ, 
	                                                                                                   out bBubblePitch);
	                bubbleView.Update(bEnableBubble, dBubX, dBubY, dBubZ, bBubblePitch);
				}
            }

			// USB
			gpsReceiver.KeepAlive();

            // pollTicks advances on every call and wraps at the limit, which sets how often the
            // GPS and depth section runs.
            pollTicks += ResourceIds.GetInt(342277) ;
            if (pollTicks >= ResourceIds.GetInt(342281))
            {
                 pollTicks = ResourceIds.GetInt(342285) ;
            }
   		}

		private void StartGpsPolling() {
   			// ApplyDirectionSpeedPolling is passed as the callback for the first GPS poll.
   			MainActivity.AppActivity.StartFirstGPSPolling(this, ApplyDirectionSpeedPolling) ;
		}

		private void RefreshProgress() {
			progressBar.Progress = progress;
			// Measurement stops before the save prompt appears, so no new readings arrive while
			// the user decides.
			StopMeasurement(ResourceIds.GetInt(342289) != 0);
			SavePointWithPrompt();
		}

		private void RestoreSurveyState() {
			// The pending point is saved first, and only then does measurement restart.
			SavePointAfterDialog() ;
			RestartMeasurement(ResourceIds.GetInt(342293) != 0) ;
		}
		
    }
}
