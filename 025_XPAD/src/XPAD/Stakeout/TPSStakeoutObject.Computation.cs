/*
 * Computes the stakeout target for the current measured position, OffsetPoint, and writes the
 * result into fields that the rest of the activity reads: StakeoutPoint, the values in LeftSlope
 * and StartChainage, the two tolerance components and the height difference in RightSlope. It
 * first loads default values from ResourceIds into many of these outputs. Only in slope mode does
 * it then project OffsetPoint onto a selected entity, a TargetPoint–PreviousPoint line, an arc or
 * RoadAxis, chosen by stakeoutType. Some stakeoutMode values then move the target onto or beside
 * LeftEdgePoint. The result is split into components against a reference taken from survey
 * settings, three distances are passed through GridToGround, and IsRecording is returned as the
 * success flag.
 */
using System;
using System.Timers;
using Android.Runtime;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Locations;
using Android.Text;
using Android.Views;
using Android.Hardware;
using Android.Media;
using Android.Widget;
using Android.OS;
using Android.Provider;
using MIRITIA.Core;
using static MIRITIA.Core.Maths;
using MIRITIA.Cad;
using MIRITIA.Update;
using MIRITIA.Monitor;
using MIRITIA.GMaps;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using Ionic.Zip;
using Newtonsoft.Json;
using PubNubMessaging.Core;
using XPAD.TPS;
using Android.Content.Res;
using Android.Util;
using Surveying;
using Object = Java.Lang.Object;

