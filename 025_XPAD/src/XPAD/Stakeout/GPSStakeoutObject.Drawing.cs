/*
 * Draws the stakeout overlays on the CAD view, readies the screen once the zoom controls exist,
 * and answers two lookups: topo point counts and line type metrics. OnDrawOverlay always draws the
 * survey drawing first. It then picks one of two layouts by comparing stakeoutStatus with values
 * read from ResourceIds. The first layout draws guides around currentPosition2 and the target. The
 * second draws a section view with offset arrows and the cross section. Both layouts read session,
 * cadView and stakeout fields that are set outside this file.
 */
using System;

using Android.App;
using Android.Content;
using Android.Hardware;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using MIRITIA.Cad;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using Surveying;

namespace XPAD.Stakeout
{
	public partial class GPSStakeoutObject : BaseActivity, IOnBarListener, ISensorEventListener
	{  
		/// <summary>
		/// Branches only on stakeoutStatus and stakeoutMode, both cast to int and compared with
		/// ResourceIds values. When no status value matches, only the survey drawing is shown.
		/// </summary>
		private void OnDrawOverlay(object sender, EventArgs e)
		{
			// x1 and y1 are assigned and read only in the section branch below.
			double x1, y1;
			short index;
			
			// Runs for every status, before any branch.
			session.DrawSurveyDrawing(cadView);
			
			// Two status values share this layout, and it ends in a return.
			if((int)stakeoutStatus == ResourceIds.GetInt(243357) || (int)stakeoutStatus == ResourceIds.GetInt(243361))
			{
				// The reference surface needs both the IsReferenceSurface and
				// DisplayReferenceSurvey flags set.
				if(AppState.SurveySettings2.IsReferenceSurface)
				{
					if(AppState.SurveySettings2.DisplayReferenceSurvey)
						session.DrawReferenceSurface(cadView, AppState.SurveySettings2.ReferenceSurface); //Reference surface
				}
				
				if (AppState.SurveySettings2.DisplayDrawing)
				{
					session.DrawDrawingList(cadView);
				}

				// Without a target, nothing beyond the background drawings is drawn in this
				// layout.
				if(hasTarget)
				{
					if((int)stakeoutMode == ResourceIds.GetInt(243365))
						cadView.DrawLine(pointOnSlope.X, pointOnSlope.Y, ResourceIds.GetDouble(243369), pointOnCross.X, pointOnCross.Y, ResourceIds.GetDouble(243377), (short)ResourceIds.GetInt(243385), (short)ResourceIds.GetInt(243389), (short)ResourceIds.GetInt(243393), ResourceIds.GetSingle(243397), (DrawingMode)ResourceIds.GetInt(243401));
					
                    // The tolerance is converted to pixels so the tolerance circles are drawn only
                    // when they would be larger than the ResourceIds threshold on screen.
                    int iPixelDistTolerance = cadView.Drawing2Pixel(AppState.SurveySettings2.DistanceTolerance);
					if (iPixelDistTolerance > ResourceIds.GetInt(243405))
					{ 
						// Both circles are centred on the current position: this one has the
						// tolerance scaled by a factor, and the next one has the plain tolerance.
						cadView.DrawCircle(currentPosition2.X, currentPosition2.Y, currentPosition2.Z.Value, AppState.SurveySettings2.DistanceTolerance * ResourceIds.GetSingle(243409), (short)ResourceIds.GetInt(243413), (short)ResourceIds.GetInt(243417), (short)ResourceIds.GetInt(243421), (short)ResourceIds.GetInt(243425), ResourceIds.GetSingle(243429), (DrawingMode)ResourceIds.GetInt(243433));
						cadView.DrawCircle(currentPosition2.X, currentPosition2.Y, currentPosition2.Z.Value, AppState.SurveySettings2.DistanceTolerance, (short)ResourceIds.GetInt(243437), (short)ResourceIds.GetInt(243441), (short)ResourceIds.GetInt(243445), (short)ResourceIds.GetInt(243449), ResourceIds.GetSingle(243453), (DrawingMode)ResourceIds.GetInt(243457));
					}

					if((int)stakeoutType == ResourceIds.GetInt(243461))
					{
						if(alignmentData != null)
						{
							// The line width index is saved, overridden for this drawing and
							// restored afterwards, so the alignment keeps its own width for other
							// callers.
							index = alignmentData.LineWidthIndex;
							alignmentData.LineWidthIndex = (short)ResourceIds.GetInt(243465);
							alignmentData.DrawWithLayer(session, cadView, (DrawingMode)ResourceIds.GetInt(243469));
							alignmentData.LineWidthIndex = index;
						}
					}
					else if((int)stakeoutType == ResourceIds.GetInt(243473))
					{
						// This is the view width converted to drawing units, despite its name. If
						// the width comes to 54 units, direction (1,0) at position (100,200) gives
						// a guide line from (46,200) to (154,200).
						double distPixels = cadView.Pixel2Drawing(((View)cadView).Width);
						double dirX, dirY, dirZ, versX, versY;
						// Only dirX and dirY from these outputs are used, to stretch the guide
						// line through the current position.
						Maths.Versore(stakeoutStart, endPoint, out dirX, out dirY, out dirZ, out versX, out versY);

						if((int)stakeoutMode == ResourceIds.GetInt(243477))
						{
							cadView.DrawLine(currentPosition2.X-dirX*distPixels, currentPosition2.Y-dirY*distPixels, ResourceIds.GetDouble(243481), currentPosition2.X+dirX*distPixels, currentPosition2.Y+dirY*distPixels, ResourceIds.GetDouble(243489), (short)ResourceIds.GetInt(243497), (short)ResourceIds.GetInt(243501), (short)ResourceIds.GetInt(243505), ResourceIds.GetSingle(243509), (DrawingMode)ResourceIds.GetInt(243513));
						}
						
						// This draws the segment from stakeoutStart to endPoint, in every mode of
						// this stakeout type.
						cadView.DrawLineWithDirection(stakeoutStart.X, stakeoutStart.Y, ResourceIds.GetDouble(243517), endPoint.X, endPoint.Y, ResourceIds.GetDouble(243525), (short)ResourceIds.GetInt(243533), (short)ResourceIds.GetInt(243537), (short)ResourceIds.GetInt(243541), ResourceIds.GetSingle(243545), (DrawingMode)ResourceIds.GetInt(243549));
					}
					else if ((int)stakeoutType == ResourceIds.GetInt(243553))
					{
						// The arc call takes isAxisLocked as an int compared with a ResourceIds
						// value, while DrawArcWithDirection below takes the bool directly.
						cadView.DrawArc(targetPoint.X, targetPoint.Y, ResourceIds.GetDouble(243557), cutSlope, fillSlope, offsetDistance, (isAxisLocked?1:0) == ResourceIds.GetInt(243565), (short)ResourceIds.GetInt(243569), (short)ResourceIds.GetInt(243573), (short)ResourceIds.GetInt(243577), ResourceIds.GetSingle(243581), (DrawingMode)ResourceIds.GetInt(243585));
						cadView.DrawArcWithDirection(targetPoint.X, targetPoint.Y, ResourceIds.GetDouble(243589), cutSlope, fillSlope, offsetDistance, isAxisLocked, (short)ResourceIds.GetInt(243597), (short)ResourceIds.GetInt(243601), (short)ResourceIds.GetInt(243605), ResourceIds.GetSingle(243609), (DrawingMode)ResourceIds.GetInt(243613));
					}
					
					//Draws topo point
					short sPointIndex = (short)ResourceIds.GetInt(243617);
					// The point is drawn at the current position with empty label strings, and its
					// index goes through the local sPointIndex by ref.
					cadView.DrawTopoPoint(currentPosition2.X, currentPosition2.Y, currentPosition2.Z.Value, "", "", currentPosition2.Z, (short)ResourceIds.GetInt(243621), (short)ResourceIds.GetInt(243625), (short)ResourceIds.GetInt(243629), (short)ResourceIds.GetInt(243633), (DrawingMode)ResourceIds.GetInt(243637), (TopoPointType)ResourceIds.GetInt(243641), ResourceIds.GetInt(243645) != 0, ref sPointIndex, null);
				}
				// Returning here keeps the section layout from also drawing for these statuses.
				return;
			}

			//Sections
			if ((int)stakeoutStatus == ResourceIds.GetInt(243649))
			{
				if ((int)stakeoutMode == ResourceIds.GetInt(243653) || (int)stakeoutMode == ResourceIds.GetInt(243657))
				{
					// The sign of dDistPix sets the horizontal direction of both arrows, while x1
					// and y1 use only its size. For example, axisOffset -2.5 with isClosed false
					// gives -2.5. With leftOffset 0.4 and lowerBound -0.2, x1 is 1.0 and y1 is
					// -0.5, so the arrows end at (fieldTwo-2.5, fieldThree+1.0) and (fieldTwo-2.5,
					// fieldThree-0.5).
					double dDistPix = Math.Abs(axisOffset);

					if (!isClosed)
						dDistPix = -dDistPix;

					x1 = Math.Abs(dDistPix) * leftOffset;
					y1 = Math.Abs(dDistPix) * lowerBound;

					// The four extra lines are drawn for only one of the two modes that reach this
					// block.
					if ((int)stakeoutMode == ResourceIds.GetInt(243661))
					{
						cadView.DrawLine(ResourceIds.GetDouble(243665), x1, ResourceIds.GetDouble(243673), ResourceIds.GetDouble(243681), y1, ResourceIds.GetDouble(243689), (short)ResourceIds.GetInt(243697), (short)ResourceIds.GetInt(243701), (short)ResourceIds.GetInt(243705), ResourceIds.GetSingle(243709), (DrawingMode)ResourceIds.GetInt(243713));
						cadView.DrawLine(ResourceIds.GetDouble(243717), ResourceIds.GetDouble(243725), ResourceIds.GetDouble(243733), fieldTwo, ResourceIds.GetDouble(243741), ResourceIds.GetDouble(243749), (short)ResourceIds.GetInt(243757), (short)ResourceIds.GetInt(243761), (short)ResourceIds.GetInt(243765), ResourceIds.GetSingle(243769), (DrawingMode)ResourceIds.GetInt(243773));
						cadView.DrawLine(fieldTwo, ResourceIds.GetDouble(243777), ResourceIds.GetDouble(243785), fieldTwo, fieldThree, ResourceIds.GetDouble(243793), (short)ResourceIds.GetInt(243801), (short)ResourceIds.GetInt(243805), (short)ResourceIds.GetInt(243809), ResourceIds.GetSingle(243813), (DrawingMode)ResourceIds.GetInt(243817));
						cadView.DrawLine(ResourceIds.GetDouble(243821), ResourceIds.GetDouble(243829), ResourceIds.GetDouble(243837), fieldTwo, fieldThree, ResourceIds.GetDouble(243845), (short)ResourceIds.GetInt(243853), (short)ResourceIds.GetInt(243857), (short)ResourceIds.GetInt(243861), ResourceIds.GetSingle(243865), (DrawingMode)ResourceIds.GetInt(243869));
					}

					// Both arrows start at (fieldTwo, fieldThree) and share the same horizontal
					// end offset. They differ only in their vertical rise, x1 or y1.
					cadView.DrawLineWithArrow(fieldTwo, fieldThree, ResourceIds.GetDouble(243873), fieldTwo + dDistPix, fieldThree + x1, ResourceIds.GetDouble(243881), (short)ResourceIds.GetInt(243889), (short)ResourceIds.GetInt(243893), (short)ResourceIds.GetInt(243897), ResourceIds.GetSingle(243901), (DrawingMode)ResourceIds.GetInt(243905));
					cadView.DrawLineWithArrow(fieldTwo, fieldThree, ResourceIds.GetDouble(243909), fieldTwo + dDistPix, fieldThree + y1, ResourceIds.GetDouble(243917), (short)ResourceIds.GetInt(243925), (short)ResourceIds.GetInt(243929), (short)ResourceIds.GetInt(243933), ResourceIds.GetSingle(243937), (DrawingMode)ResourceIds.GetInt(243941));
				}

				if ((int)stakeoutMode == ResourceIds.GetInt(243945) || (int)stakeoutMode == ResourceIds.GetInt(243949))
				{
					// When there is no cursor object, a line is drawn across the current view's Y2
					// to Y1 extent instead.
					if (crossSectionCursor != null)
					{
						crossSectionCursor.DrawCursorXSecView(cadView);
					}
					else
					{
						RectangleD rcView = cadView.GetCurrentView();
						cadView.DrawLine(ResourceIds.GetDouble(243953), rcView.Y2, ResourceIds.GetDouble(243961), ResourceIds.GetDouble(243969), rcView.Y1, ResourceIds.GetDouble(243977), (short)ResourceIds.GetInt(243985), (short)ResourceIds.GetInt(243989), (short)ResourceIds.GetInt(243993), ResourceIds.GetSingle(243997), (DrawingMode)ResourceIds.GetInt(244001));
					}

					// The right cross section is drawn only when it exists.
					if (crossSectionRight != null)
					{
						crossSectionRight.DrawXSecView(cadView, null, ResourceIds.GetInt(244005) != 0);
					}

					//Draws topo point
					short sPointIndex = (short)ResourceIds.GetInt(244009);
					// The section point sits at (fieldTwo, fieldThree), with an XDouble built from
					// ResourceIds values in place of a measured height.
					cadView.DrawTopoPoint(fieldTwo, fieldThree, ResourceIds.GetDouble(244013), "", "", new XDouble(ResourceIds.GetDouble(244021), ResourceIds.GetInt(244029) != 0), (short)ResourceIds.GetInt(244033), (short)ResourceIds.GetInt(244037), (short)ResourceIds.GetInt(244041), (short)ResourceIds.GetInt(244045), (DrawingMode)ResourceIds.GetInt(244049), (TopoPointType)ResourceIds.GetInt(244053), ResourceIds.GetInt(244057) != 0, ref sPointIndex, null);
				}
			}
		}
		

