/*
 * Shows the receiver's fix quality on one fragment: fix type, HRMS/VRMS, satellites used per
 * constellation, DOP values with a level text, correction age, and for some receivers a signal
 * level and RTK server details. OnCreateView inflates the layout and calls Load, which binds every
 * view field once, sets captions from gpsActivity.Labels, sets which rows are shown and draws the
 * first data if any. UpdateGpsData then swaps in new data and redraws through ShowGPSStatus, which
 * needs the fields bound by Load. The Calculate helpers turn a value into a band value and a
 * drawable through ref parameters, and SetProgressbarProperties applies them to a bar. The RTK
 * switch writes its state into the GPS profile, saves the profile, and sends the setting to the
 * receiver inside a WaitingDialogTask.
 */
using System;
using Android.Widget;
using Android.Views;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using MIRITIA.Instruments.GPS;

using XPAD.Instruments;
using MIRITIA;
using MIRITIA.Components.UI;
using MIRITIA.Dialogs;
using MIRITIA.Core;
using Android.Support.V4.App;
using Android.Support.V4.View;
using Android.OS;
using Utils = MIRITIA.Core.Utils;

namespace XPAD.GPS
{
    public class GpsQualityFragment : Android.Support.V4.App.Fragment
    {
        /// <summary>
        /// Set by OnCreateView; every other view field below stays null until Load has bound it
        /// from this view.
        /// </summary>
        public View view;
        public TextView lbQuality;
        public TextView lbHrms;
        public TextView lbVrms;
        public TextView lbHDOP;
        public TextView lbVDOP;
        public TextView lbPDOP;
        public TextView lbGPS;
        public TextView lbGLN;
        public TextView lbGAL;
        public TextView lbSBAS;
        public TextView lbBEIDOU;
        public TextView lbUsed;
        public ProgressBar pbGPS;
        public ProgressBar pbGLN;
        public ProgressBar pbSBAS;
        public ProgressBar pbGAL;
        public ProgressBar pbBEIDOUD;
        public ProgressBar pbUSED;
        public ProgressBar pbHDOP;
        public ProgressBar pbVDOP;
        public ProgressBar pbPDOP;
        public TextView lbHDOPLevel;
        public TextView lbVDOPLevel;
        public TextView lbPDOPLevel;
        public TextView lbCorrLevel;
        RelativeLayout rlSignal;
        ProgressBar pbSignalLevel;
        TextView lbSignalLevel;
        RelativeLayout rlRTKServer;
        TextView lbServerName;
        RelativeLayout rlMountpoint;
        TextView lbMountPoint;
        Separator sRTKStatus;
        Separator sMP;
        Separator sMP2;
        ImageView imRTCMMSG;
        Separator sRTKCounter;
        public PanelSwitchInput swUseRTKExtraSafe;
        
        /// <summary>
        /// Stays null on the parameterless path until UpdateGpsData is called; Load draws values
        /// only when this is non-null.
        /// </summary>
        GPS_Data GpsData;
        GPSStatus gpsActivity;
        /// <summary>
        /// OnCreateView sets this true just before calling Load, and Load clears it at the end, so
        /// the views are bound once for each inflated view and later calls to Load do nothing.
        /// </summary>
        bool NeedsLoad = false;
      
        /// <summary>
        /// Android needs a parameterless constructor to recreate a fragment. A fragment built this
        /// way has null gpsActivity and GpsData, so Load and ShowGPSStatus cannot run on it.
        /// </summary>
        public GpsQualityFragment()
        {

        }

        /// <summary>
        /// gpsActivity provides the caption texts (Labels), the document units and precision, the
        /// Gps object, and the Context used for dp conversion and the waiting dialog.
        /// </summary>
        public GpsQualityFragment(GPSStatus activity, GPS_Data GpsData)
        {
            this.GpsData = GpsData;            
            gpsActivity = activity;
        }

        /// <summary>
        /// Call only after OnCreateView has run: ShowGPSStatus writes to view fields that are null
        /// before Load, and it reads GpsData without a null check, so a null argument throws here.
        /// </summary>
        public void UpdateGpsData(GPS_Data GpsData)
        {
            this.GpsData = GpsData;
            ShowGPSStatus();
        }

