/*
 * Builds the text reports and runs the background loops behind the CAD view's point inquiry
 * commands. The coordinate report projects a point onto a CAD entity and lists distances, height
 * difference and station in grid terms, and also in ground terms when a combined scale factor is
 * on. The point info task loops on snapped picks. For each pick it highlights the result in the
 * view, builds its report, opens CADInfoActivity with it, then clears the highlight before the
 * next pick. Each task reaches the activity's view, labels, flags and selection state through the
 * parent it stores at construction.
 */
using System;
namespace XPAD.CAD
{
	public partial class XCad4DActivity : MIRITIA.Components.UI.BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, MIRITIA.Components.UI.QuickActionWidget.IOnQuickActionClickListener
	{
		private partial class CoordinateReportTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>
		{
			/// <summary>
			/// Returns an empty list when XYZ2StationOffset cannot project the point onto the
			/// entity. Otherwise the lines come in blank-separated groups: ground distances
			/// (combined scale factor only), then grid distances with 3D distance and height
			/// difference when both heights exist, then station values.
			/// </summary>
			private System.Collections.Generic.List<string> BuildPointReport(MIRITIA.Core.XYZPoint point, Surveying.CadEntity entity)
			{
				System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
				double station, offset, elevation;
				// Receives the projected point on the entity through the out arguments of the
				// projection call below.
				MIRITIA.Core.XYZPoint projected = default;
				if (entity.XYZ2StationOffset(point.X, point.Y, out projected.X, out projected.Y, out projected.Z, out station, out offset, out elevation))
				{
					string line;
					double unitX, unitY, unitZ, azimuth, distance;
					MIRITIA.Core.Maths.Versore(point, projected, out unitX, out unitY, out unitZ, out azimuth, out distance);
					// Positive when the projected point lies above the picked point. It feeds the
					// ground slope line and the height difference line.
					double heightDifference = projected.Z.Value - point.Z.Value;
					if (context.SurveyConfig.IsCombinedScaleFactor)
					{
						line = string.Concat(activity.buttonLabels[Surveying.ResourceIds.GetInt(140688)], Surveying.StringTable.GetString2(2669), activity.buttonLabels[Surveying.ResourceIds.GetInt(140692)], Surveying.StringTable.GetString2(2681));
						line += Surveying.StringTable.GetString2(2983);
						line += activity.buttonLabels[Surveying.ResourceIds.GetInt(140696)];
						line += Surveying.StringTable.GetString2(26621);
						// The distance from Versore is converted from grid to ground with the
						// survey configuration before formatting.
						double groundDistance = context.SurveyConfig.GridToGround(distance);
						line += MIRITIA.Core.Maths.DistanceToString(groundDistance, context.LineStore.Units.DistanceUnit, (int)context.LineStore.Precision.Distance, Surveying.ResourceIds.GetInt(140700) != 0);
						lines.Add(line);
						if (point.Z.IsValue && projected.Z.IsValue)
						{
							line = Surveying.StringTable.GetString2(2983);
							line += activity.buttonLabels[Surveying.ResourceIds.GetInt(140704)];
							line += Surveying.StringTable.GetString2(26621);
							// Combines ground distance and height difference by Pythagoras; for
							// example, 3 and 4 give 5.
							groundDistance = System.Math.Sqrt(groundDistance * groundDistance + heightDifference * heightDifference);
							line += MIRITIA.Core.Maths.DistanceToString(groundDistance, context.LineStore.Units.DistanceUnit, (int)context.LineStore.Precision.Distance, Surveying.ResourceIds.GetInt(140708) != 0);
							lines.Add(line);
						}
						// A blank entry closes the ground block so the grid block that follows
						// reads as a separate group.
						lines.Add("");
					}
					// With a combined scale factor the grid heading is composed from two labels;
					// otherwise a single label is used.
					if (context.SurveyConfig.IsCombinedScaleFactor)
					{
						line = string.Concat(activity.buttonLabels[Surveying.ResourceIds.GetInt(140712)], Surveying.StringTable.GetString2(2669), activity.buttonLabels[Surveying.ResourceIds.GetInt(140716)], Surveying.StringTable.GetString2(2681));
					}
					else
					{
						line = activity.buttonLabels[Surveying.ResourceIds.GetInt(140720)];
					}
					line += Surveying.StringTable.GetString2(2983);
					line += activity.buttonLabels[Surveying.ResourceIds.GetInt(140724)];
					line += Surveying.StringTable.GetString2(26621);
					line += MIRITIA.Core.Maths.DistanceToString(distance, context.LineStore.Units.DistanceUnit, (int)context.LineStore.Precision.Distance, Surveying.ResourceIds.GetInt(140728) != 0);
					lines.Add(line);
					if (point.Z.IsValue && projected.Z.IsValue)
					{
						line = Surveying.StringTable.GetString2(2983);
						line += activity.buttonLabels[Surveying.ResourceIds.GetInt(140732)];
						line += Surveying.StringTable.GetString2(26621);
						// The 3D distance needs both heights, which is why it sits inside the
						// IsValue check.
						line += MIRITIA.Core.Maths.DistanceToString(MIRITIA.Core.Maths.Distance3D(point.X, point.Y, point.Z.Value, projected.X, projected.Y, projected.Z.Value), context.LineStore.Units.DistanceUnit, (int)context.LineStore.Precision.Distance, Surveying.ResourceIds.GetInt(140736) != 0);
						lines.Add(line);
						line = activity.buttonLabels[Surveying.ResourceIds.GetInt(140740)];
						line += Surveying.StringTable.GetString2(26649);
						// Height difference is formatted with the height precision rather than the
						// distance precision.
						line += MIRITIA.Core.Maths.DistanceToString(heightDifference, context.LineStore.Units.DistanceUnit, (int)context.LineStore.Precision.Height, Surveying.ResourceIds.GetInt(140744) != 0);
						lines.Add(line);
					}
					lines.Add("");
					if (context.SurveyConfig.IsCombinedScaleFactor)
					{
						line = string.Concat(activity.buttonLabels[Surveying.ResourceIds.GetInt(140748)], Surveying.StringTable.GetString2(2669), activity.buttonLabels[Surveying.ResourceIds.GetInt(140752)], Surveying.StringTable.GetString2(2681));
						line += Surveying.StringTable.GetString2(26649);
						// The station is converted from grid to ground before formatting; the grid
						// station line follows for both configurations.
						line += MIRITIA.Core.Maths.StationToString(context.SurveyConfig.GridToGround(station), context.LineStore.Units.DistanceUnit, context.LineStore.Units.StationFormat, (int)context.LineStore.Precision.Station, Surveying.ResourceIds.GetInt(140756) != 0);
						lines.Add(line);
						line = string.Concat(activity.buttonLabels[Surveying.ResourceIds.GetInt(140760)], Surveying.StringTable.GetString2(2669), activity.buttonLabels[Surveying.ResourceIds.GetInt(140764)], Surveying.StringTable.GetString2(2681));
					}
					else
					{
						line = activity.buttonLabels[Surveying.ResourceIds.GetInt(140768)];
					}
					line += Surveying.StringTable.GetString2(26649);
					line += MIRITIA.Core.Maths.StationToString(station, context.LineStore.Units.DistanceUnit, context.LineStore.Units.StationFormat, (int)context.LineStore.Precision.Station, Surveying.ResourceIds.GetInt(140772) != 0);
					lines.Add(line);
				}
				return lines;
			}
			private void ShowMessage()
			{
				// Shows a toast whose text comes from the activity's label table and whose
				// duration is cast from a resource value.
				MIRITIA.Core.Toast.MakeText(activity, activity.buttonLabels[Surveying.ResourceIds.GetInt(140776)], (Android.Widget.ToastLength)Surveying.ResourceIds.GetInt(140780)).Show();
			}
		}
		/// <summary>
		/// Background task for repeated point inquiries: each snapped pick is highlighted, reported
		/// in CADInfoActivity and then un-highlighted until picking stops.
		/// </summary>
		private class PointInfoTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>
		{
			private XCad4DActivity activity;
			private Surveying.CommandLineInvoker context;
			public PointInfoTask(XCad4DActivity parent)
			{
				activity = parent;
				// The survey context is captured once here, so a later reassignment of the
				// parent's surveyContext is not seen by this task.
				context = parent.surveyContext;
			}
			protected override void OnPreExecute()
			{
				// Sets the activity's finishRequested flag before the loop starts; OnPostExecute
				// sets it again when the task ends.
				activity.finishRequested = Surveying.ResourceIds.GetInt(140784) != 0;
			}
			protected override bool RunInBackground(params Java.Lang.String[] @params)
			{
				bool success = Surveying.ResourceIds.GetInt(140788) != 0;
				bool done = (byte)Surveying.ResourceIds.GetInt(140792) != 0;
				MIRITIA.Core.XYZPoint point;
				point = default(MIRITIA.Core.XYZPoint);
				try
				{
					// done changes only when ReadSnappedPoint reports no point, so that branch or
					// an exception is what ends the loop.
					do
					{
						XPAD.Survey.TTopoPoint topoPoint;
						// On success, topoPoint holds the topographic point hit by the pick, or
						// null when only raw snapped coordinates were read.
						if (activity.ReadSnappedPoint(activity.buttonLabels[Surveying.ResourceIds.GetInt(140796)], Surveying.ResourceIds.GetInt(140800) != 0, Surveying.ResourceIds.GetInt(140804) != 0, out point, out topoPoint))
						{
							if (topoPoint != null)
							{
								// The topo point is kept on the activity so the cleanup after this
								// pass can redraw and release it.
								activity.selectedTopoPoint = topoPoint;
								activity.IsSelectionActive = Surveying.ResourceIds.GetInt(140808) != 0;
								topoPoint.DrawWithLayer(context, activity.cadView, (MIRITIA.Cad.DrawingMode)Surveying.ResourceIds.GetInt(140812));
							}
							else
							{
								activity.selectedTopoPoint = null;
								activity.IsSelectionActive = Surveying.ResourceIds.GetInt(140816) != 0;
								activity.SelectedPoint = point;
								activity.cadView.DrawOsnapSymbol((MIRITIA.Cad.OsnapType)Surveying.ResourceIds.GetInt(140820), point.X, point.Y, point.Z.Value, Surveying.ResourceIds.GetInt(140824), Surveying.ResourceIds.GetInt(140828) != 0);
							}
							// Pauses the background thread for a resource-defined interval after
							// drawing the highlight and before starting the info screen.
							System.Threading.Thread.Sleep(Surveying.ResourceIds.GetInt(140832));
							System.Collections.Generic.List<string> lines = BuildTopoPointReport(point, topoPoint);
							Android.Content.Intent intent = new Android.Content.Intent(activity, typeof(CADInfoActivity));
							intent.PutExtra(Surveying.StringTable.GetString2(26631), activity.buttonLabels[Surveying.ResourceIds.GetInt(140836)]);
							// The report lines travel to CADInfoActivity as a string array list
							// extra.
							intent.PutStringArrayListExtra(Surveying.StringTable.GetString2(76), lines);
							intent.PutExtra(Surveying.StringTable.GetString2(26640), Surveying.ResourceIds.GetInt(140840) != 0);
							activity.StartActivityForResult(intent, Surveying.ResourceIds.GetInt(140844));
						}
						else
						{
							done = (byte)Surveying.ResourceIds.GetInt(140848) != 0;
						}
						// Cleanup runs after every pass, whether or not a point was read. It hides
						// the osnap symbol, redraws and releases any highlighted topo point, and
						// resets the selection flag so the next pick starts clear.
						if (activity.IsSelectionActive)
						{
							activity.cadView.HideOsnapSymbol();
						}
						if (activity.selectedTopoPoint != null)
						{
							activity.selectedTopoPoint.IsEnabled = Surveying.ResourceIds.GetInt(140852) != 0;
							activity.selectedTopoPoint.DrawWithLayer(context, activity.cadView, (MIRITIA.Cad.DrawingMode)Surveying.ResourceIds.GetInt(140856));
							activity.selectedTopoPoint = null;
						}
						activity.IsSelectionActive = Surveying.ResourceIds.GetInt(140860) != 0;
					}
					while (!done);
					// Reached only when the loop ends without an exception. An exception skips
					// this line, and the empty catch leaves success at its initial value.
					success = Surveying.ResourceIds.GetInt(140864) != 0;
				}
				catch
				{
				}
				return success;
			}
			protected override void OnPostExecute(bool result)
			{
				// Runs after the background loop finishes to restore the activity's panels and
				// update finishRequested.
				activity.ResetPanelsAsync();
				activity.finishRequested = Surveying.ResourceIds.GetInt(140868) != 0;
			}
			/// <summary>
			/// A topo point is reported through AppendPointLines; a bare snapped point gets only
			/// its coordinates under a label.
			/// </summary>
			private System.Collections.Generic.List<string> BuildTopoPointReport(MIRITIA.Core.XYZPoint point, XPAD.Survey.TTopoPoint topoPoint)
			{
				System.Collections.Generic.List<string> lines = new System.Collections.Generic.List<string>();
				if (topoPoint != null)
				{
					activity.AppendPointLines(topoPoint, lines, Surveying.StringTable.GetString2(540));
				}
				else
				{
					activity.AppendCoordinateLines(activity.buttonLabels[Surveying.ResourceIds.GetInt(140872)], point, lines);
				}
				return lines;
			}
		}
		private partial class PickAsyncTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>
		{
			private XCad4DActivity activity;
			private Surveying.CommandLineInvoker context;
			/// <summary>
			/// Set in OnPreExecute from whether the activity had a selected entity when the task
			/// started.
			/// </summary>
			private bool selectionMissing;
			public PickAsyncTask(XCad4DActivity parent)
			{
				activity = parent;
				context = parent.surveyContext;
			}
			protected override void OnPreExecute()
			{
				activity.finishRequested = Surveying.ResourceIds.GetInt(140876) != 0;
				// Turns the null test on selectedEntity into 1 or 0 and compares it with a
				// resource value rather than a literal.
				selectionMissing = (activity.selectedEntity == null ? 1 : 0) == Surveying.ResourceIds.GetInt(140880);
			}
		}
	}
}