		private void OnZoomControlsReady(object sender, EventArgs e)
		{
			// resultCallback is assigned before SetupStakeout runs, so setup already sees the new
			// value.
			resultCallback = (ActivityCallback)ResourceIds.GetInt(244061);
			cadView.ShowZoomButtons();
			SetupStakeout();
		}
		
		/// <summary>
		/// Counts the topo points of the current view, or all of them.
		/// </summary>
		private void OnCountTopoPoints(bool bCurrentView, out int count)
		{
			// Both branches assign count, which satisfies the out parameter.
			if (bCurrentView)
				session.CountTopoPointsInView(cadView.GetCurrentView(), out count);
			else
				session.CountTopoPoints(out count);
		}

		/// <summary>
		/// Returns false and leaves the caller's array as it was when the line type entry is null. On
		/// success the array is replaced with the line type's stored Metrics.
		/// </summary>
		private bool GetLinetype(short index, ref float[] metrics)
		{
			LayerInfo linetype = session.LineTypes[index];
			// A null entry makes the method return false without touching metrics.
			if (linetype != null)
			{
				// metrics now holds the line type's own Metrics array.
				metrics = linetype.Metrics;
				return true;
			}

			return false;
		}
	} // End of class GPSStakeoutObject
} // End of namespace XPAD.Stakeout
