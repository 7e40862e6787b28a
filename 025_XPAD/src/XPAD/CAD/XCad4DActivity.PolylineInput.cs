/*
 * Runs two of the CAD activity's interactive jobs on background threads: drawing parcels, chains
 * or separate line segments point by point, and deleting entities. PolylineInputTask loops asking
 * the activity for points. Each accepted point becomes a parcel vertex, a chain vertex or the end
 * of a new segment, as drawMode selects, and a set input-button value takes back the last vertex
 * or segment. When the loop ends, the parcel or chain is stored. DeleteEntitiesTask gathers
 * entities from the current selection or from a selection run, asks for confirmation, then deletes
 * them. Both tasks change the shared survey context off the UI thread and post repaints through
 * RunOnUiThread.
 */
using System;
using System.Collections.Generic;


using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Provider;
using Android.Widget;
using Android.Util;
using Android.Views;
using Android.Text;
using Android.Text.Method;
using Android.Content.Res;

using Java.Net;
using Java.IO;
using Java.Lang;
using Java.Util;

using MIRITIA.Components;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using static MIRITIA.Components.UI.QuickActionWidget;
using MIRITIA.Cad;
using MIRITIA.Core;
using MIRITIA.Update;
using MIRITIA.Cloud;
using MIRITIA.Cloud.DropBox;

using XPAD.Survey;

using Surveying;

namespace XPAD.CAD
{
    public partial class XCad4DActivity : BaseActivity, IOnBarListener, IOnQuickActionClickListener
    {
        #region Asinctron Task (inner classes)
        private partial class PolylineInputTask : AsyncTask<Java.Lang.String, int, bool>
        {
            /// <summary>
            /// pt0, iLastPointType and strLastPointName hold the previously accepted point; pt1,
            /// iCurPointType and strCurPointName hold the new one. iParseCount counts accepted
            /// points. At its first value it only changes the prompt; at the value that starts a
            /// figure, the parcel or chain is created. Any exception ends the loop silently, and
            /// bSucced keeps whatever it held at that moment.
            /// </summary>
            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                bool bSucced = ResourceIds.GetInt(137684) != 0;
                bool bEnd = ResourceIds.GetInt(137688) != 0;
                bool bPointFound;
                // The prompt text comes from buttonLabels and is swapped for a second label once
                // the first point has been taken.
                string strPointName = activity.buttonLabels[ResourceIds.GetInt(137692)];
                string strLastPointName = "";
                string strCurPointName = "";
                // Only one of these three is used in a given drawMode; each stays null until its
                // figure is started.
                PolylineEntity oCurrentPoly = null;
                ParcelLine oCurrentParcel = null;
                CadLine oLastAddedSegment = null;
                int iParseCount = ResourceIds.GetInt(137696);

                uint iLastPointType = (uint)ResourceIds.GetInt(137700);
                uint iCurPointType = (uint)ResourceIds.GetInt(137704);

                XYZPoint pt0, pt1;
                pt0 = new XYZPoint();
                pt1 = new XYZPoint();
                pt0.Reset();
                pt1.Reset();

                TTopoPoint oTopoPoint0 = null;
                // Kept so a later pick of the very same topo point object can close the parcel.
                TTopoPoint oFirstTopoPoint = null;

