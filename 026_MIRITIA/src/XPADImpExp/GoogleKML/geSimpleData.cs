/*
 * Holds one named value and writes it as a SimpleData element. Name becomes the name attribute,
 * and Text becomes the element content, escaped by the writer.
 */
using System.Xml;
namespace XPADImpExp.GoogleKML
{
    public class geSimpleData
    {
        public string Name;
        public string Text;
        
        public geSimpleData()
        {
            Name = "";
            Text = "";
        }

        public geSimpleData(string sName, string sText)
        {
            Name = sName;
            Text = sText;
        }

        public void ToKML(XmlTextWriter kml)
        {
            kml.WriteStartElement("SimpleData");
            kml.WriteAttributeString("name", Name);
            kml.WriteValue(Text);
            kml.WriteEndElement();
        }
    }
}
