/*
 * Feeds sensor readings to a bubble level, works out a station and distance for a measured X/Y
 * position against the chosen reference, and runs a small context menu and a CAD zoom for the same
 * activity. OnSensorChanged passes every event to m_BubblePos and may start bubble calibration on
 * the UI thread. ComputeResult picks a reference case from RifFragment.rgMenuItemIndex and the
 * points chosen in ParamFragment. It fills the shared fields CurrentPoint, DistanceValue and
 * IsInitialized, then hands the station to ResultFragment.BuildResults. Menu choices come back
 * through HandleMenuItemClick, and the IsPendingSave flag it sets decides whether OnSensorChanged
 * starts calibration.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Support.V4.View;
using Android.Hardware;

using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using Java.Lang;
using MIRITIA.Cad;
using MIRITIA.Core;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments;

using Surveying;

namespace XPAD.Cogo
{	
	public partial class COGO_InversaTPS : BaseTabFormActivity, IOnBarListener, ViewPager.IOnPageChangeListener, ISensorEventListener
	{

		#region "Eventos activity"

		/// <summary>
		/// ISensorEventListener requires this member, and accuracy changes are ignored here.
		/// </summary>
		public void OnAccuracyChanged(Sensor sensor, [GeneratedEnum] SensorStatus accuracy)
		{
		}

		/// <summary>
		/// Evento de detección de cambios en los sensores
		/// </summary>
		/// <param name="e">La información del evento</param>
		[MethodImpl(MethodImplOptions.Synchronized)]
		public virtual void OnSensorChanged(SensorEvent e)
		{
			// Calibration starts only while no save is pending and the survey configuration has
			// CheckEBubble set.
			if (!IsPendingSave)
			{
				if (SurveyContext.SurveyConfig.CheckEBubble)
				{
					// StartBubbleCalibration is posted to the UI thread instead of running inside
					// the sensor callback.
					RunOnUiThread(StartBubbleCalibration);
				}
			}
			// The bubble position gets every event, whether or not calibration was started above.
			m_BubblePos.SetSensorEventData(e);
		}

		#endregion

		#region "Requerimiento Station - Offset"

		/// <summary>
		/// Station and distance start from resource defaults and are overwritten by whichever case
		/// matches. If no case matches, for example because a needed point is not selected,
		/// BuildResults receives those defaults.
		/// </summary>
		internal void ComputeResult(double X, double Y, XDouble Yaw)
		{
            IsInitialized = (ResourceIds.GetInt(348314) != 0);
            // Clears the height so a value from an earlier call does not carry over into this
            // result.
            CurrentPoint.Z.Reset();

            double sta = ResourceIds.GetDouble(348318);
            DistanceValue = ResourceIds.GetDouble(348326);
            ProjectName = "";
			if (RifFragment.rgMenuItemIndex == 0 && ParamFragment.firstPointInput.PointSelected != null)
			{
				// In this case the distance is the plain 2D distance to the first point,
				// CurrentPoint becomes that point, and sta keeps its default.
				DistanceValue = Maths.Distance2D(X,Y, ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y);
				CurrentPoint = ParamFragment.firstPointInput.PointSelected.PointPosition;
				IsInitialized = (ResourceIds.GetInt(348334) != 0);
			}
			else if (RifFragment.rgMenuItemIndex == ResourceIds.GetInt(348338) && ParamFragment.firstPointInput.PointSelected != null && ParamFragment.secondPointInput.PointSelected != null)
			{
				// CurrentPoint's coordinates, sta and DistanceValue come back through out
				// parameters, worked out from the two chosen points and X, Y.
				Maths.XYZ2DistSq(ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, ParamFragment.firstPointInput.PointSelected.PointPosition.Z, ParamFragment.secondPointInput.PointSelected.PointPosition.X, ParamFragment.secondPointInput.PointSelected.PointPosition.Y, ParamFragment.secondPointInput.PointSelected.PointPosition.Z, X,Y, out CurrentPoint.X, out CurrentPoint.Y, out CurrentPoint.Z, out sta, out DistanceValue);
				IsInitialized = (ResourceIds.GetInt(348342) != 0);
			}
			else if (ParamFragment.firstPointInput.PointSelected != null && ParamFragment.secondPointInput.PointSelected != null
				&& (RifFragment.rgMenuItemIndex == ResourceIds.GetInt(348346) && ParamFragment.thirdPointInput.PointSelected != null || RifFragment.rgMenuItemIndex == ResourceIds.GetInt(348350)))
			{
				// Two candidate intersection points, whose heights are set from resource values
				// before the arc is intersected.
				XYZPoint IntTime = default(XYZPoint);
				IntTime.Z.Value = ResourceIds.GetDouble(348354);
				IntTime.Z.IsValue = (ResourceIds.GetInt(348362) != 0);
				XYZPoint IntTime2 = default(XYZPoint);
				IntTime2.Z.Value = ResourceIds.GetDouble(348366);
				IntTime2.Z.IsValue = (ResourceIds.GetInt(348374) != 0);
				int iInt;
				bool bIsInt;
				bool bIsInt2;
				// The returned iInt is checked against two resource values. Any other result
				// leaves IsInitialized as it was set on entry.
				iInt = Maths.IntersectSegmentArc(X, Y, arcCenter.X, arcCenter.Y, arcCenter.X, arcCenter.Y, arcRadius, StartAngle, EndAngle, arcClockwise, out IntTime.X, out IntTime.Y, out bIsInt, out IntTime2.X, out IntTime2.Y, out bIsInt2);
				if (iInt == ResourceIds.GetInt(348378))
				{
					CurrentPoint.X = IntTime.X;
					CurrentPoint.Y = IntTime.Y;
					IsInitialized = (ResourceIds.GetInt(348382) != 0);
				}
				else if (iInt == ResourceIds.GetInt(348386))
				{
					// Keeps the candidate nearer to (X, Y). With distances 3 and 7 the first is
					// used, and on a tie the second is used.
					if (Maths.Distance2D(X, Y, IntTime.X, IntTime.Y) < Maths.Distance2D(X, Y, IntTime2.X, IntTime2.Y))
					{
						CurrentPoint.X = IntTime.X;
						CurrentPoint.Y = IntTime.Y;
					}
					else
					{
						CurrentPoint.X = IntTime2.X;
						CurrentPoint.Y = IntTime2.Y;
					}
					IsInitialized = (ResourceIds.GetInt(348390) != 0);
				}
				// The station and height below are only worked out once an intersection was
				// accepted.
				if (IsInitialized)
				{
					// The station is the arc length from the first chosen point to CurrentPoint,
					// in the arc's direction.
					sta = Maths.CalcArcLength(arcCenter.X, arcCenter.Y, ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, CurrentPoint.X, CurrentPoint.Y, arcRadius, arcClockwise);
					// arcClockwise decides the sign: a point at 3 from the centre on an arc of
					// radius 5 gives 2 one way and -2 the other.
					if (arcClockwise)
					{
						DistanceValue = arcRadius - Maths.Distance2D(X, Y, arcCenter.X, arcCenter.Y);
					}
					else
					{
						DistanceValue = Maths.Distance2D(X, Y, arcCenter.X, arcCenter.Y) - arcRadius;
					}
					// Height is given only when both end points have one. Otherwise Z stays reset
					// from the start of the method.
					if (ParamFragment.firstPointInput.PointSelected.PointPosition.Z.IsValue && ParamFragment.secondPointInput.PointSelected.PointPosition.Z.IsValue)
					{
						// staAll is the arc length from the first to the second point. The two
						// heights are paired with a resource station and staAll, then evaluated at
						// sta.
						double staAll = Maths.CalcArcLength(arcCenter.X, arcCenter.Y, ParamFragment.firstPointInput.PointSelected.PointPosition.X, ParamFragment.firstPointInput.PointSelected.PointPosition.Y, ParamFragment.secondPointInput.PointSelected.PointPosition.X, ParamFragment.secondPointInput.PointSelected.PointPosition.Y, arcRadius, arcClockwise);
						CurrentPoint.Z.Value = Maths.Interpolate(ResourceIds.GetDouble(348394), ParamFragment.firstPointInput.PointSelected.PointPosition.Z.Value, staAll, ParamFragment.secondPointInput.PointSelected.PointPosition.Z.Value, sta);
						CurrentPoint.Z.IsValue = (ResourceIds.GetInt(348402) != 0);
					}
				}
			}
			else if (RifFragment.rgMenuItemIndex == ResourceIds.GetInt(348406))
			{
				double offset;
				// Here the measure's XYZ2StationOffset decides IsInitialized itself, and the
				// offset it returns is not used.
				IsInitialized = CurrentMeasure.XYZ2StationOffset(X, Y, out CurrentPoint.X, out CurrentPoint.Y, out CurrentPoint.Z, out sta, out DistanceValue, out offset);
			}
			// Runs in every case, even when IsInitialized is false.
			ResultFragment.BuildResults(X, Y, Yaw, sta);
		}
		private void ShowMenu(object sender, EventArgs e)
		{
			List<QuickAction> list = new List<QuickAction>();
			// The first action is offered only when SensorsMode equals the resource value. The
			// chosen index goes to HandleMenuItemClick.
			if ((int)SurveyContext.SurveyConfig.SensorsMode == ResourceIds.GetInt(348410))
			{
				list.Add(new QuickAction(ItemNames[ResourceIds.GetInt(348414)], (long)ResourceIds.GetInt(348418)));
			}
			list.Add(new QuickAction(ItemNames[ResourceIds.GetInt(348422)], (long)ResourceIds.GetInt(348426)));
			Dialogs.DialogMenuList(this, ItemNames[ResourceIds.GetInt(348430)], list, ResourceIds.GetInt(348434) != 0, ResourceIds.GetInt(348438) != 0, (int)Resources.GetDimension(ResourceIds.GetInt(348442)), HandleMenuItemClick);
		}
		private void HandleMenuItemClick(int index)
		{
			if (index == ResourceIds.GetInt(348446))
			{
				// Setting IsPendingSave also stops OnSensorChanged from starting bubble
				// calibration.
				IsPendingSave = (ResourceIds.GetInt(348450) != 0);
			}
			else if (index == ResourceIds.GetInt(348454))
			{
				// The sensors mode and the bubble view's visibility are changed together.
				SurveyContext.SurveyConfig.SensorsMode = (TCheckSensorsMode)ResourceIds.GetInt(348458);
				bubbleView.Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(348462);
			}
		}
		internal void ZoomToAll()
		{
			// A hidden CadView is left alone.
			if (CadView.Visibility == Android.Views.ViewStates.Visible)
			{
				CadView.ZoomAll(ResourceIds.GetInt(348466) != 0);
			}
		}

		#endregion

	}
}
