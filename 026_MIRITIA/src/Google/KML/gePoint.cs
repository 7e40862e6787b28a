/*
 * Writes a KML Point with its altitude mode and one coordinates element, whose text comes from the
 * single coordinate's own ToKML.
 */
using System.Xml;

namespace Google.KML
{
	public class gePoint : geGeometry
	{
		public geCoordinates Coordinates;

		public gePoint(geCoordinates coordinates)
		{
			Coordinates = coordinates;
		}

		public override void ToKML(XmlTextWriter kml)
		{
			WriteStart(kml, "Point");
			WriteAltitudeMode(kml);
			kml.WriteElementString("coordinates", Coordinates.ToKML());
			kml.WriteEndElement();
		}
	}
}
