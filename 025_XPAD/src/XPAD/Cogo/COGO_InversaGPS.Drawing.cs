/*
 * Draws the geometry picked by the current page and reference mode, and keeps the live GPS marker
 * and the bubble layout in step. ProcessDrawing is the hub: it checks the current page and
 * ComputeInversa, then reads RifFragment.rgMenuItemIndex and the points selected in ParamFragment
 * and PosFragment to decide what to draw. Its bool argument picks the CadView calls when true, and
 * DrawLineBetween, DrawFilledCircle or DrawOnOsmMap on MapViewer when false. UpdateGpsPosition
 * shows or hides the position on CadView. InitializeMapViews, run from OnMapLoaded, sets up
 * MapViewer and replaces the Config and Results callbacks.
 */
using System;

using Android.Hardware;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;

using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.Instruments.GPS;
using MIRITIA.Components.UI;
using MIRITIA.GMaps;

using Surveying;

namespace XPAD.Cogo
{
    public partial class COGO_InversaGPS : BaseTabFormActivity, ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener, ISensorEventListener
    {
        /// <summary>
        /// Draws nothing unless the current page matches one of three configured pages. A single
        /// rgMenuItemIndex branch then draws its own shapes, and the GPS target line may be added
        /// after it. Each branch checks the points it needs for null and silently skips when any is
        /// missing.
        /// </summary>
        private void ProcessDrawing(bool clear)
        {
            int v = GetCurrentPage();
            if (v == ResourceIds.GetInt(344973) || v == ResourceIds.GetInt(344977) || v == ResourceIds.GetInt(344981))
            {
                // Short-circuit order matters. When the page equals the first configured value,
                // ComputeInversa is never called. Otherwise drawing goes on only if ComputeInversa
                // returns true.
                if (v == ResourceIds.GetInt(344985) || ComputeInversa(ResourceIds.GetInt(344989) != 0))
                {
                    // With index 0 only the first point is drawn, and only on CadView. When clear
                    // is false this branch draws nothing.
                    if (RifFragment.rgMenuItemIndex == 0)
                    {
                        if (ParamFragment.firstPointInput.PointSelected != null)
                        {
                            if (clear)
                                ParamFragment.firstPointInput.PointSelected.DrawWithLayer(CurrentDocument, CadView, (DrawingMode)ResourceIds.GetInt(344993));
                        }
                    }
                    else if (RifFragment.rgMenuItemIndex == ResourceIds.GetInt(344997))
                    {
                        // Two-point mode draws the line between the first and second points. When
                        // AutoSaveEnabled is set, it also draws a segment through CurrentPoint2
                        // along that line's direction.
                        if (ParamFragment.firstPointInput.PointSelected != null)
                        {
                            if (ParamFragment.secondPointInput.PointSelected != null)
                            {
                                if (AutoSaveEnabled)
                                {
                                    double avx, avy, avz, pchx, pchy;
                                    // The half-length of the segment is the view width converted
                                    // to drawing units, so it keeps the same screen size at any
                                    // zoom.
                                    double arrowSize = CadView.Pixel2Drawing(CadView.Width);
                                    // Only avx and avy, the planar direction from the first point
                                    // to the second, are used. The other out values are discarded.
                                    Maths.Versore(ParamFragment.firstPointInput.PointSelected.PointPosition, ParamFragment.secondPointInput.PointSelected.PointPosition, out avx, out avy, out avz, out pchx, out pchy);
                                    // The endpoints are CurrentPoint2 minus and plus the direction
                                    // times arrowSize. For example, CurrentPoint2 (100, 200),
                                    // direction (0.6, 0.8) and arrowSize 50 give (70, 160) and
                                    // (130, 240).
                                    if (clear)
                                        CadView.DrawLine(CurrentPoint2.X - (avx * arrowSize), CurrentPoint2.Y - (avy * arrowSize), ResourceIds.GetDouble(345001),
                                            CurrentPoint2.X + (avx * arrowSize), CurrentPoint2.Y + (avy * arrowSize), ResourceIds.GetDouble(345009), (short)ResourceIds.GetInt(345017), (short)ResourceIds.GetInt(345021), (short)ResourceIds.GetInt(345025), ResourceIds.GetSingle(345029), (DrawingMode)ResourceIds.GetInt(345033));
                                    else
                                        DrawLineBetween(new XYZPoint(CurrentPoint2.X - (avx * arrowSize), CurrentPoint2.Y - (avy * arrowSize), ResourceIds.GetDouble(345037), ResourceIds.GetInt(345045) != 0), new XYZPoint(CurrentPoint2.X + (avx * arrowSize), CurrentPoint2.Y + (avy * arrowSize), ResourceIds.GetDouble(345049), ResourceIds.GetInt(345057) != 0), (short)ResourceIds.GetInt(345061), (short)ResourceIds.GetInt(345065));
                                }
                                // On CadView the connecting line is drawn before the two points,
                                // so the point symbols are painted over the line ends.
                                if (clear)
                                {
                                    CadView.DrawLine(ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, ResourceIds.GetDouble(345069), ParamFragment.secondPointInput.PointSelected.PointPosition.X, ParamFragment.secondPointInput.PointSelected.PointPosition.Y, ResourceIds.GetDouble(345077), (short)ResourceIds.GetInt(345085), (short)ResourceIds.GetInt(345089), (short)ResourceIds.GetInt(345093), ResourceIds.GetSingle(345097), (DrawingMode)ResourceIds.GetInt(345101));
                                    ParamFragment.firstPointInput.PointSelected.DrawWithLayer(CurrentDocument, CadView, (DrawingMode)ResourceIds.GetInt(345105));
                                    ParamFragment.secondPointInput.PointSelected.DrawWithLayer(CurrentDocument, CadView, (DrawingMode)ResourceIds.GetInt(345109));
                                }
                                else
                                    DrawLineBetween(ParamFragment.firstPointInput.PointSelected.PointPosition, ParamFragment.secondPointInput.PointSelected.PointPosition, (short)ResourceIds.GetInt(345113), (short)ResourceIds.GetInt(345117));
                            }
                        }
                    }
                    else if (RifFragment.rgMenuItemIndex == ResourceIds.GetInt(345121))
                    {
                        if (ParamFragment.firstPointInput.PointSelected != null)
                        {
                            if (ParamFragment.secondPointInput.PointSelected != null)
                            {
                                // Three-point mode needs all three points. It draws from the
                                // fields arcCenter, arcRadius, StartAngle, EndAngle and
                                // arcClockwise, which this method reads as they stand and does not
                                // recompute.
                                if (ParamFragment.thirdPointInput.PointSelected != null)
                                {
                                    if (clear)
                                    {
                                        // The arc is drawn twice with different styles. The first
                                        // pass derives its direction flag by comparing
                                        // arcClockwise with a configured value, while the second
                                        // passes arcClockwise directly. The three points are drawn
                                        // last, on top.
                                        CadView.DrawArc(arcCenter.X, arcCenter.Y, ResourceIds.GetDouble(345125), arcRadius, StartAngle, EndAngle, (arcClockwise ? 1 : 0) == ResourceIds.GetInt(345133), (short)ResourceIds.GetInt(345137), (short)ResourceIds.GetInt(345141), (short)ResourceIds.GetInt(345145), ResourceIds.GetSingle(345149), (DrawingMode)ResourceIds.GetInt(345153));
                                        CadView.DrawArc(arcCenter.X, arcCenter.Y, ResourceIds.GetDouble(345157), arcRadius, StartAngle, EndAngle, arcClockwise, (short)ResourceIds.GetInt(345165), (short)ResourceIds.GetInt(345169), (short)ResourceIds.GetInt(345173), ResourceIds.GetSingle(345177), (DrawingMode)ResourceIds.GetInt(345181));
                                        ParamFragment.firstPointInput.PointSelected.DrawWithLayer(CurrentDocument, CadView, (DrawingMode)ResourceIds.GetInt(345185));
                                        ParamFragment.secondPointInput.PointSelected.DrawWithLayer(CurrentDocument, CadView, (DrawingMode)ResourceIds.GetInt(345189));
                                        ParamFragment.thirdPointInput.PointSelected.DrawWithLayer(CurrentDocument, CadView, (DrawingMode)ResourceIds.GetInt(345193));
                                    }
                                    else
                                        DrawFilledCircle(arcCenter, arcRadius, (short)ResourceIds.GetInt(345197), (short)ResourceIds.GetInt(345201), (short)ResourceIds.GetInt(345205), (byte)ResourceIds.GetInt(345209));
                                }
                            }
                        }
                    }
                    else if (RifFragment.rgMenuItemIndex == ResourceIds.GetInt(345213))
                    {
                        // This branch draws the same arc as the three-point branch but needs only
                        // two selected points, and only those two are drawn over it.
                        if (ParamFragment.firstPointInput.PointSelected != null)
                        {
                            if (ParamFragment.secondPointInput.PointSelected != null)
                            {
                                if (clear)
                                {
                                    CadView.DrawArc(arcCenter.X, arcCenter.Y, ResourceIds.GetDouble(345217), arcRadius, StartAngle, EndAngle, (arcClockwise ? 1 : 0) == ResourceIds.GetInt(345225), (short)ResourceIds.GetInt(345229), (short)ResourceIds.GetInt(345233), (short)ResourceIds.GetInt(345237), ResourceIds.GetSingle(345241), (DrawingMode)ResourceIds.GetInt(345245));
                                    CadView.DrawArc(arcCenter.X, arcCenter.Y, ResourceIds.GetDouble(345249), arcRadius, StartAngle, EndAngle, arcClockwise, (short)ResourceIds.GetInt(345257), (short)ResourceIds.GetInt(345261), (short)ResourceIds.GetInt(345265), ResourceIds.GetSingle(345269), (DrawingMode)ResourceIds.GetInt(345273));
                                    ParamFragment.firstPointInput.PointSelected.DrawWithLayer(CurrentDocument, CadView, (DrawingMode)ResourceIds.GetInt(345277));
                                    ParamFragment.secondPointInput.PointSelected.DrawWithLayer(CurrentDocument, CadView, (DrawingMode)ResourceIds.GetInt(345281));
                                }
                                else
                                    DrawFilledCircle(arcCenter, arcRadius, (short)ResourceIds.GetInt(345285), (short)ResourceIds.GetInt(345289), (short)ResourceIds.GetInt(345293), (byte)ResourceIds.GetInt(345297));
                            }
                        }
                    }
                    else if (RifFragment.rgMenuItemIndex == ResourceIds.GetInt(345301))
                    {
                        // Reference-entity mode draws ReferenceEntity itself, on CadView or on the
                        // OSM map.
                        if (ReferenceEntity != null)
                        {
                            // ColorIndex is set on the entity object itself, so the new colour
                            // stays after this call.
                            ReferenceEntity.ColorIndex = (short)ResourceIds.GetInt(345305);
                            if (clear)
                                ReferenceEntity.DrawWithLayer(CurrentDocument, CadView, (DrawingMode)ResourceIds.GetInt(345309));
                            else
                                ReferenceEntity.DrawOnOsmMap(CurrentDocument, MapViewer, (DrawingMode)ResourceIds.GetInt(345313));
                        }
                    }
                    // Adds the line from the current target to the selected topo point when the
                    // panel switch is off, a topo point is selected and auto-save is on.
                    if (!PosFragment.panelSwitchInput.SwitchComponent.Checked)
                    {
                        if (PosFragment.panelTopoPointInput.PointSelected != null && AutoSaveEnabled)
                        {
                            // A missing GpsReceiver counts as not polling, so the line is drawn.
                            // While polling is active it is skipped.
                            if (GpsReceiver != null ? !GpsReceiver.PollingActive : true)
                            {
                                if (clear)
                                {
                                    // The line is drawn first and the topo point after it, so the
                                    // point stays visible at the line end.
                                    CadView.DrawLine(CurrentPoint2.X, CurrentPoint2.Y, ResourceIds.GetDouble(345317), PosFragment.panelTopoPointInput.PointSelected.PointPosition.X, PosFragment.panelTopoPointInput.PointSelected.PointPosition.Y, ResourceIds.GetDouble(345325), (short)ResourceIds.GetInt(345333), (short)ResourceIds.GetInt(345337), (short)ResourceIds.GetInt(345341), ResourceIds.GetSingle(345345), (DrawingMode)ResourceIds.GetInt(345349));
                                    PosFragment.panelTopoPointInput.PointSelected.DrawWithLayer(CurrentDocument, CadView, (DrawingMode)ResourceIds.GetInt(345353));
                                }
                                else
                                    DrawLineBetween(CurrentPoint2, PosFragment.panelTopoPointInput.PointSelected.PointPosition, (short)ResourceIds.GetInt(345357), (short)ResourceIds.GetInt(345361));
                            }
                        }
                    }
                }
            }
        }

