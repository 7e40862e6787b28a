using System.IO;
using System.Text;
using System.Xml;

namespace Google.KML
{
	/// <summary>
	/// The kml root around one document.
	/// </summary>
	public class geKML
	{
		public geDocument Document;

		public geKML(geDocument document)
		{
			Document = document;
		}

		/// <summary>
		/// The whole file as UTF-8 bytes, ready to be written as they are.
		/// </summary>
		public byte[] ToKML()
		{
			MemoryStream stream = new MemoryStream();
			XmlTextWriter kml = new XmlTextWriter(stream, new UTF8Encoding(false));
			kml.Formatting = Formatting.Indented;
			kml.WriteStartDocument();
			kml.WriteStartElement("kml", "http://www.opengis.net/kml/2.2");
			Document.ToKML(kml);
			kml.WriteEndElement();
			kml.WriteEndDocument();
			kml.Flush();
			return stream.ToArray();
		}
	}
}
