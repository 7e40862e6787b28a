/*
 * Arranges the stakeout screen and sends live position updates either to a map viewer or, if the
 * map cannot start, to a CAD view. SetupMap and ShowFallbackView install the onPosition and
 * hideHandler delegates. LayoutPanels and SetupMap call hideHandler before view visibility
 * changes, so the view that is active at that moment clears its position marker first.
 * LayoutPanels picks placements from the device type, the orientation and whether either view is
 * visible, and UpdateToggleIcon then reflects the result. AdjustStakeoutLines shifts the stakeout
 * geometry by offsetEast, in a different way for each stakeout type.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace XPAD.Stakeout
{
    using Android.App;
    using Android.Content;
    using Android.OS;
    using Android.Widget;
    using MIRITIA.Components.UI;
    using static MIRITIA.Components.UI.ToolBar;
    using XPAD.GPS;
    using Android.Hardware;
    using MIRITIA.Cad;
    using XPAD.MAP;
    using MIRITIA.Core;
    using MIRITIA.GMaps;
    using Osmdroid.Views.Overlay;
    using Surveying;

    public partial class GPSReferenceLine : BaseActivity, IOnBarListener, ISensorEventListener
    {
        /// <summary>
        /// Picks one of four arrangements: tablet or phone, crossed with whether the CAD view or
        /// the map viewer is visible now. Orientation then adds or skips single rules. Every size,
        /// rule, anchor and visibility comes from ResourceIds, so the real geometry is set there
        /// and not in this method.
        /// </summary>
        private void LayoutPanels(object sender, System.EventArgs e)
        {
            RelativeLayout.LayoutParams mapParam;

            if (MIRITIA.Core.Utils.IsTablet(this))
            {
                if ((cadView.Visibility == Android.Views.ViewStates.Visible) ||
                    (mapViewer.Visibility == Android.Views.ViewStates.Visible))
                {
                    // Runs the hide delegate of whichever view is active before the visibilities
                    // below change, so the marker is cleared on the view that still shows it.
                    hideHandler();

                    cadView.Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(3852);
                    mapViewer.Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(3856);

                    RelativeLayout mapContainer = FindViewById<RelativeLayout>(ResourceIds.GetInt(3860));

                    mapParam = new RelativeLayout.LayoutParams(ResourceIds.GetInt(3864), ResourceIds.GetInt(3868));

                    mapParam.AddRule((LayoutRules)ResourceIds.GetInt(3872), ResourceIds.GetInt(3876));
                    mapParam.AddRule((LayoutRules)ResourceIds.GetInt(3880), ResourceIds.GetInt(3884));

                    if (MIRITIA.Core.Utils.IsLandscape(this))
                    {
                        mapParam.AddRule((LayoutRules)ResourceIds.GetInt(3888), ResourceIds.GetInt(3892));
                    }

                    mapContainer.LayoutParameters = mapParam;

                    // Reposition panel
                    if (!MIRITIA.Core.Utils.IsLandscape(this))
                    {
                        // Only in portrait does the bubble view get new parameters; in landscape
                        // it keeps the placement it already had.
                        mapParam = new RelativeLayout.LayoutParams(ResourceIds.GetInt(3896), ResourceIds.GetInt(3900));
                        mapParam.AddRule((LayoutRules)ResourceIds.GetInt(3904));
                        mapParam.AddRule((LayoutRules)ResourceIds.GetInt(3908), ResourceIds.GetInt(3912));
                        bubbleView.LayoutParameters = mapParam;
                    }
                }
                else
                {
                    RelativeLayout mapContainer = FindViewById<RelativeLayout>(ResourceIds.GetInt(3916));

                    if (MIRITIA.Core.Utils.IsLandscape(this))
                    {
                        // In landscape only the width argument is converted from dp to pixels and
                        // the height is used as read. Portrait does the reverse and converts only
                        // the height.
                        mapParam = new RelativeLayout.LayoutParams(
                            Graphics.DPToPixel(this, ResourceIds.GetInt(3920)),
                            ResourceIds.GetInt(3924));
                    }
                    else
                    {
                        mapParam = new RelativeLayout.LayoutParams(
                            ResourceIds.GetInt(3928),
                            Graphics.DPToPixel(this, ResourceIds.GetInt(3932)));
                    }
                    mapParam.AddRule((LayoutRules)ResourceIds.GetInt(3936), ResourceIds.GetInt(3940));

                    if (MIRITIA.Core.Utils.IsLandscape(this))
                    {
                        mapParam.AddRule((LayoutRules)ResourceIds.GetInt(3944), ResourceIds.GetInt(3948));
                    }

                    mapContainer.LayoutParameters = mapParam;

                    if (!MIRITIA.Core.Utils.IsLandscape(this))
                    {
                        mapParam = new RelativeLayout.LayoutParams(ResourceIds.GetInt(3952), ResourceIds.GetInt(3956));
                        mapParam.AddRule((LayoutRules)ResourceIds.GetInt(3960));
                        mapParam.AddRule((LayoutRules)ResourceIds.GetInt(3964), ResourceIds.GetInt(3968));
                        bubbleView.LayoutParameters = mapParam;
                    }
                    cadView.Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(3972);
                }
                // Runs after either tablet branch, so the stakeout panel is reset each time the
                // tablet arrangement changes. Phones instead set the panel's visibility directly.
                stakeoutPanel.ResetAll();
            }
            else
            {
                if ((cadView.Visibility == Android.Views.ViewStates.Visible) ||
                    (mapViewer.Visibility == Android.Views.ViewStates.Visible))
                {
                    hideHandler();

                    cadView.Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(3976);
                    mapViewer.Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(3980);

                    RelativeLayout cadsubContainer = FindViewById<RelativeLayout>(ResourceIds.GetInt(3984));
                    mapParam = new RelativeLayout.LayoutParams
                        (ResourceIds.GetInt(3988), ResourceIds.GetInt(3992));
                    mapParam.AddRule((LayoutRules)ResourceIds.GetInt(3996), ResourceIds.GetInt(4000));
                    mapParam.AddRule((LayoutRules)ResourceIds.GetInt(4004), ResourceIds.GetInt(4008));
                    if (MIRITIA.Core.Utils.IsLandscape(this))
                        mapParam.AddRule((LayoutRules)ResourceIds.GetInt(4012), ResourceIds.GetInt(4016));
                    cadsubContainer.LayoutParameters = mapParam;

                    stakeoutPanel.Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(4020);
                }
                else
                {
                    stakeoutPanel.Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(4024);

                    RelativeLayout xcadContainer = FindViewById<RelativeLayout>(ResourceIds.GetInt(4028));
                    // Integer division of the screen width, so the remainder is dropped: 1081
                    // pixels over a divisor of 2 gives 540. A divisor of zero would throw.
                    mapParam = new RelativeLayout.LayoutParams
                        (this.Resources.DisplayMetrics.WidthPixels / ResourceIds.GetInt(4032), ResourceIds.GetInt(4036));
                    mapParam.AddRule((LayoutRules)ResourceIds.GetInt(4040), ResourceIds.GetInt(4044));
                    mapParam.AddRule((LayoutRules)ResourceIds.GetInt(4048), ResourceIds.GetInt(4052));
                    xcadContainer.LayoutParameters = mapParam;

                    mapParam = new RelativeLayout.LayoutParams
                        (ResourceIds.GetInt(4056), ResourceIds.GetInt(4060));
                    mapParam.AddRule((LayoutRules)ResourceIds.GetInt(4064), ResourceIds.GetInt(4068));
                    mapParam.AddRule((LayoutRules)ResourceIds.GetInt(4072), ResourceIds.GetInt(4076));
                    mapParam.AddRule((LayoutRules)ResourceIds.GetInt(4080), ResourceIds.GetInt(4084));
                    if (MIRITIA.Core.Utils.IsLandscape(this))
                        mapParam.AddRule((LayoutRules)ResourceIds.GetInt(4088), ResourceIds.GetInt(4092));
                    // Both views receive the same LayoutParams instance, so any rule later added
                    // to it applies to both.
                    cadView.LayoutParameters = mapParam;
                    mapViewer.LayoutParameters = mapParam;

                    cadView.Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(4096);
                }
            }
            // Reads the visibilities set above, so it has to run after all of them.
            UpdateToggleIcon();
        }

        /// <summary>
        /// Uses the same either-view-visible test as LayoutPanels to choose between two toggle
        /// images.
        /// </summary>
        private void UpdateToggleIcon()
        {
            if ((cadView.Visibility == Android.Views.ViewStates.Visible) ||
                (mapViewer.Visibility == Android.Views.ViewStates.Visible))
            {
                thirdImageButton.SetImageResource(ResourceIds.GetInt(4100));
            }
            else
            {
                thirdImageButton.SetImageResource(ResourceIds.GetInt(4104));
            }
        }

        private void SetupMap()
        {
            // Runs the hide delegate installed earlier before the new delegates below replace it.
            hideHandler();
            try
            {
                // Passes true only when the map configuration changed since the last setup. With
                // lastTicks 100 and UpdateTicks 150 it passes true and stores 150; the next call
                // compares 150 > 150 and passes false.
                mapViewer.InitializeMap(this, session.MapConfig.UpdateTicks > lastTicks);
                lastTicks = session.MapConfig.UpdateTicks;

                cadView.Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(4108);
                mapViewer.Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(4112);

                onPosition = new LocationChangeListener(UpdatePosition);
                hideHandler = new HidePositionHandler(HidePosition);
            }
            catch
            {
                // If InitializeMap throws, lastTicks keeps its old value, so the next attempt
                // again sees the configuration as changed. The CAD delegates are installed in
                // place of the map ones.
                ShowFallbackView(null, null);
            }
        }

        /// <summary>
        /// Has an event-handler signature so it can be attached to an event; SetupMap calls it with
        /// nulls, and it reads neither argument. After it runs, position updates and hides go to
        /// the CAD view.
        /// </summary>
        private void ShowFallbackView(object sender, System.EventArgs e)
        {
            mapViewer.Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(4116);
            cadView.Visibility = (Android.Views.ViewStates)ResourceIds.GetInt(4120);

            onPosition = new LocationChangeListener(UpdateCadPosition);
            hideHandler = new HidePositionHandler(HideCadPosition);
        }

        private void RefreshMap(OsmMapViewer obj, bool firstTime)
        {
            // The base map is chosen only on the first refresh, from the online or offline
            // setting; later refreshes leave it alone.
            if (firstTime)
            {
                if (session.MapOptions.OnlineMode)
                    mapViewer.CurrentMapOnline = session.MapOptions.MapOnline;
                else
                    mapViewer.SetOfflineMap(session.MapOptions.MapOnffline);
            }

            if (showPoint)
            {
                double lat, lon, alt;
                // Converts the target's grid coordinates to geographic ones and draws the marker
                // only when Inverse succeeds. Latitude and longitude come back in radians and are
                // turned into degrees; the altitude is passed unchanged.
                if (session.GpsStore.Inverse(targetPoint.X, targetPoint.Y, targetPoint.Z,
                    out lat, out lon, out alt))
                {
                    var gpsP = new GPSPosition(Maths.RadiansToDegrees(lat, ResourceIds.GetInt(4124) != 0),
                        Maths.RadiansToDegrees(lon, ResourceIds.GetInt(4128) != 0), alt
                        );

                    var _line = mapViewer.DrawPoint("", gpsP, MIRITIACad.Resource.Drawable.ic_topopoint_r);
                }
            }
        }

        /// <summary>
        /// isGps selects the online WMS list, otherwise the offline one; the chosen list is copied
        /// into a new List before the map viewer loads it.
        /// </summary>
        private void LoadWmsLayers(bool isGps)
        {
            List<MIRITIA.GMaps.WMS.TWMSMap_Server> list = null;

            //Cargo los datos
            if (isGps)
                list = session.MapOptions.WMSOnlineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
            else
                list = session.MapOptions.WMSOfflineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();

            if (list != null)
            {
                //Cargo los servidores
                mapViewer.LoadWMSLayer(list, isGps, ResourceIds.GetInt(4132) != 0);
            }
        }

        private void ShowMapSelector()
        {
            dlgSelectMap.SelectMap(this, selectedMapIndex, mapViewer);
        }

        private void OnPrimaryAction(object sender, EventArgs e)
        {
            OnAutoZoomButtonVisible();
        }

        private void OnSecondaryAction(object sender, System.EventArgs e)
        {
            OnAutoZoomButtonInvisible();
        }

        /// <summary>
        /// Matches the LocationChangeListener signature; SetupMap installs it as onPosition. It
        /// forwards the fix, the heading and the GPS panel's quality to the map viewer.
        /// </summary>
        private void UpdatePosition(GPSPosition gpsPos, bool bCoords, XYZPoint pos, double dDir)
        {
            mapViewer.UpdateGPSPosition(
                ResourceIds.GetInt(4136) != 0,
                gpsPos,
                dDir,
                gpsPanel.ControlQuality);
        }

        /// <summary>
        /// Installed as hideHandler by SetupMap, so LayoutPanels and SetupMap reach it when the map
        /// is the active view.
        /// </summary>
        private void HidePosition()
        {
            mapViewer.HideGPSPosition();
        }

        /// <summary>
        /// The stakeout type, compared against values from ResourceIds, selects which geometry is
        /// shifted by offsetEast. Every branch changes a field in place, so calling it again
        /// applies the offset again.
        /// </summary>
        private void AdjustStakeoutLines()
        {
            if ((int)stakeoutType == ResourceIds.GetInt(4140))
            {
                double x, y;
                // Keeps the endpoints in cadAxis1 and cadAxis2 before the calls below write new
                // coordinates into lineStart and lineEnd.
                XYZPoint cadAxis1 = lineStart;
                XYZPoint cadAxis2 = lineEnd;
                Maths.DistSq2XY(cadAxis1.X, cadAxis1.Y, cadAxis2.X, cadAxis2.Y, ResourceIds.GetDouble(4144), offsetEast,
                    out lineStart.X, out lineStart.Y,
                    out x, out y
                );

                // Swaps the two axis points and negates offsetEast, so the end point is computed
                // from the reversed direction with the opposite offset. The x and y outputs are
                // thrown away.
                Maths.DistSq2XY(cadAxis2.X, cadAxis2.Y, cadAxis1.X, cadAxis1.Y, ResourceIds.GetDouble(4152),
                    -offsetEast,
                    out lineEnd.X, out lineEnd.Y, out x, out y);
            }
            else if ((int)stakeoutType == ResourceIds.GetInt(4160))
            {
                // The offset is made non-negative before the shift: with currentOffset -3 and
                // offsetEast 1 it becomes 3, then 2 if reverseDirection is set, else 4.
                currentOffset = Math.Abs(currentOffset);
                if (reverseDirection)
                    currentOffset -= offsetEast;
                else
                    currentOffset += offsetEast;
            }
            else if ((int)stakeoutType == ResourceIds.GetInt(4164))
            {
                // Replaces lineOffset with the entity taken at parameter offsetEast, so each call
                // builds on the previous result.
                lineOffset = lineOffset.GetEntityAtParam(offsetEast);
            }
        }

        /// <summary>
        /// Returns the stakeout panel and the guidance arrows to their starting state.
        /// </summary>
        private void ResetPanels()
        {
            stakeoutPanel.ResetAll();

            primaryArrow.Reset();
            secondaryArrow.Reset();
            secondaryArrow.Reset();
        }

    }
}
