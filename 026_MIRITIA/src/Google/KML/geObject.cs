using System.Xml;

namespace Google.KML
{
	/// <summary>
	/// Every geObject has an ID that must be unique in the output KML file.
	/// </summary>
	public abstract class geObject
	{
		public string ID;

		public string TargetID;

		/// <summary>
		/// Writes this object's KML into the open writer.
		/// </summary>
		public abstract void ToKML(XmlTextWriter kml);
	}
}
