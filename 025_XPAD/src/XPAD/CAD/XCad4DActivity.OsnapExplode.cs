/*
 * Runs two interactive CAD tasks off the UI thread. One asks for a height and an object, computes
 * a snap point on that object or relative to a chosen topo point, and saves it; the other splits
 * selected polylines into line and arc segments that replace them in the drawing. Each task sets
 * activity state in OnPreExecute, drives the activity's prompt methods in RunInBackground, and
 * resets panels in OnPostExecute. While a task runs, activity.ExternalTaskRegen points at its
 * RedrawSelected so the view can repaint the highlighted entities and the snap marker, and the
 * hook is cleared when the work ends.
 */
using Android.OS;
using Android.Widget;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.QuickActionWidget;
using MIRITIA.Core;
using System;
using System.Collections.Generic;
using Surveying;
using XPAD.Survey;

namespace XPAD.CAD
{
	#region public partial class XCad4DActivity : BaseActivity
	public partial class XCad4DActivity : BaseActivity, ToolBar.IOnBarListener, IOnQuickActionClickListener
	{
		#region private partial class StationOffsetTask : AsyncTask<Java.Lang.String, int, bool>
		private partial class StationOffsetTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>
		{
			#region private void RegenerateDrawing()
			/// <summary>
			/// Перерисовка чертежа.
			/// </summary>
			private void RegenerateDrawing()
			{
				activity.cadView.Regen();
			}
			#endregion
		}
		#endregion

		#region private class OsnapPickTask : AsyncTask<Java.Lang.String, int, bool>
		/// <summary>
		/// Задача для асинхронного построения точки на объекте
		/// </summary>
		private class OsnapPickTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>
		{
			private XCad4DActivity activity;
			/// <summary>
			/// Captured from the activity's surveyContext at construction and used for grid
			/// conversion, point naming and the data store.
			/// </summary>
			private CommandLineInvoker document;
			/// <summary>
			/// Object picked in the current iteration; RedrawSelected highlights it only while it
			/// is non-null.
			/// </summary>
			private CadEntity entity;
			/// <summary>
			/// Set only when the picked entity is a topo point, and cleared once the
			/// candidate-point loop ends.
			/// </summary>
			private TTopoPoint anchorPoint;
			private TTopoPoint candidatePoint;
			/// <summary>
			/// Filled through out parameters by DistSq2XY or ProjectToEntity; its Z is read with
			/// .Value when the snap symbol is drawn.
			/// </summary>
			private MIRITIA.Core.XYZPoint osnapPoint;
			/// <summary>
			/// Gates drawing of the snap symbol in RedrawSelected.
			/// </summary>
			private bool osnapFound;

			#region public OsnapPickTask(XCad4DActivity cad)
			public OsnapPickTask(XCad4DActivity cad)
			{
				activity = cad;
				document = cad.surveyContext;
				entity = null;
				anchorPoint = null;
				osnapFound = ResourceIds.GetInt(140070) != 0;
				osnapPoint = default(MIRITIA.Core.XYZPoint);
			}
			#endregion

			#region protected override void OnPreExecute()
			/// <summary>
			/// Подготовка перед запуском задачи.
			/// </summary>
			protected override void OnPreExecute()
			{
				// OnPreExecute runs on the UI thread before RunInBackground starts, so the
				// activity's flags are set before any prompt appears.
				activity.finishRequested = ResourceIds.GetInt(139873) != 0;
				activity.inputButtons = (CADInputButtons)ResourceIds.GetInt(139877);
			}
			#endregion

