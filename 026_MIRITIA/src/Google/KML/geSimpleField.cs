/*
 * Writes a SimpleField element with type and name attributes, then the display name when one is
 * set.
 */
using System.Xml;

namespace Google.KML
{
	public class geSimpleField : geSchemaField
	{
		public geSimpleField(string sName, FieldTypes type) : base(sName, type)
		{
		}

		public override void ToKML(XmlTextWriter kml)
		{
			kml.WriteStartElement("SimpleField");
			kml.WriteAttributeString("type", TypeName());
			kml.WriteAttributeString("name", Name);
			// The attributes above must come before any child element, so the display name is
			// written last.
			if(DisplayName != null)
				DisplayName.ToKML(kml);
			kml.WriteEndElement();
		}
	}
}
