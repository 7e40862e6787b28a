using System.Xml;

namespace Google.KML
{
	/// <summary>
	/// Fill and outline are on by default in KML and written only when turned off.
	/// </summary>
	public class gePolyStyle : geColorStyle
	{
		public bool Fill = true;
		public bool Outline = true;

		public override void ToKML(XmlTextWriter kml)
		{
			kml.WriteStartElement("PolyStyle");
			base.ToKML(kml);
			if(!Fill)
				kml.WriteElementString("fill", "0");
			if(!Outline)
				kml.WriteElementString("outline", "0");
			kml.WriteEndElement();
		}
	}
}
