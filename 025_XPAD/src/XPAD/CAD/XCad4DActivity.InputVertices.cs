/*
 * Drives point and polyline entry in a CAD view through nested task classes. CadPointInputTask
 * builds new topo points into topoPoints and vertices into currentPolyline. CommitPendingEntity
 * saves both to the points database and adds them to the survey and drawing, and RemoveLastVertex
 * undoes one vertex and restores the selection and the azimuth and distance editors. A vertex is
 * tied to its point when its Code equals the point's DataFlags. The small updater classes hold
 * values and an owner, so a view or editor change can run later as a parameterless callback;
 * AzimuthUpdater is posted through RunOnUiThread. PolylineInputTask stores its constructor
 * arguments and sets the activity's finishRequested flag before it executes.
 */
using Android.Widget;
using static MIRITIA.Components.UI.ToolBar;
using System;
using MIRITIA.Core;
using XPAD.Survey;
using Android.OS;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.QuickActionWidget;
using Android.Views;
using Surveying;
namespace XPAD.CAD
{
    public partial class XCad4DActivity : BaseActivity, IOnBarListener, IOnQuickActionClickListener
    {
		private partial class CadPointInputTask : AsyncTask<Java.Lang.String, int, bool>, ViewTreeObserver.IOnGlobalLayoutListener
		{
			#region Methods

			/// <summary>
			/// Persists the pending work only when a polyline exists and its vertex count exceeds a
			/// threshold read from ResourceIds. In every case it then drops the polyline and
			/// points, resets the selection and notifies listeners.
			/// </summary>
			private void CommitPendingEntity()
			{
				if (currentPolyline != null)
				{
					if (currentPolyline.Vertices.Count > ResourceIds.GetInt(137320))
					{
						// The loop start and step come from ResourceIds. Each point is saved to
						// PointsDB before it is inserted into the survey's TopoPoints at a fixed
						// index and added to its layer.
						for (int i = ResourceIds.GetInt(137324); i < topoPoints.Count; i += ResourceIds.GetInt(137332))
						{
							TTopoPoint p = topoPoints[i];
							p.Save(document.PointsDB);
							document.Survey.TopoPoints.Insert(ResourceIds.GetInt(137328), (CadEntity)p);
							document.AddToLayer(p);
						}
						if (currentPolyline != null)
						{
							// The closed flag is updated before Save, so the stored record carries
							// the current closed state.
							currentPolyline.UpdateClosedFlag();
							currentPolyline.Save(activity.surveyContext.PointsDB);
							document.Drawing.Entities.Add((CadEntity)currentPolyline);
							document.AddToLayer(currentPolyline);
						}
					}
				}
				// This runs even when nothing was saved, so a polyline with too few vertices is
				// discarded.
				currentPolyline = null;
				topoPoints.Clear();
				SetSelectedPoint(null, ResourceIds.GetInt(137336) != 0);
				NotifyPointChanged();
			}

			/// <summary>
			/// The point goes on CurrentLayer when that exceeds a ResourceIds threshold, otherwise
			/// on LayerPoints. DataFlags gets a unique id from PointsDB, which RemoveLastVertex
			/// later matches against vertex Code values.
			/// </summary>
			private TTopoPoint CreateTopoPoint(XYZPoint currentPointPosition)
			{
				TTopoPoint ptNewPoint = new TTopoPoint();
				if (activity.surveyContext.CadConfig.CurrentLayer > ResourceIds.GetInt(137340))
					ptNewPoint.LayerIndex = activity.surveyContext.CadConfig.CurrentLayer;
				else
					ptNewPoint.LayerIndex = activity.surveyContext.CadConfig.LayerPoints;
				ptNewPoint.PointPosition = currentPointPosition;
				ptNewPoint.XYZData = ResourceIds.GetInt(137344) != 0;
				ptNewPoint.PointName = activity.surveyContext.NextPointName();
				ptNewPoint.PointType = (TPointType)ResourceIds.GetInt(137348);
				ptNewPoint.DataFlags = document.PointsDB.GetUniqueID();
				// The new name is mirrored into LineStore.LastPoint so both carry the same name.
				activity.surveyContext.LineStore.LastPoint.PointName = ptNewPoint.PointName;
				activity.inputButtons = (CADInputButtons)ResourceIds.GetInt(137352);
				topoPoints.Add(ptNewPoint);
				return ptNewPoint;
			}

			/// <summary>
			/// pRadious is stored as the vertex Distance, which RemoveLastVertex later passes to
			/// BulgeToArc. The extent is recomputed after each addition.
			/// </summary>
			private void AddVertex(uint pLnkID, XYZPoint pPt, double pRadious)
			{
				PointRecord auxPoint = new PointRecord();
				auxPoint.Location = pPt;
				auxPoint.Distance = pRadious;
				auxPoint.Code = pLnkID;
				currentPolyline.AddVertex(auxPoint);
				currentPolyline.UpdateExtent();
			}

