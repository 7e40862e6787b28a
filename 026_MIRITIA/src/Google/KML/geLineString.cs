/*
 * Writes a KML LineString element holding an optional tessellate flag, the altitude mode and then
 * the coordinate list.
 */
using System.Collections.Generic;
using System.Xml;

namespace Google.KML
{
	public class geLineString : geGeometry
	{
		public List<geCoordinates> Coordinates;
		/// <summary>
		/// When true the line follows the ground.
		/// </summary>
		public bool Tessellate;

		public geLineString(List<geCoordinates> coordinates)
		{
			Coordinates = coordinates;
		}

		public override void ToKML(XmlTextWriter kml)
		{
			WriteStart(kml, "LineString");
			// The tessellate element is written only when Tessellate is true, as "1"; when it is
			// false the element is left out.
			if(Tessellate)
				kml.WriteElementString("tessellate", "1");
			WriteAltitudeMode(kml);
			geCoordinates.ToKML(kml, Coordinates);
			kml.WriteEndElement();
		}
	}
}
