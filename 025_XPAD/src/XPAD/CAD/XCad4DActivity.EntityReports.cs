/*
 * Turns a picked CAD entity into text lines for an on-screen report. Each line is built from a
 * label in activity.buttonLabels, separators from StringTable and values formatted by Maths in the
 * units and precision held by context.LineStore. A line entity gets a leg report. Polylines and
 * parcels each add their own header lines and then share BuildCurveReport for perimeter, area,
 * vertex count and an optional radius line. The same partial activity also declares the fields and
 * pre-execute setup for AngleInfoTask, which tracks a first, middle and end point.
 */
#region Using directives

using System;
using System.Collections.Generic;

using Android.OS;

using MIRITIA.Core;
using MIRITIA.Components.UI;

using Surveying;

using XPAD.Survey;

#endregion

namespace XPAD.CAD
{
    public partial class XCad4DActivity : BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, MIRITIA.Components.UI.QuickActionWidget.IOnQuickActionClickListener
    {
        private partial class PickAsyncTask : AsyncTask<Java.Lang.String, int, bool>
        {
            #region Reports

            /// <summary>
            /// Appends a leg report for a single line to aLines: title and layer, then distances
            /// (2D always, 3D and height difference only when defined), then direction and, when
            /// possible, the vertical angle and gradient, and finally the start and end points.
            /// </summary>
            private void BuildLegReport( CadLine aLine, List<string> aLines )
            {
                AppendTitle( activity.buttonLabels[ResourceIds.GetInt( 141117 )], aLines );
                AppendLayer( aLine.LayerIndex, aLines );
                aLines.Add( "" );

                // The measurements are read once up front. lDeltaZ and lLength3D are XDouble
                // values whose IsValue flag decides whether their lines are written.
                double lLength = aLine.Length();
                XDouble lDeltaZ = aLine.DeltaZ();
                double lAngle = aLine.Angle();
                XDouble lLength3D = aLine.Length3D();

                string lText;

                // The horizontal distance line is always added, whether or not the line carries
                // heights.
                lText = activity.buttonLabels[ResourceIds.GetInt( 141121 )];
                lText += StringTable.GetString2( 2983 );
                lText += activity.buttonLabels[ResourceIds.GetInt( 141125 )];
                lText += StringTable.GetString2( 26621 );
                lText += Maths.DistanceToString( aLine.Length(), context.LineStore.Units.Distance, (int)context.LineStore.Precision.Distance, ResourceIds.GetInt( 141129 ) != 0 );
                aLines.Add( lText );

                // The 3D length line appears only when the line has a defined 3D length.
                if ( lLength3D.IsValue )
                {
                    lText = StringTable.GetString2( 2983 );
                    lText += activity.buttonLabels[ResourceIds.GetInt( 141133 )];
                    lText += StringTable.GetString2( 26621 );
                    lText += Maths.DistanceToString( lLength3D.Value, context.LineStore.Units.Distance, (int)context.LineStore.Precision.Distance, ResourceIds.GetInt( 141137 ) != 0 );
                    aLines.Add( lText );
                }

                // The height difference uses the height precision setting rather than the distance
                // one.
                if ( lDeltaZ.IsValue )
                {
                    lText = activity.buttonLabels[ResourceIds.GetInt( 141141 )];
                    lText += StringTable.GetString2( 26649 );
                    lText += Maths.DistanceToString( lDeltaZ.Value, context.LineStore.Units.Distance, (int)context.LineStore.Precision.Height, ResourceIds.GetInt( 141145 ) != 0 );
                    aLines.Add( lText );
                }

                aLines.Add( "" );

                // The direction is formatted with the store's angle unit, direction convention and
                // angle precision.
                lText = activity.buttonLabels[ResourceIds.GetInt( 141149 )];
                lText += StringTable.GetString2( 26649 );
                lText += Maths.AngleToString( lAngle, context.LineStore.Units.Angle, context.LineStore.Units.Direction, (int)context.LineStore.Precision.Angle, ResourceIds.GetInt( 141153 ) != 0, ResourceIds.GetInt( 141157 ) != 0 );
                aLines.Add( lText );

                // The vertical angle and gradient both depend on ΔZ and the horizontal length, so
                // they are written only when ΔZ is defined and lLength passes the configured
                // threshold.
                if ( lDeltaZ.IsValue && lLength > ResourceIds.GetDouble( 141161 ) )
                {
                    lText = activity.buttonLabels[ResourceIds.GetInt( 141169 )];
                    lText += StringTable.GetString2( 26649 );
                    // The vertical angle is a configured base value minus Atan2(ΔZ, length). For
                    // ΔZ = 2 and length = 10, Atan2 gives about 0.1974 rad, which is subtracted
                    // from that base. The direction convention comes from ResourceIds, not from
                    // the store.
                    lText += Maths.AngleToString( ResourceIds.GetDouble( 141173 ) - Math.Atan2( lDeltaZ.Value, lLength ), context.LineStore.Units.Angle, (AngleDirection)ResourceIds.GetInt( 141181 ), (int)context.LineStore.Precision.Angle, ResourceIds.GetInt( 141185 ) != 0, ResourceIds.GetInt( 141189 ) != 0 );
                    aLines.Add( lText );

                    lText = activity.buttonLabels[ResourceIds.GetInt( 141193 )];
                    lText += StringTable.GetString2( 26649 );
                    // The gradient is rise over run. For ΔZ = 2 and length = 10 the value passed
                    // to SlopeToString is 0.2.
                    lText += Maths.SlopeToString( lDeltaZ.Value / lLength, context.LineStore.Units.Slope, (int)context.LineStore.Precision.Slope, ResourceIds.GetInt( 141197 ) != 0 );
                    aLines.Add( lText );
                }

                aLines.Add( "" );

                TTopoPoint lPoint;

                // When the start reference passes the configured check and the survey finds a
                // point with that ID, the survey point's full details are listed. Otherwise only
                // the raw Start coordinates of the line are written under a generic label.
                if ( aLine.StartRef > (uint)ResourceIds.GetInt( 141201 ) &&
                     activity.surveyContext.Survey.FindPointByID( aLine.StartRef, out lPoint ) >= ResourceIds.GetInt( 141205 ) )
                {
                    activity.AppendPointLines( lPoint, aLines, StringTable.GetString2( 540 ) );
                }
                else
                {
                    activity.AppendCoordinateLines( activity.buttonLabels[ResourceIds.GetInt( 141209 )], aLine.Start, aLines );
                }

                aLines.Add( "" );

                // Same fallback as for the start, applied to EndRef and the line's End
                // coordinates.
                if ( aLine.EndRef > (uint)ResourceIds.GetInt( 141213 ) &&
                     activity.surveyContext.Survey.FindPointByID( aLine.EndRef, out lPoint ) >= ResourceIds.GetInt( 141217 ) )
                {
                    activity.AppendPointLines( lPoint, aLines, StringTable.GetString2( 543 ) );
                }
                else
                {
                    activity.AppendCoordinateLines( activity.buttonLabels[ResourceIds.GetInt( 141221 )], aLine.End, aLines );
                }
            }

