/*
 * Drives the stakeout map from GPS data. A background initialization step connects the instrument
 * and caches its receiver. Position updates choose how the CAD view draws the current location. A
 * settings step copies display flags from the session's CAD configuration into the view.
 * UpdatePosition reads state held elsewhere in the class (target flag, stakeout status, offsets,
 * target point), so that state must be set before updates arrive.
 */
using System;
using System.Threading;
using Android.Hardware;
using Android.Views;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.Instruments.GPS;
using Surveying;
using XPAD.GPS;

namespace XPAD.Stakeout
{
	public partial class GPSStakeoutObject : BaseActivity, IOnBarListener, ISensorEventListener
	{
		/// <summary>
		/// Waits briefly, connects the instrument, then stores its receiver in gpsReceiver; it
		/// always returns true.
		/// </summary>
		private bool InitializeGps(WaitingDialogTaskUpdateMessage message, params Java.Lang.String[] args)
		{
			Thread.Sleep(200);
			MainActivity.AppActivity.ConnectInstrument(null, true);
			gpsReceiver = MainActivity.AppActivity.Gps;
			return true;
		}

		private void UpdateOnUiThread(bool refresh)
		{
			// Marshals the panel refresh onto the UI thread, since Android views may only be
			// changed there.
			this.RunOnUiThread(new Action(this.UpdateGpsPanels));
		}

		private void UpdatePosition(GPSPosition position, bool isValid, XYZPoint point, double heading)
		{
			// Skips all drawing while the map is not visible.
			if (this.cadView.Visibility != ViewStates.Visible)
			{
				return;
			}
			this.cadView.GPSQuality = this.gpsPanel.ControlQuality;
			// An invalid fix hides the marker, and no target shows the plain position. Otherwise
			// the position is drawn against the target, with the status choosing the
			// axis/elevation form or the plan-point form.
			if (!isValid)
			{
				this.cadView.HideCurrentPosition(ResourceIds.GetInt(243265) != 0);
			}
			else if (!this.hasTarget)
			{
				this.cadView.ShowCurrentPosition(point.X, point.Y, heading, this.isVocalEnabled, ResourceIds.GetInt(243261) != 0);
			}
			else if ((int)this.stakeoutStatus == ResourceIds.GetInt(243241))
			{
				// Both Z values must be present, since Value is read directly; for example, a Z of
				// 105.30 against a reference of 104.80 gives 0.50.
				double elevationDiff = point.Z.Value - this.referenceElevation.Value;
				// The configured distance tolerance is scaled by a resource factor.
				double tolerance = (double)(this.session.SurveyConfig.DistanceTolerance * ResourceIds.GetSingle(243253));
				this.cadView.ShowCurrentPositionToTarget(this.axisOffset, elevationDiff, ResourceIds.GetDouble(243245), this.fieldTwo, this.fieldThree, tolerance, this.isVocalEnabled);
			}
			else
			{
				double tolerance = (double)(this.session.SurveyConfig.DistanceTolerance * ResourceIds.GetSingle(243257));
				this.cadView.ShowCurrentPositionToTarget(point.X, point.Y, heading, this.currentPosition2.X, this.currentPosition2.Y, tolerance, this.isVocalEnabled);
			}
		}

		private void HidePosition()
		{
			if (this.cadView.Visibility == ViewStates.Visible)
			{
				this.cadView.HideCurrentPosition(true);
			}
		}

		public void SetCADParameters()
		{
			// CADOptions is a bit field with one bit per view flag; for example, 5 (bits 1 and 4)
			// enables the unique colour and point names only.
			this.cadView.UseUniqueColor = (((int)this.session.CadConfig.CADOptions & 1) == 1);
			if (this.cadView.UseUniqueColor)
			{
				this.cadView.UniqueColor = this.session.CadConfig.MonoColor;
			}
			this.cadView.UseLinetypes = (((int)this.session.CadConfig.CADOptions & 2) == 2);
			this.cadView.DisplayPointName = (((int)this.session.CadConfig.CADOptions & 4) == 4);
			this.cadView.DisplayPointCode = (((int)this.session.CadConfig.CADOptions & 8) == 8);
			this.cadView.DisplayPointElev = (((int)this.session.CadConfig.CADOptions & 16) == 16);
			this.cadView.DisplayPointSymbol = (((int)this.session.CadConfig.CADOptions & 32) == 32);
			this.cadView.DisplayPointDescription = (((int)this.session.CadConfig.CADOptions & 64) == 64);
			// Bit 128 doubles the line width; otherwise the width stays at factor 1.
			if (((int)this.session.CadConfig.CADOptions & 128) == 128)
			{
				this.cadView.LineWidthFactor = 2;
			}
			else
			{
				this.cadView.LineWidthFactor = 1;
			}
			this.cadView.HQDrawing = (((int)this.session.CadConfig.CADOptions & 256) == 256);
			this.cadView.ZoomAllRecalcExtView = true;
		}

		private void OnFinishRequested(object sender, EventArgs e)
		{
			this.Finish();
		}
	}
}
