/*
 * Holds a display name and writes it as a single displayName element, with Text as its content, to
 * a KML writer.
 */
using System.Xml;
namespace XPADImpExp.GoogleKML
{
    public class geDisplayName
    {
        public string Text;

        public geDisplayName()
        {
            Text = "";
        }

        public geDisplayName(string sText)
        {
            Text = sText;
        }

        public void ToKML(XmlTextWriter kml)
        {
            kml.WriteElementString("displayName", Text);
        }
    }
}