namespace XPAD.Stakeout
{
	public partial class TPSStakeoutObject : BaseActivity, IOnBarListener, ISensorEventListener
	{
		private bool ComputeStakeoutPoint()
		{
			// These defaults are reloaded on every call, so any output that a branch below does
			// not write holds these values rather than those left over from the previous call.
			this.StartChainage = ResourceIds.GetDouble( 306753 ) ;
			this.DistanceTolerance = ResourceIds.GetDouble( 306761 ) ;
			this.HeightTolerance = ResourceIds.GetDouble( 306769 ) ;
			this.LeftSlope.Value = ResourceIds.GetDouble( 306777 ) ;
			this.LeftSlope.IsValue = ResourceIds.GetInt( 306785 ) != 0 ;
			this.SlopeRatio = ResourceIds.GetDouble( 306789 ) ;
			this.IsRecording = ResourceIds.GetInt( 306797 ) != 0 ;
			this.slopeValue.IsValue = ResourceIds.GetInt( 306801 ) != 0 ;
			this.slopeValue.Value = ResourceIds.GetDouble( 306805 ) ;
			this.CrossSlope.IsValue = ResourceIds.GetInt( 306813 ) != 0 ;
			this.CrossSlope.Value = ResourceIds.GetDouble( 306817 ) ;
			this.MinOffset = ResourceIds.GetDouble( 306825 ) ;
			this.MaxOffset = ResourceIds.GetDouble( 306833 ) ;
			this.ToleranceBand = ResourceIds.GetDouble( 306841 ) ;

			XDouble dz;
			double distsq;
			bool f;
			bool g;

			XYZPoint p1 = new XYZPoint() ;
			XYZPoint p2 = new XYZPoint() ;

			int ret;
			double distongroundsegment;

			XYPoint tpoint;

			double elevation, heightdiff, planardist, slope, profileadjustment, x, y, z, d;
			double a = 0;
			double b = 0;

			if ( this.IsSlopeMode )
			{
				// dz is set only in the road-axis branch, when a new cross section is extracted.
				// SlopeOffset further down is computed only in that case and is reset otherwise.
				dz = new XDouble();
				if ( (int)this.stakeoutType == ResourceIds.GetInt( 306849 ) )
				{
					if ( this.selectedEntity != null )
					{
						// IsRecording changes here only when a selectedEntity exists; otherwise
						// it keeps the default set above.
						this.IsRecording = this.selectedEntity.XYZ2StationOffset( this.OffsetPoint.X, this.OffsetPoint.Y, out this.StakeoutPoint.X, out this.StakeoutPoint.Y, out this.StakeoutPoint.Z, out this.LeftSlope.Value, out this.StartChainage, out distsq ) ;
					}
					// The LeftSlope value is marked valid exactly when the projection succeeded.
					// With no selectedEntity, this copies the default IsRecording.
					this.LeftSlope.IsValue = this.IsRecording;
				}
				else if ( (int)this.stakeoutType == ResourceIds.GetInt( 306853 ) )
				{
					this.IsRecording = ResourceIds.GetInt( 306857 ) != 0 ;
					// Projects OffsetPoint onto the line through TargetPoint and PreviousPoint.
					// The foot point goes into StakeoutPoint, and the last two outputs go into
					// LeftSlope.Value and StartChainage.
					Maths.XYZ2DistSq( this.TargetPoint.X, this.TargetPoint.Y, this.TargetPoint.Z, this.PreviousPoint.X, this.PreviousPoint.Y, this.PreviousPoint.Z, this.OffsetPoint.X, this.OffsetPoint.Y, out this.StakeoutPoint.X, out this.StakeoutPoint.Y, out this.StakeoutPoint.Z, out this.LeftSlope.Value, out this.StartChainage ) ;
					this.LeftSlope.IsValue = ResourceIds.GetInt( 306861 ) != 0 ;
				}
				else if ( (int)this.stakeoutType == ResourceIds.GetInt( 306865 ) )
				{
					p1.Z.Value = ResourceIds.GetDouble( 306869 ) ;
					p1.Z.IsValue = ResourceIds.GetInt( 306877 ) != 0 ;
					p2.Z.Value = ResourceIds.GetDouble( 306881 ) ;
					p2.Z.IsValue = ResourceIds.GetInt( 306889 ) != 0 ;
					// ret is checked against two values from ResourceIds. With one of them, only
					// p1 is used. With the other, the candidate nearer to OffsetPoint is kept. Any
					// other ret leaves IsRecording at its default.
					ret = Maths.IntersectSegmentArc( this.OffsetPoint.X, this.OffsetPoint.Y, this.NextPoint.X, this.NextPoint.Y, this.NextPoint.X, this.NextPoint.Y, this.Northing, this.Easting, this.TargetElevation, this.IsPaused, out p1.X, out p1.Y, out f, out p2.X, out p2.Y, out g ) ;
					if ( ret == ResourceIds.GetInt( 306893 ) )
					{
						this.StakeoutPoint.X = p1.X;
						this.StakeoutPoint.Y = p1.Y ;
						this.IsRecording = ResourceIds.GetInt( 306897 ) != 0 ;
					}
					else if ( ret == ResourceIds.GetInt( 306901 ) )
					{
						if ( Maths.Distance2D( this.OffsetPoint.X, this.OffsetPoint.Y, p1.X, p1.Y ) < Maths.Distance2D( this.OffsetPoint.X, this.OffsetPoint.Y, p2.X, p2.Y ) )
						{
							this.StakeoutPoint.X = p1.X;
							this.StakeoutPoint.Y = p1.Y;
						}
						else
						{
							this.StakeoutPoint.X = p2.X;
							this.StakeoutPoint.Y = p2.Y;
						}
						this.IsRecording = ResourceIds.GetInt( 306905 ) != 0 ;
					}

					if ( this.IsRecording )
					{
						// The arc length from TargetPoint to the chosen point goes into
						// LeftSlope.Value. Northing and IsPaused are passed here as they were to
						// the intersection.
						this.LeftSlope.Value = Maths.CalcArcLength( this.NextPoint.X, this.NextPoint.Y, this.TargetPoint.X, this.TargetPoint.Y, this.StakeoutPoint.X, this.StakeoutPoint.Y, this.Northing, this.IsPaused ) ;
						this.LeftSlope.IsValue = ResourceIds.GetInt( 306909 ) != 0 ;
						if ( this.IsPaused )
						{
							// The sign depends on IsPaused. With Northing 20 and a distance of 23
							// from NextPoint, StartChainage is -3 when IsPaused and 3 otherwise.
							this.StartChainage = this.Northing - Maths.Distance2D( this.OffsetPoint.X, this.OffsetPoint.Y, this.NextPoint.X, this.NextPoint.Y ) ;
						}
						else
						{
							this.StartChainage = Maths.Distance2D( this.OffsetPoint.X, this.OffsetPoint.Y, this.NextPoint.X, this.NextPoint.Y ) - this.Northing ;
						}

						if ( ( this.TargetPoint.Z.IsValue ) && ( this.PreviousPoint.Z.IsValue ) )
						{
							// The Z value is interpolated along the arc between TargetPoint and
							// PreviousPoint, evaluated at LeftSlope.Value. This happens only when
							// both end points carry a Z value.
							distongroundsegment = Maths.CalcArcLength( this.NextPoint.X, this.NextPoint.Y, this.TargetPoint.X, this.TargetPoint.Y, this.PreviousPoint.X, this.PreviousPoint.Y, this.Northing, this.IsPaused ) ;
							this.StakeoutPoint.Z.Value = Maths.Interpolate( ResourceIds.GetDouble( 306913 ), this.TargetPoint.Z.Value, distongroundsegment, this.PreviousPoint.Z.Value, this.LeftSlope.Value ) ;
							this.StakeoutPoint.Z.IsValue = ResourceIds.GetInt( 306921 ) != 0 ;
						}
					}
				}
				else if ( (int)this.stakeoutType == ResourceIds.GetInt( 306925 ) )
				{
					// Projects OffsetPoint onto the road axis. tpoint is the point on the axis and
					// becomes the horizontal stakeout position. HorizontalElement receives the
					// element that was hit.
					if ( this.RoadAxis.Position2StationOffset( new XYPoint( this.OffsetPoint.X, this.OffsetPoint.Y ), out this.LeftSlope.Value, out this.StartChainage, out tpoint, out this.HorizontalElement ) )
					{
						this.IsRecording = ResourceIds.GetInt( 306929 ) != 0 ;
						this.StakeoutPoint.X = tpoint.X;
						this.StakeoutPoint.Y = tpoint.Y;
						this.StakeoutPoint.Z.Value = ResourceIds.GetDouble( 306933 ) ;
						this.StakeoutPoint.Z.IsValue = ResourceIds.GetInt( 306941 ) != 0 ;
						this.LeftSlope.IsValue = this.IsRecording;
						// The cached StartSection is reused unless none exists or the station has
						// moved by at least a threshold from ResourceIds. Only then is the
						// elevation looked up and a new cross section extracted.
						if ( ( this.StartSection == null ) || ( Math.Abs( this.StartSection.Station - this.LeftSlope.Value ) >= ResourceIds.GetDouble( 306945 ) ) )
						{
							if ( this.RoadAxis.Station2Elevation( this.LeftSlope.Value, out elevation, out this.VerticalElement ) )
							{
								this.StartSection = this.RoadAxis.ExtractXSection( this.LeftSlope.Value, new XDouble( elevation, ResourceIds.GetInt( 306953 ) != 0 ) );
								dz.IsValue = ResourceIds.GetInt( 306957 ) != 0 ;
								dz.Value = elevation;
							}
							else
							{
								this.StartSection = null;
							}

							// The CAD view is regenerated only when a new section was handled and
							// stakeoutStatus matches a value from ResourceIds.
							if ( (int)this.stakeoutStatus == ResourceIds.GetInt( 306961 ) )
							{
								this.cadView.Regen();
							}
						}
					}
					else
					{
						this.IsRecording = ResourceIds.GetInt( 306965 ) != 0 ;
						this.LeftSlope.IsValue = ResourceIds.GetInt( 306969 ) != 0 ;
						this.StartSection = null;
					}
				}
				// These two are read before the mode branches below replace StakeoutPoint and
				// StartChainage. After this point, SlopeRatio keeps the value from the projection.
				this.CrossSlope = this.StakeoutPoint.Z ;
				this.SlopeRatio = this.StartChainage;
				// In these two modes, the target becomes LeftEdgePoint and IsRecording is set from
				// ResourceIds, whatever the projection returned.
				if ( ( (int)this.stakeoutMode == ResourceIds.GetInt( 306973 ) ) || ( (int)this.stakeoutMode == ResourceIds.GetInt( 306977 ) ) )
				{
					this.IsRecording = ResourceIds.GetInt( 306981 ) != 0 ;
					this.StakeoutPoint = this.LeftEdgePoint;
					this.StartChainage = Maths.Distance2D( this.OffsetPoint.X, this.OffsetPoint.Y, this.StakeoutPoint.X, this.StakeoutPoint.Y );
				}
				else if ( this.IsRecording )
				{
					if ( ( (int)this.stakeoutMode == ResourceIds.GetInt( 306985 ) ) || ( (int)this.stakeoutMode == ResourceIds.GetInt( 306989 ) ) )
					{
						// heightdiff is the measured height above the design height raised by
						// targetY. For example, Z 12.0, design 10.0 and targetY 0.5 give 1.5.
						heightdiff = this.OffsetPoint.Z.Value - ( this.StakeoutPoint.Z.Value + this.targetY );
						if ( this.IsAxisLocked )
						{
							if ( this.SlopeRatio > ResourceIds.GetDouble( 306993 ) )
							{
								// planardist is the horizontal distance less the absolute value of
								// targetX. For example, 5.0 and targetX -1.0 give 4.0, so
								// slopeValue below becomes 0.375.
								planardist = Maths.Distance2D( this.StakeoutPoint.X, this.StakeoutPoint.Y, this.OffsetPoint.X, this.OffsetPoint.Y ) - Math.Abs( this.targetX );
							}
							else
							{
								planardist = ResourceIds.GetDouble( 307001 );
							}
						}
						else if ( this.SlopeRatio < ResourceIds.GetDouble( 307009 ) )
						{
							planardist = Maths.Distance2D( this.StakeoutPoint.X, this.StakeoutPoint.Y, this.OffsetPoint.X, this.OffsetPoint.Y ) - Math.Abs( this.targetX );
						}
						else
						{
							planardist = ResourceIds.GetDouble( 307017 );
						}
						if ( planardist > ResourceIds.GetDouble( 307025 ) )
						{
							this.slopeValue.IsValue = ResourceIds.GetInt( 307033 ) != 0 ;
							this.slopeValue.Value = heightdiff / planardist;
							// The design slope is chosen by comparing slopeValue with a threshold
							// from ResourceIds: StationStart at or above it, arrowSpreadY below
							// it.
							if ( this.slopeValue.Value >= ResourceIds.GetDouble( 307037 ) )
							{
								slope = this.StationStart;
							}
							else
							{
								slope = this.arrowSpreadY;
							}
							// With slope 0.5, planardist 4.0 and heightdiff 1.5, MinOffset is 0.5
							// and MaxOffset is 1.0. ToleranceBand is then sin(atan2(0.5, 1.0)) ×
							// 1.0 ≈ 0.447, carrying the sign of MinOffset.
							this.MinOffset = slope * planardist - heightdiff;
							if ( slope != 0 )
							{
								this.MaxOffset = this.MinOffset / Math.Abs( slope );
								this.ToleranceBand = Math.Sin( Math.Atan2( this.MinOffset, this.MaxOffset ) ) * this.MaxOffset * Math.Sign( this.MinOffset );
							}
							else
							{
								// A flat design slope has no horizontal crossing, so MaxOffset keeps
								// its default and the vertical distance is the perpendicular one.
								this.ToleranceBand = this.MinOffset;
							}
							if ( this.slopeValue.Value < ResourceIds.GetDouble( 307045 ) )
							{
								this.MaxOffset = -this.MaxOffset;
							}
							// PitchAngle uses the current StartChainage, while SlopeRatio keeps
							// the pre-branch value.
							this.PitchAngle = this.StartChainage - this.targetX;
							this.RollAngle = Math.Abs( heightdiff );
							if ( dz.IsValue )
							{
								this.SlopeOffset.IsValue = ResourceIds.GetInt( 307053 ) != 0 ;
								this.SlopeOffset.Value = this.OffsetPoint.Z.Value - dz.Value;
							}
							else
							{
								this.SlopeOffset.Reset();
							}
							this.TargetArrow.m_imgState.Visibility = (ViewStates)ResourceIds.GetInt( 307057 ) ;
							this.TargetArrow.m_image.Visibility = (ViewStates)ResourceIds.GetInt( 307061 ) ;
							this.TargetArrow.m_label.Visibility = (ViewStates)ResourceIds.GetInt( 307065 ) ;
							this.TargetArrow.Enabled = ResourceIds.GetInt( 307069 ) != 0 ;
						}
						else
						{
							this.UpdateArrowVisibility();
						}
						// profileadjustment is the height gap to LeftEdgePoint divided by the
						// absolute value of the slope. For example, gap 2.0 and StationStart 0.5
						// give 4.0. A slope that is near zero falls back to a value from
						// ResourceIds.
						if ( this.OffsetPoint.Z.Value > this.LeftEdgePoint.Z.Value )
						{
							if ( !Maths.IsZero( this.StationStart, ResourceIds.GetDouble( 307073 ) ) )
							{
								profileadjustment = Math.Abs( ( this.LeftEdgePoint.Z.Value - this.OffsetPoint.Z.Value ) / Math.Abs( this.StationStart ) ) ;
							}
							else
							{
								profileadjustment = ResourceIds.GetDouble( 307081 ) ;
							}
						}
						else if ( !Maths.IsZero( this.arrowSpreadY, ResourceIds.GetDouble( 307089 ) ) )
						{
							profileadjustment = Math.Abs( ( this.LeftEdgePoint.Z.Value - this.OffsetPoint.Z.Value ) / Math.Abs( this.arrowSpreadY ) ) ;
						}
						else
						{
							profileadjustment = ResourceIds.GetDouble( 307097 ) ;
						}
						// The x and y outputs taken from RightEdgePoint and CenterPoint are scaled
						// by profileadjustment and added to LeftEdgePoint. The planardist output
						// is not read afterwards.
						Maths.Versore( this.RightEdgePoint, this.CenterPoint, out x, out y, out z, out d, out planardist ) ;
						this.StakeoutPoint.X = this.LeftEdgePoint.X + x * profileadjustment;
						this.StakeoutPoint.Y = this.LeftEdgePoint.Y + y * profileadjustment;
						this.StakeoutPoint.Z = this.OffsetPoint.Z ;
						this.IsRecording = ResourceIds.GetInt( 307105 ) != 0 ;
						this.StartChainage = Maths.Distance2D( this.OffsetPoint.X, this.OffsetPoint.Y, this.StakeoutPoint.X, this.StakeoutPoint.Y );
					}
				}
				if ( this.IsRecording )
				{
					// With the first reference setting, the components are plain coordinate
					// differences. Otherwise XY2DistSq resolves them against TopoPoint when that
					// setting is chosen and TopoPoint is set, and against the station position in
					// every other case. a and b are discarded.
					if ( (int)AppState.SurveySettings2.ReferenceTPS == ResourceIds.GetInt( 307109 ) )
					{
						this.DistanceTolerance = this.StakeoutPoint.Y - this.OffsetPoint.Y;
						this.HeightTolerance = this.StakeoutPoint.X - this.OffsetPoint.X;
					}
					else if ( ( (int)AppState.SurveySettings2.ReferenceTPS == ResourceIds.GetInt( 307113 ) ) && ( this.TopoPoint != null ) )
					{
						Maths.XY2DistSq( this.OffsetPoint.X, this.OffsetPoint.Y, this.TopoPoint.PointPosition.X, this.TopoPoint.PointPosition.Y, this.StakeoutPoint.X, this.StakeoutPoint.Y, out a, out b, out this.DistanceTolerance, out this.HeightTolerance ) ;
					}
					else
					{
						Maths.XY2DistSq( this.OffsetPoint.X, this.OffsetPoint.Y, AppState.StationSetup.StationPos.X, AppState.StationSetup.StationPos.Y, this.StakeoutPoint.X, this.StakeoutPoint.Y, out a, out b, out this.DistanceTolerance, out this.HeightTolerance ) ;
					}
					// With a reference surface, RightSlope is the surface elevation minus the
					// measured Z. It falls back to the design Z difference when the surface gives
					// no value.
					if ( AppState.SurveySettings2.IsReferenceSurface )
					{
						XDouble z1;
						AppState.SurveySettings2.CalcElevationFromReferenceSurface( this.OffsetPoint, out z1 );
						if ( ( this.OffsetPoint.Z.IsValue ) && ( z1.IsValue ) )
						{
							this.RightSlope.IsValue = ResourceIds.GetInt( 307117 ) != 0 ;
							this.RightSlope.Value = z1.Value - this.OffsetPoint.Z.Value;
						}
						else if ( ( this.StakeoutPoint.Z.IsValue ) && ( this.OffsetPoint.Z.IsValue ) )
						{
							this.RightSlope.IsValue = ResourceIds.GetInt( 307121 ) != 0 ;
							this.RightSlope.Value = this.StakeoutPoint.Z.Value - this.OffsetPoint.Z.Value;
						}
						else
						{
							this.RightSlope.IsValue = ResourceIds.GetInt( 307125 ) != 0 ;
							this.RightSlope.Value = ResourceIds.GetDouble( 307129 ) ;
						}
					}
					else if ( ( this.StakeoutPoint.Z.IsValue ) && ( this.OffsetPoint.Z.IsValue ) )
					{
						this.RightSlope.IsValue = ResourceIds.GetInt( 307137 ) != 0 ;
						this.RightSlope.Value = this.StakeoutPoint.Z.Value - this.OffsetPoint.Z.Value;
					}
					else
					{
						this.RightSlope.IsValue = ResourceIds.GetInt( 307141 ) != 0 ;
						this.RightSlope.Value = ResourceIds.GetDouble( 307145 ) ;
					}
				}
			}

			// The conversion runs in every mode, including when slope mode is off and these fields
			// hold only the defaults loaded above.
			this.LeftSlope.Value = AppState.SurveySettings2.GridToGround( this.LeftSlope.Value ) ;
			this.SlopeRatio = AppState.SurveySettings2.GridToGround( this.SlopeRatio );
			this.StartChainage = AppState.SurveySettings2.GridToGround( this.StartChainage );

			return this.IsRecording ;
		}
	}
}
