/*
 * Runs the ESounderSurvey screen's lifecycle and routes its toolbar, menus and child-activity
 * results. OnResume attaches UpdateMeasurement and FinishSurvey to gpsReceiver.GPSData and starts
 * polling, and OnPause detaches both and stops polling, so measurement callbacks reach the screen
 * only while it is in the foreground. Toolbar taps and the main and angle menus either change
 * measuring state or launch child activities under request codes. OnActivityResult branches on
 * those codes to redraw the CAD view, reapply settings, rebuild the surface or take the edited
 * azimuth. OnDestroy stops the timer and measurement, saves project state, disposes the views and
 * then processes the lines.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using MIRITIA.Components.UI;
using XPAD.GPS;
using XPAD.MAP;
using MainActivity = XPAD.MainActivity;

namespace XPAD.Survey
{
	public partial class ESounderSurvey : BaseActivity, ToolBar.IOnBarListener
	{
		/// <summary>
		/// Teardown order matters: the current CAD view is read and saved before cadView is
		/// disposed, and ProcessLines runs only after every save, just before the base call.
		/// </summary>
		protected override void OnDestroy()
		{
			IsClosing = Surveying.ResourceIds.GetInt(340441) != 0;
			if (PollTimer != null)
			{
				// The handler is detached before Stop and Dispose, so the timer no longer holds a
				// reference back to this activity.
				PollTimer.Elapsed -= OnPollTimerElapsed;
				PollTimer.Stop();
				PollTimer.Dispose();
			}
			// An open measurement is stopped before its event handlers are removed below.
			if (gpsReceiver.GPSData.Measuring)
			{
				gpsReceiver.GPSData.StopMeasure();
			}
			gpsReceiver.StopPollingDirectionSpeed();
			gpsReceiver.GPSData.OnMeasuredEpoch -= UpdateMeasurement;
			gpsReceiver.GPSData.OnMeasureCompleted -= FinishSurvey;
			gpsReceiver.GPSProfile.UpdateProfile();
			if (surface != null)
			{
				surface.DestroyIndex();
			}
			project.Formatting.Save(project.Database);
			if (cadView != null)
			{
				project.ProjectFile.CurrentView = cadView.GetCurrentView();
				project.ProjectFile.Save(project.Database);
			}
			// Writes to the database only when the panel's lat/long choice differs from the stored
			// setting, which avoids a save when nothing changed.
			if (GpsPanelCoords.ShowLatLong != project.SurveySettings2.ShowGPSLatLong)
			{
				project.SurveySettings2.ShowGPSLatLong = GpsPanelCoords.ShowLatLong;
				project.SurveySettings2.Save(project.Database);
			}
			cadView?.Dispose();
			MapViewer.Dispose();
			project.LineProcessor.ProcessLines();
			base.OnDestroy();
		}

		protected override void OnResume()
		{
			base.OnResume();
			// These subscriptions pair with the removals in OnPause; without that pairing each
			// resume would add another copy and every epoch would be handled more than once.
			gpsReceiver.GPSData.OnMeasuredEpoch += UpdateMeasurement;
			gpsReceiver.GPSData.OnMeasureCompleted += FinishSurvey;
			StartPolling();
			IsOfflineMode = Surveying.ResourceIds.GetInt(340445) != 0;
		}

		protected override void OnPause()
		{
			base.OnPause();
			gpsReceiver.GPSData.OnMeasuredEpoch -= UpdateMeasurement;
			gpsReceiver.GPSData.OnMeasureCompleted -= FinishSurvey;
			StopAllPolling();
		}

		public override void OnBackPressed()
		{
			// While measuring, Back goes to OnMeasuringChanged instead of closing the screen.
			if (gpsReceiver.GPSData.Measuring)
			{
				OnMeasuringChanged(Surveying.ResourceIds.GetInt(340449) != 0);
			}
			else
			{
				base.OnBackPressed();
			}
		}

		/// <summary>
		/// Position 0 returns a result and closes the screen. Every other position is compared with
		/// a value read from Surveying.ResourceIds, and measuring starts only if ValidateLineName
		/// passes.
		/// </summary>
		public void OnBarItemClicked(ToolBar sender, int position)
		{
			if (position == 0)
			{
				Intent intent = new Intent();
				SetResult((Result)Surveying.ResourceIds.GetInt(340453), intent);
				Finish();
			}
			else if (position == Surveying.ResourceIds.GetInt(340457))
			{
				ShowMainMenu();
			}
			else if (position == Surveying.ResourceIds.GetInt(340461))
			{
				if (ValidateLineName())
				{
					OnMeasuringChanged(Surveying.ResourceIds.GetInt(340465) != 0);
				}
			}
			else if (position == Surveying.ResourceIds.GetInt(340469))
			{
				OnMeasuringChanged(Surveying.ResourceIds.GetInt(340473) != 0);
			}
		}

		/// <summary>
		/// Dispatches on requestCode, and the first matching branch wins. Some branches also need a
		/// particular resultCode or non-null data; if those checks fail, no later branch matches
		/// the same code, so the result is ignored.
		/// </summary>
		protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
		{
			base.OnActivityResult(requestCode, resultCode, data);
			if (requestCode == cadRequestCode)
			{
				cadView.Regen();
				if (MapViewer.Visibility == ViewStates.Visible)
				{
					SwitchToMapView();
				}
			}
			else if (requestCode == antennaHeightRequestCode && (int)resultCode == Surveying.ResourceIds.GetInt(340477))
			{
				ShowAntennaHeight();
			}
			else if (requestCode == SettingsRequestCode)
			{
				// Quality control, the epoch target and compass use are reapplied only when
				// surveyMode differs from the configured value, while the bubble view below is
				// refreshed in every case.
				if ((int)surveyMode != Surveying.ResourceIds.GetInt(340481))
				{
					gpsReceiver.GPSData.SetControlQuality(project.SurveySettings2.CheckRMS, project.SurveySettings2.HRMSMax, project.SurveySettings2.VRMSMax, project.SurveySettings2.CheckDOP, project.SurveySettings2.DOPMax, project.SurveySettings2.CheckSatellites, (int)project.SurveySettings2.SatellitesMin, project.SurveySettings2.CheckEBubble, project.SurveySettings2.SensorsMode, project.SurveySettings2.EBubbleMaxErr, project.SurveySettings2.CheckFixedPosition);
					// When the receiver is logging to file, the post-processing epoch count is
					// used; otherwise the normal count is used. Both are derived from the
					// receiver's update frequency.
					progress = (gpsReceiver.IsFileLogging ? project.SurveySettings2.EpochsPPCount(gpsReceiver.GPSProfile.GPSSettings.UpdateFrequency) : project.SurveySettings2.EpochsCount(gpsReceiver.GPSProfile.GPSSettings.UpdateFrequency));
					gpsReceiver.UseCompass = project.SurveySettings2.CheckEBubblePlusCompass;
				}
				bubbleView.Tolerance = project.SurveySettings2.EBubbleMaxErr;
				bubbleView.DisplayNorth = project.SurveySettings2.CheckEBubblePlusCompass;
				bubbleView.Visibility = project.SurveySettings2.GetEBubbleVisibility(gpsReceiver.TiltOnBoard);
				SurveyCodeEdit.UpdateInputType();
				UpdateLocalizationState();
			}
			else if (requestCode == SessionsRequestCode && (int)resultCode == Surveying.ResourceIds.GetInt(340485))
			{
				// The profile chart is redrawn from the line at the configured index only when the
				// line count exceeds the configured threshold.
				if (project.ESounderLines.Count > Surveying.ResourceIds.GetInt(340489))
				{
					UpdateProfileChart(project.ESounderLines[Surveying.ResourceIds.GetInt(340493)]);
				}
			}
			else if (requestCode == ChangeSessionRequestCode)
			{
				cadView.Regen();
			}
			else if (requestCode == SurfaceRequestCode && (int)resultCode == Surveying.ResourceIds.GetInt(340497) && data != null)
			{
				// Each extra falls back to a default from the resource tables when the dialog did
				// not send it. The surface options are stored before OpenSessions is called.
				surfaceName = data.GetStringExtra(Surveying.StringTable.GetString2(2786));
				drawContour = data.GetBooleanExtra(Surveying.StringTable.GetString2(32718), Surveying.ResourceIds.GetInt(340501) != 0);
				contourStep = (float)data.GetDoubleExtra(Surveying.StringTable.GetString2(32735), Surveying.ResourceIds.GetDouble(340505));
				contourColor = data.GetShortExtra(Surveying.StringTable.GetString2(32760), (short)Surveying.ResourceIds.GetInt(340513));
				OpenSessions();
			}
			else if (requestCode == this.surfaceSessionsRequestCode && (int)resultCode == Surveying.ResourceIds.GetInt(340517))
			{
				// The null check comes first, so Count is never read on a missing list.
				if (project.ESounderLines != null && project.ESounderLines.Count > Surveying.ResourceIds.GetInt(340521))
				{
					BuildSurface();
				}
			}
			else if (requestCode == AzimuthRequestCode && (int)resultCode == Surveying.ResourceIds.GetInt(340525))
			{
				// azimuthEdit is the same editor that ShowAzimuthEditor filled and handed to the
				// keyboard dialog.
				ReferenceAzimuth = azimuthEdit.Value;
			}
			else if (requestCode == selectMapRequestCode && data != null)
			{
				dlgSelectMap.SetMap(data, MapViewer, project);
			}
		}

		/// <summary>
		/// Each battery poll refreshes the receiver's levels and then updates the battery icon from
		/// BatteryALevel.
		/// </summary>
		public override void OnBatteryPolling()
		{
			base.OnBatteryPolling();
			gpsReceiver.GetBatteryLevels();
			Surveying.SignalIndicator.SetSignalImage(gpsBatteryButton, gpsReceiver.GPSData.BatteryALevel);
		}

		private void OpenGpsStatus(object sender, EventArgs e)
		{
			Intent intent = new Intent(this, typeof(GPSStatus));
			StartActivity(intent);
		}

		private void OpenGpsBattery(object sender, EventArgs e)
		{
			Intent intent = new Intent(this, typeof(GPSBatteryActivity));
			StartActivity(intent);
		}

		private void OpenSessions(object sender, EventArgs e)
		{
			// The sessions list opens with a mode extra, and its result comes back through the
			// SessionsRequestCode branch of OnActivityResult.
			Intent data = new Intent(this, typeof(ESounderSessions)).PutExtra(Surveying.StringTable.GetString2(445), (short)Surveying.ResourceIds.GetInt(340529));
			StartActivityForResult(data, SessionsRequestCode);
		}

		/// <summary>
		/// The second entry's label and id depend on IsReversed, so the menu shows whichever choice
		/// matches the current direction. The chosen id is passed to HandleMainMenuItem.
		/// </summary>
		private void ShowMainMenu()
		{
			List<QuickAction> actions = new List<QuickAction>
			{
				new QuickAction(messages[Surveying.ResourceIds.GetInt(340533)], Surveying.ResourceIds.GetInt(340537))
			};
			if (IsReversed)
			{
				actions.Add(new QuickAction(messages[Surveying.ResourceIds.GetInt(340541)], Surveying.ResourceIds.GetInt(340545)));
			}
			else
			{
				actions.Add(new QuickAction(messages[Surveying.ResourceIds.GetInt(340549)], Surveying.ResourceIds.GetInt(340553)));
			}
			actions.Add(new QuickAction(messages[Surveying.ResourceIds.GetInt(340557)], Surveying.ResourceIds.GetInt(340561)));
			actions.Add(new QuickAction(messages[Surveying.ResourceIds.GetInt(340565)], Surveying.ResourceIds.GetInt(340569)));
			actions.Add(new QuickAction(messages[Surveying.ResourceIds.GetInt(340573)], Surveying.ResourceIds.GetInt(340577)));
			actions.Add(new QuickAction(messages[Surveying.ResourceIds.GetInt(340581)], Surveying.ResourceIds.GetInt(340585)));
			MIRITIA.Components.UI.Dialogs.DialogMenuList(this, messages[Surveying.ResourceIds.GetInt(340589)], actions, Surveying.ResourceIds.GetInt(340593) != 0, Surveying.ResourceIds.GetInt(340597) != 0, (int)base.Resources.GetDimension(Surveying.ResourceIds.GetInt(340601)), HandleMainMenuItem);
		}

		private void HandleMainMenuItem(int ix)
		{
			// Any exception raised while handling the choice is caught and discarded, so the menu
			// just closes.
			try
			{
				if (ix == Surveying.ResourceIds.GetInt(340605))
				{
					Intent data = new Intent(this, typeof(FieldBookNoteActivity)).PutExtra(Surveying.StringTable.GetString2(25646), Surveying.ResourceIds.GetInt(340609) != 0);
					StartActivityForResult(data, NoteRequestCode);
				}
				else if (ix == Surveying.ResourceIds.GetInt(340613))
				{
					// The e-bubble setting is recorded as it stands before the settings activity
					// can change it.
					eBubbleWasUsed = project.SurveySettings2.CheckEBubble;
					Intent data2 = new Intent(this, typeof(XPAD.Settings.SettingsActivity)).PutExtra(Surveying.StringTable.GetString2(696), Surveying.ResourceIds.GetInt(340617));
					StartActivityForResult(data2, SettingsRequestCode);
				}
				else if (ix == Surveying.ResourceIds.GetInt(340621))
				{
					Intent data3 = new Intent(this, typeof(ESounderSessions)).PutExtra(Surveying.StringTable.GetString2(445), (short)Surveying.ResourceIds.GetInt(340625));
					StartActivityForResult(data3, ChangeSessionRequestCode);
				}
				else if (ix == Surveying.ResourceIds.GetInt(340629))
				{
					Intent data4 = new Intent(this, typeof(dlgESounderSurface));
					StartActivityForResult(data4, SurfaceRequestCode);
				}
				else if (ix == Surveying.ResourceIds.GetInt(340633))
				{
					List<QuickAction> actions = new List<QuickAction>
					{
						new QuickAction(messages[Surveying.ResourceIds.GetInt(340637)], Surveying.ResourceIds.GetInt(340641)),
						new QuickAction(messages[Surveying.ResourceIds.GetInt(340645)], Surveying.ResourceIds.GetInt(340649)),
						new QuickAction(messages[Surveying.ResourceIds.GetInt(340653)], Surveying.ResourceIds.GetInt(340657))
					};
					MIRITIA.Components.UI.Dialogs.DialogMenuList(this, messages[Surveying.ResourceIds.GetInt(340661)], actions, Surveying.ResourceIds.GetInt(340665) != 0, Surveying.ResourceIds.GetInt(340669) != 0, (int)base.Resources.GetDimension(Surveying.ResourceIds.GetInt(340673)), HandleAngleMenuItem);
				}
				else if (ix == Surveying.ResourceIds.GetInt(340677))
				{
					// IsReversed becomes true only when its current 0/1 form equals the configured
					// value. If that value is 0, the flag flips each time; if it is 1, the flag
					// keeps its value.
					IsReversed = (IsReversed ? 1 : 0) == Surveying.ResourceIds.GetInt(340681);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Each matching branch sets the stakeout panel's visibility and CurrentMethod.
		/// ResetStakeoutPanel runs afterwards in every case, even when ix matches no branch.
		/// </summary>
		private void HandleAngleMenuItem(int ix)
		{
			if (ix == 0)
			{
				StakeoutView.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(340685);
				CurrentMethod = (ESounderMethod)Surveying.ResourceIds.GetInt(340689);
				ShowAzimuthEditor();
			}
			else if (ix == Surveying.ResourceIds.GetInt(340693))
			{
				StakeoutView.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(340697);
				CurrentMethod = (ESounderMethod)Surveying.ResourceIds.GetInt(340701);
				MIRITIA.Messages.MessageInformationOK(this, messages[Surveying.ResourceIds.GetInt(340705)], messages[Surveying.ResourceIds.GetInt(340709)]);
			}
			else if (ix == Surveying.ResourceIds.GetInt(340713))
			{
				StakeoutView.Visibility = (ViewStates)Surveying.ResourceIds.GetInt(340717);
				CurrentMethod = (ESounderMethod)Surveying.ResourceIds.GetInt(340721);
			}
			ResetStakeoutPanel();
		}

		/// <summary>
		/// The editor is created once and kept in azimuthEdit. Its direction, angle type and
		/// decimals come from the document settings at that first creation and are not reapplied
		/// later. Its value is reloaded from ReferenceAzimuth on every call, and it is registered
		/// with BaseDlgKeyboardActivity before that activity starts. The edited value is read back
		/// in OnActivityResult under AzimuthRequestCode.
		/// </summary>
		private void ShowAzimuthEditor()
		{
			if (azimuthEdit == null)
			{
				azimuthEdit = new AzimuthEdit(this);
				azimuthEdit.AngleDirection = (MIRITIA.Core.AngleDirection)Surveying.ResourceIds.GetInt(340725);
				azimuthEdit.AngleType = MainActivity.AppActivity.Document.DocumentSettings.UnitSettings.AngleType;
				azimuthEdit.DecDigits = (int)MainActivity.AppActivity.Document.DocumentSettings.DecimalSettings.AngleDecimals;
			}
			azimuthEdit.Value = ReferenceAzimuth;
			BaseDlgKeyboardActivity.SetDlgKeyboard(messages[Surveying.ResourceIds.GetInt(340729)], azimuthEdit);
			Intent data = new Intent(this, typeof(BaseDlgKeyboardActivity));
			StartActivityForResult(data, AzimuthRequestCode);
		}
	}
}
