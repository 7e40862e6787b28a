/*
 * Drives the map side of a stakeout screen alongside a CAD view. It sets the center button icon
 * from the stakeout status and mode, and draws the stakeout point on the map after converting its
 * grid coordinates to latitude and longitude. It loads WMS layers, cycles the slope value shown on
 * the target arrow, shifts targets by an offset, and resets stakeout state. Switching views works
 * by replacing the shared drawPosition and hidePosition handlers: InitializeMapView points them at
 * map-side methods, and ResetToDefaultView, its fallback when map setup throws, points them at the
 * CAD-side refresh and clear methods.
 */
using Android.App;
using Android.Content.PM;
using Android.OS;
using System;
using System.Collections.Generic;
using System.Runtime;
using Android.Runtime;
using Android.Support.V4.App;
using Android.Views;
using Android.Widget;

using MIRITIA.Core;
using MIRITIA.Components.UI;
using MIRITIA.Cad;



using Osmdroid.Views.Overlay;
using Android.Hardware;
using System.Linq;
using Osmdroid.Util;
using Surveying;
using OsmMapViewer = MIRITIA.GMaps.OsmMapViewer;
using XYZPoint = MIRITIA.Core.XYZPoint;

namespace XPAD.Stakeout
{
	public partial class TPSStakeoutObject : BaseActivity , MIRITIA.Components.UI.ToolBar.IOnBarListener, ISensorEventListener
	{
		/// <summary>
		/// Picks the CenterButton image from stakeoutStatus. In the first status branch, phones and
		/// two specific modes share one image and tablets in other modes get another. A status that
		/// matches no branch leaves the current image in place.
		/// </summary>
		void UpdateStateIcon(){
			if( (int)stakeoutStatus == ResourceIds.GetInt(306549)){
				if( MIRITIA.Core.Utils.IsTablet(this) == false || (int)stakeoutMode == ResourceIds.GetInt(306553) || (int)stakeoutMode == ResourceIds.GetInt(306557)){
					CenterButton.SetImageResource(ResourceIds.GetInt(306561));	
				}else{
					CenterButton.SetImageResource(ResourceIds.GetInt(306565));
				}			
			}else if( stakeoutStatus == default(ViewState)){
				CenterButton.SetImageResource(ResourceIds.GetInt(306569));
			}else if( (int)stakeoutStatus == ResourceIds.GetInt(306573)){
				CenterButton.SetImageResource(ResourceIds.GetInt(306577));
			}else if( (int)stakeoutStatus == ResourceIds.GetInt(306581)){
				CenterButton.SetImageResource(ResourceIds.GetInt(306585));
			}		
		}
        private void InitializeMapView()
        {
            // Runs the handler of the view being left before drawPosition and hidePosition are replaced
            // below.
            hidePosition.Invoke();
            try
            {
                // Passing true makes the map reload only when the map settings changed after the
                // last initialization; mapChangedTicks is updated only after a successful call, so a
                // failed call retries the reload next time.
                MapViewer.InitializeMap(this, session.MapSettings.ChangedTicks > mapChangedTicks);
                mapChangedTicks = session.MapSettings.ChangedTicks;
                // The two views' visibilities come from resource values; ResetToDefaultView sets
                // them from a different pair of entries.
                cadView.Visibility = (ViewStates)ResourceIds.GetInt(306589);
                MapViewer.Visibility = (ViewStates)ResourceIds.GetInt(306593);
                // From here on, position drawing and hiding go to the map-side handlers instead of
                // the CAD-side ones.
                drawPosition = new DrawPointHandler(OnMapStateChanged);
                hidePosition = new HidePositionHandler(OnResetRequested);
            }
            catch
            {
                // Any exception during map setup falls back to the CAD-side state; mapChangedTicks
                // is left unchanged.
                ResetToDefaultView(null,null);
            }

        }
        /// <summary>
        /// Has an event-handler signature so it can also be attached to events. It restores
        /// Navigation and both views' visibilities, then routes drawing to RefreshStakeoutDisplay
        /// and hiding to ClearDirectionLine.
        /// </summary>
        private void ResetToDefaultView(object sender, EventArgs e)
        {
            Navigation = (StakeoutState)ResourceIds.GetInt(306597);
            MapViewer.Visibility = (ViewStates)ResourceIds.GetInt(306601);
            cadView.Visibility = (ViewStates)ResourceIds.GetInt(306605);
            drawPosition = new DrawPointHandler(RefreshStakeoutDisplay);
            hidePosition = new HidePositionHandler(ClearDirectionLine);
        }
        /// <summary>
        /// When center_position is true, it first selects the online or offline base map from the
        /// session setting, then draws StakeoutPoint as an unlabeled marker.
        /// </summary>
        private void RefreshMapMarker( OsmMapViewer mapview, bool center_position)
        {
         if( center_position == true ){
             if( session.CurrentShowMapOnline.OnlineMode ){
                MapViewer.CurrentMapOnline = session.CurrentShowMapOnline.MapOnline;
             }else{
                 MapViewer.SetOfflineMap(session.CurrentShowMapOnline.MapOnffline);
             }
         }
                    
         double LAT_RAD, LON_RAD, H;
         // Inverse turns grid XYZ into latitude and longitude in radians plus a height; when it
         // returns false, no marker is drawn.
         if( session.GpsStore.Inverse( StakeoutPoint.X, StakeoutPoint.Y, StakeoutPoint.Z, out LAT_RAD, out LON_RAD, out H)){
                // Both angles are converted to degrees for GPSPosition, and the height is passed
                // on unchanged.
                MIRITIA.Core.GPSPosition TSPoint = new GPSPosition(Maths.RadiansToDegrees(LAT_RAD, ResourceIds.GetInt(306609) != 0), Maths.RadiansToDegrees(LON_RAD, ResourceIds.GetInt(306613) != 0), H);
                Marker marker = MapViewer.DrawPoint("", TSPoint, Resource.Drawable.ic_topopoint_r);
         }


        }
        private void LoadWmsLayers(bool Online)
        {
            List<MIRITIA.GMaps.WMS.TWMSMap_Server> WMSList = null;
            if( Online){
                // ToList copies the chosen session list, so the map viewer receives its own list.
                WMSList = session.CurrentShowMapOnline.WMSOnlineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
            }else{
                WMSList = session.CurrentShowMapOnline.WMSOfflineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
            }
            if (WMSList != null)
            {
                MapViewer.LoadWMSLayer(WMSList, Online, ResourceIds.GetInt(306617) != 0);
            }

        }
        private void OpenMapSelector()
        {
            XPAD.MAP.dlgSelectMap.SelectMap(this, ResourceIds.GetInt(306621), MapViewer);
        }

