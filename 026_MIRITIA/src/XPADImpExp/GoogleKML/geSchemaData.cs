/*
 * Collects SimpleData entries under one schema reference and writes them as a SchemaData element.
 * The schemaUrl attribute gets a '#' prepended, so a stored "Parcels" is written as "#Parcels".
 */
using System.Collections.Generic;
using System.Xml;
namespace XPADImpExp.GoogleKML
{
    public class geSchemaData
    {
        public string SchemaUrl;

        public List<geSimpleData> lstSimpleData;

        public geSchemaData()
        {
            SchemaUrl = "";
            lstSimpleData = new List<geSimpleData>();
        }

        public geSchemaData(string sSChemaUrl)
        {
            SchemaUrl = sSChemaUrl; 
            lstSimpleData = new List<geSimpleData>();
        }

        public void ToKML(XmlTextWriter kml)
        {
            kml.WriteStartElement("SchemaData");
            kml.WriteAttributeString("schemaUrl", "#" + SchemaUrl);

            // Entries are written in list order, each as its own child of SchemaData; an empty
            // list gives an empty SchemaData element.
            foreach (geSimpleData d in lstSimpleData)
            {
                d.ToKML(kml);
            }
            kml.WriteEndElement();

        }
    }
}
