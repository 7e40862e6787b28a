/*
 * Lets another screen use the CAD view to pick a point, a line, an arc or an entity, and returns
 * the result when the activity finishes. Each task reads input on the background thread with
 * ReadSnappedPoint or PickPoint. OnPostExecute then runs on the UI thread: it resets the panels,
 * clears finishRequested, sets the activity result and finishes the activity. The point task
 * returns coordinates as intent extras. The line and arc tasks pass their points through the
 * survey's temporary topo point list, and the entity task stores its pick in mDataLayerSetted.
 * Where a task defines OnPreExecute, it sets finishRequested and clears inputButtons before any
 * input is read.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.QuickActionWidget;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using Surveying;
using XPAD.CAD;
using XPAD.Survey;

namespace XPAD.CAD
{
	public partial class XCad4DActivity : BaseActivity, IOnBarListener, IOnQuickActionClickListener
	{
		#region CAD task notifier Workers

		private partial class PointSelectTask : AsyncTask<Java.Lang.String, int, bool>
		{
			#region Protected methods

			protected override bool RunInBackground(params Java.Lang.String[] @params)
			{
				bool result = false;
				try
				{
					XPAD.Survey.TTopoPoint topoPoint;
					// Only outPoint is sent back to the caller; the topo point that is also read
					// out is left unused.
					result = (activity.ReadSnappedPoint(activity.buttonLabels[Resource.String.CAD_InputPointA], true, false, out outPoint, out topoPoint));
				}
				catch { }

				// If ReadSnappedPoint throws, the empty catch leaves result false, so the caller
				// gets Canceled.
				return result;
			}

			protected override void OnPostExecute(bool result)
			{
				activity.ResetPanelsAsync();
				activity.finishRequested = false;
				if (result)
				{
					Intent intent = new Intent();
					// X and Y come from outPoint. The Z value goes in under "Code", and its
					// IsValue flag goes in under "CodeStatus", so the caller can tell whether Code
					// holds a real value.
					Intent mintent = intent.PutExtra("X", outPoint.X);
					Intent mintent2 = intent.PutExtra("Y", outPoint.Y);
					Intent mintent3 = intent.PutExtra("Code", outPoint.Z.Value);
					Intent mintent1 = intent.PutExtra("CodeStatus", outPoint.Z.IsValue);
					// This task signals success with Result.FirstUser, while the line, arc and
					// entity tasks use Result.Ok. A caller of this picker must test for FirstUser.
					activity.SetResult(Result.FirstUser, intent);
					activity.Finish();
				}
				else
				{
					activity.SetResult(Result.Canceled);
					activity.Finish();
				}
			}

			#endregion Protected methods
		}

		private class LineSelectTask : AsyncTask<Java.Lang.String, int, bool>
		{
			#region Private fields

			private XYZPoint outPoint;
			private XPAD.Survey.TTopoPoint firstPoint = null;
			private XPAD.Survey.TTopoPoint secondPoint = null;
			private XCad4DActivity activity;
			private string firstPointName;
			private string secondPointName;
			private bool includeSelected;
			private bool fullMode;

			#endregion Private fields

			#region Public constructors

			/// <summary>
			/// This constructor takes the prompts for both points from the standard CAD_InputPointA
			/// and CAD_InputPointB labels.
			/// </summary>
			public LineSelectTask(XCad4DActivity context, bool DistanceConstrain, bool useAnnullabilityByDefault)
			{
				includeSelected = DistanceConstrain;
				fullMode = useAnnullabilityByDefault;
				firstPoint = null;
				secondPoint = null;
				activity = context;
				firstPointName = activity.buttonLabels[Resource.String.CAD_InputPointA];
				secondPointName = activity.buttonLabels[Resource.String.CAD_InputPointB];
			}

			/// <summary>
			/// Same as the other constructor, but the caller supplies the prompt titles shown for
			/// the two point reads.
			/// </summary>
			public LineSelectTask(XCad4DActivity context, bool DistanceConstrain, bool useAnnullabilityByDefault, string PointATitle, string PointBTitle)
			{
				includeSelected = DistanceConstrain;
				fullMode = useAnnullabilityByDefault;
				firstPoint = null;
				secondPoint = null;
				activity = context;
				firstPointName = PointATitle;
				secondPointName = PointBTitle;
			}

			#endregion Public constructors

			#region Protected methods

			/// <summary>
			/// Runs on the UI thread before RunInBackground. It marks a finish as pending and
			/// clears the input buttons while the picks run.
			/// </summary>
			protected override void OnPreExecute()
			{
				activity.finishRequested = true;
				activity.inputButtons = CADInputButtons.None;
			}

			protected override bool RunInBackground(params Java.Lang.String[] @params)
			{
				bool result = false;
				try
				{
					// The second point is read only if the first read succeeds. Both reads write
					// outPoint, so it ends up holding the second point.
					if (activity.ReadSnappedPoint(firstPointName, true, false, out outPoint, out firstPoint))
					{
						if (activity.ReadSnappedPoint(secondPointName, true, false, out outPoint, out secondPoint))
						{
							// The line is drawn between the planar positions of the two topo
							// points, not from outPoint.
							result = activity.cadView.DrawLineSelected(firstPoint.PointPosition.X, firstPoint.PointPosition.Y, (int)enumCADObjectType.DIRECTION, secondPoint.PointPosition.X, secondPoint.PointPosition.Y, (int)enumCADObjectType.DIRECTION);
							// Sleeps the background thread for 300 ms after drawing, which delays
							// OnPostExecute and the activity's finish by that amount.
							System.Threading.Thread.Sleep(300);
							result = true;
						}
					}
				}
				catch { }

				return result;
			}

			protected override void OnPostExecute(bool result)
			{
				activity.ResetPanelsAsync();
				activity.finishRequested = false;
				if (result)
				{
					Intent intent = new Intent();

					// The list is cleared first so it holds exactly the two picked points, A then
					// B. The result intent carries no extras, so the caller must read the points
					// from this list.
					activity.surveyContext.Survey.ClearTmpTopoPointList();
					activity.surveyContext.Survey.AddTmpTopoPointObj(firstPoint);
					activity.surveyContext.Survey.AddTmpTopoPointObj(secondPoint);

					activity.SetResult(Result.Ok, intent);
					activity.Finish();
				}
				else
				{
					activity.SetResult(Result.Canceled);
					activity.Finish();
				}
			}

			#endregion Protected methods
		}

		private class ArcSelectTask : AsyncTask<Java.Lang.String, int, bool>
		{
			#region Private fields

			private XYZPoint outPoint;
			private bool includeSelected;
			private bool fullMode;
			private XCad4DActivity activity;
			private XPAD.Survey.TTopoPoint firstPoint = null;
			private XPAD.Survey.TTopoPoint secondPoint = null;
			private XPAD.Survey.TTopoPoint thirdPoint = null;

			#endregion Private fields

			#region Public constructors

			public ArcSelectTask(XCad4DActivity context, bool DistanceConstrain, bool useAnnullabilityByDefault)
			{
				includeSelected = DistanceConstrain;
				fullMode = useAnnullabilityByDefault;
				activity = context;
				firstPoint = null;
				secondPoint = null;
				thirdPoint = null;
			}

			#endregion Public constructors

			#region Protected methods

			protected override void OnPreExecute()
			{
				activity.finishRequested = true;
				activity.inputButtons = CADInputButtons.None;
			}

			/// <summary>
			/// The three points are read in order A, B, C, and each read runs only if the previous
			/// one returned true. If a read fails, the circle calculation fails, or an exception is
			/// thrown, result stays false.
			/// </summary>
			protected override bool RunInBackground(params Java.Lang.String[] @params)
			{
				bool result = false;
				double r_x, r_y, angRotRadGrad = 0, angRotSenoMisurato = 0, angRotOrarioMisurato = 0, dMisuraAngolo = 0;
				try
				{
					if (activity.ReadSnappedPoint(activity.buttonLabels[Resource.String.CAD_InputPointA], true, false, out outPoint, out firstPoint))
					{
						if (activity.ReadSnappedPoint(activity.buttonLabels[Resource.String.CAD_InputPointB], true, false, out outPoint, out secondPoint))
						{
							if (activity.ReadSnappedPoint(activity.buttonLabels[Resource.String.CAD_InputPointC], true, false, out outPoint, out thirdPoint))
							{
								double dRadius;
								// If Points2Circle returns false, nothing is drawn and the task
								// cancels.
								if (Maths.Points2Circle(firstPoint.PointPosition.X, firstPoint.PointPosition.Y, secondPoint.PointPosition.X, secondPoint.PointPosition.Y, thirdPoint.PointPosition.X, thirdPoint.PointPosition.Y, out r_x, out r_y, out dRadius))
								{
									Maths.XY2DistSq(firstPoint.PointPosition.X, firstPoint.PointPosition.Y, secondPoint.PointPosition.X, secondPoint.PointPosition.Y, thirdPoint.PointPosition.X, thirdPoint.PointPosition.Y, out angRotRadGrad, out angRotSenoMisurato, out angRotOrarioMisurato, out dMisuraAngolo);
									// The arc is drawn only when |dMisuraAngolo| exceeds 1e-7. A
									// smaller value leaves result false. The sign of dMisuraAngolo
									// then sets mOrario.
									if (Math.Abs(dMisuraAngolo) > (0.0000001))
									{
										double dSAngTangenteVersore, dCAngTangenteVersore, null_, dummy, dSAngPtA, dSAngPtB;
										bool mOrario = (dMisuraAngolo > 0.0);

										// Angles are taken from r_x,r_y toward the first point and
										// toward the third point; the second point only helps fix
										// the circle and the direction.
										Maths.Versore(r_x, r_y, firstPoint.PointPosition.X, firstPoint.PointPosition.Y, out dSAngTangenteVersore, out dCAngTangenteVersore, out null_, out dummy, out var dMisuraVersore);
										dSAngPtA = Maths.Versore2Ang(dSAngTangenteVersore, dCAngTangenteVersore);
										Maths.Versore(r_x, r_y, thirdPoint.PointPosition.X, thirdPoint.PointPosition.Y, out dSAngTangenteVersore, out dCAngTangenteVersore, out null_, out dummy, out dMisuraVersore);
										dSAngPtB = Maths.Versore2Ang(dSAngTangenteVersore, dCAngTangenteVersore);
										// These two lines make the end angle lie on the side that
										// matches the direction. Example: start 0.5, end 1.0 and
										// mOrario true gives end = 1.0 − 2π ≈ −5.283. Example:
										// start 1.0, end 0.5 and mOrario false gives end ≈ 6.783.
										if (mOrario && (dSAngPtB > dSAngPtA)) dSAngPtB -= (2 * Math.PI);
										if (!mOrario && (dSAngPtB < dSAngPtA)) dSAngPtB += (2 * Math.PI);

										result = activity.cadView.DrawArcSelected(r_x, r_y, (int)enumCADObjectType.NONE, dRadius, dSAngPtA, dSAngPtB, mOrario);
										System.Threading.Thread.Sleep(300);
										result = true;
									}
								}
							}
						}
					}
				}
				catch { }
				return result;
			}

			protected override void OnPostExecute(bool result)
			{
				activity.ResetPanelsAsync();
				activity.finishRequested = false;
				if (result)
				{
					Intent intent = new Intent();
					// As in the line task, the three picked points go into the temporary list in
					// order A, B, C, and the intent carries no extras.
					activity.surveyContext.Survey.ClearTmpTopoPointList();
					activity.surveyContext.Survey.AddTmpTopoPointObj(firstPoint);
					activity.surveyContext.Survey.AddTmpTopoPointObj(secondPoint);
					activity.surveyContext.Survey.AddTmpTopoPointObj(thirdPoint);

					activity.SetResult(Result.Ok, intent);
					activity.Finish();
				}
				else
				{
					activity.SetResult(Result.Canceled);
					activity.Finish();
				}
			}

			#endregion Protected methods
		}

		private partial class EntityPickTask : AsyncTask<Java.Lang.String, int, bool>
		{
			#region Private fields

			private XCad4DActivity activity;
			private bool includeAll;
			private int[] entityTypes;
			private CadEntity entity;
			private XYZPoint pickPoint;

			#endregion Private fields

			#region Public constructors

			/// <summary>
			/// setObjType_ limits which entity types PickPoint accepts. The
			/// useAnnullabilityByDefault flag is passed to PickPoint as includeAll.
			/// </summary>
			public EntityPickTask(XCad4DActivity context, bool useAnnullabilityByDefault, int[] setObjType_)
			{
				activity = context;
				entity = null;
				entityTypes = setObjType_;
				includeAll = useAnnullabilityByDefault;
			}

			#endregion Public constructors

			#region Protected methods

			protected override void OnPreExecute()
			{
				activity.finishRequested = true;
				activity.inputButtons = CADInputButtons.None;
			}

			protected override bool RunInBackground(params Java.Lang.String[] @params)
			{
				bool result = false;
				try
				{
					// The list is created if it is missing and then cleared, so after each pick it
					// holds at most the one entity just picked.
					if (activity.surveyContext.mCadDataModel.mDataLayerSetted == null)
					{
						activity.surveyContext.mCadDataModel.mDataLayerSetted = new List<CadEntity>();
					}
					activity.surveyContext.mCadDataModel.mDataLayerSetted.Clear();

					if (activity.PickPoint(activity.buttonLabels[Resource.String.CAD_InputObject], entityTypes, true, includeAll, out entity, out pickPoint))
					{
						result = true;
						activity.surveyContext.mCadDataModel.mDataLayerSetted.Add(entity);
					}
				}
				catch { }

				return result;
			}

			protected override void OnPostExecute(bool result)
			{
				activity.ResetPanelsAsync();
				activity.finishRequested = false;
				// A failed pick, or a null entity, finishes the activity with Canceled.
				if (result && entity != null)
				{
					// Polyline entities are detected by comparing against the type of a new, empty
					// PolylineEntity.
					if (entity.EntityType() == new PolylineEntity().EntityType())
					{
						// A polyline with more than one vertex does not finish the activity here.
						// The row/column menu is shown instead, and the method returns with the
						// activity still open.
						if (((PolylineEntity)(object)entity).Vertices.Count > 1)
						{
							ShowQuickActionMenu();
							return;
						}
					}
					activity.SetResult(Result.Ok);
					activity.Finish();
				}
				else
				{
					activity.SetResult(Result.Canceled);
					activity.Finish();
				}
			}

			#endregion Protected methods

			private void ShowQuickActionMenu()
			{
				if (entity != null)
				{
					List<QuickAction> listAction = new List<QuickAction>();
					// The two menu items carry the enum values ROw and COlumn, via GetHashCode, as
					// their ids so that DispatchRequest can tell the two choices apart.
					listAction.Add(new QuickAction(activity.buttonLabels[Resource.String.CAD_Row], (long)enumPolyLine.ROw.GetHashCode()));
					listAction.Add(new QuickAction(activity.buttonLabels[Resource.String.CAD_Column], (long)enumPolyLine.COlumn.GetHashCode()));

					// The tooltip_height dimension, in pixels, is passed to the dialog as the
					// minimum title height.
					int iMinTitleHeigth = activity.Resources.GetDimensionPixelSize(Resource.Dimension.tooltip_height);

					Dialogs.DialogMenuList(activity, activity.buttonLabels[Resource.String.CAD_InputObject], listAction, true, true, iMinTitleHeigth, new Dialogs.DialogMenuListItemClick(DispatchRequest));
				}
			}
		}

		#endregion CAD task notifier Workers
	}
}
