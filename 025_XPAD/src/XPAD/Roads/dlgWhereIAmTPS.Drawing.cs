/*
 * Keeps a road-alignment position readout and a CAD view in step with the current total-station
 * position, in one of three view modes chosen by dialogState. UpdatePositionDisplay projects
 * lastPosition onto alignmentAxis to get chainage, offset, design elevation and the nearest
 * horizontal and vertical elements. It then moves the view onto the position, fills the labels and
 * hands over to drawPosition. DrawCurrentPosition draws the marker for the active mode and works
 * from the values that UpdatePositionDisplay left in shared fields. OnCadRegen and OnCadAfterRegen
 * rebuild the drawing for the mode, and SetCADParameters turns the project's CADOptions bits into
 * view settings.
 */
using Surveying;

using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;


using System;
using System.Collections.Generic;

using MIRITIA;
using MIRITIA.Cad;
using MIRITIA.Core;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;


namespace XPAD.Roads
{
    public partial class dlgWhereIAmTPS : BaseActivity, IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Does the projection only when calcSucceeded is set. If the measurement failed or the
        /// point does not project onto the alignment, it falls through to ResetLabels and
        /// drawPosition.
        /// </summary>
        private void UpdatePositionDisplay()
        {
            if (calcSucceeded)
            {
	            // These are out arguments, so chainageValue.Value and offsetValue.Value are
	            // written whenever the call returns, even when it returns false. halElement and
	            // targetPoint are filled here, and the element labels below use halElement.
	            if (alignmentAxis.Position2StationOffset(new XYPoint(lastPosition.X, lastPosition.Y),
                            out chainageValue.Value, out offsetValue.Value, out targetPoint, out halElement))
                {
                    //Determine elevation of XSection View at position X
                    DesignElevation.IsValue = alignmentAxis.Station2Elevation(chainageValue.Value, out DesignElevation.Value, out valElement);


                    chainageValue.IsValue = ResourceIds.GetInt(31416) != 0;
                    offsetValue.IsValue = ResourceIds.GetInt(31420) != 0;

                    //Autoscroll
                    if ((int)dialogState == ResourceIds.GetInt(31424))
                    {
                        // In this mode only the X extent is moved and the Y extent is kept. X
                        // holds chainage here, not an easting.
                        RectangleD r = cadView.GetCurrentView();
                        // If the chainage is left of the view, a resource value decides whether to
                        // recenter. If it is right of X2, the view always recenters. For example,
                        // a view spanning 100 to 200 with chainage 250 becomes 250 minus and plus
                        // (100 divided by the resource divisor), so the width stays the same when
                        // the divisor is 2.
                        if (chainageValue.Value < r.X1 ? ResourceIds.GetInt(31428) != 0 : chainageValue.Value > r.X2)
                        {
                            double xoffset = (r.X2 - r.X1) / ResourceIds.GetDouble(31432);
                            r.X1 = chainageValue.Value - xoffset;
                            r.X2 = chainageValue.Value + xoffset;
                            cadView.SetCurrentView(r, ResourceIds.GetInt(31440) != 0, ResourceIds.GetInt(31444) != 0);
                        }
                    }
                    else if ((int)dialogState == 0)
                    {
                        RectangleD r = cadView.GetCurrentView();
                        // The in-rectangle result is turned into 1 or 0 and compared with a
                        // resource value. Only on a match is the plan view recentered on
                        // lastPosition, with its width and height kept in proportion through the
                        // two divisors.
                        if ((Maths.PointInRectangle(lastPosition, r) ? 1 : 0) == ResourceIds.GetInt(31448))
                        {
                            double xoffset = (r.X2 - r.X1) / ResourceIds.GetDouble(31452);
                            double yoffset = (r.Y2 - r.Y1) / ResourceIds.GetDouble(31460);
                            r.X1 = lastPosition.X - xoffset;
                            r.Y1 = lastPosition.Y - yoffset;
                            r.X2 = lastPosition.X + xoffset;
                            r.Y2 = lastPosition.Y + yoffset;
                            cadView.SetCurrentView(r, ResourceIds.GetInt(31468) != 0, ResourceIds.GetInt(31472) != 0);
                        }
                    }
                    else if ((int)dialogState == ResourceIds.GetInt(31476))
                    {
                        RectangleD r = cadView.GetCurrentView();
                        // The containment test uses offset as X and the measured height Z as Y,
                        // because in this mode the view is drawn in offset and height coordinates
                        // rather than plan coordinates.
                        if ((Maths.PointInRectangle(new XYZPoint(offsetValue.Value, lastPosition.Z.Value, ResourceIds.GetDouble(31480), ResourceIds.GetInt(31488) != 0), r) ? 1 : 0) == ResourceIds.GetInt(31492))
                        {
                            double xoffset = (r.X2 - r.X1) / ResourceIds.GetDouble(31496);
                            double yoffset = (r.Y2 - r.Y1) / ResourceIds.GetDouble(31504);
                            r.X1 = offsetValue.Value - xoffset;
                            r.Y1 = lastPosition.Z.Value - yoffset;
                            r.X2 = offsetValue.Value + xoffset;
                            r.Y2 = lastPosition.Z.Value + yoffset;
                            cadView.SetCurrentView(r, ResourceIds.GetInt(31512) != 0, ResourceIds.GetInt(31516) != 0);
                        }
                    }

                    stationLabel.Text = appSession.Formatting.FormatStation(chainageValue.Value);
                    offsetLabel.Text = appSession.Formatting.FormatName(offsetValue.Value);

                    //Display Close Entity Type
                    if (halElement != null)
                    {
                        // Maps the entity type of the nearest horizontal element to an entry in
                        // choiceLabels. An unmatched type, or a null element, gets string 6750
                        // instead.
                        if (halElement.EntityType() == ResourceIds.GetInt(31520))
                        {
                            horizontalElementLabel.Text = choiceLabels[ResourceIds.GetInt(31524)];
                        }
                        else if (halElement.EntityType() == ResourceIds.GetInt(31528))
                        {
                            horizontalElementLabel.Text = choiceLabels[ResourceIds.GetInt(31532)];
                        }
                        else if (halElement.EntityType() == ResourceIds.GetInt(31536))
                        {
                            horizontalElementLabel.Text = choiceLabels[ResourceIds.GetInt(31540)];
                        }
                        else
                        {
                            horizontalElementLabel.Text = StringTable.GetString2(6750);
                        }
                    }
                    else
                    {
                        horizontalElementLabel.Text = StringTable.GetString2(6750);
                    }

                    //Display Closest X Section
                    if (valElement != null)
                    {
                        // Does the same mapping for the vertical element that Station2Elevation
                        // returned in valElement.
                        if (valElement.EntityType() == ResourceIds.GetInt(31544))
                        {
                            verticalElementLabel.Text = choiceLabels[ResourceIds.GetInt(31548)];
                        }
                        else if (valElement.EntityType() == ResourceIds.GetInt(31552))
                        {
                            verticalElementLabel.Text = choiceLabels[ResourceIds.GetInt(31556)];
                        }
                        else if (valElement.EntityType() == ResourceIds.GetInt(31560))
                        {
                            verticalElementLabel.Text = choiceLabels[ResourceIds.GetInt(31564)];
                        }
                        else
                        {
                            verticalElementLabel.Text = StringTable.GetString2(6750);
                        }
                    }
                    else
                    {
                        verticalElementLabel.Text = StringTable.GetString2(6750);
                    }

                    // DistanceTolerance gives a dead band around the axis. With a tolerance of
                    // 0.005, an offset of -0.01 picks the first label, 0.01 picks the second, and
                    // 0.003 falls into the third.
                    if (offsetValue.Value < -appSession.SurveySettings2.DistanceTolerance)
                    {
                        sideLabel.Text = choiceLabels[ResourceIds.GetInt(31568)];
                    }
                    else if (offsetValue.Value > appSession.SurveySettings2.DistanceTolerance)
                    {
                        sideLabel.Text = choiceLabels[ResourceIds.GetInt(31572)];
                    }
                    else
                    {
                        sideLabel.Text = choiceLabels[ResourceIds.GetInt(31576)];
                    }

                    // Coordinates are refreshed only on the success path. The reset path below
                    // leaves that call to ResetLabels or to nothing.
                    UpdateCoordinateDisplay();

                    // drawPosition runs on both the success path and the reset path. The return here
                    // keeps the labels just filled from being cleared.
                    drawPosition();
                    return;
                }
            }

            //Clear
            ResetLabels();
            drawPosition();
        }