            /// <summary>
            /// Report for a polyline section: title, layer, label (if any), open/closed state, then
            /// the shared curve statistics.
            /// </summary>
            private void BuildSectionReport( PolylineEntity aPolyline, List<string> aLines )
            {
                AppendTitle( activity.buttonLabels[ResourceIds.GetInt( 141225 )], aLines );
                AppendLayer( aPolyline.LayerIndex, aLines );

                string lText;

                // A null or empty label adds no line at all.
                if ( !string.IsNullOrEmpty( aPolyline.Label ) )
                {
                    lText = activity.buttonLabels[ResourceIds.GetInt( 141229 )];
                    lText += StringTable.GetString2( 26621 );
                    lText += aPolyline.Label;
                    lText += StringTable.GetString2( 2983 );
                    aLines.Add( lText );
                }

                aLines.Add( "" );

                lText = activity.buttonLabels[ResourceIds.GetInt( 141233 )];
                lText += StringTable.GetString2( 26621 );

                // The open/closed wording follows IsClosed. The same flag also decides in
                // BuildCurveReport whether an area is shown.
                if ( aPolyline.IsClosed )
                    lText += activity.buttonLabels[ResourceIds.GetInt( 141237 )];
                else
                    lText += activity.buttonLabels[ResourceIds.GetInt( 141241 )];

                lText += StringTable.GetString2( 2983 );
                aLines.Add( lText );

                BuildCurveReport( aPolyline, aLines );
            }

