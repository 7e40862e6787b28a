/*
 * Two background tasks run interactive CAD commands for the activity: one resets a set of chosen
 * entities after the user confirms, the other reads pairs of snapped points and opens
 * CADInfoActivity with a report on each pair. Each task follows the AsyncTask order: OnPreExecute
 * sets activity flags on the UI thread, RunInBackground runs the blocking prompts and selection on
 * a worker thread, and OnPostExecute restores the panels. The tasks work through fields of the
 * owning activity such as selectedTopoPoint, selectedEntity, IsSelectionActive and
 * ExternalTaskRegen. Any exception in a background body is swallowed, so a failure ends the task
 * with whatever result is current.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using Surveying;

namespace XPAD.CAD
{
    public partial class XCad4DActivity : MIRITIA.Components.UI.BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, MIRITIA.Components.UI.QuickActionWidget.IOnQuickActionClickListener
    {
        private partial class ResetEntitiesTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>
        {
            /// <summary>
            /// Runs on the UI thread before RunInBackground, so finishRequested and inputButtons
            /// are already set when the worker starts prompting.
            /// </summary>
            protected override void OnPreExecute()
            {
                activity.finishRequested = ResourceIds.GetInt(140146) != 0;
                activity.inputButtons = (CADInputButtons)ResourceIds.GetInt(140150);
            }

            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                // The filter is sized and filled from ResourceIds and is used only by
                // RunObjectSelection in the interactive branch.
                int[] selectionFilter = new int[ResourceIds.GetInt(140154)];
                ResourceIds.FillArray(selectionFilter, 140158);
                try
                {
                    bool selected;
                    // In selection mode the activity's current pick is used without prompting. A
                    // selected topo point takes precedence, and a plain selected entity is added
                    // only when its DataFlags exceed the threshold read from ResourceIds.
                    if (isSelectionMode)
                    {
                        if (activity.selectedTopoPoint != null)
                        {
                            entities.Add((CadEntity)activity.selectedTopoPoint);
                        }
                        else if (activity.selectedEntity != null && activity.selectedEntity.DataFlags > (uint)ResourceIds.GetInt(140171))
                        {
                            entities.Add(activity.selectedEntity);
                        }
                        selected = (byte)ResourceIds.GetInt(140175) != 0;
                    }
                    else
                    {
                        // Installs DrawEntitiesSelected as the regen callback while the user
                        // picks, then RunObjectSelection fills entities and reports whether
                        // selection completed.
                        activity.ExternalTaskRegen = new EventOnExternalTaskRegen(DrawEntitiesSelected);
                        selected = activity.RunObjectSelection(activity.buttonLabels[ResourceIds.GetInt(140179)], selectionFilter, ResourceIds.GetInt(140183) != 0, ResourceIds.GetInt(140187) != 0, entities);
                    }
                    bool confirmed = false;
                    // The prompt appears only for a completed selection with more entities than
                    // the threshold; its text joins a button label, two table strings and the
                    // count, so three entities put "3" between the two strings.
                    if (selected && entities.Count > ResourceIds.GetInt(140191))
                    {
                        if (activity.PromptConfirmation(string.Concat(activity.buttonLabels[ResourceIds.GetInt(140195)], StringTable.GetString2(2669), entities.Count.ToString(), StringTable.GetString2(2681))))
                        {
                            confirmed = true;
                            // The activity selection is cleared first, so the entities about to be
                            // reset are no longer held as the current pick.
                            if (isSelectionMode)
                            {
                                activity.selectedEntity = null;
                                activity.selectedTopoPoint = null;
                            }
                            // Entities are reset and saved one by one; if a save throws, the
                            // earlier ones stay saved, the rest are untouched and the swallowed
                            // exception skips the refresh below.
                            foreach (CadEntity entity in entities)
                            {
                                entity.Reset2();
                                entity.Save(activity.surveyContext.Database);
                            }
                            // The callback is dropped before the regen is requested.
                            activity.ExternalTaskRegen = null;
                            // The regen is posted to the UI thread and is not awaited, so
                            // ResetSelection and RefreshEntities below may run before it.
                            RegenViewOnUiThread();
                            activity.cadView.ResetSelection();
                            activity.surveyContext.RefreshEntities(activity.cadView, entities);
                        }
                    }
                    // When selection failed or the prompt was declined, the gathered entities are
                    // still refreshed in the view before the list is emptied, so the list ends up
                    // holding only entities that were reset.
                    if (!confirmed)
                    {
                        activity.cadView.ResetSelection();
                        activity.surveyContext.RefreshEntities(activity.cadView, entities);
                        entities.Clear();
                    }
                    // Repeats the clear so the callback is removed on the unconfirmed path as
                    // well.
                    activity.ExternalTaskRegen = null;
                }
                catch
                {
                }
                // The result is a fixed ResourceIds value and is the same after a reset, a cancel
                // or a swallowed exception.
                return ResourceIds.GetInt(140199) != 0;
            }

            /// <summary>
            /// Runs on the UI thread after the worker returns.
            /// </summary>
            protected override void OnPostExecute(bool result)
            {
                activity.ResetPanelsAsync();
                activity.finishRequested = ResourceIds.GetInt(140203) != 0;
            }

            private void RegenViewOnUiThread()
            {
                activity.RunOnUiThread(new System.Action(RegenView));
            }

            /// <summary>
            /// Regen callback for the interactive selection: draws the gathered entities in a
            /// selected style, and calls EndDrawSelected only when BeginDrawSelected returned true.
            /// </summary>
            private void DrawEntitiesSelected()
            {
                bool drawing = activity.cadView.BeginDrawSelected();
                for (int i = ResourceIds.GetInt(140207); i < entities.Count; i += ResourceIds.GetInt(140215))
                {
                    entities[i].DrawWithLayer(activity.surveyContext, activity.cadView, (MIRITIA.Cad.DrawingMode)ResourceIds.GetInt(140211));
                }
                if (drawing)
                {
                    activity.cadView.EndDrawSelected();
                }
            }

            private void RegenView()
            {
                activity.cadView.Regen();
            }
        }

        private partial class TwoPointInfoTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>
        {
            /// <summary>
            /// Owning activity whose fields the task reads and writes.
            /// </summary>
            private XCad4DActivity activity;
            /// <summary>
            /// Cached surveyContext, passed to DrawWithLayer.
            /// </summary>
            private CommandLineInvoker document;
            /// <summary>
            /// Chosen in OnPreExecute. When true, RunInBackground takes the first point from
            /// activity.selectedTopoPoint and dereferences it.
            /// </summary>
            private bool isSelectionMode;

            public TwoPointInfoTask(XCad4DActivity activity)
            {
                this.activity = activity;
                document = activity.surveyContext;
            }

            protected override void OnPreExecute()
            {
                activity.finishRequested = ResourceIds.GetInt(140219) != 0;
                // The null test on selectedTopoPoint is turned into 1 or 0 and compared with a
                // ResourceIds value.
                isSelectionMode = (activity.selectedTopoPoint == null ? 1 : 0) == ResourceIds.GetInt(140223);
            }

            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                // Becomes the success value only when the outer loop ends without an exception.
                bool completed = ResourceIds.GetInt(140227) != 0;
                bool finished = (byte)ResourceIds.GetInt(140231) != 0;
                bool picked = (byte)ResourceIds.GetInt(140235) != 0;
                MIRITIA.Core.XYZPoint firstPoint = default(MIRITIA.Core.XYZPoint);
                MIRITIA.Core.XYZPoint secondPoint = default(MIRITIA.Core.XYZPoint);
                try
                {
                    // Each outer pass gets a first point, measures it against one or more second
                    // points, then clears the selection drawing. Passes repeat until finished is
                    // set.
                    do
                    {
                        XPAD.Survey.TTopoPoint firstTopo;
                        // Selection mode reuses the already selected topo point instead of
                        // prompting for the first point.
                        if (isSelectionMode)
                        {
                            firstPoint = activity.selectedTopoPoint.PointPosition;
                            firstTopo = activity.selectedTopoPoint;
                            picked = (byte)ResourceIds.GetInt(140239) != 0;
                        }
                        else if (activity.ReadSnappedPoint(activity.buttonLabels[ResourceIds.GetInt(140243)], ResourceIds.GetInt(140247) != 0, ResourceIds.GetInt(140251) != 0, out firstPoint, out firstTopo))
                        {
                            // A snap onto a topo point makes it the activity selection and redraws
                            // it. A free point is stored as SelectedPoint and marked with an osnap
                            // symbol.
                            if (firstTopo != null)
                            {
                                activity.selectedTopoPoint = firstTopo;
                                activity.IsSelectionActive = ResourceIds.GetInt(140255) != 0;
                                firstTopo.DrawWithLayer(document, activity.cadView, (MIRITIA.Cad.DrawingMode)ResourceIds.GetInt(140259));
                            }
                            else
                            {
                                activity.selectedTopoPoint = null;
                                activity.IsSelectionActive = ResourceIds.GetInt(140263) != 0;
                                activity.SelectedPoint = firstPoint;
                                activity.cadView.DrawOsnapSymbol((MIRITIA.Cad.OsnapType)ResourceIds.GetInt(140267), firstPoint.X, firstPoint.Y, firstPoint.Z.Value, ResourceIds.GetInt(140271), ResourceIds.GetInt(140275) != 0);
                            }
                            picked = (byte)ResourceIds.GetInt(140279) != 0;
                        }
                        // Without a first point the pass ends and finished is set below.
                        if (picked)
                        {
                            do
                            {
                                XPAD.Survey.TTopoPoint secondTopo;
                                // A failed read of the second point, such as a cancel, sets
                                // finished and ends the inner loop.
                                picked = activity.ReadSnappedPoint(activity.buttonLabels[ResourceIds.GetInt(140283)], ResourceIds.GetInt(140287) != 0, ResourceIds.GetInt(140291) != 0, out secondPoint, out secondTopo);
                                if (picked)
                                {
                                    // Draws a line between the two points, using Z values from
                                    // ResourceIds, plus osnap symbols at both ends inside one
                                    // Begin/EndDrawSelected pair.
                                    bool drawing = activity.cadView.BeginDrawSelected();
                                    activity.cadView.DrawLineSelected(firstPoint.X, firstPoint.Y, ResourceIds.GetDouble(140295), secondPoint.X, secondPoint.Y, ResourceIds.GetDouble(140303));
                                    activity.cadView.DrawOsnapSymbol((MIRITIA.Cad.OsnapType)ResourceIds.GetInt(140311), firstPoint.X, firstPoint.Y, firstPoint.Z.Value, ResourceIds.GetInt(140315), ResourceIds.GetInt(140319) != 0);
                                    activity.cadView.DrawOsnapSymbol((MIRITIA.Cad.OsnapType)ResourceIds.GetInt(140323), secondPoint.X, secondPoint.Y, secondPoint.Z.Value, ResourceIds.GetInt(140327), ResourceIds.GetInt(140331) != 0);
                                    if (drawing)
                                    {
                                        activity.cadView.EndDrawSelected();
                                    }
                                    // Pauses the worker for a ResourceIds duration in milliseconds
                                    // before the report opens.
                                    System.Threading.Thread.Sleep(ResourceIds.GetInt(140335));
                                    System.Collections.Generic.List<string> report = BuildPointReport(firstPoint, firstTopo, secondPoint, secondTopo);
                                    // StartActivityForResult returns at once, so the loop goes on
                                    // prompting for another second point while CADInfoActivity is
                                    // shown.
                                    Android.Content.Intent intent = new Android.Content.Intent(activity, typeof(CADInfoActivity));
                                    intent.PutExtra(StringTable.GetString2(26631), activity.buttonLabels[ResourceIds.GetInt(140339)]);
                                    intent.PutStringArrayListExtra(StringTable.GetString2(76), report);
                                    intent.PutExtra(StringTable.GetString2(26640), ResourceIds.GetInt(140343) != 0);
                                    activity.StartActivityForResult(intent, ResourceIds.GetInt(140347));
                                }
                                else
                                {
                                    finished = (byte)ResourceIds.GetInt(140351) != 0;
                                }
                            }
                            while (!finished);
                            // For one inputButtons value, finished is overwritten here, which
                            // decides whether the outer loop asks for a new first point.
                            if ((int)activity.inputButtons == ResourceIds.GetInt(140355))
                            {
                                finished = (byte)ResourceIds.GetInt(140359) != 0;
                            }
                        }
                        else
                        {
                            finished = (byte)ResourceIds.GetInt(140363) != 0;
                        }
                        // Cleanup runs after every pass, whether or not a first point was read.
                        if (activity.IsSelectionActive)
                        {
                            activity.cadView.HideOsnapSymbol();
                        }
                        // Only a topo point picked during this task is redrawn and released. In
                        // selection mode the existing selection is kept.
                        if (!isSelectionMode && activity.selectedTopoPoint != null)
                        {
                            activity.selectedTopoPoint.IsEnabled = ResourceIds.GetInt(140367) != 0;
                            activity.selectedTopoPoint.DrawWithLayer(document, activity.cadView, (MIRITIA.Cad.DrawingMode)ResourceIds.GetInt(140371));
                            activity.selectedTopoPoint = null;
                        }
                        activity.IsSelectionActive = ResourceIds.GetInt(140375) != 0;
                    }
                    while (!finished);
                    // Skipped when an exception escapes, so completed keeps its initial value.
                    completed = ResourceIds.GetInt(140379) != 0;
                }
                catch
                {
                }
                return completed;
            }

            /// <summary>
            /// Runs on the UI thread. The main bar buttons are shown again only when the task began
            /// in selection mode.
            /// </summary>
            protected override void OnPostExecute(bool result)
            {
                activity.ResetPanelsAsync();
                if (isSelectionMode)
                {
                    activity.ShowMainBarButtons();
                }
                activity.finishRequested = ResourceIds.GetInt(140383) != 0;
            }
        }
    }
}
