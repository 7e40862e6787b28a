/*
 * Fetches weather from the OpenWeatherMap web API and turns it into Weather values and icon
 * resource ids. One private instance, created by InitOpenWeatherAPI and kept in a static field,
 * holds the context, language, location manager, last device location and the last current-weather
 * response. Every static request method reads that instance, so InitOpenWeatherAPI has to run
 * first. Location comes from the last known fix plus a listener that stores the next fix and
 * unregisters itself. Each request builds a query URI, runs a blocking GET through ProcessRequest
 * and deserializes the JSON with Newtonsoft. The request methods catch failures and return null,
 * an empty list or a reset Weather.
 */
using System;
using System.Globalization;
using System.Net;
using System.IO;
using Newtonsoft.Json;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Util;
using Android.Locations;

using MIRITIA.Core;
using TalnoNo;

namespace MIRITIA.Components
{
	/// <summary>
	/// A flattened result for callers. A default-constructed value has null strings and the type
	/// Anvailable, the enum's zero value; Reset replaces the strings with empty ones.
	/// </summary>
	public struct Weather
	{
		public WeatherType Type;
		public string IDCity;
		public string City;
		public string Description;
		public double Temp;

		public void Reset(){
			this.Type = WeatherType.Anvailable;
			this.City = "";
			this.Description = "";
			this.IDCity = "";
			this.Temp = 0;
		}
	}
	public class OpenWeatherAPI
	{
		/// <summary>
		/// Handles location updates for the shared instance. OnLocationChanged writes the fix into
		/// that instance and removes the listener, so updates stop once the first fix arrives.
		/// </summary>
		public class LocationListener : Java.Lang.Object, ILocationListener
		{
			Context m_context;

			public LocationListener(Context context)
			{
				m_context = context;
			}

			public void OnLocationChanged(Location location)
			{
				try
				{
					// Reaches state through the static instance. Any exception, including one
					// raised because the instance is unset, is swallowed.
					OpenWeatherAPI.m_WeatherAPI.m_Lastlocation = location;

					OpenWeatherAPI.m_WeatherAPI.m_locMgr.RemoveUpdates(OpenWeatherAPI.m_WeatherAPI.m_locListener);
				}
				catch {
				}
			}
			public void OnProviderDisabled(string provider)
			{
			}

			public void OnProviderEnabled(string provider)
			{
			}

			public void OnStatusChanged(string provider, Availability status, Bundle extras)
			{
			}

		}

		/// <summary>
		/// Each request method appends its path and query string to this base.
		/// </summary>
		const string BASE_URI = "http://api.openweathermap.org/data/2.5/";
		const string AppID = "YOUR_OPENWEATHERMAP_APP_ID";

		Context m_context;

		/// <summary>
		/// Only the first call creates the instance and reads a starting location without
		/// registering for updates; later calls only change the language. A non-empty language is
		/// lowercased, so "ES" becomes "es"; an empty one keeps the current setting.
		/// </summary>
		public static void InitOpenWeatherAPI(Context context, string sLanguage)
		{
			if(m_WeatherAPI == null)
			{
				m_WeatherAPI = new OpenWeatherAPI(context, sLanguage);
				m_WeatherAPI.DoUpdateLocation(false);
			}
			if(sLanguage.Length > 0)
				m_WeatherAPI.m_Language = sLanguage.ToLower();
		}
		string m_Language = "en";
		/// <summary>
		/// A blank language falls back to the device locale's language code. If an exception
		/// occurs, the remaining fields keep their defaults and m_Language stays "en".
		/// </summary>
		public OpenWeatherAPI(Context context, string language)
		{
			m_context = context;
			try { 
				m_locMgr = context.GetSystemService(Context.LocationService) as LocationManager;
				m_locListener = new LocationListener(context);
				m_Executing = false;
				m_LastWeatherdata = null;
				// Zero ticks is the earliest DateTime. The cache check also needs stored data, so
				// the first lookup always goes to the network.
				m_LastUpdate = new System.DateTime(0);
				if(language.Trim().Length > 0)
				{
					m_Language = language;
				}
				else
					m_Language = context.Resources.Configuration.Locale.Language;
				
			}
			catch{
			}
		}

