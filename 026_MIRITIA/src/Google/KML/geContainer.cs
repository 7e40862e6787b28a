/*
 * A KML feature that holds child features; ToKML writes the base feature output and then each
 * child's output in list order.
 */
using System.Collections.Generic;
using System.Xml;

namespace Google.KML
{
	public abstract class geContainer : geFeature
	{
		public List<geFeature> Features = new List<geFeature>();

		public override void ToKML(XmlTextWriter kml)
		{
			base.ToKML (kml);

			foreach(geFeature feature in Features)
			{
				feature.ToKML(kml);
			}
		}

	}
}
