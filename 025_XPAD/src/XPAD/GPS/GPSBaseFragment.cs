/*
 * Shows the GPS base station's name, latitude, longitude and height, the horizontal distance from
 * the current position to that base, and a correction-station name looked up in an asset file.
 * OnCreateView inflates the layout and clears mLoaded. Load then binds the text views once and
 * fills them. UpdateGpsData refreshes the base fields whenever new GPS_Data arrives.
 * UpdateBaseInfo runs on every Load and remembers the last base name it searched for, so the asset
 * file is read again only when that name changes.
 */
using System;
using System.IO;
using MIRITIA.Core;
using MIRITIA.Dialogs;
using MIRITIA.Instruments.GPS;
using Android.OS;
using Android.Views;
using Android.Widget;
using Surveying;
using Fragment = Android.Support.V4.App.Fragment;

namespace XPAD.GPS
{
    public class GPSBaseFragment : Fragment
    {
        public View view;

        /// <summary>
        /// Latest data from the status activity; UpdateBase reads it, and Load skips UpdateBase
        /// while it is null.
        /// </summary>
        GPS_Data mGpsData;

        TextView mBaseNameTextView;
        TextView mBaseLatTextView;
        TextView mBaseLonTextView;
        TextView mBaseHeightTextView;
        TextView mDistanceTextView;
        TextView mCorrectionStationTextView;
        TextView mCorrectionAgeTextView;

        CommandLineInvoker AppState;
        GPSReceiver mGpsreceiver;
        GPSStatus mGpsActvity;

        /// <summary>
        /// Set once Load has bound the text views; OnCreateView clears it so that a newly inflated
        /// view is bound again.
        /// </summary>
        bool mLoaded;
        /// <summary>
        /// Holds the BaseName last searched for in the asset file; UpdateBaseInfo searches again
        /// only when BaseName differs from it.
        /// </summary>
        string mCorrectionStationCoordinates;
        /// <summary>
        /// Result of that search, left empty when no line matched; UpdateBaseInfo puts it into the
        /// station view.
        /// </summary>
        string mCorrectionStationName;
        
        public GPSBaseFragment()
        {
            AppState = MainActivity.AppActivity.Document;
        }

        public GPSBaseFragment(GPSStatus activity, GPS_Data GpsData)
        {
            mGpsActvity = activity;
            mGpsData = GpsData;
            AppState = MainActivity.AppActivity.Document;
            mGpsreceiver = MainActivity.AppActivity.Gps;
            // Starting both as empty strings lets the first comparison in UpdateBaseInfo run and
            // gives the station view an empty text until a search finds a name.
            mCorrectionStationCoordinates="";
            mCorrectionStationName="";
        }

        public void UpdateGpsData(GPS_Data GpsData)
        {
            // UpdateBase writes straight to the text views, so this expects Load to have bound
            // them first.
            mGpsData = GpsData;
            UpdateBase();
        }

        void UpdateBase()
        {
            mBaseNameTextView.Text = mGpsData.BaseName;
            mBaseLatTextView.Text = Maths.LatLongToString(mGpsData.BasePosition.Latitude, AppState.LineStore.DistanceUnits2.VerticalAngleType, (int)AppState.LineStore.Precision.M33, true, true);
            mBaseLonTextView.Text = Maths.LatLongToString(mGpsData.BasePosition.Longitude, AppState.LineStore.DistanceUnits2.VerticalAngleType, (int)AppState.LineStore.Precision.M33, false, true);
            mBaseHeightTextView.Text = AppState.LineStore.FormatHeight(mGpsData.BasePosition.Height);
            // Grid coordinates of the current position (x, y) and of the base (xb, yb), used only
            // to measure the horizontal distance.
            double x, y, xb, yb;
            if (mGpsData.BasePosition.ValidPosition())
            {
                // With horizontal mode zero the distance is not computed and the fallback text at
                // the end is shown.
                if (AppState.GpsStore.HorizontalMode != 0)
                {
                    GPSPosition ppp;
                    if (mGpsData.GetPosition(out ppp))
                    {
                        XDouble zNormGamma;
                        // Both points go through the same conversion so that the 2D distance is
                        // measured in one grid; the third output is discarded both times.
                        if (AppState.GpsStore.TryConvertPoint(ppp.Latitude, ppp.Longitude, ppp.Height, out x, out y, out zNormGamma))
                        {
                            if (AppState.GpsStore.TryConvertPoint(mGpsData.BasePosition.Latitude, mGpsData.BasePosition.Longitude, mGpsData.BasePosition.Height, out xb, out yb, out zNormGamma))
                            {
                                mDistanceTextView.Text = AppState.LineStore.FormatName(Maths.Distance2D(x, y, xb, yb));
                                return;
                            }
                        }
                        // A failed conversion of either point shows the same fallback text as the
                        // other failure paths.
                        mDistanceTextView.Text = StringTable.GetString2(6750);
                        return;
                    }
                }
            }
            // Reached when the base position is invalid, the horizontal mode is zero or no current
            // position is available.
            mDistanceTextView.Text = StringTable.GetString2(6750);
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container,
            Bundle savedInstanceState)
        {
            view = inflater.Inflate(Resource.Layout.gps_base, container, false);
            // A freshly inflated view has no bound fields yet, so Load must bind them again.
            mLoaded = false;

            return view;
        }

