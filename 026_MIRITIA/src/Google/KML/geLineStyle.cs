using System.Globalization;
using System.Xml;

namespace Google.KML
{
	public class geLineStyle : geColorStyle
	{
		/// <summary>
		/// Width in pixels; 1, the KML default, is left out.
		/// </summary>
		public float Width = 1F;

		public override void ToKML(XmlTextWriter kml)
		{
			kml.WriteStartElement("LineStyle");
			base.ToKML(kml);
			if(Width != 1F)
				kml.WriteElementString("width", Width.ToString(CultureInfo.InvariantCulture));
			kml.WriteEndElement();
		}
	}
}