		/// <summary>
		/// Applies the bubble margin; OnSecondaryActionClicked undoes it through ResetBubbleMargin.
		/// </summary>
		private void OnPrimaryActionClicked (object sender, EventArgs e)
		{
			SetBubbleMarginDp();
		}

		private void OnSecondaryActionClicked (object sender, EventArgs e)
		{
			ResetBubbleMargin();
		}

        private void OnMapStateChanged(bool enabled) { }
        private void OnResetRequested() { }
        private void OnSlopeChanged (object sender, EventArgs e)
		{	
			
			// Acts only in two stakeout modes; in any other mode a click does nothing.
			if( (int)stakeoutMode == ResourceIds.GetInt(306625) || (int)stakeoutMode == ResourceIds.GetInt(306629)){
				
				// Steps SlopeView through a four-state cycle, showing MinOffset, MaxOffset,
				// ToleranceBand and then the slope value. The arrow receives the signed value,
				// while its text shows the absolute value. If SlopeView matches no state, it keeps
				// its value and only the state icon is refreshed.
				if(SlopeView == default(StakeoutSlope)){
					
                    SlopeView = (StakeoutSlope)ResourceIds.GetInt(306633);
                    TargetArrow.SetValue(MinOffset, session.LineStore.FormatHeight(System.Math.Abs(MinOffset)));
				
				}else if((int)SlopeView == ResourceIds.GetInt(306637)){
					
					SlopeView = (StakeoutSlope)ResourceIds.GetInt(306641);
					TargetArrow.SetValue(MaxOffset, session.LineStore.FormatName(System.Math.Abs(MaxOffset)));
				
				}else if((int)SlopeView == ResourceIds.GetInt(306645)){
						
						SlopeView = (StakeoutSlope)ResourceIds.GetInt(306649);
						TargetArrow.SetValue(ToleranceBand, session.LineStore.FormatHeight(System.Math.Abs(ToleranceBand)));
				
						}else if((int)SlopeView == ResourceIds.GetInt(306653)){
							
							SlopeView = (StakeoutSlope)ResourceIds.GetInt(306657);
							TargetArrow.SetValue(slopeValue.Value, session.LineStore.FormatDistance(System.Math.Abs(slopeValue.Value)));
						
					}
				
				TargetArrow.SetStateValue(SlopeView);
				// While recording, the stakeout view is redrawn right away with the new value.
				if(IsRecording)
				{	
					UpdateStakeoutView(ResourceIds.GetInt(306661) != 0, ResourceIds.GetInt(306665) != 0);
				}
			
				
			}
		}

		
		private void UpdateOffsets(){
			
			// Each stakeout type applies targetX differently.
			if((int)stakeoutType == ResourceIds.GetInt(306669)){
				
				double D0, D1;
				XYZPoint P0 = TargetPoint;
				XYZPoint P1 = PreviousPoint;
				
				
				// Moves TargetPoint by targetX relative to PreviousPoint, then moves PreviousPoint
				// by -targetX relative to TargetPoint. D0 and D1 are discarded.
				Maths.DistSq2XY(P0.X, P0.Y,	P1.X, P1.Y, ResourceIds.GetDouble(306673), targetX, out TargetPoint.X, out TargetPoint.Y, out D0, out D1);
				Maths.DistSq2XY(P1.X, P1.Y,	P0.X, P0.Y, ResourceIds.GetDouble(306681), -targetX, out PreviousPoint.X, out PreviousPoint.Y, out D0, out D1);

				
			}else if((int)stakeoutType == ResourceIds.GetInt(306689)){
				
				// Northing is made non-negative first. With Northing -3 and targetX 1, it becomes
				// 4 when not paused and 2 when paused.
				Northing = Math.Abs(Northing);
				if(IsPaused){
					Northing -= targetX;	
				}else{
					Northing += targetX;	
				}
				
				
			}else if((int)stakeoutType == ResourceIds.GetInt(306693)){
				// Replaces the selection with the entity at parameter targetX; when nothing is
				// selected, the step is skipped.
				if(selectedEntity != null){
					
					CadEntity Poly = selectedEntity;
					selectedEntity = Poly.GetEntityAtParam(targetX);								
				}
				
			}
			
		}

