/*
 * Handles the buttons, layout and map callbacks of the reference-line stakeout activity. The two
 * reference buttons cycle the primary and end distance references; each click updates that
 * button's icon, recomputes the reference offset and refreshes the display. ArrangeLayout switches
 * between a layout that shows the CAD or map view and one that hides both, building separate
 * RelativeLayout parameters for tablet or phone and for portrait or landscape. InitializeMapView
 * and ShowFallbackLayout choose whether the map or the CAD view is visible, and swap the
 * drawPosition and hidePosition delegates that the rest of the class calls. UpdateStakeoutOffset
 * shifts the staked object by the northing value in a way that depends on its type.
 */
using Android.Hardware;
using Android.Views;
using Android.Widget;
using MIRITIA.Components.UI;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.Core;
using MIRITIA.GMaps;
using MIRITIA.GMaps.WMS;
using System;
using System.Collections.Generic;
using System.Linq;
using Surveying;

namespace XPAD.Stakeout
{
	public partial class TPSReferenceLine : BaseActivity, IOnBarListener, ISensorEventListener
	{
		#region Boutons de l'écran
		/// <summary>
		/// Two-way toggle: fromTargetPosition becomes one ResourceIds value, and any other value
		/// becomes a second one. The icon is updated before the offset is recomputed and the
		/// display refreshed, so what is drawn matches the new reference.
		/// </summary>
		void OnPrimaryReferenceClicked(object sender, EventArgs eventArgs)
		{
			if (primaryDistanceReference == TReferenceLineDistanceReference.fromTargetPosition)
			{
				primaryDistanceReference = (TReferenceLineDistanceReference)(ResourceIds.GetInt(6588));
			}
			else
			{
				primaryDistanceReference = (TReferenceLineDistanceReference)(ResourceIds.GetInt(6592));
			}
			UpdatePrimaryReferenceView();
			ComputeReferenceOffset();
			RefreshDisplay(ResourceIds.GetInt(6596) != 0);
		}

