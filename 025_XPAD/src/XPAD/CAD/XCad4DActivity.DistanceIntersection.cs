/*
 * Runs a distance intersection as a background AsyncTask. The user snaps a first centre and enters
 * a distance, then snaps a second centre and enters a second distance, and the two circles are
 * intersected to place a new topographic point. RunInBackground drives nested prompt loops, one
 * per step. Each step stores its result in fields shared with DrawOverlay, updates the drawing
 * flags and posts a redraw to the UI thread. DrawOverlay stays hooked to the activity for the
 * task's lifetime, and OnPostExecute resets the panels afterwards.
 */
using System;

using Android.OS;
using Android.Widget;

using MIRITIA.Cad;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using static MIRITIA.Components.UI.QuickActionWidget;

using Surveying;
using XPAD.Survey;

namespace XPAD.CAD
{
	public partial class XCad4DActivity : BaseActivity, IOnBarListener, IOnQuickActionClickListener
	{
		// Task eseguito in background per l'intersezione di due distanze
		private partial class DistanceIntersectionTask : AsyncTask<Java.Lang.String, int, bool>
		{
			protected override bool RunInBackground(params Java.Lang.String[] @params)
			{
				bool info;
				bool exitFlag;
				TTopoPoint topoPoint;
				XYZPoint pickedPoint;
				string pointName;
				int nPts;
				double groundDistance;

				// info is the task's result. It changes only after the outermost loop ends without
				// an exception, so an exception leaves it at this starting value.
				info = ResourceIds.GetInt(138912) != 0;
				exitFlag = ResourceIds.GetInt(138916) != 0;

				// While this delegate is set, the activity can call DrawOverlay on each
				// regeneration to paint the task's temporary geometry. The finally block detaches
				// it however the loops end.
				activity.ExternalTaskRegen = new EventOnExternalTaskRegen(DrawOverlay);
				try
				{
					do
					{
						// Punto principale p1
						if (activity.ReadSnappedPoint(activity.buttonLabels[ResourceIds.GetInt(138920)], ResourceIds.GetInt(138924) != 0, ResourceIds.GetInt(138928) != 0, out firstCenter, out topoPoint))
						{
							showCursor = ResourceIds.GetInt(138932) != 0;
							RequestRedraw();

							// Richiesta distanza-1
							do
							{
								if (activity.PickDistance(activity.buttonLabels[ResourceIds.GetInt(138936)], ResourceIds.GetDouble(138940), ResourceIds.GetInt(138948) != 0, firstCenter, out cursorSize, out topoPoint))
								{
									// PickDistance's output is converted to grid units for the
									// geometry. The unconverted value is kept here because the
									// second distance prompt is seeded with it.
									groundDistance = cursorSize;
									// From here cursorSize is used as the grid radius of the first
									// circle, both for IntersectCircles and in DrawOverlay.
									cursorSize = snapContext.SurveyConfig.GroundToGrid(cursorSize);
									drawFirstCircle = ResourceIds.GetInt(138952) != 0;
									RequestRedraw();

									// Punto di vertice p2
									do
									{
										if (activity.ReadSnappedPoint(activity.buttonLabels[ResourceIds.GetInt(138956)], ResourceIds.GetInt(138960) != 0, ResourceIds.GetInt(138964) != 0, out pointB, out topoPoint))
										{
											showOsnap = ResourceIds.GetInt(138968) != 0;
											RequestRedraw();

											// Richiesta distanza-2
											do
											{
												// The second distance prompt is seeded with the
												// first distance as picked, so equal distances need
												// only a confirmation.
												if (activity.PickDistance(activity.buttonLabels[ResourceIds.GetInt(138972)], groundDistance, ResourceIds.GetInt(138976) != 0, pointB, out pickTolerance, out topoPoint))
												{
													// pickTolerance becomes the grid radius of the
													// second circle, centred at pointB.
													pickTolerance = snapContext.SurveyConfig.GroundToGrid(pickTolerance);
													drawSecondCircle = ResourceIds.GetInt(138980) != 0;
													RequestRedraw();

													// Calcola i due punti
													nPts = Maths.IntersectCircles(firstCenter, cursorSize, pointB, pickTolerance, out firstIntersection, out pointD);
													if (nPts > ResourceIds.GetInt(138984))
													{
														drawFirstTopoPoint = ResourceIds.GetInt(138988) != 0;
														drawSecondTopoPoint = ResourceIds.GetInt(138992) != 0;

														// Condizioni per avere il punto nell'area cartografica
														if (activity.cadView.IsPointInCurrentView(firstIntersection.X, firstIntersection.Y, ResourceIds.GetDouble(138996)) &&
															activity.cadView.IsPointInCurrentView(pointD.X, pointD.Y, ResourceIds.GetDouble(139004)))
															RequestRedraw();
														else activity.ShowVectors(firstIntersection, pointD);

														// Selezione della soluzione piu' vicina
														do
														{
															if (activity.InputCoordinates(activity.buttonLabels[ResourceIds.GetInt(139012)], out pickedPoint))
															{
																// The candidate nearer to the picked point is
																// chosen. For example, a pick at (0,0) with
																// firstIntersection at (3,4) (distance 5) and pointD
																// at (6,8) (distance 10) takes the first branch. A
																// tie goes to the else branch.
																if (Maths.Distance2D(pickedPoint, firstIntersection) < Maths.Distance2D(pickedPoint, pointD))
																	dynamicInput = ResourceIds.GetInt(139016) != 0;
																else dynamicInput = ResourceIds.GetInt(139020) != 0;
																RequestRedraw();
															}
															else if ((int)activity.inputButtons == ResourceIds.GetInt(139024))
															{
																// The point name is taken only when a point is
																// actually saved. dynamicInput selects which
																// candidate is stored: firstIntersection when true,
																// pointD otherwise.
																pointName = snapContext.NextPointName();
																if (dynamicInput)
																	activity.SaveTopoPoint(firstIntersection, pointName);
																else activity.SaveTopoPoint(pointD, pointName);
																exitFlag = ResourceIds.GetInt(139028) != 0;
															}
															else exitFlag = ResourceIds.GetInt(139032) != 0;
														}
														while (!exitFlag);

														drawFirstTopoPoint = ResourceIds.GetInt(139036) != 0;
														drawSecondTopoPoint = ResourceIds.GetInt(139040) != 0;
														drawSecondCircle = ResourceIds.GetInt(139044) != 0;
														RequestRedraw();
														// The inner loop can only end with exitFlag true. It
														// stays true, and so ends this loop too, unless
														// inputButtons matches the resource value, in which
														// case exitFlag is reassigned from a resource flag.
														// The same pattern follows every inner loop.
														if ((int)activity.inputButtons == ResourceIds.GetInt(139048))
															exitFlag = ResourceIds.GetInt(139052) != 0;
													}
													else if (nPts == ResourceIds.GetInt(139056))
													{
														drawFirstTopoPoint = ResourceIds.GetInt(139060) != 0;
														drawSecondTopoPoint = ResourceIds.GetInt(139064) != 0;
														dynamicInput = ResourceIds.GetInt(139068) != 0;

														// With a single solution, only firstIntersection is
														// checked against the view before deciding between a
														// redraw and ShowCoordinates.
														if (activity.cadView.IsPointInCurrentView(firstIntersection.X, firstIntersection.Y, ResourceIds.GetDouble(139072)))
															RequestRedraw();
														else activity.ShowCoordinates(firstIntersection.X, firstIntersection.Y);

														// The point is saved only if the user confirms.
														// Declining leaves exitFlag unchanged, so the second
														// distance prompt can repeat.
														if (activity.PromptConfirmation(activity.buttonLabels[ResourceIds.GetInt(139080)]))
														{
															pointName = snapContext.NextPointName();
															activity.SaveTopoPoint(firstIntersection, pointName);
															exitFlag = ResourceIds.GetInt(139084) != 0;
														}

														drawFirstTopoPoint = ResourceIds.GetInt(139088) != 0;
														drawSecondTopoPoint = ResourceIds.GetInt(139092) != 0;
														drawSecondCircle = ResourceIds.GetInt(139096) != 0;
														RequestRedraw();
														if ((int)activity.inputButtons == ResourceIds.GetInt(139100))
															exitFlag = ResourceIds.GetInt(139104) != 0;
													}
													else activity.RunOnUiThread(new Action(ShowToast));
												}
												else exitFlag = ResourceIds.GetInt(139108) != 0;
											}
											while (!exitFlag);

											// These flags are updated and redrawn on leaving this
											// step, so the overlay matches the prompt the user is
											// returned to.
											drawSecondCircle = ResourceIds.GetInt(139112) != 0;
											showOsnap = ResourceIds.GetInt(139116) != 0;
											RequestRedraw();
											if ((int)activity.inputButtons == ResourceIds.GetInt(139120))
												exitFlag = ResourceIds.GetInt(139124) != 0;
										}
										else exitFlag = ResourceIds.GetInt(139128) != 0;
									}
									while (!exitFlag);

									drawFirstCircle = ResourceIds.GetInt(139132) != 0;
									RequestRedraw();
									if ((int)activity.inputButtons == ResourceIds.GetInt(139136))
										exitFlag = ResourceIds.GetInt(139140) != 0;
								}
								else exitFlag = ResourceIds.GetInt(139144) != 0;
							}
							while (!exitFlag);

							showCursor = ResourceIds.GetInt(139148) != 0;
							RequestRedraw();
							if ((int)activity.inputButtons == ResourceIds.GetInt(139152))
								exitFlag = ResourceIds.GetInt(139156) != 0;
						}
						else exitFlag = ResourceIds.GetInt(139160) != 0;
					}
					while (!exitFlag);

					info = ResourceIds.GetInt(139164) != 0;
				}
				catch {}
				finally
				{
					activity.ExternalTaskRegen = null;
				}

				return info;
			}

