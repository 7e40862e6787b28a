/*
 * Writes a KML Schema element with its name and id attributes, followed by each simple field in
 * list order.
 */
using System.Collections.Generic;
using System.Xml;

namespace Google.KML
{
	/// <summary>
	/// The fields that SchemaData of ExtendedData refers to by "#" + ID.
	/// </summary>
	public class geSchema : geObject
	{
		public string Name;
		public List<geSimpleField> lstSimpleField = new List<geSimpleField>();

		public geSchema(string sName, string sID)
		{
			Name = sName;
			ID = sID;
		}

		public override void ToKML(XmlTextWriter kml)
		{
			kml.WriteStartElement("Schema");
			// A null or empty name leaves out the name attribute, but the id attribute is always
			// written, so ID should be set.
			if(!string.IsNullOrEmpty(Name))
				kml.WriteAttributeString("name", Name);
			kml.WriteAttributeString("id", ID);
			foreach(geSimpleField field in lstSimpleField)
				field.ToKML(kml);
			kml.WriteEndElement();
		}
	}
}