		/// <summary>
		/// Sets both the button image and the arrow mode from the current primary reference. A
		/// value that matches neither branch leaves the previous image and arrow mode in place.
		/// </summary>
		void UpdatePrimaryReferenceView()
		{
			if (primaryDistanceReference == TReferenceLineDistanceReference.fromTargetPosition)
			{
				modeButton.SetImageResource(ResourceIds.GetInt(6600));
				directionArrow.SetMode((StakeoutArrowMode)(ResourceIds.GetInt(6604)));
			}
			else if (primaryDistanceReference == (TReferenceLineDistanceReference)(ResourceIds.GetInt(6608)))
			{
				modeButton.SetImageResource(ResourceIds.GetInt(6612));
				directionArrow.SetMode((StakeoutArrowMode)(ResourceIds.GetInt(6616)));
			}
		}
		/// <summary>
		/// Cycles endReference through values read from ResourceIds. fromTargetPosition moves to
		/// one value, the value compared in the else-if branch moves to another, and anything else
		/// falls back to a third.
		/// </summary>
		private void OnSecondaryReferenceClicked(object sender, EventArgs eventArgs)
		{
			if (endReference == TReferenceLineDistanceReference.fromTargetPosition)
			{
				endReference = (TReferenceLineDistanceReference)(ResourceIds.GetInt(6620));
			}
			else if (endReference == (TReferenceLineDistanceReference)(ResourceIds.GetInt(6624)))
			{
				endReference = (TReferenceLineDistanceReference)(ResourceIds.GetInt(6628));
			}
			else
			{
				endReference = (TReferenceLineDistanceReference)(ResourceIds.GetInt(6632));
			}
			UpdateSecondaryReferenceView();
			ComputeReferenceOffset();
			RefreshDisplay(ResourceIds.GetInt(6636) != 0);
		}
		/// <summary>
		/// Only three endReference values change the distance button image. Any other value keeps
		/// whatever image was last set.
		/// </summary>
		private void UpdateSecondaryReferenceView()
		{
			if (endReference == TReferenceLineDistanceReference.fromTargetPosition)
			{
				distanceButton.SetImageResource(ResourceIds.GetInt(6640));
			}
			else if (endReference == (TReferenceLineDistanceReference)(ResourceIds.GetInt(6644)))
			{
				distanceButton.SetImageResource(ResourceIds.GetInt(6648));
			}
			else if (endReference == (TReferenceLineDistanceReference)(ResourceIds.GetInt(6652)))
			{
				distanceButton.SetImageResource(ResourceIds.GetInt(6656));
			}
		}
		/// <summary>
		/// Acts as a toggle. If the CAD or map view is visible, both are hidden and the arrow is
		/// re-anchored; otherwise the CAD view is shown. A second call therefore reverses the
		/// first.
		/// </summary>
		void ArrangeLayout(object sender, EventArgs e)
		{
			RelativeLayout.LayoutParams params_Layout;
			// On a tablet, stakeoutPanel stays in the layout and is reset at the end. On a phone,
			// its visibility is switched instead.
			if (MIRITIA.Core.Utils.IsTablet(this))
			{
				if (cadView.Visibility == ViewStates.Visible || mapViewer.Visibility == ViewStates.Visible)
				{
					// hidePosition runs before the views are hidden. What it does depends on
					// whether InitializeMapView or ShowFallbackLayout set it last.
					hidePosition();
					cadView.Visibility = (ViewStates)ResourceIds.GetInt(6660);
					mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(6664);
					// The arrow layout gets an extra rule only in landscape, so the two
					// orientations position it differently.
					RelativeLayout arrowLayout = FindViewById<RelativeLayout>(ResourceIds.GetInt(6668));
					params_Layout = new RelativeLayout.LayoutParams(ResourceIds.GetInt(6672), ResourceIds.GetInt(6676));
					params_Layout.AddRule((LayoutRules)ResourceIds.GetInt(6680), ResourceIds.GetInt(6684));
					params_Layout.AddRule((LayoutRules)ResourceIds.GetInt(6688), ResourceIds.GetInt(6692));
					if (MIRITIA.Core.Utils.IsLandscape(this))
					{
						params_Layout.AddRule((LayoutRules)ResourceIds.GetInt(6696), ResourceIds.GetInt(6700));
					}
					arrowLayout.LayoutParameters = params_Layout;
					// bubbleView is repositioned only in portrait; in landscape it keeps its
					// existing parameters.
					if (MIRITIA.Core.Utils.IsLandscape(this) == false) // portrait
					{
						params_Layout = new RelativeLayout.LayoutParams(ResourceIds.GetInt(6704), ResourceIds.GetInt(6708));
						params_Layout.AddRule((LayoutRules)ResourceIds.GetInt(6712));
						params_Layout.AddRule((LayoutRules)ResourceIds.GetInt(6716), ResourceIds.GetInt(6720));
						bubbleView.LayoutParameters = params_Layout;
					}
				}
				else
				{
					// Only one dimension comes from DPToPixel: the width in landscape and the
					// height in portrait. The panel size along that axis therefore scales with
					// screen density.
					RelativeLayout stakeOutLayout = FindViewById<RelativeLayout>(ResourceIds.GetInt(6724));
					if (MIRITIA.Core.Utils.IsLandscape(this))
					{
						params_Layout = new RelativeLayout.LayoutParams(MIRITIA.Core.Graphics.DPToPixel(this, ResourceIds.GetInt(6728)), ResourceIds.GetInt(6732));
					}
					else
					{
						params_Layout = new RelativeLayout.LayoutParams(ResourceIds.GetInt(6736), MIRITIA.Core.Graphics.DPToPixel(this, ResourceIds.GetInt(6740)));
					}
					params_Layout.AddRule((LayoutRules)ResourceIds.GetInt(6744), ResourceIds.GetInt(6748));
					if (MIRITIA.Core.Utils.IsLandscape(this))
					{
						params_Layout.AddRule((LayoutRules)ResourceIds.GetInt(6752), ResourceIds.GetInt(6756));
					}
					stakeOutLayout.LayoutParameters = params_Layout;
					if (MIRITIA.Core.Utils.IsLandscape(this) == false) // portrait
					{
						params_Layout = new RelativeLayout.LayoutParams(ResourceIds.GetInt(6760), ResourceIds.GetInt(6764));
						params_Layout.AddRule((LayoutRules)ResourceIds.GetInt(6768));
						params_Layout.AddRule((LayoutRules)ResourceIds.GetInt(6772), ResourceIds.GetInt(6776));
						bubbleView.LayoutParameters = params_Layout;
					}
					cadView.Visibility = (ViewStates)ResourceIds.GetInt(6780);
				}
				// Runs after either tablet branch, whether the views were just shown or hidden.
				stakeoutPanel.ResetAll();
			}
			else
			{
				// Phone path. Here stakeoutPanel visibility is switched in place of the tablet's
				// ResetAll call.
				if (cadView.Visibility == ViewStates.Visible || mapViewer.Visibility == ViewStates.Visible)
				{
					hidePosition();
					cadView.Visibility = (ViewStates)ResourceIds.GetInt(6784);
					mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(6788);
					RelativeLayout arrowLayout = FindViewById<RelativeLayout>(ResourceIds.GetInt(6792));
					params_Layout = new RelativeLayout.LayoutParams(ResourceIds.GetInt(6796), ResourceIds.GetInt(6800));
					params_Layout.AddRule((LayoutRules)ResourceIds.GetInt(6804), ResourceIds.GetInt(6808));
					params_Layout.AddRule((LayoutRules)ResourceIds.GetInt(6812), ResourceIds.GetInt(6816));
					if (MIRITIA.Core.Utils.IsLandscape(this))
					{
						params_Layout.AddRule((LayoutRules)ResourceIds.GetInt(6820), ResourceIds.GetInt(6824));
					}
					arrowLayout.LayoutParameters = params_Layout;
					stakeoutPanel.Visibility = (ViewStates)ResourceIds.GetInt(6828);
				}
				else
				{
					stakeoutPanel.Visibility = (ViewStates)ResourceIds.GetInt(6832);
					RelativeLayout cadLayout = FindViewById<RelativeLayout>(ResourceIds.GetInt(6836));
					// The width is the display width divided by a ResourceIds value using integer
					// division, so any remainder pixels are dropped.
					params_Layout = new RelativeLayout.LayoutParams(Resources.DisplayMetrics.WidthPixels / ResourceIds.GetInt(6840), ResourceIds.GetInt(6844));
					params_Layout.AddRule((LayoutRules)ResourceIds.GetInt(6848), ResourceIds.GetInt(6852));
					params_Layout.AddRule((LayoutRules)ResourceIds.GetInt(6856), ResourceIds.GetInt(6860));
					cadLayout.LayoutParameters = params_Layout;
					params_Layout = new RelativeLayout.LayoutParams(ResourceIds.GetInt(6864), ResourceIds.GetInt(6868));
					params_Layout.AddRule((LayoutRules)ResourceIds.GetInt(6872), ResourceIds.GetInt(6876));
					params_Layout.AddRule((LayoutRules)ResourceIds.GetInt(6880), ResourceIds.GetInt(6884));
					params_Layout.AddRule((LayoutRules)ResourceIds.GetInt(6888), ResourceIds.GetInt(6892));
					if (MIRITIA.Core.Utils.IsLandscape(this))
					{
						params_Layout.AddRule((LayoutRules)ResourceIds.GetInt(6896), ResourceIds.GetInt(6900));
					}
					// The same LayoutParams instance goes to both cadView and mapViewer, so the
					// two views share one placement.
					cadView.LayoutParameters = params_Layout;
					mapViewer.LayoutParameters = params_Layout;
					cadView.Visibility = (ViewStates)ResourceIds.GetInt(6904);
				}
			}
			// Must come after the visibility changes above, because UpdateViewToggleIcon reads the
			// current visibility.
			UpdateViewToggleIcon();
			// isVisible is set from the same ResourceIds value in every branch.
			isVisible = ResourceIds.GetInt(6908) != 0;
		}
		/// <summary>
		/// Picks the center button image by whether the CAD view or the map is currently showing.
		/// </summary>
		private void UpdateViewToggleIcon()
		{
			if ((cadView.Visibility == ViewStates.Visible || mapViewer.Visibility == ViewStates.Visible))
			{
				centerButton.SetImageResource(ResourceIds.GetInt(6912));
			}
			else
			{
				centerButton.SetImageResource(ResourceIds.GetInt(6916));
			}
		}
		/// <summary>
		/// hidePosition is called first, using whichever delegate was set previously, before this
		/// method may replace it.
		/// </summary>
		private void InitializeMapView()
		{
			hidePosition();
			try
			{
				// The second argument is true only when CurrentProject is greater than the stored
				// elapsedTicks. Storing it right after means a repeat call for the same project
				// passes false.
				mapViewer.InitializeMap(this, session.ProjectManager.CurrentProject > elapsedTicks);
				elapsedTicks = session.ProjectManager.CurrentProject;
				cadView.Visibility = (ViewStates)ResourceIds.GetInt(6920);
				mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(6924);
				// These handlers are no-ops. With the map shown, hidePosition in ArrangeLayout
				// does nothing, while the fallback hides the direction line.
				drawPosition = new DrawPointHandler(OnVisibilityChanged);
				hidePosition = new HidePositionHandler(OnReset);
			}
			catch
			{
				// Any exception from map initialization, or from the statements after it, leads to
				// the CAD fallback. If InitializeMap throws, elapsedTicks is not updated.
				ShowFallbackLayout(null, null);
			}
		}
		/// <summary>
		/// Has the EventArgs handler signature so it can be wired to an event; here it is also
		/// called directly with nulls. Pointing the delegates at the direction-line methods makes
		/// later drawPosition and hidePosition calls act on the CAD view.
		/// </summary>
		private void ShowFallbackLayout(object sender, EventArgs e)
		{
			mapViewer.Visibility = (ViewStates)ResourceIds.GetInt(6928);
			cadView.Visibility = (ViewStates)ResourceIds.GetInt(6932);
			drawPosition = new DrawPointHandler(UpdateDirectionLine);
			hidePosition = new HidePositionHandler(HideDirectionLine);
		}
		#endregion
		#region callback souris MIRITIAMap
		/// <summary>
		/// When p_ONzoom is set, the map source is chosen from GeoReference: the online map in
		/// online mode, otherwise the offline map.
		/// </summary>
		void OnMapReady(OsmMapViewer p_MapView, bool p_ONzoom)
		{
			if (p_ONzoom)
			{
				if (session.GeoReference.OnlineMode)
				{
					mapViewer.CurrentMapOnline = session.GeoReference.MapOnline;
				}
				else
				{
					mapViewer.SetOfflineMap(session.GeoReference.MapOnffline);
				}
			}
			if (drawPoint)
			{
				double l_Lat, l_Lng, l_Alt;
				// Inverse returns longitude before latitude, and GPSPosition is built with the
				// same longitude-first order. The point is drawn only when Inverse reports
				// success.
				if (session.GpsStore.Inverse(referencePoint.X, referencePoint.Y, referencePoint.Z, out l_Lng, out l_Lat, out l_Alt))
				{
					GPSPosition gpsPosCentre = new GPSPosition(MIRITIA.Core.Maths.RadiansToDegrees(l_Lng, ResourceIds.GetInt(6936) != 0), MIRITIA.Core.Maths.RadiansToDegrees(l_Lat, ResourceIds.GetInt(6940) != 0), l_Alt);
					mapViewer.DrawPoint("", gpsPosCentre, MIRITIACad.Resource.Drawable.ic_topopoint_r);
				}
			}
		}
		#endregion
		#region Gestion Layer WMS
		/// <summary>
		/// The flag selects between the online and the offline WMS server list. The same flag is
		/// passed on to LoadWMSLayer.
		/// </summary>
		private void LoadWmsLayers(bool p_InternetOnLineWMSLayer)
		{
			List<TWMSMap_Server> l_ListWMSMaps = null;
			if (p_InternetOnLineWMSLayer)
			{
				l_ListWMSMaps = session.GeoReference.WMSOnlineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
			}
			else
			{
				l_ListWMSMaps = session.GeoReference.WMSOfflineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
			}
			if (l_ListWMSMaps != null)
			{
				mapViewer.LoadWMSLayer(l_ListWMSMaps, p_InternetOnLineWMSLayer, ResourceIds.GetInt(6944) != 0);
			}
		}
		#endregion

