/*
 * Two background tasks run interactive point-picking sessions in the CAD view and report on the
 * picked points. AngleInfoTask reads a first, middle and end point in three nested loops,
 * redrawing markers and lines as each is picked, then opens CADInfoActivity with the clockwise
 * angle and details of each point. AreaCalcTask collects snapped points into a vertex list until a
 * point lands near a reference point or input ends, redrawing the filled polygon and posting area
 * and perimeter as points change, then opens CADInfoActivity with report lines. Both give the
 * activity their draw method through ExternalTaskRegen while running, clear it in finally, and
 * reset the panels and finishRequested in OnPostExecute.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Android.App;
using Android.Content;
using Android.OS;
using MIRITIA.Cad;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.QuickActionWidget;
using MIRITIA.Collaborative;
using MIRITIA.Core;
using Surveying;
using XPAD.Survey;

namespace XPAD.CAD
{
    public partial class XCad4DActivity : BaseActivity, IOnBarListener, IOnQuickActionClickListener
    {
        private partial class AngleInfoTask : AsyncTask<Java.Lang.String, int, bool>
        {
            /// <summary>
            /// All three nested loops share one done flag, so a failed read in an inner loop also
            /// ends the enclosing loops unless the inputButtons check after that inner loop assigns
            /// done again.
            /// </summary>
            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                bool result = ResourceIds.GetInt(141369) != 0;
                bool done = ResourceIds.GetInt(141373) != 0;

                // Hands the activity this task's DrawSelection as its regen callback, so it can
                // redraw the current picks; the finally block removes it again.
                activity.ExternalTaskRegen = new EventOnExternalTaskRegen(DrawSelection);

                try
                {
                    do
                    {
                        firstTopoPoint = null;

                        // The prompt comes from buttonLabels; on success the out arguments receive
                        // the snapped coordinates and the matching topo point, if any.
                        if (activity.ReadSnappedPoint(activity.buttonLabels[ResourceIds.GetInt(141377)], ResourceIds.GetInt(141381) != 0, ResourceIds.GetInt(141385) != 0, out firstPoint, out firstTopoPoint))
                        {
                            // DrawSelection draws the first marker only while this flag is set.
                            hasFirstPoint = ResourceIds.GetInt(141389) != 0;
                            DrawSelection();

                            do
                            {
                                middleTopoPoint = null;

                                if (activity.ReadSnappedPoint(activity.buttonLabels[ResourceIds.GetInt(141393)], ResourceIds.GetInt(141397) != 0, ResourceIds.GetInt(141401) != 0, out middlePoint, out middleTopoPoint))
                                {
                                    hasMiddlePoint = ResourceIds.GetInt(141405) != 0;
                                    DrawSelection();

                                    do
                                    {
                                        endTopoPoint = null;

                                        if (activity.ReadSnappedPoint(activity.buttonLabels[ResourceIds.GetInt(141409)], ResourceIds.GetInt(141413) != 0, ResourceIds.GetInt(141417) != 0, out endPoint, out endTopoPoint))
                                        {
                                            hasEndPoint = ResourceIds.GetInt(141421) != 0;
                                            DrawSelection();

                                            // Pauses the background thread for a
                                            // ResourceIds-supplied time before building the
                                            // report.
                                            Thread.Sleep(ResourceIds.GetInt(141425));

                                            List<string> parameters = BuildReport(firstPoint, firstTopoPoint, middlePoint, middleTopoPoint, endPoint, endTopoPoint);

                                            // The info screen receives a title, the report lines
                                            // and a boolean extra, and is started for a result
                                            // with a request code from ResourceIds.
                                            Intent intent = new Intent(activity, typeof(CADInfoActivity));
                                            intent.PutExtra(StringTable.GetString2(26631), activity.buttonLabels[ResourceIds.GetInt(141429)]);
                                            intent.PutStringArrayListExtra(StringTable.GetString2(76), parameters);
                                            intent.PutExtra(StringTable.GetString2(26640), ResourceIds.GetInt(141433) != 0);
                                            activity.StartActivityForResult(intent, ResourceIds.GetInt(141437));

                                            // Clearing the end flag and redrawing removes the end
                                            // marker so another end point can be picked on the
                                            // next pass of the innermost loop.
                                            hasEndPoint = ResourceIds.GetInt(141441) != 0;
                                            DrawSelection();
                                        }
                                        else
                                        {
                                            done = ResourceIds.GetInt(141445) != 0;
                                        }
                                    } while (!done);

                                    // Once the end-point loop exits, the middle marker is cleared;
                                    // the inputButtons check then decides whether done is
                                    // reassigned, which keeps the middle-point loop going.
                                    hasMiddlePoint = ResourceIds.GetInt(141449) != 0;
                                    DrawSelection();

                                    if ((int)activity.inputButtons == ResourceIds.GetInt(141453))
                                        done = ResourceIds.GetInt(141457) != 0;
                                }
                                else
                                {
                                    done = ResourceIds.GetInt(141461) != 0;
                                }
                            } while (!done);

                            hasFirstPoint = ResourceIds.GetInt(141465) != 0;
                            DrawSelection();

                            if ((int)activity.inputButtons == ResourceIds.GetInt(141469))
                                done = ResourceIds.GetInt(141473) != 0;
                        }
                        else
                        {
                            done = ResourceIds.GetInt(141477) != 0;
                        }
                    } while (!done);

                    // Reached only when all loops exit without an exception; otherwise result
                    // keeps its starting value.
                    result = ResourceIds.GetInt(141481) != 0;
                }
                catch
                {
                }
                finally
                {
                    // Runs even when picking throws, so the activity never keeps a callback to a
                    // finished task.
                    activity.ExternalTaskRegen = null;
                }

                return result;
            }

            /// <summary>
            /// Runs on the UI thread after RunInBackground returns.
            /// </summary>
            protected override void OnPostExecute(bool result)
            {
                activity.ResetPanelsAsync();
                activity.finishRequested = ResourceIds.GetInt(141485) != 0;
            }

            /// <summary>
            /// Markers are nested: the middle marker and line need the first flag, and the end
            /// marker and line need the middle flag as well. The two lines run from the first point
            /// to the middle point and from the first point to the end point.
            /// </summary>
            private void DrawSelection()
            {
                bool began = activity.cadView.BeginDrawSelected();

                if (hasFirstPoint)
                {
                    activity.cadView.DrawOsnapSymbol((OsnapType)ResourceIds.GetInt(141489), firstPoint.X, firstPoint.Y, firstPoint.Z.Value, ResourceIds.GetInt(141493), ResourceIds.GetInt(141497) != 0);

                    if (hasMiddlePoint)
                    {
                        activity.cadView.DrawOsnapSymbol((OsnapType)ResourceIds.GetInt(141501), middlePoint.X, middlePoint.Y, middlePoint.Z.Value, ResourceIds.GetInt(141505), ResourceIds.GetInt(141509) != 0);
                        activity.cadView.DrawLineSelected(firstPoint.X, firstPoint.Y, ResourceIds.GetDouble(141513), middlePoint.X, middlePoint.Y, ResourceIds.GetDouble(141521));

                        if (hasEndPoint)
                        {
                            activity.cadView.DrawOsnapSymbol((OsnapType)ResourceIds.GetInt(141529), endPoint.X, endPoint.Y, endPoint.Z.Value, ResourceIds.GetInt(141533), ResourceIds.GetInt(141537) != 0);
                            activity.cadView.DrawLineSelected(firstPoint.X, firstPoint.Y, ResourceIds.GetDouble(141541), endPoint.X, endPoint.Y, ResourceIds.GetDouble(141549));
                        }
                    }
                }

                // EndDrawSelected is called only when BeginDrawSelected returned true, keeping the
                // two calls paired.
                if (began)
                    activity.cadView.EndDrawSelected();
            }

            /// <summary>
            /// Builds the lines shown by CADInfoActivity: two angle lines, then one block per
            /// point, with blank entries separating the blocks.
            /// </summary>
            private List<string> BuildReport(XYZPoint ptP1, TTopoPoint topoP1, XYZPoint ptP2, TTopoPoint topoP2, XYZPoint ptP3, TTopoPoint topoP3)
            {
                List<string> parameters = new List<string>();

                // ptP2, the middle pick, is the second argument to CalcAngleClockwise.
                double dAngle = Maths.CalcAngleClockwise(ptP1, ptP2, ptP3);

                string label = activity.buttonLabels[ResourceIds.GetInt(141557)];
                label += StringTable.GetString2(26649);
                // Angle unit, direction and precision come from the app-wide formatting settings.
                label += Maths.AngleToString(dAngle, AppState.Formatting.DistanceUnits2.AngleUnit, AppState.Formatting.DistanceUnits2.AngleDirection, (int)AppState.Formatting.Precision.Angle, ResourceIds.GetInt(141561) != 0, ResourceIds.GetInt(141565) != 0);
                parameters.Add(label);

                label = activity.buttonLabels[ResourceIds.GetInt(141569)];
                label += StringTable.GetString2(26649);
                // The second line shows a ResourceIds value minus the clockwise angle, formatted
                // the same way as the first.
                label += Maths.AngleToString(ResourceIds.GetDouble(141573) - dAngle, AppState.Formatting.DistanceUnits2.AngleUnit, AppState.Formatting.DistanceUnits2.AngleDirection, (int)AppState.Formatting.Precision.Angle, ResourceIds.GetInt(141581) != 0, ResourceIds.GetInt(141585) != 0);
                parameters.Add(label);

                parameters.Add("");

                // A picked topo point is reported through AppendPointLines; a plain coordinate
                // gets coordinate lines under a label from buttonLabels.
                if (topoP1 != null)
                {
                    activity.AppendPointLines(topoP1, parameters, activity.buttonLabels[ResourceIds.GetInt(141589)]);
                }
                else
                {
                    activity.AppendCoordinateLines(activity.buttonLabels[ResourceIds.GetInt(141593)], ptP1, parameters);
                }

                parameters.Add("");

                if (topoP2 != null)
                {
                    activity.AppendPointLines(topoP2, parameters, StringTable.GetString2(26656));
                }
                else
                {
                    activity.AppendCoordinateLines(activity.buttonLabels[ResourceIds.GetInt(141597)], ptP2, parameters);
                }

                parameters.Add("");

                if (topoP3 != null)
                {
                    activity.AppendPointLines(topoP3, parameters, StringTable.GetString2(26661));
                }
                else
                {
                    activity.AppendCoordinateLines(activity.buttonLabels[ResourceIds.GetInt(141601)], ptP3, parameters);
                }

                return parameters;
            }
        }

        private partial class AreaCalcTask : AsyncTask<Java.Lang.String, int, bool>
        {
            /// <summary>
            /// The activity that supplies prompts, the CAD view and the redraw hook.
            /// </summary>
            private XCad4DActivity owner;
            private CommandLineInvoker model;
            /// <summary>
            /// Polygon vertices in picking order, filled by RunInBackground and read by DrawArea.
            /// </summary>
            private List<XYZPoint> points;

            public AreaCalcTask(XCad4DActivity activity)
            {
                owner = activity;
                model = activity.surveyContext;
                points = new List<XYZPoint>();
            }

            protected override void OnPreExecute()
            {
                // OnPreExecute runs on the UI thread before the background work starts.
                owner.finishRequested = ResourceIds.GetInt(141605) != 0;
            }

            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                bool result = ResourceIds.GetInt(141609) != 0;
                bool done = ResourceIds.GetInt(141613) != 0;

                // The session starts with an empty vertex list.
                points.Clear();

                string lastEnteredStationCod = owner.buttonLabels[ResourceIds.GetInt(141617)];

                XYZPoint topoXY = default(XYZPoint);
                // Reference point for the distance test that ends input; until replaced it holds
                // coordinates read from ResourceIds.
                XYZPoint ptLastEnteredPoint = new XYZPoint(ResourceIds.GetDouble(141621), ResourceIds.GetDouble(141629), ResourceIds.GetDouble(141637), ResourceIds.GetInt(141645) != 0);

                owner.ExternalTaskRegen = new EventOnExternalTaskRegen(DrawArea);

                try
                {
                    double distance, minimumDistance;

                    do
                    {
                        // When the vertex count reaches a ResourceIds value, topoXY still holds
                        // the most recent pick, which becomes the reference point, and the prompt
                        // label changes.
                        if (points.Count == ResourceIds.GetInt(141649))
                        {
                            ptLastEnteredPoint = topoXY;
                            lastEnteredStationCod = owner.buttonLabels[ResourceIds.GetInt(141653)];
                        }

                        TTopoPoint topoPoint;

                        // Each successful read appends a vertex and redraws the polygon.
                        if (owner.ReadSnappedPoint(lastEnteredStationCod, ResourceIds.GetInt(141657) != 0, ResourceIds.GetInt(141661) != 0, out topoXY, out topoPoint))
                        {
                            points.Add(topoXY);
                            DrawArea();
                        }
                        else if ((int)owner.inputButtons == ResourceIds.GetInt(141665))
                        {
                            if (points.Count == 0)
                            {
                                done = ResourceIds.GetInt(141669) != 0;
                            }
                            else
                            {
                                points.RemoveAt(points.Count - ResourceIds.GetInt(141673));
                                DrawArea();
                            }
                        }
                        else
                        {
                            // Any other failed read ends the session.
                            done = ResourceIds.GetInt(141677) != 0;
                        }

                        // Leaving here skips the distance test, whose topoXY may be left over from
                        // a failed read.
                        if (done)
                            break;

                        // Input continues while the latest pick is at least the threshold distance
                        // from the reference in 2D; a pick closer than that ends the loop, after
                        // it has already been added to the list.
                        distance = Maths.Distance2D(topoXY, ptLastEnteredPoint);
                        minimumDistance = ResourceIds.GetDouble(141681);
                    } while (distance >= minimumDistance);

                    // The report is opened only when the vertex count exceeds a ResourceIds
                    // minimum.
                    if (points.Count > ResourceIds.GetInt(141689))
                    {
                        List<string> parameters = BuildReportLines();

                        Intent intent = new Intent(owner, typeof(CADInfoActivity));
                        intent.PutExtra(StringTable.GetString2(26631), owner.buttonLabels[ResourceIds.GetInt(141693)]);
                        intent.PutStringArrayListExtra(StringTable.GetString2(76), parameters);
                        intent.PutExtra(StringTable.GetString2(26640), ResourceIds.GetInt(141697) != 0);
                        owner.StartActivityForResult(intent, ResourceIds.GetInt(141701));
                    }

                    // As in AngleInfoTask, result is set only if no exception was thrown.
                    result = ResourceIds.GetInt(141705) != 0;
                }
                catch
                {
                }
                finally
                {
                    owner.ExternalTaskRegen = null;
                }

                return result;
            }

            protected override void OnPostExecute(bool result)
            {
                // Runs on the UI thread, restoring the panels once the session ends.
                owner.ResetPanelsAsync();
                owner.finishRequested = ResourceIds.GetInt(141709) != 0;
            }

            /// <summary>
            /// Called from RunInBackground off the UI thread, and also handed to the activity as
            /// its redraw hook.
            /// </summary>
            private void DrawArea()
            {
                double area, perimeter;
                XDouble height;
                XYZPoint centroid;

                // Area, perimeter, height and centroid come from Maths.CalcArea; its bool result
                // gates both the message and the fill.
                bool calculated = Maths.CalcArea(points, (List<double>)null, ResourceIds.GetInt(141713) != 0, out area, out perimeter, out height, out centroid);

                if (calculated)
                {
                    if (points.Count > ResourceIds.GetInt(141717))
                    {
                        // Messages go through RunOnUiThread so they are shown from the UI thread;
                        // the prefix holds the formatted area and the suffix the perimeter passed
                        // through FormatName.
                        AreaUpdateRunnable updater = new AreaUpdateRunnable();
                        updater.owner = this;
                        updater.prefix = AppState.Formatting.FormatArea(area, ResourceIds.GetInt(141721) != 0);
                        updater.suffix = AppState.Formatting.FormatName(perimeter);
                        owner.RunOnUiThread(new Action(updater.ShowToast));
                    }
                }

                // The fill is drawn only after a successful calculation with more vertices than a
                // ResourceIds threshold, and EndDrawSelected runs only if BeginDrawSelected
                // returned true.
                bool began = owner.cadView.BeginDrawSelected();

                if (calculated)
                {
                    if (points.Count > ResourceIds.GetInt(141725))
                        owner.cadView.FillAreaSelected(points);
                }

                if (began)
                    owner.cadView.EndDrawSelected();
            }
        }
    }
}