			#region protected override bool RunInBackground(params Java.Lang.String[] @params)
			/// <summary>
			/// Длительная задача.
			/// </summary>
			/// <param name="params">
			/// Параметры запуска.
			/// </param>
			protected override bool RunInBackground(params Java.Lang.String[] @params)
			{
				// Three nested do-while loops (height, object, candidate point) all test this one
				// ready flag, so a value set in an inner loop is also what the enclosing loops
				// test next.
				bool done = ResourceIds.GetInt(139881) != 0;
				bool ready = (byte)ResourceIds.GetInt(139885) != 0;
				// groundElevation seeds the first height prompt and receives its result; elevation
				// then holds the grid-converted value used for projection.
				double elevation = ResourceIds.GetDouble(139889);
				double groundElevation = elevation;
				double ta, tb;
				MIRITIA.Core.XYZPoint pickedPoint;
				TTopoPoint heightPoint;
				string pointName;
				Action showToast = null;

				// Sized and filled from resource tables, this filter is passed to PickPoint to
				// restrict which entities can be picked.
				int[] filter = new int[ResourceIds.GetInt(139897)];
				ResourceIds.FillIntArray(filter, 139901);

				// Installed before the loops; the finally block clears it even when an exception
				// ends the work early.
				activity.ExternalTaskRegen = new EventOnExternalTaskRegen(RedrawSelected);
				try
				{
					// The empty catch swallows any exception, so done keeps its initial value and
					// the task still finishes through OnPostExecute.
					try
					{
						do
						{
							// When the height prompt fails, the else branch sets ready, which ends
							// the outer loop.
							if (activity.PickDistance(activity.buttonLabels[ResourceIds.GetInt(139918)], groundElevation, ResourceIds.GetInt(139922) != 0, default(MIRITIA.Core.XYZPoint), out groundElevation, out heightPoint))
							{
								// Приводим высоту к сетке
								elevation = document.SurveyConfig.GroundToGrid(groundElevation);
								do
								{
									if (activity.PickPoint(activity.buttonLabels[ResourceIds.GetInt(139926)], filter, ResourceIds.GetInt(139930) != 0, ResourceIds.GetInt(139934) != 0, out entity, out pickedPoint))
									{
										// This type code is the one under which the entity is cast
										// to TTopoPoint, so this branch builds the snap point from
										// two topo points rather than by projection.
										if (entity.EntityType() == ResourceIds.GetInt(139938))
										{
											anchorPoint = (TTopoPoint)entity;
											RedrawSelected();
											do
											{
												// For each candidate read, DistSq2XY takes the
												// candidate and anchor coordinates, the negated grid
												// elevation and a constant, and writes X, Y, Z into
												// osnapPoint; ta and tb are discarded.
												if (activity.ReadTopoPoint(activity.buttonLabels[ResourceIds.GetInt(139942)], ResourceIds.GetInt(139946) != 0, ResourceIds.GetInt(139950) != 0, ResourceIds.GetInt(139954) != 0, out candidatePoint))
												{
													MIRITIA.Core.Maths.DistSq2XY(
														candidatePoint.PointPosition.X,
														candidatePoint.PointPosition.Y,
														candidatePoint.PointPosition.Z,
														anchorPoint.PointPosition.X,
														anchorPoint.PointPosition.Y,
														anchorPoint.PointPosition.Z,
														-elevation,
														ResourceIds.GetDouble(139958),
														out osnapPoint.X, out osnapPoint.Y,
														out ta, out tb, out osnapPoint.Z);
													osnapFound = ResourceIds.GetInt(139966) != 0;
													RedrawSelected();

													if (activity.PromptConfirmation(activity.buttonLabels[ResourceIds.GetInt(139970)]))
													{
														// After confirmation, a new point is saved under the
														// document's next name only when the entity type
														// matches this code; ready is set either way.
														if (entity.EntityType() == ResourceIds.GetInt(139974))
														{
															pointName = document.NextPointName();
															activity.SaveTopoPoint(osnapPoint, pointName);
														}
														ready = (byte)ResourceIds.GetInt(139978) != 0;
													}
												}
												else
												{
													ready = (byte)ResourceIds.GetInt(139982) != 0;
												}
											} while (!ready);

											// Clearing the anchor and resetting osnapFound before
											// redrawing makes the highlight match the state after
											// the candidate loop.
											anchorPoint = null;
											osnapFound = ResourceIds.GetInt(139986) != 0;
											RedrawSelected();
										}
										else if (entity.ProjectToEntity(pickedPoint.X, pickedPoint.Y, elevation, out osnapPoint.X, out osnapPoint.Y, out osnapPoint.Z, ResourceIds.GetInt(139990) != 0))
										{
											// Reached only when projection of the picked XY at the
											// grid elevation succeeds; a failed projection falls
											// through to the toast.
											osnapFound = ResourceIds.GetInt(139994) != 0;
											RedrawSelected();

											if (activity.PromptConfirmation(activity.buttonLabels[ResourceIds.GetInt(139998)]))
											{
												// Projection is repeated with its own flag argument
												// after confirmation, overwriting osnapPoint before
												// the entity is saved.
												entity.ProjectToEntity(pickedPoint.X, pickedPoint.Y, elevation, out osnapPoint.X, out osnapPoint.Y, out osnapPoint.Z, ResourceIds.GetInt(140002) != 0);

												// Each entity is saved through its concrete type;
												// types matching none of the three codes are not
												// saved but are still drawn below.
												if (entity.EntityType() == ResourceIds.GetInt(140006))
												{
													((CadLine)entity).Save(document.DataStore);
												}
												else if (entity.EntityType() == ResourceIds.GetInt(140010))
												{
													((CadArc)entity).Save(document.DataStore);
												}
												else if (entity.EntityType() == ResourceIds.GetInt(140014))
												{
													((PolylineEntity)entity).Save(document.DataStore);
												}

												entity.DrawWithLayer(document, activity.cadView, (DrawingMode)ResourceIds.GetInt(140018));
												ready = (byte)ResourceIds.GetInt(140022) != 0;
											}
										}
										else
										{
											// The delegate is created once and reused for every
											// failed projection in this run.
											if (showToast == null)
											{
												showToast = new Action(ShowToast);
											}
											// Toasts must be shown from the UI thread, so the call
											// is posted there from the background thread.
											activity.RunOnUiThread(showToast);
										}
									}
									else
									{
										ready = (byte)ResourceIds.GetInt(140026) != 0;
									}

									// Reset after every pick so the next iteration starts with no
									// highlighted entity.
									entity = null;
									osnapFound = ResourceIds.GetInt(140030) != 0;
									RedrawSelected();
								} while (!ready);
							}
							else
							{
								ready = (byte)ResourceIds.GetInt(140034) != 0;
							}
						} while (!ready);

						// Reached only when all loops exit without an exception.
						done = ResourceIds.GetInt(140038) != 0;
					}
					catch
					{
					}
				}
				finally
				{
					activity.ExternalTaskRegen = null;
				}
				return done;
			}
			#endregion

