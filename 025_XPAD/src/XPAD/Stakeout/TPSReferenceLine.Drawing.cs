/*
 * Sets up and draws the CAD view of a total-station stakeout screen, and opens its dialogs for
 * target, target height, EDM mode and instrument setup. SetCADParameters copies the session's CAD
 * option flags onto cadView. OnDrawStakeout may first draw the session drawing, then the staked
 * point, line or arc, and finally the reference point; it ends by clearing the stored horizontal
 * angle and bearing. Dialog screens start with StartActivityForResult using request codes 10 to
 * 13. An EDM mode choice is sent to the instrument, and the panel is then synced from the
 * instrument profile.
 */
using System;

using MIRITIA.Cad;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using MIRITIA.Instruments.TPS;
using static MIRITIA.Messages;
using Surveying;

using Android.App;
using Android.Bluetooth;
using Android.Content;
using Android.Hardware;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;

namespace XPAD.Stakeout
{
	// ==================================================================================
	// === TPS reference line stakeout panel   ===
	// ==================================================================================
	
	public partial class TPSReferenceLine: BaseActivity, IOnBarListener, ISensorEventListener
	{
		// =========================== 
		public void SetCADParameters()
		{
			// Each display option is on only when all bits of its CADOptions flag are set in the
			// session mask.
			cadView.UseUniqueColor		= (session.CadConfig.CADOptions & XPAD.CAD.CADOptions.UniqueColor) == XPAD.CAD.CADOptions.UniqueColor;
			// UniqueColor is assigned only when the option is on, so turning the option off leaves
			// the previous color in place.
			if (cadView.UseUniqueColor) cadView.UniqueColor = session.CadConfig.MonoColor;
			cadView.UseLinetypes		= (session.CadConfig.CADOptions & XPAD.CAD.CADOptions.LineTypes) == XPAD.CAD.CADOptions.LineTypes;
			cadView.DisplayPointName	= (session.CadConfig.CADOptions & XPAD.CAD.CADOptions.ShowPointName) == XPAD.CAD.CADOptions.ShowPointName;
			cadView.DisplayPointCode	= (session.CadConfig.CADOptions & XPAD.CAD.CADOptions.ShowCode) == XPAD.CAD.CADOptions.ShowCode;
			cadView.DisplayPointElev	= (session.CadConfig.CADOptions & XPAD.CAD.CADOptions.ShowHeight) == XPAD.CAD.CADOptions.ShowHeight;
			cadView.DisplayPointSymbol = (session.CadConfig.CADOptions & XPAD.CAD.CADOptions.ShowSymbol) == XPAD.CAD.CADOptions.ShowSymbol;
			cadView.DisplayPointDescription= (session.CadConfig.CADOptions & XPAD.CAD.CADOptions.ShowDescription) == XPAD.CAD.CADOptions.ShowDescription;
			// With AllLinesOneWidth the factor is 3, otherwise 20.
			if ((session.CadConfig.CADOptions & XPAD.CAD.CADOptions.AllLinesOneWidth) == XPAD.CAD.CADOptions.AllLinesOneWidth)
				cadView.LineWidthFactor= 3;
			else
				cadView.LineWidthFactor= 20;
			cadView.HQDrawing		= (session.CadConfig.CADOptions & XPAD.CAD.CADOptions.QualityMode) == XPAD.CAD.CADOptions.QualityMode;
			cadView.ZoomAllRecalcExtView = true;
		}

		// =========================== 
		void OnCancelClicked(object sender, EventArgs e)
		{
			this.Finish();
		}