        private void OnDrawingClick(object sender, EventArgs e)
        {
            // The argument comes from a configured value, so whether a click draws on CadView or
            // through the map helpers is decided there.
            ProcessDrawing(ResourceIds.GetInt(345365) != 0);
        }

        /// <summary>
        /// visible is ignored. n1 is set from the same configured value on every call.
        /// </summary>
        private void GetToolBarIndex(bool visible, out int n1)
        {
            n1 = ResourceIds.GetInt(345369);
        }

        private void OnMapLoaded(object sender, EventArgs e)
        {
            // The zoom buttons are shown before map setup. If InitializeMapViews falls back to
            // ShowCadView, they are already visible.
            CadView.ShowZoomButtons();
            InitializeMapViews();
        }

        #region Posizionamento
        private void HideCurrentPosition()
        {
            // Does nothing when CadView has not been created yet.
            if (CadView != null)
            {
                CadView.HideCurrentPosition(ResourceIds.GetInt(345373) != 0);
            }
        }

        /// <summary>
        /// An unacceptable fix hides the marker. An acceptable one is drawn only while CadView is
        /// visible, so nothing updates while MapViewer is shown instead.
        /// </summary>
        private void UpdateGpsPosition(GPSPosition location, bool isAccettable, XYZPoint np, double distance)
        {
            if (isAccettable)
            {
                if (CadView.Visibility == ViewStates.Visible)
                {
                    // The quality is copied to CadView before drawing, so the marker uses the
                    // current GpsPanel quality.
                    CadView.GPSQuality = GpsPanel.ControlQuality;
                    // With auto-save the marker is drawn relative to CurrentPoint2, using the
                    // survey's distance tolerance scaled by a configured factor. Without it the
                    // plain position is shown, with its last flag taken from the rgMenuItemIndex
                    // comparison.
                    if (AutoSaveEnabled)
                        CadView.ShowCurrentPositionToTarget(np.X, np.Y, distance, CurrentPoint2.X, CurrentPoint2.Y, (CurrentDocument.SurveyConfig.DistanceTolerance * ResourceIds.GetSingle(345377)), ResourceIds.GetInt(345381) != 0);
                    else
                        CadView.ShowCurrentPosition(np.X, np.Y, distance, ResourceIds.GetInt(345385) != 0, (RifFragment.rgMenuItemIndex == ResourceIds.GetInt(345389) ? 1 : 0) == ResourceIds.GetInt(345393));
                }
            }
            else HideCurrentPosition();
        }
        #endregion

