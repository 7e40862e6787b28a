/*
 * Writes an ExtendedData element to a KML writer, nesting the SchemaData block only when one is
 * assigned; otherwise the element is written empty.
 */
using System.Xml;
namespace XPADImpExp.GoogleKML
{
    public class geExtendedData
    {
        #region publics
        public geSchemaData schemaData;
        #endregion

        public geExtendedData()
        {
            schemaData = null;
        }

        public void ToKML(XmlTextWriter kml)
        {
            kml.WriteStartElement("ExtendedData");

            if (schemaData != null)
            {
                schemaData.ToKML(kml);
            }
            kml.WriteEndElement();
        }
    }
}
