/*
 * Shows satellites on a GPSSkyPlot view with count labels beside it, and opens a detail dialog
 * when a satellite on the plot is tapped. OnCreateView inflates the layout and sets LoadPending.
 * Load must run after it, because Load finds the plot and labels inside that view, registers this
 * fragment as the plot's listener and fills the labels once. UpdateGpsData swaps in new data and
 * goes through SetGPSData, which relies on the views Load found and on gpsActivity from the
 * two-argument constructor. The plot calls OnSatClick, and the dialog's close button comes back
 * through OnClick.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Support.V4.App;
using MIRITIA.Instruments.GPS;
using MIRITIA.Components.UI;
using Surveying;

namespace XPAD.GPS
{
    public class GPSSkyPlotFragment : Android.Support.V4.App.Fragment, ISkyPlotListener, View.IOnClickListener
    {
        public View view;
        public GPSSkyPlot SkyPlot;
        public TextView lbNGPS, lbNGLN, lbNSBAS, lbNBDU, lbNGAL, lbNNotUsed;
        /// <summary>
        /// Holds only the most recently opened detail dialog, and OnClick dismisses whatever this
        /// points to.
        /// </summary>
        protected Dialog dlgSatDetail;
        GPS_Data gpsData;
        /// <summary>
        /// Gates Load so the view lookups and listener registration run only while it is set.
        /// OnCreateView sets it from one ResourceIds lookup, and Load resets it from another once
        /// it is done.
        /// </summary>
        Boolean LoadPending;
        GPSStatus gpsActivity;

        public GPSSkyPlotFragment(GPSStatus activity, GPS_Data GpsData)
        {
            gpsActivity = activity;
            gpsData = GpsData;
        }

        public GPSSkyPlotFragment()
        {
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            view = inflater.Inflate(ResourceIds.GetInt(96458), container, ResourceIds.GetInt(96462) != 0);
            LoadPending = ResourceIds.GetInt(96466) != 0;
            return view;
        }

        public void Load()
        {
            if (LoadPending)
            {
                SkyPlot = view.FindViewById<GPSSkyPlot>(ResourceIds.GetInt(96470));
                lbNGPS = view.FindViewById<TextView>(ResourceIds.GetInt(96474));
                lbNGLN = view.FindViewById<TextView>(ResourceIds.GetInt(96478));
                lbNNotUsed = view.FindViewById<TextView>(ResourceIds.GetInt(96482));
                lbNSBAS = view.FindViewById<TextView>(ResourceIds.GetInt(96486));
                lbNBDU = view.FindViewById<TextView>(ResourceIds.GetInt(96490));
                lbNGAL = view.FindViewById<TextView>(ResourceIds.GetInt(96494));

                SkyPlot.RegisterSkyPlotListener(this);

                // Without data yet, the labels are blanked rather than filled from SkyPlot counts.
                if (gpsData != null){
                    SetGPSData(ResourceIds.GetInt(96498) != 0);
                }else{
                    lbNGPS.Text = "";
                    lbNGLN.Text = "";
                    lbNNotUsed.Text = "";
                    lbNSBAS.Text = "";
                    lbNBDU.Text = "";
                    lbNGAL.Text = "";
                }
                LoadPending = ResourceIds.GetInt(96502) != 0;
            }
        }

        public void UpdateGpsData(GPS_Data GpsData)
        {
            gpsData = GpsData;
            SetGPSData(ResourceIds.GetInt(96506) != 0);
        }

        /// <summary>
        /// Redraws the plot only when at least one satellite reports a sky-plot change or Forced is
        /// set, but rewrites every label on each call.
        /// </summary>
        private void SetGPSData(Boolean Forced)
        {
            Satellite sat;
            Boolean changed;

            changed = ResourceIds.GetInt(96510) != 0;

            // Walks SatelliteList from one looked-up index to another, inclusive, skipping null
            // slots.
            for (int i = ResourceIds.GetInt(96514); i <= ResourceIds.GetInt(96530); i += ResourceIds.GetInt(96526))
            {
                sat = gpsData.Satellites.SatelliteList[i];

                if (sat != null)
                {
                   if (sat.ChangedSkyPlot)
                    {
                        // Clearing the flag here means the same change does not trigger another
                        // redraw on the next call.
                        sat.ChangedSkyPlot = ResourceIds.GetInt(96518) != 0;
                        changed = ResourceIds.GetInt(96522) != 0;
                    }
                }
            }

            if (changed || Forced)
            {

                // The cut-off angle from the active GPS profile is reapplied on each redraw, so a
                // changed setting shows up the next time the plot is redrawn.
                SkyPlot.ElevationMask = (double)gpsActivity.Gps.GPSProfile.GPSSettings.CutOffAngle;
                SkyPlot.UpdateSatellite(gpsData.Satellites);
                // PostInvalidate queues the redraw rather than drawing immediately, and it may be
                // called off the UI thread.
                SkyPlot.PostInvalidate();
            }

            // Each label is a caption from gpsActivity.Labels, then a shared StringTable string,
            // then a count read from SkyPlot.
            lbNGPS.Text = gpsActivity.Labels[ResourceIds.GetInt(96534)] + StringTable.GetString2(435) + SkyPlot.GPSCount;
            lbNGLN.Text = gpsActivity.Labels[ResourceIds.GetInt(96538)] + StringTable.GetString2(435) + SkyPlot.GlonassCount;
            lbNNotUsed.Text = gpsActivity.Labels[ResourceIds.GetInt(96542)] + StringTable.GetString2(435) + SkyPlot.GPSNotUsedCount;
            // The SBAS label shows a value from GetSBASValue instead of the raw count. That value
            // is built from MainActivity's GPS profile, the plot's SBAS count and the fix quality.
            lbNSBAS.Text = gpsActivity.Labels[ResourceIds.GetInt(96546)] + StringTable.GetString2(435) + Instruments.InstrumentsProfiles.GetSBASValue(MainActivity.AppActivity.Gps.GPSProfile, (short)SkyPlot.SBASCount, gpsData.Quality);
            lbNBDU.Text = gpsActivity.Labels[ResourceIds.GetInt(96550)] + StringTable.GetString2(435) + SkyPlot.BeiDouCount;
            // Unlike the other labels, this caption comes from StringTable rather than
            // gpsActivity.Labels.
            lbNGAL.Text = StringTable.GetString2(13871) + SkyPlot.GalileoCount;

        }

        public void OnSatClick(MIRITIA.Instruments.GPS.Satellite sat)
        {
            TextView tvSVNumber, tvSVType, tvAzimut, tvElevation, tvSignal;
            Button btnClose;
            String ls;
            int li;

            // A new Dialog is built on each tap and stored in dlgSatDetail, replacing the
            // reference to any earlier one.
            dlgSatDetail = new Dialog(Activity, ResourceIds.GetInt(96554));
            dlgSatDetail.SetContentView(ResourceIds.GetInt(96558));
            dlgSatDetail.SetTitle(gpsActivity.Labels[ResourceIds.GetInt(96562)]);

            tvSVNumber = dlgSatDetail.FindViewById<TextView>(ResourceIds.GetInt(96566));
            tvSVType = dlgSatDetail.FindViewById<TextView>(ResourceIds.GetInt(96570));
            tvAzimut = dlgSatDetail.FindViewById<TextView>(ResourceIds.GetInt(96574));
            tvElevation = dlgSatDetail.FindViewById<TextView>(ResourceIds.GetInt(96578));
            tvSignal = dlgSatDetail.FindViewById<TextView>(ResourceIds.GetInt(96582));
            btnClose = dlgSatDetail.FindViewById<Button>(ResourceIds.GetInt(96586));

            tvSVNumber.Text = sat.SVNumber.ToString();
            tvSVType.Text = Satellite.GetSatType(sat.Type);
            tvAzimut.Text = Satellite.GetAzimuthText(sat.Azimut, ResourceIds.GetInt(96590) != 0);
            tvElevation.Text = Satellite.GetElevationText(sat.Elevation, ResourceIds.GetInt(96594) != 0);
            li = ResourceIds.GetInt(96598);
            ls = "";
            // li and ls are passed by ref, and only the ls text that comes back is shown.
            Satellite.GetSignalLevelText((float)(sat.Signal), ref li, ref ls, ResourceIds.GetInt(96602) != 0);

            tvSignal.Text = ls;

            // Routes the close button to this fragment's OnClick, which dismisses dlgSatDetail.
            btnClose.SetOnClickListener(this);
            dlgSatDetail.Show();
        }

        public void OnClick(View v)
        {
            // Only the view whose Id matches the looked-up value closes the dialog, and other
            // clicks are ignored.
            if (v.Id == ResourceIds.GetInt(96606))
            {
                dlgSatDetail.Dismiss();
            }
        }
    }
}
