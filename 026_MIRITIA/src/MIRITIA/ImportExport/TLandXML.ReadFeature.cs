using System.Xml;

namespace MIRITIA.ImportExport
{
    /// <summary>
    /// The rest of TLandXML: the point record of the CgPoints reader and writer, and the reading
    /// of the alignments' features.
    /// </summary>
    public partial class TLandXML
    {
        /// <summary>
        /// One CgPoint: grid coordinates, and latitude, longitude and ellipsoid height.
        /// </summary>
        private class TCgPoint
        {
            public string Name;
            public string Code;
            public string Desc;
            public bool IsDatum;
            public double X;
            public double Y;
            public double Z;
            public double Lat;
            public double Lon;
            public double Height;

            public void Reset()
            {
                Name = "";
                Code = "";
                Desc = "";
                IsDatum = false;
                X = Y = Z = 0.0;
                Lat = Lon = Height = 0.0;
            }
        }

        /// <summary>
        /// Each Property of a Feature of a named Alignment gives, as its value, the name of a
        /// polyline that the alignment refers to; every pair is handed to the road store, which
        /// keeps the reference when the alignment is a road edge and the polyline exists.
        /// </summary>
        private void ReadFeature(XmlDocument doc)
        {
            XmlNodeList xAlignments = doc.GetElementsByTagName("Alignment");
            for(int i = 0; i < xAlignments.Count; i++)
            {
                XmlNode alignment = xAlignments.Item(i);
                XmlNode name = alignment.Attributes.GetNamedItem("name");
                if(name == null || name.Value.Length == 0)
                {
                    continue;
                }
                foreach(XmlNode feature in alignment.ChildNodes)
                {
                    if(feature.Name != "Feature")
                    {
                        continue;
                    }
                    foreach(XmlNode property in feature.ChildNodes)
                    {
                        XmlNode value = property.Name == "Property" ? property.Attributes.GetNamedItem("value") : null;
                        if(value != null && value.Value.Length > 0)
                        {
                            m_pAddPolylineReference(name.Value, value.Value);
                        }
                    }
                }
            }
        }
    }
}
