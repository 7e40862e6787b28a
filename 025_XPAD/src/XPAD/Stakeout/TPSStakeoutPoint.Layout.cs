/*
 * Arranges the stakeout screen's panel, CAD view, map view and bubble view for tablets and phones,
 * switching between the panel and a drawing view each time the orientation handler runs, then
 * refreshing the toggle button image. InitializeMap and ResetViews choose which drawing view is
 * active and swap the drawPosition and hidePosition delegates, so later callers draw on or clear
 * the matching view; if map setup throws, the code falls back to ResetViews. DrawStakeoutPoint
 * converts the target point to geographic coordinates and marks it on the map, LoadWmsLayers hands
 * the online or offline WMS server list to the map view, and ShowMapSelector opens a map choice
 * dialog. Visibility states, layout rules, sizes and some flags are read through ResourceIds
 * lookups rather than literals.
 */
using System;
using System.Collections.Generic;
using MIRITIA.Components.UI;
using Android.Hardware;
using MIRITIA.Core;
using static MIRITIA.Components.UI.ToolBar;
using MIRITIA.GMaps;
using MIRITIA.GMaps.WMS;
using Osmdroid.Views.Overlay;
using System.Linq;
using Android.Widget;
using Android.Views;
using XPAD.MAP;
using Surveying;