		// =========================== 
		void OnDrawStakeout(object sender, EventArgs e)
		{
			if (session.SurveyConfig.DisplayDrawing)
				session.DrawDrawing(cadView);
			if (stakeoutType == ObjectStakeoutType.ostPoint)
			{
				// The object's own color index is saved, it is drawn with index 5, and the saved
				// index is put back so the override lasts only for this draw.
				short color = objectDrawer.ColorIndex;
				objectDrawer.ColorIndex = 5;
				bool j = objectDrawer.DrawWithLayer(session, cadView, DrawingMode.cdmNormal);
				objectDrawer.ColorIndex = color;
			}
			else if (stakeoutType == ObjectStakeoutType.ostLine)
			{
				double v1, v2, v3, r1, r2;
				// pixDim is the view width converted to drawing units. The guide line below
				// extends pixDim times (v1, v2) on each side of the reference point, so its length
				// follows the current zoom.
				double pixDim = cadView.Pixel2Drawing(cadView.Width);
				MIRITIA.Core.Maths.Versore(firstPoint, endPoint, out v1, out v2, out v3, out r1, out r2);
				if (this.drawPoint && stakeoutMode == ObjectStakeoutMode.stPoint)
				{
					// Guide along the line's direction through the reference point (the foot of the
					// position, which may lie beyond the ends), drawn only when staking a point on it.
					bool a = cadView.DrawLine(referencePoint.X - v1 * pixDim, referencePoint.Y - v2 * pixDim, 0.0, referencePoint.X + v1 * pixDim, referencePoint.Y + v2 * pixDim, 0.0,  0, 4, 0, 0.0f, DrawingMode.cdmNormal);
				}
				// The staked segment is drawn with a direction marker from firstPoint to endPoint.
				bool b = cadView.DrawLineWithDirection(firstPoint.X, firstPoint.Y, 0.0, endPoint.X, endPoint.Y, 0.0, 0, 5, 0, 0.0f, DrawingMode.cdmNormal);
			}
			else if (stakeoutType == ObjectStakeoutType.ostArc)
			{
				// The arc is drawn twice: a plain arc with the inverted clockwise flag, then a
				// directional arc with isClockwiseArc as stored.
				bool c = cadView.DrawArc(arcCenter.X, arcCenter.Y, 0.0, arcRadius, arcStartAngle, arcEndAngle, !isClockwiseArc, 0, 5, 1, 0.0f, DrawingMode.cdmNormal);
				bool d = cadView.DrawArcWithDirection(arcCenter.X, arcCenter.Y, 0.0, arcRadius, arcStartAngle, arcEndAngle, isClockwiseArc, 0, 5, 1, 0.0f, DrawingMode.cdmNormal);
			}
			if (this.drawPoint)
			{
				short penId = 0;
				bool b = cadView.DrawTopoPoint(referencePoint.X, referencePoint.Y, referencePoint.Z.Value, "", "", referencePoint.Z, 2, 0, 0, 0, DrawingMode.cdmNormal, TopoPointType.cptSquare, false, ref penId, null);
				// The target position is overlaid only while EDM measuring is active.
				if (isEdmActive)
					ShowTargetPosition(false);
			}
			// After every redraw, the last horizontal angle and the bearing are marked as having
			// no value.
			lastHA.IsValue = false;
			lastHA.Value = 0.0;
			bearingValue.IsValue = false;
			bearingValue.Value = 0.0;
		}

		// =========================== 
		void DrawStationPoint(object sender, EventArgs e)
		{
			short penId = 0;
			// In free-station setup no station point is drawn, since StationPos is not used in
			// that mode.
			if (session.TpsConfig.SetupMode != XPAD.Document.TPSSetupMode.FreeStation)
				cadView.DrawTopoPoint(session.TpsConfig.StationPos.X, session.TpsConfig.StationPos.Y, session.TpsConfig.StationPos.Z.Value, "", "", session.TpsConfig.StationPos.Z, 3, 0, 0, 0, DrawingMode.cdmNormal, TopoPointType.cptTPSStation, false, ref penId, null);
		}

		// =========================== 
		void OnZoomButtonsRequested(object sender, EventArgs e)
		{
			cadView.ShowZoomButtons();
			this.InitializeMapView();
		}

		private void OnCountTopoPoints(bool bCurrentView, out int count)
		{
			// Counts either only the points inside the current view extent or every topo point in
			// the session.
			if (bCurrentView)
				session.CountTopoPointsInView(cadView.GetCurrentView(), out count);
			else
				session.CountTopoPoints(out count);
		}

		/// <summary>
		/// Throws if Linetypes has no entry for the index; a null entry returns false and leaves
		/// metrics untouched.
		/// </summary>
		private bool GetLinetype(short index, ref float[] metrics)
		{
			LayerInfo linetype = session.Linetypes[index];
			if (linetype != null)
			{
				metrics = linetype.Metrics;
				return true;
			}
			return false;
		}