        /// <summary>
        /// Bands are tested in ascending order with inclusive upper bounds, and the first match
        /// wins. The "max" that comes out is passed as the progress value, so the bar fill steps
        /// with the band rather than following the raw count. For example, a count above LEVEL_2
        /// and at most LEVEL_3 yields GPS_MAX_SATS_LEVEL_3 with the yellow drawable. A count above
        /// LEVEL_5 falls to the last branch and gets the LEVEL_5 fill with red.
        /// </summary>
        private void CalculateGpsDataProgressColor(short value, ref int max, ref Drawable color)
        {
            if (value <= InstrumentsProfiles.GPS_QUALITY_LEVEL_1)
            {
                max = InstrumentsProfiles.GPS_MAX_SATS_LEVEL_1;
                color = Resources.GetDrawable(Resource.Drawable.circle_progressbar_red);
            }
            else if (value <= InstrumentsProfiles.GPS_QUALITY_LEVEL_2)
            {
                max = InstrumentsProfiles.GPS_MAX_SATS_LEVEL_2;
                color = Resources.GetDrawable(Resource.Drawable.circle_progressbar_red);
            }
            else if (value <= InstrumentsProfiles.GPS_QUALITY_LEVEL_3)
            {
                max = InstrumentsProfiles.GPS_MAX_SATS_LEVEL_3;
                color = Resources.GetDrawable(Resource.Drawable.circle_progressbar_yellow);
            }
            else if (value <= InstrumentsProfiles.GPS_QUALITY_LEVEL_4)
            {
                max = InstrumentsProfiles.GPS_MAX_SATS_LEVEL_4;
                color = Resources.GetDrawable(Resource.Drawable.circle_progressbar_green);
            }
            else if (value <= InstrumentsProfiles.GPS_QUALITY_LEVEL_5)
            {
                max = InstrumentsProfiles.GPS_MAX_SATS_LEVEL_5;
                color = Resources.GetDrawable(Resource.Drawable.circle_progressbar_green);
            }
            else 
            {
                max = InstrumentsProfiles.GPS_MAX_SATS_LEVEL_5;
                color = Resources.GetDrawable(Resource.Drawable.circle_progressbar_red);
            }
        }

        /// <summary>
        /// Same ascending band test for a DOP value, with a level text added. The lowest band gives
        /// an empty text; the next bands take Labels[1] to Labels[5] in order, and values above
        /// LEVEL_6 reuse LEVEL_6's fill and Labels[5] with the red drawable. Reading
        /// gpsActivity.Labels means gpsActivity must be set.
        /// </summary>
        private void CalculateDOPColor(float value, ref int max, ref string level, ref Drawable color)
        {
            if (value <= InstrumentsProfiles.GPS_DOP_LEVEL_1)
            {
                max = InstrumentsProfiles.GPS_QUALITY_DOP_LEVEL_1;
                level = "";
                color = Resources.GetDrawable(Resource.Drawable.circle_progressbar_red);
            }
            else if (value <= InstrumentsProfiles.GPS_DOP_LEVEL_2)
            {
                max = InstrumentsProfiles.GPS_QUALITY_DOP_LEVEL_2;
                level = gpsActivity.Labels[1];
                color = Resources.GetDrawable(Resource.Drawable.circle_progressbar_red);
            }
            else if (value <= InstrumentsProfiles.GPS_DOP_LEVEL_3)
            {
                max = InstrumentsProfiles.GPS_QUALITY_DOP_LEVEL_3;
                level = gpsActivity.Labels[2];
                color = Resources.GetDrawable(Resource.Drawable.circle_progressbar_orange);
            }
            else if (value <= InstrumentsProfiles.GPS_DOP_LEVEL_4)
            {
                max = InstrumentsProfiles.GPS_QUALITY_DOP_LEVEL_4;
                level = gpsActivity.Labels[3];
                color = Resources.GetDrawable(Resource.Drawable.circle_progressbar_yellow);
            }
            else if (value <= InstrumentsProfiles.GPS_DOP_LEVEL_5)
            {
                max = InstrumentsProfiles.GPS_QUALITY_DOP_LEVEL_5;
                level = gpsActivity.Labels[4];
                color = Resources.GetDrawable(Resource.Drawable.circle_progressbar_green);
            }
            else if (value <= InstrumentsProfiles.GPS_DOP_LEVEL_6)
            {
                max = InstrumentsProfiles.GPS_QUALITY_DOP_LEVEL_6;
                level = gpsActivity.Labels[5];
                color = Resources.GetDrawable(Resource.Drawable.circle_progressbar_green);
            }
            else 
            {
                max = InstrumentsProfiles.GPS_QUALITY_DOP_LEVEL_6;
                level = gpsActivity.Labels[5];
                color = Resources.GetDrawable(Resource.Drawable.circle_progressbar_red);
            }
        }