			#region protected override void OnPostExecute(bool result)
			protected override void OnPostExecute(bool result)
			{
				// Runs on the UI thread after the background work; the result is not used.
				activity.ResetPanelsAsync();
				activity.finishRequested = ResourceIds.GetInt(140042) != 0;
			}
			#endregion

			#region private void RedrawSelected()
			/// <summary>
			/// Отрисовка выбранного объекта и символа привязки.
			/// </summary>
			private void RedrawSelected()
			{
				// EndDrawSelected is called only when BeginDrawSelected returned true, keeping the
				// two calls paired.
				bool begun = activity.cadView.BeginDrawSelected();
				if (entity != null)
				{
					entity.DrawWithLayer(activity.surveyContext, activity.cadView, (DrawingMode)ResourceIds.GetInt(140046));
				}
				if (osnapFound)
				{
					activity.cadView.DrawOsnapSymbol(
						(OsnapType)ResourceIds.GetInt(140050),
						osnapPoint.X,
						osnapPoint.Y,
						osnapPoint.Z.Value,
						ResourceIds.GetInt(140054),
						ResourceIds.GetInt(140058) != 0);
				}
				if (begun)
				{
					activity.cadView.EndDrawSelected();
				}
			}
			#endregion

			#region private void ShowToast()
			/// <summary>
			/// The message text comes from buttonLabels, and the toast is shown through the
			/// library's Toast helper.
			/// </summary>
			private void ShowToast()
			{
				MIRITIA.Core.Toast.MakeText(
					activity,
					activity.buttonLabels[ResourceIds.GetInt(140062)],
					(ToastLength)ResourceIds.GetInt(140066)).Show();
			}
			#endregion
		}
		#endregion

