/*
 * Writes a Placemark with the base feature content first, then the geometry if one is set.
 */
using System.Xml;

namespace Google.KML
{
	public class gePlacemark : geFeature
	{
		public geGeometry Geometry;

		public override void ToKML(XmlTextWriter kml)
		{
			WriteStart(kml, "Placemark");
			base.ToKML(kml);
			if(Geometry != null)
				Geometry.ToKML(kml);
			kml.WriteEndElement();
		}
	}
}
