/*
 * Turns numeric command ids from the CAD screen into background tasks, posts coordinate and vector
 * display updates to the UI thread, saves newly inserted topo points, and sends the selected point
 * or entity to stakeout. ShowPointActions reads the current selection. For a polyline it shows a
 * two-item menu, and the choice comes back through OnQuickActionSelected, which either stakes the
 * entity out or starts DrawingTask on its own thread for the segment at lastPoint.
 * ShowPointActions and StakeoutEntity share isFilterEnabled: each passes its current value on,
 * then sets it back to true.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Util;
using Android.Graphics;
using Android.Views.InputMethods;
using Android.Support.V4.App;
using Surveying;

namespace XPAD.CAD
{
    public partial class XCad4DActivity : MIRITIA.Components.UI.BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, MIRITIA.Components.UI.QuickActionWidget.IOnQuickActionClickListener
    {
        private void RunCommand(int commandId)
        {
            // Each branch builds a new task around this activity and starts it with one
            // empty-string argument. Ids that match no branch start nothing.
            if (commandId == 5)
            {
                (new DeleteEntitiesTask(this, true)).Execute(new Java.Lang.Object[] { "" });
            }
            else if (commandId == 6 || commandId == 17)
            {
                (new DivideTask(this, commandId == 6, true)).Execute(new Java.Lang.Object[] { "" });
            }
            else if (commandId == 7)
            {
                (new OffsetTask(this, true)).Execute(new Java.Lang.Object[] { "" });
            }
            else if (commandId == 10)
            {
                (new XPAD.CAD.XCad4DActivity.LineIntersectionTask(this)).Execute(new Java.Lang.Object[] { "" });
            }
            else if (commandId == 11)
            {
                (new DistanceIntersectionTask(this)).Execute(new Java.Lang.Object[] { "" });
            }
            else if (commandId == 12)
            {
                (new XPAD.CAD.XCad4DActivity.StationOffsetTask(this)).Execute(new Java.Lang.Object[] { "" });
            }
            else if (commandId == 13)
            {
                (new OsnapPickTask(this)).Execute(new Java.Lang.Object[] { "" });
            }
            else if (commandId == 14)
            {
                (new ExplodeTask(this, true)).Execute(new Java.Lang.Object[] { "" });
            }
            // This begins a new if rather than continuing the else-if chain, so ids 16 and 17 are
            // tested again whatever ran above.
            if (commandId == 16)
            {
                (new XCad4DActivity.PropertiesTask(this, true)).Execute(new Java.Lang.Object[] { "" });
            }
            // Id 17 reaches both this block and the DivideTask branch above, so two tasks
            // start, in this order. The first gets false as its second argument, because that
            // argument is true only for id 6.
            if (commandId == 17)
            {
                (new ResetEntitiesTask(this, true)).Execute(new Java.Lang.Object[] { "" });
            }
        }

        /// <summary>
        /// Packs the values into an action object and queues its ApplyMove through RunOnUiThread,
        /// so callers on worker threads can use it.
        /// </summary>
        internal void ShowCoordinates(double x, double y)
        {
            ShowCoordinatesAction action = new ShowCoordinatesAction();
            action.X = x;
            action.Y = y;
            action.Activity = this;
            this.RunOnUiThread(new System.Action(action.ApplyMove));
        }

        /// <summary>
        /// Same pattern as ShowCoordinates: both points go into the action, and its
        /// ApplyViewRectangle runs on the UI thread.
        /// </summary>
        internal void ShowVectors(MIRITIA.Core.XYZPoint firstPoint, MIRITIA.Core.XYZPoint secondPoint)
        {
            ShowVectorAction action = new ShowVectorAction();
            action.FirstPoint = firstPoint;
            action.SecondPoint = secondPoint;
            action.Activity = this;
            this.RunOnUiThread(new System.Action(action.ApplyViewRectangle));
        }
        
        internal void SaveTopoPoint(MIRITIA.Core.XYZPoint position, string pointName)
        {
            XPAD.Survey.TTopoPoint topoPoint = new XPAD.Survey.TTopoPoint();
            // A current layer above zero wins. With CurrentLayer 0 or below, for example 0, the
            // point falls back to the configured points layer LayerPoints.
            if (surveyContext.CadConfig.CurrentLayer > 0)
            {
                topoPoint.LayerIndex = surveyContext.CadConfig.CurrentLayer;
            }
            else
            {
                topoPoint.LayerIndex = surveyContext.CadConfig.LayerPoints;
            }
            topoPoint.PointPosition = position;
            topoPoint.XYZData = true;
            topoPoint.PointName = pointName;
            topoPoint.PointType = XPAD.Survey.TPointType.Inserted;
            // The point is saved through the context first. It is then inserted into the survey's
            // list at the index from the resource lookup instead of being appended, registered
            // with the context, and drawn on cadView.
            topoPoint.Save(surveyContext.Context);

            surveyContext.Survey.TopoPoints.Insert(ResourceIds.GetInt(135319), topoPoint);
            surveyContext.AddTopoPoint(topoPoint.DataFlags, topoPoint.PointPosition);

            bool bAux = topoPoint.DrawWithLayer(surveyContext, cadView, MIRITIA.Cad.DrawingMode.cdmNormal);
        }

        private void ShowPointActions()
        {
            // A selected topo point takes priority over a selected entity. When both are null,
            // nothing happens.
            if (selectedTopoPoint != null)
            {
                // The current filter flag is handed to this one stakeout and then reset to true,
                // so a false value lasts for a single request.
                MainActivity.AppActivity.StakeoutPoint(this, selectedTopoPoint.PointPosition, selectedTopoPoint.PointName, selectedTopoPoint, isFilterEnabled);
                isFilterEnabled = true;
            }
            else if (selectedEntity != null)
            {
                // The && short-circuit means the cast to PolylineEntity happens only for type 6. A
                // type-6 polyline with zero vertices fails this test but passes the next one, so
                // it goes straight to StakeoutEntity without the menu.
                if (selectedEntity.EntityType() == 6 && ((PolylineEntity)selectedEntity).Vertices.Count > 0)
                {
                    List<MIRITIA.Components.UI.QuickAction> list = new List<MIRITIA.Components.UI.QuickAction>();
                    // The menu item ids 0 and 1 are the indices that OnQuickActionSelected checks.
                    list.Add(new MIRITIA.Components.UI.QuickAction(buttonLabels[0], 0L));
                    list.Add(new MIRITIA.Components.UI.QuickAction(buttonLabels[4], 1L));
                    int nImageWidth = Resources.GetDimensionPixelSize(Resource.Dimension.dialog_extra_small_min_width);
                    MIRITIA.Components.UI.Dialogs.DialogMenuList(this, buttonLabels[10], list, true, true, nImageWidth, new MIRITIA.Components.UI.Dialogs.DialogMenuListItemClick(OnQuickActionSelected));
                }
                else if (selectedEntity.EntityType() != 10 && selectedEntity.EntityType() != 21 && selectedEntity.EntityType() != 23)
                {
                    StakeoutEntity(selectedEntity);
                }
            }
        }

        private void OnQuickActionSelected(int index)
        {
            // Any index other than 0 or 1 is ignored.
            if (index == 0)
            {
                StakeoutEntity(selectedEntity);
            }
            else if (index == 1)
            {
                DrawingTask drawingTask = new DrawingTask();
                drawingTask.Activity = this;
                // The entity is enabled and the view selection cleared before the segment lookup,
                // whether or not a segment is found.
                selectedEntity.IsEnabled = true;
                cadView.ResetSelection();
                // TryGetSegmentAt writes the segment nearest lastPoint straight into
                // drawingTask.Source. The thread starts only when it returns true; otherwise the
                // task is dropped.
                if (((PolylineEntity)selectedEntity).TryGetSegmentAt(this.lastPoint, out drawingTask.Source))
                {
                    // This runs on a plain thread, not through the Execute pattern that the
                    // command tasks use.
                    new System.Threading.Thread(new System.Threading.ThreadStart(drawingTask.Run)).Start();
                }
            }
        }

        /// <summary>
        /// GPS is tried first, then the total station. The TPS path also needs WarnTPSSetup to
        /// return true. Whichever path runs, the stakeout list is replaced so it holds only this
        /// entity before the activity starts. If neither path applies, only the connection and the flag
        /// change take effect.
        /// </summary>
        private void StakeoutEntity(CadEntity entity)
        {
            // The instrument connection is requested first, before either path is chosen, so it
            // happens even when neither stakeout runs.
            MainActivity.AppActivity.ConnectInstrument(null, false);
            if (MainActivity.AppActivity.Gps != null && MainActivity.AppActivity.StakeoutGPS_ObjectsEnabled())
            {
                // PutExtra returns the same Intent, so the filter extra added through intent2 is
                // on the intent that is started.
                Intent intent = new Intent(this, typeof(XPAD.Stakeout.GPSStakeoutObject)).PutExtra(StringTable.GetString2(696), ResourceIds.GetInt(135399)).PutExtra(StringTable.GetString2(445), ResourceIds.GetInt(135403));
                Intent intent2 = intent.PutExtra(StringTable.GetString2(936), isFilterEnabled);
                // The entity list may not exist yet. It is created on first use, then cleared so
                // it holds exactly one entity.
                if (surveyContext.StakeoutObjects.Entities == null)
                {
                    surveyContext.StakeoutObjects.Entities = new List<CadEntity>();
                }
                surveyContext.StakeoutObjects.Entities.Clear();
                surveyContext.StakeoutObjects.Entities.Add(entity);
                this.StartActivity(intent);
            }
            else if (tpsInstrument != null && MainActivity.AppActivity.StakeoutTPS_ObjectsEnabled() && MainActivity.AppActivity.WarnTPSSetup(this))
            {
                // Same setup as the GPS branch, but it opens the TPS stakeout screen with its own
                // resource values.
                Intent intent3 = new Intent(this, typeof(XPAD.Stakeout.TPSStakeoutObject)).PutExtra(StringTable.GetString2(696), ResourceIds.GetInt(135407)).PutExtra(StringTable.GetString2(445), ResourceIds.GetInt(135411));
                Intent intent2 = intent3.PutExtra(StringTable.GetString2(936), isFilterEnabled);
                if (surveyContext.StakeoutObjects.Entities == null)
                {
                    surveyContext.StakeoutObjects.Entities = new List<CadEntity>();
                }
                surveyContext.StakeoutObjects.Entities.Clear();
                surveyContext.StakeoutObjects.Entities.Add(entity);
                this.StartActivity(intent3);
            }
            // The flag resets on every exit path, including when neither instrument path applied.
            isFilterEnabled = true;
        }

        private void RunToolAction(int commandId)
        {
            // The view's last points are cleared for every id, including ids with no branch below.
            cadView.ResetLastPoints();
            try
            {
                // These are the query and report tools. Each starts its task in the same way as
                // RunCommand, and any exception thrown while creating or starting a task is caught
                // here and not passed on to the caller.
                if (commandId == 1)
                {
                    (new XCad4DActivity.TwoPointInfoTask(this)).Execute(new Java.Lang.Object[] { "" });
                }
                else if (commandId == 2)
                {
                    (new XCad4DActivity.CoordinateReportTask(this)).Execute(new Java.Lang.Object[] { "" });
                }
                else if (commandId == 3)
                {
                    (new XCad4DActivity.PointInfoTask(this)).Execute(new Java.Lang.Object[] { "" });
                }
                else if (commandId == 4)
                {
                    (new XCad4DActivity.PickAsyncTask(this)).Execute(new Java.Lang.Object[] { "" });
                }
                else if (commandId == 8)
                {
                    (new XCad4DActivity.AngleInfoTask(this)).Execute(new Java.Lang.Object[] { "" });
                }
                else if (commandId == 9)
                {
                    (new AreaCalcTask(this)).Execute(new Java.Lang.Object[] { "" });
                }
                else if (commandId == 22)
                {
                    (new XCad4DActivity.PointLocateTask(this)).Execute(new Java.Lang.Object[] { "" });
                }
                else if (commandId == 23)
                {
                    (new PolylineSelectTask(this)).Execute(new Java.Lang.Object[] { "" });
                }
            }
            catch
            {
            }
        }
    }
}