			/// <summary>
			/// Runs on the UI thread after RunInBackground returns. The result is not used here.
			/// </summary>
			protected override void OnPostExecute(bool result)
			{
				activity.ResetPanelsAsync();
				activity.finishRequested = ResourceIds.GetInt(139168) != 0;
			}

			// Richiede l'aggiornamento sul thread della UI
			void RequestRedraw()
			{
				// RunInBackground runs on a worker thread and Android views may only be touched on
				// the UI thread, so regeneration is posted there.
				activity.RunOnUiThread(new Action(RegenerateModel));
			}

			// UI con aggiornamento
			void DrawOverlay()
			{
				// EndDrawSelected is called at the end only when this call returned true, keeping
				// the begin/end pair balanced.
				bool drawing = activity.cadView.BeginDrawSelected();

				if (showCursor)
				{
					// The first circle needs both showCursor and drawFirstCircle. The second
					// circle also needs showOsnap and drawSecondCircle.
					if (drawFirstCircle)
					{
						activity.cadView.DrawCircle(firstCenter.X, firstCenter.Y, ResourceIds.GetDouble(139172), cursorSize, (short)ResourceIds.GetInt(139180), (short)ResourceIds.GetInt(139184), (short)ResourceIds.GetInt(139188), (short)ResourceIds.GetInt(139192), ResourceIds.GetSingle(139196), (DrawingMode)ResourceIds.GetInt(139200));
						if (showOsnap && drawSecondCircle)
							activity.cadView.DrawCircle(pointB.X, pointB.Y, ResourceIds.GetDouble(139204), pickTolerance, (short)ResourceIds.GetInt(139212), (short)ResourceIds.GetInt(139216), (short)ResourceIds.GetInt(139220), (short)ResourceIds.GetInt(139224), ResourceIds.GetSingle(139228), (DrawingMode)ResourceIds.GetInt(139232));
					}
				}

				// Disegna
				if (showCursor)
				{
					// The snap symbol at the first centre follows showCursor alone. The symbol at
					// the second centre and the candidate points need showOsnap as well.
					activity.cadView.DrawOsnapSymbol((OsnapType)ResourceIds.GetInt(139236), firstCenter.X, firstCenter.Y, firstCenter.Z.Value, ResourceIds.GetInt(139240), ResourceIds.GetInt(139244) != 0);
					if (showOsnap)
					{
						activity.cadView.DrawOsnapSymbol((OsnapType)ResourceIds.GetInt(139248), pointB.X, pointB.Y, pointB.Z.Value, ResourceIds.GetInt(139252), ResourceIds.GetInt(139256) != 0);

						short line;

						// Disegna i punti di soluzione
						line = (short)ResourceIds.GetInt(139260);
						if (drawFirstTopoPoint)
						{
							// The two calls differ only in the resource ids for label and style,
							// so the candidate selected through dynamicInput is drawn differently
							// from the other.
							if (dynamicInput)
								activity.cadView.DrawTopoPoint(firstIntersection.X, firstIntersection.Y, firstIntersection.Z.Value, activity.buttonLabels[ResourceIds.GetInt(139264)], "", firstIntersection.Z, (short)ResourceIds.GetInt(139268), (short)ResourceIds.GetInt(139272), (short)ResourceIds.GetInt(139276), (short)ResourceIds.GetInt(139280), (DrawingMode)ResourceIds.GetInt(139284), (TopoPointType)ResourceIds.GetInt(139288), ResourceIds.GetInt(139292) != 0, ref line, null);
							else activity.cadView.DrawTopoPoint(firstIntersection.X, firstIntersection.Y, firstIntersection.Z.Value, activity.buttonLabels[ResourceIds.GetInt(139296)], "", firstIntersection.Z, (short)ResourceIds.GetInt(139300), (short)ResourceIds.GetInt(139304), (short)ResourceIds.GetInt(139308), (short)ResourceIds.GetInt(139312), (DrawingMode)ResourceIds.GetInt(139316), (TopoPointType)ResourceIds.GetInt(139320), ResourceIds.GetInt(139324) != 0, ref line, null);
						}

						line = (short)ResourceIds.GetInt(139328);
						// pointD is drawn in the same way as firstIntersection, with its own set
						// of resource ids.
						if (drawSecondTopoPoint)
						{
							if (dynamicInput)
								activity.cadView.DrawTopoPoint(pointD.X, pointD.Y, pointD.Z.Value, activity.buttonLabels[ResourceIds.GetInt(139332)], "", pointD.Z, (short)ResourceIds.GetInt(139336), (short)ResourceIds.GetInt(139340), (short)ResourceIds.GetInt(139344), (short)ResourceIds.GetInt(139348), (DrawingMode)ResourceIds.GetInt(139352), (TopoPointType)ResourceIds.GetInt(139356), ResourceIds.GetInt(139360) != 0, ref line, null);
							else activity.cadView.DrawTopoPoint(pointD.X, pointD.Y, pointD.Z.Value, activity.buttonLabels[ResourceIds.GetInt(139364)], "", pointD.Z, (short)ResourceIds.GetInt(139368), (short)ResourceIds.GetInt(139372), (short)ResourceIds.GetInt(139376), (short)ResourceIds.GetInt(139380), (DrawingMode)ResourceIds.GetInt(139384), (TopoPointType)ResourceIds.GetInt(139388), ResourceIds.GetInt(139392) != 0, ref line, null);
						}
					}
				}

				if (drawing) activity.cadView.EndDrawSelected();
			}

			// Messaggio quando l'intersezione non da' soluzioni
			void ShowToast()
			{
				// The message text and toast length both come from resources.
				MIRITIA.Core.Toast.MakeText(activity, activity.buttonLabels[ResourceIds.GetInt(139396)], (ToastLength)ResourceIds.GetInt(139400)).Show();
			}
		}
	}
}
