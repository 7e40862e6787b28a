/*
 * Drives starting and stopping a GPS point measurement from the survey screen, and shows and edits
 * the antenna height. ToggleMeasuring is the entry point. When the receiver is idle, it runs
 * ValidatePointName and then ApplyMeasureMode. When the receiver is busy, it picks a stop path
 * from surveyMode and the receiver's quality flags. Dialogs are asynchronous, so the stop and
 * duplicate-name paths continue in callbacks (ForceMeasure, StopStaticMeasure,
 * OnForceMeasureMenuItemClick, OnPointMenuItemClick), and most of these end in RestartMeasure or
 * ApplyMeasureMode. All of them share activity fields such as hasFix, previousPoint, isMeasuring,
 * isCollecting and progressBar.
 */
using Surveying;
using Android.App;
using Android.Content;
using Android.Hardware;
using Android.Widget;
using MIRITIA;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using System;
using System.Collections.Generic;

namespace XPAD.Survey
{
	public partial class GPSSurvey : BaseActivity, IOnBarListener, ISensorEventListener
	{
		/// <summary>
		/// The raw double goes into Tag, wrapped as a Java object because View.Tag needs one, so
		/// the numeric value stays available. Text holds only the formatted version.
		/// </summary>
		private void RefreshAntennaHeightButton()
		{
			double antennaHeight = gpsReceiver.GPSData.AntennaHeight;
			antennaHeightButton.Tag = (Java.Lang.Object)antennaHeight;
			antennaHeightButton.Text = surveyContext.LineStore.FormatName(antennaHeight);
		}

		/// <summary>
		/// The start-point selection is reset before the dialog opens. The dialog's result comes
		/// back through the activity result under antennaHeightRequestCode.
		/// </summary>
		private void OnAntennaHeightButtonClick(object Sender, EventArgs e)
		{
			surveyContext.LineWorkManager.ResetSelectStartPoint();
			Intent intent = new Intent(this, typeof(dlgAntennaHeight));
			StartActivityForResult(intent, antennaHeightRequestCode);
		}

		/// <summary>
		/// hold is stored only when a new measurement begins. The stop branches depend on
		/// surveyMode and the receiver's quality state, not on hold.
		/// </summary>
		private void ToggleMeasuring(bool hold)
		{
			// Starting a measurement clears the previous fix state and any reused point, so
			// OnPointMenuItemClick can set previousPoint afresh if the user picks an existing
			// point.
			if (!gpsReceiver.GPSData.Measuring)
			{
				hasFix = ResourceIds.GetInt(145073) != 0;
				previousPoint = null;
				holdFix = hold;
				if (ValidatePointName())
				{
					ApplyMeasureMode();
				}
			}
			else if (surveyMode == GPSSurveyMode.None)
			{
				// Quality control has failed. The user gets the current HRMS and VRMS next to
				// their configured maxima and is asked whether to force the measurement; the
				// answer goes to ForceMeasure.
				if (!isMeasuring && !gpsReceiver.GPSData.ControlQualityStatus)
				{
					string s = "";
					// The array size and the slot indexes all come from ResourceIds, so the order
					// of the message parts depends on those values, not on the order of these
					// assignments.
					string[] obj = new string[ResourceIds.GetInt(145077)];
					obj[ResourceIds.GetInt(145081)] = labels[ResourceIds.GetInt(145085)];
					obj[ResourceIds.GetInt(145089)] = Common.CRCR;
					double num = gpsReceiver.GPSData.HRMS;
					obj[ResourceIds.GetInt(145093)] = surveyContext.LineStore.FormatName(num);
					obj[ResourceIds.GetInt(145097)] = StringTable.GetString2(2669);
					num = surveyContext.SurveyConfig.HRMSMax;
					obj[ResourceIds.GetInt(145101)] = surveyContext.LineStore.FormatName(num);
					obj[ResourceIds.GetInt(145105)] = StringTable.GetString2(2681);
					obj[ResourceIds.GetInt(145109)] = Common.CR;
					num = gpsReceiver.GPSData.VRMS;
					obj[ResourceIds.GetInt(145113)] = surveyContext.LineStore.FormatName(num);
					obj[ResourceIds.GetInt(145117)] = StringTable.GetString2(2669);
					num = surveyContext.SurveyConfig.VRMSMax;
					obj[ResourceIds.GetInt(145121)] = surveyContext.LineStore.FormatName(num);
					obj[ResourceIds.GetInt(145125)] = StringTable.GetString2(2681);
					obj[ResourceIds.GetInt(145129)] = Common.CRCR;
					obj[ResourceIds.GetInt(145133)] = labels[ResourceIds.GetInt(145137)];
					string message = string.Concat(obj);
					Messages.MessageInformationYesNo(this, s, message, ForceMeasure);
				}
				else
				{
					// If only the bubble check rejects the quality, ForceMeasure is called at once
					// with a preset button and no question is asked.
					if (!isMeasuring && gpsReceiver.GPSData.QualityOutBecauseOfBubble)
					{
						ForceMeasure((Messages.DialogButton)ResourceIds.GetInt(145141));
					}
					else if (isCollecting)
					{
						// The receiver is stopped first. The menu choice then decides whether to
						// complete the measurement, keep collecting, or restart.
						gpsReceiver.GPSData.StopMeasure();
						List<QuickAction> list = new List<QuickAction>();
						list.Add(new QuickAction(labels[ResourceIds.GetInt(145145)], (long)ResourceIds.GetInt(145149)));
						list.Add(new QuickAction(labels[ResourceIds.GetInt(145153)], (long)ResourceIds.GetInt(145157)));
						Dialogs.DialogMenuList(this, labels[ResourceIds.GetInt(145161)], list, ResourceIds.GetInt(145165) != 0, ResourceIds.GetInt(145169) != 0, this.Resources.GetDimensionPixelSize(ResourceIds.GetInt(145173)), OnForceMeasureMenuItemClick, OnForceMeasureMenuCancel);
					}
					else
					{
						RestartMeasure(ResourceIds.GetInt(145177) != 0);
					}
				}
			}
			else if ((int)surveyMode == ResourceIds.GetInt(145181))
			{
				// Confirmation is needed when no occupation time is set or the receiver's logging
				// is not finished. Otherwise StopStaticMeasure is called directly with a preset
				// button.
				if (surveyContext.SurveyConfig.OccupationTime == 0 || !gpsReceiver.LoggingCompleted())
				{
					Messages.MessageInformationYesNo(this, "", labels[ResourceIds.GetInt(145185)], StopStaticMeasure);
				}
				else
				{
					StopStaticMeasure((Messages.DialogButton)ResourceIds.GetInt(145189));
				}
			}
			else
			{
				RestartMeasure(ResourceIds.GetInt(145193) != 0);
			}
		}