        /// <summary>
        /// Sets only the drawable; the bar's progress comes from the caller. Values at or below
        /// LEVEL_1, LEVEL_2 and LEVEL_3 get drawables 1, 2 and 3, and every larger value gets
        /// drawable 4.
        /// </summary>
        private void CalculateSignalColor(int value, ref Drawable color)
        {
            if (value <= InstrumentsProfiles.GPS_SIGNAL_LEVEL_1)
            {
                color = Resources.GetDrawable(Resource.Drawable.GpsIc_Quality_1);
            }
            else if (value <= InstrumentsProfiles.GPS_SIGNAL_LEVEL_2)
            {
                color = Resources.GetDrawable(Resource.Drawable.GpsIc_Quality_2);
            }
            else if (value <= InstrumentsProfiles.GPS_SIGNAL_LEVEL_3)
            {
                color = Resources.GetDrawable(Resource.Drawable.GpsIc_Quality_3);
            }
            else if (value <= InstrumentsProfiles.GPS_SIGNAL_LEVEL_4)
            {
                color = Resources.GetDrawable(Resource.Drawable.GpsIc_Quality_4);
            }
            else if (value <= InstrumentsProfiles.GPS_SIGNAL_LEVEL_5)
            {
                color = Resources.GetDrawable(Resource.Drawable.GpsIc_Quality_4);
            }
            else 
            {
                color = Resources.GetDrawable(Resource.Drawable.GpsIc_Quality_4);
            }
        }

        /// <summary>
        /// The same max, level and color locals are reused for every bar, and each Calculate call
        /// overwrites them. Each Calculate call must therefore come directly before its
        /// SetProgressbarProperties call, or a bar would get another bar's values.
        /// </summary>
        private void ShowGPSStatus()
        {
            
            int max = 0;
            string level = "";
            Drawable color = Resources.GetDrawable(Resource.Drawable.circle_progressbar_red);

            lbQuality.Text = GPS_Data.GetFixQualityText(GpsData.Quality);

            // Picks the icon shown at the left of the quality text: one icon for RTK fixed, one
            // for RTK float, and a third for every other fix type.
            if (GpsData.Quality == GPSFixQuality.fqRTKFixed)
            {
                lbQuality.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.Icon_point_quality_Ok, 0, 0, 0);
            }
            else if (GpsData.Quality == GPSFixQuality.fqRTKFloat)
            {
                lbQuality.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.Icon_point_quality_floating, 0, 0, 0);
            }
            else
            {
                lbQuality.SetCompoundDrawablesWithIntrinsicBounds(Resource.Drawable.Icon_point_quality_Bad, 0, 0, 0);
            }

            
            // HRMS and VRMS are formatted with the document's distance units, HRMS at precision
            // M11 and VRMS at M12. This needs gpsActivity.AppContext.Document to be available.
            lbHrms.Text = Maths.DistanceToString(GpsData.HRMS, gpsActivity.AppContext.Document.LineStore.Units.Units,
                (int)gpsActivity.AppContext.Document.LineStore.Precision.M11,
                false);
            lbVrms.Text = Maths.DistanceToString(GpsData.VRMS, gpsActivity.AppContext.Document.LineStore.Units.Units,
                (int)gpsActivity.AppContext.Document.LineStore.Precision.M12,
                false);

            // Labels is indexed by the GNSSystem value cast to int. GPS and GLONASS show "count /
            // label", while SBAS, BeiDou and Used show the label first.
            lbGPS.Text = GpsData.Satellites.UsedSatellitesGPS.ToString() + " / " + gpsActivity.Labels[(int)GNSSystem.GNSS_SYSTEM_GPS];
            lbGLN.Text = GpsData.Satellites.UsedSatellitesGLONASS.ToString() + " / " + gpsActivity.Labels[(int)GNSSystem.GNSS_SYSTEM_GLONASS];
            bool sbas = false;
            // GetSBASValue returns the SBAS text and sets the sbas flag through its out parameter.
            // That flag decides further down whether pbSBAS gets a value or is set to Gone.
            lbSBAS.Text = gpsActivity.Labels[(int)GNSSystem.GNSS_SYSTEM_SBAS] + " / " + InstrumentsProfiles.GetSBASValue(MainActivity.AppActivity.Gps.GPSProfile, GpsData.Satellites.UsedSatellitesSBAS, GpsData.Quality,out sbas);
            lbBEIDOU.Text = gpsActivity.Labels[(int)GNSSystem.GNSS_SYSTEM_BEIDOU] + " / " + GpsData.Satellites.UsedSatellitesBEIDOU.ToString();
            lbGAL.Text = "-" + " / " + GpsData.Satellites.UsedSatellitesGALILEO.ToString();
            lbUsed.Text = gpsActivity.Labels[(int)GNSSystem.GNSS_SYSTEM_UNKNOWN] + " / " + GpsData.Satellites.UsedSatellitesForSolution.ToString();

