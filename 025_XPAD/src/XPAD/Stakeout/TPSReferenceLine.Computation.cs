/*
 * Computes where the instrument's current position lies relative to a reference element and shows
 * the result as arrows and a stakeout panel. The element is a drawn object, the straight segment
 * firstPoint–endPoint, or an arc around arcCenter. ComputeReferenceOffset fills shared fields:
 * northingDelta (distance along the element), easting (offset from it), referencePoint and
 * distanceCorrection (height difference). RefreshDisplay then reads those fields, and
 * InitializeReadings resets them. The remaining methods start instrument measurements, check the
 * telescope face, or open the manual-measure screen.
 */
using System;
using Android.App;
using Android.OS;
using Android.Content;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Hardware;
using MIRITIA;
using MIRITIA.Core;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using XPAD.TPS;
using Surveying;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.Stakeout
{
	public partial class TPSReferenceLine : BaseActivity,
		IOnBarListener,
		ISensorEventListener
	{
		/// <summary>
		/// Resets the shared reading fields to values read from ResourceIds and clears the panel
		/// and all three arrows, so stale offsets are not shown before the next computation.
		/// </summary>
		void InitializeReadings() {
			elevationDelta = ResourceIds.GetDouble(6976);
			lastHA.IsValue = ResourceIds.GetInt(6984) != 0;
			lastHA.Value = ResourceIds.GetDouble(6988);
			bearingValue.IsValue = ResourceIds.GetInt(6996) != 0;
			lastHA.Value = ResourceIds.GetDouble(7000);
			isEdmActive = ResourceIds.GetInt(7008) != 0;
			isLocked = ResourceIds.GetInt(7012) != 0;
			stakeoutPanel.ResetAll();
			directionArrow.Reset();
			secondArrow.Reset();
			thirdArrow.Reset();
		}
		/// <summary>
		/// The element kind is picked by comparing stakeoutType with values read from ResourceIds.
		/// When isEdmActive is false, only the starting values below and the grid-to-ground scaling
		/// at the end apply.
		/// </summary>
		void ComputeReferenceOffset() {
			// These starting values stay in place when no branch below overwrites them.
			northingDelta.Value = ResourceIds.GetDouble(7016);
			northingDelta.IsValue = ResourceIds.GetInt(7024) != 0;
			easting = ResourceIds.GetDouble(7028);
			drawPoint = ResourceIds.GetInt(7036) != 0;
			double remainder, lineLength, pointX, pointY, aux1, aux2;
			XDouble auxValue;
			bool firstOnArc, secondOnArc;
			XYZPoint firstIntersection = default(XYZPoint), secondIntersection = default(XYZPoint);
			if (isEdmActive) {
				if ((int)stakeoutType == ResourceIds.GetInt(7040)) {
					// XYZ2StationOffset writes the station into northingDelta.Value and the offset
					// into easting. Its return value sets both drawPoint and whether the station
					// is valid.
					drawPoint = objectDrawer.XYZ2StationOffset(currentPosition.X, currentPosition.Y, out referencePoint.X, out referencePoint.Y, out referencePoint.Z, out northingDelta.Value, out easting, out remainder);
					northingDelta.IsValue = drawPoint;
					lineLength = objectDrawer.Length();
					// Measuring from the far end reverses the station: a length of 100 and a
					// station of 30 give 70.
					if ((int)primaryDistanceReference == ResourceIds.GetInt(7044)) {
						northingDelta.Value = lineLength - northingDelta.Value;
					}
					// Only the height is kept from EvaluatePoint. The planar and auxiliary outputs
					// are discarded.
					if ((int)endReference == 0) {
						objectDrawer.EvaluatePoint(ResourceIds.GetDouble(7048), ResourceIds.GetDouble(7056), out pointX, out pointY, out referencePoint.Z, out aux1, out aux2, out auxValue);
					}
					else if ((int)endReference == ResourceIds.GetInt(7064)) {
						objectDrawer.EvaluatePoint(lineLength, ResourceIds.GetDouble(7068), out pointX, out pointY, out referencePoint.Z, out aux1, out aux2, out auxValue);
					}
				}
				else if ((int)stakeoutType == ResourceIds.GetInt(7076)) {
					drawPoint = ResourceIds.GetInt(7080) != 0;
					// Projects currentPosition onto the line firstPoint–endPoint. The foot point
					// goes into referencePoint, the station into northingDelta.Value and the
					// offset into easting.
					Maths.XYZ2DistSq(firstPoint.X, firstPoint.Y, firstPoint.Z, endPoint.X, endPoint.Y, endPoint.Z, currentPosition.X, currentPosition.Y, out referencePoint.X, out referencePoint.Y, out referencePoint.Z, out northingDelta.Value, out easting);
					northingDelta.IsValue = ResourceIds.GetInt(7084) != 0;
					if ((int)primaryDistanceReference == ResourceIds.GetInt(7088)) {
						northingDelta.Value = Maths.Distance2D(firstPoint.X, firstPoint.Y, endPoint.X, endPoint.Y) - northingDelta.Value;
					}
					// The reference height is copied from the chosen end point, not interpolated
					// along the segment.
					if ((int)endReference == 0) {
						referencePoint.Z = firstPoint.Z;
					}
					else if ((int)endReference == ResourceIds.GetInt(7092)) {
						referencePoint.Z = endPoint.Z;
					}
				}
				else if ((int)stakeoutType == ResourceIds.GetInt(7096)) {
					// IntersectSegmentArc returns only planar coordinates, so the intersection
					// heights are set here beforehand.
					firstIntersection.Z.Value = ResourceIds.GetDouble(7100);
					firstIntersection.Z.IsValue = ResourceIds.GetInt(7108) != 0;
					secondIntersection.Z.Value = ResourceIds.GetDouble(7112);
					secondIntersection.Z.IsValue = ResourceIds.GetInt(7120) != 0;
					// The returned intersection count selects a case below. Any other count leaves
					// referencePoint and drawPoint unchanged.
					int intersections = Maths.IntersectSegmentArc(currentPosition.X, currentPosition.Y, arcCenter.X, arcCenter.Y, arcCenter.X, arcCenter.Y, arcRadius, arcStartAngle, arcEndAngle, isClockwiseArc, out firstIntersection.X, out firstIntersection.Y, out firstOnArc, out secondIntersection.X, out secondIntersection.Y, out secondOnArc);
					if (intersections == ResourceIds.GetInt(7124)) {
						referencePoint.X = firstIntersection.X;
						referencePoint.Y = firstIntersection.Y;
						drawPoint = ResourceIds.GetInt(7128) != 0;
					}
					else if (intersections == ResourceIds.GetInt(7132)) {
						// With two intersections, the one nearer to currentPosition is used. When
						// the distances are equal, the second one wins.
						if (Maths.Distance2D(currentPosition.X, currentPosition.Y, firstIntersection.X, firstIntersection.Y) < Maths.Distance2D(currentPosition.X, currentPosition.Y, secondIntersection.X, secondIntersection.Y)) {
							referencePoint.X = firstIntersection.X;
							referencePoint.Y = firstIntersection.Y;
						}
						else {
							referencePoint.X = secondIntersection.X;
							referencePoint.Y = secondIntersection.Y;
						}
						drawPoint = ResourceIds.GetInt(7136) != 0;
					}
					if (drawPoint) {
						// The station is the arc length from firstPoint to the chosen reference
						// point, following isClockwiseArc.
						northingDelta.Value = Maths.CalcArcLength(arcCenter.X, arcCenter.Y, firstPoint.X, firstPoint.Y, referencePoint.X, referencePoint.Y, arcRadius, isClockwiseArc);
						northingDelta.IsValue = ResourceIds.GetInt(7140) != 0;
						// The sign of the offset depends on the turning direction. With radius 50
						// and the position 52 from the centre, clockwise gives -2 and
						// counterclockwise gives +2.
						if (isClockwiseArc) {
							easting = arcRadius - Maths.Distance2D(currentPosition.X, currentPosition.Y, arcCenter.X, arcCenter.Y);
						}
						else {
							easting = Maths.Distance2D(currentPosition.X, currentPosition.Y, arcCenter.X, arcCenter.Y) - arcRadius;
						}
						double arcLength = Maths.CalcArcLength(arcCenter.X, arcCenter.Y, firstPoint.X, firstPoint.Y, endPoint.X, endPoint.Y, arcRadius, isClockwiseArc);
						if (firstPoint.Z.IsValue && endPoint.Z.IsValue) {
							// Runs only when both end heights are known. It passes the station,
							// the full arc length and the two end heights to Maths.Interpolate.
							referencePoint.Z.Value = Maths.Interpolate(ResourceIds.GetDouble(7144), firstPoint.Z.Value, arcLength, endPoint.Z.Value, northingDelta.Value);
							referencePoint.Z.IsValue = ResourceIds.GetInt(7152) != 0;
						}
						// Reverses the station against the full arc length, as in the other
						// element kinds.
						if ((int)primaryDistanceReference == ResourceIds.GetInt(7156)) {
							northingDelta.Value = arcLength - northingDelta.Value;
						}
						// When endReference matches either case, the height interpolated above is
						// overwritten.
						if ((int)endReference == 0) {
							referencePoint.Z = firstPoint.Z;
						}
						else if ((int)endReference == ResourceIds.GetInt(7160)) {
							referencePoint.Z = endPoint.Z;
						}
					}
				}

				// The height difference is current minus reference, for example 12.40 − 11.90 =
				// 0.50. When drawPoint is false, distanceCorrection keeps its earlier value.
				if (drawPoint) {
					if (referencePoint.Z.IsValue && currentPosition.Z.IsValue) {
						distanceCorrection.IsValue = ResourceIds.GetInt(7164) != 0;
						distanceCorrection.Value = currentPosition.Z.Value - referencePoint.Z.Value;
					}
					else {
						distanceCorrection.IsValue = ResourceIds.GetInt(7168) != 0;
						distanceCorrection.Value = ResourceIds.GetDouble(7172);
					}
				}
			}

			// Runs after every branch, including when isEdmActive is false.
			northingDelta.Value = AppState.SurveySettings2.GridToGround(northingDelta.Value);
			easting = AppState.SurveySettings2.GridToGround(easting);
		}
		/// <summary>
		/// Shows the values left by ComputeReferenceOffset and does nothing when isEdmActive is
		/// false. resetPanel clears the stakeout panel first.
		/// </summary>
		void RefreshDisplay(bool resetPanel) {
			if (isEdmActive) {
				if (isLocked) {
					// isLocked is cleared here, so the secondary view is refreshed only once until
					// isLocked is set again.
					isLocked = ResourceIds.GetInt(7180) != 0;
					UpdateSecondaryReferenceView();
				}

				if (resetPanel) {
					stakeoutPanel.ResetAll();
				}

				// On a phone in portrait, an invalid station only blanks the distance text.
				// Tablets and landscape layouts switch the visibility of all four labels instead.
				if (!Utils.IsTablet(this) && !Utils.IsLandscape(this)) {
					if (!northingDelta.IsValue) {
						distanceLabel.Text = "";
					}
				}
				else {
					if (northingDelta.IsValue) {
						distanceLabel.Visibility = (ViewStates) ResourceIds.GetInt(7184);
						heightLabel.Visibility = (ViewStates) ResourceIds.GetInt(7188);
						bearingLabel.Visibility = (ViewStates) ResourceIds.GetInt(7192);
						fourthLabel.Visibility = (ViewStates) ResourceIds.GetInt(7196);
					}
					else {
						distanceLabel.Visibility = (ViewStates) ResourceIds.GetInt(7200);
						heightLabel.Visibility = (ViewStates) ResourceIds.GetInt(7204);
						bearingLabel.Visibility = (ViewStates) ResourceIds.GetInt(7208);
						fourthLabel.Visibility = (ViewStates) ResourceIds.GetInt(7212);

						bearingLabel.Text = "";
						fourthLabel.Text = "";
					}
				}

				// The panel is updated only when stakeoutMode matches the last value compared in
				// this condition.
				if ((int)stakeoutMode != ResourceIds.GetInt(7216) && (int)stakeoutMode != ResourceIds.GetInt(7220) && (int)stakeoutMode == ResourceIds.GetInt(7224)) {

					string lateral;
					// The lateral label follows the sign of easting, with DistanceTolerance as a
					// dead band. Inside ±tolerance the third label is used.
					if (easting < - AppState.SurveySettings2.DistanceTolerance) {
						lateral = labelTexts[ResourceIds.GetInt(7228)];
					}
					else if (easting > AppState.SurveySettings2.DistanceTolerance) {
						lateral = labelTexts[ResourceIds.GetInt(7232)];
					}
					else {
						lateral = labelTexts[ResourceIds.GetInt(7236)];
					}

					double absOffset = System.Math.Abs(easting);
					// When |easting| leaves the band between two multiples of the current
					// ExternalLimit, the panel scale is reset to a multiple of |easting|.
					if (absOffset <= stakeoutPanel.ExternalLimit * ResourceIds.GetDouble(7240) || absOffset >= stakeoutPanel.ExternalLimit * ResourceIds.GetDouble(7248)) {
						stakeoutPanel.ExternalLimit = absOffset * ResourceIds.GetDouble(7256);
					}

					stakeoutPanel.SetPosition(ResourceIds.GetDouble(7264), ResourceIds.GetDouble(7272), easting, easting, ResourceIds.GetDouble(7280), AppState.Formatting.FormatName(easting), lateral, ResourceIds.GetInt(7288) != 0);
				}

				// The arrow gets the magnitude of the station, while its text keeps the sign.
				directionArrow.SetValue(System.Math.Abs(northingDelta.Value), AppState.Formatting.FormatDistance(northingDelta.Value));
				secondArrow.SetValue(easting, AppState.Formatting.FormatName(easting));
				if (distanceCorrection.IsValue) {
					thirdArrow.SetValue(distanceCorrection.Value, AppState.Formatting.FormatHeight(distanceCorrection.Value));
				}
				else {
					thirdArrow.Reset();
				}
			}
		}
		/// <summary>
		/// Clears the arrows and easting. While the CAD view is visible, it hides the position
		/// there and returns early, so the panel is reset only when the CAD view is absent or
		/// hidden.
		/// </summary>
		void ClearDisplay() {
			directionArrow.Reset();
			secondArrow.Reset();
			thirdArrow.Reset();

			easting = ResourceIds.GetDouble(7292);
			if (cadView != null) {
				if (cadView.Visibility == ViewStates.Visible) {
					cadView.HideCurrentPosition(ResourceIds.GetInt(7300) != 0);
					return;
				}
			}
			if (stakeoutPanel != null) {
				if (stakeoutPanel.Visibility == ViewStates.Visible) {
					stakeoutPanel.ResetAll();

				}
			}
		}
		/// <summary>
		/// Sends the enabled flags and current readings to TPSManualMeasure as intent extras keyed
		/// by StringTable strings. Only sd.Value is passed, not whether it is valid. The result
		/// comes back through the activity result.
		/// </summary>
		void StartManualMeasure(bool hzEnabled, bool vEnabled, bool sdEnabled, double hz, double v, XDouble sd) {
			Intent intent = new Intent(this, typeof(TPSManualMeasure));
			intent.PutExtra(StringTable.GetString2(1450), hzEnabled);
			intent.PutExtra(StringTable.GetString2(1466), vEnabled);
			intent.PutExtra(StringTable.GetString2(1482), sdEnabled);
			intent.PutExtra(StringTable.GetString2(1459), hz);
			intent.PutExtra(StringTable.GetString2(1475), v);
			intent.PutExtra(StringTable.GetString2(1491), sd.Value);
			StartActivityForResult(intent, ResourceIds.GetInt(7304));
		}
		/// <summary>
		/// A press while measuring stops the measurement. Otherwise a new measurement starts only
		/// when CheckFace accepts the face.
		/// </summary>
		void HandleMeasureRequest() {
			if (instrument.IsMeasuring) {
				StopMeasurement();
				if ((int)instrument.TPSProfile.TPSSettings.EDMMode == ResourceIds.GetInt(7308)) {
					return;
				}
			}
			else if (CheckFace(ResourceIds.GetInt(7312))) {
				RunMeasurement(ResourceIds.GetInt(7316) != 0);
			}
		}
		/// <summary>
		/// Returns one ResourceIds flag when the instrument is on the requested face. Otherwise it
		/// shows one of two warnings, chosen by the requested face, and returns another flag.
		/// </summary>
		bool CheckFace(int actualFace) {
			if (instrument.GetCurrentFace() == actualFace) {
				return ResourceIds.GetInt(7320) != 0;
			}
			else if (actualFace == ResourceIds.GetInt(7324)) {
				MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, labelTexts[ResourceIds.GetInt(7328)]);
				return ResourceIds.GetInt(7332) != 0;
			}
			else {
				MIRITIA.Messages.MessageWarningOK(this, MainActivity.APP_NAME, labelTexts[ResourceIds.GetInt(7336)]);
				return ResourceIds.GetInt(7340) != 0;
			}
		}
		/// <summary>
		/// Runs a MeasureTask in the background with an argument array whose size and index come
		/// from ResourceIds. The returned task is not kept.
		/// </summary>
		void OnButtonClick(object sender, EventArgs e) {
			MeasureTask task = new MeasureTask(this);
			Java.Lang.Object[] args = new Java.Lang.Object[ResourceIds.GetInt(7344)];
			args[ResourceIds.GetInt(7348)] = "";
			AsyncTask started = task.Execute(args);
		}
	}
}
