/*
 * Runs interactive CAD commands on AsyncTask instances so that blocking prompts and selections
 * happen off the UI thread. The tasks collect entities for a properties dialog, divide a picked
 * entity into saved survey points, and start an offset. PropertiesTask, DivideTask and OffsetTask
 * set the activity's finishRequested and clear inputButtons in OnPreExecute. PropertiesTask and
 * DivideTask reset the panels and clear finishRequested in OnPostExecute. While waiting for picks,
 * a task installs a redraw callback in activity.ExternalTaskRegen so the activity can repaint the
 * highlighted entities, and removes it afterwards. PropertiesTask passes its selection through the
 * shared CommonDataCad.ListObjectViewport list.
 */
namespace XPAD.CAD
{
    using System;
    using System.Collections.Generic;
    using Android.App;
    using Android.Graphics;
    using Android.OS;
    using Android.Text;
    using Android.Views;
    using MIRITIA.Cad;
    using MIRITIA.Core;
    using MIRITIA.Components.UI;
    using static MIRITIA.Components.UI.ToolBar;
    using static MIRITIA.Components.UI.QuickActionWidget;
    using MIRITIA.Instruments;
    using Android.Content;
    using MIRITIA.Components;
    using Java.Lang;
    using Android.Text.Method;
    using Surveying;


    public partial class XCad4DActivity : BaseActivity, IOnBarListener, IOnQuickActionClickListener
    {
        private partial class DeleteEntitiesTask : AsyncTask<Java.Lang.String, int, bool>
        {
            #region private methods
            /// <summary>
            /// Highlights every pending entity in selected mode inside a
            /// BeginDrawSelected/EndDrawSelected pair.
            /// </summary>
            private void DrawSelectedEntities()
            {
                // EndDrawSelected is called only when BeginDrawSelected returned true, so an End
                // never runs without a successful Begin.
                bool canUpdate = activity.cadView.BeginDrawSelected();
                for (int i = 0; i < pendingEntities.Count; i++)
                    pendingEntities[i].DrawWithLayer(activity.surveyContext, activity.cadView, DrawingMode.cdmSelected);

                if (canUpdate)
                {
                    activity.cadView.EndDrawSelected();
                }
            }

            /// <summary>
            /// Regenerates the CAD view, and also the map viewer when one exists and is currently
            /// visible; a hidden or absent map viewer is skipped.
            /// </summary>
            private void RegenViews()
            {
                activity.cadView.Regen();

                if (activity.mapViewer != null)
                {
                    if (activity.mapViewer.Visibility == ViewStates.Visible)
                        activity.mapViewer.Regen();
                }
            }
            #endregion
        }

        /// <summary>
        /// Gathers the target entities, either from the single current selection or through an
        /// interactive selection, then opens CADObjectProperties with the layer, colour and line
        /// type they share.
        /// </summary>
        private class PropertiesTask : AsyncTask<Java.Lang.String, int, bool>
        {
            bool selectionMade;
            bool useCurrentSelection;
            XCad4DActivity activity;

            /// <summary>
            /// The shared list is created if needed and emptied, so entities left over from an
            /// earlier command are not carried into this one.
            /// </summary>
            public PropertiesTask(XCad4DActivity parent, bool useSelection)
            {
                useCurrentSelection = useSelection;
                activity = parent;

                if (activity.surveyContext.CommonDataCad.ListObjectViewport == null)
                    activity.surveyContext.CommonDataCad.ListObjectViewport = new List<CadEntity>();

                activity.surveyContext.CommonDataCad.ListObjectViewport.Clear();
            }

            protected override void OnPreExecute()
            {
                activity.finishRequested = true;
                activity.inputButtons = CADInputButtons.None;
            }