        /// <summary>
        /// Draws nothing while cadView is hidden. Each mode reads chainageValue, offsetValue and
        /// lastPosition as UpdatePositionDisplay last left them.
        /// </summary>
        private void DrawCurrentPosition()
        {
            if (cadView.Visibility == ViewStates.Visible)
            {
                if ((int)dialogState == 0)
                {
                    // In plan mode, redrawing is skipped unless the instrument angles have moved
                    // away from the ones drawn last. This keeps repeated readings from redrawing
                    // the direction line.
                    if (HasPositionChanged())
                    {
                        // EndDrawSelected is called only when BeginDrawSelected returned true, so
                        // the two calls stay paired.
                        bool bShowing = cadView.BeginDrawSelected();

                        // Stores the angles now being drawn. HasPositionChanged compares the next
                        // reading against them.
                        drawnHorizAngle = tpsInstrument.CurrentHA;
                        drawnVertAngle = tpsInstrument.CurrentVA;

                        // The azimuth is the instrument horizontal angle plus the station
                        // correction angle. For example, an HA of 1.2 with a correction of 0.3
                        // gives 1.5, in the instrument's angle units.
                        double dAzimuth = tpsInstrument.CurrentHA.Value + appSession.StationSetup.CorrectionAngle;

                        cadView.DrawDirectionLine(appSession.StationSetup.StationPos.X, appSession.StationSetup.StationPos.Y, dAzimuth, ResourceIds.GetDouble(31580));
                        if (calcSucceeded)
                        {
                            // The direction line is drawn even without a solved position, but the
                            // point marker is drawn only when the calculation succeeded.
                            cadView.DrawCurrentTopoPoint(lastPosition.X, lastPosition.Y);
                        }

                        if (bShowing == true)
                            cadView.EndDrawSelected();

                    }
                }
                else if ((int)dialogState == ResourceIds.GetInt(31588))
                {
                    if (calcSucceeded)
                    {
                        cadView.ShowCurrentPosition(chainageValue.Value, ResourceIds.GetDouble(31592), ResourceIds.GetDouble(31600), ResourceIds.GetInt(31608) != 0, ResourceIds.GetInt(31612) != 0);
                    }
                }
                else if ((int)dialogState == ResourceIds.GetInt(31616))
                {
                    // The cross section is cached and extracted again only when none exists yet or
                    // the chainage has moved at least the resource threshold away from the cached
                    // station.
                    if (crossSection == null ||
                        Math.Abs(crossSection.Station - chainageValue.Value) >= ResourceIds.GetDouble(31620))
                    {
                        // This passes DesignElevation, the design height filled by
                        // Station2Elevation. It is a separate member from offsetValue, which holds
                        // the horizontal offset.
                        crossSection = alignmentAxis.ExtractXSection(chainageValue.Value, DesignElevation);
                    }

                    if (calcSucceeded)
                    {
                        cadView.ShowCurrentPosition(offsetValue.Value, lastPosition.Z.Value, ResourceIds.GetDouble(31628), ResourceIds.GetInt(31636) != 0, ResourceIds.GetInt(31640) != 0);
                    }
                }

            }
        }