		/// <summary>
		/// One option completes the measurement and returns without restarting. Another option
		/// changes isCollecting and then falls through to RestartMeasure, the same as any other
		/// option.
		/// </summary>
		private void OnForceMeasureMenuItemClick(int nOpcion)
		{
			if (nOpcion == ResourceIds.GetInt(145197))
			{
				gpsReceiver.GPSData.ForceMeasureCompleted();
				return;
			}
			if (nOpcion == ResourceIds.GetInt(145201))
			{
				isCollecting = (ResourceIds.GetInt(145205) != 0);
			}
			RestartMeasure(ResourceIds.GetInt(145209) != 0);
		}

		/// <summary>
		/// Cancelling the menu restarts the measurement, the same as an unmatched menu choice.
		/// </summary>
		private void OnForceMeasureMenuCancel()
		{
			RestartMeasure(ResourceIds.GetInt(145213) != 0);
		}

		/// <summary>
		/// One button clears quality control so the running measurement can finish. Another
		/// restarts. Any other button leaves the measurement untouched.
		/// </summary>
		public void ForceMeasure(Messages.DialogButton button)
		{
			if ((int)button == ResourceIds.GetInt(145217))
			{
				gpsReceiver.GPSData.ResetControlQuality();
				return;
			}
			if ((int)button == ResourceIds.GetInt(145221))
			{
				RestartMeasure(ResourceIds.GetInt(145225) != 0);
			}
		}

		/// <summary>
		/// Only the matching button restarts. Any other answer leaves the measurement running.
		/// </summary>
		public void StopStaticMeasure(Messages.DialogButton button)
		{
			if ((int)button == ResourceIds.GetInt(145229))
			{
				RestartMeasure(ResourceIds.GetInt(145233) != 0);
			}
		}