namespace XPAD.Stakeout
{
    public partial class TPSStakeoutPoint : BaseActivity, IOnBarListener, ISensorEventListener
    {
        #region EVENTS
        /// <summary>
        /// Chooses a layout from the views' current visibility. On tablets there are three cases: a
        /// drawing view and the panel both visible; both drawing views in the looked-up state with
        /// the panel visible; anything else. On phones there are two cases: a drawing view visible
        /// or not. When a drawing view is restored, currentState decides which one: the default
        /// StakeoutMode picks cadView, the state equal to a looked-up integer picks mapView, and
        /// any other state leaves both visibilities as already set.
        /// </summary>
        void UpdateLayoutForOrientation(object sender, EventArgs e)
        {
            if (MIRITIA.Core.Utils.IsTablet(this))
            {
                // This test compares directly against ViewStates.Visible, so it catches either
                // drawing view being shown while the panel is also shown.
                if ((cadView.Visibility == ViewStates.Visible || mapView.Visibility == ViewStates.Visible) && stakeoutPanel.Visibility == ViewStates.Visible)
                {
                    // hidePosition is swapped between OnIdle and ClearDirectionLine by InitializeMap
                    // and ResetViews, so this runs whichever idle handler matches the view that is
                    // about to be hidden.
                    hidePosition();
                    // Both drawing views take looked-up visibilities, and then the container found
                    // by id gets fresh layout params.
                    cadView.Visibility = (ViewStates)ResourceIds.GetInt(298477);
                    mapView.Visibility = (ViewStates)ResourceIds.GetInt(298481);

                    var r2 = FindViewById<RelativeLayout>(ResourceIds.GetInt(298485));
                    var mLayoutParams2 = new RelativeLayout.LayoutParams(ResourceIds.GetInt(298489), ResourceIds.GetInt(298493));
                    mLayoutParams2.AddRule((LayoutRules)ResourceIds.GetInt(298497), ResourceIds.GetInt(298501));
                    mLayoutParams2.AddRule((LayoutRules)ResourceIds.GetInt(298505), ResourceIds.GetInt(298509));
                    // Landscape adds one more rule, so the container is positioned differently in
                    // each orientation.
                    if (MIRITIA.Core.Utils.IsLandscape(this))
                        mLayoutParams2.AddRule((LayoutRules)ResourceIds.GetInt(298513), ResourceIds.GetInt(298517));

                    r2.LayoutParameters = mLayoutParams2;

                    // Only portrait moves bubbleView; in landscape its existing params are kept.
                    if (!MIRITIA.Core.Utils.IsLandscape(this))
                    {
                        var r1 = new RelativeLayout.LayoutParams(ResourceIds.GetInt(298521), ResourceIds.GetInt(298525));
                        r1.AddRule((LayoutRules)ResourceIds.GetInt(298529));
                        r1.AddRule((LayoutRules)ResourceIds.GetInt(298533), ResourceIds.GetInt(298537));
                        bubbleView.LayoutParameters = r1;
                    }
                }
                else if (cadView.Visibility == (ViewStates)ResourceIds.GetInt(298541) && mapView.Visibility == (ViewStates)ResourceIds.GetInt(298545) && stakeoutPanel.Visibility == ViewStates.Visible)
                {
                    // Second tablet case: the panel's visibility changes first, then the container
                    // is resized for the drawing view.
                    stakeoutPanel.Visibility = (ViewStates)ResourceIds.GetInt(298549);
                    var r2 = FindViewById<RelativeLayout>(ResourceIds.GetInt(298553));
                    RelativeLayout.LayoutParams mLayoutParams;
                    // The portrait height goes through Graphics.DPToPixel, so that looked-up value
                    // is in dp, while the other sizes are passed as they are.
                    if (MIRITIA.Core.Utils.IsLandscape(this))
                        mLayoutParams = new RelativeLayout.LayoutParams(ResourceIds.GetInt(298557), ResourceIds.GetInt(298561));
                    else
                        mLayoutParams = new RelativeLayout.LayoutParams(ResourceIds.GetInt(298565), Graphics.DPToPixel(this, ResourceIds.GetInt(298569)));

                    mLayoutParams.AddRule((LayoutRules)ResourceIds.GetInt(298573), ResourceIds.GetInt(298577));
                    mLayoutParams.AddRule((LayoutRules)ResourceIds.GetInt(298581), ResourceIds.GetInt(298585));
                    r2.LayoutParameters = mLayoutParams;

                    // Only one of the two drawing views is updated here, chosen by currentState.
                    if (currentState == default(StakeoutMode))
                    {
                        cadView.Visibility = (ViewStates)ResourceIds.GetInt(298589);
                    }
                    else if ((int)currentState == ResourceIds.GetInt(298593))
                    {
                        mapView.Visibility = (ViewStates)ResourceIds.GetInt(298597);
                    }

                    // In portrait both drawing views are given the same LayoutParams instance, so
                    // they share one size and set of rules.
                    if (!MIRITIA.Core.Utils.IsLandscape(this))
                    {
                        var r1 = new RelativeLayout.LayoutParams(ResourceIds.GetInt(298601), ResourceIds.GetInt(298605));
                        r1.AddRule((LayoutRules)ResourceIds.GetInt(298609), ResourceIds.GetInt(298613));
                        r1.AddRule((LayoutRules)ResourceIds.GetInt(298617), ResourceIds.GetInt(298621));
                        r1.AddRule((LayoutRules)ResourceIds.GetInt(298625), ResourceIds.GetInt(298629));
                        cadView.LayoutParameters = r1;
                        mapView.LayoutParameters = r1;
                    }
                }
                else
                {

                    // Fallback tablet case for every other combination of visibilities.
                    stakeoutPanel.Visibility = (ViewStates)ResourceIds.GetInt(298633);

                    if (currentState == default(StakeoutMode))
                    {
                        cadView.Visibility = (ViewStates)ResourceIds.GetInt(298637);
                    }
                    else if ((int)currentState == ResourceIds.GetInt(298641))
                    {
                        mapView.Visibility = (ViewStates)ResourceIds.GetInt(298645);
                    }

                    if (!MIRITIA.Core.Utils.IsLandscape(this))
                    {
                        var r1 = new RelativeLayout.LayoutParams(ResourceIds.GetInt(298649), ResourceIds.GetInt(298653));
                        r1.AddRule((LayoutRules)ResourceIds.GetInt(298657), ResourceIds.GetInt(298661));
                        r1.AddRule((LayoutRules)ResourceIds.GetInt(298665), ResourceIds.GetInt(298669));
                        cadView.LayoutParameters = r1;
                        mapView.LayoutParameters = r1;
                    }

                    var r2 = FindViewById<RelativeLayout>(ResourceIds.GetInt(298673));
                    RelativeLayout.LayoutParams mLayoutParams;
                    // Landscape converts the width from dp and portrait converts the height, so
                    // the container keeps a fixed thickness on whichever side it is placed.
                    if (MIRITIA.Core.Utils.IsLandscape(this))
                        mLayoutParams = new RelativeLayout.LayoutParams(Graphics.DPToPixel(this, ResourceIds.GetInt(298677)), ResourceIds.GetInt(298681));
                    else
                        mLayoutParams = new RelativeLayout.LayoutParams(ResourceIds.GetInt(298685), Graphics.DPToPixel(this, ResourceIds.GetInt(298689)));
                    mLayoutParams.AddRule((LayoutRules)ResourceIds.GetInt(298693), ResourceIds.GetInt(298697));
                    if (MIRITIA.Core.Utils.IsLandscape(this))
                        mLayoutParams.AddRule((LayoutRules)ResourceIds.GetInt(298701), ResourceIds.GetInt(298705));
                    r2.LayoutParameters = mLayoutParams;
                    if (!MIRITIA.Core.Utils.IsLandscape(this))
                    {
                        var r1 = new RelativeLayout.LayoutParams(ResourceIds.GetInt(298709), ResourceIds.GetInt(298713));
                        r1.AddRule((LayoutRules)ResourceIds.GetInt(298717));
                        r1.AddRule((LayoutRules)ResourceIds.GetInt(298721), ResourceIds.GetInt(298725));
                        bubbleView.LayoutParameters = r1;
                    }
                }
                // Runs after every tablet case, so the panel is reset whatever branch was taken.
                stakeoutPanel.ResetAll();
            }
            else
            {
                // Phone branch: the panel is not tested here, only whether either drawing view is
                // shown.
                if (cadView.Visibility == ViewStates.Visible || mapView.Visibility == ViewStates.Visible)
                {
                    hidePosition();
                    cadView.Visibility = (ViewStates)ResourceIds.GetInt(298729);
                    mapView.Visibility = (ViewStates)ResourceIds.GetInt(298733);

                    var r2 = FindViewById<RelativeLayout>(ResourceIds.GetInt(298737));
                    var mLayoutParams2 = new RelativeLayout.LayoutParams(ResourceIds.GetInt(298741), ResourceIds.GetInt(298745));
                    mLayoutParams2.AddRule((LayoutRules)ResourceIds.GetInt(298749), ResourceIds.GetInt(298753));
                    mLayoutParams2.AddRule((LayoutRules)ResourceIds.GetInt(298757), ResourceIds.GetInt(298761));
                    if (MIRITIA.Core.Utils.IsLandscape(this))
                        mLayoutParams2.AddRule((LayoutRules)ResourceIds.GetInt(298765), ResourceIds.GetInt(298769));
                    r2.LayoutParameters = mLayoutParams2;
                    stakeoutPanel.Visibility = (ViewStates)ResourceIds.GetInt(298773);
                }
                else
                {
                    stakeoutPanel.Visibility = (ViewStates)ResourceIds.GetInt(298777);
                    var r2 = FindViewById<RelativeLayout>(ResourceIds.GetInt(298781));
                    // The width is the screen width in pixels divided by a looked-up divisor using
                    // integer division; with a divisor of 3, a 1080-pixel screen gives 360.
                    var mLayoutParams = new RelativeLayout.LayoutParams(Resources.DisplayMetrics.WidthPixels / ResourceIds.GetInt(298785), ResourceIds.GetInt(298789));
                    mLayoutParams.AddRule((LayoutRules)ResourceIds.GetInt(298793), ResourceIds.GetInt(298797));
                    mLayoutParams.AddRule((LayoutRules)ResourceIds.GetInt(298801), ResourceIds.GetInt(298805));
                    r2.LayoutParameters = mLayoutParams;

                    // One params object is built and given to both drawing views; landscape adds
                    // an extra rule before it is assigned.
                    var re1 = new RelativeLayout.LayoutParams(ResourceIds.GetInt(298809), ResourceIds.GetInt(298813));
                    re1.AddRule((LayoutRules)ResourceIds.GetInt(298817), ResourceIds.GetInt(298821));
                    re1.AddRule((LayoutRules)ResourceIds.GetInt(298825), ResourceIds.GetInt(298829));
                    re1.AddRule((LayoutRules)ResourceIds.GetInt(298833), ResourceIds.GetInt(298837));
                    if (MIRITIA.Core.Utils.IsLandscape(this))
                        re1.AddRule((LayoutRules)ResourceIds.GetInt(298841), ResourceIds.GetInt(298845));

                    cadView.LayoutParameters = re1;
                    mapView.LayoutParameters = re1;
                    if (currentState == default(StakeoutMode))
                    {
                        cadView.Visibility = (ViewStates)ResourceIds.GetInt(298849);
                    }
                    else if ((int)currentState == ResourceIds.GetInt(298853))
                    {
                        mapView.Visibility = (ViewStates)ResourceIds.GetInt(298857);
                    }
                }
            }

            // Runs after every tablet and phone branch, so the button image follows the new
            // visibilities.
            UpdateToggleImage();
        }

