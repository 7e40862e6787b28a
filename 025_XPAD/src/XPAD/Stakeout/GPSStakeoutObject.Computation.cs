/*
 * Works out, for one measured position and a bearing, which design point the user should walk to
 * and how far away it is, leaving the results in fields of the activity and returning whether a
 * target exists. Every output field is first reset from ResourceIds, then the stakeout type picks
 * the geometry the position is projected onto: an alignment, a segment between stakeoutStart and
 * endPoint, a circle around targetPoint of radius cutSlope, or a road axis. The stakeout mode may
 * then replace that target with pointOnAxis or a point derived from it on a slope. Finally the
 * offsets are resolved against the bearing or device heading, an elevation difference is taken,
 * and distances are scaled and converted from grid to ground. The cached cross-section mXSection
 * persists between calls and is rebuilt only when the station moves far enough.
 */
using System;

using Android.Views;
using Android.Hardware;

using MIRITIA.Core;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;

using Surveying;

namespace XPAD.Stakeout
{
    public partial class GPSStakeoutObject : BaseActivity, IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// North and East are the measured grid coordinates, Elevation the measured height, which
        /// may lack a value, and Bearing an angle in radians since it is fed to Math.Cos and
        /// Math.Sin. Bearing is reassigned inside, which changes only the local copy. The return
        /// value is the final hasTarget.
        /// </summary>
        private bool ComputeStakeoutOffset(double North, double East, XDouble Elevation, double Bearing)
        {
            // Every output is reloaded from ResourceIds before any branch runs, so a branch that
            // finds no target leaves these defaults rather than the previous call's results; this
            // matters because the scaling at the end runs whether or not a target was found.
            targetDistance = ResourceIds.GetDouble(245541);
            directionAngle = ResourceIds.GetDouble(245549);
            eastOffset = ResourceIds.GetDouble(245557);
            forwardDistance = ResourceIds.GetDouble(245565);
            rightDistance = ResourceIds.GetDouble(245573);
            heightValue.Value = ResourceIds.GetDouble(245581);
            heightValue.IsValue = ResourceIds.GetInt(245589) != 0;
            axisOffset = ResourceIds.GetDouble(245593);
            hasTarget = ResourceIds.GetInt(245601) != 0;
            slopeDelta.IsValue = ResourceIds.GetInt(245605) != 0;
            slopeDelta.Value = ResourceIds.GetDouble(245609);
            referenceElevation.IsValue = ResourceIds.GetInt(245617) != 0;
            referenceElevation.Value = ResourceIds.GetDouble(245621);
            cutDepth = ResourceIds.GetDouble(245629);
            fillHeight = ResourceIds.GetDouble(245637);

            // Only the road-axis branch gives sectionElevation a value; in every other branch it
            // stays without one, which makes auxiliaryValue reset in the slope step.
            XDouble sectionElevation = default(XDouble);

            if ((int)stakeoutType == ResourceIds.GetInt(245645))
            {
                // With no alignmentData the projection is skipped, so hasTarget keeps its reset
                // value, which then also decides heightValue.IsValue.
                if (alignmentData != null) 
                {
                    double elevationOffset;
                    // hasTarget takes the projection's result; after the point in
                    // currentPosition2, the outputs land in heightValue.Value and then
                    // targetDistance.
                    hasTarget = alignmentData.XYZ2StationOffset(
                        North,
                        East,
                        out currentPosition2.X,
                        out currentPosition2.Y,
                        out currentPosition2.Z,
                        out heightValue.Value,
                        out targetDistance,
                        out elevationOffset);
                }

                heightValue.IsValue = hasTarget;
            }
            else if ((int)stakeoutType == ResourceIds.GetInt(245649))
            {
                hasTarget = ResourceIds.GetInt(245653) != 0;
                // Same output order as the alignment branch: the projected point into
                // currentPosition2, then heightValue.Value, then targetDistance, measured against
                // the segment from stakeoutStart to endPoint.
                Maths.XYZ2DistSq(
                        stakeoutStart.X, stakeoutStart.Y, stakeoutStart.Z,
                        endPoint.X, endPoint.Y, endPoint.Z,
                        North, East,
                        out currentPosition2.X, out currentPosition2.Y, out currentPosition2.Z,
                        out heightValue.Value, out targetDistance);

                heightValue.IsValue = ResourceIds.GetInt(245657) != 0;
            }
            else if ((int)stakeoutType == ResourceIds.GetInt(245661))
            {
                XYZPoint refPt = default(XYZPoint);
                XYZPoint refPt2 = default(XYZPoint);
                bool refPtFound, refPt2Found;

                // The Z values of both candidate points are preset here because the intersection
                // call fills only their X and Y.
                refPt.Z.Value = ResourceIds.GetDouble(245665);
                refPt.Z.IsValue = ResourceIds.GetInt(245673) != 0;
                refPt2.Z.Value = ResourceIds.GetDouble(245677);
                refPt2.Z.IsValue = ResourceIds.GetInt(245685) != 0;

                // The circle has centre targetPoint and radius cutSlope; numRef2 is compared with
                // two ResourceIds values to decide between taking refPt alone or the nearer of
                // refPt and refPt2.
                int numRef2 = Maths.IntersectSegmentCircle(
                    targetPoint.X, targetPoint.Y, cutSlope, 
                    North, East, 
                    targetPoint.X, targetPoint.Y, 
                    out refPt.X, out refPt.Y, out refPtFound,
                    out refPt2.X, out refPt2.Y, out refPt2Found);

                if (numRef2 == ResourceIds.GetInt(245689))
                {
                    currentPosition2.X = refPt.X;
                    currentPosition2.Y = refPt.Y;
                    hasTarget = ResourceIds.GetInt(245693) != 0;
                }
                else if (numRef2 == ResourceIds.GetInt(245697))
                {
                    double dist1 = Maths.Distance2D(North, East, refPt.X, refPt.Y);
                    double dist2 = Maths.Distance2D(North, East, refPt2.X, refPt2.Y);

                    // Picks the candidate nearer the measured position; on a tie refPt2 wins
                    // because the comparison is strict.
                    if (dist1 < dist2)
                    {
                        currentPosition2.X = refPt.X;
                        currentPosition2.Y = refPt.Y;
                    }
                    else
                    {
                        currentPosition2.X = refPt2.X;
                        currentPosition2.Y = refPt2.Y;
                    }
                    hasTarget = ResourceIds.GetInt(245701) != 0;
                }

                // If numRef2 matched neither value, hasTarget keeps its reset value and the arc
                // outputs keep their defaults.
                if (hasTarget)
                {
                    // heightValue.Value becomes the arc length around targetPoint from
                    // stakeoutStart to the chosen point; isAxisLocked is passed through and also
                    // flips the sign of the radial offset below.
                    heightValue.Value = Maths.CalcArcLength(
                        targetPoint.X, targetPoint.Y, stakeoutStart.X, stakeoutStart.Y,
                        currentPosition2.X, currentPosition2.Y, cutSlope, isAxisLocked);

                    heightValue.IsValue = ResourceIds.GetInt(245705) != 0;

                    // Radial offset example: radius cutSlope 10 and the position 12 from the
                    // centre give 10 - 12 = -2 when locked and 12 - 10 = 2 when not.
                    if (isAxisLocked)
                    {
                        targetDistance = cutSlope - Maths.Distance2D(North, East, targetPoint.X, targetPoint.Y);
                    }
                    else
                    {
                        targetDistance = Maths.Distance2D(North, East, targetPoint.X, targetPoint.Y) - cutSlope;
                    }

                    // The design elevation is derived from the start and end elevations, the full
                    // arc length from stakeoutStart to endPoint and the current arc length in
                    // heightValue.Value; without both end elevations currentPosition2.Z keeps
                    // whatever it held.
                    if (stakeoutStart.Z.IsValue && endPoint.Z.IsValue)
                    {
                        double dArcLength = Maths.CalcArcLength(targetPoint.X, targetPoint.Y, stakeoutStart.X, stakeoutStart.Y, 
                            endPoint.X, endPoint.Y, cutSlope, isAxisLocked);

                        currentPosition2.Z.Value = Maths.Interpolate(ResourceIds.GetDouble(245709), stakeoutStart.Z.Value, dArcLength, endPoint.Z.Value, heightValue.Value);
                        currentPosition2.Z.IsValue = ResourceIds.GetInt(245717) != 0;
                    }
                }
            }
            else if ((int)stakeoutType == ResourceIds.GetInt(245721))
            {
                XYPoint stakedPointXY;
                // When projection onto the road axis fails, the else branch clears mXSection and
                // marks the station as having no value.
                if (roadAxis.Position2StationOffset(new XYPoint(North, East),
                        out heightValue.Value, out targetDistance, 
                        out stakedPointXY, out horizontalAlignment))
                {
                    hasTarget = ResourceIds.GetInt(245725) != 0;

                    currentPosition2.X = stakedPointXY.X;
                    currentPosition2.Y = stakedPointXY.Y;
                    // The staked point's Z comes from ResourceIds; the road's design elevation
                    // goes into sectionElevation instead.
                    currentPosition2.Z.Value = ResourceIds.GetDouble(245729);
                    currentPosition2.Z.IsValue = ResourceIds.GetInt(245737) != 0;

                    heightValue.IsValue = hasTarget;
                    
                    // The cross-section is rebuilt only when none is cached or the station differs
                    // from the cached one by at least the ResourceIds threshold, so small
                    // movements reuse mXSection and skip Station2Elevation; in that reuse case
                    // sectionElevation stays without a value.
                    if ((mXSection == null) || (Math.Abs(mXSection.Station - heightValue.Value) >= ResourceIds.GetDouble(245741)))
                    {
                        //Modello elevazione
                        double calcElevation;
                        // If no elevation exists at this station mXSection is cleared, so the next
                        // call tries to rebuild it again.
                        if (roadAxis.Station2Elevation(heightValue.Value, out calcElevation, out verticalAlignment))
                        {
                            mXSection = roadAxis.ExtractXSection(heightValue.Value, 
                                new XDouble(calcElevation, ResourceIds.GetInt(245749) != 0));
                            sectionElevation.IsValue = ResourceIds.GetInt(245753) != 0;
                            sectionElevation.Value = calcElevation;
                        }
                        else
                        {
                            mXSection = null;
                        }

                        // The CAD view is redrawn only when a section was just built or cleared
                        // and stakeoutStatus matches the ResourceIds value.
                        if ((int)stakeoutStatus == ResourceIds.GetInt(245757))
                        {
                            cadView.Regen();
                        }
                    }
                }
                else
                {
                    hasTarget = ResourceIds.GetInt(245761) != 0;
                    heightValue.IsValue = ResourceIds.GetInt(245765) != 0;
                    mXSection = null;
                }
            }


            //Poi calcola gli offset;
            referenceElevation = currentPosition2.Z;
            // The raw offset is saved before the mode branches overwrite targetDistance with a plain
            // distance.
            axisOffset = targetDistance;

            // In these modes the target is always pointOnAxis, and targetDistance becomes the straight
            // distance to it.
            if ((int)stakeoutMode == ResourceIds.GetInt(245769) 
                || (int)stakeoutMode == ResourceIds.GetInt(245773))
            {
                // hasTarget is taken from ResourceIds here, overriding whatever the type branch
                // found.
                hasTarget = ResourceIds.GetInt(245777) != 0;
                currentPosition2 = pointOnAxis;
                targetDistance = Maths.Distance2D(North, East, currentPosition2.X, currentPosition2.Y);
            }
            else if (hasTarget)
            {
                // Slope stakeout: from the measured point and the design point the code derives a
                // slope, cut and fill values, then moves the target to a point computed from
                // pointOnAxis.
                if ((int)stakeoutMode == ResourceIds.GetInt(245781) 
                    || (int)stakeoutMode == ResourceIds.GetInt(245785))
                {
                    // Height of the measured point above the design elevation raised by
                    // fieldThree; e.g. Elevation 102, design Z 99.5 and fieldThree 0.5 give
                    // elevationDiff 2.
                    double elevationDiff = Elevation.Value - (currentPosition2.Z.Value + fieldThree);
                    double slopeDistance;

                    // isClosed reverses which side of the ResourceIds threshold axisOffset must
                    // lie on for a slope distance to be measured; otherwise slopeDistance takes a
                    // ResourceIds default.
                    if (isClosed)
                    {
                        if (axisOffset > ResourceIds.GetDouble(245789))
                        {
                            // Horizontal distance from the design point less the absolute
                            // fieldTwo, e.g. 5.5 - 1.5 = 4.
                            slopeDistance = Maths.Distance2D(currentPosition2.X, currentPosition2.Y, North, East) - Math.Abs(fieldTwo);
                        }
                        else
                        {
                            slopeDistance = ResourceIds.GetDouble(245797);
                        }
                    }
                    else if (axisOffset < ResourceIds.GetDouble(245805))
                    {
                        slopeDistance = Maths.Distance2D(currentPosition2.X, currentPosition2.Y, North, East) - Math.Abs(fieldTwo);
                    }
                    else
                    {
                        slopeDistance = ResourceIds.GetDouble(245813);
                    }

                    // The division below needs slopeDistance above the ResourceIds threshold;
                    // otherwise only ConfigureSlopeArrow runs and slopeDelta, cutDepth and
                    // fillHeight keep their reset values.
                    if (slopeDistance > ResourceIds.GetDouble(245821))
                    {
                        slopeDelta.IsValue = ResourceIds.GetInt(245829) != 0;
                        // Continuing the example, 2 / 4 gives slopeDelta 0.5.
                        slopeDelta.Value = elevationDiff / slopeDistance;

                        double slopeRatio;
                        // The measured slope, judged against a ResourceIds threshold, selects
                        // leftOffset or lowerBound as the design slope ratio.
                        if (slopeDelta.Value >= ResourceIds.GetDouble(245833))
                        {
                            slopeRatio = leftOffset;
                        }
                        else
                        {
                            slopeRatio = lowerBound;
                        }
                        
                        // With slopeRatio 1, cutDepth = 1 * 4 - 2 = 2 and fillHeight = 2 / 1 = 2,
                        // negated below when slopeDelta is under the threshold.
                        cutDepth = slopeRatio * slopeDistance - elevationDiff;
                        // A flat design slope has no horizontal crossing, so fillHeight keeps its default.
                        if (slopeRatio != 0) fillHeight = cutDepth / Math.Abs(slopeRatio);
                        if (slopeDelta.Value < ResourceIds.GetDouble(245841)) fillHeight = -fillHeight;

                        // auxiliaryOne subtracts the signed fieldTwo from the offset, unlike the
                        // slope distance which uses its absolute value; auxiliaryTwo is the
                        // unsigned height difference.
                        auxiliaryOne = targetDistance - fieldTwo;
                        auxiliaryTwo = Math.Abs(elevationDiff);

                        // auxiliaryValue compares the measured height with the cross-section
                        // elevation, so it exists only when the road-axis branch built a section
                        // in this call.
                        if (sectionElevation.IsValue && Elevation.IsValue)
                        {
                            auxiliaryValue.IsValue = ResourceIds.GetInt(245849) != 0;
                            auxiliaryValue.Value = Elevation.Value - sectionElevation.Value;
                        }
                        else
                        {
                            auxiliaryValue.Reset();
                        }

                        // The height arrow's visibility and enabled state come from ResourceIds,
                        // the counterpart of the ConfigureSlopeArrow path.
                        arrowHeight.m_imgState.Visibility = (ViewStates)ResourceIds.GetInt(245853);
                        arrowHeight.m_image.Visibility = (ViewStates)ResourceIds.GetInt(245857);
                        arrowHeight.m_label.Visibility = (ViewStates)ResourceIds.GetInt(245861);
                        arrowHeight.Enabled = ResourceIds.GetInt(245865) != 0;
                    }
                    else
                    {
                        ConfigureSlopeArrow();
                    }

                    double slopeLength;
                    // Above pointOnAxis's elevation the ratio is leftOffset, otherwise lowerBound,
                    // and a ratio within the ResourceIds tolerance of zero falls back to a
                    // ResourceIds default instead of dividing by it. Example: heights 103 and 100
                    // with leftOffset 1.5 give slopeLength 2.
                    if (Elevation.Value > pointOnAxis.Z.Value)
                    {
                        if (!Maths.IsZero(leftOffset, ResourceIds.GetDouble(245869)))
                        {
                            slopeLength = Math.Abs((pointOnAxis.Z.Value - Elevation.Value) / Math.Abs(leftOffset));
                        }
                        else
                        {
                            slopeLength = ResourceIds.GetDouble(245877);
                        }
                    }
                    else if (!Maths.IsZero(lowerBound, ResourceIds.GetDouble(245885)))
                    {
                        slopeLength = Math.Abs((pointOnAxis.Z.Value - Elevation.Value) / Math.Abs(lowerBound));
                    }
                    else
                    {
                        slopeLength = ResourceIds.GetDouble(245893);
                    }

                    //Longitudinale
                    double dVx, dVy, dVz, dVmod, dVlen;
                    // Versore gives the unit direction defined by pointOnSlope and pointOnCross;
                    // the target is placed slopeLength along it from pointOnAxis and takes the
                    // measured elevation.
                    Maths.Versore(pointOnSlope, pointOnCross, out dVx, out dVy, out dVz, out dVmod, out dVlen);
                    currentPosition2.X = pointOnAxis.X + dVx * slopeLength;
                    currentPosition2.Y = pointOnAxis.Y + dVy * slopeLength;
                    currentPosition2.Z = Elevation;

                    hasTarget = ResourceIds.GetInt(245901) != 0;
                    // targetDistance is replaced by the plain distance to the slope point, while
                    // axisOffset still holds the projected offset.
                    targetDistance = Maths.Distance2D(North, East, currentPosition2.X, currentPosition2.Y);
                }
            }

            // deltaX and deltaY start at zero so they are defined even when no target is found.
            double deltaX = 0, deltaY = 0;
            if (hasTarget)
            {
                // Bearing is subtracted from a ResourceIds constant and a second point is built a
                // ResourceIds distance along that direction; the pair gives XY2DistSq an axis
                // against which the target is resolved into forwardDistance and rightDistance.
                Bearing = ResourceIds.GetDouble(245905) - Bearing;
                double directionNorth = North + Math.Cos(Bearing) * ResourceIds.GetDouble(245913);
                double directionEast = East + Math.Sin(Bearing) * ResourceIds.GetDouble(245921);
                Maths.XY2DistSq(North, East, directionNorth, directionEast,
                    currentPosition2.X, currentPosition2.Y, out deltaX, out deltaY, out forwardDistance, out rightDistance);

                // With ReferenceGPS at zero the axis starts at the measured position and follows
                // the device heading; otherwise it starts at the target and uses azimuthValue and
                // the heading, and the measured position becomes the point resolved, so
                // directionAngle and eastOffset are then taken from the target's side.
                if ((int)AppState.SurveySettings2.ReferenceGPS == 0)
                {
                    directionNorth = North - Math.Sin(AppState.LocalizationService.Heading) * ResourceIds.GetDouble(245929);
                    directionEast = East - Math.Cos(AppState.LocalizationService.Heading) * ResourceIds.GetDouble(245937);
                    Maths.XY2DistSq(North, East, directionNorth, directionEast,
                        currentPosition2.X, currentPosition2.Y, out deltaX, out deltaY, out directionAngle, out eastOffset);
                }
                else
                {
                    double angle = ResourceIds.GetDouble(245945) - azimuthValue.Value - AppState.LocalizationService.Heading;
                    directionNorth = currentPosition2.X + Math.Cos(angle) * ResourceIds.GetDouble(245953);
                    directionEast = currentPosition2.Y + Math.Sin(angle) * ResourceIds.GetDouble(245961);
                    Maths.XY2DistSq(currentPosition2.X, currentPosition2.Y, directionNorth, directionEast,
                        North, East, out deltaX, out deltaY, out directionAngle, out eastOffset);
                }

                // The elevation difference prefers the reference surface's elevation at the
                // measured point, then the design elevation currentPosition2.Z, and otherwise
                // takes a ResourceIds default; the first two cases need a measured Elevation.
                if (AppState.SurveySettings2.IsReferenceSurface)
                {
                    XDouble surfaceElevation;
                    AppState.SurveySettings2.CalcElevationFromReferenceSurface(
                        new XYZPoint(North, East, Elevation.Value, Elevation.IsValue), out surfaceElevation);

                    if (Elevation.IsValue && surfaceElevation.IsValue)
                    {
                        elevationDelta.IsValue = ResourceIds.GetInt(245969) != 0;
                        // E.g. surface 100.4 and measured 100.0 give 0.4, positive when the
                        // surface lies above the measured point.
                        elevationDelta.Value = surfaceElevation.Value - Elevation.Value;
                    }
                    else if (currentPosition2.Z.IsValue && Elevation.IsValue)
                    {
                        elevationDelta.IsValue = ResourceIds.GetInt(245973) != 0;
                        elevationDelta.Value = currentPosition2.Z.Value - Elevation.Value;
                    }
                    else
                    {
                        elevationDelta.IsValue = ResourceIds.GetInt(245977) != 0;
                        elevationDelta.Value = ResourceIds.GetDouble(245981);
                    }
                }
                else if (currentPosition2.Z.IsValue && Elevation.IsValue)
                {
                    elevationDelta.IsValue = ResourceIds.GetInt(245989) != 0;
                    elevationDelta.Value = currentPosition2.Z.Value - Elevation.Value;
                }
                else
                {
                    elevationDelta.IsValue = ResourceIds.GetInt(245993) != 0;
                    elevationDelta.Value = ResourceIds.GetDouble(245997);
                }
            }

            // Scaling and conversion run even without a target, so they also apply to the reset
            // values; the four orientation components use mapScale, while heightValue, axisOffset
            // and targetDistance go through GridToGround.
            directionAngle *= mapScale;
            eastOffset *= mapScale;
            forwardDistance *= mapScale;
            rightDistance *= mapScale;
            heightValue.Value = AppState.SurveySettings2.GridToGround(heightValue.Value);
            axisOffset = AppState.SurveySettings2.GridToGround(axisOffset);
            targetDistance = AppState.SurveySettings2.GridToGround(targetDistance);

            return hasTarget;
        }
    }
}
