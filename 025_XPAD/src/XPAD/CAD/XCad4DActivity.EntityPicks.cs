/*
 * Runs the CAD activity's background tasks that let the user pick entities or points on the
 * drawing, then close the activity with a result code. EntityPickTask's dispatcher either finishes
 * at once or finds the polyline segment under the pick point. It stores that segment as the only
 * entry in the shared oMapPointList and hands it to a plain thread that highlights it and then
 * finishes. IntentPointsFlagTask fills that same list with picked entities, and ArcPointsPickTask
 * reads three snapped points and tests the circle through them. ParcelSelectTask resets the list
 * and the input state. Each task sets finishRequested and inputButtons in OnPreExecute, before its
 * background work starts.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Views.InputMethods;
using Android.Text;
using Android.Util;

using MIRITIA.Components.UI;
using MIRITIA.Core;
using MIRITIA.Cad;
using Surveying;

namespace XPAD.CAD
{
	public partial class XCad4DActivity : BaseActivity, ToolBar.IOnBarListener, QuickActionWidget.IOnQuickActionClickListener
	{

		private partial class EntityPickTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>
		{
			/// <summary>
			/// Compares the request with values looked up from ResourceIds. One value finishes the
			/// activity at once and another handles a polyline pick; any other value finishes it
			/// with a different result. In the polyline branch, a miss by TryGetSegmentAt returns
			/// without finishing.
			/// </summary>
			private void DispatchRequest(int request)
			{
				if (request == ResourceIds.GetInt(136103))
				{
					activity.SetResult((Result)ResourceIds.GetInt(136107));
					activity.Finish();
					return;
				}

				if (request == ResourceIds.GetInt(136111))
				{
					PolylineEntity polyline;
					DrawThreadWorker worker = new DrawThreadWorker();
					worker.parentTask = this;

					// Drops the previous selection before the new hit, so at most one entity stays
					// marked as selected.
					if (activity.selectedEntity != null)
					{
						activity.selectedEntity.IsEnabled = ResourceIds.GetInt(136115) != 0;
						activity.cadView.ResetSelection();
						activity.selectedEntity = null;
					}

					// The cast throws InvalidCastException if the entity field holds anything
					// other than a PolylineEntity.
					polyline = (PolylineEntity)entity;
					// The found segment is written straight into the worker's field, which is how
					// the worker thread receives it.
					if (polyline.TryGetSegmentAt(pickPoint, out worker.hitEntity))
					{
						// After these two calls the shared list holds exactly this one segment.
						activity.surveyContext.oMap2DSrcData.oMapPointList.Clear();
						activity.surveyContext.oMap2DSrcData.oMapPointList.Add(worker.hitEntity);

						// The method returns here without finishing; the worker thread sets the
						// result and finishes after drawing.
						new Thread(new ThreadStart(worker.RunDrawing)).Start();
						return;
					}
				}
				else
				{
					activity.SetResult((Result)ResourceIds.GetInt(136119));
					activity.Finish();
				}
			}

			/// <summary>
			/// Carries the hit segment and the owning task into a plain thread, which cannot take
			/// arguments through ThreadStart.
			/// </summary>
			private sealed class DrawThreadWorker
			{
				public CadEntity hitEntity;
				public EntityPickTask parentTask;

				/// <summary>
				/// Marks the hit segment as the selected entity and draws it. It then waits the
				/// ResourceIds delay so the drawing stays on screen before the activity closes. An
				/// exception at any step skips the remaining steps, including Finish.
				/// </summary>
				public void RunDrawing()
				{
					try
					{
						parentTask.activity.selectedEntity = hitEntity;
						parentTask.activity.selectedEntity.IsEnabled = ResourceIds.GetInt(351743) != 0;
						parentTask.activity.selectedEntity.DrawWithLayer(parentTask.activity.surveyContext, parentTask.activity.cadView, (DrawingMode)ResourceIds.GetInt(351747));

						Thread.Sleep(ResourceIds.GetInt(351751));

						parentTask.activity.SetResult((Result)ResourceIds.GetInt(351755));
						parentTask.activity.Finish();
					}
					catch
					{
					}
				}
			}
		}

		private class IntentPointsFlagTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>
		{
			private XCad4DActivity owner;
			private CadEntity entity;
			private int[] indexes;
			private bool skipHidden;
			/// <summary>
			/// Shared by RunInBackground and the DrawPendingEntities callback, which may redraw it
			/// while picking is still in progress.
			/// </summary>
			private List<CadEntity> pendingEntities;
			private bool selectAll;

			public IntentPointsFlagTask(XCad4DActivity argActivity, bool argSelectAll, bool argSkipHidden, int[] argIndexes)
			{
				owner = argActivity;
				entity = null;
				indexes = argIndexes;
				skipHidden = argSkipHidden;
				selectAll = argSelectAll;
			}

			protected override void OnPreExecute()
			{
				owner.finishRequested = ResourceIds.GetInt(136123) != 0;

				owner.inputButtons = (CADInputButtons)ResourceIds.GetInt(136127);
			}

			protected override bool RunInBackground(params Java.Lang.String[] @params)
			{
				bool bRes = ResourceIds.GetInt(136131) != 0;

				// Lets a regeneration of the view during picking redraw the entities gathered so
				// far. The finally block clears it again, even when an exception occurs.
				owner.ExternalTaskRegen = new EventOnExternalTaskRegen(DrawPendingEntities);

				try
				{
					// Creating and clearing the list means it holds only this run's picks.
					if (owner.surveyContext.oMap2DSrcData.oMapPointList == null)
						owner.surveyContext.oMap2DSrcData.oMapPointList = new List<CadEntity>();

					owner.surveyContext.oMap2DSrcData.oMapPointList.Clear();

					pendingEntities = new List<CadEntity>();
					if (selectAll)
					{
						CadEntity pickedEntity;
						XYZPoint pickedPoint;
						// Each successful PickPoint adds one entity, and the loop stops at the
						// first failed pick. The result flag changes only if at least one pick
						// succeeded.
						while (owner.PickPoint(owner.buttonLabels[ResourceIds.GetInt(136139)], indexes, ResourceIds.GetInt(136143) != 0, skipHidden, out pickedEntity, out pickedPoint))
						{
							bRes = ResourceIds.GetInt(136135) != 0;
							pendingEntities.Add(pickedEntity);
						}

						owner.surveyContext.oMap2DSrcData.oMapPointList.AddRange(pendingEntities);
						owner.ExternalTaskRegen = null;
					}
					else if (owner.RunObjectSelection(owner.buttonLabels[ResourceIds.GetInt(136147)], indexes, ResourceIds.GetInt(136151) != 0, skipHidden, pendingEntities))
					{
						owner.surveyContext.oMap2DSrcData.oMapPointList.AddRange(pendingEntities);
						bRes = ResourceIds.GetInt(136155) != 0;
					}
					else
					{
						bRes = ResourceIds.GetInt(136159) != 0;
					}

					// Highlights the collected entities before the pending list is cleared; the
					// map list keeps its own copies of the references from AddRange.
					owner.cadView.ResetSelection();
					owner.surveyContext.HighlightEntities(owner.cadView, pendingEntities);
					pendingEntities.Clear();
				}
				catch
				{
				}
				finally
				{
					owner.ExternalTaskRegen = null;
				}

				return bRes;
			}

			protected override void OnPostExecute(bool result)
			{
				owner.ResetPanelsAsync();

				owner.finishRequested = ResourceIds.GetInt(136163) != 0;

				// Uses one result code only when the task succeeded and the list count exceeds a
				// threshold from ResourceIds; every other case finishes with the other code.
				if (result && (owner.surveyContext.oMap2DSrcData.oMapPointList.Count > ResourceIds.GetInt(136167)))
				{
					owner.SetResult((Result)ResourceIds.GetInt(136171));
					owner.Finish();

					return;
				}

				owner.SetResult((Result)ResourceIds.GetInt(136175));
				owner.Finish();
			}

			private void DrawPendingEntities()
			{
				// EndDrawSelected is called only when BeginDrawSelected reports that drawing
				// started, so the two calls stay paired.
				bool drawStarted = owner.cadView.BeginDrawSelected();

				if (pendingEntities.Count > ResourceIds.GetInt(136179))
				{
					for (int i = ResourceIds.GetInt(136183); i < pendingEntities.Count; i += ResourceIds.GetInt(136191))
					{
						pendingEntities[i].DrawWithLayer(owner.surveyContext, owner.cadView, (DrawingMode)ResourceIds.GetInt(136187));
					}
				}

				if (drawStarted)
				{
					owner.cadView.EndDrawSelected();
				}
			}
		}

		private class ArcPointsPickTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>
		{
			private XYZPoint center;
			private XCad4DActivity owner;
			private XPAD.Survey.TTopoPoint firstPoint;
			private XPAD.Survey.TTopoPoint secondPoint;
			private XPAD.Survey.TTopoPoint thirdPoint;

			public ArcPointsPickTask(XCad4DActivity argActivity)
			{
				owner = argActivity;
				firstPoint = null;
				secondPoint = null;
				thirdPoint = null;
			}

			protected override void OnPreExecute()
			{
				owner.finishRequested = ResourceIds.GetInt(136195) != 0;

				owner.inputButtons = (CADInputButtons)ResourceIds.GetInt(136199);
			}

			protected override bool RunInBackground(params Java.Lang.String[] @params)
			{
				bool bRes = ResourceIds.GetInt(136203) != 0;

				double radius, distSqFirst = 0, distSqSecond = 0, distance = 0, orientation = 0;
				XYZPoint circleCenter = default(XYZPoint);

				try
				{
					// Three nested reads of snapped points; a failed read skips the remaining
					// steps and leaves bRes at its initial value. The center output is overwritten
					// by each read, and only the three topo points are used afterwards.
					if (owner.ReadSnappedPoint(owner.buttonLabels[ResourceIds.GetInt(136207)], ResourceIds.GetInt(136211) != 0, ResourceIds.GetInt(136215) != 0, out center, out firstPoint))
					{
						if (owner.ReadSnappedPoint(owner.buttonLabels[ResourceIds.GetInt(136219)], ResourceIds.GetInt(136223) != 0, ResourceIds.GetInt(136227) != 0, out center, out secondPoint))
						{
							if (owner.ReadSnappedPoint(owner.buttonLabels[ResourceIds.GetInt(136231)], ResourceIds.GetInt(136235) != 0, ResourceIds.GetInt(136239) != 0, out center, out thirdPoint))
							{
								// Computes the center and radius of the circle through the three
								// points in plan (X, Y). When it returns false, nothing is drawn
								// and the task fails.
								if (Maths.Points2Circle(firstPoint.PointPosition.X, firstPoint.PointPosition.Y,
														secondPoint.PointPosition.X, secondPoint.PointPosition.Y,
														thirdPoint.PointPosition.X, thirdPoint.PointPosition.Y,
														out circleCenter.X, out circleCenter.Y, out radius))
								{
									// Only the orientation output is used afterwards; the distance
									// value is overwritten by the Versore calls below.
									Maths.XY2DistSq(firstPoint.PointPosition.X, firstPoint.PointPosition.Y, secondPoint.PointPosition.X, secondPoint.PointPosition.Y, thirdPoint.PointPosition.X, thirdPoint.PointPosition.Y, out distSqFirst, out distSqSecond, out distance, out orientation);

									if (Math.Abs(orientation) > ResourceIds.GetDouble(136243))
									{
										double versorX, versorY, versorZ, versorNorm, startAngle, endAngle;

										// The sign of the orientation, compared with a threshold,
										// picks clockwise or counter-clockwise.
										bool bCW = orientation > ResourceIds.GetDouble(136251); /* orientation CW/CCW */

										Maths.Versore(circleCenter.X, circleCenter.Y, firstPoint.PointPosition.X, firstPoint.PointPosition.Y, out versorX, out versorY, out versorZ, out versorNorm, out distance);
										startAngle = Maths.Versore2Ang(versorX, versorY);
										Maths.Versore(circleCenter.X, circleCenter.Y, thirdPoint.PointPosition.X, thirdPoint.PointPosition.Y, out versorX, out versorY, out versorZ, out versorNorm, out distance);
										endAngle = Maths.Versore2Ang(versorX, versorY);
										// Shifts the end angle by the ResourceIds amount, so the
										// sweep from the start angle runs in the chosen direction.
										if (bCW && (endAngle > startAngle)) endAngle -= ResourceIds.GetDouble(136259);
										if ((!bCW) && (endAngle < startAngle)) endAngle += ResourceIds.GetDouble(136267);

										firstPoint.DrawWithLayer(owner.surveyContext, owner.cadView, (DrawingMode)ResourceIds.GetInt(136275));
										secondPoint.DrawWithLayer(owner.surveyContext, owner.cadView, (DrawingMode)ResourceIds.GetInt(136279));
										thirdPoint.DrawWithLayer(owner.surveyContext, owner.cadView, (DrawingMode)ResourceIds.GetInt(136283));

										List<XYZPoint> LoXYZPoint = new List<XYZPoint>();
										LoXYZPoint.Add(firstPoint.PointPosition);
										LoXYZPoint.Add(secondPoint.PointPosition);
										LoXYZPoint.Add(thirdPoint.PointPosition);
										// Shades the triangle formed by the three picked
										// positions.
										owner.cadView.FillAreaSelected(LoXYZPoint);

										Thread.Sleep(ResourceIds.GetInt(136287));

										bRes = ResourceIds.GetInt(136291) != 0;
									}
								}
							}
						}
					}
				}
				catch
				{
				}

				return bRes;
			}

			protected override void OnPostExecute(bool result)
			{
				owner.ResetPanelsAsync();

				owner.finishRequested = ResourceIds.GetInt(136295) != 0;

				if (result)
				{
					Android.Content.Intent LOutput = new Android.Content.Intent();

					// The three points go to the survey's temporary topo list, cleared first, for
					// the calling screen to read; the Intent passed back carries no extras.
					owner.surveyContext.Survey.ClearTmpTopoPointList();
					owner.surveyContext.Survey.AddTmpTopoPointObj(firstPoint);
					owner.surveyContext.Survey.AddTmpTopoPointObj(secondPoint);
					owner.surveyContext.Survey.AddTmpTopoPointObj(thirdPoint);

					owner.SetResult((Result)ResourceIds.GetInt(136299), LOutput);
					owner.Finish();

					return;
				}

				owner.SetResult((Result)ResourceIds.GetInt(136303));
				owner.Finish();
			}
		}

		private partial class ParcelSelectTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>
		{
			private XCad4DActivity activity;
			private CommandLineInvoker document;
			private CadEntity entity;

			/// <summary>
			/// Makes sure the shared list exists and is empty before any selection starts; document
			/// refers to the same survey context.
			/// </summary>
			public ParcelSelectTask(XCad4DActivity argActivity)
			{
				activity = argActivity;
				document = argActivity.surveyContext;

				if (activity.surveyContext.oMap2DSrcData.oMapPointList == null)
				{
					activity.surveyContext.oMap2DSrcData.oMapPointList = new List<CadEntity>();
				}

				activity.surveyContext.oMap2DSrcData.oMapPointList.Clear();
			}

			protected override void OnPreExecute()
			{
				activity.finishRequested = ResourceIds.GetInt(136307) != 0;

				activity.inputButtons = (CADInputButtons)ResourceIds.GetInt(136311);
			}
		}

	}
}