                try
                {
                    do
                    {
                        // In this mode the point must come from an existing topo point. Otherwise
                        // a snapped point is read, which may arrive with no topo point at all.
                        if (drawMode == ResourceIds.GetInt(137708))
                        {
                            bPointFound = activity.ReadTopoPoint(strPointName, ResourceIds.GetInt(137712) != 0, ResourceIds.GetInt(137716) != 0, ResourceIds.GetInt(137720) != 0, out oTopoPoint0);
                            if (bPointFound)
                                pt1 = oTopoPoint0.PointPosition;
                        }
                        else
                        {
                            bPointFound = activity.ReadSnappedPoint(strPointName, ResourceIds.GetInt(137724) != 0, ResourceIds.GetInt(137728) != 0, out pt1, out oTopoPoint0);
                        }

                        if (bPointFound)
                        {
                            // A snapped point without a topo point gets a fixed type code and an
                            // empty name, so its vertex or segment end carries no point name.
                            if (bPointFound && oTopoPoint0 != null)
                            {
                                iCurPointType = oTopoPoint0.DataFlags;
                                strCurPointName = oTopoPoint0.PointName;
                            }
                            else
                            {
                                iCurPointType = (uint)ResourceIds.GetInt(137732);
                                strCurPointName = "";
                            }

                            iParseCount += ResourceIds.GetInt(137736);

                            // On the first point nothing is drawn yet; the point is only held in
                            // pt0 by the shift at the end of this block.
                            if (iParseCount == ResourceIds.GetInt(137740))
                            {
                                strPointName = activity.buttonLabels[ResourceIds.GetInt(137744)];
                                oFirstTopoPoint = oTopoPoint0;
                            }
                            else
                            {
                                // The parcel or chain is created lazily here, and the held
                                // previous point pt0 is added as its first vertex before the
                                // current point is appended below.
                                if (iParseCount == ResourceIds.GetInt(137748))
                                {
                                    if (drawMode == ResourceIds.GetInt(137752))
                                    {
                                        oCurrentParcel = activity.CreateParcel(firstText, lineDescription);
                                        activity.AddParcelVertex(oCurrentParcel, strLastPointName, pt0, ResourceIds.GetDouble(137756), iLastPointType);
                                    }
                                    else if (drawMode == ResourceIds.GetInt(137764))
                                    {
                                        oCurrentPoly = CreateChain(ResourceIds.GetInt(137768) != 0);
                                        AddChainVertex(oCurrentPoly, pt0, ResourceIds.GetDouble(137772), iLastPointType);
                                    }
                                }

                                if (drawMode == ResourceIds.GetInt(137780))
                                {
                                    activity.AddParcelVertex(oCurrentParcel, strCurPointName, pt1, ResourceIds.GetDouble(137784), iCurPointType);

                                    // Closure is tested by reference, so only the same TTopoPoint
                                    // object as the first pick closes the parcel, not another
                                    // point that shares its name. The break leaves the loop at
                                    // once and skips the pt0/pt1 shift.
                                    if (iParseCount > ResourceIds.GetInt(137792) && oTopoPoint0 != null && ReferenceEquals(oTopoPoint0, oFirstTopoPoint))
                                    {
                                        oCurrentParcel.IsClosed = ResourceIds.GetInt(137796) != 0;
                                        break;
                                    }
                                }
                                else if (drawMode == ResourceIds.GetInt(137800))
                                {
                                    AddChainVertex(oCurrentPoly, pt1, ResourceIds.GetDouble(137804), iCurPointType);
                                }
                                else
                                {
                                    // Each new point makes an independent CadLine from the
                                    // previous point. Only the latest one is remembered, so it
                                    // alone can be taken back.
                                    oLastAddedSegment = CreateSegment(pt0, iLastPointType, pt1, iCurPointType);
                                }
                            }

                            // Runs for every accepted point, including the first, so the next
                            // iteration always draws from the last accepted position.
                            pt0 = pt1;
                            iLastPointType = iCurPointType;
                            strLastPointName = strCurPointName;
                        }
                        else if ((int)activity.inputButtons == ResourceIds.GetInt(137812))
                        {
                            if (drawMode == ResourceIds.GetInt(137816))
                            {
                                // oCurrentParcel is passed through a PolylineEntity local because
                                // RemoveLastVertex takes its argument by ref. A null result means
                                // the parcel was dropped from the drawing, so drawing ends.
                                PolylineEntity oTempLine = oCurrentParcel;
                                RemoveLastVertex(ref oTempLine);

                                if (oTempLine == null)
                                {
                                    oCurrentParcel = null;
                                    bEnd = ResourceIds.GetInt(137820) != 0;
                                }
                            }
                            else if (drawMode == ResourceIds.GetInt(137824))
                            {
                                RemoveLastVertex(ref oCurrentPoly);
                                if (oCurrentPoly == null)
                                    bEnd = ResourceIds.GetInt(137828) != 0;
                            }
                            else if (drawMode == ResourceIds.GetInt(137832))
                            {
                                // Undoing a segment restores its start as pt0 and tells cadView,
                                // so the next segment starts from there. Since oLastAddedSegment
                                // is then cleared, a second undo in a row ends the loop instead.
                                if (oLastAddedSegment != null)
                                {
                                    pt0 = oLastAddedSegment.Start;
                                    iLastPointType = oLastAddedSegment.StartRef;

                                    activity.cadView.SetLastPoint(pt0);
                                    DeleteSegment(oLastAddedSegment);

                                    oLastAddedSegment = null;
                                }
                                else
                                {
                                    bEnd = ResourceIds.GetInt(137836) != 0;
                                }
                            }
                        }
                        else
                        {
                            bEnd = ResourceIds.GetInt(137840) != 0;
                        }

                    } while (!bEnd);

                    // If undo removed every vertex, the reference is null and nothing is stored.
                    if (drawMode == ResourceIds.GetInt(137844) && oCurrentParcel != null)
                        activity.UpdateParcel(oCurrentParcel);
                    else if (drawMode == ResourceIds.GetInt(137848) && oCurrentPoly != null)
                        FinishChain(oCurrentPoly);

                    bSucced = ResourceIds.GetInt(137852) != 0;
                }
                catch
                {
                }