            protected override bool RunInBackground(params Java.Lang.String[] parameters)
            {
                // The entity id array is sized and filled from ResourceIds and handed to the
                // selection prompt below.
                int[] entId = new int[ResourceIds.GetInt(138017)];
                ResourceIds.FillArray(entId, 138021);

                try
                {
                    bool selected;
                    if (useCurrentSelection)
                    {
                        // A selected topo point takes priority over a selected entity, and at most
                        // one of them is added. If both are null the list stays empty, and the
                        // count check below treats that as no selection.
                        if (activity.selectedTopoPoint != null)
                            activity.surveyContext.CommonDataCad.ListObjectViewport.Add((CadEntity)activity.selectedTopoPoint);
                        else if (activity.selectedEntity != null)
                            activity.surveyContext.CommonDataCad.ListObjectViewport.Add(activity.selectedEntity);

                        selected = true;
                    }
                    else
                    {
                        // The callback lets the activity redraw the growing list while
                        // RunObjectSelection blocks. It is cleared again once selection finishes.
                        activity.ExternalTaskRegen = new EventOnExternalTaskRegen(DrawSelectedEntities);
                        selected = activity.RunObjectSelection(activity.buttonLabels[ResourceIds.GetInt(138062)], entId, ResourceIds.GetInt(138066) != 0, ResourceIds.GetInt(138070) != 0, activity.surveyContext.CommonDataCad.ListObjectViewport);
                    }

                    // A confirmed selection that produced no entities is handled the same way as a
                    // cancelled one.
                    if (selected && activity.surveyContext.CommonDataCad.ListObjectViewport.Count > 0)
                    {
                        if (useCurrentSelection)
                        {
                            // The single selection has been moved into the list, so the activity's
                            // own selection fields are cleared.
                            activity.selectedEntity = null;
                            activity.selectedTopoPoint = null;
                        }

                        selectionMade = true;
                    }
                    else
                    {
                        // On cancel or an empty result, the view highlight is reset and the listed
                        // entities are unselected before the list is emptied.
                        activity.cadView.ResetSelection();
                        activity.surveyContext.UnselectEntities(activity.cadView, activity.surveyContext.CommonDataCad.ListObjectViewport);
                        activity.surveyContext.CommonDataCad.ListObjectViewport.Clear();
                    }

                    activity.ExternalTaskRegen = null;
                }
                catch
                {
                }

                // Stays false unless a non-empty selection was reached, including when an
                // exception was caught above.
                return selectionMade;
            }

            protected override void OnPostExecute(bool result)
            {
                // A true result means the list holds at least one entity, so index 0 exists.
                if (result)
                {
                    Intent intent = new Intent(activity, typeof(CADObjectProperties));
                    CadEntity objSelected = activity.surveyContext.CommonDataCad.ListObjectViewport[0];
                    int layerIndex = objSelected.LayerIndex;
                    short colorIndex = objSelected.ColorIndex;
                    short lineTypeIndex = objSelected.LineTypeIndex;

                    // The loop starts at index 0, so the first entity is compared with itself.
                    // When a later entity differs, the value becomes a ResourceIds replacement
                    // unless it already equals a ResourceIds guard value. For example, with layers
                    // 2, 2, 5, layerIndex stays 2 through the first two entities and is replaced
                    // at the third.
                    for (int i = 0; i < activity.surveyContext.CommonDataCad.ListObjectViewport.Count; i++)
                    {
                        objSelected = activity.surveyContext.CommonDataCad.ListObjectViewport[i];

                        if (objSelected.LayerIndex != layerIndex && layerIndex != ResourceIds.GetInt(138090))
                            layerIndex = ResourceIds.GetInt(138094);

                        if (objSelected.ColorIndex != colorIndex && colorIndex != ResourceIds.GetInt(138098))
                            colorIndex = (short)ResourceIds.GetInt(138102);

                        if (objSelected.LineTypeIndex != lineTypeIndex && lineTypeIndex != ResourceIds.GetInt(138106))
                            lineTypeIndex = (short)ResourceIds.GetInt(138110);
                    }

                    // Intent.PutExtra returns the same intent, so all three values end up on the
                    // intent passed to StartActivityForResult. Their keys come from StringTable.
                    Intent intentProperties = intent.PutExtra(StringTable.GetString2(100), layerIndex);
                    Intent intentProperties1 = intent.PutExtra(StringTable.GetString2(XCad4DActivity.ModeCode109), colorIndex);
                    Intent intentProperties2 = intent.PutExtra(StringTable.GetString2(118), lineTypeIndex);
                    activity.StartActivityForResult(intent, ResourceIds.GetInt(138118));
                }

                // Runs whether or not the dialog was opened, so the panels are restored after a
                // cancelled selection as well.
                activity.ResetPanelsAsync();
                activity.finishRequested = false;
            }