		#region Gestion Map OffLine
		/// <summary>
		/// Opens the map selection dialog, passing mapRequestCode and mapViewer.
		/// </summary>
		private void ShowMapSelector()
		{
			XPAD.MAP.dlgSelectMap.SelectMap(this, mapRequestCode, mapViewer);
		}
		#endregion
		/// <summary>
		/// Toolbar handlers: the primary action applies the bubble's right margin in dp, and the
		/// secondary action resets it.
		/// </summary>
		private void OnToolbarActionClicked(object sender, EventArgs e)
		{
			SetBubbleRightMarginDp();
		}
		private void OnSecondaryActionClicked(object sender, EventArgs e)
		{
			ResetBubbleRightMargin();
		}
		private void OnVisibilityChanged(bool p_Enough)
		{
		}
		private void OnReset()
		{
		}
		/// <summary>
		/// Applies the northing offset to the current stake-out object. The object type decides
		/// whether endpoints move, the arc radius changes, or the entity is replaced.
		/// </summary>
		void UpdateStakeoutOffset()
		{
			if (stakeoutType == (ObjectStakeoutType)ResourceIds.GetInt(6948))
			{
				double p_AzimBC, p_DistBC;
				var pt1 = firstPoint;
				var pt2 = endPoint;
				// Offsets the first point using the direction from the first point toward the end
				// point. The second call goes from the end point back toward the start with the
				// negated northing, so the two ends are offset consistently. The azimuth and
				// distance outputs are not used.
				MIRITIA.Core.Maths.DistSq2XY(pt1.X, pt1.Y,
												pt2.X, pt2.Y, ResourceIds.GetDouble(6952),
												northing,
												out firstPoint.X, out firstPoint.Y,
												out p_AzimBC, out p_DistBC);
				MIRITIA.Core.Maths.DistSq2XY(pt2.X, pt2.Y,
												pt1.X, pt1.Y, ResourceIds.GetDouble(6960),
												-northing,
												out endPoint.X, out endPoint.Y,
												out p_AzimBC, out p_DistBC);
			}
			else if (stakeoutType == (ObjectStakeoutType)ResourceIds.GetInt(6968))
			{
				// The radius is made positive before the offset is applied. For example, a stored
				// radius of -50 with northing 2 becomes 48 for a clockwise arc and 52 otherwise.
				arcRadius = Math.Abs(arcRadius);
				if (isClockwiseArc)
				{
					arcRadius = arcRadius - northing;
				}
				else arcRadius = arcRadius + northing;
			}
			else if (stakeoutType == (ObjectStakeoutType)ResourceIds.GetInt(6972))
			{
				CadEntity entity = objectDrawer;
				// Replaces objectDrawer with the entity returned for parameter northing.
				objectDrawer = entity.GetEntityAtParam(northing);
			}
		}
	}
}
