/*
 * Writes a KML Polygon with its altitude mode and one outer boundary. OuterBoundaryIs is used
 * without a null check, so it must be set.
 */
using System.Xml;

namespace Google.KML
{
	public class gePolygon : geGeometry
	{
		public geOuterBoundaryIs OuterBoundaryIs;

		public gePolygon(geOuterBoundaryIs outerBoundaryIs)
		{
			OuterBoundaryIs = outerBoundaryIs;
		}

		public override void ToKML(XmlTextWriter kml)
		{
			WriteStart(kml, "Polygon");
			WriteAltitudeMode(kml);
			OuterBoundaryIs.ToKML(kml);
			kml.WriteEndElement();
		}
	}
}