            CalculateGpsDataProgressColor(GpsData.Satellites.UsedSatellitesGPS, ref max, ref color);
            SetProgressbarProperties(pbGPS,color,max);
            CalculateGpsDataProgressColor(GpsData.Satellites.UsedSatellitesGLONASS, ref max, ref color);
            SetProgressbarProperties(pbGLN, color, max);
            // The SBAS band is computed even when the flag is false; in that case the result is
            // simply not applied.
            CalculateGpsDataProgressColor(GpsData.Satellites.UsedSatellitesSBAS, ref max, ref color);
            if (sbas)
            {
                SetProgressbarProperties(pbSBAS, color, max);
            }
            else
            {
                pbSBAS.Visibility = ViewStates.Gone;
            }
            CalculateGpsDataProgressColor(GpsData.Satellites.UsedSatellitesBEIDOU, ref max, ref color);
            SetProgressbarProperties(pbBEIDOUD, color, max);
            CalculateGpsDataProgressColor(GpsData.Satellites.UsedSatellitesGALILEO, ref max, ref color);
            SetProgressbarProperties(pbGAL, color, max);
            CalculateGpsDataProgressColor(GpsData.Satellites.UsedSatellitesForSolution, ref max, ref color);
            SetProgressbarProperties(pbUSED, color, max);

            // The "0.00" format with the shared NumberFormatInfo fixes two decimals and that
            // format's separator whatever the device culture, so an HDOP of 1.234 shows as "1.23".
            lbHDOP.Text = GpsData.HDOP.ToString("0.00", MIRITIA.Core.Common.nfs.nfi);
            lbVDOP.Text = GpsData.VDOP.ToString("0.00", MIRITIA.Core.Common.nfs.nfi);
            CalculateDOPColor(GpsData.HDOP, ref max, ref level, ref color);
            SetProgressbarProperties(pbHDOP, color, max);
            lbHDOPLevel.Text = level;
            CalculateDOPColor(GpsData.VDOP, ref max, ref level, ref color);
            SetProgressbarProperties(pbVDOP, color, max);
            lbVDOPLevel.Text = level;
            // The third DOP slot shows GDOP when UseGDOP is set, unless the app language equals
            // LANGUAGE_POLISH, in which case PDOP is used. Load changes the tbPDOP caption to
            // "GDOP:" under the same condition, so caption and value match.
            if (GpsData.UseGDOP)
            {
                if (MainActivity.AppActivity.AppSettings.LanguageSuffix == MIRITIA.LanguageManager.LANGUAGE_POLISH)
                {
                    lbPDOP.Text = GpsData.PDOP.ToString("0.00", MIRITIA.Core.Common.nfs.nfi);
                    CalculateDOPColor(GpsData.PDOP, ref max, ref level, ref color);
                }
                else
                {                    
                    lbPDOP.Text = GpsData.GDOP.ToString("0.00", MIRITIA.Core.Common.nfs.nfi);
                    CalculateDOPColor(GpsData.GDOP, ref max, ref level, ref color);
                }
            }
            else
            {
                lbPDOP.Text = GpsData.PDOP.ToString("0.00", MIRITIA.Core.Common.nfs.nfi);
                CalculateDOPColor(GpsData.PDOP, ref max, ref level, ref color);
            }

            SetProgressbarProperties(pbPDOP, color, max);
            lbPDOPLevel.Text = level;
            // Correction age comes first and is followed by the GNSS label, which is the reverse
            // of the order used for GPS and GLONASS.
            lbCorrLevel.Text = GpsData.AGECorrections.ToString() + " / " + gpsActivity.Labels[(int)GNSSystem.GNSS_SYSTEM_GNSS];
        
