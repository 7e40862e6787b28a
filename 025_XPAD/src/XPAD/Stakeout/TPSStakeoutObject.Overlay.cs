/*
 * Draws the stakeout overlay onto the CAD view and resets the left and right offsets after each
 * pass. DrawStakeout is an event handler that picks a branch from stakeoutStatus. One branch draws
 * the plan view: reference surface, drawing, tolerance circles, and a highlight chosen by
 * stakeoutType. The other draws a cross-section style view with slope arrows, sections and the
 * target point. HandleRedraw is a second handler that just hands the same sender and arguments to
 * UpdateDrawing.
 */
using System;
using Android.Views;
using MIRITIA.Cad;
using MIRITIA.Core;
using Surveying;
using XPAD.Roads;

namespace XPAD.Stakeout
{
    public partial class TPSStakeoutObject
    {
        private void DrawStakeout(object sender, EventArgs e)
        {
            // First branch, for either of two status values: the plan view built around
            // StakeoutPoint, TargetPoint and the session's drawing.
            if ((int)this.stakeoutStatus == ResourceIds.GetInt(304113) || (int)this.stakeoutStatus == ResourceIds.GetInt(304117))
            {
                // The reference surface is drawn only when the config both has one and asks for it
                // to be displayed.
                if (this.session.SurveyConfig.IsReferenceSurface && this.session.SurveyConfig.DisplayReferenceSurvey)
                {
                    this.session.DrawReferenceSurface(this.cadView, this.session.SurveyConfig.ReferenceSurface);
                }
                if (this.session.SurveyConfig.DisplayDrawing)
                {
                    this.session.DrawSurveyDrawing(this.cadView);
                }
                // The guide line and tolerance circles below are drawn only while recording, so
                // they track the live StakeoutPoint.
                if (this.IsRecording)
                {
                    if ((int)this.stakeoutMode == ResourceIds.GetInt(304121) || (int)this.stakeoutMode == ResourceIds.GetInt(304125) || (int)this.stakeoutMode == ResourceIds.GetInt(304129))
                    {
                        this.cadView.DrawLine(this.RightEdgePoint.X, this.RightEdgePoint.Y, ResourceIds.GetDouble(304133), this.CenterPoint.X, this.CenterPoint.Y, ResourceIds.GetDouble(304141), (short)ResourceIds.GetInt(304149), (short)ResourceIds.GetInt(304153), (short)ResourceIds.GetInt(304157), ResourceIds.GetSingle(304161), (DrawingMode)ResourceIds.GetInt(304165));
                    }
                    // The distance tolerance is in drawing units, so it is converted to pixels
                    // first; the circles are skipped when they would come out at or below the
                    // resource pixel threshold.
                    int pixel = this.cadView.Drawing2Pixel((double)this.session.SurveyConfig.DistanceTolerance);
                    if (pixel > ResourceIds.GetInt(304169))
                    {
                        this.cadView.DrawCircle(this.StakeoutPoint.X, this.StakeoutPoint.Y, this.StakeoutPoint.Z.Value, (double)(this.session.SurveyConfig.DistanceTolerance * ResourceIds.GetSingle(304173)), (short)ResourceIds.GetInt(304177), (short)ResourceIds.GetInt(304181), (short)ResourceIds.GetInt(304185), (short)ResourceIds.GetInt(304189), ResourceIds.GetSingle(304193), (DrawingMode)ResourceIds.GetInt(304197));
                        this.cadView.DrawCircle(this.StakeoutPoint.X, this.StakeoutPoint.Y, this.StakeoutPoint.Z.Value, (double)this.session.SurveyConfig.DistanceTolerance, (short)ResourceIds.GetInt(304201), (short)ResourceIds.GetInt(304205), (short)ResourceIds.GetInt(304209), (short)ResourceIds.GetInt(304213), ResourceIds.GetSingle(304217), (DrawingMode)ResourceIds.GetInt(304221));
                    }
                }
                if ((int)this.stakeoutType == ResourceIds.GetInt(304225))
                {
                    if (this.selectedEntity != null)
                    {
                        short colorIndex = this.selectedEntity.ColorIndex;
                        this.selectedEntity.ColorIndex = (short)ResourceIds.GetInt(304229);
                        this.selectedEntity.DrawWithLayer(this.session, this.cadView, (DrawingMode)ResourceIds.GetInt(304233));
                        this.selectedEntity.ColorIndex = colorIndex;
                    }
                }
                else if ((int)this.stakeoutType == ResourceIds.GetInt(304237))
                {
                    double num = this.cadView.Pixel2Drawing(((View)this.cadView).Width);
                    double num2;
                    double num3;
                    double num4;
                    double num5;
                    double num6;
                    // Of the five outputs, only the first two (num2, num3) are used, as the X and
                    // Y step along the TargetPoint to PreviousPoint direction.
                    Maths.Versore(this.TargetPoint, this.PreviousPoint, out num2, out num3, out num4, out num5, out num6);
                    if (this.IsRecording && (int)this.stakeoutMode == ResourceIds.GetInt(304241))
                    {
                        // The line runs from StakeoutPoint minus the step times num to
                        // StakeoutPoint plus it. For example, with num2 = 1, num3 = 0 and num =
                        // 50, it goes from X-50 to X+50 at the same Y.
                        this.cadView.DrawLine(this.StakeoutPoint.X - num2 * num, this.StakeoutPoint.Y - num3 * num, ResourceIds.GetDouble(304245), this.StakeoutPoint.X + num2 * num, this.StakeoutPoint.Y + num3 * num, ResourceIds.GetDouble(304253), (short)ResourceIds.GetInt(304261), (short)ResourceIds.GetInt(304265), (short)ResourceIds.GetInt(304269), ResourceIds.GetSingle(304273), (DrawingMode)ResourceIds.GetInt(304277));
                    }
                    this.cadView.DrawLineWithDirection(this.TargetPoint.X, this.TargetPoint.Y, ResourceIds.GetDouble(304281), this.PreviousPoint.X, this.PreviousPoint.Y, ResourceIds.GetDouble(304289), (short)ResourceIds.GetInt(304297), (short)ResourceIds.GetInt(304301), (short)ResourceIds.GetInt(304305), ResourceIds.GetSingle(304309), (DrawingMode)ResourceIds.GetInt(304313));
                }
                else if ((int)this.stakeoutType == ResourceIds.GetInt(304317))
                {
                    this.cadView.DrawArc(this.NextPoint.X, this.NextPoint.Y, ResourceIds.GetDouble(304321), this.Northing, this.Easting, this.TargetElevation, (this.IsPaused ? 1 : 0) == ResourceIds.GetInt(304329), (short)ResourceIds.GetInt(304333), (short)ResourceIds.GetInt(304337), (short)ResourceIds.GetInt(304341), ResourceIds.GetSingle(304345), (DrawingMode)ResourceIds.GetInt(304349));
                    this.cadView.DrawArcWithDirection(this.NextPoint.X, this.NextPoint.Y, ResourceIds.GetDouble(304353), this.Northing, this.Easting, this.TargetElevation, this.IsPaused, (short)ResourceIds.GetInt(304361), (short)ResourceIds.GetInt(304365), (short)ResourceIds.GetInt(304369), ResourceIds.GetSingle(304373), (DrawingMode)ResourceIds.GetInt(304377));
                }
                // While recording, the stakeout point marker is drawn last so it sits on top of
                // the lines and circles above.
                if (this.IsRecording)
                {
                    short num7 = (short)ResourceIds.GetInt(304381);
                    this.cadView.DrawTopoPoint(this.StakeoutPoint.X, this.StakeoutPoint.Y, this.StakeoutPoint.Z.Value, "", "", this.StakeoutPoint.Z, (short)ResourceIds.GetInt(304385), (short)ResourceIds.GetInt(304389), (short)ResourceIds.GetInt(304393), (short)ResourceIds.GetInt(304397), (DrawingMode)ResourceIds.GetInt(304401), (TopoPointType)ResourceIds.GetInt(304405), ResourceIds.GetInt(304409) != 0, ref num7, null);
                    // In slope mode the target display is refreshed on each redraw while
                    // recording.
                    if (this.IsSlopeMode)
                    {
                        this.UpdateTargetDisplay(ResourceIds.GetInt(304413) != 0);
                    }
                }
            }
            else if ((int)this.stakeoutStatus == ResourceIds.GetInt(304417))
            {
                // Second status branch: the slope arrows and sections, placed relative to targetX
                // and targetY.
                if ((int)this.stakeoutMode == ResourceIds.GetInt(304421) || (int)this.stakeoutMode == ResourceIds.GetInt(304425))
                {
                    // num8 is the horizontal arrow offset. Its size comes from SlopeRatio, and its
                    // sign is positive only when the axis is locked. num9 and num10 use the
                    // absolute value, so they never go negative.
                    double num8 = Math.Abs(this.SlopeRatio);
                    if (!this.IsAxisLocked)
                    {
                        num8 = -num8;
                    }
                    double num9 = Math.Abs(num8) * this.StationStart;
                    double num10 = Math.Abs(num8) * this.arrowSpreadY;
                    // Only one of the two modes accepted above also gets these four reference
                    // lines; the two arrows below are drawn for both modes.
                    if ((int)this.stakeoutMode == ResourceIds.GetInt(304429))
                    {
                        this.cadView.DrawLine(ResourceIds.GetDouble(304433), num9, ResourceIds.GetDouble(304441), ResourceIds.GetDouble(304449), num10, ResourceIds.GetDouble(304457), (short)ResourceIds.GetInt(304465), (short)ResourceIds.GetInt(304469), (short)ResourceIds.GetInt(304473), ResourceIds.GetSingle(304477), (DrawingMode)ResourceIds.GetInt(304481));
                        this.cadView.DrawLine(ResourceIds.GetDouble(304485), ResourceIds.GetDouble(304493), ResourceIds.GetDouble(304501), this.targetX, ResourceIds.GetDouble(304509), ResourceIds.GetDouble(304517), (short)ResourceIds.GetInt(304525), (short)ResourceIds.GetInt(304529), (short)ResourceIds.GetInt(304533), ResourceIds.GetSingle(304537), (DrawingMode)ResourceIds.GetInt(304541));
                        this.cadView.DrawLine(this.targetX, ResourceIds.GetDouble(304545), ResourceIds.GetDouble(304553), this.targetX, this.targetY, ResourceIds.GetDouble(304561), (short)ResourceIds.GetInt(304569), (short)ResourceIds.GetInt(304573), (short)ResourceIds.GetInt(304577), ResourceIds.GetSingle(304581), (DrawingMode)ResourceIds.GetInt(304585));
                        this.cadView.DrawLine(ResourceIds.GetDouble(304589), ResourceIds.GetDouble(304597), ResourceIds.GetDouble(304605), this.targetX, this.targetY, ResourceIds.GetDouble(304613), (short)ResourceIds.GetInt(304621), (short)ResourceIds.GetInt(304625), (short)ResourceIds.GetInt(304629), ResourceIds.GetSingle(304633), (DrawingMode)ResourceIds.GetInt(304637));
                    }
                    // Both arrows start at the target and share the X offset num8. They differ
                    // only in Y: one rises by num9, from StationStart, and the other by num10,
                    // from arrowSpreadY.
                    this.cadView.DrawLineWithArrow(this.targetX, this.targetY, ResourceIds.GetDouble(304641), this.targetX + num8, this.targetY + num9, ResourceIds.GetDouble(304649), (short)ResourceIds.GetInt(304657), (short)ResourceIds.GetInt(304661), (short)ResourceIds.GetInt(304665), ResourceIds.GetSingle(304669), (DrawingMode)ResourceIds.GetInt(304673));
                    this.cadView.DrawLineWithArrow(this.targetX, this.targetY, ResourceIds.GetDouble(304677), this.targetX + num8, this.targetY + num10, ResourceIds.GetDouble(304685), (short)ResourceIds.GetInt(304693), (short)ResourceIds.GetInt(304697), (short)ResourceIds.GetInt(304701), ResourceIds.GetSingle(304705), (DrawingMode)ResourceIds.GetInt(304709));
                }
                if ((int)this.stakeoutMode == ResourceIds.GetInt(304713) || (int)this.stakeoutMode == ResourceIds.GetInt(304717))
                {
                    // When there is no StartSection, a plain line is drawn instead. Its Y values
                    // come from the current view's Y2 and Y1, so it spans the visible height at
                    // any zoom.
                    if (this.StartSection != null)
                    {
                        this.StartSection.DrawCursorXSecView(this.cadView);
                    }
                    else
                    {
                        RectangleD currentView = this.cadView.GetCurrentView();
                        this.cadView.DrawLine(ResourceIds.GetDouble(304721), currentView.Y2, ResourceIds.GetDouble(304729), ResourceIds.GetDouble(304737), currentView.Y1, ResourceIds.GetDouble(304745), (short)ResourceIds.GetInt(304753), (short)ResourceIds.GetInt(304757), (short)ResourceIds.GetInt(304761), ResourceIds.GetSingle(304765), (DrawingMode)ResourceIds.GetInt(304769));
                    }
                    if (this.EndSection != null)
                    {
                        // The EndSection is drawn over the start section or the fallback line,
                        // whichever was drawn.
                        this.EndSection.DrawXSecView(this.cadView, null, ResourceIds.GetInt(304773) != 0);
                    }
                    short num11 = (short)ResourceIds.GetInt(304777);
                    // The target point marker is drawn at targetX and targetY, with its fixed Z
                    // and XDouble taken from resources.
                    this.cadView.DrawTopoPoint(this.targetX, this.targetY, ResourceIds.GetDouble(304781), "", "", new XDouble(ResourceIds.GetDouble(304789), ResourceIds.GetInt(304797) != 0), (short)ResourceIds.GetInt(304801), (short)ResourceIds.GetInt(304805), (short)ResourceIds.GetInt(304809), (short)ResourceIds.GetInt(304813), (DrawingMode)ResourceIds.GetInt(304817), (TopoPointType)ResourceIds.GetInt(304821), ResourceIds.GetInt(304825) != 0, ref num11, null);
                }
            }
            // These resets run after either branch, and also when the status matches neither.
            // OffsetLeft and OffsetRight are therefore set to the resource values at the end of
            // each DrawStakeout call.
            this.OffsetLeft.IsValue = (ResourceIds.GetInt(304829) != 0);
            this.OffsetLeft.Value = ResourceIds.GetDouble(304833);
            this.OffsetRight.IsValue = (ResourceIds.GetInt(304841) != 0);
            this.OffsetRight.Value = ResourceIds.GetDouble(304845);
        }

        /// <summary>
        /// Any redraw logic lives in UpdateDrawing; this handler adds nothing before or after it.
        /// </summary>
        private void HandleRedraw(object sender, EventArgs e)
        {
            this.UpdateDrawing(sender, e);
        }
    }
}