			/// <summary>
			/// Removes the last vertex, plus the last topo point if its DataFlags matches that
			/// vertex's Code. If vertices remain, it reselects the newest point linked to the new
			/// last vertex and refreshes the azimuth editors. Otherwise it drops the polyline and
			/// all points.
			/// </summary>
			private void RemoveLastVertex()
			{
				if (currentPolyline != null)
				{
					uint auxHandle = (uint)ResourceIds.GetInt(137356);
					if (currentPolyline.Vertices.Count > ResourceIds.GetInt(137360))
					{
						auxHandle = currentPolyline.Vertices[currentPolyline.Vertices.Count - ResourceIds.GetInt(137364)].Code;
						currentPolyline.Vertices.RemoveAt(currentPolyline.Vertices.Count - ResourceIds.GetInt(137368));
						if (topoPoints[topoPoints.Count - ResourceIds.GetInt(137372)].DataFlags == auxHandle)
							topoPoints.RemoveAt(topoPoints.Count - ResourceIds.GetInt(137376));
					}

					if (currentPolyline.Vertices.Count > ResourceIds.GetInt(137380))
					{
						auxHandle = currentPolyline.Vertices[currentPolyline.Vertices.Count - ResourceIds.GetInt(137384)].Code;
						TTopoPoint pHalf = null;
						// Searching backwards makes the most recently added point with that id
						// win. pHalf stays null when no point matches.
						for (int i = topoPoints.Count - ResourceIds.GetInt(137388); i >= ResourceIds.GetInt(137396); i -= ResourceIds.GetInt(137392))
						{
							if (topoPoints[i].DataFlags == auxHandle)
							{
								pHalf = topoPoints[i];
								break;
							}
						}
						// The new last vertex now ends the polyline, so its Distance is reset to a
						// ResourceIds value.
						currentPolyline.Vertices[currentPolyline.Vertices.Count - ResourceIds.GetInt(137400)].Distance = ResourceIds.GetDouble(137404);
						if (currentPolyline.Vertices.Count > ResourceIds.GetInt(137412))
						{
							if (currentPolyline.Vertices[currentPolyline.Vertices.Count - ResourceIds.GetInt(137416)].Distance != ResourceIds.GetDouble(137420))
							{
								double StartArc, EndArc, ChordLength;
								AzimuthUpdater updater = new AzimuthUpdater();
								updater.owner = this;
								// When the earlier segment's Distance differs from the ResourceIds
								// default, BulgeToArc turns two vertex positions and that Distance
								// into a distance, bearing and direction flag, written straight
								// into the updater. ApplyAzimuth runs on the UI thread because it
								// writes to edit controls.
								if (Maths.BulgeToArc(currentPolyline.Vertices[currentPolyline.Vertices.Count - ResourceIds.GetInt(137428)].Location.X, currentPolyline.Vertices[currentPolyline.Vertices.Count - ResourceIds.GetInt(137432)].Location.Y, currentPolyline.Vertices[currentPolyline.Vertices.Count - ResourceIds.GetInt(137436)].Location.X, currentPolyline.Vertices[currentPolyline.Vertices.Count - ResourceIds.GetInt(137440)].Location.Y, currentPolyline.Vertices[currentPolyline.Vertices.Count - ResourceIds.GetInt(137444)].Distance, out StartArc, out EndArc, out updater.distance, out ChordLength, out updater.bearing, out updater.isReversed))
								{
									activity.RunOnUiThread(updater.ApplyAzimuth);
								}
							}
						}
						SetSelectedPoint(pHalf, ResourceIds.GetInt(137448) != 0);
						ZoomToSelectedPoint();
						// Returning here skips the reset below, which applies only when no vertex
						// remains.
						return;
					}
					currentPolyline = null;
					topoPoints.Clear();
				}
			}

			private void MoveZoomButtons()
			{
				activity.cadView.MoveZoomButtonsUp(inputIndex);
			}

			private void ShowInputPanels()
			{
				// The visibility value comes from ResourceIds and is cast to ViewStates.
				// ResetInputPanels uses a different id for the opposite state.
				layout.Visibility = (ViewStates)ResourceIds.GetInt(137452);
				activity.SetBottomBarText(activity.buttonLabels[ResourceIds.GetInt(137456)]);
				activity.SetIconAndText(activity.buttonLabels[ResourceIds.GetInt(137460)], ResourceIds.GetInt(137464));
			}

			/// <summary>
			/// Undoes ShowInputPanels and the zoom-button shift made by MoveZoomButtons.
			/// </summary>
			private void ResetInputPanels()
			{
				layout.Visibility = (ViewStates)ResourceIds.GetInt(137468);
				activity.ResetBottomBarText();
				activity.ShowDefaultIconAndText();
				activity.cadView.ResetZoomButtonsPos();
			}

			private void RegenerateView()
			{
				cadView.Regen();
			}

