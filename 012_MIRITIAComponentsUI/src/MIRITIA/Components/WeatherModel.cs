/*
 * Plain classes that Newtonsoft.Json fills from weather service responses: one current-conditions
 * record, a city search result holding a list of such records, and daily and hourly forecasts.
 * Each forecast is a header with city data plus a list of entries, and the entries share
 * WeatherData, WindData and other nested classes declared elsewhere. The activities read Dt, Temp
 * and the first Weather item from these entries. Properties hold no logic, and values missing from
 * the JSON keep their defaults: 0 for numbers, null for strings, lists and nested objects.
 */
using System.Collections.Generic;

using Android.OS;


using Android.Graphics;

using Newtonsoft.Json;

using System.Net.Http;
using MIRITIA.Core;

namespace MIRITIA.Components
{
    public class TempData
    {
        public double Day { get; set; }
        public double Min { get; set; }
        public double Max { get; set; }
        public double Night { get; set; }
        public double Eve { get; set; }
        public double Morn { get; set; }
    }

    public class RainData
    {
        /// <summary>
        /// A C# name cannot begin with a digit, so this attribute binds the JSON key "3h" to the
        /// property; without it the key would match nothing and the value would stay 0.
        /// </summary>
        [JsonProperty("3h")]
        public double _3h { get; set; }
    }

    public class CityData
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public CoordData Coord { get; set; }
        public string Country { get; set; }
        public long Population { get; set; }
    }

    public class CurrentWeatherData
    {
        public string Id { get; set; }
        public string Name { get; set; }         
        public string Cod { get; set; }
        public CoordData Coord { get; set; }
        public MainData Main { get; set; }
        public string Dt { get; set; }
        public WindData Wind { get; set; }
        public SysData Sys { get; set; }
        public CloudsData Clouds { get; set; }
        public List<WeatherData> Weather { get; set; }      
        public string Base { get; set; }
        public RainData Rain { get; set; }
    }

    public class SearchCity
    {
        public string Message { get; set; }
        public string Cod { get; set; }
        public int Count { get; set; }
        public List<CurrentWeatherData> List { get; set; }
    }

    public class DailytWeatherData
    {
        /// <summary>
        /// The activities pass this to OpenWeatherAPI.UnixTimeStampToDateTime to build the row's
        /// date text, and send it as an extra to the hourly screen.
        /// </summary>
        public double Dt { get; set; }
        /// <summary>
        /// Of the temperatures, only Temp.Day is shown in the daily list and forwarded to the
        /// hourly screen.
        /// </summary>
        public TempData Temp { get; set; }
        public double Pressure { get; set; }
        public double Humidity { get; set; }
        public List<WeatherData> Weather { get; set; }
        public double Speed { get; set; }
        public double Deg { get; set; }
        public int Clouds { get; set; }
    }

    public class HourlytWeatherData
    {
        public double Dt { get; set; }
        public MainHourlyData Main { get; set; }
        public List<WeatherData> Weather { get; set; }
        public CloudsData Clouds { get; set; }
        public WindData Wind { get; set; }
        public RainData Rain { get; set; }
        public SysHourlyData Sys { get; set; }
        public string Dt_txt { get; set; }
    }

    public class DailyWeather
    {
        public string Cod { get; set; }
        public string Message { get; set; }    
        public CityData City { get; set; }
        public int Cnt { get; set; }
        public List<DailytWeatherData> List { get; set; }        
    }

    public class HourlyWeather
    {
        public string Cod { get; set; }
        public string Message { get; set; }
        public CityData City { get; set; }
        public int Cnt { get; set; }
        public List<HourlytWeatherData> List { get; set; }
    }
}