                return bSucced;
            }

            /// <summary>
            /// Runs on the UI thread after RunInBackground, whatever its result was.
            /// </summary>
            protected override void OnPostExecute(bool result)
            {
                activity.ResetPanelsAsync();
                activity.finishRequested = ResourceIds.GetInt(137856) != 0;
            }

            /// <summary>
            /// The point type codes are kept as StartRef/EndRef, which the segment undo reads back
            /// into iLastPointType. The segment is saved to ProjectMemory and added to both the
            /// entity list and the CAD groups before it is drawn.
            /// </summary>
            private CadLine CreateSegment(XYZPoint pt0, uint ui32nPtNum0, XYZPoint pt1, uint ui32nPtNum1)
            {
                CadLine oSegment = new CadLine();
                oSegment.LayerIndex = activity.surveyContext.DrawingParameters.CurrentLayer;
                oSegment.Start = pt0;
                oSegment.StartRef = ui32nPtNum0;
                oSegment.End = pt1;
                oSegment.EndRef = ui32nPtNum1;
                oSegment.Save(activity.surveyContext.ProjectMemory);

                activity.surveyContext.Drawing.Entities.Add((CadEntity)oSegment);
                activity.surveyContext.AddCadGroup(oSegment);
                oSegment.DrawWithLayer(activity.surveyContext, activity.cadView, (DrawingMode)ResourceIds.GetInt(137860));

                RequestRepaint();

                return oSegment;
            }

            /// <summary>
            /// Undoes CreateSegment's registration in the entity list, the CAD groups and
            /// ProjectMemory, then draws the segment again in a separate drawing mode.
            /// </summary>
            private void DeleteSegment(CadLine oSegment)
            {
                bool bFound = activity.surveyContext.Drawing.Entities.Remove((CadEntity)oSegment);

                activity.surveyContext.DeleteCadGroup(oSegment);

                oSegment.Delete(activity.surveyContext.ProjectMemory);
                oSegment.DrawWithLayer(activity.surveyContext, activity.cadView, (DrawingMode)ResourceIds.GetInt(137864));

                RequestRepaint();
            }

            /// <summary>
            /// With bAddToSurvey the chain is registered in the drawing at once. It is not written
            /// to ProjectMemory until FinishChain.
            /// </summary>
            private PolylineEntity CreateChain(bool bAddToSurvey)
            {
                PolylineEntity oChain = new PolylineEntity();
                oChain.LayerIndex = activity.surveyContext.DrawingParameters.CurrentLayer;

                if (bAddToSurvey)
                {
                    activity.surveyContext.Drawing.Entities.Add((CadEntity)oChain);
                    activity.surveyContext.AddCadGroup(oChain);
                }

                return oChain;
            }

