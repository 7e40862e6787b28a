/*
 * Shows a live GNSS status panel: horizontal and vertical RMS, used satellite counts, fix quality,
 * a correction-quality warning, an RTK correction delay clock and an RTK Extra Safe badge. Callers
 * hand in a data snapshot through SetGPSData and then call Update, which reads that snapshot and
 * rewrites only the views whose value differs from the last-shown value cached in the private
 * fields. The two satellite text views are shared, and roughly every six seconds Update swaps them
 * between GPS/GLONASS and BeiDou/SBAS counts. Update does nothing when the main activity has no
 * GPS instrument, and logs its errors rather than throwing.
 */
namespace XPAD.GPS
{
	using System;
	using Android.Content;
	using Android.Graphics;
	using Android.Util;
	using Android.Views;
	using Android.Widget;

    using MIRITIA;
	using MIRITIA.Collaborative;
    using MIRITIA.Instruments.GPS;
	using XPAD.Instruments;
	using Resource = XPAD.Resource;

	/// <summary>
	/// GPS panel
	/// </summary>
	public class GPSPanel: RelativeLayout
	{
		#region Private members

		TextView mTxtHRMS;
		TextView mTxtVRMS;
        TextView mTxtGPS;
        TextView mTxtGLONASS;
        TextView mTxtFixQuality;
        ImageView mImgQualityOn;
        ImageView mImgQuality;
		ImageView mImgTempOn;
        ImageView mImgRtkExtraSafe;

		/// <summary>
		/// Last values written to the views, reset by Inflate; Update compares each new reading
		/// against these so a view is touched only when its value changes.
		/// </summary>
		Int32 mLastUsedSatellitesGPS;
		Int32 mLastUsedSatellitesGlonass;
		Int32 mLastUsedSatellitesBeidou;
		Int32 mLastUsedSatellitesSBAS;
		GPSFixQuality mLastFixQuality;
        Single mLastHRMS;
        Single mLastVRMS;
        /// <summary>
        /// Last correction-quality flag shown; also returned by ControlQuality.
        /// </summary>
        Boolean mControlQualityStatus;
		/// <summary>
		/// Last RTK correction delay read; its range picks the clock icon and decides whether it
		/// blinks.
		/// </summary>
		Int16 mLastDelayTime;

        /// <summary>
        /// Snapshot stored by SetGPSData and read on every Update; Update never fetches data
        /// itself.
        /// </summary>
        GPS_Data ActualGPSData;

        /// <summary>
        /// Flipped on each Update while the delay is in the yellow range; the clock toggles only
        /// when this becomes true, so it blinks at half the Update rate.
        /// </summary>
        Boolean mBlinkDelayIcon;
        /// <summary>
        /// Time of the last satellite-row swap; set in Inflate so the first swap waits a full
        /// interval.
        /// </summary>
        DateTime mLastGNSSUpdate;
        /// <summary>
        /// True while the shared satellite views show GPS and GLONASS, false while they show BeiDou
        /// and SBAS.
        /// </summary>
        Boolean mUpdateGNSS;

		/// <summary>
		/// Label prefixes; Update reads indices 0 to 5, so the loaded array needs at least six
		/// entries.
		/// </summary>
		String[] mLocalizedStrings;

		#endregion

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="XPAD.GPS.GPSPanel"/> class.
		/// </summary>
		/// <param name="context">Context.</param>
		public GPSPanel (Context context) : base (context)
		{
            // Each constructor starts on the GPS/GLONASS rows before inflating; Inflate leaves
            // this flag alone.
            mUpdateGNSS = true;

            Inflate (context);
		}

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="XPAD.GPS.GPSPanel"/> class.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="attrs">Attrs.</param>
		public GPSPanel (Context context, IAttributeSet attrs) : base (context, attrs)
		{
            mUpdateGNSS = true;

            Inflate (context);
        }

		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="XPAD.GPS.GPSPanel"/> class.
		/// </summary>
		/// <param name="context">Context.</param>
		/// <param name="attrs">Attrs.</param>
		/// <param name="defStyle">Def style.</param>
		public GPSPanel (Context context, IAttributeSet attrs, int defStyle) : base (context, attrs, defStyle)
		{
            mUpdateGNSS = true;

            Inflate (context);
        }

