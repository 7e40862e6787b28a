/*
 * Shows the weather at the device's location: a header with city, description, temperature and
 * icon above a list of daily forecasts. OnCreate builds the views and, when the device is online,
 * starts a WeatherTask. That task fetches the current weather on a worker thread, then the daily
 * forecast by that weather's city ID, and on success fills the header and binds a new
 * DailyWeatherAdapter. Tapping one of the first five days opens WeatherHourlyActivity, passing the
 * city, the current conditions and that day's time and temperature as extras. The Fahrenheit flag
 * is set once from the culture and read by both the header and the adapter.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Net;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;



using System.Globalization;
using System.Timers;

using Android.Locations;
using Java.Lang;
using Java.IO;

using Android.Content.Res;
using MIRITIA.Core;
using TalnoNo;

namespace MIRITIA.Components.UI
{
    [Activity(Label = "")]
    public class WeatherActivity : BaseActivity,  ToolBar.IOnBarListener
    {
        /// <summary>
        /// Fills WeatherListRow rows from the daily entries, and reads the unit flag from the
        /// owning activity each time a row is drawn.
        /// </summary>
        private class DailyWeatherAdapter : BaseAdapter<DailytWeatherData>
        {
            private WeatherActivity m_activity;
            private List<DailytWeatherData> m_items;

            public DailyWeatherAdapter(WeatherActivity activity, List<DailytWeatherData> objects)
            {
                m_activity = activity;
                m_items = objects;
            }

            public override Java.Lang.Object GetItem(int position)
            {
                return base.GetItem(position);
            }

            public override long GetItemId(int position)
            {
                return position;
            }

            public override DailytWeatherData this[int position]
            {
                get
                {
                    return m_items[position];
                }
            }

            /// <summary>
            /// Reuses the row the list hands back when there is one and otherwise inflates a new
            /// one, then overwrites icon, arrow, description, date and temperature for this
            /// position.
            /// </summary>
            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View row = null;

                if (convertView == null)
                {
                    row = m_activity.LayoutInflater.Inflate(Resource.Layout.WeatherListRow, null);
                }
                else
                {
                    row = convertView;
                }
                
                if (m_items != null)
                {
                    try
                    {
                        DailytWeatherData item = this[position];

                        ImageView iconeWeather = row.FindViewById<ImageView>(Resource.Id.icoWeather);
                        ImageView icNext = row.FindViewById<ImageView>(Resource.Id.icNext);

                        // Only the first five rows show the next arrow. This matches the click
                        // handler, which opens hourly detail only for positions 0 to 4, so
                        // position 5 and later show no arrow and ignore taps.
                        if (position < 5)
                        {
                            icNext.Visibility = ViewStates.Visible;
                        }
                        else
                        {
                            icNext.Visibility = ViewStates.Invisible;
                        }                  

                        // The icon and the description come only from the first Weather entry. If
                        // a lookup here throws, the catch below returns the row with whatever was
                        // set before the failure.
                        iconeWeather.SetImageResource(OpenWeatherAPI.GetWeatherIcon(OpenWeatherAPI.GetWeatherType(item.Weather[0]), false));

                        TextView lbWeather = row.FindViewById<TextView>(Resource.Id.lbWeather);
                        TextView lbDT = row.FindViewById<TextView>(Resource.Id.lbDT);
                        TextView lbTemp = row.FindViewById<TextView>(Resource.Id.lbTemp);
                        
                        lbWeather.Text = item.Weather[0].Description;

                        DateTime dtWeather = OpenWeatherAPI.UnixTimeStampToDateTime(item.Dt);
                        // The date text is the day name from Utils, the two-digit day of month,
                        // then the month name from Utils; the 5th of a month gives "05" in the
                        // middle.
                        lbDT.Text = Utils.DayToString(dtWeather.DayOfWeek) + " " + dtWeather.ToString("dd") + " " + Utils.MonthToString(dtWeather.Month);

                        if (m_activity.m_bFahrenheit)
                        {
                            // Converts the Celsius day temperature: 20 gives 20 × 1.8 + 32 = 68,
                            // shown as "68°F". Both branches round to whole degrees.
                            double fahrenheit = item.Temp.Day * 1.8 + 32;
                            lbTemp.Text = (System.Math.Round(fahrenheit, 0)).ToString() + "°F";
                        }
                        else
                        {
                            lbTemp.Text = (System.Math.Round(item.Temp.Day, 0)).ToString() + "°C";
                        }
                    }
                    catch { }
                }

                return row;
            }

            public override int Count
            {
                get
                {
                    // A null list reports zero rows, so the list simply shows nothing.
                    if (m_items != null)
                    {
                        return m_items.Count;
                    }
                    return 0;
                }
            }
        } 

        private ListView lwDailyWeather;
        private LinearLayout pnlCurrentWeather;

        private ImageView m_IcoCurrentWeather;
        private TextView m_lbCity;
        private TextView m_lbCurrentWeather;
        private TextView m_lbTemp;

        /// <summary>
        /// Written by WeatherTask's worker step and read by the header fill and the item click
        /// handler; it stays null until a fetch assigns it.
        /// </summary>
        private Weather m_CurrentWeather;
        /// <summary>
        /// Replaced with a new adapter after each successful fetch. The click handler reads the
        /// tapped day's time and temperature from it.
        /// </summary>
        private DailyWeatherAdapter m_adapter;
        /// <summary>
        /// Internal so the nested adapter can read it. When true, the header and the rows show
        /// Fahrenheit, and the flag is passed on to the hourly screen.
        /// </summary>
        internal bool m_bFahrenheit;

        public WeatherActivity() : base(AppBarOptions.Time | AppBarOptions.DeviceBattery)
        { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Called before strList is read, both for the title here and for the loading message
            // in WeatherTask.
            Components.SetStrings();

            // The content view must be set before the FindViewById calls below, which would
            // otherwise find nothing.
            SetContentView(Resource.Layout.Weather);

            AppBar.Title = Components.strList[2];

            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.AddButton(BottomBarButton.Space);
            BottomBar.AddButton(BottomBarButton.Refresh);
            BottomBar.RegisterBarListener(this);

            pnlCurrentWeather = FindViewById<LinearLayout>(Resource.Id.pnlCurrentWeather);

            m_IcoCurrentWeather = FindViewById<ImageView>(Resource.Id.icoWeather);
            m_lbCity = FindViewById<TextView>(Resource.Id.lbCity);
            m_lbCurrentWeather = FindViewById<TextView>(Resource.Id.lbCurrentWeather);
            m_lbTemp = FindViewById<TextView>(Resource.Id.lbTemp);

            lwDailyWeather = FindViewById<ListView>(Resource.Id.lwWeather);
            lwDailyWeather.ItemClick += lwDailyWeatherItemClick;

            CultureInfo ci = CultureInfo.CurrentCulture;
            // Fahrenheit is chosen only when the culture name, upper-cased, equals this
            // exact text; every other culture shows Celsius.
            m_bFahrenheit = ci.Name.ToUpper() == "EN-US";

            // With no connection the activity closes at once and no fetch is started.
            if (Core.Utils.CheckInternet(this))
            {                
                new WeatherTask(this).Execute("");
            }
            else
            {
                Finish();
            }
        }

        /// <summary>
        /// Handles only the bottom bar, and ignores positions other than 0 and 1. Each refresh
        /// builds a new WeatherTask, because an AsyncTask instance can be executed only once.
        /// </summary>
        public void OnBarItemClicked(ToolBar sender, int position)
        {
            if (sender == BottomBar)
            {
                switch (position)
                {
                    case 0:
                        SetResult(Result.Canceled);
                        Finish();
                        break;
                    case 1:
                        new WeatherTask(this).Execute("");
                        break;
                }
            }
        }

        void lwDailyWeatherItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            // Taps on positions 5 and later do nothing, matching the rows that hide the next
            // arrow.
            if (e.Position < 5)
            {
                Intent detailActivity = new Intent(this, typeof(WeatherHourlyActivity));

                // The header values come from m_CurrentWeather, while the time and the temperature
                // come from the tapped day's entry.
                detailActivity.PutExtra(WeatherHourlyActivity.PARAM_IDCITY, m_CurrentWeather.IDCity);
                detailActivity.PutExtra(WeatherHourlyActivity.PARAM_CITY, m_CurrentWeather.City);
                // Sent as a short so the receiver reads it with GetShortExtra; an extra read with
                // a different type comes back as the default.
                detailActivity.PutExtra(WeatherHourlyActivity.PARAM_WEATHER, (short)m_CurrentWeather.Type);
                detailActivity.PutExtra(WeatherHourlyActivity.PARAM_DESCR, m_CurrentWeather.Description);

                detailActivity.PutExtra(WeatherHourlyActivity.PARAM_DT, m_adapter[e.Position].Dt);
                detailActivity.PutExtra(WeatherHourlyActivity.PARAM_TEMP, m_adapter[e.Position].Temp.Day);
                detailActivity.PutExtra(WeatherHourlyActivity.PARAM_UNIT, m_bFahrenheit);

                StartActivity(detailActivity);
            }
        }       

        /// <summary>
        /// Runs one fetch. OnPreExecute and OnPostExecute run on the UI thread and RunInBackground
        /// on a worker thread, so views are touched only in the first and last of these.
        /// </summary>
        private class WeatherTask : AsyncTask<Java.Lang.String, int, bool>
        {
            private WeatherActivity m_activity;
            private DailyWeather m_DailyWeather;

            private ProgressDialog dlgLoad;

            public WeatherTask(WeatherActivity activity)
            {
                this.m_activity = activity;
            }

            protected override void OnPreExecute()
            {
                // API levels up to 10 get the stock dialog from ProgressDialog.Show; newer levels
                // get the styled dialog built below.
                if ((int)Android.OS.Build.VERSION.SdkInt <= 10)
                {
                    dlgLoad = ProgressDialog.Show(m_activity, "", Components.strList[3], true);
                    return;
                }

                // Create a new instance of progress dialog
                dlgLoad = new ProgressDialog(m_activity, Core.Common.StyleManager.DialogProgress_Style);

                 // Set the progress dialog message
                dlgLoad.SetMessage("");
                dlgLoad.SetMessage(Components.strList[3]);

                // Set an indeterminate spinner instead of classic horizontal bar
                dlgLoad.Indeterminate = true;

                // Finally, display the progress dialog 
                dlgLoad.SetCancelable(true);

                // A window feature must be requested before the dialog's content is created, so
                // this call stays ahead of Show.
                dlgLoad.Window.RequestFeature(WindowFeatures.NoTitle);

                dlgLoad.Show();

                // The message view exists only once the dialog has been shown, so it is restyled
                // last.
                dlgLoad.FindViewById<TextView>(Android.Resource.Id.Message).SetTextAppearance(dlgLoad.Context, Core.Common.StyleManager.DialogProgress_Style);
            }

            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                // Any exception in these calls makes the task report false. That includes a null
                // current weather, which throws when its IDCity is read.
                try
                {
                    // The location is updated first so the current-weather query can use it. The
                    // daily query then depends on the city ID that query returns.
                    OpenWeatherAPI.UpdateLocation();
                    m_activity.m_CurrentWeather = OpenWeatherAPI.CurrentWeatherByDeviceLocation();
                    m_DailyWeather = OpenWeatherAPI.DailyWeatherByCityID(m_activity.m_CurrentWeather.IDCity);

                    if (m_DailyWeather != null)
                    {
                        return true;
                    }
                    
                    return false;
                }
                catch
                {
                    return false;                    
                }
            }

            protected override void OnPostExecute(bool result)
            {
                // On false no view changes and only the dialog closes, so whatever was on screen
                // before stays there.
                if (result)
                {
                    m_activity.m_lbCity.Text = m_activity.m_CurrentWeather.City;
                    m_activity.m_lbCurrentWeather.Text = m_activity.m_CurrentWeather.Description;
                    
                    if (m_activity.m_bFahrenheit)
                    {
                        // Uses the same conversion as the rows: 25 gives 77, shown as "77°F".
                        double fahrenheit = m_activity.m_CurrentWeather.Temp * 1.8 + 32;
                        m_activity.m_lbTemp.Text = (System.Math.Round(fahrenheit, 0)).ToString() + "°F";
                    }
                    else
                    {
                        m_activity.m_lbTemp.Text = m_activity.m_CurrentWeather.Temp.ToString() + "°C";
                    }

                    m_activity.m_IcoCurrentWeather.SetImageResource(OpenWeatherAPI.GetWeatherIcon(m_activity.m_CurrentWeather.Type, true));

                    m_activity.m_adapter = new DailyWeatherAdapter(m_activity, m_DailyWeather.List); 
                    m_activity.lwDailyWeather.Adapter = m_activity.m_adapter;

                    // The header panel is made visible only after a successful fill.
                    m_activity.pnlCurrentWeather.Visibility = ViewStates.Visible;
                }
          
                // The dialog is dismissed in both outcomes, so a failed fetch does not leave the
                // spinner showing.
                dlgLoad.Dismiss();
            }            
        }
    }
}