            /// <summary>
            /// The closed flag is recomputed from the final vertices before saving, so undo steps
            /// taken earlier are reflected.
            /// </summary>
            private void FinishChain(PolylineEntity oPoly)
            {
                oPoly.UpdateClosedFlag();
                oPoly.Save(activity.surveyContext.ProjectMemory);

                bool bRepaint = oPoly.DrawWithLayer(activity.surveyContext, activity.cadView, (DrawingMode)ResourceIds.GetInt(137868));
                RequestRepaint();
            }

            /// <summary>
            /// The extent is updated after every vertex so the next draw uses the grown bounds.
            /// </summary>
            private void AddChainVertex(PolylineEntity poly, XYZPoint pt0, double dDistance, uint ptLabel)
            {
                PointRecord oVertex = new PointRecord();
                oVertex.Location = pt0;
                oVertex.Distance = dDistance;
                oVertex.Code = ptLabel;

                poly.AddVertex(oVertex);
                poly.UpdateExtent();

                poly.DrawWithLayer(activity.surveyContext, activity.cadView, (DrawingMode)ResourceIds.GetInt(137872));
                RequestRepaint();
            }

            /// <summary>
            /// The polyline is drawn once before the vertex is removed and, if enough vertices
            /// remain, once after it. When too few remain, the entity is removed from the drawing
            /// and the CAD groups, and the caller's reference is set to null. The input loop tests
            /// for that null.
            /// </summary>
            private void RemoveLastVertex(ref PolylineEntity oPoly)
            {
                if (oPoly != null)
                {
                    oPoly.DrawWithLayer(activity.surveyContext, activity.cadView, (DrawingMode)ResourceIds.GetInt(137876));

                    if (oPoly.Vertices.Count > ResourceIds.GetInt(137880))
                        oPoly.Vertices.RemoveAt(oPoly.Vertices.Count - ResourceIds.GetInt(137884));

                    if (oPoly.Vertices.Count > ResourceIds.GetInt(137888))
                    {
                        bool bFound = oPoly.DrawWithLayer(activity.surveyContext, activity.cadView, (DrawingMode)ResourceIds.GetInt(137892));
                    }
                    else
                    {
                        int iPos = activity.surveyContext.Drawing.Entities.IndexOf((CadEntity)oPoly);
                        // Removal by index happens only when the looked-up position passes this
                        // check.
                        if (iPos >= ResourceIds.GetInt(137896))
                            activity.surveyContext.Drawing.Entities.RemoveItemAt(iPos);

                        activity.surveyContext.DeleteCadGroup(oPoly);
                        oPoly = null;
                    }

                    RequestRepaint();
                }
            }

            /// <summary>
            /// Drawing changes happen on the background thread, but the view repaint is posted to
            /// the UI thread.
            /// </summary>
            private void RequestRepaint()
            {
                ((Activity)activity).RunOnUiThread(() => RepaintView());
            }
            private void RepaintView()
            {
                activity.cadView.Repaint();
            }
        }

        private partial class DeleteEntitiesTask : AsyncTask<Java.Lang.String, int, bool>
        {
            /// <summary>
            /// Set from bAttendFinish. It picks between deleting the already selected entity and
            /// running an interactive object selection.
            /// </summary>
            private bool recalcExtents;
            private XCad4DActivity activity;
            /// <summary>
            /// Filled by either selection path, then deleted or unselected and cleared.
            /// </summary>
            private List<CadEntity> pendingEntities;

            public DeleteEntitiesTask(XCad4DActivity oParent, bool bAttendFinish)
            {
                recalcExtents = bAttendFinish;
                activity = oParent;
                pendingEntities = new List<CadEntity>();
            }

