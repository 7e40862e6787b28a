/*
 * Works out the reference length for the GPS inverse, and for arc-based references the arc
 * geometry too, from the inputs on the activity's fragments. ComputeInversa first resets the
 * shared arc fields (arcCenter, StartAngle, EndAngle, arcRadius, arcClockwise) and ReferenceLength
 * to looked-up defaults. It then branches on the reference mode selected in RifFragment: a
 * straight pair of points, an arc through three points, an arc of given radius through two points,
 * or an existing reference entity. Each branch rejects bad geometry by optionally warning the user
 * and returning a looked-up failure flag. Otherwise it leaves its results in the shared fields for
 * the caller to read.
 */
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using Android.OS;
using Android.Util;
using Android.Hardware;
using Android.Locations;
using Android.Preferences;
using Android.Runtime;
using Newtonsoft.Json;
using MIRITIA.Components;
using MIRITIA.Components.UI;
using Surveying;

namespace XPAD.Cogo
{
    /// <summary>
	/// Activity per il calcolo Inversa GPS
	/// </summary>
    public partial class COGO_InversaGPS : BaseTabFormActivity, ToolBar.IOnBarListener, Android.Support.V4.View.ViewPager.IOnPageChangeListener, ISensorEventListener
    {
        #region Gestione dell'inversa