            /// <summary>
            /// Posts RegenDrawing to the UI thread, because the view must not be regenerated from
            /// the background thread.
            /// </summary>
            private void RegenOnUiThread()
            {
                activity.RunOnUiThread(new Action(RegenDrawing));
            }

            /// <summary>
            /// Same highlight pass as in DeleteEntitiesTask, but reading the shared viewport list
            /// instead of a pending list.
            /// </summary>
            private void DrawSelectedEntities()
            {
                bool canUpdate = activity.cadView.BeginDrawSelected();
                for (int i = 0; i < activity.surveyContext.CommonDataCad.ListObjectViewport.Count; i++)
                    activity.surveyContext.CommonDataCad.ListObjectViewport[i].DrawWithLayer(activity.surveyContext, activity.cadView, DrawingMode.cdmSelected);

                if (canUpdate)
                {
                    activity.cadView.EndDrawSelected();
                }
            }

            private void RegenDrawing()
            {
                activity.cadView.Regen();
            }
        }

        /// <summary>
        /// Repeatedly picks an entity and asks for a segment count or a length and a starting point
        /// name. It then divides the entity and saves each resulting point under consecutive names.
        /// </summary>
        private class DivideTask : AsyncTask<Java.Lang.String, int, bool>
        {
            XCad4DActivity activity;
            CommandLineInvoker document;
            CadEntity currentEntity;
            bool isEntityPick;

            /// <summary>
            /// byCount is stored in isEntityPick. When it is true the entity is divided into a
            /// count of parts, and when it is false it is divided by length.
            /// </summary>
            public DivideTask(XCad4DActivity parent, bool byCount, bool useSelection)
            {
                activity = parent;
                document = parent.surveyContext;
                isEntityPick = byCount;
            }

            protected override void OnPreExecute()
            {
                activity.finishRequested = true;
                activity.inputButtons = CADInputButtons.None;
            }

