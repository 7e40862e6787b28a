/*
 * Runs interactive circle and arc drawing commands for the CAD activity as nested background
 * tasks. CircleRadiusTask reads a center point and a distance, then saves a circle. ArcDrawTask
 * reads three points, fits a circle through them and saves either that circle or the arc through
 * the points, depending on its mode. When all three points have an elevation, the arc is stored as
 * a polyline with bulge vertices; otherwise it is stored as a flat CadArc. New entities are saved
 * to the survey database, added to the drawing and drawn from the worker thread, with the view
 * repaint posted to the UI thread. Both tasks show a warning when their result is false, reset the
 * panels and set finishRequested once the work completes.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.Views;
using Android.Widget;

using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.QuickActionWidget;
using static MIRITIA.Components.UI.ToolBar;
using XPAD.Survey;
using Surveying;

namespace XPAD.CAD
{
	public partial class XCad4DActivity:
		BaseActivity,
		IOnBarListener,
		IOnQuickActionClickListener
	{
		private partial class CircleRadiusTask : AsyncTask<Java.Lang.String, int, bool>
		{
			/// <summary>
			/// Keeps reading centers until input mode ends or no snapped point is returned. Any
			/// exception is swallowed and ends the loop, so the method returns whatever result was
			/// last set.
			/// </summary>
			protected override bool RunInBackground(params Java.Lang.String[] @params)
			{
				// The radius read here only seeds the first PickDistance call. PickDistance writes
				// the picked value back, so each pick becomes the default for the next circle.
				bool result = ResourceIds.GetInt(136648) != 0;
				double radius = ResourceIds.GetDouble(136652);
				
				try
				{
					XYZPoint center;
					TTopoPoint centerPoint;
					
					while (this.activity.IsInputMode() &&
						this.activity.ReadSnappedPoint(
							this.activity.buttonLabels[ResourceIds.GetInt(136688)],
							ResourceIds.GetInt(136692) != 0,
							ResourceIds.GetInt(136696) != 0,
							out center,
							out centerPoint))
					{
						TTopoPoint radiusPoint;
						
						if (this.activity.IsInputMode() &&
							this.activity.PickDistance(
								this.activity.buttonLabels[ResourceIds.GetInt(136680)],
								radius,
								ResourceIds.GetInt(136684) != 0,
								center,
								out radius,
								out radiusPoint))
						{
							// A radius below the configured minimum creates nothing. The input
							// buttons are still reset below.
							if (radius >= ResourceIds.GetDouble(136660))
							{
								// The picked distance is a ground value, so it is converted to
								// grid units before it is stored. ArcDrawTask keeps the fitted
								// radius unchanged because it comes from point coordinates.
								double gridRadius = this.activity.surveyContext.SurveyConfig.GroundToGrid(radius);
	
								CircleEntity circle = new CircleEntity();
								circle.LayerIndex = this.activity.surveyContext.CadConfig.CurrentLayer;
								circle.Center = center;
								circle.Radius = gridRadius;
							
								// Point ids are filled only when the input snapped to a topo
								// point, using that point's DataFlags.
								if (centerPoint != null)
									circle.CenterPointId = centerPoint.DataFlags;
								if (radiusPoint != null)
									circle.RadiusPointId = radiusPoint.DataFlags;
							
								// The circle is saved, added, registered and then drawn, so it is
								// persisted before it appears in the view.
								circle.Save(this.activity.surveyContext.Database);
								this.activity.surveyContext.Drawing.Entities.Add(circle);
								this.activity.surveyContext.RegisterEntity(circle);
								circle.DrawWithLayer(this.activity.surveyContext, 
									this.activity.cadView, (DrawingMode)ResourceIds.GetInt(136668));
								// The task runs on a worker thread, so the view repaint has to be
								// marshalled to the UI thread.
								RepaintOnUiThread();
								result = ResourceIds.GetInt(136672) != 0;
							}
							
							this.activity.inputButtons = (CADInputButtons)ResourceIds.GetInt(136676);
						}
					}
				}
				catch {}
				
				return result;
			}
			
			/// <summary>
			/// Runs on the UI thread after RunInBackground returns.
			/// </summary>
			protected override void OnPostExecute(bool result)
			{
				if (!result) MIRITIA.Messages.MessageWarningOK(this.activity, 
					MainActivity.APP_NAME,
					activity.buttonLabels[ResourceIds.GetInt(136700)]);
				
				activity.ResetPanelsAsync();
				activity.finishRequested = ResourceIds.GetInt(136704) != 0;
			}

			private void RepaintOnUiThread()
			{
				((Android.App.Activity)this.activity).RunOnUiThread (RequestRepaint);
			}
			
			private void RequestRepaint()
			{
				this.activity.cadView.Repaint();
			}
		}

		/// <summary>
		/// Draws a three-point circle or arc. The first point is kept while more second and third
		/// points are read, so several shapes can share a start point.
		/// </summary>
		private class ArcDrawTask : AsyncTask<Java.Lang.String, int, bool>
		{
			private XCad4DActivity activity;
			/// <summary>
			/// Compared with a configured value to choose between an arc and a full circle.
			/// </summary>
			private short arcMode;
			
			public ArcDrawTask(XCad4DActivity owner, short mode)
			{
				this.activity = owner;
				this.arcMode = mode;
			}
			
			/// <summary>
			/// Runs on the UI thread before the background work starts, so these flags are set
			/// before input begins.
			/// </summary>
			protected override void OnPreExecute()
			{
				this.activity.finishRequested = ResourceIds.GetInt(136708) != 0;
				this.activity.inputButtons = (CADInputButtons)ResourceIds.GetInt(136712);
			}
			
			protected override bool RunInBackground(params Java.Lang.String[] @params)
			{
				// x, y and z are only scratch outputs of the maths calls. chordSide and centerSide
				// keep the values that decide orientation.
				double x = 0, y = 0, z = 0, chordSide = 0, centerSide = 0;
				bool result = ResourceIds.GetInt(136716) != 0;
				uint firstId, secondId, thirdId;
				XYZPoint first, second, third;
				XYZPoint center = new XYZPoint();
				
				try
				{
					TTopoPoint firstPoint;
				
					// The outer loop reads a new first point each time the inner loop ends.
					while (this.activity.IsInputMode() &&
						this.activity.ReadSnappedPoint(
							this.activity.buttonLabels[ResourceIds.GetInt(136860)],
							ResourceIds.GetInt(136864) != 0,
							ResourceIds.GetInt(136868) != 0,
							out first,
							out firstPoint))
					{
						bool readSecondAgain;
						
						// The inner loop reads a second and a third point. Cancelling the second
						// point breaks out to pick a new first point.
						do
						{
							TTopoPoint secondPoint;
							
							if (!(this.activity.IsInputMode() &&
								this.activity.ReadSnappedPoint(
									this.activity.buttonLabels[ResourceIds.GetInt(136848)],
									ResourceIds.GetInt(136852) != 0,
									ResourceIds.GetInt(136856) != 0,
									out second,
									out secondPoint)))
								break;
							
							TTopoPoint thirdPoint;
							
							if (this.activity.IsInputMode() &&
								this.activity.ReadSnappedPoint(
									this.activity.buttonLabels[ResourceIds.GetInt(136832)],
									ResourceIds.GetInt(136836) != 0,
									ResourceIds.GetInt(136840) != 0,
									out third,
									out thirdPoint))
							{
								// A point that was not snapped to a topo point gets the configured
								// fallback id instead of DataFlags.
								if (firstPoint != null) 
									firstId = firstPoint.DataFlags;
								else 
									firstId = (uint)ResourceIds.GetInt(136720);
								
								if (secondPoint != null) 
									secondId = secondPoint.DataFlags;
								else 
									secondId = (uint)ResourceIds.GetInt(136724);
								
								if (thirdPoint != null) 
									thirdId = thirdPoint.DataFlags;
								else 
									thirdId = (uint)ResourceIds.GetInt(136728);
							
								double radius;
								
								// When Points2Circle returns false, no entity is created and
								// result keeps its previous value.
								if (MIRITIA.Core.Maths.Points2Circle(
									first.X, first.Y, second.X, second.Y, third.X, third.Y, 
									out center.X, out center.Y, out radius))
								{
									if (this.arcMode == ResourceIds.GetInt(136732))
									{
										// Only chordSide is used from this call. Its magnitude
										// must exceed the configured threshold before an arc is
										// made, and its sign sets the direction.
										MIRITIA.Core.Maths.XY2DistSq (first.X, first.Y, second.X, second.Y, third.X, third.Y, 
											out x, out y, out z, out chordSide);
										
										if (System.Math.Abs (chordSide) > ResourceIds.GetDouble(136736)) 
										{	
											bool clockwise = chordSide > ResourceIds.GetDouble(136744);
											
											// With elevations on all three points, a polyline is
											// built so each vertex keeps its own Z. Otherwise a
											// flat CadArc is made from the fitted center.
											if (first.Z.IsValue && second.Z.IsValue && third.Z.IsValue)	
											{
												PolylineEntity polyline = AddPolylineEntity(ResourceIds.GetInt(136752) != 0);
												
												MIRITIA.Core.Maths.XY2DistSq (first.X, first.Y, second.X, second.Y, center.X, center.Y, 
													out x, out y, out z, out centerSide);
												
												// This checks whether the center lies on the same
												// side of the first chord as the orientation sign.
												// The result picks which bulge formula applies.
												bool sameSide = (System.Math.Sign (chordSide) == System.Math.Sign (centerSide) ? 1 : 0) == ResourceIds.GetInt(136756);
												
												double chord = MIRITIA.Core.Maths.Distance2D (first, second);
												// The bulge is the sagitta divided by the
												// half-chord, where d is the distance from the
												// center to the chord. The sagitta is radius plus d
												// on one branch and radius minus d on the other.
												// With radius 5 and halfChord 3, d = sqrt(25 - 9) =
												// 4, so the bulge is 9/3 = 3 or 1/3.
												double halfChord = chord / ResourceIds.GetDouble(136760);
												double bulge;
												if (sameSide) 
												{
													bulge = (radius + System.Math.Sqrt (radius * radius - halfChord * halfChord)) / halfChord;
												}
												else 
													bulge = (radius - System.Math.Sqrt (radius * radius - halfChord * halfChord)) / halfChord;
												// A clockwise arc stores a negative bulge.
												if (clockwise) bulge = -bulge;

												AddArcVertex (polyline, first, bulge, firstId);
												
												// The same computation is repeated for the chord
												// from the second point to the third.
												MIRITIA.Core.Maths.XY2DistSq (second.X, second.Y, third.X, third.Y, center.X, center.Y, 
													out x, out y, out z, out centerSide);
												
												sameSide = (System.Math.Sign (chordSide) == System.Math.Sign (centerSide) ? 1 : 0) == ResourceIds.GetInt(136768);
												
												chord = MIRITIA.Core.Maths.Distance2D (second, third);
												halfChord = chord / ResourceIds.GetDouble(136772);
												
												if (sameSide)
												{
													bulge = (radius + System.Math.Sqrt (radius * radius - halfChord * halfChord)) / halfChord;
												}
												else 
													bulge = (radius - System.Math.Sqrt (radius * radius - halfChord * halfChord)) / halfChord;
												if (clockwise) bulge = -bulge;

												AddArcVertex (polyline, second, bulge, secondId);
												// The last vertex gets the configured bulge because
												// no segment follows it.
												AddArcVertex (polyline, third, ResourceIds.GetDouble(136780), thirdId);
												FinishEntity (polyline);
											}
											else
											{
												double dirX, dirY, normalX, normalY;
												
												// The unit direction from the center to the first
												// point is converted into the start angle. The third
												// point gives the end angle.
												MIRITIA.Core.Maths.Versore (center.X, center.Y, first.X, first.Y, 
													out dirX, out dirY, out normalX, out normalY, out z);	
												
												double startAngle = MIRITIA.Core.Maths.Versore2Ang (dirX, dirY);
												
												MIRITIA.Core.Maths.Versore (center.X, center.Y, third.X, third.Y, 
													out dirX, out dirY, out normalX, out normalY, out z);	
												
												double endAngle = MIRITIA.Core.Maths.Versore2Ang(dirX, dirY);
												
												// The end angle is shifted by the configured amount
												// so that it lies below the start for clockwise arcs
												// and above it otherwise. This keeps the sweep
												// direction consistent with the Clockwise flag.
												if (clockwise && endAngle > startAngle) 
													endAngle -= ResourceIds.GetDouble(136788);
												if (!clockwise && endAngle < startAngle) 
													endAngle += ResourceIds.GetDouble(136796);
													
												CadArc arc = new CadArc();
												arc.LayerIndex = this.activity.surveyContext.CadConfig.CurrentLayer;
												arc.Center = center;
												arc.Radius = radius;
												arc.StartAngle = startAngle;
												arc.EndAngle = endAngle;
												arc.StartPointHandle = firstId;
												arc.EndPointHandle = thirdId;
												arc.OwnerHandle = (uint)ResourceIds.GetInt(136804);
												arc.Clockwise = clockwise;
												arc.Save(this.activity.surveyContext.Database);
												this.activity.surveyContext.Drawing.Entities.Add(arc);
												this.activity.surveyContext.RegisterEntity(arc);
												arc.DrawWithLayer(this.activity.surveyContext, 
													this.activity.cadView, (DrawingMode)ResourceIds.GetInt(136808));
			
												RepaintOnUiThread();
											}
										}
									}
									else 
									{
										// A full circle stores the configured center and radius
										// ids, plus the three defining point ids.
										CircleEntity circle = new CircleEntity();
										circle.LayerIndex = this.activity.surveyContext.CadConfig.CurrentLayer;
										circle.Center = center;
										circle.Radius = radius;
										circle.CenterPointId = (uint)ResourceIds.GetInt(136812);
										circle.RadiusPointId = (uint)ResourceIds.GetInt(136816);
										circle.Point1Id = firstId;
										circle.Point2Id = secondId;
										circle.Point3Id = thirdId;
										circle.Save(this.activity.surveyContext.Database);
										this.activity.surveyContext.Drawing.Entities.Add(circle);
										this.activity.surveyContext.RegisterEntity(circle);
										circle.DrawWithLayer(this.activity.surveyContext, 
											this.activity.cadView, (DrawingMode)ResourceIds.GetInt(136820));

										RepaintOnUiThread();
									}
									
									// Result becomes true-like only after a successful fit, even
									// if the arc branch skipped creation because chordSide was too
									// small.
									result = ResourceIds.GetInt(136824) != 0;
								}	
			
								this.activity.inputButtons = (CADInputButtons)ResourceIds.GetInt(136828);
							}
							
							// Another second point is read only when the input buttons are
							// non-zero and either equal the configured value or the last attempt
							// failed.
							readSecondAgain = !(((int)this.activity.inputButtons != ResourceIds.GetInt(136844) && result) || 
								this.activity.inputButtons == 0);
						}
						while (readSecondAgain);
					}
				}
				catch {}

				return result;
			}

			/// <summary>
			/// Runs on the UI thread. It warns only when no shape was completed.
			/// </summary>
			protected override void OnPostExecute(bool result)
			{
				if (!result) 
					MIRITIA.Messages.MessageWarningOK (this.activity, 
				                       MainActivity.APP_NAME,
					                   activity.buttonLabels[ResourceIds.GetInt(136872)]);
				
				activity.ResetPanelsAsync();						
				activity.finishRequested = ResourceIds.GetInt(136876) != 0;
			}				
		
			private void RepaintOnUiThread()
			{
				((Android.App.Activity)this.activity).RunOnUiThread (RequestRepaint);
			}
									
			/// <summary>
			/// The flag decides whether the polyline joins the drawing and registry now. Saving
			/// happens later in FinishEntity.
			/// </summary>
			private PolylineEntity AddPolylineEntity(bool addToDrawing)
			{
				PolylineEntity polyline = new PolylineEntity();
				polyline.LayerIndex = this.activity.surveyContext.CadConfig.CurrentLayer;
				
				if (addToDrawing)
				{
					this.activity.surveyContext.Drawing.Entities.Add(polyline);
					this.activity.surveyContext.RegisterEntity(polyline);
				}
				
				return polyline;
			}
			
			/// <summary>
			/// The bulge is stored in the vertex's Distance field and the point id in Code. The
			/// extent is updated and the polyline redrawn after each vertex, so the partial shape
			/// is visible while it is built.
			/// </summary>
			private void AddArcVertex(PolylineEntity polyline, XYZPoint location, double bulge, uint pointId)
			{
				PointRecord vertex = new PointRecord();
				vertex.Location = location;
				vertex.Distance = bulge;
				vertex.Code = pointId;							
				polyline.AddVertex(vertex);
				polyline.UpdateExtent();
				polyline.DrawWithLayer(this.activity.surveyContext, 
					this.activity.cadView, (DrawingMode)ResourceIds.GetInt(136880));											

				RepaintOnUiThread();
			}

			/// <summary>
			/// The closed flag is updated before saving, so the stored record matches the final
			/// vertex list.
			/// </summary>
			private void FinishEntity(PolylineEntity polyline)
			{
				polyline.UpdateClosedFlag();
				polyline.Save(this.activity.surveyContext.Database);
				polyline.DrawWithLayer(this.activity.surveyContext, 
				    this.activity.cadView, (DrawingMode)ResourceIds.GetInt(136884));											

				RepaintOnUiThread();
			}
			
			private void RequestRepaint()
			{
				this.activity.cadView.Repaint();
			}
		}

		private partial class CadPointInputTask : AsyncTask<Java.Lang.String, int, bool>, ViewTreeObserver.IOnGlobalLayoutListener
		{
			/// <summary>
			/// Holds the owning activity, its layout and CAD view, one field per input panel type,
			/// and the numeric and point state for the current input. That state includes the arc
			/// center, end angle, direction flag, last point and current polyline.
			/// </summary>
			private CommandLineInvoker document;
			private XCad4DActivity activity;
			private RelativeLayout layout;
			private XPAD.Survey.PanelTopoPointInput topoPointPanel;
			private MIRITIA.Components.UI.PanelDistanceInput distancePanel;
			private MIRITIA.Components.UI.PanelUpDownAzimuthInput upDownAzimuthPanel;
			private MIRITIA.Components.UI.PanelAzimuthButtonInput azimuthButtonPanel;
			private MIRITIA.Components.UI.PanelLeftRightDirectionInput leftRightPanel;
			private MIRITIA.Components.UI.PanelAngleEdit anglePanel;
			/// <summary>
			/// ComboInput is the only public field, so it can be read and set from outside the
			/// task.
			/// </summary>
			public MIRITIA.Components.UI.PanelComboInput ComboInput;
			private int inputIndex;
			private double distance;
			private double azimuth;
			private double angleValue;
			private double initialOffset;
			private MIRITIA.Core.XYZPoint arcCenter;
			private double gridStep;
			private double endAngle;
			private bool clockwise;
			private double lastDistance;
			private XPAD.Survey.TTopoPoint selectedPoint;
			private XPAD.Survey.TTopoPoint lastPoint;
			private PolylineEntity currentPolyline;
			private List<XPAD.Survey.TTopoPoint> topoPoints;
			private MIRITIA.Cad.XCAD cadView;
		}
	}
}