		/// <summary>
		/// The point name is trimmed and upper-cased before it is checked, so "  p1 " is tested as
		/// "P1". The result starts at a ResourceIds value and is changed on each rejection path.
		/// The caller starts measuring only if it returns a true value.
		/// </summary>
		private bool ValidatePointName()
		{
			bool result = ResourceIds.GetInt(145237) != 0;
			string text = ((TextView)pointNameInput.EditComponent).Text.Trim().ToUpper();
			TTopoPoint existingPoint;
			// An empty or invalid name is replaced with the survey's next point name, so a second
			// attempt can succeed at once.
			if (text.Length == 0 || !Common.ValidNameExt(text))
			{
				((TextView)pointNameInput.EditComponent).Text = surveyContext.NextPointName();
				pointNameInput.EditComponent.RequestFocus();
				result = (ResourceIds.GetInt(145241) != 0);
				Messages.MessageWarningOK(this, MainActivity.APP_NAME, labels[ResourceIds.GetInt(145245)]);
			}
			else if (surveyContext.Survey.FindPointByName(text, ResourceIds.GetInt(145249) != 0, ResourceIds.GetInt(145253) != 0, out existingPoint))
			{
				// When the name is taken, a three-option menu is offered and the third option
				// shows the suggested next name. The measurement resumes in OnPointMenuItemClick,
				// not in the caller.
				string newName = surveyContext.NextPointNameAfter(text);
				List<QuickAction> list = new List<QuickAction>();
				list.Add(new QuickAction(labels[ResourceIds.GetInt(145257)], (long)ResourceIds.GetInt(145261)));
				list.Add(new QuickAction(labels[ResourceIds.GetInt(145265)], (long)ResourceIds.GetInt(145269)));
				list.Add(new QuickAction(labels[ResourceIds.GetInt(145273)] + StringTable.GetString2(435) + newName, (long)ResourceIds.GetInt(145277)));
				Dialogs.DialogMenuList(this, labels[ResourceIds.GetInt(145281)], list, ResourceIds.GetInt(145285) != 0, ResourceIds.GetInt(145289) != 0, (int)this.Resources.GetDimension(ResourceIds.GetInt(145293)), OnPointMenuItemClick);
				result = (ResourceIds.GetInt(145297) != 0);
			}
			else if ((int)gpsReceiver.RTKDevice == ResourceIds.GetInt(145301) || (int)gpsReceiver.RTKDevice == ResourceIds.GetInt(145305))
			{
				// For the two RTK device types, measuring is blocked while RTCM 3.1 is enabled in
				// both the profile and the store but the project has no RTCM 3.1 data yet.
				if (!gpsReceiver.GPSData.Measuring && gpsReceiver.GPSProfile.RTKSettings.RTCM31 && surveyContext.GpsStore.Rtcm31Enabled && !surveyContext.GpsStore.Project.RTCM31Data)
				{
					Messages.MessageWarningOK(this, MainActivity.APP_NAME, labels[ResourceIds.GetInt(145309)] + Common.CRCR + labels[ResourceIds.GetInt(145313)]);
					result = (ResourceIds.GetInt(145317) != 0);
				}
			}
			return result;
		}