        private void SetBubbleMargin()
        {
            // Reassigning LayoutParameters after the edit gives the changed margin back to
            // bubbleView. Editing the fetched object alone does not apply it.
            RelativeLayout.LayoutParams rlP = (RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
            // The margin is given in dp and converted to pixels for this device.
            rlP.RightMargin = MIRITIA.Core.Graphics.DPToPixel(this, ResourceIds.GetInt(345397));
            bubbleView.LayoutParameters = rlP;
        }
        private void ResetBubbleMargin()
        {
            RelativeLayout.LayoutParams rlP = (RelativeLayout.LayoutParams)bubbleView.LayoutParameters;
            // The reset value is applied as a raw pixel count with no dp conversion, unlike
            // SetBubbleMargin.
            rlP.RightMargin = ResourceIds.GetInt(345401);
            bubbleView.LayoutParameters = rlP;
        }

        private void InitializeMapViews()
        {
            // Results is called before the try block, so the callback set before this call runs
            // first. An exception from it is not caught by the ShowCadView fallback below.
            Results.Invoke();
            try
            {
                MapViewer.InitializeMap(this, ResourceIds.GetInt(345405) != 0);

                // The visibility of both views is set only after InitializeMapViews returns. A
                // failure before this line leaves them unchanged.
                CadView.Visibility = (ViewStates)ResourceIds.GetInt(345409);
                MapViewer.Visibility = (ViewStates)ResourceIds.GetInt(345413);
                // New callbacks are installed only after the map initializes. From then on GPS
                // positions go to PushGpsPosition and failures to HideGpsMarker.
                Config = new ConfigHolder(PushGpsPosition);
                Results = new FailureCallback(HideGpsMarker);
            }
            catch
            {
                // Any exception during map setup switches the display back to CadView, and the old
                // Config and Results stay in place.
                ShowCadView(null, null);
            }
        }
    }
}
