/*
 * Writes a KML BalloonStyle element with its id, adding color children only when they differ from
 * the constructor defaults, and always writing the text element.
 */
using System.Xml;

namespace Google.KML
{
	public class geBaloonStyle : geObject
	{
		public geColor BgColor;
		public geColor TextColor;
		public string Text;

		public geBaloonStyle()
		{
			TextColor.SysColor = System.Drawing.Color.Black;
			BgColor.SysColor = System.Drawing.Color.White;
		}

		public override void ToKML(XmlTextWriter kml)
		{
			kml.WriteStartElement("BalloonStyle");
			kml.WriteAttributeString("id", ID);

			// A white background and black text equal the constructor defaults, so their elements
			// are left out.
			if(BgColor.SysColor != System.Drawing.Color.White)
				kml.WriteElementString("bgColor", BgColor.ToKML());
			if(TextColor.SysColor != System.Drawing.Color.Black)
				kml.WriteElementString("textColor", TextColor.ToKML());
			kml.WriteElementString("text", Text);
			kml.WriteEndElement();
		}
	}
}