		#region private class ExplodeTask : AsyncTask<Java.Lang.String, int, bool>
		/// <summary>
		/// Задача для асинхронного разбиения полилиний на отрезки и дуги
		/// </summary>
		private class ExplodeTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>
		{
			/// <summary>
			/// When true, the task uses the activity's current selection instead of prompting the
			/// user to select objects.
			/// </summary>
			private bool replaceSelection;
			private XCad4DActivity activity;
			/// <summary>
			/// Entities to explode; RedrawSelected highlights this same list.
			/// </summary>
			private List<CadEntity> selectedEntities;

			#region public ExplodeTask(XCad4DActivity cad, bool byId)
			public ExplodeTask(XCad4DActivity cad, bool byId)
			{
				replaceSelection = byId;
				activity = cad;
				selectedEntities = new List<CadEntity>();
			}
			#endregion

			#region protected override void OnPreExecute()
			/// <summary>
			/// Подготовка перед запуском задачи.
			/// </summary>
			protected override void OnPreExecute()
			{
				activity.finishRequested = ResourceIds.GetInt(140074) != 0;
				activity.inputButtons = (CADInputButtons)ResourceIds.GetInt(140078);
			}
			#endregion

			#region protected override bool RunInBackground(params Java.Lang.String[] @params)
			/// <summary>
			/// Длительная задача.
			/// </summary>
			/// <param name="params">
			/// Параметры запуска.
			/// </param>
			protected override bool RunInBackground(params Java.Lang.String[] @params)
			{
				// The filter is sized from resources and only one element is set, so it is handed
				// to the object-selection prompt with that single value.
				int[] filter = new int[ResourceIds.GetInt(140082)];
				filter[ResourceIds.GetInt(140086)] = ResourceIds.GetInt(140090);

				try
				{
					bool selected;
					#region check an input type
					if (replaceSelection)
					{
						// A selected topo point takes priority; selectedEntity is used only when
						// its DataFlags exceed the resource threshold.
						if (activity.selectedTopoPoint != null)
						{
							selectedEntities.Add((CadEntity)activity.selectedTopoPoint);
						}
						else if (activity.selectedEntity != null &&
							activity.selectedEntity.DataFlags > (uint)ResourceIds.GetInt(140094))
						{
							selectedEntities.Add(activity.selectedEntity);
						}
						selected = (byte)ResourceIds.GetInt(140098) != 0;
					}
					else
					{
						// Only the interactive path hooks the regen callback, because only it
						// highlights entities while the user is selecting.
						activity.ExternalTaskRegen = new EventOnExternalTaskRegen(RedrawSelected);
						selected = activity.RunObjectSelection(activity.buttonLabels[ResourceIds.GetInt(140102)], filter,
							ResourceIds.GetInt(140106) != 0, ResourceIds.GetInt(140110) != 0, selectedEntities);
					}
					#endregion

					bool confirmed = false;
					// Splitting goes ahead only if selection succeeded and the count exceeds the
					// threshold; otherwise the not-confirmed cleanup runs.
					if (selected && selectedEntities.Count > ResourceIds.GetInt(140114))
					{
						// The prompt text joins a label, two table strings and the number of
						// selected entities.
						if (activity.PromptConfirmation(string.Concat(
							activity.buttonLabels[ResourceIds.GetInt(140118)],
							StringTable.GetString2(2669),
							selectedEntities.Count.ToString(),
							StringTable.GetString2(2681))))
						{
							confirmed = true;
							if (replaceSelection)
							{
								// Cleared so the activity does not keep references to entities
								// that DeleteEntities removes below.
								activity.selectedEntity = null;
								activity.selectedTopoPoint = null;
							}

							var document = activity.surveyContext;
							foreach (var item in selectedEntities)
							{
								// Items that are not polylines produce no segments, yet they stay
								// in selectedEntities and are also passed to DeleteEntities.
								if (item is PolylineEntity)
								{
									var polyline = (PolylineEntity)item;
									var segments = polyline.ToSegments();
									// When ToSegments returns null, no segments are added but the
									// polyline is still deleted.
									if (segments != null)
									{
										foreach (var segment in segments)
										{
											if (segment is CadLine)
											{
												var line = (CadLine)segment;
												line.Save(document.DataStore);

												// Each segment is saved to the data store first,
												// then added to the survey drawing data if its
												// SecondaryFlags equals the survey layer, otherwise
												// to the general drawing data.
												if (line.SecondaryFlags == document.Survey.SurveyLayer)
												{
													document.Survey.SurveyDrawingData.Add(line);
												}
												else
												{
													document.Drawing.DrawingData.Add(line);
												}
											}
											else if (segment is CadArc)
											{
												var arc = (CadArc)segment;
												arc.Save(document.DataStore);

												if (arc.SecondaryFlags == document.Survey.SurveyLayer)
												{
													document.Survey.SurveyDrawingData.Add(arc);
												}
												else
												{
													document.Drawing.DrawingData.Add(arc);
												}
											}
										}
									}
								}
							}

							// The originals are deleted only after all new segments have been
							// added; the regen hook is then removed and a full redraw is posted to
							// the UI thread.
							document.DeleteEntities(activity.cadView,
								selectedEntities, ResourceIds.GetInt(140122) != 0);
							activity.ExternalTaskRegen = null;
							RegenOnUiThread();

							activity.cadView.ResetSelection();
						}
					}

					// On cancel, failed selection or too few entities, the entities are redrawn
					// normally and the list is emptied.
					if (!confirmed)
					{
						activity.cadView.ResetSelection();

						activity.surveyContext.RedrawEntities(activity.cadView,
							selectedEntities);
						selectedEntities.Clear();
					}
					activity.ExternalTaskRegen = null;
				}
				catch
				{
				}
				// The return value comes from a resource and does not depend on whether anything
				// was exploded.
				return ResourceIds.GetInt(140126) != 0;
			}
			#endregion

