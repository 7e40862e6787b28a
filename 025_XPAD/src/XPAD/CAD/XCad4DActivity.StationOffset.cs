/*
 * Runs an interactive station-and-offset point placement as an Android AsyncTask nested in the CAD
 * activity. The background method drives nested prompt loops: pick an entity, enter a station,
 * enter an offset, then either confirm one point or choose between two points computed on either
 * side, saving the chosen one as a topo point. The picked entity, the evaluated points and three
 * display flags are task fields, written by the background loop and read by DrawSelection.
 * DrawSelection is installed as the activity's ExternalTaskRegen delegate for the whole run and
 * removed in a finally block. Redraws are requested by posting to the UI thread.
 */
using System;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Util;

using MIRITIA.Core;
using MIRITIA.Monitor;
using MIRITIA.Collaborative;

using Android.Graphics.Drawables;
using Android.Runtime;
using Android.Views.InputMethods;
using Android.Opengl;
using Android.Content.PM;
using Android.Support.V4.App;

namespace XPAD.CAD
{
	public partial class XCad4DActivity : MIRITIA.Components.UI.BaseActivity, 
		MIRITIA.Components.UI.ToolBar.IOnBarListener,
        MIRITIA.Components.UI.QuickActionWidget.IOnQuickActionClickListener
	{
        private partial class DistanceIntersectionTask : Android.OS.AsyncTask<Java.Lang.String, int, bool> {
            /// <summary>
            /// Delegates straight to the CAD view's Regen on the owning activity.
            /// </summary>
            private void RegenerateModel() {
                activity.cadView.Regen();
            }
        }
        private partial class StationOffsetTask : Android.OS.AsyncTask<Java.Lang.String, int, bool> {
            /// <summary>
            /// Owning activity, used from the background loop and from UI-thread callbacks alike.
            /// </summary>
            private XCad4DActivity activity;
            /// <summary>
            /// Supplies SurveyConfig for ground-to-grid conversion and NextPointName for saved
            /// points.
            /// </summary>
            private Surveying.CommandLineInvoker surveyProject;
            /// <summary>
            /// Entity picked in the outer loop; DrawSelection draws it only while non-null, and it
            /// is cleared at the end of every outer pass.
            /// </summary>
            private Surveying.CadEntity surveyDrawer;
            /// <summary>
            /// hasStart and hasEnd gate whether DrawSelection draws each candidate line and point.
            /// </summary>
            private bool hasStart;
            private bool hasEnd;
            /// <summary>
            /// Chooses which DrawTopoPoint variant DrawSelection uses and, in the two-sided case,
            /// which candidate is saved.
            /// </summary>
            private bool drawTopoFirst;
            private MIRITIA.Core.XYZPoint startPoint;
            private MIRITIA.Core.XYZPoint endPoint;
            /// <summary>
            /// Filled as the second output of EvaluatePoint and used as the shared far end of both
            /// drawn lines.
            /// </summary>
            private MIRITIA.Core.XYZPoint midPoint;
            /// <summary>
            /// surveyContext is captured once here, so the task keeps the project it started with;
            /// the flags start from ResourceIds lookups.
            /// </summary>
            public StationOffsetTask(XCad4DActivity owner) {
                activity = owner;
                surveyProject = owner.surveyContext;
                surveyDrawer = null;
                hasStart = Surveying.ResourceIds.GetInt(139861) != 0;
                startPoint = default(MIRITIA.Core.XYZPoint);
                hasEnd = Surveying.ResourceIds.GetInt(139865) != 0;
                endPoint = default(MIRITIA.Core.XYZPoint);
                midPoint = default(MIRITIA.Core.XYZPoint);
                drawTopoFirst = Surveying.ResourceIds.GetInt(139869) != 0;
            }
            /// <summary>
            /// Runs on the UI thread before RunInBackground, so inputButtons is set before the
            /// first prompt loop reads it.
            /// </summary>
            protected override void OnPreExecute() {
                activity.finishRequested = Surveying.ResourceIds.GetInt(139448) != 0;
                activity.inputButtons = (CADInputButtons)Surveying.ResourceIds.GetInt(139452);
            }
            protected override bool RunInBackground(params Java.Lang.String[] @params) {
                MIRITIA.Core.XYZPoint scratchPoint = default(MIRITIA.Core.XYZPoint);
                bool result;
                bool done;
                double station;
                double offset;
                double stationGround;
                double offsetGround;
                XPAD.Survey.TTopoPoint pickedPoint;
                MIRITIA.Core.XYZPoint clickPoint;
                MIRITIA.Core.XYZPoint pickedPosition;
                string pointName;
                int[] entityTypes;
                System.Action showToastAction = null;
                // stationGround and offsetGround hold the user's last ground entries and are
                // passed back to PickDistance as the default for the next prompt.
                result = Surveying.ResourceIds.GetInt(139456) != 0;
                done = (byte)Surveying.ResourceIds.GetInt(139460) != 0;
                station = Surveying.ResourceIds.GetDouble(139464);
                offset = Surveying.ResourceIds.GetDouble(139472);
                stationGround = station;
                offsetGround = offset;
                // The entity-type list is sized and filled from ResourceIds, then handed to
                // PickPoint on every outer pass.
                int[] types = new int[Surveying.ResourceIds.GetInt(139480)];
                Surveying.ResourceIds.FillArray(types, 139484);
                entityTypes = types;
                // Installed before the first RedrawOnUiThread so every redraw during the run
                // includes this task's overlay.
                activity.ExternalTaskRegen = new EventOnExternalTaskRegen(DrawSelection);
                try {
                    try {
                        // A single done flag is shared by all nesting levels; after an inner loop
                        // exits, done is set again only when inputButtons matches a looked-up
                        // value, otherwise the value that ended the inner loop also ends the
                        // enclosing one.
                        do {
                            // On a successful pick surveyDrawer holds the entity; otherwise done
                            // is set from a lookup at the else branch.
                            if (activity.PickPoint(activity.buttonLabels[Surveying.ResourceIds.GetInt(139501)], entityTypes, Surveying.ResourceIds.GetInt(139505) != 0, Surveying.ResourceIds.GetInt(139509) != 0, out surveyDrawer, out pickedPosition)) {
                                RedrawOnUiThread();
                                do {
                                    if (activity.PickDistance(activity.buttonLabels[Surveying.ResourceIds.GetInt(139513)], stationGround, Surveying.ResourceIds.GetInt(139517) != 0, default(MIRITIA.Core.XYZPoint), out stationGround, out pickedPoint)) {
                                        // The entry stays in ground units for the next default
                                        // while the grid value drives evaluation; for example an
                                        // entry of 100.000 keeps stationGround at 100.000 and
                                        // gives station the SurveyConfig grid equivalent.
                                        station = surveyProject.SurveyConfig.GroundToGrid(stationGround);
                                        // Evaluates the station at a looked-up offset to place a
                                        // preview point; a failed evaluation posts a toast and
                                        // leaves done unchanged, so the station prompt repeats.
                                        if (surveyDrawer.EvaluatePoint(station, Surveying.ResourceIds.GetDouble(139521), out startPoint.X, out startPoint.Y, out startPoint.Z, out scratchPoint.X, out scratchPoint.Y, out scratchPoint.Z)) {
                                            hasStart = Surveying.ResourceIds.GetInt(139529) != 0;
                                            RedrawOnUiThread();
                                            do {
                                                if (activity.PickDistance(activity.buttonLabels[Surveying.ResourceIds.GetInt(139533)], offsetGround, Surveying.ResourceIds.GetInt(139537) != 0, default(MIRITIA.Core.XYZPoint), out offsetGround, out pickedPoint)) {
                                                    offset = surveyProject.SurveyConfig.GroundToGrid(offsetGround);
                                                    // Equality with the looked-up value selects the
                                                    // single-point path with a confirmation prompt; any
                                                    // other offset takes the two-sided path.
                                                    if (offset == Surveying.ResourceIds.GetDouble(139541)) {
                                                        surveyDrawer.EvaluatePoint(station, Surveying.ResourceIds.GetDouble(139549), out startPoint.X, out startPoint.Y, out startPoint.Z, out midPoint.X, out midPoint.Y, out midPoint.Z);
                                                        hasStart = Surveying.ResourceIds.GetInt(139557) != 0;
                                                        hasEnd = Surveying.ResourceIds.GetInt(139561) != 0;
                                                        drawTopoFirst = Surveying.ResourceIds.GetInt(139565) != 0;
                                                        // Z.Value throws if Z is null, so EvaluatePoint must
                                                        // have filled Z here; an off-screen point goes to
                                                        // ShowCoordinates instead of a plain redraw.
                                                        if (activity.cadView.IsPointInCurrentView(startPoint.X, startPoint.Y, startPoint.Z.Value)) {
                                                            RedrawOnUiThread();
                                                        } else {
                                                            activity.ShowCoordinates(startPoint.X, startPoint.Y);
                                                        }
                                                        // A declined confirmation leaves done unchanged, so
                                                        // the offset prompt repeats for the same station.
                                                        if (activity.PromptConfirmation(activity.buttonLabels[Surveying.ResourceIds.GetInt(139569)])) {
                                                            pointName = surveyProject.NextPointName();
                                                            activity.SaveTopoPoint(startPoint, pointName);
                                                            done = (byte)Surveying.ResourceIds.GetInt(139573) != 0;
                                                        }
                                                    } else {
                                                        // Evaluates both sides of the station with opposite
                                                        // offsets; with station 120 and offset 5 the calls
                                                        // are (120, 5) into startPoint and (120, -5) into
                                                        // endPoint, and midPoint keeps the second call's
                                                        // output.
                                                        surveyDrawer.EvaluatePoint(station, offset, out startPoint.X, out startPoint.Y, out startPoint.Z, out midPoint.X, out midPoint.Y, out midPoint.Z);
                                                        surveyDrawer.EvaluatePoint(station, -offset, out endPoint.X, out endPoint.Y, out endPoint.Z, out midPoint.X, out midPoint.Y, out midPoint.Z);
                                                        hasStart = Surveying.ResourceIds.GetInt(139577) != 0;
                                                        hasEnd = Surveying.ResourceIds.GetInt(139581) != 0;
                                                        drawTopoFirst = Surveying.ResourceIds.GetInt(139585) != 0;
                                                        // A plain redraw is used only when both candidates
                                                        // lie in the current view; otherwise ShowVectors
                                                        // receives both.
                                                        if (activity.cadView.IsPointInCurrentView(startPoint.X, startPoint.Y, startPoint.Z.Value)
                                                            && activity.cadView.IsPointInCurrentView(endPoint.X, endPoint.Y, endPoint.Z.Value)) {
                                                            RedrawOnUiThread();
                                                        } else {
                                                            activity.ShowVectors(startPoint, endPoint);
                                                        }
                                                        do {
                                                            // A click picks the nearer candidate by 2D distance;
                                                            // a click 2 units from startPoint and 8 from
                                                            // endPoint takes the first branch, and the loop
                                                            // continues so the user can click again.
                                                            if (activity.InputCoordinates(activity.buttonLabels[Surveying.ResourceIds.GetInt(139589)], out clickPoint)) {
                                                                if (MIRITIA.Core.Maths.Distance2D(clickPoint, startPoint) < MIRITIA.Core.Maths.Distance2D(clickPoint, endPoint)) {
                                                                    drawTopoFirst = Surveying.ResourceIds.GetInt(139593) != 0;
                                                                } else {
                                                                    drawTopoFirst = Surveying.ResourceIds.GetInt(139597) != 0;
                                                                }
                                                                RedrawOnUiThread();
                                                            } else if ((int)activity.inputButtons == Surveying.ResourceIds.GetInt(139601)) {
                                                                pointName = surveyProject.NextPointName();
                                                                if (drawTopoFirst) {
                                                                    activity.SaveTopoPoint(startPoint, pointName);
                                                                } else {
                                                                    activity.SaveTopoPoint(endPoint, pointName);
                                                                }
                                                                done = (byte)Surveying.ResourceIds.GetInt(139605) != 0;
                                                            } else {
                                                                done = (byte)Surveying.ResourceIds.GetInt(139609) != 0;
                                                            }
                                                        } while (!done);
                                                        // Both candidates are hidden and startPoint is
                                                        // replaced with midPoint before the redraw that
                                                        // follows the choice loop.
                                                        hasStart = Surveying.ResourceIds.GetInt(139613) != 0;
                                                        hasEnd = Surveying.ResourceIds.GetInt(139617) != 0;
                                                        startPoint = midPoint;
                                                        RedrawOnUiThread();
                                                        if ((int)activity.inputButtons == Surveying.ResourceIds.GetInt(139621)) {
                                                            done = (byte)Surveying.ResourceIds.GetInt(139625) != 0;
                                                        }
                                                    }
                                                } else {
                                                    done = (byte)Surveying.ResourceIds.GetInt(139629) != 0;
                                                }
                                            } while (!done);
                                            // Leaving the offset loop hides the preview before the
                                            // next station prompt or exit.
                                            hasStart = Surveying.ResourceIds.GetInt(139633) != 0;
                                            hasEnd = Surveying.ResourceIds.GetInt(139637) != 0;
                                            RedrawOnUiThread();
                                            if ((int)activity.inputButtons == Surveying.ResourceIds.GetInt(139641)) {
                                                done = (byte)Surveying.ResourceIds.GetInt(139645) != 0;
                                            }
                                        } else {
                                            // The toast delegate is created once and reused on
                                            // later failures; it must run on the UI thread because
                                            // this loop does not.
                                            XCad4DActivity target = activity;
                                            if (showToastAction == null) {
                                                showToastAction = new System.Action(ShowToast);
                                            }
                                            target.RunOnUiThread(showToastAction);
                                        }
                                    } else {
                                        done = (byte)Surveying.ResourceIds.GetInt(139649) != 0;
                                    }
                                } while (!done);
                                if ((int)activity.inputButtons == Surveying.ResourceIds.GetInt(139653)) {
                                    done = (byte)Surveying.ResourceIds.GetInt(139657) != 0;
                                }
                            } else {
                                done = (byte)Surveying.ResourceIds.GetInt(139661) != 0;
                            }
                            // Clearing the entity and redrawing removes its highlight before the
                            // next pick or the end of the task.
                            surveyDrawer = null;
                            RedrawOnUiThread();
                        } while (!done);
                        // Set only when the outer loop ends normally; an exception skips this
                        // line, is swallowed by the empty catch, and result keeps its initial
                        // lookup value.
                        result = Surveying.ResourceIds.GetInt(139665) != 0;
                    } catch {
                    }
                } finally {
                    // Runs whether the loop ended or threw, so DrawSelection is no longer
                    // reachable from the activity once the task stops.
                    activity.ExternalTaskRegen = null;
                }
                return result;
            }
            /// <summary>
            /// Runs on the UI thread after RunInBackground returns; the result argument is not
            /// read.
            /// </summary>
            protected override void OnPostExecute(bool result) {
                activity.ResetPanelsAsync();
                activity.finishRequested = Surveying.ResourceIds.GetInt(139669) != 0;
            }
            /// <summary>
            /// RunInBackground executes off the UI thread, so each redraw is posted as a fresh
            /// delegate to RegenerateDrawing instead of touching the view here.
            /// </summary>
            private void RedrawOnUiThread() {
                activity.RunOnUiThread(new System.Action(RegenerateDrawing));
            }
            /// <summary>
            /// Draws the picked entity, then each enabled candidate as a line to midPoint plus a
            /// topo point, all between BeginDrawSelected and EndDrawSelected. Because it reads
            /// fields the background loop keeps writing, it sees whatever state the last assignment
            /// left, and hasStart or hasEnd must not be set while the matching Z is null, since
            /// Z.Value would throw.
            /// </summary>
            private void DrawSelection() {
                bool began;
                began = activity.cadView.BeginDrawSelected();
                if (surveyDrawer != null) {
                    surveyDrawer.DrawWithLayer(activity.surveyContext, activity.cadView, (MIRITIA.Cad.DrawingMode)Surveying.ResourceIds.GetInt(139673));
                }
                // labelFlags is passed by ref to DrawTopoPoint, so it is reset from a lookup
                // before each candidate and nothing the first call writes into it carries over to
                // the second.
                short labelFlags;
                labelFlags = (short)Surveying.ResourceIds.GetInt(139677);
                if (hasStart) {
                    activity.cadView.DrawLine(startPoint.X, startPoint.Y, startPoint.Z.Value, midPoint.X, midPoint.Y, midPoint.Z.Value, (short)Surveying.ResourceIds.GetInt(139681), (short)Surveying.ResourceIds.GetInt(139685), (short)Surveying.ResourceIds.GetInt(139689), Surveying.ResourceIds.GetSingle(139693), (MIRITIA.Cad.DrawingMode)Surveying.ResourceIds.GetInt(139697));
                    if (drawTopoFirst) {
                        activity.cadView.DrawTopoPoint(startPoint.X, startPoint.Y, startPoint.Z.Value, activity.buttonLabels[Surveying.ResourceIds.GetInt(139701)], "", startPoint.Z, (short)Surveying.ResourceIds.GetInt(139705), (short)Surveying.ResourceIds.GetInt(139709), (short)Surveying.ResourceIds.GetInt(139713), (short)Surveying.ResourceIds.GetInt(139717), (MIRITIA.Cad.DrawingMode)Surveying.ResourceIds.GetInt(139721), (MIRITIA.Cad.TopoPointType)Surveying.ResourceIds.GetInt(139725), Surveying.ResourceIds.GetInt(139729) != 0, ref labelFlags, (string)null);
                    } else {
                        activity.cadView.DrawTopoPoint(startPoint.X, startPoint.Y, startPoint.Z.Value, activity.buttonLabels[Surveying.ResourceIds.GetInt(139733)], "", startPoint.Z, (short)Surveying.ResourceIds.GetInt(139737), (short)Surveying.ResourceIds.GetInt(139741), (short)Surveying.ResourceIds.GetInt(139745), (short)Surveying.ResourceIds.GetInt(139749), (MIRITIA.Cad.DrawingMode)Surveying.ResourceIds.GetInt(139753), (MIRITIA.Cad.TopoPointType)Surveying.ResourceIds.GetInt(139757), Surveying.ResourceIds.GetInt(139761) != 0, ref labelFlags, (string)null);
                    }
                }
                labelFlags = (short)Surveying.ResourceIds.GetInt(139765);
                if (hasEnd) {
                    activity.cadView.DrawLine(endPoint.X, endPoint.Y, endPoint.Z.Value, midPoint.X, midPoint.Y, midPoint.Z.Value, (short)Surveying.ResourceIds.GetInt(139769), (short)Surveying.ResourceIds.GetInt(139773), (short)Surveying.ResourceIds.GetInt(139777), Surveying.ResourceIds.GetSingle(139781), (MIRITIA.Cad.DrawingMode)Surveying.ResourceIds.GetInt(139785));
                    if (drawTopoFirst) {
                        activity.cadView.DrawTopoPoint(endPoint.X, endPoint.Y, endPoint.Z.Value, activity.buttonLabels[Surveying.ResourceIds.GetInt(139789)], "", endPoint.Z, (short)Surveying.ResourceIds.GetInt(139793), (short)Surveying.ResourceIds.GetInt(139797), (short)Surveying.ResourceIds.GetInt(139801), (short)Surveying.ResourceIds.GetInt(139805), (MIRITIA.Cad.DrawingMode)Surveying.ResourceIds.GetInt(139809), (MIRITIA.Cad.TopoPointType)Surveying.ResourceIds.GetInt(139813), Surveying.ResourceIds.GetInt(139817) != 0, ref labelFlags, (string)null);
                    } else {
                        activity.cadView.DrawTopoPoint(endPoint.X, endPoint.Y, endPoint.Z.Value, activity.buttonLabels[Surveying.ResourceIds.GetInt(139821)], "", endPoint.Z, (short)Surveying.ResourceIds.GetInt(139825), (short)Surveying.ResourceIds.GetInt(139829), (short)Surveying.ResourceIds.GetInt(139833), (short)Surveying.ResourceIds.GetInt(139837), (MIRITIA.Cad.DrawingMode)Surveying.ResourceIds.GetInt(139841), (MIRITIA.Cad.TopoPointType)Surveying.ResourceIds.GetInt(139845), Surveying.ResourceIds.GetInt(139849) != 0, ref labelFlags, (string)null);
                    }
                }
                // EndDrawSelected is called only when BeginDrawSelected reported that it began,
                // keeping the two calls paired.
                if (began) {
                    activity.cadView.EndDrawSelected();
                }
            }
            /// <summary>
            /// Shown when EvaluatePoint cannot place a point at the entered station; the text and
            /// duration come from buttonLabels and ResourceIds.
            /// </summary>
            private void ShowToast() {
                MIRITIA.Core.Toast.MakeText(activity, activity.buttonLabels[Surveying.ResourceIds.GetInt(139853)], (Android.Widget.ToastLength)Surveying.ResourceIds.GetInt(139857)).Show();
            }
        }
    }
}
