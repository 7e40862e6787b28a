using System.Collections.Generic;
using System.Xml;

namespace Google.KML
{
	/// <summary>
	/// A closed line: KML wants the last position to repeat the first, which the caller adds.
	/// </summary>
	public class geLinearRing : geGeometry
	{
		public List<geCoordinates> Coordinates;

		public geLinearRing(List<geCoordinates> coordinates)
		{
			Coordinates = coordinates;
		}

		public override void ToKML(XmlTextWriter kml)
		{
			WriteStart(kml, "LinearRing");
			WriteAltitudeMode(kml);
			geCoordinates.ToKML(kml, Coordinates);
			kml.WriteEndElement();
		}
	}
}