		/// <summary>
		/// The name is read and the point looked up again because the menu answers later, and the
		/// field may have changed in the meantime. If the point is no longer found, nothing starts.
		/// Any exception thrown while handling the choice is caught and discarded, so measurement
		/// is not started.
		/// </summary>
		private void OnPointMenuItemClick(int nAccion)
		{
			try
			{
				if (nAccion >= ResourceIds.GetInt(145321) && nAccion <= ResourceIds.GetInt(145325))
				{
					string text = ((TextView)pointNameInput.EditComponent).Text.Trim().ToUpper();
					TTopoPoint existingPoint;
					if (surveyContext.Survey.FindPointByName(text, ResourceIds.GetInt(145329) != 0, ResourceIds.GetInt(145333) != 0, out existingPoint))
					{
						if (nAccion == ResourceIds.GetInt(145337))
						{
							// The existing point is marked deleted, saved, and redrawn in the CAD
							// view, and its measure is then removed before the new measurement
							// starts.
							existingPoint.Deleted = (ResourceIds.GetInt(145341) != 0);
							existingPoint.Save(surveyContext.Database);
							if (cadView != null)
							{
								existingPoint.DrawWithLayer(surveyContext, cadView, (DrawingMode)ResourceIds.GetInt(145345));
							}
							surveyContext.Survey.DeleteMeasure(existingPoint);
							SaveViewVisibility();
							ApplyMeasureMode();
						}
						else if (nAccion == ResourceIds.GetInt(145349))
						{
							// Choosing this option keeps the existing point as previousPoint, so
							// the new measurement is linked to it instead of replacing it.
							hasFix = (ResourceIds.GetInt(145353) != 0);
							previousPoint = existingPoint;
							ApplyMeasureMode();
						}
						else if (nAccion == ResourceIds.GetInt(145357))
						{
							// currentPoint is renamed along with the input field, so the point
							// being recorded matches the name that is shown.
							string text2 = surveyContext.NextPointNameAfter(text);
							((TextView)pointNameInput.EditComponent).Text = text2;
							currentPoint.PointName = text2;
							ApplyMeasureMode();
						}
					}
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Quality control is either cleared or set from every SurveyConfig threshold before
		/// ApplySurveyState runs. Then one of three start paths is chosen from surveyMode, and GDOP
		/// is requested last on every path.
		/// </summary>
		private void ApplyMeasureMode()
		{
			if ((int)surveyMode == ResourceIds.GetInt(145361))
			{
				gpsReceiver.GPSData.ResetControlQuality();
			}
			else
			{
				gpsReceiver.GPSData.SetControlQuality(surveyContext.SurveyConfig.CheckRMS, surveyContext.SurveyConfig.HRMSMax, surveyContext.SurveyConfig.VRMSMax, surveyContext.SurveyConfig.CheckDOP, surveyContext.SurveyConfig.DOPMax, surveyContext.SurveyConfig.CheckSatellites, (int)surveyContext.SurveyConfig.SatellitesMin, surveyContext.SurveyConfig.CheckEBubble, surveyContext.SurveyConfig.SensorsMode, surveyContext.SurveyConfig.EBubbleMaxErr, surveyContext.SurveyConfig.CheckFixedPosition);
				gpsReceiver.PollingReferenceBase(ResourceIds.GetInt(145365) != 0);
			}
			ApplySurveyState(ResourceIds.GetInt(145369) != 0);
			if ((int)surveyMode == ResourceIds.GetInt(145373))
			{
				// In this mode, averaging is reset and lastTicks is taken from DateTime.Now.Ticks
				// scaled by a ResourceIds divisor. The result of TryStartPointLogging is not
				// checked here.
				isMeasuring = (ResourceIds.GetInt(145377) != 0);
				antennaStationary = (ResourceIds.GetInt(145381) != 0);
				continuousRecording = (ResourceIds.GetInt(145385) != 0);
				averagePoint.Reset();
				averagePosition.Reset();
				lastTicks = (long)(System.DateTime.Now.Ticks / ResourceIds.GetDouble(145389));
				progressBar.Max = ResourceIds.GetInt(145397);
				progressBar.Progress = ResourceIds.GetInt(145401);
				isHeadingLocked = (ResourceIds.GetInt(145405) != 0);
				TryStartPointLogging((short)ResourceIds.GetInt(145409));
				gpsReceiver.GPSData.StartMeasure(ResourceIds.GetInt(145413));
			}
			else if ((int)surveyMode == ResourceIds.GetInt(145417))
			{
				StartSurveyLogging();
			}
			else
			{
				// In the default mode, the progress bar and the receiver both use EpochCount, so
				// each epoch received moves the bar one step.
				progressBar.Max = EpochCount;
				progressBar.Progress = ResourceIds.GetInt(145421);
				TryStartPointLogging((short)ResourceIds.GetInt(145425));
				gpsReceiver.GPSData.StartMeasure(EpochCount);
			}
			gpsReceiver.GetGDOP();
		}

		/// <summary>
		/// The occupation time, scaled by a factor, sets both the progress range and the logging
		/// length. When cast to short, a product above 32767 wraps. Measurement starts only if
		/// logging starts.
		/// </summary>
		private void RetryOccupationMeasure()
		{
			continuousRecording = (ResourceIds.GetInt(145429) != 0);
			averagePoint.Reset();
			averagePosition.Reset();
			lastTicks = (long)(System.DateTime.Now.Ticks / ResourceIds.GetDouble(145433));
			progressBar.Max = surveyContext.SurveyConfig.OccupationTime * ResourceIds.GetInt(145441);
			progressBar.Progress = ResourceIds.GetInt(145445);
			if (TryStartPointLogging((short)(surveyContext.SurveyConfig.OccupationTime * ResourceIds.GetInt(145449))))
			{
				gpsReceiver.GPSData.StartMeasure(ResourceIds.GetInt(145453));
				gpsReceiver.GetGDOP();
				return;
			}
			// If logging fails, the user is warned, with the receiver's last error when it is not
			// blank, and the measurement is then restarted.
			string lastErrorMessage = gpsReceiver.LastErrorMessage;
			if (!string.IsNullOrWhiteSpace(lastErrorMessage))
			{
				Messages.MessageWarningOK(this, MainActivity.APP_NAME, labels[ResourceIds.GetInt(145457)] + Common.CRCR + lastErrorMessage);
			}
			else
			{
				Messages.MessageWarningOK(this, MainActivity.APP_NAME, labels[ResourceIds.GetInt(145461)]);
			}
			RestartMeasure(ResourceIds.GetInt(145465) != 0);
		}
	}
}
