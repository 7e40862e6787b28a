/*
 * Connects this inverse COGO activity to the GPS receiver and polls it on a timer, marshalling
 * each tick onto the UI thread. Each fix is projected to grid coordinates, fed to the inverse
 * computation, and then passed to the Config delegate; a failed projection goes to the Results
 * delegate instead. Map drawing goes the other way: grid points are turned back into
 * latitude/longitude by CalcOsmMapPosition, and a point that cannot be converted is not drawn.
 * StartGpsPolling connects first when needed, creates the timer only once, and reuses it.
 * StopGpsPolling disables the timer and optionally stops the receiver.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;
using System.Timers;
using MIRITIA.GMaps;

using MIRITIA.Core;
using MIRITIA.Cad;
using MIRITIA.Components.UI;
using MIRITIA.GMaps.WMS;
using MIRITIA.Instruments.GPS;

using XPAD.GPS;
using XPAD.MAP;
using XPAD.Survey;

using Surveying;
using Utils = MIRITIA.Core.Utils; // also the name of a class in MIRITIA.Components.UI

namespace XPAD.Cogo
{
    public partial class COGO_InversaGPS : BaseTabFormActivity, ToolBar.IOnBarListener, Android.Support.V4.View.ViewPager.IOnPageChangeListener, Android.Hardware.ISensorEventListener
    {
        /// <summary>
        /// Hides the map viewer only when one exists, while CadView is used without a null check.
        /// The CAD drawing is regenerated, then the Config and Results delegates are rebound, so
        /// later ticks from UpdateGpsData and StopGpsPolling call UpdateGpsPosition and
        /// HideCurrentPosition.
        /// </summary>
        void ShowCadView(object sender, EventArgs e)
        {
            if (MapViewer != null)
                MapViewer.Visibility = (ViewStates)ResourceIds.GetInt(345417);
            CadView.Visibility = (ViewStates)ResourceIds.GetInt(345421);

            CadView.Regen();
            // UpdateGpsData calls Config after each projected fix. Results is called by
            // UpdateGpsData when projection fails, and by StopGpsPolling when it disables an
            // enabled timer.
            Config = new ConfigHolder(UpdateGpsPosition);
            Results = new FailureCallback(HideCurrentPosition);
        }

        /// <summary>
        /// Takes the same parameter list as the Config call in UpdateGpsData. It forwards the fix
        /// and heading to the map viewer, with the quality argument taken from
        /// GpsPanel.ControlQuality.
        /// </summary>
        void PushGpsPosition(GPSPosition ReadPosition, bool PositionOk, XYZPoint CoGoPositionSystemResult, double NewAlpha)
        {
            MapViewer.UpdateGPSPosition(ResourceIds.GetInt(345425) != 0, ReadPosition, NewAlpha, GpsPanel.ControlQuality);
        }

        /// <summary>
        /// Takes no arguments, matching the way Results is invoked.
        /// </summary>
        void HideGpsMarker()
        {
            MapViewer.HideGPSPosition();
        }

        /// <summary>
        /// Turns a grid point back into geographic coordinates through the document's Inverse.
        /// Inverse returns latitude and longitude in radians, which are converted to degrees here,
        /// while height is passed through unchanged. Both return values come from ResourceIds. The
        /// drawing methods below skip their work whenever this returns false.
        /// </summary>
        public bool CalcOsmMapPosition(XYZPoint pos, out GPSPosition GPSPos)
        {
            double LatOut = 0.0, LonOut = 0.0, HeightOut = 0.0;

            if (MainActivity.AppActivity.Document.DocumentRefresher.Inverse(pos.X, pos.Y, pos.Z, out LatOut, out LonOut, out HeightOut))
            {
                GPSPos = new GPSPosition(Maths.RadiansToDegrees(LatOut,
                    ResourceIds.GetInt(345429) != 0), Maths.RadiansToDegrees(LonOut,
                    ResourceIds.GetInt(345433) != 0), HeightOut);
                return ResourceIds.GetInt(345437) != 0;
            }
            // An out parameter must be assigned on every path, so the default value fills it when
            // Inverse fails.
            GPSPos = default(GPSPosition);
            return ResourceIds.GetInt(345441) != 0;
        }

        /// <summary>
        /// Places a topo point marker labelled with CODE. The info window opens only when ShowInfo
        /// is set and DrawPoint actually returned a marker.
        /// </summary>
        void DrawPointMarker(bool ShowInfo, string CODE, XYZPoint PointClicked)
        {
            GPSPosition LatLon;
            if (!CalcOsmMapPosition(PointClicked, out LatLon))
                return;
            Osmdroid.Views.Overlay.Marker m2 = MapViewer.DrawPoint(CODE, LatLon, MIRITIACad.Resource.Drawable.ic_topopoint_r);
            if (m2 != null)
                if (ShowInfo == true)
                    m2.ShowInfoWindow();
        }

        /// <summary>
        /// Both endpoints must convert, and if either one fails no line is drawn. color1 is turned
        /// from a CAD color index into ARGB, and the remaining numeric arguments come from
        /// ResourceIds.
        /// </summary>
        void DrawLineBetween(XYZPoint pt1, XYZPoint pt2, short color1, short tipo)
        {
            GPSPosition LatLon;
            if (!CalcOsmMapPosition(pt1, out LatLon))
                return;
            GPSPosition LatLon2;
            if (!CalcOsmMapPosition(pt2, out LatLon2))
                return;
            bool m2 = MapViewer.DrawLine(LatLon, LatLon2, MIRITIA.Cad.XCAD.CADColor2ARGB(color1), (short)ResourceIds.GetInt(345445),
                tipo, ResourceIds.GetSingle(345449));
        }

        /// <summary>
        /// BackGroundColor is passed before color1, and only color1 is converted with the alpha
        /// value.
        /// </summary>
        void DrawFilledCircle(XYZPoint pt1, double EscalaSimbolo, short color1, short BackGroundColor,
            short tipo, byte alpha)
        {
            GPSPosition LatLon;
            if (!CalcOsmMapPosition(pt1, out LatLon))
                return;
            bool m2 = MapViewer.DrawFillCircle(LatLon, EscalaSimbolo,
                MIRITIA.Cad.XCAD.CADColor2ARGB(BackGroundColor),
                MIRITIA.Cad.XCAD.CADColor2ARGB(color1, alpha),
                (short)ResourceIds.GetInt(345453), tipo, ResourceIds.GetSingle(345457));
        }

        /// <summary>
        /// In inverse mode, the document's MapConfig first picks the online map or the offline map.
        /// Then, only on three tab pages, the reference geometry selected by
        /// RifFragment.rgMenuItemIndex is redrawn. Index 0 draws one point, and the other indexes
        /// draw two, three or two points, or the reference entity. Each branch needs all of its
        /// points to be non-null, otherwise it draws nothing.
        /// </summary>
        void HandleMapLoaded(OsmMapViewer ActiveMap, bool IsInverseMode)
        {
            if (IsInverseMode == true)
            {
                if (CurrentDocument.MapConfig.OnlineMode == true)
                {
                    MapViewer.CurrentMapOnline = CurrentDocument.MapConfig.MapOnline;
                }
                else
                {
                    MapViewer.SetOfflineMap(CurrentDocument.MapConfig.MapOnffline);
                }
            }
            int SelectedTab0 = GetCurrentPage();
            if (SelectedTab0 == ResourceIds.GetInt(345461) ||
                SelectedTab0 == ResourceIds.GetInt(345465) ||
                SelectedTab0 == ResourceIds.GetInt(345469))
            {
                // Because of short-circuiting, ComputeInversa runs only when the page differs from
                // the first compared value. When it runs, its result decides whether anything is
                // drawn.
                if (SelectedTab0 == ResourceIds.GetInt(345473) ||
                    ComputeInversa(ResourceIds.GetInt(345477) != 0))
                {
                    if (RifFragment.rgMenuItemIndex == 0 &&
                        ParamFragment.firstPointInput.PointSelected != null)
                    {
                        ParamFragment.firstPointInput.PointSelected.DrawOnOsmMap(CurrentDocument, MapViewer, (DrawingMode)ResourceIds.GetInt(345481));
                    }
                    else
                        if (RifFragment.rgMenuItemIndex == ResourceIds.GetInt(345485) &&
                            ParamFragment.firstPointInput.PointSelected != null &&
                            ParamFragment.secondPointInput.PointSelected != null)
                        {
                            bool f = ParamFragment.firstPointInput.PointSelected
                                .DrawOnOsmMap(CurrentDocument, MapViewer, (DrawingMode)ResourceIds.GetInt(345489));
                            bool f1 = ParamFragment.secondPointInput.PointSelected
                                .DrawOnOsmMap(CurrentDocument, MapViewer, (DrawingMode)ResourceIds.GetInt(345493));
                        }
                        else
                            if (RifFragment.rgMenuItemIndex == ResourceIds.GetInt(345497) &&
                                ParamFragment.firstPointInput.PointSelected != null &&
                                ParamFragment.secondPointInput.PointSelected != null &&
                                ParamFragment.thirdPointInput.PointSelected != null)
                            {
                                bool f = ParamFragment.firstPointInput.PointSelected
                                    .DrawOnOsmMap(CurrentDocument, MapViewer, (DrawingMode)ResourceIds.GetInt(345501));
                                bool f1 = ParamFragment.secondPointInput.PointSelected
                                    .DrawOnOsmMap(CurrentDocument, MapViewer, (DrawingMode)ResourceIds.GetInt(345505));
                                bool f2 = ParamFragment.thirdPointInput.PointSelected
                                    .DrawOnOsmMap(CurrentDocument, MapViewer, (DrawingMode)ResourceIds.GetInt(345509));
                            }
                            else
                                if (RifFragment.rgMenuItemIndex == ResourceIds.GetInt(345513) &&
                                    ParamFragment.firstPointInput.PointSelected != null &&
                                    ParamFragment.secondPointInput.PointSelected != null)
                                {
                                    bool f = ParamFragment.firstPointInput.PointSelected
                                        .DrawOnOsmMap(CurrentDocument, MapViewer, (DrawingMode)ResourceIds.GetInt(345517));
                                    bool f1 = ParamFragment.secondPointInput.PointSelected
                                        .DrawOnOsmMap(CurrentDocument, MapViewer, (DrawingMode)ResourceIds.GetInt(345521));
                                }
                                else
                                    if (RifFragment.rgMenuItemIndex == ResourceIds.GetInt(345525) &&
                                        ReferenceEntity != null)
                                    {
                                        // ColorIndex is written on the shared entity itself, so
                                        // the entity keeps this color after the map draw.
                                        ReferenceEntity.ColorIndex = (short)ResourceIds.GetInt(345529);
                                        bool f = ReferenceEntity.DrawOnOsmMap(CurrentDocument, MapViewer, (DrawingMode)ResourceIds.GetInt(345533));
                                    }

                    // The current topo point is drawn only when the panel switch is off, auto-save
                    // is enabled, and either there is no receiver or it is not polling.
                    if (!PosFragment.panelSwitchInput.SwitchComponent.Checked)
                    {
                        if (PosFragment.panelTopoPointInput.PointSelected != null && AutoSaveEnabled == true)
                        {
                            if (GpsReceiver == null || (GpsReceiver != null && GpsReceiver.PollingActive == false))
                            {
                                bool f1 = PosFragment.panelTopoPointInput.PointSelected
                                    .DrawOnOsmMap(CurrentDocument, MapViewer, (DrawingMode)ResourceIds.GetInt(345537));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Picks the online or offline WMS server list from MapConfig, copies it into a List, and
        /// hands it to the map viewer together with the same online flag.
        /// </summary>
        void LoadWmsLayers(bool OnlineMode)
        {
                List<TWMSMap_Server> Rd = null;
                if (OnlineMode == true)
                {
                    Rd = CurrentDocument.MapConfig.WMSOnlineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
                }
                else
                {
                    Rd = CurrentDocument.MapConfig.WMSOfflineList.ToList<MIRITIA.GMaps.WMS.TWMSMap_Server>();
                }
                if (Rd != null)
                {
                    MapViewer.LoadWMSLayer(Rd, OnlineMode, ResourceIds.GetInt(345541) != 0);
                }
        }

        /// <summary>
        /// Any change of WMS layer triggers a full redraw through ProcessDrawing.
        /// </summary>
        void OnWmsLayerChanged(OsmMapViewer mapView)
        {
            ProcessDrawing(ResourceIds.GetInt(345545) != 0);
        }

        /// <summary>
        /// MapRequestCode identifies this dialog request when its result comes back to the
        /// activity.
        /// </summary>
        void ShowMapSelector()
        {
            dlgSelectMap.SelectMap(this, MapRequestCode, MapViewer);
        }

        void OnRefreshClick(object sender, EventArgs e)
        {
            SetBubbleMargin();
        }

        void OnSettingsClick(object sender, EventArgs e)
        {
            ResetBubbleMargin();
        }

        /// <summary>
        /// Opens the GPSStatus activity as a plain start, with no result expected.
        /// </summary>
        void OnGpsStatusClick(object sender, EventArgs e)
        {
            Intent I = new Intent(this, typeof(GPSStatus));
            this.StartActivity(I);
        }

        /// <summary>
        /// Asks the main activity to connect the instrument, then takes its Gps object as the
        /// receiver. When a receiver is present, it copies in the quality-control limits from the
        /// survey config, sets the antenna height from the GPS profile, sets the bubble rotation
        /// from the screen orientation, and sets the compass flag. UpdateHAntenna runs in every
        /// case and leaves the button unchanged when there is no receiver.
        /// </summary>
        internal void ConnectGps()
        {
            MainActivity.AppActivity.ConnectInstrument(null, ResourceIds.GetInt(345549) != 0);

            GpsReceiver = MainActivity.AppActivity.Gps;

            if (GpsReceiver != null)
            {
                GpsReceiver.GPSData.SetControlQuality(
                    CurrentDocument.SurveyConfig.CheckRMS,
                    CurrentDocument.SurveyConfig.HRMSMax,
                    CurrentDocument.SurveyConfig.VRMSMax,
                    CurrentDocument.SurveyConfig.CheckDOP,
                    CurrentDocument.SurveyConfig.DOPMax,
                    CurrentDocument.SurveyConfig.CheckSatellites,
                    ((int)CurrentDocument.SurveyConfig.SatellitesMin),
                    CurrentDocument.SurveyConfig.CheckEBubble,
                    CurrentDocument.SurveyConfig.SensorsMode,
                    CurrentDocument.SurveyConfig.EBubbleMaxErr,
                    CurrentDocument.SurveyConfig.CheckFixedPosition);

                // The antenna height is reloaded from the profile on every connect, which replaces
                // any height set on GPSData beforehand.
                GpsReceiver.GPSData.AntennaHeight = GpsReceiver.GPSProfile.AntennaSettings.Height;

                GpsReceiver.GPSData.BubblePosition.Rotation = Utils.GetSurfaceOrientation(this);
                GpsReceiver.UseCompass = CurrentDocument.SurveyConfig.CheckEBubblePlusCompass;
            }

            UpdateHAntenna();
        }

        /// <summary>
        /// System.Timers.Timer raises Elapsed on a thread-pool thread by default. UpdateGpsData
        /// updates views, so the work is posted to the UI thread.
        /// </summary>
        void OnPollingTick(object sender, EventArgs e)
        {
            RunOnUiThread(() => UpdateGpsData());
        }

        private void StartGpsPolling()
        {
            // Reconnects when there is no receiver or the receiver is disconnected. If connecting
            // yields no receiver, the timer is not created and polling does not start.
            if (GpsReceiver == null || (GpsReceiver != null && !GpsReceiver.IsConnected))
            {
                this.ConnectGps();
            }

            // The timer is created only once. The Elapsed handler is attached only here, so
            // repeated starts do not stack up handlers.
            if (PositionTimer == null && GpsReceiver != null)
            {
                PositionTimer = new System.Timers.Timer();
                // The tick interval is the profile's UpdateFrequency divided by a value from
                // ResourceIds.
                PositionTimer.Interval = (double)(GpsReceiver.GPSProfile.GPSSettings.UpdateFrequency / ResourceIds.GetInt(345553));
                PositionTimer.Elapsed += new ElapsedEventHandler(OnPollingTick);
            }
            if (GpsReceiver != null && PositionTimer != null)
            {
                // Receiver polling is started only if it is not already active. The GPS panel is
                // then bound to the receiver's data before the timer is enabled.
                if (GpsReceiver.PollingActive == false)
                    GpsReceiver.StartPolling((GPSPollingRequest)ResourceIds.GetInt(345557));

                if (GpsPanel != null)
                {
                    GpsPanel.SetGPSData(GpsReceiver.GPSData);
                    GpsPanel.Update();
                }
                PositionTimer.Enabled = ResourceIds.GetInt(345561) != 0;
            }
        }

        /// <summary>
        /// Does nothing unless both a receiver and a timer exist. An enabled timer is disabled and
        /// Results is called to hide the position. The timer object is kept so that StartGpsPolling
        /// can reuse it. Receiver polling stops only when StopReceiver is true.
        /// </summary>
        void StopGpsPolling(bool StopReceiver)
        {
            if (this.GpsReceiver != null)
            {
                if (PositionTimer != null)
                {
                    if (PositionTimer != null)
                    {
                        if (PositionTimer.Enabled == true)
                        {
                            PositionTimer.Enabled = ResourceIds.GetInt(345565) != 0;
                            Results();
                        }
                    }

                    if (StopReceiver)
                    {
                        GpsReceiver.StopPolling();
                    }
                }
            }
        }

        #region antenna
        /// <summary>
        /// Stores the raw height in the button's Tag and shows it formatted by
        /// LineStore.FormatName.
        /// </summary>
        public void UpdateHAntenna()
        {
            if (GpsReceiver != null)
            {
                double height = GpsReceiver.GPSData.AntennaHeight;

                ActionButton.Tag = height;

                ActionButton.Text = CurrentDocument.LineStore.FormatName(height);
            }
        }
        #endregion

        void OnAntennaHeightClick(object sender, EventArgs e)
        {
            Intent i = new Intent(this, typeof(dlgAntennaHeight));
            // The request code from ResourceIds identifies the antenna height dialog's result.
            this.StartActivityForResult(i, ResourceIds.GetInt(345569));
        }

        void StartBubbleCalibration()
        {
            // KeepTmpPoints is set before the calibration activity starts, so it already holds its
            // value when the result returns.
            KeepTmpPoints = ResourceIds.GetInt(345573) != 0;

            Intent i = new Intent(this, typeof(BubbleCalibrate));
            this.StartActivityForResult(i, ResourceIds.GetInt(345577));
        }

        /// <summary>
        /// Only reconnects. It neither starts nor restarts the timer.
        /// </summary>
        void ReconnectGps()
        {
            ConnectGps();
        }

        void RestartGpsPolling()
        {
            // ConnectPending is set before StartGpsPolling, which may reconnect and then starts
            // the timer.
            ConnectPending = ResourceIds.GetInt(345581) != 0;
            StartGpsPolling();
        }

        /// <summary>
        /// Runs on every timer tick but acts only on one tab page. A read fix is projected with
        /// GpsStore.Forward and then passed to ComputeInversePoint. The panel is refreshed and
        /// Config gets the heading as Direction plus NorthOffset. For example, 350 plus 15 gives
        /// 365, which is passed as it is with no wrapping.
        /// </summary>
        void UpdateGpsData()
        {
            int SelectedTab0 = GetCurrentPage();
            if (SelectedTab0 == ResourceIds.GetInt(345585))
            {
                bool PositionRead = false;
                if (GpsReceiver != null)
                {
                    GPSPosition ReadPosition;
                    bool PositionOk;
                    XYZPoint LocalPosition;
                    if (GpsReceiver.GPSData.GetPosition(out ReadPosition, out PositionOk, out LocalPosition))
                    {
                        PositionRead = true;
                        double GridX, GridY;
                        XDouble GridZ;
                        // Forward takes latitude, longitude and height and returns grid X and Y as
                        // doubles, with Z as an XDouble that is passed straight on to
                        // ComputeInversePoint.
                        bool Projected = CurrentDocument.GpsStore.Forward(ReadPosition.Latitude, ReadPosition.Longitude, ReadPosition.Height, out GridX, out GridY, out GridZ);
                        if (Projected)
                        {
                            ComputeInversePoint(GridX, GridY, GridZ);
                            GpsPanel.Update();
                            Config(ReadPosition, PositionOk, LocalPosition, GpsReceiver.GPSData.Direction + CurrentDocument.GpsStore.NorthOffset);
                        }
                        else
                        {
                            // A fix that cannot be projected hides the current position rather
                            // than showing the previous one.
                            Results();
                        }
                    }
                }
                // When no position is read on this tick, the horizontal distance, auto-save flag and
                // current Z value are reset. This keeps a later save from using values from an
                // earlier fix.
                if (!PositionRead)
                {
                    HorizontalDistance = ResourceIds.GetDouble(345589);
                    AutoSaveEnabled = ResourceIds.GetInt(345597) != 0;
                    CurrentPoint2.Z.Reset();
                }
                // The bubble view is updated on every tick on this page, even when no position was
                // read, but only when the e-bubble check is enabled.
                if (GpsReceiver != null && bubbleView != null)
                {
                    if (CurrentDocument.SurveyConfig.CheckEBubble)
                    {
                        float BubbleX, BubbleY, BubbleError;
                        bool BubbleInRange;
                        bool BubbleValid = GpsReceiver.GPSData.BubblePosition.GetCurrentBubblePosition(out BubbleX, out BubbleY, out BubbleError, out BubbleInRange);
                        bubbleView.Update(BubbleValid, BubbleX, BubbleY, BubbleError, BubbleInRange);
                    }
                }
                if (GpsReceiver != null)
                {
                    // KeepAlive is called on every tick while a receiver exists, but only when
                    // this page is the current one.
                    GpsReceiver.KeepAlive();
                }
            }
        }

        public partial class TabPageAdapter : Android.Support.V4.App.FragmentPagerAdapter, TitleProvider
        {
            /// <summary>
            /// The owning activity, given to the constructor.
            /// </summary>
            private COGO_InversaGPS activity;

            /// <summary>
            /// The fragment manager goes to FragmentPagerAdapter, which uses it to host the tab
            /// fragments.
            /// </summary>
            public TabPageAdapter(Android.Support.V4.App.FragmentManager fm, COGO_InversaGPS activity) : base(fm)
            {
                this.activity = activity;
            }
        }
    }
}