        /// <summary>
        /// Returns the comparison of vertical angles only when both validity flags match and the
        /// horizontal change is within its tolerance. Any mismatch in validity, or a horizontal
        /// change above tolerance, returns the fixed resource result instead.
        /// </summary>
        private bool HasPositionChanged()
        {
            if (drawnHorizAngle.IsValue == tpsInstrument.CurrentHA.IsValue &&
                !(Math.Abs(drawnHorizAngle.Value - tpsInstrument.CurrentHA.Value) > ResourceIds.GetDouble(31644)) &&
                drawnVertAngle.IsValue == tpsInstrument.CurrentVA.IsValue)
            {
                return Math.Abs(drawnVertAngle.Value - tpsInstrument.CurrentVA.Value) > ResourceIds.GetDouble(31652);
            }

            return ResourceIds.GetInt(31660) != 0;
        }

        private void HideDirectionLineIfVisible()
        {
            if (cadView.Visibility == ViewStates.Visible)
            {
                cadView.HideDirectionLine();
            }
        }

        /// <summary>
        /// Each option is read the same way: CADOptions is ANDed with a mask and compared with a
        /// value, so one bit field drives all the display switches.
        /// </summary>
        public void SetCADParameters()
        {
            cadView.UseUniqueColor = ((int)appSession.ProjectFile.CADOptions & ResourceIds.GetInt(31664)) == ResourceIds.GetInt(31668);
            if (cadView.UseUniqueColor == true)
                cadView.UniqueColor = appSession.ProjectFile.MonoColor;

            cadView.UseLinetypes = ((int)appSession.ProjectFile.CADOptions & ResourceIds.GetInt(31672)) == ResourceIds.GetInt(31676);
            cadView.DisplayPointName = ((int)appSession.ProjectFile.CADOptions & ResourceIds.GetInt(31680)) == ResourceIds.GetInt(31684);
            cadView.DisplayPointCode = ((int)appSession.ProjectFile.CADOptions & ResourceIds.GetInt(31688)) == ResourceIds.GetInt(31692);
            cadView.DisplayPointElev = ((int)appSession.ProjectFile.CADOptions & ResourceIds.GetInt(31696)) == ResourceIds.GetInt(31700);
            cadView.DisplayPointSymbol = ((int)appSession.ProjectFile.CADOptions & ResourceIds.GetInt(31704)) == ResourceIds.GetInt(31708);
            cadView.DisplayPointDescription = ((int)appSession.ProjectFile.CADOptions & ResourceIds.GetInt(31712)) == ResourceIds.GetInt(31716);

            // The line width factor is set to one of two resource integers depending on a single
            // option bit.
            if (((int)appSession.ProjectFile.CADOptions & ResourceIds.GetInt(31720)) == ResourceIds.GetInt(31724))
                cadView.LineWidthFactor = ResourceIds.GetInt(31728);
            else
                cadView.LineWidthFactor = ResourceIds.GetInt(31732);

            cadView.HQDrawing = ((int)appSession.ProjectFile.CADOptions & ResourceIds.GetInt(31736)) == ResourceIds.GetInt(31740);

            cadView.ZoomAllRecalcExtView = ResourceIds.GetInt(31744) != 0;
        }

