/*
 * Computes an arc for the COGO_InversaTPS activity. CalculateArc reads the mode picked in
 * RifFragment and the points, radius and direction switch entered in ParamFragment. It writes its
 * results into the activity's arc fields, which it resets at the start of each call. Depending on
 * the mode, the arc comes from Distance2D between two points, from Points2Circle on three points,
 * from two points plus a radius, or from the length of CurrentMeasure. The geometry is done by
 * MIRITIA.Core.Maths, and the thresholds and flag values are read from Surveying.ResourceIds.
 */
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Hardware;
using Android.Locations;
using Android.Provider;
using Android.Graphics;
using Android.Webkit;
using Android.Database;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Support.V4.View;
using Android.Support.V4.App;
using Java.Net;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using MIRITIA.Core;
namespace XPAD.Cogo
{
    public partial class COGO_InversaTPS : MIRITIA.Components.UI.BaseTabFormActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, Android.Support.V4.View.ViewPager.IOnPageChangeListener, Android.Hardware.ISensorEventListener
    {
        /// <summary>
        /// Works out the arc for the mode picked in RifFragment and stores it in arcCenter,
        /// arcRadius, StartAngle, EndAngle, arcClockwise (the direction) and
        /// ArcLength. Returns bRet; when bGoTo is set, a failed check also shows a warning to the
        /// user.
        /// </summary>
        private bool CalculateArc(bool bGoTo)
        {
            // ptStX and ptStY only receive outputs of XY2DistSq and are never read afterwards;
            // ptTeX is the output that decides the arc direction in the three-point mode.
            double ptStX = 0, ptStY = 0, ptTeX = 0;
            // bRet starts from a value read from Surveying.ResourceIds and is returned unchanged
            // by every path that does not reassign it, including successful fits and the case
            // where no mode check matches.
            bool bRet = Surveying.ResourceIds.GetInt(348150) != 0;
            // Resetting the arc fields on each call means that a branch which bails out early, or
            // inputs that are still incomplete, never leave results from an earlier call behind;
            // the reset values are also read from Surveying.ResourceIds.
            arcCenter.Reset();
            arcRadius = Surveying.ResourceIds.GetDouble(348154);
            StartAngle = Surveying.ResourceIds.GetDouble(348162);
            EndAngle = Surveying.ResourceIds.GetDouble(348170);
            arcClockwise = Surveying.ResourceIds.GetInt(348178) != 0;
            ArcLength = Surveying.ResourceIds.GetDouble(348182);
            // The mode checks are separate if statements, not else-if. A branch returns only when
            // all its points are present and carry XYZData; otherwise control drops through to the
            // later checks and finally to the last return.
            if (RifFragment.rgMenuItemIndex == Surveying.ResourceIds.GetInt(348190))
            {
                if (ParamFragment.firstPointInput.PointSelected != null && ParamFragment.secondPointInput.PointSelected != null)
                {
                    if (ParamFragment.firstPointInput.PointSelected.XYZData && ParamFragment.secondPointInput.PointSelected.XYZData)
                    {
                        // Only ArcLength is set in this mode; center, radius, angles and direction
                        // keep their reset values.
                        ArcLength = MIRITIA.Core.Maths.Distance2D(ParamFragment.firstPointInput.PointSelected.PointPosition, ParamFragment.secondPointInput.PointSelected.PointPosition);
                        // A distance below the threshold counts as a failed check. The warning and
                        // the focus move happen only when bGoTo is set, so callers that pass false
                        // just get the returned flag.
                        if (ArcLength < Surveying.ResourceIds.GetDouble(348194))
                        {
                            if (bGoTo)
                            {
                                MIRITIA.Messages.MessageWarningOK(this, ItemNames[Surveying.ResourceIds.GetInt(348202)], ItemNames[Surveying.ResourceIds.GetInt(348206)]);
                                ParamFragment.firstPointInput.EditComponent.RequestFocus();
                            }
                            bRet = Surveying.ResourceIds.GetInt(348210) != 0;
                        }
                        // This return is reached whether or not the threshold test failed, so once
                        // both points have XYZData this mode never falls into the later checks.
                        return bRet;
                    }
                }
            }
            if (RifFragment.rgMenuItemIndex == Surveying.ResourceIds.GetInt(348214))
            {
                if (ParamFragment.firstPointInput.PointSelected != null && ParamFragment.secondPointInput.PointSelected != null && ParamFragment.thirdPointInput.PointSelected != null)
                {
                    if (ParamFragment.firstPointInput.PointSelected.XYZData && ParamFragment.secondPointInput.PointSelected.XYZData)
                    {
                        if (ParamFragment.thirdPointInput.PointSelected.XYZData)
                        {
                            double dist1 = MIRITIA.Core.Maths.Distance2D(ParamFragment.firstPointInput.PointSelected.PointPosition, ParamFragment.secondPointInput.PointSelected.PointPosition);
                            double dist2 = MIRITIA.Core.Maths.Distance2D(ParamFragment.firstPointInput.PointSelected.PointPosition, ParamFragment.thirdPointInput.PointSelected.PointPosition);
                            double dist3 = MIRITIA.Core.Maths.Distance2D(ParamFragment.secondPointInput.PointSelected.PointPosition, ParamFragment.thirdPointInput.PointSelected.PointPosition);
                            // Each pair of the three points is tested against its own threshold,
                            // so any two points that are too close stop the work before
                            // Points2Circle is called.
                            if (dist1 < Surveying.ResourceIds.GetDouble(348218) || dist2 < Surveying.ResourceIds.GetDouble(348226) || dist3 < Surveying.ResourceIds.GetDouble(348234))
                            {
                                if (bGoTo)
                                {
                                    MIRITIA.Messages.MessageWarningOK(this, ItemNames[Surveying.ResourceIds.GetInt(348242)], ItemNames[Surveying.ResourceIds.GetInt(348246)]);
                                    ParamFragment.firstPointInput.EditComponent.RequestFocus();
                                }
                                bRet = Surveying.ResourceIds.GetInt(348250) != 0;
                                return bRet;
                            }
                            // Points2Circle writes the center straight into arcCenter's X and Y
                            // and the radius into arcRadius; its boolean result decides between
                            // computing the angles and warning the user.
                            if (MIRITIA.Core.Maths.Points2Circle(ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, ParamFragment.secondPointInput.PointSelected.PointPosition.X, ParamFragment.secondPointInput.PointSelected.PointPosition.Y, ParamFragment.thirdPointInput.PointSelected.PointPosition.X, ParamFragment.thirdPointInput.PointSelected.PointPosition.Y, out arcCenter.X, out arcCenter.Y, out arcRadius))
                            {
                                double dVersX, dVersY, dummy1, dummy2, dummy3;
                                // Versore from the center to the first point, turned into an angle
                                // by Versore2Ang, gives StartAngle; the same pair applied to the
                                // third point gives EndAngle. Only the first two outputs of
                                // Versore are used.
                                MIRITIA.Core.Maths.Versore(arcCenter.X, arcCenter.Y, ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, out dVersX, out dVersY, out dummy1, out dummy2, out dummy3);
                                StartAngle = MIRITIA.Core.Maths.Versore2Ang(dVersX, dVersY);
                                MIRITIA.Core.Maths.Versore(arcCenter.X, arcCenter.Y, ParamFragment.thirdPointInput.PointSelected.PointPosition.X, ParamFragment.thirdPointInput.PointSelected.PointPosition.Y, out dVersX, out dVersY, out dummy1, out dummy2, out dummy3);
                                EndAngle = MIRITIA.Core.Maths.Versore2Ang(dVersX, dVersY);
                                // XY2DistSq takes the first and third points as its first pair and
                                // the second point last. Its last output, ptTeX, is compared with
                                // a threshold to set arcClockwise, which is why this call must
                                // come before CalcArcLength.
                                MIRITIA.Core.Maths.XY2DistSq(ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, ParamFragment.thirdPointInput.PointSelected.PointPosition.X, ParamFragment.thirdPointInput.PointSelected.PointPosition.Y, ParamFragment.secondPointInput.PointSelected.PointPosition.X, ParamFragment.secondPointInput.PointSelected.PointPosition.Y, out ptStX, out ptStY, out dummy3, out ptTeX);
                                arcClockwise = ptTeX < Surveying.ResourceIds.GetDouble(348254);
                                // ArcLength is taken from the center, the first and second points,
                                // the fitted radius and the direction just set.
                                ArcLength = MIRITIA.Core.Maths.CalcArcLength(arcCenter.X, arcCenter.Y, ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, ParamFragment.secondPointInput.PointSelected.PointPosition.X, ParamFragment.secondPointInput.PointSelected.PointPosition.Y, arcRadius, arcClockwise);
                            }
                            else
                            {
                                // A failed fit reports through the same bGoTo-gated warning and
                                // focus move as the distance check, then returns the flag read
                                // below.
                                if (bGoTo)
                                {
                                    MIRITIA.Messages.MessageWarningOK(this, ItemNames[Surveying.ResourceIds.GetInt(348262)], ItemNames[Surveying.ResourceIds.GetInt(348266)]);
                                    ParamFragment.firstPointInput.EditComponent.RequestFocus();
                                }
                                bRet = Surveying.ResourceIds.GetInt(348270) != 0;
                            }
                            return bRet;
                        }
                    }
                }
            }
            if (RifFragment.rgMenuItemIndex == Surveying.ResourceIds.GetInt(348274))
            {
                if (ParamFragment.firstPointInput.PointSelected != null && ParamFragment.secondPointInput.PointSelected != null)
                {
                    if (ParamFragment.firstPointInput.PointSelected.XYZData && ParamFragment.secondPointInput.PointSelected.XYZData)
                    {
                        MIRITIA.Core.XYZPoint ptInt1, ptInt2;
                        // Both circles use the same RadiusValue and are centered on the first and
                        // second points. iIntSol is compared below with two values from
                        // Surveying.ResourceIds: one gates the whole branch, the other takes
                        // ptInt1 directly.
                        int iIntSol = MIRITIA.Core.Maths.IntersectCircles(ParamFragment.firstPointInput.PointSelected.PointPosition, ParamFragment.RadiusValue, ParamFragment.secondPointInput.PointSelected.PointPosition, ParamFragment.RadiusValue, out ptInt1, out ptInt2);
                        if (iIntSol >= Surveying.ResourceIds.GetInt(348278))
                        {
                            double dVersX, dVersY, dummy1, dummy2, dummy3;
                            if (iIntSol == Surveying.ResourceIds.GetInt(348282))
                            {
                                arcCenter = ptInt1;
                            }
                            else
                            {
                                // With two candidate centers, the arc length from the first to the
                                // second point is computed around each one, using the direction
                                // switch, and the shorter arc wins. For example, len1 = 10 and
                                // len2 = 25 picks ptInt1, while equal lengths pick ptInt2.
                                double len1 = MIRITIA.Core.Maths.CalcArcLength(ptInt1.X, ptInt1.Y, ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, ParamFragment.secondPointInput.PointSelected.PointPosition.X, ParamFragment.secondPointInput.PointSelected.PointPosition.Y, ParamFragment.RadiusValue, ParamFragment.switchInput.SwitchComponent.Checked);
                                double len2 = MIRITIA.Core.Maths.CalcArcLength(ptInt2.X, ptInt2.Y, ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, ParamFragment.secondPointInput.PointSelected.PointPosition.X, ParamFragment.secondPointInput.PointSelected.PointPosition.Y, ParamFragment.RadiusValue, ParamFragment.switchInput.SwitchComponent.Checked);
                                if (len1 < len2)
                                {
                                    arcCenter = ptInt1;
                                }
                                else
                                {
                                    arcCenter = ptInt2;
                                }
                            }
                            // Angles, direction and radius are set only after arcCenter is chosen.
                            // ArcLength is recomputed for that center rather than reused from len1
                            // or len2, so it also holds on the path that skipped the comparison.
                            MIRITIA.Core.Maths.Versore(arcCenter.X, arcCenter.Y, ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, out dVersX, out dVersY, out dummy1, out dummy2, out dummy3);
                            StartAngle = MIRITIA.Core.Maths.Versore2Ang(dVersX, dVersY);
                            MIRITIA.Core.Maths.Versore(arcCenter.X, arcCenter.Y, ParamFragment.secondPointInput.PointSelected.PointPosition.X, ParamFragment.secondPointInput.PointSelected.PointPosition.Y, out dVersX, out dVersY, out dummy1, out dummy2, out dummy3);
                            EndAngle = MIRITIA.Core.Maths.Versore2Ang(dVersX, dVersY);
                            arcClockwise = ParamFragment.switchInput.SwitchComponent.Checked;
                            arcRadius = ParamFragment.RadiusValue;
                            ArcLength = MIRITIA.Core.Maths.CalcArcLength(arcCenter.X, arcCenter.Y, ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, ParamFragment.secondPointInput.PointSelected.PointPosition.X, ParamFragment.secondPointInput.PointSelected.PointPosition.Y, arcRadius, arcClockwise);
                        }
                        else
                        {
                            if (bGoTo)
                            {
                                // Unlike the other modes, this warning does not move focus to an
                                // input.
                                MIRITIA.Messages.MessageWarningOK(this, ItemNames[Surveying.ResourceIds.GetInt(348286)], ItemNames[Surveying.ResourceIds.GetInt(348290)]);
                            }
                            bRet = Surveying.ResourceIds.GetInt(348294) != 0;
                        }
                        return bRet;
                    }
                }
            }
            if (RifFragment.rgMenuItemIndex == Surveying.ResourceIds.GetInt(348298))
            {
                // This mode reads no points. With no CurrentMeasure it fails with the bGoTo-gated
                // warning; otherwise only ArcLength is filled from CurrentMeasure.Length(), and
                // bRet keeps its starting value.
                if (CurrentMeasure == null)
                {
                    bRet = Surveying.ResourceIds.GetInt(348302) != 0;
                    if (bGoTo)
                    {
                        MIRITIA.Messages.MessageWarningOK(this, ItemNames[Surveying.ResourceIds.GetInt(348306)], ItemNames[Surveying.ResourceIds.GetInt(348310)]);
                    }
                }
                else
                {
                    ArcLength = CurrentMeasure.Length();
                }
            }
            // Reached by the measure mode and by any mode whose inputs were missing or lacked
            // XYZData; in that case the caller sees the reset values.
            return bRet;
        }
    }
}