			private void CenterOnSelectedPoint()
			{
				// selectedPoint must be non-null here.
				cadView.MoveView(selectedPoint.PointPosition.X, selectedPoint.PointPosition.Y);
			}

			private void UpdateInputEnabledState()
			{
				//update edit controls
				azimuthButtonPanel.Enabled = (selectedPoint == null ? 1 : 0) == ResourceIds.GetInt(137472);
				// Each panel is enabled when the selection flag (1 when no point is selected)
				// equals a ResourceIds value, so the panels switch together whenever the selection
				// changes.
				upDownAzimuthPanel.Enabled = (selectedPoint == null ? 1 : 0) == ResourceIds.GetInt(137476);
				distancePanel.Enabled = (selectedPoint == null ? 1 : 0) == ResourceIds.GetInt(137480);
				anglePanel.Enabled = (selectedPoint == null ? 1 : 0) == ResourceIds.GetInt(137484);
				leftRightPanel.Enabled = (selectedPoint == null ? 1 : 0) == ResourceIds.GetInt(137488);
			}

			private void ClearPointSelection()
			{
				topoPointPanel.PointSelected = null;
			}

			private void ApplyAzimuthOffset()
			{
				//refresh last  azimuth
				double ConvertedAngle = ResourceIds.GetDouble(137492);
				// The offset applies only for one combo position. Example: angleValue 10 with
				// clockwise false adds -10 to the azimuth. Otherwise the initial ResourceIds value
				// is added.
				if (ComboInput.ComboComponent.SelectedItemPosition == ResourceIds.GetInt(137500))
				{
					if (clockwise)
					{
						ConvertedAngle = angleValue;
					}
					else
					{
						ConvertedAngle = -angleValue;
					}
				}
				((AzimuthEdit)upDownAzimuthPanel.EditComponent).Value = ((AzimuthEdit)upDownAzimuthPanel.EditComponent).Value + ConvertedAngle;
			}
			#endregion

			/// <summary>
			/// Captures a rectangle and an owner, so SetCurrentView can run later as a callback.
			/// FallbackViewUpdater does the same with its own flag ids.
			/// </summary>
			private sealed class CurrentViewUpdater
			{
				public RectangleD viewRect;
				public CadPointInputTask owner;

				public void ApplyCurrentView()
				{
					owner.cadView.SetCurrentView(viewRect, ResourceIds.GetInt(351759) != 0, ResourceIds.GetInt(351763) != 0);
				}
			}

			private sealed class FallbackViewUpdater
			{
				public RectangleD viewRect;
				public CadPointInputTask owner;

				public void ApplyFallbackView()
				{
					owner.cadView.SetCurrentView(viewRect, ResourceIds.GetInt(351767) != 0, ResourceIds.GetInt(351771) != 0);
				}
			}

			/// <summary>
			/// Captures a point, so the panel selection can be applied later as a callback.
			/// </summary>
			private sealed class PointSelectionUpdater
			{
				public CadPointInputTask owner;
				public TTopoPoint pickedPoint;

				public void SelectPoint()
				{
					owner.topoPointPanel.PointSelected = pickedPoint;
				}
			}

			private sealed class AzimuthUpdater
			{
				public double distance;
				public double bearing;
				public bool isReversed;
				public CadPointInputTask owner;

				/// <summary>
				/// The bearing is shifted by a ResourceIds constant, subtracted when the arc is
				/// reversed and added otherwise, then converted with RadToTopoRad.
				/// </summary>
				public void ApplyAzimuth()
				{
					if (isReversed)
					{
						((AzimuthEdit)owner.upDownAzimuthPanel.EditComponent).Value = Maths.RadToTopoRad(bearing - ResourceIds.GetDouble(351775));
					}
					else
					{
						((AzimuthEdit)owner.upDownAzimuthPanel.EditComponent).Value = Maths.RadToTopoRad(bearing + ResourceIds.GetDouble(351783));
					}
					// The value is read back from the editor, so the azimuth field matches what
					// the editor holds.
					owner.azimuth = ((AzimuthEdit)owner.upDownAzimuthPanel.EditComponent).Value;
					((DoubleEdit)owner.leftRightPanel.EditComponent).Value = distance;
				}
			}
		}
		private partial class PolylineInputTask : AsyncTask<Java.Lang.String, int, bool>
		{
			/// <summary>
			/// Filled only by the constructor.
			/// </summary>
			XCad4DActivity activity;
			short drawMode;
			string firstText, lineDescription;

			public PolylineInputTask(XCad4DActivity parent, short mode, string text, string description)
			{
				activity = parent;
				drawMode = mode;
				firstText = text;
				lineDescription = description;
			}
			/// <summary>
			/// Sets finishRequested before any background work starts.
			/// </summary>
			protected override void OnPreExecute()
			{
				activity.finishRequested = ResourceIds.GetInt(137680) != 0;
			}
		}
	}
}
