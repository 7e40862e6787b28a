/*
 * Defines the weather classification enum and the classes Newtonsoft fills from OpenWeatherMap
 * JSON. Each JsonProperty maps a JSON key to a property, so property names can change freely but
 * the attribute names must match the service's keys.
 */
using Newtonsoft.Json;

namespace MIRITIA.Components
{
	/// <summary>
	/// Anvailable has the value 0, so it is the default for new Weather values and the fallback in
	/// GetWeatherType; GetWeatherIcon returns 0 for it.
	/// </summary>
	public enum WeatherType{
		Anvailable,
		Sun,
		FewClouds,
		Cloudy,
		Overcast,
		Rain,
		Snow,
		Thunderstorm,
		Fog
	}

	public class WeatherData { 

		/// <summary>
		/// The id is kept as a string, and GetWeatherType converts it with Convert.ToInt32.
		/// </summary>
		[JsonProperty(PropertyName="id")]
		public string Id { get; set; }
		[JsonProperty(PropertyName="main")]
		public string Main { get; set; }
		[JsonProperty(PropertyName="description")]
		public string Description { get; set; }
		[JsonProperty(PropertyName="icon")]
		public string Icon { get; set; }
	}


	public class CoordData
	{
		[JsonProperty(PropertyName="lon")]
		public double Lon {get;set;}
		[JsonProperty(PropertyName="lat")]
		public double Lat {get;set;}
	}
	/// <summary>
	/// Temp is rounded to a whole number when a Weather is built. The requests ask for metric
	/// units.
	/// </summary>
	public class MainData
	{
		[JsonProperty(PropertyName="temp")]
		public double Temp { get; set; }
		[JsonProperty(PropertyName="humidity")]
		public double Humidity { get; set; }
		[JsonProperty(PropertyName="pressure")]
		public double Pressure { get; set; }
		[JsonProperty(PropertyName="temp_min")]
		public double Temp_min { get; set; }
		[JsonProperty(PropertyName="temp_max")]
		public double Temp_max { get; set; }
	}
	/// <summary>
	/// The per-entry forecast block, which adds sea and ground level and temp_kf to the fields of
	/// MainData.
	/// </summary>
	public class MainHourlyData
	{
		[JsonProperty(PropertyName="temp")]
		public double Temp { get; set; }
		[JsonProperty(PropertyName="humidity")]
		public double Humidity { get; set; }
		[JsonProperty(PropertyName="pressure")]
		public double Pressure { get; set; }
		[JsonProperty(PropertyName="temp_min")]
		public double Temp_min { get; set; }
		[JsonProperty(PropertyName="temp_max")]
		public double Temp_max { get; set; }
		[JsonProperty(PropertyName="sea_level")]
		public double Sea_level { get; set; }
		[JsonProperty(PropertyName="grnd_level")]
		public double Grnd_level { get; set; }
		[JsonProperty(PropertyName="temp_kf")]
		public double Temp_kf { get; set; }
	}
	public class WindData
	{
		[JsonProperty(PropertyName="speed")]
		public double Speed { get; set; }
		[JsonProperty(PropertyName="gust")]
		public double Gust { get; set; }
		[JsonProperty(PropertyName="deg")]
		public double Deg { get; set; }
	}
	public class SysData
	{
		[JsonProperty(PropertyName="country")]
		public string Country { get; set; }
	}

	public class SysHourlyData
	{
		[JsonProperty(PropertyName="pod")]
		public string Pod { get; set; }
	}
	public class CloudsData
	{
		[JsonProperty(PropertyName="all")]
		public int All { get; set; }
	}
}
