/*
 * Runs two interactive CAD commands as background tasks that read points, draw a preview and talk
 * to their owning activity. LineIntersectionTask asks for four snapped points, one per nested
 * loop, and keeps the two segment endpoints in fields. Its flags, which DrawSelection tests, say
 * which points and which result are shown. When the two segments intersect, it previews the
 * crossing point and can save it as a new topo point with the document's next point name. While
 * the task runs, the activity holds a delegate to DrawSelection; it is cleared in a finally block.
 * DistanceIntersectionTask holds the activity, its survey context, display settings and four
 * points, and OnPreExecute resets the activity's input state before background work starts.
 */
using Android.OS;
using Android.Views;
using Android.Widget;
using MIRITIA.Cad;
using MIRITIA.Core;
using System;

namespace XPAD.CAD
{
    public partial class XCad4DActivity : MIRITIA.Components.UI.BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, MIRITIA.Components.UI.QuickActionWidget.IOnQuickActionClickListener
    {
        private partial class LineIntersectionTask : AsyncTask<Java.Lang.String, int, bool>
        {
            /// <summary>
            /// All four nested loops share the single done flag. A do-while on !done exits only
            /// when done is true, so each inner loop leaves done true. The enclosing loop then also
            /// ends, unless the inputButtons check after it assigns done again.
            /// </summary>
            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                bool succeeded = Surveying.ResourceIds.GetInt(138588) != 0;
                bool done = (byte)Surveying.ResourceIds.GetInt(138592) != 0;
                // Gives the activity a delegate to this task's DrawSelection for the length of the
                // run, so its redraws can repaint this preview; the finally block clears it.
                activity.ExternalTaskRegen = new EventOnExternalTaskRegen(DrawSelection);
                try
                {
                    do
                    {
                        // Reads the first segment's start with a prompt label and two option
                        // flags; the TTopoPoint output is discarded. On failure, done is set from
                        // a resource value.
                        if (activity.ReadSnappedPoint(activity.buttonLabels[Surveying.ResourceIds.GetInt(138596)], Surveying.ResourceIds.GetInt(138600) != 0, Surveying.ResourceIds.GetInt(138604) != 0, out firstPoint, out XPAD.Survey.TTopoPoint _))
                        {
                            // Lets DrawSelection draw the first point's snap marker before the
                            // second point is read.
                            hasFirstPoint = Surveying.ResourceIds.GetInt(138608) != 0;
                            DrawSelection();
                            do
                            {
                                // Second point: once both points exist, DrawSelection draws the
                                // first segment as an extended line.
                                if (activity.ReadSnappedPoint(activity.buttonLabels[Surveying.ResourceIds.GetInt(138612)], Surveying.ResourceIds.GetInt(138616) != 0, Surveying.ResourceIds.GetInt(138620) != 0, out firstSegmentEnd, out XPAD.Survey.TTopoPoint _))
                                {
                                    hasSecondPoint = Surveying.ResourceIds.GetInt(138624) != 0;
                                    DrawSelection();
                                    do
                                    {
                                        // Third point: the start of the second segment.
                                        if (activity.ReadSnappedPoint(activity.buttonLabels[Surveying.ResourceIds.GetInt(138628)], Surveying.ResourceIds.GetInt(138632) != 0, Surveying.ResourceIds.GetInt(138636) != 0, out secondSegmentStart, out XPAD.Survey.TTopoPoint _))
                                        {
                                            filled = Surveying.ResourceIds.GetInt(138640) != 0;
                                            DrawSelection();
                                            do
                                            {
                                                // Fourth point: with it, DrawSelection can draw the
                                                // second extended line, which needs both filled and
                                                // closed.
                                                if (activity.ReadSnappedPoint(activity.buttonLabels[Surveying.ResourceIds.GetInt(138644)], Surveying.ResourceIds.GetInt(138648) != 0, Surveying.ResourceIds.GetInt(138652) != 0, out fourthPoint, out XPAD.Survey.TTopoPoint _))
                                                {
                                                    closed = Surveying.ResourceIds.GetInt(138656) != 0;
                                                    DrawSelection();
                                                    // Writes the intersection's X and Y straight into
                                                    // fifthPoint; the third output is ignored. When no
                                                    // intersection is found, a toast is shown instead.
                                                    if (Maths.IntersectSegments(firstPoint, firstSegmentEnd, secondSegmentStart, fourthPoint, out fifthPoint.X, out fifthPoint.Y, out bool _))
                                                    {
                                                        dimensioned = Surveying.ResourceIds.GetInt(138660) != 0;
                                                        // The intersection carries no measured height, so
                                                        // its Z flag and value are set here from resources.
                                                        fifthPoint.Z.IsValue = Surveying.ResourceIds.GetInt(138664) != 0;
                                                        fifthPoint.Z.Value = Surveying.ResourceIds.GetDouble(138668);
                                                        // When the point is already visible in the view,
                                                        // redrawing the preview is enough. Otherwise its
                                                        // coordinates are passed to ShowCoordinates.
                                                        if (activity.cadView.IsPointInCurrentView(fifthPoint.X, fifthPoint.Y, fifthPoint.Z.Value))
                                                        {
                                                            DrawSelection();
                                                        }
                                                        else
                                                        {
                                                            activity.ShowCoordinates(fifthPoint.X, fifthPoint.Y);
                                                        }
                                                        // Asks for confirmation with a button label. Each
                                                        // accepted prompt saves fifthPoint under a fresh
                                                        // name from NextPointName.
                                                        do
                                                        {
                                                            if (activity.PromptConfirmation(activity.buttonLabels[Surveying.ResourceIds.GetInt(138676)]))
                                                            {
                                                                string text = document.NextPointName();
                                                                activity.SaveTopoPoint(fifthPoint, text);
                                                                succeeded = Surveying.ResourceIds.GetInt(138680) != 0;
                                                            }
                                                            done = (byte)Surveying.ResourceIds.GetInt(138684) != 0;
                                                        }
                                                        while (!done);
                                                        // Clears the result preview and the fourth point's
                                                        // state and redraws, so the next pass of the
                                                        // fourth-point loop starts from three points.
                                                        dimensioned = Surveying.ResourceIds.GetInt(138688) != 0;
                                                        closed = Surveying.ResourceIds.GetInt(138692) != 0;
                                                        DrawSelection();
                                                        // This is the only place after the save step that
                                                        // can reassign done. Without it, the true value that
                                                        // ended the confirmation loop also ends the
                                                        // fourth-point loop.
                                                        if (activity.inputButtons == (CADInputButtons)Surveying.ResourceIds.GetInt(138696))
                                                        {
                                                            done = (byte)Surveying.ResourceIds.GetInt(138700) != 0;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // Toast creation touches the UI, so it is marshalled
                                                        // to the UI thread from this background thread.
                                                        activity.RunOnUiThread(ShowToast);
                                                    }
                                                }
                                                else
                                                {
                                                    done = (byte)Surveying.ResourceIds.GetInt(138704) != 0;
                                                }
                                            }
                                            while (!done);
                                            // Leaving the fourth-point loop resets the third-point
                                            // state and redraws. The inputButtons check decides
                                            // whether the third-point loop runs again.
                                            filled = Surveying.ResourceIds.GetInt(138708) != 0;
                                            DrawSelection();
                                            if (activity.inputButtons == (CADInputButtons)Surveying.ResourceIds.GetInt(138712))
                                            {
                                                done = (byte)Surveying.ResourceIds.GetInt(138716) != 0;
                                            }
                                        }
                                        else
                                        {
                                            done = (byte)Surveying.ResourceIds.GetInt(138720) != 0;
                                        }
                                    }
                                    while (!done);
                                    // Same unwinding step for the second point.
                                    hasSecondPoint = Surveying.ResourceIds.GetInt(138724) != 0;
                                    DrawSelection();
                                    if (activity.inputButtons == (CADInputButtons)Surveying.ResourceIds.GetInt(138728))
                                    {
                                        done = (byte)Surveying.ResourceIds.GetInt(138732) != 0;
                                    }
                                }
                                else
                                {
                                    done = (byte)Surveying.ResourceIds.GetInt(138736) != 0;
                                }
                            }
                            while (!done);
                            // Same unwinding step for the first point.
                            hasFirstPoint = Surveying.ResourceIds.GetInt(138740) != 0;
                            DrawSelection();
                            if (activity.inputButtons == (CADInputButtons)Surveying.ResourceIds.GetInt(138744))
                            {
                                done = (byte)Surveying.ResourceIds.GetInt(138748) != 0;
                            }
                        }
                        else
                        {
                            done = (byte)Surveying.ResourceIds.GetInt(138752) != 0;
                        }
                    }
                    while (!done);
                    // Reached only when the outermost loop ends without an exception. It replaces
                    // any value assigned when a point was saved.
                    succeeded = Surveying.ResourceIds.GetInt(138756) != 0;
                }
                catch
                {
                }
                finally
                {
                    // Runs on both normal exit and a swallowed exception, so the activity never
                    // keeps calling DrawSelection on a finished task.
                    activity.ExternalTaskRegen = null;
                }
                // Returns the value last assigned to succeeded. The catch swallows exceptions, so an
                // exception still returns whatever was assigned before it.
                return succeeded;
            }

