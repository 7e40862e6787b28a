using System.Collections.Generic;
using System.Xml;

namespace Google.KML
{
	/// <summary>
	/// The root feature: the shared styles go with its own elements, then the schemas, then the
	/// features, as KML orders them.
	/// </summary>
	public class geDocument : geContainer
	{
		public List<geSchema> Schemas = new List<geSchema>();

		public override void ToKML(XmlTextWriter kml)
		{
			WriteStart(kml, "Document");
			// The container writes its children after its own elements; they are held back here so
			// that the schemas come between.
			List<geFeature> features = Features;
			Features = new List<geFeature>();
			base.ToKML(kml);
			Features = features;
			foreach(geSchema schema in Schemas)
				schema.ToKML(kml);
			foreach(geFeature feature in Features)
				feature.ToKML(kml);
			kml.WriteEndElement();
		}
	}
}
