using System.Xml;

namespace Google.KML
{
	/// <summary>
	/// A placemark's shape. The altitude mode is written only when it is not the KML default.
	/// </summary>
	public abstract class geGeometry : geObject
	{
		public geAltitudeModeEnum AltitudeMode;

		protected void WriteAltitudeMode(XmlTextWriter kml)
		{
			if(AltitudeMode != geAltitudeModeEnum.ClampToGround)
			{
				string s = AltitudeMode.ToString();
				kml.WriteElementString("altitudeMode", char.ToLowerInvariant(s[0]) + s.Substring(1));
			}
		}

		protected void WriteStart(XmlTextWriter kml, string sElement)
		{
			kml.WriteStartElement(sElement);
			if(!string.IsNullOrEmpty(ID))
				kml.WriteAttributeString("id", ID);
		}
	}
}