		/// <summary>
		/// Restores height, left and right offsets, and the slope and auto-advance flags from
		/// resource values, then resets the panel, all three arrows and the voice navigator.
		/// </summary>
		void ResetStakeoutState()
		{
			LastHeight = ResourceIds.GetDouble(306697);
			OffsetLeft.IsValue = ResourceIds.GetInt(306705) != 0;
			OffsetLeft.Value = ResourceIds.GetDouble(306709);

			OffsetRight.IsValue = ResourceIds.GetInt(306717) != 0;
			OffsetRight.Value = ResourceIds.GetDouble(306721);

			IsSlopeMode = ResourceIds.GetInt(306729) != 0;
			IsAutoAdvance = ResourceIds.GetInt(306733) != 0;

			stakeoutPanel.ResetAll();
			LeftArrow.Reset();
			RightArrow.Reset();
			TargetArrow.Reset();
			vocalNavigator.Reset();
		}

        private void UpdateArrowVisibility()
        {
            // Sets the visibility of the target arrow's state icon, image and label, and its
            // enabled flag, from resource values.
            TargetArrow.m_imgState.Visibility = (ViewStates)ResourceIds.GetInt(306737);
            TargetArrow.m_image.Visibility = (ViewStates)ResourceIds.GetInt(306741);
            TargetArrow.m_label.Visibility = (ViewStates)ResourceIds.GetInt(306745);

            TargetArrow.Enabled = ResourceIds.GetInt(306749) != 0;
        }
	}

}
