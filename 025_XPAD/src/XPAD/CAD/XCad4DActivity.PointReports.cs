/*
 * Builds text reports about points in a CAD survey view, and runs a loop that lets the user pick a
 * point and then entities, projects the point onto each picked entity, and opens an info screen
 * with the result. BuildPointReport in TwoPointInfoTask turns two points into report lines:
 * horizontal distances (grid, and ground when the combined scale factor is on), 3D distance,
 * height difference, bearing, vertical angle, slope, and then each point's own data.
 * CoordinateReportTask sets activity.finishRequested in OnPreExecute and does the point-and-pick
 * loop in RunInBackground. OnPostExecute then resets the panels and clears the flag. The task
 * changes the activity's selection state (selectedTopoPoint, IsSelectionActive, SelectedPoint) and
 * draws on cadView.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Android.OS;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Graphics;
using Android.Hardware;
using Android.Provider;
using Android.Widget;
using Android.Views;


namespace XPAD.CAD
	{
		public partial class XCad4DActivity : MIRITIA.Components.UI.BaseActivity, MIRITIA.Components.UI.ToolBar.IOnBarListener, MIRITIA.Components.UI.QuickActionWidget.IOnQuickActionClickListener
		{
		private partial class TwoPointInfoTask : global::Android.OS.AsyncTask<global::Java.Lang.String, int, bool>
		{
		/// <summary>
		/// Lines are appended in a fixed order, with blank lines between groups, and labels come
		/// from activity.buttonLabels at fixed indices. Either topo point may be null, in which
		/// case that point is listed by its raw coordinates.
		/// </summary>
		private global::System.Collections.Generic.List<string> BuildPointReport(global::MIRITIA.Core.XYZPoint firstPoint, global::XPAD.Survey.TTopoPoint firstTopoPoint, global::MIRITIA.Core.XYZPoint secondPoint, global::XPAD.Survey.TTopoPoint secondTopoPoint)
		{
		var lines = new global::System.Collections.Generic.List<string>();
		string line;

		double versorX;
		double versorY;
		double versorZ;
		double distance;
		double horizontalDistance;

		// Versore fills in the direction components and distances from the first point to the
		// second. The direction and horizontalDistance feed the bearing, distance and slope lines
		// below.
		global::MIRITIA.Core.Maths.Versore( firstPoint, secondPoint, out versorX, out versorY, out versorZ, out distance, out horizontalDistance );
		// Reads Z.Value without checking IsValue, but the result is only used inside blocks that
		// require both Z values.
		double heightDifference = secondPoint.Z.Value - firstPoint.Z.Value;

		// When the combined scale factor is on, a block of ground distances comes first, followed
		// by a blank line. The grid block after it is added in either case.
		if( document.SurveyConfig.IsCombinedScaleFactor )
			{
			line =
				activity.buttonLabels[0] + ":" +
				activity.buttonLabels[4] + " -> " +
				activity.buttonLabels[8];
			line += "     ";
			line += activity.buttonLabels[12];
			line += "   ";
			// The grid horizontal distance is converted to a ground distance, which is both
			// printed and used as the base of the slope distance below.
			double groundDistance = document.SurveyConfig.GridToGround( horizontalDistance );
			line += global::MIRITIA.Core.Maths.DistanceToString( groundDistance, document.LineStore.Units.DistanceUnit, (int) document.LineStore.Precision.DistanceDecimals, 0 != 0 );
			lines.Add( line );
			if( firstPoint.Z.IsValue && secondPoint.Z.IsValue )
				{
				line = "     ";
				line += activity.buttonLabels[16];
				line += "   ";
				// The slope distance is the hypotenuse of the ground horizontal distance and the
				// height difference; for example, 30 and 40 give 50.
				groundDistance = global::System.Math.Sqrt( groundDistance * groundDistance + heightDifference * heightDifference );
				line += global::MIRITIA.Core.Maths.DistanceToString( groundDistance, document.LineStore.Units.DistanceUnit, (int) document.LineStore.Precision.DistanceDecimals, 0 != 0 );
				lines.Add( line );
				}
			lines.Add( "" );
			}

		// The same condition picks the heading of the grid block: three labels when the scale
		// factor is on, one label otherwise.
		if( document.SurveyConfig.IsCombinedScaleFactor )
			{
			line =
				activity.buttonLabels[20] + ":" +
				activity.buttonLabels[24] + " -> " +
				activity.buttonLabels[28];
			}
		else
			{
			line = activity.buttonLabels[32] + ":";
			}
		line += "     ";
		line += activity.buttonLabels[36];
		line += "   ";
		line +=
			global::MIRITIA.Core.Maths.DistanceToString( horizontalDistance, document.LineStore.Units.DistanceUnit, (int) document.LineStore.Precision.DistanceDecimals, 0 != 0 );
		lines.Add( line );

		// The 3D distance and height difference lines need both Z values and are left out
		// otherwise. The blank line after them is still added.
		if( firstPoint.Z.IsValue && secondPoint.Z.IsValue )
			{
			line = "     ";
			line += activity.buttonLabels[40];
			line += "   ";
			line +=
				global::MIRITIA.Core.Maths.DistanceToString( global::MIRITIA.Core.Maths.Distance3D(
					firstPoint.X, firstPoint.Y, firstPoint.Z.Value,
					secondPoint.X, secondPoint.Y, secondPoint.Z.Value ),
				document.LineStore.Units.DistanceUnit,(int)document.LineStore.Precision.DistanceDecimals, 0 != 0 );
			lines.Add( line );
			line = activity.buttonLabels[44];
			line += "     ";
			// Uses HeightDecimals rather than DistanceDecimals. The sign is second minus first, so
			// Z 10 to 12.5 gives 2.5.
			line += MIRITIA.Core.Maths.DistanceToString( heightDifference, document.LineStore.Units.DistanceUnit, (int) document.LineStore.Precision.HeightDecimals, 0 != 0 );
			lines.Add( line );
			}
		lines.Add("");

		// The bearing comes from the direction's X and Y components and is formatted with the
		// document's angle unit and orientation.
		line = activity.buttonLabels[48];
		line += "     ";
		line +=
			global::MIRITIA.Core.Maths.AngleToString(
				global::MIRITIA.Core.Maths.Versore2Ang( versorX, versorY ),
				document.LineStore.Units.AngleUnit,
				document.LineStore.Units.AngleOrientation,
				(int) document.LineStore.Precision.AngleDecimals , 0 != 0, 0 != 0 );
		lines.Add( line );
		if( firstPoint.Z.IsValue && secondPoint.Z.IsValue )
			{
			// Guards the division by horizontalDistance. Points almost directly above one another
			// get neither the vertical angle nor the slope line.
			if( horizontalDistance > 0.00001 )
				{
				line = activity.buttonLabels[52];
				line += "     ";
				// The angle is PI/2 minus atan2(dh, hd), always clockwise. For example, dh = 0 gives
				// PI/2, and dh = hd gives PI/4.
				line += MIRITIA.Core.Maths.AngleToString( System.Math.PI / 2 - System.Math.Atan2( heightDifference, horizontalDistance ),
					document.LineStore.Units.AngleUnit,
					MIRITIA.Core.AngleDirection.adNorthClockwise, (int) document.LineStore.Precision.AngleDecimals , 0 != 0, 0 != 0 );
				lines.Add( line );
				line = activity.buttonLabels[56];
				line += "     ";
				// The slope ratio is rise over run; for example, dh 2 over hd 50 gives 0.04, which
				// is then formatted in the configured slope unit.
				line += MIRITIA.Core.Maths.SlopeToString( heightDifference / horizontalDistance, document.LineStore.Units.SlopeUnit, (int) document.LineStore.Precision.SlopeDecimals, 0 != 0 );
				lines.Add( line );
				}
			}


		lines.Add("");

		// A point with a topo point is described under a station string resource; otherwise it is
		// listed as coordinates under a button label.
		if( null != firstTopoPoint )
			{
			activity.AppendPointLines( firstTopoPoint, lines, activity.Resources.GetString( Resource.String.station1 ) );
			}
		else
			{
			activity.AppendCoordinateLines( activity.buttonLabels[60], firstPoint, lines );
			}

		lines.Add("");

		if( null != secondTopoPoint )
			{
			activity.AppendPointLines( secondTopoPoint, lines, activity.Resources.GetString( Resource.String.station2 ) );
			}
		else
			{
			activity.AppendCoordinateLines( activity.buttonLabels[64], secondPoint, lines );
			}
		return lines;
		}
		}
		private partial class CoordinateReportTask : global::Android.OS.AsyncTask<global::Java.Lang.String, int, bool>
		{
		/// <summary>
		/// The owning activity; the task reads and changes its selection state, cadView and labels
		/// from the background thread.
		/// </summary>
		private global::XPAD.CAD.XCad4DActivity activity;

		/// <summary>
		/// The survey context taken from the owner, which is passed to DrawWithLayer when topo
		/// points are redrawn.
		/// </summary>
		private global::Surveying.CommandLineInvoker context;

		/// <summary>
		/// Set once in OnPreExecute. It decides whether the loop reuses the activity's
		/// selectedTopoPoint instead of reading a snapped point, and whether OnPostExecute restores
		/// the main bar buttons.
		/// </summary>
		private bool hasNoPoint;

		public CoordinateReportTask( global::XPAD.CAD.XCad4DActivity owner )
		{
		activity = owner;
		context = owner.surveyContext;
		}

		/// <summary>
		/// Runs on the UI thread before the background work. hasNoPoint comes from comparing "no
		/// topo point selected" (as 1 or 0) with a resource value.
		/// </summary>
		protected override void OnPreExecute()
		{
		activity.finishRequested = 1 != 0;
		hasNoPoint = ( null == activity.selectedTopoPoint ? 1 : 0 ) == Surveying.ResourceIds.GetInt( 140511 );
		}

		/// <summary>
		/// The outer loop gets a base point, and the inner loop keeps picking entities until a pick
		/// fails. Each outer pass then clears the osnap marker and the selection.
		/// </summary>
		protected override bool RunInBackground(params global::Java.Lang.String[] @params)
		{
		bool result = Surveying.ResourceIds.GetInt( 140515 ) != 0;
		bool finished = Surveying.ResourceIds.GetInt( 140519 ) != 0;
		bool picked = Surveying.ResourceIds.GetInt( 140523 ) != 0;
		MIRITIA.Core.XYZPoint point = default(MIRITIA.Core.XYZPoint);
		XPAD.Survey.TTopoPoint topoPoint;
		int[] entityTypes;

		double stationX;
		double stationY;
		double stationing;
		double offset;
		double parameter;
		MIRITIA.Core.XYZPoint pickedPoint;
		MIRITIA.Core.XDouble stationZ;
		Surveying.CadEntity entity;
		bool drawSetOpenedHere;
		List<string> adjacentPoints;
		Android.Content.Intent intent;

		global::System.Action showMessage = null;
		try {
		do
			{
			// This path dereferences activity.selectedTopoPoint, so it relies on that field being
			// non-null here.
			if( hasNoPoint )
				{
				point = activity.selectedTopoPoint.PointPosition;
				topoPoint = activity.selectedTopoPoint;
				picked = Surveying.ResourceIds.GetInt( 140527 ) != 0;
				}
				else if( activity.ReadSnappedPoint( activity.buttonLabels[Surveying.ResourceIds.GetInt( 140531 )], Surveying.ResourceIds.GetInt( 140535 ) != 0, Surveying.ResourceIds.GetInt( 140539 ) != 0, out point, out topoPoint ) )
				{
				// A snapped topo point becomes the selection and is redrawn. A bare snapped
				// position is stored as SelectedPoint and marked with an osnap symbol instead.
				if( null != topoPoint )
					{
					activity.selectedTopoPoint = topoPoint;
					activity.IsSelectionActive = Surveying.ResourceIds.GetInt( 140543 ) != 0;
					topoPoint.DrawWithLayer( context, activity.cadView, (MIRITIA.Cad.DrawingMode) Surveying.ResourceIds.GetInt( 140547 ) );
					}
					else
					{
					activity.selectedTopoPoint = null;
					activity.IsSelectionActive = Surveying.ResourceIds.GetInt( 140551 ) != 0;
					activity.SelectedPoint = point;
					activity.cadView.DrawOsnapSymbol(
						(MIRITIA.Cad.OsnapType) Surveying.ResourceIds.GetInt( 140555 ), point.X, point.Y, point.Z.Value, Surveying.ResourceIds.GetInt( 140559 ), Surveying.ResourceIds.GetInt( 140563 ) != 0 );
					}
				picked = Surveying.ResourceIds.GetInt( 140567 ) != 0;
				}
				if( picked )
				{
				// The entityTypes array is sized and filled from resource tables once per pass and
				// then passed to each PickPoint call.
				entityTypes = new int[Surveying.ResourceIds.GetInt( 140571 )];
				Surveying.ResourceIds.FillIntArray( entityTypes, 140575 );
				do
					{
					picked = activity.PickPoint( activity.buttonLabels[Surveying.ResourceIds.GetInt( 140596 )], entityTypes, Surveying.ResourceIds.GetInt( 140600 ) != 0, Surveying.ResourceIds.GetInt( 140604 ) != 0, out entity, out pickedPoint );
					if( picked )
						{
						// Projects the base point's X and Y onto the picked entity, giving station
						// coordinates, Z, stationing, offset and parameter. If the projection
						// fails, a message is shown on the UI thread instead.
						if( entity.XYZ2StationOffset( point.X, point.Y, out stationX, out stationY, out stationZ, out stationing, out offset, out parameter ) )
							{
							// The draw set is closed below only if BeginDrawSelected reports it
							// was opened here, so a set opened elsewhere is not ended early.
							drawSetOpenedHere = activity.cadView.BeginDrawSelected();

							activity.cadView.DrawLineSelected( point.X, point.Y, Surveying.ResourceIds.GetDouble( 140608 ), stationX, stationY, Surveying.ResourceIds.GetDouble( 140616 ) );
							activity.cadView.DrawOsnapSymbol( (MIRITIA.Cad.OsnapType) Surveying.ResourceIds.GetInt( 140624 ), stationX, stationY, stationZ.Value, Surveying.ResourceIds.GetInt( 140628 ), Surveying.ResourceIds.GetInt( 140632 ) != 0 );
							if( drawSetOpenedHere )
								{
								activity.cadView.EndDrawSelected();
								}
							System.Threading.Thread.Sleep( Surveying.ResourceIds.GetInt( 140636 ) );
							// Set Adjacent Points List
							adjacentPoints = BuildPointReport( point, entity );
							// The intent carries the title label, the report lines, a flag, and
							// the station X, Y, Z validity and Z value, all under string-table
							// keys.
							intent = new Android.Content.Intent( (Android.Content.Context) activity, typeof( XPAD.CAD.CADInfoActivity ) );
							intent.PutExtra( Surveying.StringTable.GetString2( 26631 ), activity.buttonLabels[Surveying.ResourceIds.GetInt( 140640 )] );
							intent.PutStringArrayListExtra( Surveying.StringTable.GetString2( 76 ), (IList<string>) adjacentPoints );
							intent.PutExtra( Surveying.StringTable.GetString2( 26640 ), Surveying.ResourceIds.GetInt( 140644 ) != 0 );
							intent.PutExtra( Surveying.StringTable.GetString2( 2821 ), stationX );
							intent.PutExtra( Surveying.StringTable.GetString2( 2826 ), stationY );
							intent.PutExtra( Surveying.StringTable.GetString2( 12553 ), stationZ.IsValue );
							intent.PutExtra( Surveying.StringTable.GetString2( 12542 ), stationZ.Value );
							((Android.App.Activity) activity).StartActivityForResult( intent, Surveying.ResourceIds.GetInt( 140648 ) );
							}
							else
							{
							// The message delegate is created on the first failed projection and
							// reused after that.
							activity.RunOnUiThread( showMessage ?? ( showMessage = new global::System.Action( ShowMessage ) ) );
							}
						}
						else
						{
						finished = Surveying.ResourceIds.GetInt( 140652 ) != 0;
						}
					} while( !finished );
				// After the inner loop, the activity's inputButtons state is compared with a
				// resource value to decide whether the outer loop ends too.
				if( (int) activity.inputButtons == Surveying.ResourceIds.GetInt( 140656 ) )
					{
					finished = Surveying.ResourceIds.GetInt( 140660 ) != 0;
					}
				}
				else
				{
				finished = Surveying.ResourceIds.GetInt( 140664 ) != 0;
				}
			// Per-pass cleanup: the osnap marker is hidden if a selection is active. When the base
			// point came from a fresh snap, the selected topo point is disabled, redrawn and
			// cleared.
			if( activity.IsSelectionActive )
				{
				activity.cadView.HideOsnapSymbol();
				}
			if( !hasNoPoint )
				{
				if( null != activity.selectedTopoPoint )
					{
					activity.selectedTopoPoint.IsEnabled = Surveying.ResourceIds.GetInt( 140668 ) != 0;
					activity.selectedTopoPoint.DrawWithLayer( context, activity.cadView, (MIRITIA.Cad.DrawingMode) Surveying.ResourceIds.GetInt( 140672 ) );
					activity.selectedTopoPoint = null;
					}
				}
			activity.IsSelectionActive = Surveying.ResourceIds.GetInt( 140676 ) != 0;
			} while( !finished );
		result = Surveying.ResourceIds.GetInt( 140680 ) != 0;
		}
		catch
			{
				}
		return result;
		}

		/// <summary>
		/// Runs on the UI thread after the loop. Panels are reset, the main bar buttons come back
		/// only when hasNoPoint is set, and finishRequested is cleared to match OnPreExecute.
		/// </summary>
		protected override void OnPostExecute(bool result)
		{
		activity.ResetPanelsAsync();
		if( hasNoPoint )
			{
			activity.ShowMainBarButtons();
			}
		activity.finishRequested = 0 != 0;
		}
		}
		}
						}