		/// <summary>
		/// Forces the network-provider path, which also registers the listener when online. It has
		/// no try block and needs the instance to exist.
		/// </summary>
		public static void UpdateLocation()
		{
			m_WeatherAPI.DoUpdateLocation (true);
		}

		/// <summary>
		/// Actualiza la posición Actual.
		/// </summary>
		void DoUpdateLocation(bool updatePosition)
		{
			// When updatePosition is true, only the network provider is used: its last known fix
			// is read, and the listener is registered if there is internet. When it is false, a
			// coarse enabled provider is chosen, with network as the fallback, and only its last
			// known fix is read.
			try { 
				string bestProvider = "";
				if (updatePosition) {
					if (m_locMgr.IsProviderEnabled (LocationManager.NetworkProvider)) {
						bestProvider = LocationManager.NetworkProvider;
						m_Lastlocation = m_locMgr.GetLastKnownLocation (bestProvider);
						if (Utils.CheckInternet (m_context) && m_locMgr.IsProviderEnabled (LocationManager.NetworkProvider))
							m_locMgr.RequestLocationUpdates (bestProvider, 0, 0, m_locListener);
					}
				}
				else {
					Criteria criteria = new Criteria ();
					criteria.Accuracy = Accuracy.Coarse;
					criteria.PowerRequirement = Power.NoRequirement;
					bestProvider = m_locMgr.GetBestProvider (criteria, true);
					if (bestProvider == null || bestProvider.Length == 0)
						bestProvider = LocationManager.NetworkProvider;
					if (m_locMgr.IsProviderEnabled (bestProvider))
						m_Lastlocation = m_locMgr.GetLastKnownLocation (bestProvider);
				}

				// When there is still no fix, this prefers the network provider if online and GPS
				// otherwise, else keeps the earlier choice. It then reads that provider's last fix
				// and registers the listener. A minimum time and distance of 0 ask for the first
				// update available.
				if (m_Lastlocation == null) {
					if (Utils.CheckInternet (m_context) && m_locMgr.IsProviderEnabled (LocationManager.NetworkProvider))
						bestProvider = LocationManager.NetworkProvider;
					else if (m_locMgr.IsProviderEnabled (LocationManager.GpsProvider))
						bestProvider = LocationManager.GpsProvider;
					
					if (m_locMgr.IsProviderEnabled (bestProvider)) 
						m_Lastlocation = m_locMgr.GetLastKnownLocation (bestProvider);
					
					if(m_locMgr.IsProviderEnabled (bestProvider))
						m_locMgr.RequestLocationUpdates (bestProvider, 0, 0, m_locListener);
				}
			}
			catch
			{}
		}
		/// <summary>
		/// Returns the response body, or "" when offline, when a request is already running, or on
		/// any error. m_Executing is a plain flag: it is set before the GET and cleared after
		/// reading or in the catch, so a failure does not block later calls. An overlapping call
		/// returns "" at once instead of waiting. The timeout is 5000 ms.
		/// </summary>
		static string ProcessRequest (string uri)
		{
			string result = "";
			try { 
				if (Utils.CheckInternet (m_WeatherAPI.m_context)) {
					if(!m_WeatherAPI.m_Executing)
					{
						Log.Debug ("OpenWeatherAPI", "ProcessRequest Start");
						m_WeatherAPI.m_Executing = true;
						HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create (new Uri (uri));
						httpRequest.Timeout = 5000;
						httpRequest.Method = "GET";
						using (HttpWebResponse httpResponse = (HttpWebResponse)httpRequest.GetResponse ()) 
						{
							using (StreamReader reader = new StreamReader (httpResponse.GetResponseStream ())) {
								result = reader.ReadToEnd ();
								m_WeatherAPI.m_Executing = false;
								Log.Debug ("OpenWeatherAPI", "ProcessRequest End");
							}
						}
					}
					else
						Log.Debug ("OpenWeatherAPI", "Already running");
				}
			} catch (Exception ex) {
				m_WeatherAPI.m_Executing = false;
				Log.Debug ("OpenWeatherAPI", "ProcessRequest Error " + ex.Message);
			}

			return result;
		}

