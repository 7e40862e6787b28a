/*
 * A relative-layout panel that inflates its own child views and shows the receiver position as one
 * line of text, either as projected coordinates or as latitude, longitude and height. The
 * parameterless Update needs a data source from SetGPSData first. The three-argument Update takes
 * its positions from the caller instead. Tapping the text or the connection button flips
 * showLatLong, which both overloads read on their next call, so a tap does not redraw the text by
 * itself. A warning icon starts hidden and is shown by NoCoords or the CoordinatesWarning setter.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Util;
using Android.Views;
using Android.Widget;
using System;
using System.Runtime;

namespace XPAD.GPS
{
    public class GPSPanelCoords : RelativeLayout
    {
        TextView textCoords = null;
        ImageButton imgButtonGPSConn = null;
        ImageButton imgButtonGPSCorrection = null;

        /// <summary>
        /// False prefers projected coordinates; true forces latitude, longitude and height.
        /// </summary>
        bool showLatLong = false;
        MIRITIA.Instruments.GPS.GPS_Data gpsData = null;

        public GPSPanelCoords(Context context) : base(context)
        {
            showLatLong = false;
            Init(context);
        }

        public GPSPanelCoords(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            showLatLong = false;
            Init(context);
        }

        public GPSPanelCoords(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
            showLatLong = false;
            Init(context);
        }

        private void Init(Context context)
        {
            // Inflating with this panel as root attaches the layout's children to it, so the
            // FindViewById calls below find them; all three constructors route here.
            View view = LayoutInflater.From(context).Inflate(Resource.Layout.gpspanel_coords, this);
            textCoords = FindViewById<TextView>(Resource.Id.text_gpscoords);
            textCoords.Click += new EventHandler(OnShowLatLong);
            imgButtonGPSConn = FindViewById<ImageButton>(Resource.Id.imagebutton_gpsconn);
            imgButtonGPSConn.Click += new EventHandler(OnShowLatLong);
            imgButtonGPSCorrection = FindViewById<ImageButton>(Resource.Id.imagebutton_gpscorrection);
            // Stays hidden until a coordinate warning is raised.
            imgButtonGPSCorrection.Visibility = ViewStates.Gone;
        }

        public void SetGPSData(MIRITIA.Instruments.GPS.GPS_Data data)
        {
            gpsData = data;
        }

        public bool ShowLatLong
        {
            get { return showLatLong; }
            set { showLatLong = value; }
        }

        public void Update()
        {
            try
            {
                MIRITIA.Core.GPSPosition latLonH;
                // If projected coordinates are preferred but GetENZPosition fails, control falls
                // through to the latitude/longitude lookup instead of showing the placeholder.
                if (!showLatLong)
                {
                    MIRITIA.Core.XYZPoint enzPos;
                    if (gpsData.GetENZPosition(out enzPos))
                    {
                        textCoords.Text = MainActivity.AppActivity.Document.DocumentSettings.FormatCoordinates(enzPos);
                        return;
                    }
                }
                if (gpsData.GetPosition(out latLonH))
                {
                    textCoords.Text = MainActivity.AppActivity.Document.DocumentSettings.FormatLatLong(latLonH.Latitude, false) + "  " +
                                      MainActivity.AppActivity.Document.DocumentSettings.FormatLatLong(latLonH.Longitude, true) + "  " +
                                      MainActivity.AppActivity.Document.DocumentSettings.FormatHeight(latLonH.Height);
                }
                else
                {
                    // Reached when no geographic position is available, whichever mode is active.
                    textCoords.Text = "no coords";
                }
            }
            catch (Exception ex)
            {
                // Any exception from the lookups or formatting is logged, and the text keeps its
                // previous value.
                MIRITIA.LogManager.WriteLogFile("GPSPanelCoords.Update(): " + ex.Message);
            }
        }

        public void Update(MIRITIA.Core.GPSPosition posGPS, bool bCoords, MIRITIA.Core.XYZPoint posXYZ)
        {
            // Latitude/longitude is used when the user chose it or the caller passes bCoords
            // false; for example, showLatLong false with bCoords false still prints lat/long, and
            // posXYZ is shown only when both allow it.
            if (showLatLong || !bCoords)
            {
                textCoords.Text = MainActivity.AppActivity.Document.DocumentSettings.FormatLatLong(posGPS.Latitude, false) + "  " +
                                  MainActivity.AppActivity.Document.DocumentSettings.FormatLatLong(posGPS.Longitude, true) + "  " +
                                  MainActivity.AppActivity.Document.DocumentSettings.FormatHeight(posGPS.Height);
            }
            else
            {
                textCoords.Text = MainActivity.AppActivity.Document.DocumentSettings.FormatCoordinates(posXYZ);
            }
        }

        public void NoCoords()
        {
            textCoords.Text = "no coords";
            // Unlike the Update paths, this also reveals the warning icon.
            CoordinatesWarning = true;
        }

        private void OnShowLatLong(object sender, System.EventArgs e)
        {
            showLatLong = !showLatLong;
        }

        public bool CoordinatesWarning
        {
            // Write-only: true shows the correction icon, and false sets it to Gone, so it takes
            // no layout space.
            set
            {
                if (value)
                {
                    imgButtonGPSCorrection.Visibility = ViewStates.Visible;
                }
                else
                {
                    imgButtonGPSCorrection.Visibility = ViewStates.Gone;
                }
            }
        }
    }
}