            /// <summary>
            /// Runs on the UI thread after RunInBackground. The result is not read; panels are
            /// reset and finishRequested is set from a resource value.
            /// </summary>
            protected override void OnPostExecute(bool result)
            {
                activity.ResetPanelsAsync();
                activity.finishRequested = Surveying.ResourceIds.GetInt(138760) != 0;
            }

            /// <summary>
            /// Android views may be changed only on the UI thread, so RegenView is posted there
            /// through the activity.
            /// </summary>
            private void RegenOnUiThread()
            {
                activity.RunOnUiThread(RegenView);
            }

            /// <summary>
            /// Repaints the selection layer from the task's flags. Each marker is nested under the
            /// flag of the point before it, so markers appear in input order. EndDrawSelected is
            /// called only when BeginDrawSelected returned true.
            /// </summary>
            private void DrawSelection()
            {
                bool canUpdate = activity.cadView.BeginDrawSelected();
                if (hasFirstPoint)
                {
                    if (hasSecondPoint)
                    {
                        // The larger side of the view, in pixels, is converted to drawing units.
                        // Each segment is then extended by that length past both ends, so it stays
                        // visible across the screen.
                        int viewSize = Math.Max(((View)activity.cadView).Width, ((View)activity.cadView).Height);
                        double extension = activity.cadView.Pixel2Drawing(viewSize);
                        // Example: if Maths.Versore returns vx 0.6 and vy 0.8 and extension is 50,
                        // the line starts 30 and 40 units before firstPoint and ends 30 and 40
                        // past firstSegmentEnd.
                        Maths.Versore(firstPoint, firstSegmentEnd, out double vx, out double vy, out double _, out double _, out double _);
                        activity.cadView.DrawLineSelected(firstPoint.X - vx * extension, firstPoint.Y - vy * extension, Surveying.ResourceIds.GetDouble(138764), firstSegmentEnd.X + vx * extension, firstSegmentEnd.Y + vy * extension, Surveying.ResourceIds.GetDouble(138772));
                        // The second line is drawn only after both the third and fourth points are
                        // set.
                        if (filled && closed)
                        {
                            Maths.Versore(secondSegmentStart, fourthPoint, out vx, out vy, out double _, out double _, out double _);
                            activity.cadView.DrawLineSelected(secondSegmentStart.X - vx * extension, secondSegmentStart.Y - vy * extension, Surveying.ResourceIds.GetDouble(138780), fourthPoint.X + vx * extension, fourthPoint.Y + vy * extension, Surveying.ResourceIds.GetDouble(138788));
                        }
                    }
                }
                if (hasFirstPoint)
                {
                    activity.cadView.DrawOsnapSymbol((OsnapType)Surveying.ResourceIds.GetInt(138796), firstPoint.X, firstPoint.Y, firstPoint.Z.Value, Surveying.ResourceIds.GetInt(138800), Surveying.ResourceIds.GetInt(138804) != 0);
                    if (hasSecondPoint)
                    {
                        activity.cadView.DrawOsnapSymbol((OsnapType)Surveying.ResourceIds.GetInt(138808), firstSegmentEnd.X, firstSegmentEnd.Y, firstSegmentEnd.Z.Value, Surveying.ResourceIds.GetInt(138812), Surveying.ResourceIds.GetInt(138816) != 0);
                        if (filled)
                        {
                            activity.cadView.DrawOsnapSymbol((OsnapType)Surveying.ResourceIds.GetInt(138820), secondSegmentStart.X, secondSegmentStart.Y, secondSegmentStart.Z.Value, Surveying.ResourceIds.GetInt(138824), Surveying.ResourceIds.GetInt(138828) != 0);
                            if (closed)
                            {
                                activity.cadView.DrawOsnapSymbol((OsnapType)Surveying.ResourceIds.GetInt(138832), fourthPoint.X, fourthPoint.Y, fourthPoint.Z.Value, Surveying.ResourceIds.GetInt(138836), Surveying.ResourceIds.GetInt(138840) != 0);
                                // dimensioned is set only after a successful intersection and
                                // cleared after the confirmation loop. The computed point is
                                // therefore drawn only while the user is asked to save it.
                                if (dimensioned)
                                {
                                    // DrawTopoPoint takes the angle by reference, so it is held in
                                    // a local first.
                                    short sAngle = (short)Surveying.ResourceIds.GetInt(138844);
                                    activity.cadView.DrawTopoPoint(fifthPoint.X, fifthPoint.Y, fifthPoint.Z.Value, Surveying.StringTable.GetString2(26626), "", fifthPoint.Z, (short)Surveying.ResourceIds.GetInt(138848), (short)Surveying.ResourceIds.GetInt(138852), (short)Surveying.ResourceIds.GetInt(138856), (short)Surveying.ResourceIds.GetInt(138860), (DrawingMode)Surveying.ResourceIds.GetInt(138864), (TopoPointType)Surveying.ResourceIds.GetInt(138868), Surveying.ResourceIds.GetInt(138872) != 0, ref sAngle, (string)null);
                                }
                            }
                        }
                    }
                }
                if (canUpdate)
                {
                    activity.cadView.EndDrawSelected();
                }
            }