        /// <summary>
        /// Tests three combinations in order, and the first match sets the skipButton image and
        /// returns. If none match, the image is left unchanged.
        /// </summary>
        private void UpdateToggleImage()
        {
            if (cadView.Visibility == ViewStates.Visible || mapView.Visibility == ViewStates.Visible)
            {
                if (stakeoutPanel.Visibility == ViewStates.Visible)
                {
                    skipButton.SetImageResource(ResourceIds.GetInt(298861));
                    return;
                }
            }
            // This is reached only when a drawing view is visible but the panel is not
            // ViewStates.Visible, so the panel's looked-up state is tested next.
            if (cadView.Visibility == ViewStates.Visible || mapView.Visibility == ViewStates.Visible)
            {
                if (stakeoutPanel.Visibility == (ViewStates)ResourceIds.GetInt(298865))
                {
                    skipButton.SetImageResource(ResourceIds.GetInt(298869));
                    return;
                }
            }
            // Last case: both drawing views in the looked-up states while the panel is visible.
            if (cadView.Visibility == (ViewStates)ResourceIds.GetInt(298873) && mapView.Visibility == (ViewStates)ResourceIds.GetInt(298877))
            {
                if (stakeoutPanel.Visibility == ViewStates.Visible)
                {
                    skipButton.SetImageResource(ResourceIds.GetInt(298881));
                    return;
                }
            }
        }

