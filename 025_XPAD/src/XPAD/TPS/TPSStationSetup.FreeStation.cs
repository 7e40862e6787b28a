/*
 * Computes a free-station setup from the fieldbook measures in Measures, using two routines that
 * first reset the station and result fields from resource-loaded values. ApplyFreeStation looks up
 * each measured point's control coordinates and fits a forward and an inverse PositionEstimator
 * between measured and control positions. It then stores the fitted parameters and the per-axis
 * spread of the residuals. ComputeOrientation solves a station position from control points and
 * horizontal angles, refines it with ComputeStationCenter, then averages an azimuth correction and
 * obtains height through TryGetDeltas. Both routines pass data between passes through each
 * measure's PointAux1 (control position) and PointAux2 (horizontal distance and height
 * difference).
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Views;
using Android.Widget;
using Android.Util;
using MIRITIA.Core;
using MIRITIA.Components.UI;

using XPAD;
using XPAD.Survey;
using Surveying;

namespace XPAD.TPS
{
    public partial class TPSStationSetup : BaseTabFormActivity,ToolBar.IOnBarListener, ViewPager.IOnPageChangeListener
    {
        private bool ApplyFreeStation(bool onlyVerify)
        {
            // The result starts from a resource-loaded flag and changes only when the forward fit
            // succeeds, so any early exit returns this initial value.
            bool ret = ResourceIds.GetInt(288253) != 0;

            // Station, correction, transform and reference-plane fields are all reloaded from
            // resources here, so a failed fit leaves these values rather than those of an earlier
            // run.
            StationPoint.X = ResourceIds.GetDouble(288257);
            StationPoint.Y = ResourceIds.GetDouble(288265);
            StationPoint.Z.IsValue = ResourceIds.GetInt(288273) != 0;
            StationPoint.Z.Value = ResourceIds.GetDouble(288277);
            AzimuthCorrection = ResourceIds.GetDouble(288285);

            // Clearing the deltas means the caller sees no spread values unless the forward solve
            // below succeeds and fills them again.
            EastDelta.Reset();
            NorthDelta.Reset();
            ElevDelta.Reset();
            AuxValue.Reset();

            ToPoint.X = ResourceIds.GetDouble(288293);
            ToPoint.Y = ResourceIds.GetDouble(288301);
            ToPoint.Z.Value = ResourceIds.GetDouble(288309);
            ToPoint.Z.IsValue = ResourceIds.GetInt(288317) != 0;
            FromPoint.X = ResourceIds.GetDouble(288321);
            FromPoint.Y = ResourceIds.GetDouble(288329);
            FromPoint.Z.Value = ResourceIds.GetDouble(288337);
            FromPoint.Z.IsValue = ResourceIds.GetInt(288345) != 0;
            Tolerance = ResourceIds.GetDouble(288349);
            refPlaneDestPoint2.X = ResourceIds.GetDouble(288357);
            refPlaneDestPoint2.Y = ResourceIds.GetDouble(288365);
            refPlaneDestPoint2.Z.Value = ResourceIds.GetDouble(288373);
            refPlaneDestPoint2.Z.IsValue = ResourceIds.GetInt(288381) != 0;
            refPlaneDestPoint1.X = ResourceIds.GetDouble(288385);
            refPlaneDestPoint1.Y = ResourceIds.GetDouble(288393);
            refPlaneDestPoint1.Z.Value = ResourceIds.GetDouble(288401);
            refPlaneDestPoint1.Z.IsValue = ResourceIds.GetInt(288409) != 0;
            lastAngle = ResourceIds.GetDouble(288413);

            // The secondary adjustment is reset before any measure is processed, so later
            // calculations do not reuse one left over from a previous setup.
            TraverseCalculator.ResetSecondaryAdjustment();

            if (Measures != null)
            {
                // Nothing is fitted unless Measures holds more entries than this resource-loaded
                // threshold; otherwise the reset values above are returned.
                if (Measures.Count > ResourceIds.GetInt(288421))
                {
                    int i;
                    // The two estimators get the same pairs with roles swapped: the forward one
                    // maps measured positions onto control positions and the inverse one maps
                    // control positions back onto measured ones.
                    PositionEstimator forwardEstimator = new PositionEstimator();
                    forwardEstimator.Init2();
                    PositionEstimator inverseEstimator = new PositionEstimator();
                    inverseEstimator.Init2();

                    XYZPoint controlPoint;

                    // This pass writes the surveyed position of every measure whose name is found
                    // into PointAux1. Measures whose name is not found keep whatever PointAux1
                    // already held, and the next pass reads that value.
                    for (i = ResourceIds.GetInt(288425); i < Measures.Count; i += ResourceIds.GetInt(288437))
                    {
                        FieldbookMeasureTPS fb = Measures[i];

                        XPAD.Survey.TTopoPoint pointRef;

                        // FindPointByName gets two flags built from resource values; the point is
                        // used only when the lookup returns true.
                        if (StationContext.Survey.FindPointByName(fb.PointName, ResourceIds.GetInt(288429) != 0, ResourceIds.GetInt(288433) != 0, out pointRef))
                        {
                            fb.PointAux1 = pointRef.PointPosition;
                        }
                    }

                    for (i = ResourceIds.GetInt(288441); i < Measures.Count; i += ResourceIds.GetInt(288453))
                    {
                        FieldbookMeasureTPS fb = Measures[i];
                        if (fb.FreeStationUseH)
                        {
                            // The control position is saved before CalcCoordinate runs and is
                            // written back afterwards, so PointAux1 holds the same control point
                            // after the call.
                            controlPoint = fb.PointAux1;

                            // CalcCoordinate computes the measured point position from the
                            // survey's average elevation and scale factor. A measure whose
                            // calculation fails adds no observation to either estimator, but it is
                            // still visited by the residual pass below.
                            bool fbCalcCoordRes = fb.CalcCoordinate(StationContext.SurveyConfig.AverageElevation, StationContext.SurveyConfig.ScaleFactor);

                            if (fbCalcCoordRes)
                            {
                                // The observation id is the measure's list index plus a resource
                                // offset, so ids follow the positions in Measures.
                                forwardEstimator.AddObservation(i + ResourceIds.GetInt(288445), fb.PointPos.X, fb.PointPos.Y, fb.PointPos.Z.Value, controlPoint.X, controlPoint.Y, controlPoint.Z.Value);
                                inverseEstimator.AddObservation(i + ResourceIds.GetInt(288449), controlPoint.X, controlPoint.Y, controlPoint.Z.Value, fb.PointPos.X, fb.PointPos.Y, fb.PointPos.Z.Value);
                            }
                            fb.PointAux1 = controlPoint;
                        }
                    }

                    int solveResultCode;
                    // A Solve result of zero is the only success path. Deltas, transform outputs
                    // and the return flag are updated only inside it.
                    if (forwardEstimator.Solve(ResourceIds.GetInt(288457) != 0, out solveResultCode) == 0)
                    {
                        List<double> SDx = new List<double>();
                        List<double> SDy = new List<double>();
                        List<double> SDz = new List<double>();
                        for (i = ResourceIds.GetInt(288461); i < Measures.Count; i += ResourceIds.GetInt(288465))
                        {
                            FieldbookMeasureTPS fb = Measures[i];
                            if (fb.FreeStationUseH)
                            {
                                // ApplyTransform rewrites fb.PointPos in place, so after this call
                                // the stored measured position is expressed in the control frame.
                                forwardEstimator.ApplyTransform(ref fb.PointPos.X, ref fb.PointPos.Y, ref fb.PointPos.Z.Value);

                                // Each residual is the transformed measured coordinate minus the
                                // control coordinate, taken separately for X, Y and Z.
                                SDx.Add(fb.PointPos.X - fb.PointAux1.X);
                                SDy.Add(fb.PointPos.Y - fb.PointAux1.Y);
                                SDz.Add(fb.PointPos.Z.Value - fb.PointAux1.Z.Value);
                            }
                        }
                        // The standard deviation of each residual list becomes the matching delta,
                        // which then reports how closely the fitted transform reproduces the
                        // control points on that axis.
                        EastDelta.Value = Maths.CalcStandardDeviation(SDx);
                        EastDelta.IsValue = ResourceIds.GetInt(288469) != 0;
                        NorthDelta.Value = Maths.CalcStandardDeviation(SDy);
                        NorthDelta.IsValue = ResourceIds.GetInt(288473) != 0;
                        ElevDelta.Value = Maths.CalcStandardDeviation(SDz);
                        ElevDelta.IsValue = ResourceIds.GetInt(288477) != 0;

                        // The forward fit's parameters are stored in FromPoint, ToPoint and
                        // Tolerance, replacing the values loaded at the start.
                        forwardEstimator.GetTransform(out FromPoint.X, out FromPoint.Y,
                            out FromPoint.Z.Value, out ToPoint.X, out ToPoint.Y,
                            out ToPoint.Z.Value, out Tolerance);

                        // Success here does not depend on the inverse solution. If it fails,
                        // refPlaneDestPoint1, refPlaneDestPoint2 and lastAngle keep the values loaded at
                        // the top.
                        if (inverseEstimator.Solve(ResourceIds.GetInt(288481) != 0, out solveResultCode) == 0)
                        {
                            inverseEstimator.GetTransform(out refPlaneDestPoint1.X, out refPlaneDestPoint1.Y,
                                out refPlaneDestPoint1.Z.Value, out refPlaneDestPoint2.X, out refPlaneDestPoint2.Y,
                                out refPlaneDestPoint2.Z.Value, out lastAngle);
                        }

                        // Success is flagged here, after the forward solve and independent of the
                        // inverse one.
                        ret = ResourceIds.GetInt(288485) != 0;
                    }
                }
            }
            return ret;
        }

        private bool ComputeOrientation(bool onlyVerify)
        {
            // As in ApplyFreeStation, the station position, azimuth correction and deltas are
            // reset from resources, so every output starts from these loaded values.
            bool ret = ResourceIds.GetInt(288489) != 0;

            StationPoint.X = ResourceIds.GetDouble(288493);
            StationPoint.Y = ResourceIds.GetDouble(288501);
            StationPoint.Z.IsValue = ResourceIds.GetInt(288509) != 0;
            StationPoint.Z.Value = ResourceIds.GetDouble(288513);
            AzimuthCorrection = ResourceIds.GetDouble(288521);

            EastDelta.Reset();
            NorthDelta.Reset();
            ElevDelta.Reset();
            AuxValue.Reset();

            if (Measures != null)
            {
                if (Measures.Count > ResourceIds.GetInt(288529))
                {
                    XPAD.Survey.TTopoPoint pointRef;
                    int i;

                    // For each measure with a known control point, this pass computes its position
                    // and stores three values. PointAux1 gets the control position, PointAux2.X
                    // the horizontal station-to-point distance and PointAux2.Y the height
                    // difference. ComputeStationCenter later reads these values.
                    for (i = ResourceIds.GetInt(288533); i < Measures.Count; i += ResourceIds.GetInt(288545))
                    {
                        FieldbookMeasureTPS fb = Measures[i];
                        if (StationContext.Survey.FindPointByName(fb.PointName, ResourceIds.GetInt(288537) != 0, ResourceIds.GetInt(288541) != 0, out pointRef))
                        {
                            bool fbCalcCoordRes = fb.CalcCoordinate(StationContext.SurveyConfig.AverageElevation, StationContext.SurveyConfig.ScaleFactor);

                            fb.PointAux1 = pointRef.PointPosition;
                            
                            fb.PointAux2.X = Maths.Distance2D(fb.StationPos, fb.PointPos);
                            fb.PointAux2.Y = fb.PointPos.Z.Value - fb.StationPos.Z.Value;
                        }
                    }

                    FieldbookMeasureTPS fb1, fb2;
                    MIRITIA.Core.XDouble v1_XDouble, v2_XDouble;

                    // This tries pairs of used measures, an outer one and a later inner one, until
                    // SolveIntersectionPoints succeeds. The outer bound stops short of the end by
                    // a resource value so the inner loop still has entries to pair with.
                    for (i = ResourceIds.GetInt(288549); i < Measures.Count - ResourceIds.GetInt(288585); i += ResourceIds.GetInt(288581))
                    {
                        fb1 = Measures[i];
                        if (fb1.FreeStationUseH)
                        {
                            v1_XDouble.Value = fb1.PointAux2.X;
                            // The distance is marked as usable or not by comparing the measure's
                            // MeasureMode with a resource value.
                            v1_XDouble.IsValue = ((int)fb1.MeasureMode == ResourceIds.GetInt(288553) ? 1 : 0) == ResourceIds.GetInt(288557);
                            int r;
                            for (r = i + ResourceIds.GetInt(288561); r < Measures.Count; r += ResourceIds.GetInt(288577))
                            {
                                fb2 = Measures[r];
                                if (fb2.FreeStationUseH)
                                {
                                    v2_XDouble.Value = fb2.PointAux2.X;
                                    v2_XDouble.IsValue = ((int)fb2.MeasureMode == ResourceIds.GetInt(288565) ? 1 : 0) == ResourceIds.GetInt(288569);

                                    // The first pair that solves writes StationPoint.X and Y
                                    // directly. The inner break and the check on ret below then
                                    // stop both loops, so later pairs are never tried.
                                    if (TraverseCalculator.SolveIntersectionPoints(
                                        fb1.PointAux1.X, fb1.PointAux1.Y,
                                        fb2.PointAux1.X, fb2.PointAux1.Y,
                                        fb1.HorizAngle, v1_XDouble,
                                        fb2.HorizAngle, v2_XDouble,
                                        out StationPoint.X, out StationPoint.Y))
                                    {
                                        ret = ResourceIds.GetInt(288573) != 0;
                                        break;
                                    }
                                }
                            }
                        }
                        if (ret)
                        {
                            break;
                        }
                    }

                    // If no pair solved, this fallback collects used measures of one MeasureMode.
                    // It stops once the list reaches a resource-defined count and goes on only
                    // when exactly that count was found.
                    if (!ret)
                    {
                        List<FieldbookMeasureTPS> fbP = new List<FieldbookMeasureTPS>();
                        for (i = ResourceIds.GetInt(288589); i < Measures.Count; i += ResourceIds.GetInt(288601))
                        {
                            fb1 = Measures[i];
                            if ((fb1.FreeStationUseH) && ((int)fb1.MeasureMode == ResourceIds.GetInt(288593)))
                            {
                                fbP.Add(fb1);
                                if (fbP.Count == ResourceIds.GetInt(288597))
                                {
                                    break;
                                }
                            }
                        }
                        if (fbP.Count == ResourceIds.GetInt(288605))
                        {
                            // Each angle difference is wrapped back into range by subtracting or
                            // adding a resource constant when it passes an upper or lower limit.
                            // Only its absolute value is passed on.
                            double horDif1 = fbP[ResourceIds.GetInt(288609)].HorizAngle - fbP[ResourceIds.GetInt(288613)].HorizAngle;
                            if (horDif1 > ResourceIds.GetDouble(288617))
                            {
                                horDif1 -= ResourceIds.GetDouble(288625);
                            }
                            else if (horDif1 < ResourceIds.GetDouble(288633))
                            {
                                horDif1 += ResourceIds.GetDouble(288641);
                            }

                            double horDif2 = fbP[ResourceIds.GetInt(288649)].HorizAngle - fbP[ResourceIds.GetInt(288653)].HorizAngle;

                            if (horDif2 > ResourceIds.GetDouble(288657))
                            {
                                horDif2 -= ResourceIds.GetDouble(288665);
                            }
                            else if (horDif2 < ResourceIds.GetDouble(288673))
                            {
                                horDif2 += ResourceIds.GetDouble(288681);
                            }
                            // ComputeProjectedOffset gets three control-point coordinate pairs
                            // taken from fbP and the two angle differences, and on success writes
                            // StationPoint.X and Y.
                            if (TraverseCalculator.ComputeProjectedOffset(fbP[ResourceIds.GetInt(288689)].PointAux1.X, fbP[ResourceIds.GetInt(288693)].PointAux1.Y,
                                fbP[ResourceIds.GetInt(288697)].PointAux1.X, fbP[ResourceIds.GetInt(288701)].PointAux1.Y,
                                fbP[ResourceIds.GetInt(288705)].PointAux1.X, fbP[ResourceIds.GetInt(288709)].PointAux1.Y,
                                Math.Abs(horDif1), Math.Abs(horDif2), out StationPoint.X, out StationPoint.Y))
                            {
                                ret = ResourceIds.GetInt(288713) != 0;
                            }
                        }
                    }

                    if (ret)
                    {
                        // The first solution is refined by a network adjustment, which updates
                        // StationPoint.X and Y in place and fills the east and north spreads. If
                        // the adjustment fails, the routine reports failure.
                        if (ComputeStationCenter(ref StationPoint.X, ref StationPoint.Y, out EastDelta.Value, out NorthDelta.Value, Measures))
                        {
                            EastDelta.IsValue = ResourceIds.GetInt(288717) != 0;
                            NorthDelta.IsValue = ResourceIds.GetInt(288721) != 0;

                            int divInputZ = ResourceIds.GetInt(288725);
                            double angleToBSH;

                            // The azimuth correction is accumulated over the used measures. For
                            // each one the code takes the station-to-control azimuth minus the
                            // measured horizontal angle, normalizes it with AdjustAngle and wraps
                            // it once more if it exceeds a resource limit.
                            for (i = ResourceIds.GetInt(288729); i < Measures.Count; i += ResourceIds.GetInt(288757))
                            {
                                fb1 = Measures[i];
                                if (fb1.FreeStationUseH)
                                {
                                    angleToBSH = Maths.SegmentAzimut(StationPoint.X, StationPoint.Y, fb1.PointAux1.X, fb1.PointAux1.Y) - fb1.HorizAngle;

                                    angleToBSH = Maths.AdjustAngle(angleToBSH, (AngleType)ResourceIds.GetInt(288733));
                                    if (angleToBSH > ResourceIds.GetDouble(288737))
                                    {
                                        angleToBSH -= ResourceIds.GetDouble(288745);
                                    }

                                    divInputZ += ResourceIds.GetInt(288753);
                                    AzimuthCorrection += angleToBSH;
                                }
                            }
                            // The sum is divided by the counter only when the counter passes a
                            // resource threshold, which prevents division by too small a count.
                            if (divInputZ > ResourceIds.GetInt(288761))
                            {
                                AzimuthCorrection /= divInputZ;
                            }
                            // TryGetDeltas fills the station height and the elevation spread; its
                            // result does not change the value returned.
                            bool calcZ = TryGetDeltas(out StationPoint.Z, out ElevDelta, Measures);
                        }
                        else
                        {
                            ret = ResourceIds.GetInt(288765) != 0;
                        }
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Builds a NetworkAdjustment with one free station at the current estimate and a held
        /// station at each used control point, then adjusts it. It relies on PointAux1 and
        /// PointAux2 having been filled by ComputeOrientation's first pass, so it must be called
        /// after that pass.
        /// </summary>
        private bool ComputeStationCenter(ref double stationX, ref double stationY, out double sdX, out double sdY, List<FieldbookMeasureTPS> measures)
        {
            // The outputs start from resource values and keep them if the adjustment fails, so
            // callers must check the returned flag before using them.
            sdX = ResourceIds.GetDouble(288769);
            sdY = ResourceIds.GetDouble(288777);
            bool ret = ResourceIds.GetInt(288785) != 0;

            NetworkAdjustment network = new NetworkAdjustment();
            AdjustmentOptions station = network.AddStation(ResourceIds.GetInt(288789), stationX, stationY);

            // isFirst marks the first used measure, whose id and angle become the reference for
            // all direction observations.
            bool isFirst = ResourceIds.GetInt(288793) != 0;
            double angleDiff;
            double firstAngle = ResourceIds.GetDouble(288797);
            int firstIndex = ResourceIds.GetInt(288805);

            FieldbookMeasureTPS fb;
            int i;
            for (i = ResourceIds.GetInt(288809); i < measures.Count; i += ResourceIds.GetInt(288865))
            {
                fb = measures[i];
                if (fb.FreeStationUseH)
                {
                    network.AddHeldStation(i + ResourceIds.GetInt(288813), fb.PointAux1.X, fb.PointAux1.Y);
                    // A distance observation is added from PointAux2.X only when the measure's
                    // MeasureMode differs from this resource value.
                    if ((int)fb.MeasureMode != ResourceIds.GetInt(288817))
                    {
                        network.AddDistanceObservation(ResourceIds.GetInt(288821), i + ResourceIds.GetInt(288825), fb.PointAux2.X, ResourceIds.GetDouble(288829));
                    }
                    if (isFirst)
                    {
                        // The first used measure records the reference only and adds no direction
                        // observation of its own.
                        firstIndex = i + ResourceIds.GetInt(288837);
                        firstAngle = fb.HorizAngle;
                        isFirst = ResourceIds.GetInt(288841) != 0;
                    }
                    else
                    {
                        // Later measures add a direction taken as their angle minus the reference
                        // angle and normalized by AdjustAngle. This ties each direction to the
                        // first measure's id.
                        angleDiff = Maths.AdjustAngle(fb.HorizAngle - firstAngle, (AngleType)ResourceIds.GetInt(288845));
                        network.AddDirectionObservation(firstIndex, ResourceIds.GetInt(288849), i + ResourceIds.GetInt(288853), angleDiff, ResourceIds.GetDouble(288857));
                    }
                }
            }

            if (network.Adjust(ResourceIds.GetInt(288869) != 0))
            {
                // On success the adjusted position is read from the station's LowerBound and
                // UpperBound, and its spreads from Scale and Offset.
                stationX = station.LowerBound;
                stationY = station.UpperBound;
                sdX = station.Scale;
                sdY = station.Offset;
                ret = ResourceIds.GetInt(288873) != 0;
            }
            return ret;
        }
    }
}