            /// <summary>
            /// Shown only when IntersectSegments finds no intersection. It uses one of the
            /// activity's button labels as the message.
            /// </summary>
            private void ShowToast()
            {
                MIRITIA.Core.Toast.MakeText(activity, activity.buttonLabels[Surveying.ResourceIds.GetInt(138876)], (ToastLength)Surveying.ResourceIds.GetInt(138880)).Show();
            }

            /// <summary>
            /// Regenerates the whole CAD view. It is called through RegenOnUiThread, so it runs on
            /// the UI thread.
            /// </summary>
            private void RegenView()
            {
                activity.cadView.Regen();
            }
        }

        private partial class DistanceIntersectionTask : AsyncTask<Java.Lang.String, int, bool>
        {
            private XCad4DActivity activity;

            /// <summary>
            /// Taken from the owner's surveyContext when the task is constructed.
            /// </summary>
            private Surveying.CommandLineInvoker snapContext;

            private bool showCursor;

            private bool showOsnap;

            /// <summary>
            /// Display flags, each set from a resource value in the constructor.
            /// </summary>
            private bool drawFirstCircle;

            private bool drawSecondCircle;

            private bool drawFirstTopoPoint;

            private bool drawSecondTopoPoint;

            private bool dynamicInput;

            /// <summary>
            /// Set from a resource value in the constructor.
            /// </summary>
            private double cursorSize;