			#region protected override void OnPostExecute(bool result)
			protected override void OnPostExecute(bool result)
			{
				activity.ResetPanelsAsync();
				activity.finishRequested = ResourceIds.GetInt(140130) != 0;
			}
			#endregion

			#region private void RegenOnUiThread()
			/// <summary>
			/// The background thread cannot redraw the view directly, so RegenView is posted to the
			/// UI thread.
			/// </summary>
			private void RegenOnUiThread()
			{
				activity.RunOnUiThread(new Action(RegenView));
			}
			#endregion

			#region private void RedrawSelected()
			/// <summary>
			/// Отрисовка выбранных объектов.
			/// </summary>
			private void RedrawSelected()
			{
				bool begun = activity.cadView.BeginDrawSelected();
				// The start index and step of this loop are both read from resources.
				for (int i = ResourceIds.GetInt(140134); i < selectedEntities.Count; i += ResourceIds.GetInt(140142))
				{
					selectedEntities[i].DrawWithLayer(activity.surveyContext, activity.cadView, (DrawingMode)ResourceIds.GetInt(140138));
				}
				if (begun)
				{
					activity.cadView.EndDrawSelected();
				}
			}
			#endregion

			#region private void RegenView()
			private void RegenView()
			{
				activity.cadView.Regen();
			}
			#endregion
		}
		#endregion

		#region private partial class ResetEntitiesTask : AsyncTask<Java.Lang.String, int, bool>
		private partial class ResetEntitiesTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>
		{
			/// <summary>
			/// Holds the constructor's cloneSelection flag.
			/// </summary>
			private bool isSelectionMode;
			private XCad4DActivity activity;
			private List<CadEntity> entities;

			#region public ResetEntitiesTask(XCad4DActivity cad, bool cloneSelection)
			/// <summary>
			/// Stores the flag and activity and starts with an empty entity list.
			/// </summary>
			public ResetEntitiesTask(XCad4DActivity cad, bool cloneSelection)
			{
				isSelectionMode = cloneSelection;
				activity = cad;
				entities = new List<CadEntity>();
			}
			#endregion
		}
		#endregion
	}
	#endregion
}
