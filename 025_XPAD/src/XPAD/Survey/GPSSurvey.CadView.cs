/*
 * Links the survey activity's CAD view to the survey context and its linework controller. It
 * copies the CAD option flags into view settings, and on every refresh it redraws the survey
 * drawing, the machine, the current linework and the remote positions. It also turns a tap on the
 * drawing into a point or line selection. A tapped point either feeds the active linework mode or,
 * when no mode applies, offers to copy its name into the point name field. The field endPoint
 * carries the tapped point from a yes/no dialog to its callback, which clears it.
 */
#region Using Directives
using System;
using System.Drawing;
using System.IO;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using Android.Media;
using Android.Bluetooth;
using Android.Provider;

using File = Java.IO.File;
using Android.Support.V4.App;
using Android.Hardware;
using Android.Content.PM;

using MIRITIA.Cad;
using MIRITIA.Core;
using MIRITIA.GMaps;
using MIRITIA.Instruments;
using XPAD.SmartPole;

using static MIRITIA.Components.UI.ToolBar;
using static MIRITIA.Messages;

using MIRITIA.Monitor;
using MIRITIA.Components.UI;

using Surveying;

#endregion

namespace XPAD.Survey
{
	public partial class GPSSurvey : BaseActivity,
		IOnBarListener,
		ISensorEventListener
	{
		private void UpdateCurrentPositionVisibility()
		{
			// update current position
			cadView.HideCurrentPosition(surveyContext.LinesworkController.PrevDrawingPoint == null);
		}

		public void SetCADParameters()
		{
			// Each flag is tested by masking CADOptions, so every setting is recomputed from the
			// same bit set on each call.
			cadView.UseUniqueColor = ((surveyContext.CadConfig.CADOptions & CAD_OPTIONS.UNIQUE_COLOR) == CAD_OPTIONS.UNIQUE_COLOR);

			if (cadView.UseUniqueColor)
			{
				// MonoColor is copied only when unique colour is on; otherwise UniqueColor keeps
				// whatever value it already had.
				cadView.UniqueColor = surveyContext.CadConfig.MonoColor;
			};
			cadView.UseLinetypes = ((surveyContext.CadConfig.CADOptions & CAD_OPTIONS.LINE_TYPES) == CAD_OPTIONS.LINE_TYPES);
			cadView.DisplayPointName = ((surveyContext.CadConfig.CADOptions & CAD_OPTIONS.SHOW_NAME) == CAD_OPTIONS.SHOW_NAME);
			cadView.DisplayPointCode = ((surveyContext.CadConfig.CADOptions & CAD_OPTIONS.SHOW_CODE) == CAD_OPTIONS.SHOW_CODE);
			cadView.DisplayPointElev = ((surveyContext.CadConfig.CADOptions & CAD_OPTIONS.SHOW_ELEVATION) == CAD_OPTIONS.SHOW_ELEVATION);
			cadView.DisplayPointSymbol = ((surveyContext.CadConfig.CADOptions & CAD_OPTIONS.SHOW_POINTS) == CAD_OPTIONS.SHOW_POINTS);
			cadView.DisplayXLivePoints = ((surveyContext.CadConfig.CADOptions & CAD_OPTIONS.USE_XLIVE_BAT) == CAD_OPTIONS.USE_XLIVE_BAT);
			cadView.DisplayPointDescription = ((surveyContext.CadConfig.CADOptions & CAD_OPTIONS.SHOW_DESCRIPTION) == CAD_OPTIONS.SHOW_DESCRIPTION);

			// LINEWIDTH_THIN selects a factor of 1; without it, lines get a factor of 3.
			if ((surveyContext.CadConfig.CADOptions & CAD_OPTIONS.LINEWIDTH_THIN) == CAD_OPTIONS.LINEWIDTH_THIN)
			{
				cadView.LineWidthFactor = 1;
			}
			else
			{
				cadView.LineWidthFactor = 3;
			}
			cadView.HQDrawing =
			((surveyContext.CadConfig.CADOptions & CAD_OPTIONS.HIGH_QUALITY) == CAD_OPTIONS.HIGH_QUALITY);
			// The CAD option of the drawing's extents: when set, zoom-all recalculates them.
			cadView.ZoomAllRecalcExtView =
				(surveyContext.CadConfig.CADOptions & CAD_OPTIONS.CAD_CHANGE_EXTENSIONS) != 0;
		}
		private void OnCancelRequested(object sender, EventArgs e)
		{
			FinishSurvey();
		}
		private void OnCadViewRefreshed(object sender, EventArgs e)
		{
			// Drawing happens in this order: the survey drawing, the machine, the current
			// linework, then the remote positions.
			surveyContext.DrawSurveyDrawing(cadView);
			surveyContext.DrawMachine(cadView);

			surveyContext.LinesworkController.DrawCurrentLineWork();

			DrawRemotePositions();

			// Each completed refresh clears isSensorActive.
			isSensorActive = false;
		}
		private void OnUnusedEvent(object sender, EventArgs e)
		{
		}
		private void OnZoomInClicked(object sender, EventArgs e)
		{
			// Zoom buttons are shown only while the CAD view is visible, but the switch to the map
			// happens in either case.
			if (cadView.Visibility == ViewStates.Visible)
			{
				cadView.ShowZoomButtons();
			}
			SwitchToMap();

		}
		private void OnZoomOutClicked(object sender, EventArgs e)
		{
			if (cadView.Visibility == ViewStates.Visible)
			{
				cadView.ShowZoomButtons();
			}
			SwitchToCad();
		}

		private void OnAutoZoomClicked(object sender, EventArgs eventArgs)
		{
			// Each click flips autoFollow, and the icon is set to match. The map viewer, if one
			// exists, gets the same value.
			autoFollow = !autoFollow;
			if (autoFollow)
				autoZoomImage.SetImageResource(MIRITIACad.Resource.Drawable.ic_autozoomPressed);
			else
				autoZoomImage.SetImageResource(MIRITIACad.Resource.Drawable.ic_autozoom);

			if (mapViewer != null)
				mapViewer.AutoFollow = autoFollow;


		}

		/*
		 * Code for the controller
		 */

		private void CountTopoPoints(bool onlyVisible, out int count)
		{
			// With onlyVisible set, only the points in the CAD view's current view are counted;
			// otherwise all the survey's points.
			if (onlyVisible)
			{
				surveyContext.CountTopoPointsInView(cadView.GetCurrentView(), out count);
				return;
			}

			surveyContext.CountTopoPoints(out count);
		}
		private bool GetLinetype(short linetype, ref float[] pattern)
		{
			// Returns false when the linetype table has no entry for linetype, leaving pattern unchanged.
			var cc = surveyContext.LineTypes[linetype];
			if (cc != null)
			{
				pattern = cc.Metrics;
				return true;
			}
			else
			{
				return false;
			}
		}
		private void OpenCadEditor()
		{
			// Lines are processed before the CAD editor opens; its result comes back under
			// cadRequestCode.
			surveyContext.Survey.ProcessLines();
			var intent = new Intent(this, typeof(XPAD.CAD.XCad4DActivity));
			this.StartActivityForResult(intent, cadRequestCode);
		}
		private void SelectEntityAt(double X, double Y)
		{
			// The pick tolerance is 10 dp, turned into pixels and then into drawing units. If that
			// gives 0.5, a tap at (100, 200) yields a box from 99.5 to 100.5 in X and from 199.5
			// to 200.5 in Y.
			double dif = cadView.Pixel2Drawing(cadView.DpToPixel(10));

			RectangleD pickBox;
			pickBox.X1 = X - dif;
			pickBox.Y1 = Y - dif;
			pickBox.X2 = X + dif;
			pickBox.Y2 = Y + dif;
			// Entity types 0 and 1 are requested, which the checks below treat as lines and
			// points.
			int[] entities = { 0, 1 };
			var objs = new List<CadEntity>();
			surveyContext.SelectEntities(false, false, false, entities, pickBox, MIRITIA.Cad.SelectionType.stWindowFull, cadView, objs);

			// Only a single hit acts; no hits or several hits leave the selection unchanged.
			if (objs.Count == 1)
			{
				var obj = objs[0];

				if (obj.EntityType() == 1) // select top point
				{
					HandlePointSelected((TTopoPoint)objs[0]);
					return;
				}

				if (obj.EntityType() == 0) // select line
				{
					var line = (PolylineEntity)objs[0];

					// Lines that save their vertices separately are not handled here.
					if (line.SavesVerticesSeparately == false)
					{
						// find linework
						var lw = surveyContext.LinesworkController.FindLinework(line);
						if (lw != null)
						{
							// The handler is detached while the code text is set and the linework
							// is made current, then reattached, so those changes do not pass
							// through OnSurveyCodeClicked.
							codesInput.OnSelectedSurveyCode -= OnSurveyCodeClicked;
							codesInput.EditComponent.Text = lw.Code;

							surveyContext.LinesworkController.SetCurrentLineWork(lw);

							codesInput.OnSelectedSurveyCode += OnSurveyCodeClicked;

						}
						else
						{
							// When no linework matches, the user is asked to confirm. The line is
							// passed along so OnLineworkConfirmed can save it and register it as a
							// new linework.
							MIRITIA.Messages.MessageInformationYesNo(this, labels[ResourceIds.GetInt(144637)],
							labels[ResourceIds.GetInt(144649)] + Common.CR + StringTable.GetString2(2192) + line.ExtraValue.ToString() +
							StringTable.GetString2(435) + line.Label + Common.CRCR +
							labels[ResourceIds.GetInt(144681)], OnLineworkConfirmed, line);

						}
					}
				}
			}
		}
		private void HandlePointSelected(TTopoPoint pt)
		{
			LineworkType type = surveyContext.LinesworkController.Type;
			var lw = surveyContext.LinesworkController.CurrentLineWork;
			if (type != LineworkType.None)
			{
				// ShowLineworkCode is true only while the point's code is written into the code
				// field.
				ShowLineworkCode = true;
				codesInput.EditComponent.Text = pt.PointCode;
				ShowLineworkCode = false;
			}

			// select start point
			if (surveyContext.LinesworkController.SelectStartPoint == true)
			{
				// When closing on the start point is configured, SelectStartPoint becomes false
				// after this point is added; otherwise it stays true for the next tap.
				surveyContext.LinesworkController.SetDrawingCommand(type);

				surveyContext.LinesworkController.AddPoint(pt, surveyContext.CadConfig.CloseLinesworkOnStartPoint == true);
				surveyContext.LinesworkController.UpdateDrawing(pt);

				surveyContext.LinesworkController.SelectStartPoint = (surveyContext.CadConfig.CloseLinesworkOnStartPoint == false);
				return;
			}

			// not start point
			bool result = (type == LineworkType.LINEWORK ||
				type == LineworkType.PERIMETER ||
				type == LineworkType.ISLAND_INNER_LIMIT ||
				type == LineworkType.ISLAND_OUTER_LIMIT ||
				type == LineworkType.INTERRUPTED ||
				type == LineworkType.AXIS);

			// In AXIS mode the point is only added after the user confirms, through
			// OnAddPointConfirmed, which reads endPoint.
			if (type == LineworkType.AXIS)
			{
				endPoint = pt;

				surveyContext.LinesworkController.SetCurrentLineWork(lw);
				MIRITIA.Messages.MessageInformationYesNo(this,
					labels[ResourceIds.GetInt(144741)] + StringTable.GetString2(435) + lw.Code,
					labels[ResourceIds.GetInt(144753)] + Common.CRCR +
					labels[ResourceIds.GetInt(144765)] + StringTable.GetString2(435) + pt.PointName, OnAddPointConfirmed);
				return;
			}

			if (result == true)
			{
				if (type == LineworkType.LINEWORK)
				{
					surveyContext.LinesworkController.SetDrawingCommand(type);

					surveyContext.LinesworkController.AddPoint(pt, surveyContext.CadConfig.CloseLinesworkOnStartPoint == true);
				}
				else
				{
					// For non-LINEWORK modes, the command is reset to None and issued again before
					// the drawing is updated with pt.
					surveyContext.LinesworkController.SetDrawingCommand(LineworkType.None);
					surveyContext.LinesworkController.SetDrawingCommand(type);
					surveyContext.LinesworkController.UpdateDrawing(pt);
				}

				// In both drawing branches, the tapped point's position is passed to the smart
				// pole manager.
				MainActivity.AppActivity.SmartPoleManager.PointPosition = pt.PointPosition;
			}
			else
			{
				// With no drawing mode active, the user is offered to measure the tapped point;
				// MeasureSelectedPoint handles the answer.
				endPoint = pt;

				MIRITIA.Messages.MessageInformationYesNo(this, "",
				labels[ResourceIds.GetInt(144797)] + Common.CRCR +
				labels[ResourceIds.GetInt(144809)] + StringTable.GetString2(435) + pt.PointName, MeasureSelectedPoint);
			}
		}
		public void MeasureSelectedPoint(DialogButton button)
		{
			// Only Yes copies the name. endPoint is cleared on any answer, so a later dialog
			// cannot reuse a stale point.
			if (button == DialogButton.Yes)
			{
				if (endPoint != null)
				{
					pointNameInput.EditComponent.Text = endPoint.PointName;
				}
			}
			endPoint = null;

		}

		//-----------------------------------------------------------
		// callback definion
		private void OnAddPointConfirmed(DialogButton button)
		{
			if (button == DialogButton.Yes && endPoint != null)
			{
				surveyContext.LinesworkController.AddPoint(endPoint, surveyContext.CadConfig.CloseLinesworkOnStartPoint == true);
			}
			endPoint = null;
		}
		private void OnLineworkConfirmed(DialogButton button, object par)
		{
			if (button == DialogButton.Yes)
			{
				var cc = (PolylineEntity)par;
				if (cc != null)
				{
					// The line gets its spline-fit flag from config and is saved to the database.
					// It is then registered as linework, made current and drawn.
					cc.IsSplineFit = surveyContext.CadConfig.EditGisPointsAsLocale;
					cc.Save(surveyContext.Database);

					var new_lw = surveyContext.LinesworkController.AddLineWork(cc);
					surveyContext.LinesworkController.UpdateLastPoint(new_lw);
					surveyContext.LinesworkController.SetCurrentLineWork(new_lw);
					surveyContext.LinesworkController.DrawCurrentLineWork();

				}
			}
		}

		private void UpdateBubbleMargin()
		{
			RelativeLayout.LayoutParams layoutParams = (RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
			// The bubble's right margin is reset to 15 dp, converted to pixels for this device.
			layoutParams.RightMargin = MIRITIA.Core.Graphics.DPToPixel(this, 15);
			bubbleView.LayoutParameters = layoutParams;
		}

	}

}