            private double pickTolerance;

            /// <summary>
            /// Point fields that stay at their default value until assigned.
            /// </summary>
            private XYZPoint firstCenter;

            private XYZPoint pointB;

            private XYZPoint firstIntersection;

            private XYZPoint pointD;

            /// <summary>
            /// Stores the owner and its survey context, then fills each flag, size and point field.
            /// Flags and sizes come from resource values, and points start as default XYZPoint
            /// values.
            /// </summary>
            public DistanceIntersectionTask(XCad4DActivity owner)
            {
                activity = owner;
                snapContext = owner.surveyContext;
                showCursor = Surveying.ResourceIds.GetInt(139404) != 0;
                showOsnap = Surveying.ResourceIds.GetInt(139408) != 0;
                drawFirstCircle = Surveying.ResourceIds.GetInt(139412) != 0;
                drawSecondCircle = Surveying.ResourceIds.GetInt(139416) != 0;
                drawFirstTopoPoint = Surveying.ResourceIds.GetInt(139420) != 0;
                drawSecondTopoPoint = Surveying.ResourceIds.GetInt(139424) != 0;
                cursorSize = Surveying.ResourceIds.GetDouble(139428);
                pickTolerance = Surveying.ResourceIds.GetDouble(139436);
                firstCenter = default(XYZPoint);
                pointB = default(XYZPoint);
                firstIntersection = default(XYZPoint);
                pointD = default(XYZPoint);
                dynamicInput = Surveying.ResourceIds.GetInt(139444) != 0;
            }

            /// <summary>
            /// AsyncTask calls this on the UI thread before background work starts. It resets
            /// finishRequested and the activity's input-button mode from resource values.
            /// </summary>
            protected override void OnPreExecute()
            {
                activity.finishRequested = Surveying.ResourceIds.GetInt(138904) != 0;
                activity.inputButtons = (CADInputButtons)Surveying.ResourceIds.GetInt(138908);
            }
        }
    }
}