        /// <summary>
        /// Calls the current hidePosition before the delegates are swapped, so the handler for the
        /// view that was active clears it first.
        /// </summary>
        private void InitializeMap()
        {
            hidePosition();
            try
            {
                // The flag is true only when the session data's timestamp is newer than the last
                // one recorded. For example, a timestamp of 500 against lastTickMillis of 400
                // passes true; the stored value then becomes 500, so the next call passes false
                // unless the data changes again.
                mapView.InitializeMap(this, session.ObjectData.TimeStamp > lastTickMillis);
                lastTickMillis = session.ObjectData.TimeStamp;

                cadView.Visibility = (ViewStates)ResourceIds.GetInt(298885);
                mapView.Visibility = (ViewStates)ResourceIds.GetInt(298889);

                // The map delegates are set only after map setup succeeds. If InitializeMap
                // throws, lastTickMillis and these delegates are not touched here.
                drawPosition = new DrawPointCallback(OnRemoteControlChanged);
                hidePosition = new HidePositionHandler(OnIdle);
            }
            catch
            {
                // Any exception, from setup or from the visibility lookups, falls back to the CAD
                // configuration.
                ResetViews(null, null);
            }
        }

        /// <summary>
        /// Has the EventHandler signature, so it can be attached to events as well as called
        /// directly. It sets currentState from a lookup, applies looked-up visibilities to both
        /// views, and points the draw and hide delegates at the CAD handlers.
        /// </summary>
        private void ResetViews(object sender, EventArgs e)
        {
            currentState = (StakeoutMode)ResourceIds.GetInt(298893);
            mapView.Visibility = (ViewStates)ResourceIds.GetInt(298897);
            cadView.Visibility = (ViewStates)ResourceIds.GetInt(298901);

            drawPosition = new DrawPointCallback(RefreshDrawing);
            hidePosition = new HidePositionHandler(ClearDirectionLine);
        }

        /// <summary>
        /// On the first call, pFirst selects the base map: the layers manager's online map in
        /// online mode, otherwise its offline map.
        /// </summary>
        private void DrawStakeoutPoint(OsmMapViewer pMapOnline, bool pFirst)
        {
            if (pFirst == true)
            {
                if (session.LayersManager.OnlineMode)
                {
                    mapView.CurrentMapOnline = session.LayersManager.MapOnline;
                }
                else
                {
                    mapView.SetOfflineMap(session.LayersManager.MapOnffline);
                }
            }

            double lat, lon, alt;
            // Converts the target point's X, Y and Z into latitude, longitude and altitude. The
            // angles are in radians, as the RadiansToDegrees calls below show. If the conversion
            // fails, no marker is drawn.
            bool successConvert = session.GpsStore.Inverse(targetPoint.X, targetPoint.Y, targetPoint.Z, out lat, out lon, out alt);
            if (successConvert)
            {
                // The second argument to RadiansToDegrees is a bool taken from whether a looked-up
                // integer is nonzero.
                GPSPosition coordsPosition = new GPSPosition(Maths.RadiansToDegrees(lat, ResourceIds.GetInt(298905) != 0), Maths.RadiansToDegrees(lon, ResourceIds.GetInt(298909) != 0), alt);
                Marker m = mapView.DrawPoint(pointName, coordsPosition, MIRITIACad.Resource.Drawable.ic_topopoint_r);
            }
        }

        /// <summary>
        /// The mode decides whether the online or offline WMS list is copied and passed on, along
        /// with the mode and a flag from a looked-up integer.
        /// </summary>
        private void LoadWmsLayers(bool pOnlineMode)
        {
            System.Collections.Generic.List<TWMSMap_Server> lWMSServers = null;
            if (pOnlineMode)
            {
                lWMSServers = session.LayersManager.WMSOnlineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
            }
            else
            {
                lWMSServers = session.LayersManager.WMSOfflineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
            }
            if (lWMSServers != null)
            {
                mapView.LoadWMSLayer(lWMSServers, pOnlineMode, ResourceIds.GetInt(298913) != 0);
            }
        }

        /// <summary>
        /// Opens the map selection dialog for this activity, bound to mapView, with a looked-up
        /// integer argument.
        /// </summary>
        private void ShowMapSelector()
        {
            dlgSelectMap.SelectMap(this, ResourceIds.GetInt(298917), mapView);
        }
        #endregion
        /// <summary>
        /// A map button click only adjusts the bubble view's margin here.
        /// </summary>
        private void OnMapButtonClick(object sender, EventArgs e)
        {
            AdjustBubbleViewMargin();
        }
    }
}