		/// <summary>
		/// The white icon wins whenever it is asked for; otherwise the variant depends on the
		/// application style. Any other type, including Anvailable, falls through to 0.
		/// </summary>
		public static int GetWeatherIcon(WeatherType weather, bool whiteIcon)
		{
			switch (weather) {
			case WeatherType.Sun:
				if(whiteIcon)
					return Resource.Drawable.ic_weather_sun;
				else if(Common.StyleManager.Application_Style == ApplicationStyle.asConstruction)
					return Resource.Drawable.ic_weather_sun_b;
				else
					return Resource.Drawable.ic_weather_sun_o;
			case WeatherType.FewClouds:
				if(whiteIcon)
					return Resource.Drawable.ic_weather_partcloud;
				else if(Common.StyleManager.Application_Style == ApplicationStyle.asConstruction)
					return Resource.Drawable.ic_weather_partcloud_b;
				else
					return Resource.Drawable.ic_weather_partcloud_o;
			case WeatherType.Cloudy:
				if(whiteIcon)
					return Resource.Drawable.ic_weather_cloud;
				else if(Common.StyleManager.Application_Style == ApplicationStyle.asConstruction)
					return Resource.Drawable.ic_weather_cloud_b;
				else
					return Resource.Drawable.ic_weather_cloud_o;
			case WeatherType.Overcast:
				if(whiteIcon)
					return Resource.Drawable.ic_weather_verycloud;
				else if(Common.StyleManager.Application_Style == ApplicationStyle.asConstruction)
					return Resource.Drawable.ic_weather_verycloud_b;
				else
					return Resource.Drawable.ic_weather_verycloud_o;
			case WeatherType.Rain:
				if(whiteIcon)
					return Resource.Drawable.ic_weather_rain;
				else if(Common.StyleManager.Application_Style == ApplicationStyle.asConstruction)
					return Resource.Drawable.ic_weather_rain_b;
				else
					return Resource.Drawable.ic_weather_rain_o;
			case WeatherType.Snow:
				if(whiteIcon)
					return Resource.Drawable.ic_weather_snow;
				else if(Common.StyleManager.Application_Style == ApplicationStyle.asConstruction)
					return Resource.Drawable.ic_weather_snow_b;
				else
					return Resource.Drawable.ic_weather_snow_o;
			case WeatherType.Thunderstorm:
				if(whiteIcon)
					return Resource.Drawable.ic_weather_storm;
				else if(Common.StyleManager.Application_Style == ApplicationStyle.asConstruction)
					return Resource.Drawable.ic_weather_storm_b;
				else
					return Resource.Drawable.ic_weather_storm_o;
			case WeatherType.Fog:
				if(whiteIcon)
					return Resource.Drawable.ic_weather_fog;
				else if(Common.StyleManager.Application_Style == ApplicationStyle.asConstruction)
					return Resource.Drawable.ic_weather_fog_b;
				else
					return Resource.Drawable.ic_weather_fog_o;
			}
			return 0;
		}