        public void Load()
        {
            // Views are looked up once per inflated view; later calls only refresh the correction
            // info below.
            if (!mLoaded)
            {
                TextView tc;

                //  Texto cabeceras Base
                tc = view.FindViewById<TextView>(Resource.Id.gps_base_posicion_txt);
                tc.Text = mGpsActvity.mAlltext[370];

                mBaseNameTextView = view.FindViewById<TextView>(Resource.Id.gps_base_nombre_edittext);
                tc = view.FindViewById<TextView>(Resource.Id.gps_base_name_txt);
                tc.Text = mGpsActvity.mAlltext[127];

                mBaseLatTextView = view.FindViewById<TextView>(Resource.Id.gps_base_lat);
                tc = view.FindViewById<TextView>(Resource.Id.gps_base_lat_txt);
                tc.Text = mGpsActvity.mAlltext[127];

                mBaseLonTextView = view.FindViewById<TextView>(Resource.Id.gps_base_lon);

                mBaseHeightTextView = view.FindViewById<TextView>(Resource.Id.gps_base_height_netgrid);
                tc = view.FindViewById<TextView>(Resource.Id.gps_base_height_txt);
                tc.Text = mGpsActvity.mAlltext[430];

                tc = view.FindViewById<TextView>(Resource.Id.gps_base_height_netgrid_tipo_txt);
                tc.Text = mGpsActvity.mAlltext[613];

                mDistanceTextView = view.FindViewById<TextView>(Resource.Id.gps_base_titulo_texto);
                tc = view.FindViewById<TextView>(Resource.Id.gps_base_titulo_txt);
                tc.Text = mGpsActvity.mAlltext[614];

                mCorrectionAgeTextView = view.FindViewById<TextView>(Resource.Id.gps_base_vercorr_texto);

                mCorrectionStationTextView = view.FindViewById<TextView>(Resource.Id.gps_base_estcorr_texto);

                //Textos
                if (mGpsData != null)
                    UpdateBase();

                mLoaded = true;
            }

            // Runs on every call, including the first, so the correction age and station are
            // refreshed each time Load is called.
            UpdateBaseInfo();
        }

        public void UpdateBaseInfo()
        {
            // The null checks let this method run before Load has bound the views.
            if (mCorrectionAgeTextView != null)
                mCorrectionAgeTextView.Text = mGpsreceiver.PollingReferenceBaseAntennaType();

            // Only base names longer than the configured length are searched for.
            if (mGpsData != null && mGpsData.BaseName.Length > ResourceIds.GetInt(142761))
            {
                // Searches only when the base name has changed since the last search and the NTRIP
                // server is in the default network mode.
                if (mGpsData.BaseName != mCorrectionStationCoordinates && mGpsreceiver.GPSProfile.RTKSettings.NTRIPServer.NetworkMode == default(NetworkMode))
                {
                    if (mGpsreceiver.GPSProfile.RTKSettings.NTRIPServer.IP == StringTable.GetString2(26740) || mGpsreceiver.GPSProfile.RTKSettings.NTRIPServer.IP == StringTable.GetString2(26769))
                    {
                        string name, xyz;
                        // The name is stored before reading, so a failed or unmatched search is
                        // not repeated for the same base.
                        mCorrectionStationCoordinates = mGpsData.BaseName;
                        // Cleared first so that a station name found for an earlier base does not
                        // remain when no line matches.
                        mCorrectionStationName = "";
                        StreamReader file = null;
                        try
                        {
                            file = new StreamReader(mGpsActvity.Assets.Open(StringTable.GetString2(26790)));
                            if (file != null)
                            {
                                string temp;
                                for (temp = file.ReadLine(); temp != null; temp = file.ReadLine())
                                {
                                    // Lines not longer than the configured length are skipped
                                    // before the fixed-position Substring calls.
                                    if (temp.Length > ResourceIds.GetInt(142765))
                                    {
                                        // Each line is read as fixed-width fields: the name field
                                        // is trimmed and left-padded to a set width, and the
                                        // coordinate field is trimmed. A match on either field
                                        // takes the station name from a third field and ends the
                                        // search.
                                        name = temp.Substring(ResourceIds.GetInt(142769), ResourceIds.GetInt(142773)).Trim().PadLeft(ResourceIds.GetInt(142777), (char)ResourceIds.GetInt(142781));
                                        xyz = temp.Substring(ResourceIds.GetInt(142785), ResourceIds.GetInt(142789)).Trim();

                                        if (name == mGpsData.BaseName || xyz == mGpsData.BaseName)
                                        {
                                            mCorrectionStationName = temp.Substring(ResourceIds.GetInt(142793), ResourceIds.GetInt(142797));
                                            break;
                                        }

                                    }
                                }
                            }
                        }
                        catch
                        {

                        }
                        finally
                        {
                            // file stays null if opening the asset threw, so only a reader that
                            // was opened is closed.
                            if (file != null)
                            {
                                file.Close();
                                file.Dispose();
                            }
                        }
                    }
                }
            }

            // Shows the stored name even when no search ran, so the last result stays until the
            // base name changes.
            if (mCorrectionStationTextView != null)
                mCorrectionStationTextView.Text = mCorrectionStationName;
        }
    }
}
