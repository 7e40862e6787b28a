using System.Globalization;

namespace Google.KML
{
	/// <summary>
	/// One KML position in degrees. KML writes longitude first: "lon,lat[,alt]".
	/// </summary>
	public class geCoordinates
	{
		public geAngle90 Latitude;
		public geAngle180 Longitude;
		public float Altitude;
		public bool HasAltitude;

		public geCoordinates(geAngle90 latitude, geAngle180 longitude)
		{
			Latitude = latitude;
			Longitude = longitude;
		}

		public geCoordinates(geAngle90 latitude, geAngle180 longitude, float altitude)
			: this(latitude, longitude)
		{
			Altitude = altitude;
			HasAltitude = true;
		}

		public string ToKML()
		{
			string s = Longitude.ToString() + "," + Latitude.ToString();
			if(HasAltitude)
				s += "," + Altitude.ToString(CultureInfo.InvariantCulture);
			return s;
		}

		/// <summary>
		/// Writes a coordinates element holding the positions separated by spaces.
		/// </summary>
		internal static void ToKML(System.Xml.XmlTextWriter kml, System.Collections.Generic.List<geCoordinates> coordinates)
		{
			string[] parts = new string[coordinates.Count];
			for(int i = 0; i < coordinates.Count; i++)
				parts[i] = coordinates[i].ToKML();
			kml.WriteElementString("coordinates", string.Join(" ", parts));
		}
	}
}
