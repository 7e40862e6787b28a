/*
 * Runs an interactive offset command on a background thread: the user picks a base CAD entity and
 * enters a ground distance, the task builds offset copies on one or both sides, and the user
 * chooses which copies are saved into the survey document. OffsetTask.RunInBackground nests
 * do/while prompt loops that block on the activity's prompt methods, and the activity's
 * inputButtons state decides whether an enclosing loop also ends. The fields currentEntity,
 * leftEntity, previousEntity and preferLeft hold the preview state. DrawEntities renders that
 * state, RegenOnUiThread asks the CAD view to regenerate on the UI thread, and while
 * ExternalTaskRegen is hooked the regeneration calls DrawEntities again. LineIntersectionTask
 * keeps its constructor state here, and its OnPreExecute resets the activity's finish flag and
 * input button mode.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using MIRITIA.Core;
using static MIRITIA.Components.UI.QuickActionWidget;
using Surveying;
using XPAD.Survey;

namespace XPAD.CAD
{
    public partial class XCad4DActivity : BaseActivity,
        ToolBar.IOnBarListener,
        IOnQuickActionClickListener
    {

        private partial class OffsetTask : AsyncTask<Java.Lang.String, int, bool>
        {
            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                // bSuccess is read once and never reassigned below, so the task's result comes
                // only from this resource value.
                bool bSuccess = ResourceIds.GetInt(138319) != 0;
                bool bDone = ResourceIds.GetInt(138323) != 0;
                bool bOneSide = ResourceIds.GetInt(138327) != 0;
                double dDistance = ResourceIds.GetDouble(138331);
                // dGroundDistance is passed back into PickDistance as the default, so each
                // distance prompt offers the previously entered ground distance.
                double dGroundDistance = dDistance;
                bool bLeftSuccess;
                bool bPreviousSuccess;
                double dStation;
                double dDistanceOut;
                double dElevation;
                double dOffsetLeft;
                double dOffsetPrevious;
                double dDistance2;
                XDouble dGridDistance;
                TTopoPoint topoPoint;
                XYZPoint sidePoint;
                XYZPoint pickedPoint;
                int nCount;
                int nIndex;

                // Preview state is cleared before ExternalTaskRegen is hooked, so a regeneration
                // triggered early draws no leftover candidates from an earlier run.
                leftEntity = null;
                previousEntity = null;
                preferLeft = ResourceIds.GetInt(138339) != 0;

                CadEntity baseEntity = null;

                // The entity type codes in this array limit what PickPoint lets the user select as
                // a base entity.
                int[] entityTypes = new int[ResourceIds.GetInt(138343)];
                ResourceIds.FillArray(entityTypes, 138347);

                // While this hook is set, every view regeneration also redraws the task's
                // temporary entities; the finally block removes it even if a prompt throws.
                activity.ExternalTaskRegen = new EventOnExternalTaskRegen(this.DrawEntities);

                try
                {
                    do
                    {
                        if (activity.PickPoint(activity.buttonLabels[ResourceIds.GetInt(138364)], entityTypes,
                            ResourceIds.GetInt(138368) != 0, ResourceIds.GetInt(138372) != 0,
                            out currentEntity, out pickedPoint))
                        {
                            // baseEntity keeps the picked entity because currentEntity is cleared
                            // during the candidate preview and restored afterwards, and later
                            // copies are generated from it at multiples of the distance.
                            baseEntity = currentEntity;
                            DrawEntities();

                            do
                            {
                                if (activity.PickDistance(activity.buttonLabels[ResourceIds.GetInt(138376)], dGroundDistance,
                                    ResourceIds.GetInt(138380) != 0, default(XYZPoint), out dGroundDistance, out topoPoint))
                                {
                                    // Offsets are built in grid units, so the ground distance
                                    // entered by the user is converted through the survey
                                    // configuration before it is compared or used.
                                    dDistance = document.SurveyConfig.GroundToGrid(dGroundDistance);
                                    // Distances that do not exceed the resource threshold skip
                                    // candidate generation, show the error toast and return to the
                                    // distance prompt.
                                    if (dDistance > ResourceIds.GetDouble(138384))
                                    {
                                        do
                                        {
                                            // A positive parameter gives the copy on one side and
                                            // the negated value gives the opposite side; in
                                            // one-sided mode only the positive copy is built.
                                            leftEntity = currentEntity.GetEntityAtParam(dDistance);
                                            if (!bOneSide)
                                                previousEntity = currentEntity.GetEntityAtParam(-dDistance);

                                            // When only the negative side produced an entity, it
                                            // is moved into leftEntity so the single-candidate
                                            // branch below handles both cases the same way.
                                            if (leftEntity == null && previousEntity != null)
                                            {
                                                leftEntity = previousEntity;
                                                previousEntity = null;
                                            }

                                            // Clearing currentEntity makes the next redraw show
                                            // only the candidate copies, not the base entity.
                                            currentEntity = null;

                                            preferLeft = ResourceIds.GetInt(138392) != 0;
                                            RegenOnUiThread();

                                            // With exactly one candidate the user only confirms
                                            // it; declining adds nothing.
                                            if (leftEntity != null && previousEntity == null)
                                            {
                                                if (activity.PromptConfirmation(activity.buttonLabels[ResourceIds.GetInt(138396)]))
                                                    AddEntity(leftEntity);
                                            }
                                            else if (leftEntity != null && previousEntity != null)
                                            {
                                                do
                                                {
                                                    // With two candidates the user enters a point, and
                                                    // the side whose offset from that point is smaller
                                                    // in absolute value becomes preferred.
                                                    if (activity.InputCoordinates(activity.buttonLabels[ResourceIds.GetInt(138400)],
                                                        out sidePoint))
                                                    {
                                                        bLeftSuccess = leftEntity.XYZ2StationOffset(sidePoint.X,
                                                            sidePoint.Y, out dStation, out dDistanceOut, out dGridDistance,
                                                            out dElevation, out dOffsetLeft, out dDistance2);
                                                        bPreviousSuccess = previousEntity.XYZ2StationOffset(sidePoint.X,
                                                            sidePoint.Y, out dStation, out dDistanceOut, out dGridDistance,
                                                            out dElevation, out dOffsetPrevious, out dDistance2);

                                                        // For example, offsets of -2.0 from leftEntity and
                                                        // 5.0 from previousEntity give 2.0 < 5.0, so the
                                                        // first branch runs. If only one conversion
                                                        // succeeds, that side wins. If both fail or the
                                                        // absolute offsets are equal, preferLeft stays as it
                                                        // was.
                                                        if ((bLeftSuccess && bPreviousSuccess && Math.Abs(dOffsetLeft) < Math.Abs(dOffsetPrevious)) ||
                                                            (bLeftSuccess && !bPreviousSuccess))
                                                            preferLeft = ResourceIds.GetInt(138404) != 0;
                                                        else if ((bLeftSuccess && bPreviousSuccess &&
                                                                  Math.Abs(dOffsetPrevious) < Math.Abs(dOffsetLeft)) ||
                                                                 (bPreviousSuccess && !bLeftSuccess))
                                                            preferLeft = ResourceIds.GetInt(138408) != 0;

                                                        RegenOnUiThread();
                                                    }
                                                    else
                                                    {
                                                        // Declining the coordinate prompt leads to the
                                                        // repeat-count prompt, but only for the button state
                                                        // that matches this resource value.
                                                        if ((int)activity.inputButtons == ResourceIds.GetInt(138412))
                                                        {
                                                            nCount = ResourceIds.GetInt(138416);
                                                            do
                                                            {
                                                                if (activity.PromptForInteger(activity.buttonLabels[ResourceIds.GetInt(138420)],
                                                                    nCount, ResourceIds.GetInt(138424) != 0, ResourceIds.GetInt(138428),
                                                                    ResourceIds.GetInt(138432) != 0, ResourceIds.GetInt(138436), out nCount))
                                                                {
                                                                    // Each pass adds the currently preferred copy, then
                                                                    // replaces it with the next copy farther out on
                                                                    // baseEntity at dDistance times (nIndex plus a
                                                                    // resource constant). The entity added on the
                                                                    // following pass is therefore always the one built
                                                                    // in the pass before.
                                                                    for (nIndex = ResourceIds.GetInt(138440); nIndex < nCount; nIndex += ResourceIds.GetInt(138452))
                                                                    {
                                                                        if (preferLeft)
                                                                        {
                                                                            AddEntity(leftEntity);
                                                                            leftEntity = baseEntity.GetEntityAtParam(dDistance*(nIndex + ResourceIds.GetInt(138444)));
                                                                        }
                                                                        else
                                                                        {
                                                                            AddEntity(previousEntity);
                                                                            previousEntity = baseEntity.GetEntityAtParam(-dDistance*(nIndex + ResourceIds.GetInt(138448)));
                                                                        }
                                                                    }
                                                                }
                                                                // This reset decides whether the count prompt
                                                                // repeats; the button check after the loop then
                                                                // decides whether the surrounding side-selection
                                                                // loop also ends.
                                                                bDone = ResourceIds.GetInt(138456) != 0;
                                                            } while (!bDone);

                                                            if ((int)activity.inputButtons == ResourceIds.GetInt(138460))
                                                                bDone = ResourceIds.GetInt(138464) != 0;
                                                        }
                                                        // bDone is reassigned here for both paths of the
                                                        // declined-coordinate branch, so the exit value set
                                                        // after the count loop is replaced.
                                                        bDone = ResourceIds.GetInt(138468) != 0;
                                                    }
                                                } while (!bDone);

                                                // The same button check is repeated after each inner
                                                // loop so one button press can also end the
                                                // enclosing prompt levels.
                                                if ((int)activity.inputButtons == ResourceIds.GetInt(138472))
                                                    bDone = ResourceIds.GetInt(138476) != 0;
                                            }
                                            else
                                            {
                                                // Toasts must be shown from the UI thread, so the
                                                // info message for "no offset candidate" is posted
                                                // to it.
                                                activity.RunOnUiThread(new Action(ShowInfoToast));
                                            }
                                            bDone = ResourceIds.GetInt(138480) != 0;
                                        } while (!bDone);

                                        // After candidate handling, the preview goes back to the
                                        // base entity alone so the user can enter another distance
                                        // for it.
                                        leftEntity = null;
                                        previousEntity = null;
                                        currentEntity = baseEntity;
                                        RegenOnUiThread();

                                        // This button check decides whether the distance prompt
                                        // loop ends too, returning control to the entity pick.
                                        if ((int)activity.inputButtons == ResourceIds.GetInt(138484))
                                            bDone = ResourceIds.GetInt(138488) != 0;
                                    }
                                    else
                                    {
                                        activity.RunOnUiThread(new Action(ShowErrorToast));
                                    }
                                }
                                else
                                {
                                    // A cancelled distance prompt sets bDone from the resource
                                    // table, which ends or repeats the distance loop.
                                    bDone = ResourceIds.GetInt(138492) != 0;
                                }
                            } while (!bDone);

                            // Ending the distance loop with this button state also ends the outer
                            // pick loop.
                            if ((int)activity.inputButtons == ResourceIds.GetInt(138496))
                                bDone = ResourceIds.GetInt(138500) != 0;
                        }
                        else
                        {
                            bDone = ResourceIds.GetInt(138504) != 0;
                        }
                        // The selection highlight is cleared after each pick pass, whether or not
                        // an entity was picked.
                        currentEntity = null;
                        DrawEntities();
                    } while (!bDone);
                }
                catch
                {
                    // ignored
                }
                finally
                {
                    // Unhooking here stops the view from calling DrawEntities after the task has
                    // finished its prompts.
                    activity.ExternalTaskRegen = null;
                }

                return bSuccess;
            }

            /// <summary>
            /// Runs on the UI thread after RunInBackground returns. It resets the activity's panels
            /// and sets finishRequested from the resource table.
            /// </summary>
            protected override void OnPostExecute(bool result)
            {
                activity.ResetPanelsAsync();
                activity.finishRequested = ResourceIds.GetInt(138508) != 0;
            }

            /// <summary>
            /// The background thread must not touch the view, so regeneration is posted to the UI
            /// thread and redraws the task entities through ExternalTaskRegen.
            /// </summary>
            private void RegenOnUiThread()
            {
                activity.RunOnUiThread(new Action(RegenDocument));
            }

            /// <summary>
            /// Draws the base entity and both candidates in drawing modes that depend on
            /// preferLeft, so the preferred side is drawn differently from the other.
            /// EndDrawSelected is called only when BeginDrawSelected reported that drawing started.
            /// </summary>
            private void DrawEntities()
            {
                bool bDrawing = activity.cadView.BeginDrawSelected();

                if (currentEntity != null)
                    currentEntity.DrawWithLayer(activity.surveyContext, activity.cadView,
                        (MIRITIA.Cad.DrawingMode)ResourceIds.GetInt(138512));

                if (leftEntity != null)
                {
                    if (preferLeft)
                        leftEntity.DrawWithLayer(activity.surveyContext, activity.cadView,
                            (MIRITIA.Cad.DrawingMode)ResourceIds.GetInt(138516));
                    else
                        leftEntity.DrawWithLayer(activity.surveyContext, activity.cadView,
                            (MIRITIA.Cad.DrawingMode)ResourceIds.GetInt(138520));
                }

                if (previousEntity != null)
                {
                    if (preferLeft)
                        previousEntity.DrawWithLayer(activity.surveyContext, activity.cadView,
                            (MIRITIA.Cad.DrawingMode)ResourceIds.GetInt(138524));
                    else
                        previousEntity.DrawWithLayer(activity.surveyContext, activity.cadView,
                            (MIRITIA.Cad.DrawingMode)ResourceIds.GetInt(138528));
                }

                if (bDrawing)
                    activity.cadView.EndDrawSelected();
            }

            /// <summary>
            /// Dispatches on EntityType to one of four concrete classes. Each branch saves the
            /// entity to the map document, adds it to the drawing's entity list and to the
            /// document, then draws it. An entity whose type code matches none of the four is
            /// silently not stored, and a type code that does not fit the cast class would throw.
            /// </summary>
            private void AddEntity(CadEntity entity)
            {
                if (entity.EntityType() == ResourceIds.GetInt(138532))
                {
                    CadLine pLine = (CadLine)entity;
                    pLine.Save(document.MapDocument);
                    document.Drawing.Entities.Add(pLine);
                    document.AddEntity(pLine);

                    pLine.DrawWithLayer(document, activity.cadView, (MIRITIA.Cad.DrawingMode)ResourceIds.GetInt(138536));
                    return;
                }
                if (entity.EntityType() == ResourceIds.GetInt(138540))
                {
                    CadArc pArc = (CadArc)entity;
                    pArc.Save(document.MapDocument);
                    document.Drawing.Entities.Add(pArc);
                    document.AddEntity(pArc);

                    pArc.DrawWithLayer(document, activity.cadView, (MIRITIA.Cad.DrawingMode)ResourceIds.GetInt(138544));
                    return;
                }
                if (entity.EntityType() == ResourceIds.GetInt(138548))
                {
                    Surveying.CircleEntity pCircle = (Surveying.CircleEntity)entity;
                    pCircle.Save(document.MapDocument);
                    document.Drawing.Entities.Add(pCircle);
                    document.AddEntity(pCircle);

                    pCircle.DrawWithLayer(document, activity.cadView, (MIRITIA.Cad.DrawingMode)ResourceIds.GetInt(138552));
                    return;
                }
                if (entity.EntityType() == ResourceIds.GetInt(138556))
                {
                    Surveying.PolylineEntity pPolyline = (Surveying.PolylineEntity)entity;
                    pPolyline.Save(document.MapDocument);
                    document.Drawing.Entities.Add(pPolyline);
                    document.AddEntity(pPolyline);

                    pPolyline.DrawWithLayer(document, activity.cadView, (MIRITIA.Cad.DrawingMode)ResourceIds.GetInt(138560));
                }
            }

            /// <summary>
            /// Shows the message for the case where the offset produced no candidate entity; text
            /// and duration come from buttonLabels and the resource table.
            /// </summary>
            private void ShowInfoToast()
            {
                MIRITIA.Core.Toast.MakeText(activity, activity.buttonLabels[ResourceIds.GetInt(138564)],
                    (ToastLength)ResourceIds.GetInt(138568)).Show();
            }

            /// <summary>
            /// Shows the message for an offset distance that failed the threshold check.
            /// </summary>
            private void ShowErrorToast()
            {
                MIRITIA.Core.Toast.MakeText(activity, activity.buttonLabels[ResourceIds.GetInt(138572)],
                    (ToastLength)ResourceIds.GetInt(138576)).Show();
            }

            /// <summary>
            /// Called on the UI thread by RegenOnUiThread; the regeneration redraws the task
            /// entities while ExternalTaskRegen is hooked.
            /// </summary>
            private void RegenDocument()
            {
                activity.cadView.Regen();
            }
        }

        private partial class LineIntersectionTask : AsyncTask<Java.Lang.String, int, bool>
        {
            /// <summary>
            /// activity supplies the prompts, view and button state; document is the activity's
            /// survey context captured at construction.
            /// </summary>
            private XCad4DActivity activity;
            private CommandLineInvoker document;

            /// <summary>
            /// Point-collection flags and the options for filling, closing and dimensioning, all
            /// initialised from the resource table in the constructor.
            /// </summary>
            private bool hasFirstPoint;
            private bool hasSecondPoint;
            private bool filled;
            private bool closed;
            private bool dimensioned;
            /// <summary>
            /// Points collected during the intersection command; all start as default XYZPoint
            /// values until the user supplies them.
            /// </summary>
            private XYZPoint firstPoint;
            private XYZPoint firstSegmentEnd;
            private XYZPoint secondSegmentStart;
            private XYZPoint fourthPoint;
            private XYZPoint fifthPoint;

            /// <summary>
            /// Caches the activity and its survey context, sets the state flags from the resource
            /// table and clears every collected point, so each new task instance starts from an
            /// empty state.
            /// </summary>
            public LineIntersectionTask(XCad4DActivity xcad)
            {
                activity = xcad;
                document = xcad.surveyContext;
                hasFirstPoint = ResourceIds.GetInt(138884) != 0;
                hasSecondPoint = ResourceIds.GetInt(138888) != 0;
                filled = ResourceIds.GetInt(138892) != 0;
                closed = ResourceIds.GetInt(138896) != 0;
                dimensioned = ResourceIds.GetInt(138900) != 0;
                firstPoint = default(XYZPoint);
                firstSegmentEnd = default(XYZPoint);
                secondSegmentStart = default(XYZPoint);
                fourthPoint = default(XYZPoint);
                fifthPoint = default(XYZPoint);
            }

            /// <summary>
            /// Runs on the UI thread before background work begins, resetting finishRequested and
            /// choosing the initial input button mode from the resource table.
            /// </summary>
            protected override void OnPreExecute()
            {
                activity.finishRequested = ResourceIds.GetInt(138580) != 0;
                activity.inputButtons = (CADInputButtons)ResourceIds.GetInt(138584);
            }
        }
    }
}
