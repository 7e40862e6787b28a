/*
 * Event handlers and helpers for the CAD activity's canvas, 3D viewer and map viewer, sharing the
 * fields selectedEntity, selectedTopoPoint, finishRequested and RefreshTimer. Survey updates,
 * drawing refreshes and regenerations redraw the current selection highlights, the osnap marker
 * and the TPS station point. A canvas tap clears the previous selection, then picks entities in a
 * small square around the tap and switches the toolbar buttons by entity type. The quick-action
 * bar, the GPS toggle and the back button change state through the same fields.
 */
using Android.Views;
using Android.Widget;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using Surveying;
using System;
using System.Collections.Generic;
using XPAD.Survey;

namespace XPAD.CAD
{
	public partial class XCad4DActivity : BaseActivity, ToolBar.IOnBarListener, QuickActionWidget.IOnQuickActionClickListener
	{
		#region Event Handlers
		void ShowQuickActions(object sender, EventArgs e)
		{
			// The bar opens only when the canvas, 3D viewer or map viewer is visible; the canvas
			// is tested first, so it wins when more than one is visible.
			if((cadView.Visibility == ViewStates.Visible) || (viewer3D != null && viewer3D.Visibility == ViewStates.Visible) || (mapViewer != null &&
				mapViewer.Visibility == ViewStates.Visible))
			{
				QuickAction ZoomIn = null, ZoomOut = null;
				if (cadView.Visibility == ViewStates.Visible)
				{
					// On the canvas, the zoom buttons are shown and the running CAD operation is
					// aborted before the bar appears.
					cadView.ShowZoomButtons();
					cadView.Abort();
					ZoomIn = new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(132858)), buttonLabels[ResourceIds.GetInt(132862)], ResourceIds.GetInt(132866));
					ZoomOut = new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(132870)), buttonLabels[ResourceIds.GetInt(132874)], ResourceIds.GetInt(132878));
				}
				else
				{
					if (viewer3D != null && viewer3D.Visibility == ViewStates.Visible)
					{
						ZoomIn = new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(132882)), buttonLabels[ResourceIds.GetInt(132886)], ResourceIds.GetInt(132890));
						ZoomOut = new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(132894)), buttonLabels[ResourceIds.GetInt(132898)], ResourceIds.GetInt(132902));
					}
					else if (mapViewer != null && mapViewer.Visibility == ViewStates.Visible)
					{
						ZoomIn = new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(132906)), buttonLabels[ResourceIds.GetInt(132910)], ResourceIds.GetInt(132914));
						ZoomOut = new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(132918)), buttonLabels[ResourceIds.GetInt(132922)], ResourceIds.GetInt(132926));
					}
				}
				// The capture action is created for every view but added to the bar only when the
				// device reports a camera.
				QuickAction CaptureScreenCoordinates = new QuickAction(Resources.GetDrawable(ResourceIds.GetInt(132930)), buttonLabels[ResourceIds.GetInt(132934)], ResourceIds.GetInt(132938));
				QuickActionBar bar = new QuickActionBar(this);
				if (ZoomIn != null)
				{
					bar.AddQuickAction(ZoomIn);
				}
				bar.AddQuickAction(ZoomOut);
				if(MIRITIA.Core.Utils.HasCamera(this))
				{
						bar.AddQuickAction(CaptureScreenCoordinates);
				}
				bar.Show((ImageView)sender);
				// The click listener is attached after Show, so clicks route back to this
				// activity's quick-action handler.
				bar.SetOnQuickActionClickListener(this);
			}
		}

		void OnGpsToggleClick(object sender, EventArgs e)
		{
			// A running refresh timer is treated as a live GPS connection, so the click
			// disconnects; a missing or stopped timer means connect.
			if(RefreshTimer != null)
			{
				if(RefreshTimer.Enabled)
				{
					DisconnectGPS();
					return;
				}
			}
			ConnectGPS();
		}

		void OnBackClick(object sender, EventArgs e)
		{
			// While finishRequested is set, Back aborts the current CAD operation and resets the
			// flag instead of closing the activity.
			if(finishRequested)
			{
				cadView.Abort();
				finishRequested = ResourceIds.GetInt(132942) != 0;
				return;
			}
			Finish();
		}

		void OnSurveyUpdate(object sender, EventArgs e)
		{
			// After the survey action updates the canvas, the selected entity and topo point are
			// drawn again so their highlights stay on top.
			surveyContext.DoAction(cadView, ResourceIds.GetInt(132946) != 0);
			if(selectedEntity != null)
			{
				selectedEntity.DrawWithLayer(surveyContext, cadView, (DrawingMode)ResourceIds.GetInt(132950));
			}
			if(selectedTopoPoint != null)
			{
				selectedTopoPoint.DrawWithLayer(surveyContext, cadView, (DrawingMode)ResourceIds.GetInt(132954));
			}
			if(IsSelectionActive)
			{
				// The osnap marker is redrawn at SelectedPoint only while a selection is active.
				cadView.DrawOsnapSymbol((OsnapType)ResourceIds.GetInt(132958), SelectedPoint.X, SelectedPoint.Y, ResourceIds.GetDouble(132962),
					ResourceIds.GetInt(132970), ResourceIds.GetInt(132974) != 0);
			}
			// ExternalTaskRegen lets another task add its own drawing after this redraw; it is
			// skipped when nothing is registered.
			if(ExternalTaskRegen != null)
			{
				ExternalTaskRegen();
			}
			lastHorizontalAngle.IsValue = ResourceIds.GetInt(132978) != 0;
		}

		/// <summary>
		/// Like OnSurveyUpdate but without the survey action or the topo point redraw: it restores
		/// the osnap marker, the selected entity and the external overlay.
		/// </summary>
		void OnDrawingRefresh(object sender, EventArgs e)
		{
			if(IsSelectionActive)
			{
				cadView.DrawOsnapSymbol((OsnapType)ResourceIds.GetInt(132982), SelectedPoint.X, SelectedPoint.Y, ResourceIds.GetDouble(132986),
					ResourceIds.GetInt(132994), ResourceIds.GetInt(132998) != 0);
			}
			if(selectedEntity != null)
			{
				selectedEntity.DrawWithLayer(surveyContext, cadView, (DrawingMode)ResourceIds.GetInt(133002));
			}
			if(ExternalTaskRegen != null)
			{
				ExternalTaskRegen();
			}
		}

		void OnAfterRegen(object sender, EventArgs ev)
		{
			DrawStationPoint();
		}
		#endregion

		#region Methods
		/// <summary>
		/// The station marker is drawn only with a TPS instrument, a running refresh timer, a
		/// finished session setup and a setup mode other than the looked-up value.
		/// </summary>
		private void DrawStationPoint()
		{
			if(tpsInstrument != null && RefreshTimer != null)
			{
				if(RefreshTimer.Enabled && surveyContext.TpsConfig.SessionSetupDone &&
					(int)surveyContext.TpsConfig.SetupMode != ResourceIds.GetInt(133006))
				{
                    // iDepth is passed by reference, so DrawTopoPoint may change it.
                    short iDepth = (short)ResourceIds.GetInt(133010);
                    cadView.DrawTopoPoint(surveyContext.TpsConfig.StationPos.X, surveyContext.TpsConfig.StationPos.Y,
						surveyContext.TpsConfig.StationPos.Z.Value, "", "", surveyContext.TpsConfig.StationPos.Z,
                        (short)ResourceIds.GetInt(133014), (short)ResourceIds.GetInt(133018), (short)ResourceIds.GetInt(133022), (short)ResourceIds.GetInt(133026),
						(DrawingMode)ResourceIds.GetInt(133030), (TopoPointType)ResourceIds.GetInt(133034), ResourceIds.GetInt(133038) != 0,
                        ref iDepth, null);
				}
			}
		}

        private void CountTopoPoints(bool bOnlyVisible, out int iCountTopoPoints)
        {
			// bOnlyVisible limits the count to the current view; otherwise every topo point is
			// counted.
			if(bOnlyVisible)
			{
				surveyContext.CountTopoPointsInView(cadView.GetCurrentView(), out iCountTopoPoints);
			}
            else
            {
				surveyContext.CountTopoPoints(out iCountTopoPoints);
			}
		}

        void HandleCanvasTap(double x, double y)
        {
			// Taps are ignored while finishRequested is set, so selection cannot change during a
			// pending operation.
			if(!finishRequested)
			{
				// The previous topo point and entity selections are cleared and redrawn before the
				// new hit test; text entities are drawn twice, once in each of two modes.
				if(selectedTopoPoint != null && selectedTopoPoint.IsEnabled)
				{
					selectedTopoPoint.IsEnabled = ResourceIds.GetInt(133042) != 0;
					selectedTopoPoint.DrawWithLayer(surveyContext, cadView, (DrawingMode)ResourceIds.GetInt(133046));
					selectedTopoPoint = null;
				}
				if(selectedEntity != null && selectedEntity.IsEnabled)
				{
					selectedEntity.IsEnabled = ResourceIds.GetInt(133050) != 0;
					cadView.ResetSelection();
					if(selectedEntity is TextEntity)
					{
						selectedEntity.DrawWithLayer(surveyContext, cadView, (DrawingMode)ResourceIds.GetInt(133054));
						selectedEntity.DrawWithLayer(surveyContext, cadView, (DrawingMode)ResourceIds.GetInt(133058));
					}
					selectedEntity = null;
				}
				cadView.Repaint();
				lastPoint.X = x;
				lastPoint.Y = y;
				// The pick tolerance is a fixed dp size converted to pixels and then to drawing
				// units. For example, with delta 0.5 a tap at (10, 20) searches the square (9.5,
				// 19.5) to (10.5, 20.5).
				double delta = cadView.Pixel2Drawing(cadView.DpToPixel(ResourceIds.GetSingle(133062)));
				RectangleD r;
				r.X1 = x - delta;
				r.Y1 = y - delta;
				r.X2 = x + delta;
				r.Y2 = y + delta;
				int[] selectionid = new int[ResourceIds.GetInt(133066)];
				// The selection id array is filled from a stored table and passed unchanged to
				// SelectEntities.
				ResourceIds.InitializeArray(selectionid, 133070);
				List<CadEntity> list = new List<CadEntity>();
				surveyContext.SelectEntities(ResourceIds.GetInt(133111) != 0, ResourceIds.GetInt(133115) != 0, ResourceIds.GetInt(133119) != 0, selectionid, r,
					(SelectionType)ResourceIds.GetInt(133123), cadView, list);
				// When the hit count matches the looked-up count, one entity is selected and its
				// type chooses the button set: topo point, two specific types, or any other
				// entity.
				if(list.Count == ResourceIds.GetInt(133127))
				{
					CadEntity cad = list[ResourceIds.GetInt(133131)];
					if(cad.EntityType() == ResourceIds.GetInt(133135))
					{
						selectedTopoPoint = (TTopoPoint)list[ResourceIds.GetInt(133139)];
						selectedTopoPoint.IsEnabled = ResourceIds.GetInt(133143) != 0;
						selectedTopoPoint.DrawWithLayer(surveyContext, cadView, (DrawingMode)ResourceIds.GetInt(133147));
						ShowMainBarButtons();
					}
					else
					{
						if(cad.EntityType() == ResourceIds.GetInt(133151))
						{
							selectedEntity = list[ResourceIds.GetInt(133155)];
							selectedEntity.IsEnabled = ResourceIds.GetInt(133159) != 0;
							selectedEntity.DrawWithLayer(surveyContext, cadView, (DrawingMode)ResourceIds.GetInt(133163));
							ApplyDefaultButtonVisibility();
						}
						else
						{
							if(cad.EntityType() == ResourceIds.GetInt(133167))
							{
								selectedEntity = list[ResourceIds.GetInt(133171)];
								selectedEntity.IsEnabled = ResourceIds.GetInt(133175) != 0;
								selectedEntity.DrawWithLayer(surveyContext, cadView, (DrawingMode)ResourceIds.GetInt(133179));
								ApplyAltButtonVisibility();
							}
							else
							{
								selectedEntity = list[ResourceIds.GetInt(133183)];
								selectedEntity.IsEnabled = ResourceIds.GetInt(133187) != 0;
								selectedEntity.DrawWithLayer(surveyContext, cadView, (DrawingMode)ResourceIds.GetInt(133191));
								ShowToolBarButtons();
							}
						}
					}
					cadView.Repaint();
				}
				else
				{
					// Otherwise the side panels are reset, the whole hit list goes to
					// MultiPointSelected, and both single selections are cleared.
					ResetPanelsAsync();
					surveyContext.MultiPointSelected(cadView, list);
					selectedTopoPoint = null;
					selectedEntity = null;
				}
			}
		}

        void ZoomMinus()
        {
			// With a topo point selected, the zoom centres on that point; otherwise the canvas
			// scales about its current view. ZoomPlus follows the same rule.
			if(selectedTopoPoint != null)
			{
				ZoomToPoint(selectedTopoPoint.PointPosition, ResourceIds.GetDouble(133195));
				return;
			}
			cadView.ZoomScale(ResourceIds.GetDouble(133203));
		}

        void ZoomPlus()
        {
			if(selectedTopoPoint != null)
			{
				ZoomToPoint(selectedTopoPoint.PointPosition, ResourceIds.GetDouble(133211));
				return;
			}
			cadView.ZoomScale(ResourceIds.GetDouble(133219));
		}

        /// <summary>
        /// The line type's Metrics array is returned through ltPattern and the result says whether
        /// the line type was found; when it is not found, ltPattern keeps its incoming value.
        /// </summary>
        bool GetLinetype(short iLinetype, ref float[] ltPattern)
        {
			// The line type is looked up by its short index, and a null entry counts as not found.
			LayerInfo m = surveyContext.LineTypes[iLinetype];
			if(m != null)
			{
				ltPattern = m.Metrics;
				return ResourceIds.GetInt(133227) != 0;
			}
			return ResourceIds.GetInt(133231) != 0;
		}
		#endregion
	}
}