        /// <summary>
		/// Calcola l'inversa in base ai dati presenti nelle schermate
		/// </summary>
		/// <param name="bTestInput">vero se vanno mostrati gli avvisi sui dati non validi</param>
		private bool ComputeInversa(bool bTestInput)
        {
            // The success paths return this starting flag unchanged, and each failure path
            // overwrites it before returning, so the caller can tell the two apart only by these
            // looked-up values.
            bool result = (ResourceIds.GetInt(344669) != 0);

            // Every field a branch may write is reset first, so results from an earlier call in
            // another mode do not carry over. A branch that writes only ReferenceLength leaves the
            // arc fields at these defaults.
            arcCenter.Reset();
            StartAngle = ResourceIds.GetDouble(344681);
            EndAngle = ResourceIds.GetDouble(344689);
            arcRadius = ResourceIds.GetDouble(344673);
            arcClockwise = (ResourceIds.GetInt(344697) != 0);
            ReferenceLength = ResourceIds.GetDouble(344701);

            // The selected menu index is matched against looked-up mode indices. If none matches,
            // the method skips every branch and returns the starting flag with the defaults.
            if (RifFragment.rgMenuItemIndex == ResourceIds.GetInt(344709))
            {
                // A missing point, or one without XYZData, gives no warning. Control falls through
                // to the final return with ReferenceLength still at its default.
                if ((ParamFragment.firstPointInput.PointSelected != null) && (ParamFragment.secondPointInput.PointSelected != null))
                {
                    if ((ParamFragment.firstPointInput.PointSelected.XYZData) && (ParamFragment.secondPointInput.PointSelected.XYZData))
                    {
                        // In this mode ReferenceLength holds the plan (2D) distance between the two
                        // points, not a height.
                        ReferenceLength = MIRITIA.Core.Maths.Distance2D(ParamFragment.firstPointInput.PointSelected.PointPosition, ParamFragment.secondPointInput.PointSelected.PointPosition);
                        // Points closer than the looked-up minimum are rejected, since a near-zero
                        // plan distance gives no usable reference.
                        if (ReferenceLength < ResourceIds.GetDouble(344713))
                        {
                            if (bTestInput)
                            {
                                // The warning and the focus move happen only when bTestInput is
                                // set. The failure flag is returned either way, so silent callers
                                // can still detect bad input.
                                MIRITIA.Messages.MessageWarningOK(this, FieldValues[ResourceIds.GetInt(344721)], FieldValues[ResourceIds.GetInt(344725)]);
                                ((MIRITIA.Components.UI.TextEdit)ParamFragment.firstPointInput.EditComponent).RequestFocus();
                            }
                            result = (ResourceIds.GetInt(344729) != 0);
                            return result;
                        }
                    }
                }
            }
            else if (RifFragment.rgMenuItemIndex == ResourceIds.GetInt(344733))
            {
                // All three points must be present and carry XYZData. Otherwise this mode also
                // falls through silently with the defaults.
                if ((ParamFragment.firstPointInput.PointSelected != null) && (ParamFragment.secondPointInput.PointSelected != null) && (ParamFragment.thirdPointInput.PointSelected != null))
                {
                    if ((ParamFragment.firstPointInput.PointSelected.XYZData) && (ParamFragment.secondPointInput.PointSelected.XYZData) && (ParamFragment.thirdPointInput.PointSelected.XYZData))
                    {
                        // These are the three pairwise plan distances: first to third, first to
                        // second, and third to second. If any one is under its threshold the
                        // points are too close together to define a circle.
                        double RP_RS = MIRITIA.Core.Maths.Distance2D(ParamFragment.firstPointInput.PointSelected.PointPosition, ParamFragment.thirdPointInput.PointSelected.PointPosition);
                        double RP_PA = MIRITIA.Core.Maths.Distance2D(ParamFragment.firstPointInput.PointSelected.PointPosition, ParamFragment.secondPointInput.PointSelected.PointPosition);
                        double RS_PA = MIRITIA.Core.Maths.Distance2D(ParamFragment.thirdPointInput.PointSelected.PointPosition, ParamFragment.secondPointInput.PointSelected.PointPosition);

                        if ((RP_RS < ResourceIds.GetDouble(344737)) || (RP_PA < ResourceIds.GetDouble(344745)) || (RS_PA < ResourceIds.GetDouble(344753)))
                        {
                            if (bTestInput)
                            {
                                MIRITIA.Messages.MessageWarningOK(this, FieldValues[ResourceIds.GetInt(344761)], FieldValues[ResourceIds.GetInt(344765)]);
                                ((MIRITIA.Components.UI.TextEdit)ParamFragment.firstPointInput.EditComponent).RequestFocus();
                            }
                            result = (ResourceIds.GetInt(344769) != 0);
                            return result;
                        }
                        // The circle is fitted through the first, third and second points. The
                        // call writes the centre straight into arcCenter and the radius into
                        // arcRadius. A false return, as with collinear points, falls through to
                        // the warning in the else branch.
                        if (MIRITIA.Core.Maths.Points2Circle(ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, ParamFragment.thirdPointInput.PointSelected.PointPosition.X, ParamFragment.thirdPointInput.PointSelected.PointPosition.Y, ParamFragment.secondPointInput.PointSelected.PointPosition.X, ParamFragment.secondPointInput.PointSelected.PointPosition.Y, out arcCenter.X, out arcCenter.Y, out arcRadius))
                        {
                            // These are out parameters for Versore. Only the unit vector ux, uy is
                            // used afterwards, and h, dir and dist are discarded.
                            double ux;
                            double uy;
                            double h;
                            double dir;
                            double dist;

                            // The start angle is the direction from the fitted centre to the first
                            // point, and the end angle the direction to the third point. The
                            // second point serves only to fix the circle and the turning
                            // direction.
                            MIRITIA.Core.Maths.Versore(arcCenter.X, arcCenter.Y, ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, out ux, out uy, out h, out dir, out dist);
                            StartAngle = MIRITIA.Core.Maths.Versore2Ang(ux, uy);
                            MIRITIA.Core.Maths.Versore(arcCenter.X, arcCenter.Y, ParamFragment.thirdPointInput.PointSelected.PointPosition.X, ParamFragment.thirdPointInput.PointSelected.PointPosition.Y, out ux, out uy, out h, out dir, out dist);
                            EndAngle = MIRITIA.Core.Maths.Versore2Ang(ux, uy);

                            double xD = 0;
                            double yD = 0;
                            double zD = 0;

                            // Only zD is read after this call; xD, yD and dist are ignored.
                            // Comparing zD with a looked-up threshold sets arcClockwise, which
                            // then decides which way CalcArcLength measures from the first point
                            // to the third.
                            MIRITIA.Core.Maths.XY2DistSq(ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, ParamFragment.thirdPointInput.PointSelected.PointPosition.X, ParamFragment.thirdPointInput.PointSelected.PointPosition.Y, ParamFragment.secondPointInput.PointSelected.PointPosition.X, ParamFragment.secondPointInput.PointSelected.PointPosition.Y, out xD, out yD, out dist, out zD);
                            arcClockwise = zD < ResourceIds.GetDouble(344773);
                            // The arc length runs from the first point to the third around the
                            // fitted centre, in the direction just chosen, and it replaces the
                            // default ReferenceLength.
                            ReferenceLength = MIRITIA.Core.Maths.CalcArcLength(arcCenter.X, arcCenter.Y, ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, ParamFragment.thirdPointInput.PointSelected.PointPosition.X, ParamFragment.thirdPointInput.PointSelected.PointPosition.Y, arcRadius, arcClockwise);
                            return result;
                        }
                        else
                        {
                            if (bTestInput)
                            {
                                MIRITIA.Messages.MessageWarningOK(this, FieldValues[ResourceIds.GetInt(344781)], FieldValues[ResourceIds.GetInt(344785)]);
                                ((MIRITIA.Components.UI.TextEdit)ParamFragment.firstPointInput.EditComponent).RequestFocus();
                            }
                            result = (ResourceIds.GetInt(344789) != 0);
                            return result;
                        }
                    }
                }
            }
            else if (RifFragment.rgMenuItemIndex == ResourceIds.GetInt(344793))
            {
                if ((ParamFragment.firstPointInput.PointSelected != null) && (ParamFragment.secondPointInput.PointSelected != null))
                {
                    if ((ParamFragment.firstPointInput.PointSelected.XYZData) && (ParamFragment.secondPointInput.PointSelected.XYZData))
                    {
                        MIRITIA.Core.XYZPoint Int1;
                        MIRITIA.Core.XYZPoint Int2;

                        // Both circles use the same entered radius and are centred on the two
                        // points. Any intersection is therefore a point at that radius from both,
                        // which makes it a candidate centre for an arc of that radius through both
                        // points.
                        int iNoOfIntPoints = MIRITIA.Core.Maths.IntersectCircles(ParamFragment.firstPointInput.PointSelected.PointPosition, ParamFragment.RadiusValue, ParamFragment.secondPointInput.PointSelected.PointPosition, ParamFragment.RadiusValue, out Int1, out Int2);

                        // An intersection count below the looked-up minimum means no centre fits
                        // the entered radius, and the user is warned.
                        if (iNoOfIntPoints >= ResourceIds.GetInt(344797))
                        {
                            double ux;
                            double uy;
                            double h;
                            double dir;
                            double dist;

                            // When the circles meet in a single point, that point is the only
                            // possible centre and no length comparison is needed.
                            if (iNoOfIntPoints == ResourceIds.GetInt(344801))
                            {  // si è rilevato un punto unico
                                arcCenter = Int1;
                            }
                            else
                            {
                                // For two candidate centres, the arc from the first point to the
                                // second is measured around each one, in the direction set by the
                                // switch. The shorter arc wins. Example: with radius 10 and the
                                // points 10 apart, one centre gives a 60° arc of about 10.47 and
                                // the other a 300° arc of about 52.36, so the first centre is
                                // kept. If the lengths are equal, Int2 is chosen.
                                double Len1 = MIRITIA.Core.Maths.CalcArcLength(Int1.X, Int1.Y, ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, ParamFragment.secondPointInput.PointSelected.PointPosition.X, ParamFragment.secondPointInput.PointSelected.PointPosition.Y, ParamFragment.RadiusValue, ((MIRITIA.Components.UI.SwitchButtonBase)ParamFragment.switchInput.SwitchComponent).Checked);
                                double Len2 = MIRITIA.Core.Maths.CalcArcLength(Int2.X, Int2.Y, ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, ParamFragment.secondPointInput.PointSelected.PointPosition.X, ParamFragment.secondPointInput.PointSelected.PointPosition.Y, ParamFragment.RadiusValue, ((MIRITIA.Components.UI.SwitchButtonBase)ParamFragment.switchInput.SwitchComponent).Checked);

                                if (Len1 < Len2)
                                {
                                    arcCenter = Int1;
                                }
                                else
                                {
                                    arcCenter = Int2;
                                }
                            }

                            // The angles are measured from the chosen centre to the first point
                            // (start) and to the second point (end).
                            MIRITIA.Core.Maths.Versore(arcCenter.X, arcCenter.Y, ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, out ux, out uy, out h, out dir, out dist);
                            StartAngle = MIRITIA.Core.Maths.Versore2Ang(ux, uy);
                            MIRITIA.Core.Maths.Versore(arcCenter.X, arcCenter.Y, ParamFragment.secondPointInput.PointSelected.PointPosition.X, ParamFragment.secondPointInput.PointSelected.PointPosition.Y, out ux, out uy, out h, out dir, out dist);
                            EndAngle = MIRITIA.Core.Maths.Versore2Ang(ux, uy);
                            // Unlike the three-point mode, the direction and radius here come
                            // straight from the user's inputs rather than from the geometry.
                            arcClockwise = ((MIRITIA.Components.UI.SwitchButtonBase)ParamFragment.switchInput.SwitchComponent).Checked;
                            arcRadius = ParamFragment.RadiusValue;
                            // This length is recomputed with the same centre, radius and direction
                            // that picked the centre, so it equals the shorter of Len1 and Len2
                            // when there were two candidates.
                            ReferenceLength = MIRITIA.Core.Maths.CalcArcLength(arcCenter.X, arcCenter.Y, ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, ParamFragment.secondPointInput.PointSelected.PointPosition.X, ParamFragment.secondPointInput.PointSelected.PointPosition.Y, arcRadius, arcClockwise);
                            return result;
                        }
                        else
                        {
                            if (bTestInput)
                            {
                                MIRITIA.Messages.MessageWarningOK(this, FieldValues[ResourceIds.GetInt(344805)], FieldValues[ResourceIds.GetInt(344809)]);
                            }
                            result = (ResourceIds.GetInt(344813) != 0);
                            return result;
                        }
                    }
                }
            }
            else if (RifFragment.rgMenuItemIndex == ResourceIds.GetInt(344817))
            {
                // In entity mode only ReferenceLength is set, from the entity's own length, and
                // the arc fields keep the defaults set at the top.
                if (ReferenceEntity != null)
                {
                    ReferenceLength = ReferenceEntity.Length();
                }
                else
                {
                    if (bTestInput)
                    {
                        MIRITIA.Messages.MessageWarningOK(this, FieldValues[ResourceIds.GetInt(344825)], FieldValues[ResourceIds.GetInt(344829)]);
                    }
                    // With no reference entity the failure flag is stored, and the method exits
                    // through the common return below.
                    result = (ResourceIds.GetInt(344821) != 0);
                }
            }

            // This return is reached by entity mode, by an unmatched mode index, and by point
            // modes whose points are missing or lack XYZData.
            return result;
        }

        #endregion
    }
}
