/*
 * Writes an outerBoundaryIs element around the linear ring that was passed to the base
 * constructor.
 */
using System.Xml;

namespace Google.KML
{
	public class geOuterBoundaryIs : geBoundaryIs
	{
		public geOuterBoundaryIs(geLinearRing linearRing) : base(linearRing)
		{
		}

		public override void ToKML(XmlTextWriter kml)
		{
			kml.WriteStartElement("outerBoundaryIs");
			LinearRing.ToKML(kml);
			kml.WriteEndElement();
		}
	}
}