        private void OnCloseClicked(object sender, EventArgs e)
        {
            Finish();
        }

        /// <summary>
        /// Converts the drawing X to a screen column, then draws a vertical line from a resource Y
        /// down to the full height of cadView.
        /// </summary>
        private void DrawStationLine(double dx)
        {
            int xc, yc;
            cadView.Drawing2Screen(dx, ResourceIds.GetDouble(31748), ResourceIds.GetDouble(31756), out xc, out yc);
            cadView.DrawLine(xc, ResourceIds.GetDouble(31764), ResourceIds.GetDouble(31772), xc, this.cadView.Height, ResourceIds.GetDouble(31780), (short)ResourceIds.GetInt(31788), (short)ResourceIds.GetInt(31792), (short)ResourceIds.GetInt(31796), ResourceIds.GetSingle(31800), (MIRITIA.Cad.DrawingMode)ResourceIds.GetInt(31804));
        }
        /// <summary>
        /// Rebuilds the drawing for the active mode. Plan mode sets the XY ratio and zooms to
        /// everything. The chainage mode regenerates through alignmentAxis when one exists. The
        /// offset and height mode draws the cached cross section when there is one.
        /// </summary>
        private void OnCadRegen(object sender, EventArgs e)
        {
            if ((int)dialogState == 0)
            {
                cadView.RatioXY = ResourceIds.GetInt(31808);
                cadView.ZoomAll(true);
            }
            else if ((int)dialogState == ResourceIds.GetInt(31812))
            {
                double xMin, yMin;
                // The station entity list is local and is built fresh on every regeneration.
                List<CadEntity> aObjStation = new List<CadEntity>();

                if (alignmentAxis != null)
                {
                    alignmentAxis.RegenVAL(cadView, aObjStation, out xMin, out yMin);
                }

            }
            else if ((int)dialogState == ResourceIds.GetInt(31816))
            {
                cadView.RatioXY = ResourceIds.GetInt(31820);
                if (crossSection != null)
                {
                    crossSection.DrawXSecView(cadView, null, ResourceIds.GetInt(31824) != 0);
                }
            }

            // Sets cadNeedsRegen from a resource value once the regeneration has run.
            cadNeedsRegen = ResourceIds.GetInt(31828) != 0;

            //Clear last infos to erase
            drawnHorizAngle.IsValue = ResourceIds.GetInt(31832) != 0;
            drawnHorizAngle.Value = ResourceIds.GetDouble(31836);

            drawnVertAngle.IsValue = ResourceIds.GetInt(31844) != 0;
            drawnVertAngle.Value = ResourceIds.GetDouble(31848);
        }

