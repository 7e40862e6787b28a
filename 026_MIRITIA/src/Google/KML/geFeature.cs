using System.Collections.Generic;
using System.Xml;
using XPADImpExp.GoogleKML;

namespace Google.KML
{
	/// <summary>
	/// What placemarks, folders and documents share. ToKML writes only the child elements, in
	/// the order KML gives them; each derived class writes its own enclosing element.
	/// </summary>
	public abstract class geFeature : geObject
	{
		public string Name;
		public string Snippet;
		public string Description;
		public string StyleUrl;
		public List<geStyleSelector> StyleSelectors = new List<geStyleSelector>();
		public geExtendedData ExtendedData;

		public override void ToKML(XmlTextWriter kml)
		{
			if(Name != null)
				kml.WriteElementString("name", Name);
			if(!string.IsNullOrEmpty(Snippet))
				kml.WriteElementString("Snippet", Snippet);
			if(!string.IsNullOrEmpty(Description))
				kml.WriteElementString("description", Description);
			if(!string.IsNullOrEmpty(StyleUrl))
				kml.WriteElementString("styleUrl", StyleUrl);
			foreach(geStyleSelector style in StyleSelectors)
				style.ToKML(kml);
			if(ExtendedData != null)
				ExtendedData.ToKML(kml);
		}

		protected void WriteStart(XmlTextWriter kml, string sElement)
		{
			kml.WriteStartElement(sElement);
			if(!string.IsNullOrEmpty(ID))
				kml.WriteAttributeString("id", ID);
		}
	}
}