		/// <summary>
		/// The search text goes into the query exactly as given. Any exception, such as a failed
		/// deserialize, returns null.
		/// </summary>
		public static SearchCity SearchCity(string search)
		{
			try {
					string uri = BASE_URI + string.Format("find?q={0}&units=metric&lang={1}&APPID={2}", search, m_WeatherAPI.m_Language, AppID);

					string json = ProcessRequest (uri);

					SearchCity currentWeather = JsonConvert.DeserializeObject<SearchCity> (json);

					return currentWeather;
			}
			catch
			{
				return null;
			}
		}
		public static CurrentWeatherData CurrentWeatherByCityID(string id)
		{
			try {
				string uri = BASE_URI + string.Format("weather?id={0}&units=metric&lang={1}&APPID={2}", id, m_WeatherAPI.m_Language, AppID);

				string json = ProcessRequest (uri);

				CurrentWeatherData currentWeather = JsonConvert.DeserializeObject<CurrentWeatherData> (json);

				return currentWeather;
			}
			catch
			{
				return null;
			}
		}
		public static CurrentWeatherData CurrentWeatherByLatLon(double lat, double lon)
		{ 
			try { 
				 
				// Replace turns a decimal comma from the current culture into a dot, so "40,5"
				// becomes "40.5".
				string lats = m_WeatherAPI.m_Lastlocation.Latitude.ToString().Replace(",",".");
				string lons = m_WeatherAPI.m_Lastlocation.Longitude.ToString().Replace(",",".");
				string uri = BASE_URI + string.Format("weather?lat={0}&lon={1}&units=metric&lang={2}&APPID={3}", lats, lons, m_WeatherAPI.m_Language, AppID);

				string json = ProcessRequest (uri);

				// An empty body, which comes back when offline, busy or after an error, returns
				// null without deserializing.
				if (json.Length > 0) {
					CurrentWeatherData currentWeather = JsonConvert.DeserializeObject<CurrentWeatherData> (json);
					return currentWeather;
				}
				else
					return null;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Reuses the cached response for 60 seconds: data fetched 30 s ago is reused, while data
		/// fetched 90 s ago triggers a new request. Without the instance, the result stays default
		/// with null strings, because Reset is never reached.
		/// </summary>
		public static Weather CurrentWeatherByDeviceLocation()
		{
			Weather weather = new Weather();
			try {
				if (m_WeatherAPI != null) {
					weather.Reset ();

					if (m_WeatherAPI.m_Lastlocation != null) {
						CurrentWeatherData wData;

						TimeSpan span = DateTime.Now - m_WeatherAPI.m_LastUpdate;

						if (m_WeatherAPI.m_LastWeatherdata != null && span.TotalSeconds < 60)
							wData = m_WeatherAPI.m_LastWeatherdata;
						else
							wData = CurrentWeatherByLatLon (m_WeatherAPI.m_Lastlocation.Latitude, m_WeatherAPI.m_Lastlocation.Longitude);

						if (wData != null) {
							// The timestamp moves only for a fresh response, so serving the cache
							// does not extend its life. For example, data fetched at 0 s is served
							// at 50 s and fetched again at 61 s.
							if (!object.ReferenceEquals (wData, m_WeatherAPI.m_LastWeatherdata))
								m_WeatherAPI.m_LastUpdate = DateTime.Now;
							m_WeatherAPI.m_LastWeatherdata = wData;

							weather.IDCity = wData.Id;
							weather.Type = WeatherType.Anvailable;
							if (wData.Weather.Count > 0) {
								weather.Type = GetWeatherType (wData.Weather [0]);
								weather.Description = wData.Weather [0].Description;
								// Math.Round rounds midpoints to even by default: 21.5 becomes 22,
								// 22.5 becomes 22 and 21.4 becomes 21.
								weather.Temp = Math.Round (wData.Main.Temp, 0);
							}
							weather.City = wData.Name;
						}

					}
				}
			}
			catch {
			}
			return weather;
		}

		/// <summary>
		/// Parses the condition id string. A null id converts to 0 and yields Anvailable, while
		/// non-numeric text throws FormatException to the caller. For example, 802 and 310 give
		/// FewClouds, 741 gives Fog, and 711 gives Anvailable because only 701, 721 and 741 map to
		/// Fog.
		/// </summary>
		public static  WeatherType GetWeatherType(WeatherData data)
		{
			WeatherType type = WeatherType.Anvailable;
			int id = Convert.ToInt32 (data.Id);
			if (id == 800)
				type = WeatherType.Sun;
			else if (id == 801 || id == 802 || (id >= 300 && id < 400))
				type = WeatherType.FewClouds;
			else if (id == 803)
				type = WeatherType.Cloudy;
			else if (id == 804)
				type = WeatherType.Overcast;
			else if (id >= 500 && id < 600)
				type = WeatherType.Rain;
			else if (id >= 600 && id < 700)
				type = WeatherType.Snow;
			else if (id >= 200 && id < 300)
				type = WeatherType.Thunderstorm;
			else if (id == 701 || id == 721 || id == 741)
				type = WeatherType.Fog;
			return type;
		}

		/// <summary>
		/// The city id goes into the query as given; any exception returns null.
		/// </summary>
		public static DailyWeather DailyWeatherByCityID(string id)
		{ 
			try { 
				string uri = BASE_URI + string.Format("forecast/daily?id={0}&lang={1}&units=metric&APPID={2}", id, m_WeatherAPI.m_Language, AppID);

				string json = ProcessRequest (uri);

				DailyWeather dailyWeather = JsonConvert.DeserializeObject<DailyWeather> (json);

				return dailyWeather;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Devuelve el paso de tiempo del dia indicado.
		/// </summary>
		public static List<HourlytWeatherData> HourlyWeatherByCityID(string id, double dt)
		{
			// Keeps only the forecast entries whose local calendar date matches the local date of
			// dt, comparing dates and ignoring times. It returns an empty list when nothing
			// matches and null on any exception.
			List<HourlytWeatherData> hourWeatherList = new List<HourlytWeatherData> ();
			try {
				string uri = BASE_URI + string.Format ("forecast?id={0}&lang={1}&units=metric&APPID={2}", id, m_WeatherAPI.m_Language, AppID);
				string json = ProcessRequest (uri);

				HourlyWeather hourlyWeather = JsonConvert.DeserializeObject<HourlyWeather> (json);
				DateTime paramDate = UnixTimeStampToDateTime (dt);
				for (int i = 0; i < hourlyWeather.List.Count; i++) {
					DateTime itemdt = UnixTimeStampToDateTime (hourlyWeather.List[i].Dt);

					if (paramDate.Date.Equals (itemdt.Date)) {
						hourWeatherList.Add (hourlyWeather.List [i]);
					}
				}

				return hourWeatherList;
			}
			catch
			{
				return null;
			}
		}
		public static HourlyWeather HourlyWeatherByLatLon(double lat, double lon)
		{ 
			try { 
				// The invariant culture always writes a dot as the decimal separator, whatever the
				// device locale. This query sends no lang parameter.
				string uri = BASE_URI + string.Format("forecast?lat={0}&lon={1}&units=metric&APPID={2}", lat.ToString(CultureInfo.InvariantCulture), lon.ToString(CultureInfo.InvariantCulture), AppID);

				string json = ProcessRequest (uri);

				HourlyWeather hourlyWeather = JsonConvert.DeserializeObject<HourlyWeather> (json);

				return hourlyWeather;
			}
			catch
			{
				return null;
			}
		}

		/// <summary>
		/// Builds a Weather from the cached response only, with no network call and no timestamp
		/// update. It returns a default Weather when nothing is cached or the instance is missing,
		/// since the exception is caught.
		/// </summary>
		public static Weather LastWeatherData
		{
			get 
			{
			Weather weather = new Weather();
			try {

				if (m_WeatherAPI.m_LastWeatherdata != null) {
					weather.IDCity = m_WeatherAPI.m_LastWeatherdata.Id;
					weather.Type = WeatherType.Anvailable;
					if (m_WeatherAPI.m_LastWeatherdata.Weather.Count > 0) {
						weather.Type = GetWeatherType (m_WeatherAPI.m_LastWeatherdata.Weather [0]);
						weather.Description = m_WeatherAPI.m_LastWeatherdata.Weather [0].Description;
						weather.Temp = Math.Round (m_WeatherAPI.m_LastWeatherdata.Main.Temp, 0);
					}
					weather.City = m_WeatherAPI.m_LastWeatherdata.Name;
				}
			}
			catch {
			}	
			return weather;
		}
		}

		/// <summary>
		/// Does nothing before InitOpenWeatherAPI has run. The language is stored as given, without
		/// the lowercasing that InitOpenWeatherAPI applies.
		/// </summary>
		public static void ChangeLanguage(string language)
		{
			if (m_WeatherAPI != null) {
				m_WeatherAPI.m_Language = language;
			}
		}

		public static DateTime UnixTimeStampToDateTime(double unixTimeStamp)
		{
			// Unix timestamp is seconds past epoch
			System.DateTime dtDateTime = new DateTime(1970,1,1,0,0,0,0);
			// The epoch DateTime has kind Unspecified, which ToLocalTime treats as UTC. For
			// example, 86400 gives the epoch plus one day, shifted into the device time zone.
			dtDateTime = dtDateTime.AddSeconds( unixTimeStamp ).ToLocalTime();
			return dtDateTime;
		}

		/// <summary>
		/// The single shared instance, read by every static member and by the listener.
		/// </summary>
		private static OpenWeatherAPI m_WeatherAPI;
		LocationManager m_locMgr;
		LocationListener m_locListener;
		Location m_Lastlocation;
		/// <summary>
		/// Guard read and written only by ProcessRequest to skip overlapping requests.
		/// </summary>
		bool m_Executing;
		/// <summary>
		/// The last current-weather response, paired with m_LastUpdate for the 60-second reuse.
		/// </summary>
		CurrentWeatherData m_LastWeatherdata;
		DateTime m_LastUpdate;

	}
}