            /// <summary>
            /// Appends the geometry summary shared by sections and parcels: an optional common
            /// radius, the 2D perimeter, the 3D perimeter when defined, the area when allowed, and
            /// the vertex count.
            /// </summary>
            private void BuildCurveReport( PolylineEntity aPolyline, List<string> aLines )
            {
                // lArea starts as default so that TryGetArea can write straight into its Value
                // field.
                XDouble lArea = default( XDouble );
                XDouble lPerimeter3D;
                double lPerimeter;
                XYZPoint lCentroid;

                // A successful area computation is shown only for closed polylines. When the
                // computation fails, the visibility falls back to a configured flag.
                if ( aPolyline.TryGetArea( out lArea.Value, out lPerimeter, out lPerimeter3D, out lCentroid ) )
                    lArea.IsValue = aPolyline.IsClosed;
                else
                    lArea.IsValue = ResourceIds.GetInt( 141245 ) != 0;

                string lText;

                // The radius check runs only when the vertex count equals the configured value.
                // The vertex indexes read below come from ResourceIds, so that count must cover
                // them.
                if ( aPolyline.Vertices.Count == ResourceIds.GetInt( 141249 ) )
                {
                    bool lClockwise;
                    double lCenterX, lCenterY, lFirstRadius, lSecondRadius, lStartAngle, lEndAngle;

                    // BulgeToArc turns the chord between two vertices and the bulge stored in
                    // Distance into an arc. Only the radius of this first call is kept.
                    bool lFirstArc = Maths.BulgeToArc(
                        aPolyline.Vertices[ResourceIds.GetInt( 141253 )].Location.X,
                        aPolyline.Vertices[ResourceIds.GetInt( 141257 )].Location.Y,
                        aPolyline.Vertices[ResourceIds.GetInt( 141261 )].Location.X,
                        aPolyline.Vertices[ResourceIds.GetInt( 141265 )].Location.Y,
                        aPolyline.Vertices[ResourceIds.GetInt( 141269 )].Distance,
                        out lCenterX, out lCenterY, out lFirstRadius, out lStartAngle, out lEndAngle, out lClockwise );

                    // The centre, angle and direction outputs are shared with the first call and
                    // get overwritten here. lSecondRadius is the only new result kept.
                    bool lSecondArc = Maths.BulgeToArc(
                        aPolyline.Vertices[ResourceIds.GetInt( 141273 )].Location.X,
                        aPolyline.Vertices[ResourceIds.GetInt( 141277 )].Location.Y,
                        aPolyline.Vertices[ResourceIds.GetInt( 141281 )].Location.X,
                        aPolyline.Vertices[ResourceIds.GetInt( 141285 )].Location.Y,
                        aPolyline.Vertices[ResourceIds.GetInt( 141289 )].Distance,
                        out lCenterX, out lCenterY, out lSecondRadius, out lStartAngle, out lEndAngle, out lClockwise );

                    // A radius line is written only when both segments are arcs and their radii
                    // agree within the configured tolerance.
                    if ( lFirstArc && lSecondArc && Maths.SameValue( lFirstRadius, lSecondRadius, ResourceIds.GetDouble( 141293 ) ) )
                    {
                        lText = activity.buttonLabels[ResourceIds.GetInt( 141301 )];
                        lText += StringTable.GetString2( 2983 );
                        lText += StringTable.GetString2( 26621 );
                        lText += Maths.DistanceToString( lFirstRadius, context.LineStore.Units.Distance, (int)context.LineStore.Precision.Distance, ResourceIds.GetInt( 141305 ) != 0 );
                        aLines.Add( lText );
                    }
                }

                // The perimeter line is always written using the lPerimeter out value, even when
                // the area itself was not accepted.
                lText = activity.buttonLabels[ResourceIds.GetInt( 141309 )];
                lText += StringTable.GetString2( 2983 );
                lText += activity.buttonLabels[ResourceIds.GetInt( 141313 )];
                lText += StringTable.GetString2( 26621 );
                lText += Maths.DistanceToString( lPerimeter, context.LineStore.Units.Distance, (int)context.LineStore.Precision.Distance, ResourceIds.GetInt( 141317 ) != 0 );
                aLines.Add( lText );

                // The 3D perimeter is only defined when TryGetArea supplied it.
                if ( lPerimeter3D.IsValue )
                {
                    lText = activity.buttonLabels[ResourceIds.GetInt( 141321 )];
                    lText += StringTable.GetString2( 2983 );
                    lText += activity.buttonLabels[ResourceIds.GetInt( 141325 )];
                    lText += StringTable.GetString2( 26621 );
                    lText += Maths.DistanceToString( lPerimeter3D.Value, context.LineStore.Units.Distance, (int)context.LineStore.Precision.Distance, ResourceIds.GetInt( 141329 ) != 0 );
                    aLines.Add( lText );
                }

                // Area uses the distance unit together with the area precision setting.
                if ( lArea.IsValue )
                {
                    lText = activity.buttonLabels[ResourceIds.GetInt( 141333 )];
                    lText += StringTable.GetString2( 26649 );
                    lText += Maths.AreaToString( lArea.Value, context.LineStore.Units.Distance, (int)context.LineStore.Precision.Area, ResourceIds.GetInt( 141337 ) != 0 );
                    aLines.Add( lText );
                }

                // The vertex count is written as a plain integer with no formatting.
                lText = activity.buttonLabels[ResourceIds.GetInt( 141341 )];
                lText += StringTable.GetString2( 26649 );
                lText += aPolyline.Vertices.Count.ToString();
                aLines.Add( lText );
            }