        /// <summary>
        /// Inflate the view
        /// </summary>
        /// <param name="context">Context.</param>
        void Inflate(Context context)
		{
			mLocalizedStrings = LanguageManager.LoadStrings("XPAD.GPS.GPSPanel");

			// Passing this as root attaches the layout's views to the panel, which is what lets
			// the FindViewById calls below find them.
			View view = LayoutInflater.From(context).Inflate (Resource.Layout.gps_info, this);

			// Inizializza variabili
			mLastUsedSatellitesGPS = 0;
			mLastUsedSatellitesGlonass = 0;
			mLastUsedSatellitesBeidou = 0;
			mLastUsedSatellitesSBAS = 0;
			mLastFixQuality = GPSFixQuality.fqUnknown;
			// Because the RMS caches start at 0, a first reading of exactly 0 leaves those labels
			// as the layout defined them.
			mLastHRMS = 0;
			mLastVRMS = 0;
            mControlQualityStatus = false;
			mLastDelayTime = 0;
            mBlinkDelayIcon = true;
            mLastGNSSUpdate = DateTime.Now;

			// Associa elementi della view
			mTxtHRMS = FindViewById<TextView> (Resource.Id.info_txt_hrms);
			mTxtVRMS = FindViewById<TextView> (Resource.Id.info_txt_vrms);
            mTxtGPS = FindViewById<TextView> (Resource.Id.info_txt_gps);
            mTxtGLONASS = FindViewById<TextView> (Resource.Id.info_txt_glonass);
            mTxtFixQuality = FindViewById<TextView> (Resource.Id.info_txt_fixquality);
			mImgQualityOn = FindViewById<ImageView> (Resource.Id.info_img_qualityon);
			// The plain warning icon matches mControlQualityStatus starting false, so Update swaps
			// it only once the flag turns true.
			mImgQualityOn.SetImageResource (Resource.Drawable.Warning);
			mImgTempOn = FindViewById<ImageView> (Resource.Id.info_img_tempon);
			mImgTempOn.Visibility = ViewStates.Invisible;
			mImgQuality = FindViewById<ImageView> (Resource.Id.info_img_quality);
			// Red matches the fqUnknown starting quality.
			mImgQuality.SetImageResource (Resource.Drawable.quality_base_red);
            mImgRtkExtraSafe = FindViewById<ImageView> (Resource.Id.info_img_rtk_extra_safe);
            mImgRtkExtraSafe.SetImageResource (Resource.Drawable.RTK_Extra_Safe_icon);
            mImgRtkExtraSafe.Visibility = ViewStates.Invisible;
		}

        /// <summary>
        /// Set Gps data
        /// </summary>
        /// <param name="data"></param>
        public void SetGPSData(GPS_Data data)
        {
            // Only stores the reference; nothing is redrawn until Update runs.
            ActualGPSData = data;
        }

