/*
 * Builds a polyline in a CAD view one vertex at a time, starting from a picked point and adding
 * the next vertex either by distance along an azimuth or by an arc defined by a side offset and a
 * swept angle. The input handlers copy panel values into shared fields (azimuth, distance,
 * initialOffset, angleValue, clockwise) and then call ZoomToSelectedPoint. DrawPoints reads the
 * same fields to preview the next segment. ComputeNextPoint turns those fields into a coordinate;
 * in arc mode it also stores arcCenter, gridStep and endAngle for the preview and updates
 * lastDistance. AddPointToPolyline appends the result and moves the selection to it,
 * FinishPolyline closes and commits the polyline, and UI changes go through RunOnUiThread.
 */
using System;
using System.Collections.Generic;
using Android.OS;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Widget;
using Android.Views;
using Android.Views.Animations;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using XPAD.Survey;
using MIRITIA.Cad;
using Android.Text;
using static MIRITIA.Components.UI.ToolBar;
using static MIRITIA.Components.UI.QuickActionWidget;
using Android.Views.InputMethods;
using Java.Util;
using Surveying;

namespace  XPAD.CAD
{
    public partial class XCad4DActivity : BaseActivity, IOnBarListener, IOnQuickActionClickListener
    {
        private partial class CadPointInputTask : Android.OS.AsyncTask<Java.Lang.String, int, bool>, Android.Views.ViewTreeObserver.IOnGlobalLayoutListener
        {
            void DrawPoints(object sender, EventArgs e)
            {
                // Existing points are drawn first, then the polyline being built, then the preview
                // arrow on top of them.
                foreach (TTopoPoint pt in topoPoints)
                     pt.DrawWithLayer(document, cadView, (DrawingMode)ResourceIds.GetInt(136972));
                if (currentPolyline != null)
                    currentPolyline.DrawWithLayer(document, cadView, (DrawingMode)ResourceIds.GetInt(136980));

                if (selectedPoint != null)
                {
                    // In distance mode the target is recomputed on every redraw, which also
                    // refreshes lastDistance.
                    if (ComboInput.ComboComponent.SelectedItemPosition == 0)//Distanza
                    {
                        XYZPoint nextPoint = ComputeNextPoint();
                        cadView.DrawLineWithArrow(selectedPoint.PointPosition.X, selectedPoint.PointPosition.Y, selectedPoint.PointPosition.Z.Value,
                            nextPoint.X, nextPoint.Y, nextPoint.Z.Value, (short)ResourceIds.GetInt(136984), (short)ResourceIds.GetInt(136988), (short)ResourceIds.GetInt(136992), ResourceIds.GetSingle(136996), (DrawingMode)ResourceIds.GetInt(137000));
                    }
                    else if (ComboInput.ComboComponent.SelectedItemPosition == 1)//Azimuth
                        cadView.DrawArcWithArrow(arcCenter.X, arcCenter.Y, arcCenter.Z.Value, initialOffset, gridStep, endAngle, clockwise, (short)ResourceIds.GetInt(137008),
                            (short)ResourceIds.GetInt(137012), (short)ResourceIds.GetInt(137016), ResourceIds.GetSingle(137020), (DrawingMode)ResourceIds.GetInt(137024));
                }
            }
            void OnAzimuthChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
            {
                azimuth = ((AzimuthEdit)upDownAzimuthPanel.EditComponent).Value;
                ZoomToSelectedPoint();
            }
            void OnPointSelectionClicked(object sender, EventArgs e)
            {
                // Takes the point chosen in the panel as the new start of the next segment.
                SetSelectedPoint(topoPointPanel.PointSelected, ResourceIds.GetInt(137028) != 0);
                ZoomToSelectedPoint();
            }
            void OnDistanceChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
            {
                distance = ((DoubleEdit)distancePanel.EditComponent).Value;
                ZoomToSelectedPoint();
            }
            void ShowAngleMenu(object sender, EventArgs e)
            {
                List<QuickAction> actions = new List<QuickAction>();
                string firstAngle = Maths.AngleToString(ResourceIds.GetDouble(137032), AppState.Formatting.DistanceUnits2.AngleUnit, (AngleDirection)ResourceIds.GetInt(137040),
                    (int)AppState.Formatting.Precision.AngleDecimals, ResourceIds.GetInt(137044) != 0, ResourceIds.GetInt(137048) != 0);
                string secondAngle = Maths.AngleToString(ResourceIds.GetDouble(137052), AppState.Formatting.DistanceUnits2.AngleUnit, (AngleDirection)ResourceIds.GetInt(137060),
                    (int)AppState.Formatting.Precision.AngleDecimals, ResourceIds.GetInt(137064) != 0, ResourceIds.GetInt(137068) != 0);
                string thirdAngle = Maths.AngleToString(ResourceIds.GetDouble(137072), AppState.Formatting.DistanceUnits2.AngleUnit, (AngleDirection)ResourceIds.GetInt(137080),
                    (int)AppState.Formatting.Precision.AngleDecimals, ResourceIds.GetInt(137084) != 0, ResourceIds.GetInt(137088) != 0);
                // The order of these three entries fixes the index that OnAngleMenuItemClick
                // receives: the first is 0, the second 1 and the third 2.
                actions.Add(new QuickAction(firstAngle, "", (long)ResourceIds.GetInt(137092)));
                actions.Add(new QuickAction(secondAngle, "", (long)ResourceIds.GetInt(137096)));
                actions.Add(new QuickAction(thirdAngle, "", (long)ResourceIds.GetInt(137100)));
                Dialogs.DialogMenuList(activity, activity.buttonLabels[ResourceIds.GetInt(137104)], actions, ResourceIds.GetInt(137108) != 0, ResourceIds.GetInt(137112) != 0,
                    activity.Resources.GetDimensionPixelSize(ResourceIds.GetInt(137116)), new Dialogs.DialogMenuListItemClick(OnAngleMenuItemClick));
            }
            void OnAngleMenuItemClick(int menuItemIndex)
            {
                double step;
                // Each case makes the chosen value the step of the up/down azimuth control and
                // shows it in the azimuth button panel; any other index changes nothing.
                switch (menuItemIndex)
                {
                    case 0:
                        step = ResourceIds.GetDouble(137120);
                        upDownAzimuthPanel.EditComponent.StepIncrease = step;
                        ((AzimuthEdit)azimuthButtonPanel.EditComponent).Value = step;
                        break;
                    case 1:
                        step = ResourceIds.GetDouble(137128);
                        upDownAzimuthPanel.EditComponent.StepIncrease = step;
                        ((AzimuthEdit)azimuthButtonPanel.EditComponent).Value = step;
                        break;
                    case 2:
                        step = ResourceIds.GetDouble(137136);
                        upDownAzimuthPanel.EditComponent.StepIncrease = step;
                        ((AzimuthEdit)azimuthButtonPanel.EditComponent).Value = step;
                        break;
                    default:
                        break;
                }
            }
            void OnAzimuthEditChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
            {
                // Keeps the up/down step equal to whatever value is typed in the azimuth button
                // panel.
                upDownAzimuthPanel.EditComponent.StepIncrease = ((AzimuthEdit)azimuthButtonPanel.EditComponent).Value;
            }
            void OnModeChanged(object sender, EventArgs e)
            {
                // Position 0 shows only the distance input, and position 1 shows the azimuth step,
                // angle and left/right inputs; any other position leaves visibility as it was.
                if (ComboInput.ComboComponent.SelectedItemPosition == 0)
                {
                    distancePanel.Visibility = ViewStates.Visible;
                    azimuthButtonPanel.Visibility = ViewStates.Gone;
                    anglePanel.Visibility = ViewStates.Gone;
                    leftRightPanel.Visibility = ViewStates.Gone;
                }
                else if (ComboInput.ComboComponent.SelectedItemPosition == 1)
                {
                    distancePanel.Visibility = ViewStates.Gone;
                    azimuthButtonPanel.Visibility = ViewStates.Visible;
                    anglePanel.Visibility = ViewStates.Visible;
                    leftRightPanel.Visibility =  ViewStates.Visible;
                }
                ZoomToSelectedPoint();
            }
            void OnLeftRightDistanceChanged(object sender, Android.Text.AfterTextChangedEventArgs e)
            {
                clockwise = leftRightPanel.LeftRightButton.RightDirection;
                // Only the magnitude is kept, because the side comes from the left/right toggle;
                // for example, -5 and 5 both give initialOffset 5.
                initialOffset = Math.Abs(((DoubleEdit)leftRightPanel.EditComponent).Value);
                ZoomToSelectedPoint();
            }
            void OnAngleEdited(object sender, Android.Text.AfterTextChangedEventArgs e)
            {
                angleValue = anglePanel.EditComponent.Value;
                ZoomToSelectedPoint();
            }
            void OnLeftRightToggled(object sender, EventArgs e)
            {
                clockwise = leftRightPanel.LeftRightButton.RightDirection;
                ZoomToSelectedPoint();
            }
            void RefreshUi()
            {
                // Marshals the enable-state update to the UI thread so this can be called from the
                // background task.
                activity.RunOnUiThread(new Action(UpdateInputEnabledState));
            }
            XYZPoint ComputeNextPoint()
            {
                // Azimuth is measured from the +Y axis toward +X in radians: from (100, 200) with
                // distance 10, azimuth 0 gives (100, 210) and azimuth π/2 gives (110, 200).
                if (ComboInput.ComboComponent.SelectedItemPosition == 0) //Distanza
                {
                    double x = selectedPoint.PointPosition.X + (double)distance * Math.Sin(azimuth);
                    double y = selectedPoint.PointPosition.Y + (double)distance * Math.Cos(azimuth);
                    // The new point keeps the start point's height and its Z IsValue flag.
                    double z = (double)selectedPoint.PointPosition.Z.Value;
                    // A straight segment stores the ResourceIds value here as its lastDistance.
                    lastDistance = ResourceIds.GetDouble(137180);
                    return new XYZPoint(x, y, z, selectedPoint.PointPosition.Z.IsValue);
                }
                else if (ComboInput.ComboComponent.SelectedItemPosition == 1)//Azimut
                {
                    XYZPoint thepoint = selectedPoint.PointPosition;
                    XYPoint newVertex;
                    // Builds a second point along the azimuth, using a length read from
                    // ResourceIds, so that the pair fixes a direction for Maths.DistSq2XY.
                    newVertex.X = (double)(thepoint.X + Math.Sin(azimuth) * ResourceIds.GetDouble(137192));
                    newVertex.Y = (double)(thepoint.Y + Math.Cos(azimuth) * ResourceIds.GetDouble(137200));
                    double x, y, resultx, resulty;
                    // The offset is passed negated when the arc is not clockwise.
                    if (clockwise)
                        Maths.DistSq2XY((double)thepoint.X, (double)thepoint.Y, (double)newVertex.X, (double)newVertex.Y,
                            ResourceIds.GetDouble(137208), initialOffset, out x, out y, out resultx, out resulty);
                    else
                        Maths.DistSq2XY((double)thepoint.X, (double)thepoint.Y, (double)newVertex.X, (double)newVertex.Y,
                            ResourceIds.GetDouble(137216), -initialOffset, out x, out y, out resultx, out resulty);
                    arcCenter.X = x;
                    arcCenter.Y = y;
                    double vers_x, vers_y, vers_x1, vers_y1, dist;
                    // The angle of the direction from the arc centre to the start point becomes
                    // the arc's start angle, which DrawArcWithArrow receives as gridStep.
                    Maths.Versore(x, y, thepoint.X, thepoint.Y, out vers_x, out vers_y, out vers_x1, out vers_y1, out dist);
                    gridStep = Maths.Versore2Ang(vers_x, vers_y);
                    // Clockwise arcs subtract the swept angle and counter-clockwise arcs add it.
                    if (clockwise)
                    {
                        endAngle = gridStep - angleValue;
                    }
                    else
                    {
                        endAngle = gridStep + angleValue;
                    }
                    // Here angles follow the math convention (cosine on X), unlike the azimuth
                    // convention used above.
                    double calcoloX1 = x + Math.Abs(initialOffset) * Math.Cos(endAngle);
                    double calcoloY1 = y + Math.Abs(initialOffset) * Math.Sin(endAngle);
                    double calcoloZ1 = selectedPoint.PointPosition.Z.Value;
                    // Midpoint of the chord from the start point to the new point.
                    double Xaverage = ((double)thepoint.X + calcoloX1) / 2;
                    double Yaverage = ((double)thepoint.Y + calcoloY1) / 2;
                    // Radius minus the distance from the centre to the chord midpoint, which is
                    // the arc's sagitta.
                    double distanzaNuovaDistRagCentro = initialOffset - Maths.Distance2D(x, y, Xaverage, Yaverage);
                    double distanzaCentroApunto = Maths.Distance2D((double)thepoint.X, (double)thepoint.Y, Xaverage, Yaverage);
                    // lastDistance is the sagitta divided by the half chord; for example, a 90°
                    // sweep on a circle of radius 10 gives 2.929 / 7.071 ≈ 0.414. A half chord at
                    // or below the ResourceIds threshold uses a fixed value instead, so the
                    // division is never made with a near-zero divisor.
                    if (distanzaCentroApunto > ResourceIds.GetDouble(137264))
                    {
                        lastDistance = (double)(distanzaNuovaDistRagCentro / distanzaCentroApunto);
                    }
                    else
                    {
                        lastDistance = ResourceIds.GetDouble(137272);
                    }
                    return new XYZPoint(calcoloX1, calcoloY1, calcoloZ1, selectedPoint.PointPosition.Z.IsValue);
                }
                // Returned when the mode combo is at neither position 0 nor position 1.
                return new XYZPoint();
            }
            void SetSelectedPoint(TTopoPoint pointselected, bool forceShowMenu)
            {
                if (pointselected != null)
                {
                    // The panel is written on the UI thread, and only when it shows a different
                    // point.
                    if (topoPointPanel.PointSelected != pointselected)
                        activity.RunOnUiThread(new Action(() => { topoPointPanel.PointSelected = pointselected; }));
                    // The field changes at once, so later steps in the same call already see the
                    // new point.
                    selectedPoint = pointselected;
                    if (forceShowMenu)
                        RefreshSelectedPoint();
                }
                else
                {
                    if (topoPointPanel.PointSelected != null)
                        activity.RunOnUiThread(new Action(ClearPointSelection));
                    selectedPoint = null;
                }
                RefreshUi();
            }
            void AddPointToPolyline()
            {
                if (selectedPoint != null)
                {
                    // On first use the polyline is created and seeded with the selected point as
                    // its start vertex.
                    if (currentPolyline == null)
                    {
                        currentPolyline = CreatePolyline(ResourceIds.GetInt(137280) != 0);
                        AddVertex(selectedPoint.DataFlags, selectedPoint.PointPosition, ResourceIds.GetDouble(137284));
                        topoPoints.Add(selectedPoint);
                        lastPoint = selectedPoint;
                    }
                    // The bulge-like value goes onto the current last vertex, which is where the
                    // new segment starts. It uses lastDistance from the latest earlier
                    // ComputeNextPoint call, because the new point is only computed below.
                    // Clockwise arcs store it negated.
                    if (currentPolyline.Vertices.Count > ResourceIds.GetInt(137292))
                    {
                        if (clockwise)
                            currentPolyline.Vertices[currentPolyline.Vertices.Count - 1].Distance = -lastDistance;
                        else
                            currentPolyline.Vertices[currentPolyline.Vertices.Count - 1].Distance = lastDistance;
                    }
                    XYZPoint newPnt = ComputeNextPoint();
                    TTopoPoint newTopoPointToInsert = CreateTopoPoint(newPnt);
                    AddVertex(newTopoPointToInsert.DataFlags, newTopoPointToInsert.PointPosition, ResourceIds.GetDouble(137304));
                    // The new vertex becomes the selected point, so the next segment starts from
                    // it.
                    SetSelectedPoint(newTopoPointToInsert, ResourceIds.GetInt(137312) != 0);
                    activity.RunOnUiThread(new Action(ApplyAzimuthOffset));
                }
            }
            PolylineEntity CreatePolyline(bool addToDrawing)
            {
                PolylineEntity polyline = new PolylineEntity();
                // The polyline is placed on the drawing's current layer.
                polyline.LayerIndex = activity.surveyContext.CadConfig.CurrentLayer;
                // Only when addToDrawing is true is the polyline added to the drawing's entities
                // and registered with the survey context.
                if (addToDrawing)
                {
                    activity.surveyContext.Drawing.Entities.Add(polyline);
                    activity.surveyContext.RegisterEntity(polyline);
                }
                return polyline;
            }
            void FinishPolyline()
            {
                if (currentPolyline != null)
                {
                    // A polyline with fewer vertices than the ResourceIds minimum is neither
                    // closed nor committed, and it stays as currentPolyline.
                    if (currentPolyline.Vertices.Count >= ResourceIds.GetInt(137316))
                    {
                        currentPolyline.AppendClosingVertex();
                        CommitPendingEntity();
                    }
                }
            }
        }
    }
}