        /// <summary>
        /// After a regeneration in plan mode, draws the station point at StationPos unless
        /// SetupMode equals the resource value. MaxStatDWGPts is passed by reference, so the draw
        /// call may change it.
        /// </summary>
        private void OnCadAfterRegen(object sender, EventArgs e)
        {
            if ((int)dialogState == 0)
            {
                short MaxStatDWGPts = (short)ResourceIds.GetInt(31856);
                if ((int)appSession.StationSetup.SetupMode != ResourceIds.GetInt(31860))
                {
	                cadView.DrawTopoPoint(appSession.StationSetup.StationPos.X, appSession.StationSetup.StationPos.Y, appSession.StationSetup.StationPos.Z.Value, "", "",
	                              appSession.StationSetup.StationPos.Z, (short)ResourceIds.GetInt(31864), (short)ResourceIds.GetInt(31868), (short)ResourceIds.GetInt(31872), (short)ResourceIds.GetInt(31876),
	                              (MIRITIA.Cad.DrawingMode)ResourceIds.GetInt(31880), (MIRITIA.Cad.TopoPointType)ResourceIds.GetInt(31884),
	                              ResourceIds.GetInt(31888) != 0, ref MaxStatDWGPts, null);
                }
            }
        }

        /// <summary>
        /// Shows the zoom buttons before switching to the map view.
        /// </summary>
        private void OnMapButtonClick(object sender, EventArgs e)
        {
            cadView.ShowZoomButtons();
            ShowOsmMap();
        }

        /// <summary>
        /// Shows the zoom buttons before switching to the 3D viewer.
        /// </summary>
        private void On3DButtonClick(object sender, EventArgs e)
        {
            cadView.ShowZoomButtons();
            ShowViewer();
        }
    }
}
