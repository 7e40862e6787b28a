/*
 * Event handlers and helpers for the instrument survey screen. Sensor callbacks feed the on-screen
 * bubble, and point and reflector inputs update the pole panel. StartSensors and StopSensors drive
 * the poll timer, the instrument and, when GPS hardware is enabled, the receiver. A measure
 * request must pass ValidateInput and CheckFaceForMeasure before RunMeasureStep runs. A duplicate
 * point name opens a menu, and OnPointMenuItemClick resumes the measurement from there. Sensor and
 * timer callbacks touch the UI only through RunOnUiThread, and most flags, option ids and message
 * keys are looked up through ResourceIds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Android.OS;
using Android.App;
using Android.Graphics;
using Android.Content;
using Android.Content.PM;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Media;
using Android.Content.Res;
using Android.Hardware;

using MIRITIA.Core;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;

using XPAD;

using Surveying;


namespace XPAD.Survey
{
	public partial class TPSSurveyPos : BaseActivity, IOnBarListener, ISensorEventListener
	{
		#region ISensorEventListener Miembros

		/// <summary>
		/// Accuracy changes are ignored; only readings are used.
		/// </summary>
		public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
		{
		}

		/// <summary>
		/// Synchronized locks the instance, so overlapping sensor callbacks run one at a time.
		/// </summary>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void OnSensorChanged(Android.Hardware.SensorEvent e)
		{
			if (!SuppressBubble)
			{
				if (SurveyContext.SurveyConfig.CheckEBubble)
				{
					// While the bubble is not suppressed and CheckEBubble is set, each sensor
					// event queues the calibration handler on the UI thread.
					RunOnUiThread(OnBubbleCalibrateClick);
				}
			}

			// Bubble data is updated on every event, even while the bubble is suppressed.
			m_BubblePos.SetSensorEventData(e);
		}

		#endregion

		#region Events

		/// <summary>
		/// Raises OnSelectPoint only when the point input is visible, a point is resolved and at
		/// least one handler is attached.
		/// </summary>
		private void OnPointSelectionChanged(object _sender, EventArgs _e)
		{
			if (TopoPointInput.Visibility == ViewStates.Visible)
			{
				if (TopoPointInput.PointSelected != null)
				{
					if (OnSelectPoint != null)
					{
						OnSelectPoint(TopoPointInput.PointSelected);
					}
				}
			}
		}

		private void LoadStationOptions(object _sender, EventArgs _e)
		{

			if (TopoPointInput != null)
			{
				if (TopoPointInput.StationSetup)
				{
					// Both station options are set from ResourceIds flags, and only while the
					// point input is in station-setup mode.
					StationOptionOne = (ResourceIds.GetInt(284205) != 0);
					StationOptionTwo = (ResourceIds.GetInt(284209) != 0);
				}
			}
		}

		/// <summary>
		/// Reuses the caller's list after clearing it, or creates one when given null, so the same
		/// instance is returned. It holds the reflector numbers as strings from the configured
		/// start up to and including NReflector. If the start is above NReflector, the list comes
		/// back empty.
		/// </summary>
		private ArrayList BuildReflectorNumbers(ArrayList _targetPoints)
		{
			// Fill Device List
			if (_targetPoints == null)
				_targetPoints = new ArrayList();
			else
				_targetPoints.Clear();

			for (int i = ResourceIds.GetInt(284213); i <= PolePanelControl.NReflector; i += ResourceIds.GetInt(284217))
			{
				_targetPoints.Add(i.ToString());
			}
			return _targetPoints;
		}

		private void SetReflectorSelection(int _target)
		{
			ReflectorInput.ComboComponent.SetSelection(_target);
		}

		private void OnReflectorSelected(object _sender, Android.Widget.AdapterView.ItemSelectedEventArgs _e)
		{
			// The spinner position becomes the pole's current target, and CurrentTargetIndex
			// mirrors it.
			PolePanelControl.CurrentTarget = ReflectorInput.ComboComponent.SelectedItemPosition;
			CurrentTargetIndex = PolePanelControl.CurrentTarget;
		}

		private void RefreshReflectorCombo()
		{
			// The combo is rebuilt only when the pending reflector count differs from the pole
			// panel's count.
			if (PolePanelControl.NReflector != PendingReflectorCount)
			{
				PolePanelControl.NReflector = PendingReflectorCount;

				// Clamps the stored index before SetSpinner so the preselected item stays within
				// the shrunken list.
				if (CurrentTargetIndex > PolePanelControl.NReflector - ResourceIds.GetInt(284221))
				{
					CurrentTargetIndex = PolePanelControl.NReflector - ResourceIds.GetInt(284225);
				}

				ReflectorInput.ComboComponent.SetSpinner(MessageTexts[ResourceIds.GetInt(284229)], BuildReflectorNumbers(ReflectorItems), CurrentTargetIndex);
					
				// Selected Reflector
				PolePanelControl.CurrentTarget = CurrentTargetIndex;
			}
		}

		/// <summary>
		/// Runs on the timer's thread. Ticks are dropped while paused, and the rest of the work is
		/// marshalled to the UI thread.
		/// </summary>
		private void OnPollTimerElapsed(object _sender, System.Timers.ElapsedEventArgs _e)
		{
			if (IsPaused)
			{
				return;
			}

			RunOnUiThread(OnTimerElapsed);
		}

		private void StartSensors()
		{
			// Starts the timer first, then instrument polling, then GPS polling only if GPS
			// hardware is enabled.
			PollTimer.Start();

			// TPS
			instrument.StartPolling();

			// GPS
			if (MainActivity.AppActivity.SmartPoleManager.EnabledGPSHardware)
			{
				MainActivity.AppActivity.SmartPoleManager.GPSReceiverInUse.StartPolling((GPSPollingRequest)ResourceIds.GetInt(284233));
			}
		}

		/// <summary>
		/// The timer and instrument polling always stop. The GPS receiver stops only when
		/// StopReceiver is true and GPS hardware is enabled.
		/// </summary>
		private void StopSensors(bool StopReceiver)
		{
			PollTimer.Stop();

			// TPS
			instrument.StopPolling();

			// GPS - Receiver
			if (StopReceiver)
			{
				if (MainActivity.AppActivity.SmartPoleManager.EnabledGPSHardware)
				{
					MainActivity.AppActivity.SmartPoleManager.GPSReceiverInUse.StopPolling();
				}
			}
		}

		private void ShowFindTargetDialog()
		{
			// Copies the current GPS setting to the instrument before opening the dialog, so the
			// search uses it.
			instrument.UseGPSforFindPrism = MainActivity.AppActivity.SmartPoleManager.UseGPSforFindPrism;
			
			instrument.ShowFinTargetDialog(this, AppBar.Title);
		}


		private void ShowSensorMenu(object _sender, EventArgs _e)
		{

			List<QuickAction> m_listItemOptions = new List<QuickAction>();

			// The first option is offered only when SensorsMode equals the configured value; the
			// second is always added.
			if ((int)SurveyContext.SurveyConfig.SensorsMode == ResourceIds.GetInt(284237))
			{
				m_listItemOptions.Add(new QuickAction(MessageTexts[ResourceIds.GetInt(284241)], (long)ResourceIds.GetInt(284245)));
			}

			m_listItemOptions.Add(new QuickAction(MessageTexts[ResourceIds.GetInt(284249)], (long)ResourceIds.GetInt(284253)));

			Dialogs.DialogMenuList(this, MessageTexts[ResourceIds.GetInt(284257)], m_listItemOptions, ResourceIds.GetInt(284261) != 0, ResourceIds.GetInt(284265) != 0, (int)this.Resources.GetDimension(ResourceIds.GetInt(284269)), OnSensorMenuItemClick);
		}

		/// <summary>
		/// Compares the chosen id with ResourceIds values. One option sets SuppressBubble, another
		/// changes SensorsMode and the bubble view's visibility, and any other id does nothing.
		/// </summary>
		private void OnSensorMenuItemClick(int _option)
		{
			if (_option == ResourceIds.GetInt(284273))
			{
				SuppressBubble = ResourceIds.GetInt(284277) != 0;
				return;
			}

			if (_option == ResourceIds.GetInt(284281))
			{
				SurveyContext.SurveyConfig.SensorsMode = (TCheckSensorsMode)ResourceIds.GetInt(284285);

				bubbleView.Visibility = (ViewStates)ResourceIds.GetInt(284289);
			}
		}

		private void ApplyPreferences()
		{
			UseAutoFace = ResourceIds.GetInt(284293) != 0;
			ReportStatus(ResourceIds.GetInt(284297));
		}

		private void OnMeasureRequested(bool _b)
		{
			// Acts as a toggle: a request made during a measurement stops it instead of starting
			// another.
			if (instrument.IsMeasuring)
			{
				OnMeasureStopped();
				return;
			}
			// The && short-circuits, so the face check and its warning are skipped when validation
			// fails.
			if (ValidateInput() && CheckFaceForMeasure(ResourceIds.GetInt(284301)))
			{
				RunMeasureStep(ResourceIds.GetInt(284305) != 0);
			}
		}

		private void ReadAndRecordTps()
		{

			// Read TPS Data
			double horizontalReading = 0.0, verticalReading;
			XDouble distanceReading;

			// The angles are stored and the step continues only if the read succeeds. The distance
			// reading is not used here.
			if (instrument.ReadTPSData(ResourceIds.GetInt(284309) != 0, ResourceIds.GetInt(284313) != 0, out horizontalReading, out verticalReading, out distanceReading))
			{
				
				horizontalAngle = horizontalReading;
				verticalAngle = verticalReading;
				RunMeasureStep(ResourceIds.GetInt(284317) != 0);
			}
		}

		private bool ValidateInput()
		{
			bool _returnvalue = ResourceIds.GetInt(284321) != 0;

			// In text-entry mode the input needs non-empty text and a resolved point; each failure
			// warns and refocuses the field.
			if (IsTextEntryMode)
			{
				if (((TextView)TopoPointInput.EditComponent).Text.Length == 0)
				{
					MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, MessageTexts[ResourceIds.GetInt(284325)]);
					((TextEdit)TopoPointInput.EditComponent).RequestFocus();
					_returnvalue = ResourceIds.GetInt(284329) != 0;
				}
				else if (TopoPointInput.PointSelected == null)
				{
					MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, MessageTexts[ResourceIds.GetInt(284333)]);
					((TextEdit)TopoPointInput.EditComponent).RequestFocus();
					_returnvalue = ResourceIds.GetInt(284337) != 0;
				}
			}
			else
			{
				// Check Point Name
				string _name = ((TextView)NameInput.EditComponent).Text.Trim().ToUpper();
				// An empty or invalid name is replaced with the next suggested name before the
				// warning appears.
				if (_name.Length == 0 || !MIRITIA.Core.Common.ValidNameExt(_name))
				{
					((TextView)NameInput.EditComponent).Text = SurveyContext.NextPointName();
					NameInput.EditComponent.RequestFocus();
					_returnvalue = ResourceIds.GetInt(284341) != 0;
					MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, MessageTexts[ResourceIds.GetInt(284345)]);
				}
				else if (!IsReadOnly && !IsNameLocked)
				{
					TTopoPoint _point;
					// When the name already exists, a menu opens and this method returns the
					// configured flag at once. The menu's handler continues the measurement later.
					if (SurveyContext.Survey.FindPointByName(_name, ResourceIds.GetInt(284349) != 0, ResourceIds.GetInt(284353) != 0, out _point))
					{

						string _msg = SurveyContext.NextPointNameAfter(_name);

						List<QuickAction> m_listItemOptions = new List<QuickAction>();
						m_listItemOptions.Add(new QuickAction(MessageTexts[ResourceIds.GetInt(284357)], (long)ResourceIds.GetInt(284361)));
						m_listItemOptions.Add(new QuickAction(MessageTexts[ResourceIds.GetInt(284365)], (long)ResourceIds.GetInt(284369)));
						// The third option's label includes the next free name that would be used.
						m_listItemOptions.Add(new QuickAction(MessageTexts[ResourceIds.GetInt(284373)] + StringTable.GetString2(435) + _msg, (long)ResourceIds.GetInt(284377)));

						// Overwriting ?
						Dialogs.DialogMenuList(this, MessageTexts[ResourceIds.GetInt(284381)], m_listItemOptions, ResourceIds.GetInt(284385) != 0, ResourceIds.GetInt(284389) != 0, (int)this.Resources.GetDimension(ResourceIds.GetInt(284393)), OnPointMenuItemClick);
						_returnvalue = ResourceIds.GetInt(284397) != 0;
					}
				}
			}
			return _returnvalue;
		}

		/// <summary>
		/// Dialog replies arrive after ValidateInput has returned, so the name is re-read and the
		/// point looked up again. Exceptions thrown here are caught and discarded.
		/// </summary>
		private void OnPointMenuItemClick(int _option)
		{

			try
			{
				if (_option >= ResourceIds.GetInt(284401) && _option <= ResourceIds.GetInt(284405))
				{
					string _name = ((TextView)NameInput.EditComponent).Text.Trim().ToUpper();

					TTopoPoint _point;

					if (SurveyContext.Survey.FindPointByName(_name, ResourceIds.GetInt(284409) != 0, ResourceIds.GetInt(284413) != 0, out _point))
					{
						if (_option == ResourceIds.GetInt(284417))
						{
							// The old point is marked deleted, saved and its measure removed
							// before measuring again under the same name.
							_point.Deleted = ResourceIds.GetInt(284421) != 0;
							_point.Save(SurveyContext.Database);

							SurveyContext.Survey.DeleteMeasure(_point);
							RunMeasureStep(ResourceIds.GetInt(284425) != 0);
							return;
						}

						if (_option == ResourceIds.GetInt(284429))
						{
							// KeepPointName is set before measuring resumes.
							KeepPointName = ResourceIds.GetInt(284433) != 0;
							RunMeasureStep(ResourceIds.GetInt(284437) != 0);
							return;
						}

						if (_option == ResourceIds.GetInt(284441))
						{
							string _msg = SurveyContext.NextPointNameAfter(_name);

							((TextView)NameInput.EditComponent).Text = _msg;
							// The new name goes to both the field and topoPoint, so the record
							// matches what is shown.
							topoPoint.PointName = _msg; // Update new name
							RunMeasureStep(ResourceIds.GetInt(284445) != 0);
						}
					}
				}
			}

			catch
			{

			}
		}

		/// <summary>
		/// Checks the face only when measureMode equals the configured value. In that case a face
		/// other than _mode gives one of two warnings, chosen by _mode.
		/// </summary>
		private bool CheckFaceForMeasure(int _mode)
		{
			// Check the instrument is in the correct measurement mode
			if ((int)measureMode == ResourceIds.GetInt(284449))
			{
				if (instrument.GetCurrentFace() != _mode)
				{
					if (_mode == ResourceIds.GetInt(284457))
					{
						MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, MessageTexts[ResourceIds.GetInt(284461)]);
						return ResourceIds.GetInt(284465) != 0;
					}
					else
					{
						MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, MessageTexts[ResourceIds.GetInt(284469)]);
						return ResourceIds.GetInt(284473) != 0;
					}
				}
				else
				{
					return ResourceIds.GetInt(284453) != 0;
				}
			}
			else
			{
				return ResourceIds.GetInt(284477) != 0;
			}
		}

		#endregion

		private void StartBackgroundTask(object _sender, EventArgs _e)
		{
			TPSSurveyPos.MeasureTask _task = new TPSSurveyPos.MeasureTask(this);
			// Builds the argument array for MeasureTask, which runs with this activity as its
			// owner.
			Java.Lang.Object[] _args = new Java.Lang.Object[ResourceIds.GetInt(284481)];
			_args[ResourceIds.GetInt(284485)] = "";
			_task.Execute(_args);
		}
	}
}