            /// <summary>
            /// Runs on the UI thread before RunInBackground and sets the activity's finish flag and
            /// input-button state.
            /// </summary>
            protected override void OnPreExecute()
            {
                activity.finishRequested = ResourceIds.GetInt(137900) != 0;
                activity.inputButtons = (CADInputButtons)ResourceIds.GetInt(137904);
            }

            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                // The draw-mode filter handed to RunObjectSelection is read from the resource
                // table.
                int[] iDrawMode = new int[ResourceIds.GetInt(137908)];
                ResourceIds.FillIntArray(iDrawMode, 137912);

                try
                {
                    bool bSelected;
                    if (recalcExtents)
                    {
                        // A selected topo point takes priority over a selected entity, and either
                        // is queued only when its DataFlags is above the threshold.
                        if (activity.selectedTopoPoint != null && activity.selectedTopoPoint.DataFlags > (uint)ResourceIds.GetInt(137949))
                            pendingEntities.Add((CadEntity)activity.selectedTopoPoint);
                        else if (activity.selectedEntity != null && activity.selectedEntity.DataFlags > (uint)ResourceIds.GetInt(137953))
                            pendingEntities.Add(activity.selectedEntity);

                        bSelected = ResourceIds.GetInt(137957) != 0;
                    }
                    else
                    {
                        // The regen hook is set only for the selection run so the activity can
                        // redraw picked entities through DrawSelectedEntities. It is cleared again
                        // after both outcomes.
                        activity.ExternalTaskRegen = new EventOnExternalTaskRegen(DrawSelectedEntities);
                        bSelected = activity.RunObjectSelection(activity.buttonLabels[ResourceIds.GetInt(137961)], iDrawMode, ResourceIds.GetInt(137965) != 0, ResourceIds.GetInt(137969) != 0, pendingEntities);
                    }

                    // The entities are deleted only if the selection succeeded, is not empty, and
                    // the user confirmed the count shown in the prompt (as the surface view deletes
                    // its picked faces). Otherwise their highlight is taken off and the list is
                    // cleared.
                    if (bSelected && pendingEntities.Count > ResourceIds.GetInt(137973)
                        && activity.PromptConfirmation(string.Concat(activity.buttonLabels[ResourceIds.GetInt(137977)], StringTable.GetString2(2669), pendingEntities.Count.ToString(), StringTable.GetString2(2681))))
                    {
                        // The activity's selection references are cleared because those objects
                        // are about to be deleted.
                        if (recalcExtents)
                        {
                            activity.selectedEntity = null;
                            activity.selectedTopoPoint = null;
                        }

                        activity.cadView.ZoomAllRecalcExtView = ResourceIds.GetInt(137981) != 0;
                        activity.surveyContext.DeleteEntities(activity.cadView, pendingEntities, ResourceIds.GetInt(137985) != 0);
                        // Topo changes are flushed only after DeleteEntities has run on the whole
                        // list.
                        activity.surveyContext.FlushTopoChanges();
                        activity.ExternalTaskRegen = null;

                        RequestRepaint();
                        activity.cadView.ResetSelection();
                    }
                    else
                    {
                        // On cancel or an empty selection, the highlight is removed and the list
                        // is emptied, so nothing is deleted.
                        activity.cadView.ResetSelection();
                        activity.surveyContext.UnselectEntities(activity.cadView, pendingEntities);
                        pendingEntities.Clear();
                    }

                    activity.ExternalTaskRegen = null;
                }
                catch
                {
                }

                // The returned value does not depend on whether anything was deleted or an
                // exception was swallowed.
                return ResourceIds.GetInt(137989) != 0;
            }

            protected override void OnPostExecute(bool result)
            {
                activity.ResetPanelsAsync();
                activity.finishRequested = ResourceIds.GetInt(137993) != 0;
            }

            /// <summary>
            /// Unlike the input task, this task regenerates the views through RegenViews instead of
            /// just repainting cadView.
            /// </summary>
            private void RequestRepaint()
            {
                ((Activity)activity).RunOnUiThread(() => RegenViews());
            }
        }
        #endregion //asinctron task classes
	}
}
