/*
 * Writes a KML Folder element around the base container's output.
 */
using System.Xml;

namespace Google.KML
{
	public class geFolder : geContainer
	{
		public override void ToKML(XmlTextWriter kml)
		{
			WriteStart(kml, "Folder");
			base.ToKML(kml);
			kml.WriteEndElement();
		}
	}
}