            protected override bool RunInBackground(params Java.Lang.String[] parameters)
            {
                bool result = false;
                bool done = false;
                bool accepted;
                // count and length start from ResourceIds defaults. Each accepted value is written
                // back through the out parameter, so it becomes the default in the next prompt.
                int count = ResourceIds.GetInt(138154);
                double length = ResourceIds.GetDouble(138158);
                // gridLength holds the length after GroundToGrid conversion and is what
                // DivideByLength receives. It is updated only in length mode.
                double gridLength = length;
                string pointName;
                XYZPoint pickedPoint;
                List<XYZPoint> points = new List<XYZPoint>();
                int[] entId = new int[ResourceIds.GetInt(138166)];
                ResourceIds.FillArray(entId, 138170);

                // Installed before the try so that the finally block always removes it, even if a
                // prompt throws.
                activity.ExternalTaskRegen = new EventOnExternalTaskRegen(DrawCurrentEntity);

                try
                {
                    try
                    {
                        // The nesting is: outer loop picks an entity, middle loop asks for the
                        // count or length, inner loop asks for the point name. Each loop's exit
                        // comes from ResourceIds flags, and inputButtons is checked after the
                        // inner loops to decide whether the enclosing loop also ends.
                        do
                        {
                            if (activity.PickPoint(activity.buttonLabels[ResourceIds.GetInt(138191)], entId, ResourceIds.GetInt(138195) != 0, ResourceIds.GetInt(138199) != 0, out currentEntity, out pickedPoint))
                            {
                                // Highlights the picked entity while the following prompts are
                                // shown.
                                DrawCurrentEntity();

                                do
                                {
                                    if (isEntityPick)
                                    {
                                        accepted = activity.PromptForInteger(activity.buttonLabels[ResourceIds.GetInt(138203)], count, ResourceIds.GetInt(138207) != 0, ResourceIds.GetInt(138211), ResourceIds.GetInt(138215) != 0, ResourceIds.GetInt(138219), out count);
                                    }
                                    else
                                    {
                                        accepted = activity.PromptDoubleInput(activity.buttonLabels[ResourceIds.GetInt(138223)], length, document.LineStore.Precision.Decimals, ResourceIds.GetInt(138227) != 0, ResourceIds.GetDouble(138231), ResourceIds.GetInt(138239) != 0, ResourceIds.GetDouble(138243), out length);
                                        gridLength = document.SurveyConfig.GroundToGrid(length);
                                    }

                                    if (accepted)
                                    {
                                        do
                                        {
                                            // The suggested name is the document's next point
                                            // name.
                                            if (activity.PromptForText(activity.buttonLabels[ResourceIds.GetInt(138251)], document.NextPointName(), (InputTypes)ResourceIds.GetInt(138255), out pointName))
                                            {
                                                // The list is reused across iterations, so it is
                                                // emptied to keep only this division's points.
                                                points.Clear();

                                                if (isEntityPick)
                                                    accepted = currentEntity.DividePoints(count, points);
                                                else
                                                    accepted = currentEntity.DivideByLength(gridLength, points);

                                                if (accepted)
                                                {
                                                    for (int i = 0; i < points.Count; i++)
                                                    {
                                                        // The first point takes the typed name, and each
                                                        // later one is derived from the previous name. For
                                                        // example, typing P1 for three points gives P1, then
                                                        // NextPointNameAfter(P1), then the name after that.
                                                        if (i > 0)
                                                            pointName = document.NextPointNameAfter(pointName);

                                                        activity.SaveTopoPoint(points[i], pointName);
                                                    }

                                                    // The drawing is repainted on the UI thread because
                                                    // this code runs in the background.
                                                    RepaintOnUiThread();
                                                    // Records the last name used, so later naming can
                                                    // continue after it.
                                                    document.LineStore.LastPoint.PointName = pointName;
                                                }

                                                // Set once a name is accepted, even when the
                                                // division itself produced no points.
                                                result = true;
                                            }

                                            done = ResourceIds.GetInt(138275) != 0;
                                        } while (!done);

                                        if ((int)activity.inputButtons == ResourceIds.GetInt(138279))
                                            done = ResourceIds.GetInt(138283) != 0;
                                    }
                                    else
                                    {
                                        done = ResourceIds.GetInt(138287) != 0;
                                    }
                                } while (!done);

                                if ((int)activity.inputButtons == ResourceIds.GetInt(138291))
                                    done = ResourceIds.GetInt(138295) != 0;
                            }
                            else
                            {
                                done = ResourceIds.GetInt(138299) != 0;
                            }

                            // Clearing currentEntity before redrawing removes the highlight of the
                            // finished entity before the next pick.
                            currentEntity = null;
                            DrawCurrentEntity();
                        } while (!done);
                    }
                    catch
                    {
                    }
                }
                finally
                {
                    // Always clears the callback, so the activity does not call into this task
                    // after it ends.
                    activity.ExternalTaskRegen = null;
                }

                return result;
            }

            protected override void OnPostExecute(bool result)
            {
                activity.ResetPanelsAsync();
                activity.finishRequested = false;
            }

            /// <summary>
            /// With currentEntity null, only the Begin/End pair runs and nothing is drawn between
            /// them.
            /// </summary>
            private void DrawCurrentEntity()
            {
                bool canUpdate = activity.cadView.BeginDrawSelected();
                if (currentEntity != null)
                    currentEntity.DrawWithLayer(activity.surveyContext, activity.cadView, DrawingMode.cdmSelected);

                if (canUpdate)
                {
                    activity.cadView.EndDrawSelected();
                }
            }

            /// <summary>
            /// Posts a Repaint, not a Regen, to the UI thread after new points are saved.
            /// </summary>
            private void RepaintOnUiThread()
            {
                activity.RunOnUiThread(new Action(RepaintDrawing));
            }

            private void RepaintDrawing()
            {
                activity.cadView.Repaint();
            }
        }

        private partial class OffsetTask : AsyncTask<Java.Lang.String, int, bool>
        {
            XCad4DActivity activity;
            CommandLineInvoker document;
            CadEntity currentEntity;
            CadEntity leftEntity;
            CadEntity previousEntity;
            bool preferLeft;

            /// <summary>
            /// Keeps the activity and its survey context, which the offset steps use as document.
            /// </summary>
            public OffsetTask(XCad4DActivity parent, bool useSelection)
            {
                activity = parent;
                document = parent.surveyContext;
            }

            /// <summary>
            /// Runs on the UI thread before the background work, like the other tasks.
            /// </summary>
            protected override void OnPreExecute()
            {
                activity.finishRequested = true;
                activity.inputButtons = CADInputButtons.None;
            }
        }
    }
}
