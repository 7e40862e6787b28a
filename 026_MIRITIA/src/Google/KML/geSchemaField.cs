using XPADImpExp.GoogleKML;

namespace Google.KML
{
	/// <summary>
	/// A typed field of a schema. The KML type is the member name without its "ge" prefix.
	/// </summary>
	public abstract class geSchemaField
	{
		public enum FieldTypes
		{
			geString
		}

		public string Name;
		public FieldTypes Type;
		public geDisplayName DisplayName;

		public geSchemaField(string sName, FieldTypes type)
		{
			Name = sName;
			Type = type;
		}

		public abstract void ToKML(System.Xml.XmlTextWriter kml);

		protected string TypeName()
		{
			return Type.ToString().Substring(2).ToLowerInvariant();
		}
	}
}
