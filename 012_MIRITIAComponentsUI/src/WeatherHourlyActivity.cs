/*
 * Shows the hourly forecast for one day chosen in WeatherActivity. OnCreate reads the city ID,
 * city name, day timestamp, day temperature and unit from the intent extras. It fills the header
 * of the shared Weather layout with city, date and temperature, then starts an HourlyWeatherTask,
 * or closes at once if no city ID was passed. The task loads the hourly list by city ID and
 * timestamp on a worker thread into lsDetailWeather. Back on the UI thread, FillData binds that
 * list to a new HourlyWeatherAdapter, which shows the time, description and icon of each entry.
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
    public class WeatherHourlyActivity : BaseActivity, ToolBar.IOnBarListener
    {
        /// <summary>
        /// Extras keys that WeatherActivity writes and OnCreate reads back; each must be read with
        /// the same type it was put with.
        /// </summary>
        public const string PARAM_IDCITY = "_idCity";
        public const string PARAM_CITY = "_city";
        public const string PARAM_WEATHER = "_type";
        public const string PARAM_DESCR = "_descr";
        public const string PARAM_DT = "_dt";
        public const string PARAM_TEMP = "_temp";
        public const string PARAM_UNIT = "_unit";

        /// <summary>
        /// Fills WeatherHourlyListRow rows from the hourly entries; unlike the daily rows, these
        /// show no temperature.
        /// </summary>
        private class HourlyWeatherAdapter : BaseAdapter<HourlytWeatherData>
        {           
            private List<HourlytWeatherData> m_items;
            private WeatherHourlyActivity m_activity;

            public HourlyWeatherAdapter(WeatherHourlyActivity activity, List<HourlytWeatherData> objects)
            {
                m_items = objects;
                m_activity = activity;
            }

            public override Java.Lang.Object GetItem(int position)
            {
                return base.GetItem(position);
            }

            public override long GetItemId(int position)
            {
                return position;
            }

            public override HourlytWeatherData this[int position]
            {
                get
                {
                    return m_items[position];
                }
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                View row = null;

                if (convertView == null)
                {
                    row = m_activity.LayoutInflater.Inflate(Resource.Layout.WeatherHourlyListRow, null);
                }
                else
                {
                    row = convertView;
                }

                // A null entry leaves the row as it is, so a reused row keeps its earlier texts.
                HourlytWeatherData item = this[position];
                if (item != null)
                {
                    TextView lbOra = row.FindViewById<TextView>(Resource.Id.lbOra);
                    ImageView iconeWeather = row.FindViewById<ImageView>(Resource.Id.icoWeather);
                    TextView lbWeather = row.FindViewById<TextView>(Resource.Id.lbWeather);

                    // The time text comes from the entry's Dt, converted with the same timestamp
                    // helper the daily list uses.
                    lbOra.Text = Core.Common.TimeToStringShort(OpenWeatherAPI.UnixTimeStampToDateTime(item.Dt));
                    lbWeather.Text = item.Weather[0].Description;

                    // The description and the icon both come only from the first Weather entry.
                    WeatherType tipoMeteo = OpenWeatherAPI.GetWeatherType(item.Weather[0]);
                    iconeWeather.SetImageResource(OpenWeatherAPI.GetWeatherIcon(tipoMeteo, false));
                }

                return row;
            }

            public override int Count
            {
                get
                {
                    // A null list reports zero rows, so a load that returns null shows an empty
                    // list.
                    if (m_items != null)
                    {
                        return m_items.Count;
                    }
                    return 0;
                }
            }
        }

        //*** COMPONENTI
        private ListView lwHourlyWeather;
        private LinearLayout pnlCurrentWeather;

        private ImageView m_IcoCurrentWeather;
        private TextView m_lbCity;
        private TextView m_lbCurrentWeather;

        private HourlyWeatherAdapter m_adapter;
        //*** COMPONENTI

        private List<HourlytWeatherData> lsDetailWeather;

        //*** DATI PASSATI
        private string m_IDCity;
        private string m_City;
        private WeatherType m_CurrentWeatherType;
        private string m_Descr;
        /// <summary>
        /// The tapped day's timestamp, used for the header date and as the second argument of the
        /// hourly query.
        /// </summary>
        private double m_DT;
        /// <summary>
        /// The day temperature as sent by the caller, converted only for display.
        /// </summary>
        private double m_Temp;

        /// <summary>
        /// Unlike WeatherActivity, this screen passes only the time option to the base activity.
        /// </summary>
        public WeatherHourlyActivity() : base(AppBarOptions.Time)
        { }

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            Components.SetStrings();

            // Reuses the daily screen's layout, so the same view IDs are looked up below.
            SetContentView(Resource.Layout.Weather);

            AppBar.Title = Components.strList[2];

            BottomBar.AddButton(BottomBarButton.Back);
            BottomBar.AddButton(BottomBarButton.Space);
            BottomBar.AddButton(BottomBarButton.Refresh);
            BottomBar.RegisterBarListener(this);

            //*** LETTURA DI TUTTI I PARAMETRI PASSATI
            m_IDCity = Intent.GetStringExtra(PARAM_IDCITY);
            m_City = Intent.GetStringExtra(PARAM_CITY);
            // Read as a short because the sender puts a short; a missing extra gives type 0.
            m_CurrentWeatherType = (WeatherType)Intent.GetShortExtra(PARAM_WEATHER, (short)0);
            m_Descr = Intent.GetStringExtra(PARAM_DESCR);
            m_DT = Intent.GetDoubleExtra(PARAM_DT, 0);
            m_Temp = Intent.GetDoubleExtra(PARAM_TEMP, 0);

            // The unit comes from the sender rather than being worked out again from the culture.
            bool bFahrenheit = Intent.GetBooleanExtra(PARAM_UNIT, false);
            //*** FINE

            pnlCurrentWeather = FindViewById<LinearLayout>(Resource.Id.pnlCurrentWeather);
            // The header is shown at once because its values come from extras, not from the load.
            pnlCurrentWeather.Visibility = ViewStates.Visible;

            m_IcoCurrentWeather = FindViewById<ImageView>(Resource.Id.icoWeather);
            // The icon is hidden, so the passed weather type is not shown.
            m_IcoCurrentWeather.Visibility = ViewStates.Gone;
            m_lbCity = FindViewById<TextView>(Resource.Id.lbCity);
            m_lbCurrentWeather = FindViewById<TextView>(Resource.Id.lbCurrentWeather);

            TextView lbTemp = FindViewById<TextView>(Resource.Id.lbTemp);
            // Same conversion as the daily screen: 30 gives 30 × 1.8 + 32 = 86, shown as "86°F".
            if (bFahrenheit)
            {
                double fahrenheit = m_Temp * 1.8 + 32;
                lbTemp.Text = (System.Math.Round(fahrenheit, 0)).ToString() + "°F";
            }
            else
            {
                lbTemp.Text = (System.Math.Round(m_Temp, 0)).ToString() + "°C";
            }            

            lwHourlyWeather = FindViewById<ListView>(Resource.Id.lwWeather);

            m_lbCity.Text = m_City;
            DateTime dtWeather = OpenWeatherAPI.UnixTimeStampToDateTime(m_DT);
            // The header's second line shows the chosen day's date in the same format as the daily
            // rows, in place of a weather description.
            m_lbCurrentWeather.Text = Utils.DayToString(dtWeather.DayOfWeek) + " " + dtWeather.ToString("dd") + " " + Utils.MonthToString(dtWeather.Month);

            // A missing or empty city ID closes the screen, since the hourly query needs it.
            if (m_IDCity != null && m_IDCity.Length > 0)
            {
                new HourlyWeatherTask(this).Execute("");
            }
            else
            {
                Finish();
            }
        }

        /// <summary>
        /// Position 0 closes the screen with Canceled. Position 1 reloads with a new task, because
        /// an AsyncTask instance runs only once.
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
                        new HourlyWeatherTask(this).Execute("");
                        break;
                }
            }
        }

        /// <summary>
        /// Must run on the UI thread after lsDetailWeather is set; each call replaces the adapter.
        /// </summary>
        private void FillData()
        {                        
            m_adapter = new HourlyWeatherAdapter(this, lsDetailWeather);
            lwHourlyWeather.Adapter = m_adapter;            
        }

        private class HourlyWeatherTask : AsyncTask<Java.Lang.String, int, bool>
        {
            private WeatherHourlyActivity m_activity;

            private ProgressDialog dlgLoad;

            public HourlyWeatherTask(WeatherHourlyActivity activity)
            {
                this.m_activity = activity;
            }

            protected override void OnPreExecute()
            {
                // API levels up to 10 get the stock dialog; newer levels get the styled dialog
                // built below.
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

                // The feature is requested before Show, because a window feature must be requested
                // before the dialog's content is created.
                dlgLoad.Window.RequestFeature(WindowFeatures.NoTitle);

                dlgLoad.Show();              
                
                int resid = dlgLoad.Context.Resources.GetIdentifier("alertTitle", "id", "android");
                dlgLoad.FindViewById<TextView>(Android.Resource.Id.Message).SetTextAppearance(dlgLoad.Context, Core.Common.StyleManager.DialogProgress_Style);
            }

            protected override bool RunInBackground(params Java.Lang.String[] @params)
            {
                try
                {
                    // Reports true whenever the call returns, even with a null list; only an
                    // exception gives false.
                    m_activity.lsDetailWeather = OpenWeatherAPI.HourlyWeatherByCityID(m_activity.m_IDCity, m_activity.m_DT);

                    return true;
                }
                catch
                {
                    return false;
                }
            }

            protected override void OnPostExecute(bool result)
            {
                // FillData runs here because this method runs on the UI thread, and FillData sets
                // the ListView's adapter.
                if (result)
                {                                              
                    //*** AGGIORNAMENTO TIMELINE
                    m_activity.FillData();
                }
                
                // The dialog is closed whether or not the load succeeded.
                dlgLoad.Dismiss();
            }
        }
    }
}