		private void SetBubbleRightMarginDp()
		{
			RelativeLayout.LayoutParams lp = (RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
			// 50 dp is converted to device pixels. The params object is assigned back so the view
			// applies the changed margin; ResetBubbleRightMargin does the same with 0.
			lp.RightMargin = MIRITIA.Core.Graphics.DPToPixel(this, 50);
			bubbleView.LayoutParameters = lp;
		}

		private void ResetBubbleRightMargin()
		{
			RelativeLayout.LayoutParams lp = (RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
			lp.RightMargin = 0;
			bubbleView.LayoutParameters = lp;
		}

		private void RefreshOnUiThread()
		{
			// UpdateTargetLabels touches widgets, so it is posted to the UI thread; RequestRefresh
			// takes this same route.
			this.RunOnUiThread(new System.Action(UpdateTargetLabels));
		}

		void OpenSelectTarget(object sender, EventArgs e)
		{
			Intent i = new Intent(this, typeof(XPAD.TPS.TPSSelectTarget));
			// The target screen is opened with Measure set to false under request code 10.
			i.PutExtra("Measure", false);
			this.StartActivityForResult(i, 10);
		}

		private void OpenTargetHeightEdit(object sender, EventArgs e)
		{
			// The editor is created once with the session's decimal digits and distance units and
			// then reused. Its value is reloaded from the profile every time it opens.
			if (distanceEdit == null)
			{
				distanceEdit = new DistanceEdit(this);
				distanceEdit.DecDigits = (int)session.LineStore.Precision.DecDigits;
				distanceEdit.DistanceType = session.LineStore.DistanceUnits2.DistType;
				distanceEdit.StepIncrease = 0.001;
			}
			distanceEdit.Value = instrument.TPSProfile.TargetHeight;
			// The keyboard dialog is given its title and editor before the activity starts; its
			// result returns under request code 11.
			BaseDlgKeyboardActivity.SetDlgKeyboard(labelTexts[50], distanceEdit);
			Intent i = new Intent(this, typeof(BaseDlgKeyboardActivity));
			this.StartActivityForResult(i, 11);
		}

		private void RequestRefresh()
		{
			RefreshOnUiThread();
		}

		private float GetTargetHeight()
		{
			return instrument.TPSProfile.TargetHeight;
		}

		void ShowEdmModeChoice(object sender, EventArgs e)
		{
			string[] values = new string[3];
			values[0] = labelTexts[53];
			values[1] = labelTexts[54];
			values[2] = labelTexts[55];
			int def;
			// The preselected index follows the list order: linearAVG is 0, linear is 1, and any
			// other mode is 2.
			if (instrument.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.linearAVG)
				def = 0;
			else if (instrument.TPSProfile.TPSSettings.EDMMode == TPSEDMMode.linear)
				def = 1;
			else
				def = 2;
			MIRITIA.Messages.MessageSingleChoiceList(this, DialogButton.Ok | DialogButton.Cancel, labelTexts[52], values, def, new MessagePromptListProc(OnEdmModeChosen));
		}

		private void OnEdmModeChosen(DialogButton pressedButton, int selIndex)
		{
			// Any button except Cancel applies the choice. An index outside 0 to 2 changes no
			// mode, but the panel is still synced.
			if (pressedButton != DialogButton.Cancel)
			{
				if (selIndex == 0)
					instrument.SetEDMMode(TPSEDMMode.linearAVG);
				else if (selIndex == 1)
					instrument.SetEDMMode(TPSEDMMode.linear);
				else if (selIndex == 2)
					instrument.SetEDMMode(TPSEDMMode.linearPREC);
				SyncPanelEdmMode();
			}
		}

		private void SyncPanelEdmMode()
		{
			// The panel reads the mode back from the instrument profile rather than from the
			// selected index.
			tpsPanel.SetEDMMode(instrument.TPSProfile.TPSSettings.EDMMode);
		}

		private void  OpenInstrumentSetup(object sender, EventArgs e)
		{
			// Motorized instruments open the robotic setup under request code 12. All others open
			// the mechanical setup under code 13.
			if (instrument.IsMotorized)
			{
				Intent i = new Intent(this, typeof(XPAD.TPS.TPSRoboticSetup));
				this.StartActivityForResult(i, 12);
			}
			else
			{
				Intent i = new Intent(this, typeof(XPAD.TPS.TPSMechanicalSetup));
				this.StartActivityForResult(i, 13);

			}
		}

		private void UpdatePanelSetupInfo()
		{
			// The panel shows the station name and instrument height taken from the session TPS
			// configuration.
			tpsPanel.SetTPSSetupInfo(session.TpsConfig.StationName, session.TpsConfig.InstrumHeight);
		}

	}
}