            // Same condition as the one SetFieldVisibility uses to show rlSignal: no RTK device
            // and a matching instrument ID. Here the raw GSMLevel becomes both the text (75 gives
            // "75%") and the bar progress. The update is skipped when the bar already shows that
            // value.
            if(MainActivity.AppActivity.Gps.RTKDevice==RTKDevice.rtkNone)
            {
                if (MainActivity.AppActivity.Gps.GPSProfile.IDInstrument == InstrumentsProfiles.ID_GPS_PREXISO_GNSS
                    || InstrumentsProfiles.IsZenith35Series (MainActivity.AppActivity.Gps.GPSProfile.IDInstrument))
                {                    
                    lbSignalLevel.Text = GpsData.GSMLevel.ToString()+"%";
                    if (GpsData.GSMLevel != pbSignalLevel.Progress)
                    {
                        CalculateSignalColor(GpsData.GSMLevel, ref color);
                        SetProgressbarProperties(pbSignalLevel, color, GpsData.GSMLevel);
                    }
                }
            }
        }

        /// <summary>
        /// When the drawable reference differs, progress is first set to 0 and the old drawable's
        /// bounds are copied to the new one, so the new drawable is drawn in the same rectangle.
        /// After that the progress is set. The progress argument is the band value or signal level
        /// chosen by the caller, not a bar maximum.
        /// </summary>
        private void SetProgressbarProperties(ProgressBar pb, Drawable color, int progress)
        {
            if (pb.ProgressDrawable != color)
            {
                pb.Progress = 0;
                color.Bounds = pb.ProgressDrawable.Bounds;
                pb.ProgressDrawable = color;
            }
            pb.Progress = progress;
        }


        /// <summary>
        /// The layout is inflated without attaching, because the fragment manager adds the returned
        /// view itself. NeedsLoad is set before Load so that every new view, including one built
        /// after a recreation, gets its fields bound again.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {            
            view = inflater.Inflate(Resource.Layout.GpsStatus_QualityFragment, container, false);
            NeedsLoad = true;
            Load();
            return view;
        }

        /// <summary>
        /// Needs gpsActivity to be non-null: captions come from fixed Labels indices, and the
        /// device checks read MainActivity.AppActivity.Gps.GPSProfile.
        /// </summary>
        public void Load()
        {
            if (NeedsLoad)
            {
                TextView tv = view.FindViewById<TextView>(Resource.Id.tbQualityDescription);
                tv.Text = gpsActivity.Labels[0];

                lbQuality = view.FindViewById<TextView>(Resource.Id.lbQuality);

                tv = view.FindViewById<TextView>(Resource.Id.tbHrms);
                tv.Text = gpsActivity.Labels[1];

                lbHrms = view.FindViewById<TextView>(Resource.Id.lbHrms);

                tv = view.FindViewById<TextView>(Resource.Id.tbVrms);
                tv.Text = gpsActivity.Labels[2];

                lbVrms = view.FindViewById<TextView>(Resource.Id.lbVrms);

                imRTCMMSG= view.FindViewById<ImageView>(Resource.Id.imRTCMMSG);
                                
                tv = view.FindViewById<TextView>(Resource.Id.tbUsedSatellites);
                tv.Text = gpsActivity.Labels[3];

                lbGPS = view.FindViewById<TextView>(Resource.Id.lbGPS);
                lbGLN = view.FindViewById<TextView>(Resource.Id.lbGLN);
                lbSBAS = view.FindViewById<TextView>(Resource.Id.lbSBAS);
                lbBEIDOU = view.FindViewById<TextView>(Resource.Id.lbBEIDOU);
                lbGAL = view.FindViewById<TextView>(Resource.Id.lbGAL);
                lbUsed = view.FindViewById<TextView>(Resource.Id.lbUsedSat);

                sRTKCounter = view.FindViewById<Separator>(Resource.Id.sRTKCounter);
                swUseRTKExtraSafe = view.FindViewById<PanelSwitchInput>(Resource.Id.swUseRTKExtraSafe);
                swUseRTKExtraSafe.Caption = gpsActivity.Labels[16];

                // The RTK extra-safe switch and its separator are shown only for instruments that
                // pass the series check and are not the excluded ID. UpdateRTKExtraSafe then sets
                // the switch from the profile without triggering its handler. For every other
                // instrument the RTCM image, the separator and the switch are hidden.
                if ((InstrumentsProfiles.IsZenith35Series(MainActivity.AppActivity.Gps.GPSProfile.IDInstrument))
                    &&((MainActivity.AppActivity.Gps.GPSProfile.IDInstrument != InstrumentsProfiles.ID_GPS_STONEX_S10)))
                {
                    sRTKCounter.Visibility = ViewStates.Visible;
                    swUseRTKExtraSafe.Visibility = ViewStates.Visible;
                    UpdateRTKExtraSafe();
                }
                else
                {
                    imRTCMMSG.Visibility = ViewStates.Gone;
                    sRTKCounter.Visibility = ViewStates.Gone;
                    swUseRTKExtraSafe.Visibility = ViewStates.Gone;
                }


                // Placeholder texts until ShowGPSStatus fills in counts; Galileo gets a fixed
                // constant instead of a label.
                lbGPS.Text = gpsActivity.Labels[(int)GNSSystem.GNSS_SYSTEM_GPS];
                lbGLN.Text = gpsActivity.Labels[(int)GNSSystem.GNSS_SYSTEM_GLONASS];
                lbUsed.Text = gpsActivity.Labels[(int)GNSSystem.GNSS_SYSTEM_UNKNOWN];
                lbSBAS.Text = gpsActivity.Labels[(int)GNSSystem.GNSS_SYSTEM_SBAS];
                lbGAL.Text = GnssSystems.GNSS_SYSTEM_GALILEO_UNAVAILABLE;
                lbBEIDOU.Text = gpsActivity.Labels[(int)GNSSystem.GNSS_SYSTEM_BEIDOU];
            
                pbGPS=view.FindViewById<ProgressBar>(Resource.Id.pbGPS);
                pbGLN=view.FindViewById<ProgressBar>(Resource.Id.pbGLN);
                pbUSED=view.FindViewById<ProgressBar>(Resource.Id.pbUsedSat);
                pbSBAS=view.FindViewById<ProgressBar>(Resource.Id.pbSBAS);
                pbGAL=view.FindViewById<ProgressBar>(Resource.Id.pbGAL);
                pbBEIDOUD=view.FindViewById<ProgressBar>(Resource.Id.pbBEIDOU);

                // On phones, each bar gets a fixed width of 32 dp converted to pixels. The new
                // LinearLayout.LayoutParams replace the ones from the layout, so they apply as
                // intended only inside a LinearLayout parent.
                if (!Utils.IsTablet(gpsActivity))
                {
                    pbGPS.LayoutParameters = new LinearLayout.LayoutParams(Graphics.DPToPixel(gpsActivity,32), 
                        ViewGroup.LayoutParams.WrapContent);
                    pbGLN.LayoutParameters = new LinearLayout.LayoutParams(Graphics.DPToPixel(gpsActivity, 32), 
                        ViewGroup.LayoutParams.WrapContent);
                    pbUSED.LayoutParameters = new LinearLayout.LayoutParams(Graphics.DPToPixel(gpsActivity, 32), 
                        ViewGroup.LayoutParams.WrapContent);
                    pbSBAS.LayoutParameters = new LinearLayout.LayoutParams(Graphics.DPToPixel(gpsActivity, 32), 
                        ViewGroup.LayoutParams.WrapContent);
                    pbGAL.LayoutParameters = new LinearLayout.LayoutParams(Graphics.DPToPixel(gpsActivity, 32), 
                        ViewGroup.LayoutParams.WrapContent);
                    pbBEIDOUD.LayoutParameters = new LinearLayout.LayoutParams(Graphics.DPToPixel(gpsActivity, 32), 
                        ViewGroup.LayoutParams.WrapContent);
                }

                // Starts every bar empty, so the first SetProgressbarProperties call fills it from
                // zero.
                pbGPS.Progress = 0;
                pbGLN.Progress = 0;
                pbUSED.Progress = 0;
                pbSBAS.Progress = 0;
                pbGAL.Progress = 0;
                pbBEIDOUD.Progress = 0;

                lbHDOP = view.FindViewById<TextView>(Resource.Id.lbHDOP);
                lbVDOP = view.FindViewById<TextView>(Resource.Id.lbVDOP);
                lbPDOP = view.FindViewById<TextView>(Resource.Id.lbPDOP);

                // The caption change needs GpsData. When the fragment has no data at load time,
                // the caption keeps its layout text even if later data has UseGDOP set.
                if (GpsData != null && GpsData.UseGDOP)
                {
                    if (MainActivity.AppActivity.AppSettings.LanguageSuffix != MIRITIA.LanguageManager.LANGUAGE_POLISH)
                    {
                        TextView tbPDOP = view.FindViewById<TextView>(Resource.Id.tbPDOP);
                        tbPDOP.Text = "GDOP:";
                    }
                }

                pbHDOP = view.FindViewById<ProgressBar>(Resource.Id.pbHDOP);
                pbVDOP = view.FindViewById<ProgressBar>(Resource.Id.pbVDOP);
                pbPDOP = view.FindViewById<ProgressBar>(Resource.Id.pbPDOP);

                if (!Utils.IsTablet(gpsActivity))
                {
                    pbHDOP.LayoutParameters = new LinearLayout.LayoutParams(Graphics.DPToPixel(gpsActivity, 32), ViewGroup.LayoutParams.WrapContent);
                    pbVDOP.LayoutParameters = new LinearLayout.LayoutParams(Graphics.DPToPixel(gpsActivity,32), ViewGroup.LayoutParams.WrapContent);
                    pbPDOP.LayoutParameters = new LinearLayout.LayoutParams(Graphics.DPToPixel(gpsActivity,32), ViewGroup.LayoutParams.WrapContent);
                }

                pbHDOP.Progress = 0;
                pbVDOP.Progress = 0;
                pbPDOP.Progress = 0;

                lbHDOPLevel = view.FindViewById<TextView>(Resource.Id.lbHDOPLevel);
                lbVDOPLevel = view.FindViewById<TextView>(Resource.Id.lbVDOPLevel);
                lbPDOPLevel = view.FindViewById<TextView>(Resource.Id.lbPDOPLevel);

                tv = view.FindViewById<TextView>(Resource.Id.tbCorrLevel);
                tv.Text = gpsActivity.Labels[4];

                lbCorrLevel = view.FindViewById<TextView>(Resource.Id.lbCorrLevel);
                
                tv = view.FindViewById<TextView>(Resource.Id.tbSignalLevel);
                tv.Text = gpsActivity.Labels[15];

                rlSignal = view.FindViewById<RelativeLayout>(Resource.Id.rlSignal);
                lbSignalLevel = view.FindViewById<TextView>(Resource.Id.lbSignalLevel);
                pbSignalLevel = view.FindViewById<ProgressBar>(Resource.Id.pbSignalLevel);

                tv = view.FindViewById<TextView>(Resource.Id.tbServerName);
                tv.Text = gpsActivity.Labels[19];

                rlRTKServer = view.FindViewById<RelativeLayout>(Resource.Id.rlRTKServer);

                lbServerName = view.FindViewById<TextView>(Resource.Id.lbServerName);

                tv = view.FindViewById<TextView>(Resource.Id.tbMountpoint);
                tv.Text = gpsActivity.Labels[20];

                rlMountpoint = view.FindViewById<RelativeLayout>(Resource.Id.rlMountpoint);
                lbMountPoint = view.FindViewById<TextView>(Resource.Id.lbMountpoint);
                sRTKStatus = view.FindViewById<Separator>(Resource.Id.sRTKStatus);
                sMP = view.FindViewById<Separator>(Resource.Id.sMP);
                sMP2 = view.FindViewById<Separator>(Resource.Id.sMP2);
                // Runs after every view it touches has been bound above; it returns at once when
                // MainActivity.AppActivity.Gps is null.
                SetFieldVisibility();

                // With no data yet, the placeholders stay until UpdateGpsData is called.
                if (GpsData != null)
                {
                    ShowGPSStatus();
                }

                NeedsLoad = false;
            }
        }

        /// <summary>
        /// The image follows the switch, and the new value is written into the profile and saved
        /// through a new InstrumentsProfiles instance. A message is chosen from Labels[17] or
        /// Labels[18], and then a waiting dialog task sends the setting to the receiver. Because
        /// the profile is updated before the task starts, RTKExtraSafeExecute reads the new value.
        /// The "" passed to Execute is not read by RTKExtraSafeExecute.
        /// </summary>
        private void swUseRTKExtraSafe_OnChangedValue(object sender,EventArgs e)
        {
            if (swUseRTKExtraSafe.SwitchComponent.Checked)
            {
                imRTCMMSG.Visibility = ViewStates.Visible;
            }
            else
            {
                imRTCMMSG.Visibility = ViewStates.Gone;
            }          
            gpsActivity.Gps.GPSProfile.RTKSettings.UseRTKExtraSafe = swUseRTKExtraSafe.SwitchComponent.Checked;
            InstrumentsProfiles ip = new InstrumentsProfiles();
            ip.UpdateActiveProfile(gpsActivity.Gps.GPSProfile);

            string status="";

            if (gpsActivity.Gps.GPSProfile.RTKSettings.UseRTKExtraSafe)
            {
                status = gpsActivity.Labels[17];
            }
            else
            {
                status = gpsActivity.Labels[18];
            }
           
            WaitingDialogTask task = new WaitingDialogTask(gpsActivity,
                gpsActivity.Labels[22], status,
                new WaitingDialogTaskMainProc(RTKExtraSafeExecute),
                new ProgressDialogTaskCompleteProc(RTKExtraSafeCompleted));
            task.Execute("");
        }

        /// <summary>
        /// Runs as the task's work step: it pushes the profile's UseRTKExtraSafe value to the
        /// receiver. Any exception is caught and turned into a false result, and true means
        /// SetRTKExtraSafe returned without throwing.
        /// </summary>
        private bool RTKExtraSafeExecute(WaitingDialogTaskUpdateMessage UpdateMessage,params Java.Lang.String[] Parameters)
        {
            bool Retval = false;
            try
            {
                gpsActivity.Gps.SetRTKExtraSafe(gpsActivity.Gps.GPSProfile.RTKSettings.UseRTKExtraSafe);                
                Retval = true;
            }
            catch
            {
            }
            return Retval;
        }

        /// <summary>
        /// Receives the bool returned by RTKExtraSafeExecute when the waiting dialog task
        /// completes.
        /// </summary>
        private void RTKExtraSafeCompleted(bool Val)
        {
        }

        /// <summary>
        /// The handler is detached before Checked is set from the profile, so this change from code
        /// does not save the profile or send a command to the receiver. Removing a handler that is
        /// not attached has no effect in C#, and removing before adding keeps repeated calls from
        /// attaching it twice.
        /// </summary>
        public void UpdateRTKExtraSafe()
        {
            swUseRTKExtraSafe.SwitchComponent.OnChangedValue -= swUseRTKExtraSafe_OnChangedValue;
            swUseRTKExtraSafe.SwitchComponent.Checked = gpsActivity.Gps.GPSProfile.RTKSettings.UseRTKExtraSafe;
            if (swUseRTKExtraSafe.SwitchComponent.Checked)
            {
                imRTCMMSG.Visibility = ViewStates.Visible;
            }
            else
            {
                imRTCMMSG.Visibility = ViewStates.Gone;
            }
            swUseRTKExtraSafe.SwitchComponent.OnChangedValue += swUseRTKExtraSafe_OnChangedValue;
        }


        /// <summary>
        /// The signal row is shown for the same device and instrument condition that ShowGPSStatus
        /// checks before drawing the signal level; otherwise the row and its separator are hidden.
        /// The server and mountpoint rows are shown, filled from the profile's RTK settings, only
        /// for the internal or external GPRS RTK devices; for every other device they and their
        /// separators are hidden.
        /// </summary>
        public void SetFieldVisibility()
        {
            if(MainActivity.AppActivity.Gps==null)
            {
                return;
            }

            if (MainActivity.AppActivity.Gps.RTKDevice == RTKDevice.rtkNone
                && (MainActivity.AppActivity.Gps.GPSProfile.IDInstrument == InstrumentsProfiles.ID_GPS_PREXISO_GNSS
                    || InstrumentsProfiles.IsZenith35Series(MainActivity.AppActivity.Gps.GPSProfile.IDInstrument)))
            {
                rlSignal.Visibility = ViewStates.Visible;
            }
            else
            {
                sRTKStatus.Visibility = ViewStates.Gone;
                rlSignal.Visibility = ViewStates.Gone;
            }

            if (MainActivity.AppActivity.Gps.RTKDevice == RTKDevice.rtkGPRSInternal
                || MainActivity.AppActivity.Gps.RTKDevice == RTKDevice.rtkGPRSExternal)
            {
                rlRTKServer.Visibility = ViewStates.Visible;
                // NTRIPServer is dereferenced directly, so GPRS profiles must have a server set or
                // this line throws.
                lbServerName.Text = MainActivity.AppActivity.Gps.GPSProfile.RTKSettings.NTRIPServer.Name;
                if (MainActivity.AppActivity.Gps.RTKDevice == RTKDevice.rtkGPRSInternal
                || MainActivity.AppActivity.Gps.RTKDevice == RTKDevice.rtkGPRSExternal)
                {
                    rlMountpoint.Visibility = ViewStates.Visible;
                    lbMountPoint.Text = MainActivity.AppActivity.Gps.GPSProfile.RTKSettings.CurrentMountpoint;
                }
                else
                {
                    rlMountpoint.Visibility = ViewStates.Gone;
                    sMP2.Visibility = ViewStates.Gone;
                }
            }
            else
            {
                rlRTKServer.Visibility = ViewStates.Gone;
                sMP.Visibility = ViewStates.Gone;
                rlMountpoint.Visibility = ViewStates.Gone;
                sMP2.Visibility = ViewStates.Gone;
            }

        }

        /// <summary>
        /// Only defers to the base class; the fragment saves none of its own fields in the bundle.
        /// </summary>
        public override void OnViewStateRestored(Bundle p0)
        {
            base.OnViewStateRestored(p0);
        }

        public override void OnSaveInstanceState(Bundle outState)
        {
            base.OnSaveInstanceState(outState);
        }
    }
}
