using System.Xml;

namespace Google.KML
{
	/// <summary>
	/// A named style; only the sub-styles that are set are written.
	/// </summary>
	public class geStyle : geStyleSelector
	{
		public geLineStyle LineStyle;
		public gePolyStyle PolyStyle;

		public geStyle(string id)
		{
			ID = id;
		}

		public override void ToKML(XmlTextWriter kml)
		{
			kml.WriteStartElement("Style");
			if(!string.IsNullOrEmpty(ID))
				kml.WriteAttributeString("id", ID);
			if(LineStyle != null)
				LineStyle.ToKML(kml);
			if(PolyStyle != null)
				PolyStyle.ToKML(kml);
			kml.WriteEndElement();
		}
	}
}