        /// <summary>
        /// Update
        /// </summary>
        public void Update ()
		{
            // Later steps read the instrument's profile, so they depend on this early return.
            if (MainActivity.AppActivity.Gps == null)
                return;

            try
            {
                if (ActualGPSData.HRMS != mLastHRMS)
                {
                    // Formatting goes through the document settings, so the units come from there
                    // rather than from the data.
                    mTxtHRMS.Text = mLocalizedStrings[0] + " " + MainActivity.AppActivity.Document.DocumentSettings.FormatDistance(ActualGPSData.HRMS);
                    mLastHRMS = ActualGPSData.HRMS;
                }

                if (ActualGPSData.VRMS != mLastVRMS)
                {
                    mTxtVRMS.Text = mLocalizedStrings[1] + " " + MainActivity.AppActivity.Document.DocumentSettings.FormatDistance(ActualGPSData.VRMS);
                    mLastVRMS = ActualGPSData.VRMS;
                }

                DateTime timeSatNow = DateTime.Now;
                // Only the Seconds component of the span is tested, so a swap is due once it
                // reaches 6, for example 6.2 seconds after the last swap.
                TimeSpan delta = DateTime.Now - mLastGNSSUpdate;
                Boolean timeToRefresh = delta.Seconds > 5;

                if (timeToRefresh)
                {
                    mLastGNSSUpdate = timeSatNow;
                    // Each due refresh flips the rows, but a switch to BeiDou/SBAS is cancelled
                    // when both of those counts are zero or less, so without such satellites the
                    // panel stays on GPS/GLONASS.
                    mUpdateGNSS = !mUpdateGNSS;
                    if (!mUpdateGNSS)
                    {
                        if (ActualGPSData.Satellites.UsedSatellitesBEIDOU <= 0 && ActualGPSData.Satellites.UsedSatellitesSBAS <= 0)
                            mUpdateGNSS = true;
                    }
                }

                if (mUpdateGNSS)
                {
                    // timeToRefresh forces a rewrite even for an unchanged count, because the
                    // other pair may have just overwritten these shared views; with 8 GPS
                    // satellites cached, swapping back from BeiDou still writes 8.
                    if (timeToRefresh || ActualGPSData.Satellites.UsedSatellitesGPS != mLastUsedSatellitesGPS)
                    {
                        mTxtGPS.Text = mLocalizedStrings[2] + " " + ActualGPSData.Satellites.UsedSatellitesGPS.ToString();
                        mLastUsedSatellitesGPS = ActualGPSData.Satellites.UsedSatellitesGPS;
                    }

                    if (timeToRefresh || ActualGPSData.Satellites.UsedSatellitesGLONASS != mLastUsedSatellitesGlonass)
                    {
                        mTxtGLONASS.Text = mLocalizedStrings[3] + " " + ActualGPSData.Satellites.UsedSatellitesGLONASS.ToString();
                        mLastUsedSatellitesGlonass = ActualGPSData.Satellites.UsedSatellitesGLONASS;
                    }
                }
                else
                {
                    if (timeToRefresh || ActualGPSData.Satellites.UsedSatellitesBEIDOU != mLastUsedSatellitesBeidou)
                    {
                        mTxtGPS.Text = mLocalizedStrings[4] + " " + ActualGPSData.Satellites.UsedSatellitesBEIDOU.ToString();
                        mLastUsedSatellitesBeidou = ActualGPSData.Satellites.UsedSatellitesBEIDOU;
                    }

                    if (timeToRefresh || ActualGPSData.Satellites.UsedSatellitesSBAS != mLastUsedSatellitesSBAS)
                    {
                        // The SBAS text comes from the profile helper, which is also given the fix
                        // quality, rather than from the plain count.
                        mTxtGLONASS.Text = mLocalizedStrings[5] + " " + InstrumentsProfiles.GetSBASValue(MainActivity.AppActivity.Gps.GPSProfile, ActualGPSData.Satellites.UsedSatellitesSBAS, ActualGPSData.Quality);
                        mLastUsedSatellitesSBAS = ActualGPSData.Satellites.UsedSatellitesSBAS;
                    }
                }
            
				// Green for RTK fixed, yellow for RTK float, red for any other quality.
				if (ActualGPSData.Quality != mLastFixQuality) 
				{
					mTxtFixQuality.Text = GPS_Data.GetFixQualityText(ActualGPSData.Quality);
					mLastFixQuality = ActualGPSData.Quality;

					if (mLastFixQuality == GPSFixQuality.fqRTKFixed) 
					{
						mImgQuality.SetImageResource(Resource.Drawable.quality_base_green);
					}
					else if (mLastFixQuality == GPSFixQuality.fqRTKFloat) 
					{
						mImgQuality.SetImageResource(Resource.Drawable.quality_base_yellow);
					}
					else 
					{
						mImgQuality.SetImageResource(Resource.Drawable.quality_base_red);
					}
				}

                // The icon changes only on a flag transition, red while the flag is true.
                Boolean statusControlQuality = ActualGPSData.ControlQualityStatus;

                if(statusControlQuality != mControlQualityStatus)
                {
                    mControlQualityStatus = statusControlQuality;
                    if (mControlQualityStatus)
                    {
                        mImgQualityOn.SetImageResource(Resource.Drawable.warning_red);
                    }
                    else
                    {
                        mImgQualityOn.SetImageResource(Resource.Drawable.Warning);
                    }
                }

                Int16 delayTime = ActualGPSData.RTKCorrectionDelay();
                if (delayTime != mLastDelayTime)
                {
                    mLastDelayTime = delayTime;
                    // From 1 to BETA_LIMIT the yellow clock is chosen without touching visibility,
                    // which the blink step below controls; above the limit the red clock is shown;
                    // 0 or less hides it.
                    if (mLastDelayTime >= 1 && mLastDelayTime <= EditRTKSettingsControl.BETA_LIMIT)
                    {
                        mImgTempOn.SetImageResource(Resource.Drawable.time_yellow_small);
                    }
                    else if (mLastDelayTime > EditRTKSettingsControl.BETA_LIMIT)
                    {
                        mImgTempOn.SetImageResource(Resource.Drawable.time_red_small);
                        mImgTempOn.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        mImgTempOn.Visibility = ViewStates.Invisible;
                    }
                }

                // The delay clock applies only to RTK and PPP fixes, and any other fix hides it
                // even after the red clock was set above.
                if (mLastFixQuality == GPSFixQuality.fqRTKFixed || mLastFixQuality == GPSFixQuality.fqRTKFloat ||
                    mLastFixQuality == GPSFixQuality.PPP || mLastFixQuality == GPSFixQuality.PPPConv)
                {
                    if (mLastDelayTime >= 1 && mLastDelayTime <= EditRTKSettingsControl.BETA_LIMIT)
                    {
                        // With the delay in the yellow range, successive calls set this false,
                        // true, false, true, so visibility flips on every second Update.
                        mBlinkDelayIcon = !mBlinkDelayIcon;
                        if (mBlinkDelayIcon)
                        {
                            if (mImgTempOn.Visibility == ViewStates.Visible)
                            {
                                mImgTempOn.Visibility = ViewStates.Invisible;
                            }
                            else
                            {
                                mImgTempOn.Visibility = ViewStates.Visible;
                            }
                        }
                    }
                }
                else
                {
                    mImgTempOn.Visibility = ViewStates.Invisible;
                }

                // The Extra Safe badge is shown only for instruments in that series with the
                // setting enabled, and is checked again on every Update.
                if (InstrumentsProfiles.IsZenith35Series(MainActivity.AppActivity.Gps.GPSProfile.IDInstrument))
                {
                    if (MainActivity.AppActivity.Gps.GPSProfile.RTKSettings.UseRTKExtraSafe)
                    {
                        mImgRtkExtraSafe.Visibility = ViewStates.Visible;
                    }
                    else
                    {
                        mImgRtkExtraSafe.Visibility = ViewStates.Invisible;
                    }
                }
                else
                {
                    mImgRtkExtraSafe.Visibility = ViewStates.Invisible;
                }
            }
			catch (Exception ex) 
			{
				// On failure the message is logged and the views keep whatever state they had
				// reached.
				LogManager.WriteLogFile ("Error updating GPS panel view - " + ex.Message);
			}
		}

		#region Properties

		/// <summary>
		/// Get control quality flag
		/// </summary>
		/// <value><c>true</c> if control quality; otherwise, <c>false</c>.</value>
		public bool ControlQuality 
		{
            // Reflects the flag as of the last Update, not the snapshot stored since.
            get { return mControlQualityStatus; }
		}

		#endregion
	}
}