            /// <summary>
            /// Report for a parcel: title, layer, parcel name, then the same curve statistics as a
            /// section. aParcel is passed to BuildCurveReport as a PolylineEntity.
            /// </summary>
            private void BuildParcelReport( ParcelLine aParcel, List<string> aLines )
            {
                AppendTitle( activity.buttonLabels[ResourceIds.GetInt( 141345 )], aLines );
                AppendLayer( aParcel.LayerIndex, aLines );
                aLines.Add( "" );

                string lText;

                lText = activity.buttonLabels[ResourceIds.GetInt( 141349 )];
                lText += StringTable.GetString2( 26621 );
                lText += aParcel.ParcelName;
                lText += StringTable.GetString2( 2983 );
                aLines.Add( lText );

                // Unlike the section report, no open/closed line is written before the shared
                // statistics.
                BuildCurveReport( aParcel, aLines );
            }

            #endregion
        }

        /// <summary>   An asynchronous 4D task. </summary>
        private partial class AngleInfoTask : AsyncTask<Java.Lang.String, int, bool>
        {
            #region Member references and values
            
            /// <summary>
            /// Owning activity and its survey context. Both are set once in the constructor.
            /// </summary>
            private XCad4DActivity activity;
            private CommandLineInvoker context;

            /// <summary>
            /// Flags for which of the three points have been captured so far. They start from
            /// configured values in OnPreExecute.
            /// </summary>
            private bool hasFirstPoint;
            private bool hasMiddlePoint;
            private bool hasEndPoint;

            /// <summary>
            /// Coordinates of the three points. They are replaced with fresh XYZPoint instances
            /// before each run.
            /// </summary>
            private XYZPoint firstPoint;
            private XYZPoint middlePoint;
            private XYZPoint endPoint;

            /// <summary>
            /// Survey points matched to the three positions. They are null until a match is stored.
            /// </summary>
            private TTopoPoint firstTopoPoint;
            private TTopoPoint middleTopoPoint;
            private TTopoPoint endTopoPoint;

            #endregion
            #region Constructors

            /// <summary>
            /// Caches the activity's surveyContext so the task does not have to reach through the
            /// activity later.
            /// </summary>
            public AngleInfoTask( XCad4DActivity aActivity )
            {
                activity = aActivity;
                context = aActivity.surveyContext;
            }

            /// <summary>
            /// Android calls this on the UI thread before the background work, so every field gets
            /// a known starting state first.
            /// </summary>
            protected override void OnPreExecute()
            {
                // Resets the activity's finish request from a configured flag before the task
                // proceeds.
                activity.finishRequested = ResourceIds.GetInt( 141353 ) != 0;

                hasFirstPoint = ResourceIds.GetInt( 141357 ) != 0;
                hasMiddlePoint = ResourceIds.GetInt( 141361 ) != 0;
                hasEndPoint = ResourceIds.GetInt( 141365 ) != 0;

                // New instances are created so that no coordinates are carried over from earlier
                // values.
                firstPoint = new XYZPoint();
                middlePoint = new XYZPoint();
                endPoint = new XYZPoint();

                firstTopoPoint = null;
                middleTopoPoint = null;
                endTopoPoint = null;
            }

            #endregion
        }
    }
}
