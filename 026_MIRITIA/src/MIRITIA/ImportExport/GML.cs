/*
 * Writes survey parcels to a GML file in the INSPIRE cadastral parcel layout. The public Export
 * stores the parcel-count and parcel-getter delegates in fields and then calls the private Export.
 * The private Export asks for the count, fetches each parcel by index and builds one
 * cp:CadastralParcel per parcel inside an in-memory XmlDocument, then saves it to the file name
 * given to the constructor. Any exception becomes a toast and a false result. The progress
 * handler, if set, receives 100 once at the end, whether or not the export succeeded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Xml;

using Android.Content;
using Android.Graphics;
using Android.Widget;

using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
    /// <summary>
    /// Each Export call rebuilds the whole document from the delegates and saves it to the same
    /// path fixed by the constructor, replacing what an earlier call wrote.
    /// </summary>
    public class GML
    {
        public const string DEFAULT_EXT = ".gml";

        Context m_context;
        string m_sFileName;
        string m_sJobName;

        StreamWriter sw = null;      

        /// <summary>
        /// Each namespace URI is used twice: as the namespace of the elements created below and as
        /// the value of the matching xmlns declaration on the root, so the prefixes in the output
        /// resolve to these URIs.
        /// </summary>
        const string NAMESPACE_GML = "http://www.opengis.net/gml/3.2";
        const string NAMESPACE_CP = "urn:x-inspire:specification:gmlas:CadastralParcels:3.0";
        const string NAMESPACE_BASE = "urn:x-inspire:specification:gmlas:BaseTypes:3.2";
        const string NAMESPACE_XSI = "http://www.w3.org/2001/XMLSchema-instance";

        /// <summary>
        /// Set by the public Export before the private Export runs. The private Export writes
        /// nothing when either is null, and the public Export then still returns true.
        /// </summary>
        public TExternal_SurveyDrawingParcelsCount m_exportSurveyDrawingParcelsCountProc;
        public TExternal_GetSurveyDrawingParcel m_exportGetSurveyDrawingParcelProc;

        /// <summary>
        /// Raised only from the public Export's finally block, and only with the value 100.
        /// </summary>
        public event UpdateProgressProc OnSetProgressBar;

        public GML(Context context, string fileName, string sJobName)
        {
            m_context = context;
            m_sFileName = fileName;
            m_sJobName = sJobName;

            sw = null;
    
            OnSetProgressBar = null;
        }

        // http://inspire.ec.europa.eu/schemas/cp/3.0/CadastralParcels.xsd
        string GML_FEATURE_COLLECTION = "FeatureCollection";
        string GML_FEATURE_MEMBER = "featureMember";
        string GML_CADASTRAL_PARCEL = "CadastralParcel";
        string GML_AREA_VALUE = "areaValue";
        string GML_BEGIN_LIFE_SPAN = "beginLifespanVersion";
        string GML_GEOMETRY = "geometry";
        string GML_MULTI_SURFACE = "MultiSurface";
        string GML_SURFACE_MEMBER = "surfaceMember";
        string GML_SURFACE = "Surface";
        string GML_PATCHES = "patches";
        string GML_POLYGON_PATCH = "PolygonPatch";
        string GML_EXTERIOR = "exterior";
        string GML_LINEAR_RING = "LinearRing";
        string GML_POS_LIST = "posList";
        string GML_INSPIRED_ID = "inspireId";
        string GML_IDENTIFIER = "Identifier";
        string GML_LOCAL_ID = "localId";
        string GML_NAMESPACE = "namespace";
        string GML_LABEL = "label";        
        string GML_NATIONAL_CADASTRAL_REFERENCE = "nationalCadastralReference";

        /// <summary>
        /// Attribute names: those with an xmlns: prefix become namespace declarations on the root,
        /// and the rest are passed either bare or with a prefix and namespace URI at each use.
        /// </summary>
        string GML_ATTR_GML = "xmlns:gml";
        string GML_ATTR_GMD = "xmlns:gmd";
        string GML_ATTR_OGC = "xmlns:ogc";
        string GML_ATTR_XLINK = "xmlns:xlink";
        string GML_ATTR_CP = "xmlns:cp";
        string GML_ATTR_BASE = "xmlns:base";
        string GML_ATTR_XSI = "xmlns:xsi";
        string GML_ATTR_SCHEMALOCATION = "schemaLocation";
        string GML_ATTR_ID = "id";
        string GML_ATTR_UOM = "uom";
        string GML_ATTR_NIL = "nil";
        string GML_ATTR_NIL_REASON = "nilReason";
        string GML_ATTR_SRS_NAME = "srsName";
        string GML_ATTR_SRS_DIMENSION = "srsDimension";

        public bool Export (TExternal_SurveyDrawingParcelsCount SurveyDrawingParcelsCountProc, TExternal_GetSurveyDrawingParcel GetSurveyDrawingParcelProc)
        {
            bool bSucc = false;

            m_exportSurveyDrawingParcelsCountProc = SurveyDrawingParcelsCountProc;
            m_exportGetSurveyDrawingParcelProc = GetSurveyDrawingParcelProc;

            try 
            {             
                // Any exception from building or saving the document lands in the catch below, so
                // callers see failure only as a false return plus the toast.
                Export();

                bSucc = true;
            } 
            catch (Exception ex) 
            {
                bSucc = false;
                // The toast shows the method label, Common.CRCR as a separator and the exception
                // message, and it needs the Context given to the constructor.
                MIRITIA.Core.Toast.MakeText(m_context, "TExportGML - Export" + Common.CRCR + ex.Message, ToastLength.Long).Show();
            } 
            finally
            {
                // Runs after both success and failure, so the progress handler always ends at 100.
                if (OnSetProgressBar != null) OnSetProgressBar(100); 
                if (sw != null) sw.Close();
            }
            return bSucc;
        }

        /// <summary>
        /// Each parcel goes under its own featureMember element.
        /// </summary>
        void Export()
        {
            // Both delegates are required; with either one missing, no document is built and no
            // file is written.
            if (m_exportSurveyDrawingParcelsCountProc != null && m_exportGetSurveyDrawingParcelProc != null)
            {
                XmlDocument xmlDoc = new XmlDocument();
     
                //creación del encabezado
                XmlDeclaration xmlDeclaration = xmlDoc.CreateXmlDeclaration("1.0", Encoding.UTF8.WebName, null);
                xmlDoc.AppendChild(xmlDeclaration);

                //ELEMENTO RAIZ
                //FeatureCollection
                XmlElement nodeFeatureCollection = xmlDoc.CreateElement("gml", GML_FEATURE_COLLECTION, NAMESPACE_GML);
                // FeatureCollection is the document element, and every featureMember is appended
                // directly under it.
                xmlDoc.AppendChild(nodeFeatureCollection);

                // Namespace declarations are added as plain xmlns attributes, so each prefix is
                // declared once on the root rather than on the elements that use it.
                XmlAttribute attr = xmlDoc.CreateAttribute(GML_ATTR_GML);
                attr.Value = NAMESPACE_GML;
                nodeFeatureCollection.Attributes.Append(attr);
                attr = xmlDoc.CreateAttribute(GML_ATTR_GMD);
                attr.Value = "http://www.isotc211.org/2005/gmd";
                nodeFeatureCollection.Attributes.Append(attr);
                attr = xmlDoc.CreateAttribute(GML_ATTR_OGC);
                attr.Value = "http://www.opengis.net/ogc";
                nodeFeatureCollection.Attributes.Append(attr);
                attr = xmlDoc.CreateAttribute(GML_ATTR_XLINK);
                attr.Value = "http://www.w3.org/1999/xlink";
                nodeFeatureCollection.Attributes.Append(attr);
                attr = xmlDoc.CreateAttribute(GML_ATTR_CP);
                attr.Value = NAMESPACE_CP;
                nodeFeatureCollection.Attributes.Append(attr);
                attr = xmlDoc.CreateAttribute(GML_ATTR_BASE);
                attr.Value = NAMESPACE_BASE;
                nodeFeatureCollection.Attributes.Append(attr);
                attr = xmlDoc.CreateAttribute(GML_ATTR_XSI);
                attr.Value = NAMESPACE_XSI;
                nodeFeatureCollection.Attributes.Append(attr);
                // schemaLocation pairs the cadastral parcel namespace with its XSD location,
                // separated by a space as the xsi attribute format requires.
                attr = xmlDoc.CreateAttribute("xsi", GML_ATTR_SCHEMALOCATION, NAMESPACE_XSI);
                attr.Value = "urn:x-inspire:specification:gmlas:CadastralParcels:3.0 http://inspire.ec.europa.eu/schemas/cp/3.0/CadastralParcels.xsd"; 
                nodeFeatureCollection.Attributes.Append(attr);
                attr = xmlDoc.CreateAttribute("gml", GML_ATTR_ID, NAMESPACE_GML);
                attr.Value = "";  
                nodeFeatureCollection.Attributes.Append(attr);

                //featureMember
                XmlElement nodeFeatureMember = xmlDoc.CreateElement("gml", GML_FEATURE_MEMBER, NAMESPACE_GML);
                nodeFeatureCollection.AppendChild(nodeFeatureMember);

                // The count is read once and indexes 0 to count-1 are fetched; a zero or negative
                // count goes straight to saving.
                int iParcelCount = m_exportSurveyDrawingParcelsCountProc();
                if(iParcelCount > 0)
                {
                    //Variables comunes a las parcelas
                    List<XYZPoint> pPoints;
                    string sLocalId;
                    double dArea;
                    bool bBorder;

                    for (int i = 0; i < iParcelCount; i++)
                    {
                        // When the getter returns false, that index is skipped and no element is
                        // written, so the file can hold fewer parcels than the count.
                        if(m_exportGetSurveyDrawingParcelProc(i, out pPoints, out sLocalId, out dArea, out bBorder))
                        {
                            //cadastralParcel
                            XmlElement nodeCadastralParcel = xmlDoc.CreateElement("cp", GML_CADASTRAL_PARCEL, NAMESPACE_CP);
                            // HasChildNodes is false only for the initial featureMember before its
                            // first parcel, so every later parcel gets a fresh featureMember
                            // appended to the root.
                            if (nodeFeatureMember.HasChildNodes)
                            {
                                nodeFeatureMember = xmlDoc.CreateElement("gml", GML_FEATURE_MEMBER, NAMESPACE_GML);
                                nodeFeatureCollection.AppendChild(nodeFeatureMember);
                            }
                            nodeFeatureMember.AppendChild(nodeCadastralParcel);

                            // The parcel's gml:id is the raw local id. The same id becomes the
                            // suffix of the MultiSurface and Surface ids below, so those ids
                            // differ between parcels only when the local ids do.
                            attr = xmlDoc.CreateAttribute("gml", GML_ATTR_ID, NAMESPACE_GML);
                            attr.Value = sLocalId;  
                            nodeCadastralParcel.Attributes.Append(attr);

                            //areaValue
                            XmlElement nodeAreaValue = xmlDoc.CreateElement("cp", GML_AREA_VALUE, NAMESPACE_CP);
                            nodeCadastralParcel.AppendChild(nodeAreaValue);
                            // The area is rounded with Math.Round's default to-even rule, so 120.5
                            // becomes 120 and 121.5 becomes 122. It is written as a whole number
                            // in square metres, as the uom attribute states.
                            nodeAreaValue.InnerText = System.Convert.ToString(Math.Round(dArea));
                            attr = xmlDoc.CreateAttribute(GML_ATTR_UOM);
                            attr.Value = "m2"; 
                            nodeAreaValue.Attributes.Append(attr);

                            //beginLifespanVersion
                            XmlElement nodeBeginLifeSpan = xmlDoc.CreateElement("cp", GML_BEGIN_LIFE_SPAN, NAMESPACE_CP);
                            // The lifespan element is left empty and marked xsi:nil with an
                            // unpopulated nilReason instead of carrying a value.
                            nodeBeginLifeSpan.InnerText = "";
                            nodeCadastralParcel.AppendChild(nodeBeginLifeSpan);
                            attr = xmlDoc.CreateAttribute("xsi", GML_ATTR_NIL, NAMESPACE_XSI);
                            attr.Value = "true";
                            nodeBeginLifeSpan.Attributes.Append(attr);
                            attr = xmlDoc.CreateAttribute(GML_ATTR_NIL_REASON);
                            attr.Value = "other:unpopulated";
                            nodeBeginLifeSpan.Attributes.Append(attr);

                            //geometry
                            XmlElement nodeGeometry = xmlDoc.CreateElement("cp", GML_GEOMETRY, NAMESPACE_CP);
                            nodeCadastralParcel.AppendChild(nodeGeometry);
                            //MultiSurface
                            XmlElement nodeMultiSurface = xmlDoc.CreateElement("gml", GML_MULTI_SURFACE, NAMESPACE_GML);
                            nodeGeometry.AppendChild(nodeMultiSurface);
                            attr = xmlDoc.CreateAttribute("gml", GML_ATTR_ID, NAMESPACE_GML);
                            attr.Value = "MultiSurface_" + sLocalId;  
                            nodeMultiSurface.Attributes.Append(attr);
                            // MultiSurface and Surface carry the same srsName, and the posList
                            // coordinates are written in that reference system.
                            attr = xmlDoc.CreateAttribute(GML_ATTR_SRS_NAME);
                            attr.Value = "urn:ogc:def:crs:EPSG::25830";
                            nodeMultiSurface.Attributes.Append(attr);
                            //surfaceMember
                            XmlElement nodeSurfaceMember = xmlDoc.CreateElement("gml", GML_SURFACE_MEMBER, NAMESPACE_GML);
                            nodeMultiSurface.AppendChild(nodeSurfaceMember);
                            //Surface
                            XmlElement nodeSurface = xmlDoc.CreateElement("gml", GML_SURFACE, NAMESPACE_GML);
                            nodeSurfaceMember.AppendChild(nodeSurface);
                            attr = xmlDoc.CreateAttribute("gml", GML_ATTR_ID, NAMESPACE_GML);
                            attr.Value = "Surface_" + sLocalId;  
                            nodeSurface.Attributes.Append(attr);
                            attr = xmlDoc.CreateAttribute(GML_ATTR_SRS_NAME);
                            attr.Value = "urn:ogc:def:crs:EPSG::25830";
                            nodeSurface.Attributes.Append(attr);
                            //patches
                            XmlElement nodePatches = xmlDoc.CreateElement("gml", GML_PATCHES, NAMESPACE_GML);
                            nodeSurface.AppendChild(nodePatches);
                            //PolygonPatch
                            XmlElement nodePolygonPatch = xmlDoc.CreateElement("gml", GML_POLYGON_PATCH, NAMESPACE_GML);
                            nodePatches.AppendChild(nodePolygonPatch);
                            //exterior
                            XmlElement nodeExterior = xmlDoc.CreateElement("gml", GML_EXTERIOR, NAMESPACE_GML);
                            nodePolygonPatch.AppendChild(nodeExterior);                            
                            //LinearRing
                            XmlElement nodeLinearRing = xmlDoc.CreateElement("gml", GML_LINEAR_RING, NAMESPACE_GML);
                            nodeExterior.AppendChild(nodeLinearRing);
                            //posList
                            XmlElement nodePosList = xmlDoc.CreateElement("gml", GML_POS_LIST, NAMESPACE_GML);
                            // The text starts empty, and each point adds a leading space before
                            // its pair, so the TrimStart below removes only that first space.
                            nodePosList.InnerText = ""; 

                            //Añadimos un nodo por cada punto de la parcela
                            foreach (XYZPoint pPoint in pPoints)
                            {
                                // Each point contributes Y then X, two decimals each, formatted
                                // with Common.nfs.nfi. For example, two points give four numbers
                                // in the order Y1 X1 Y2 X2. Points are written in the order the
                                // getter returns them, with none added or dropped.
                                nodePosList.InnerText = nodePosList.InnerText + " " + pPoint.Y.ToString("F2", Common.nfs.nfi) + " " + pPoint.X.ToString("F2", Common.nfs.nfi);;
                            }

                            nodePosList.InnerText = nodePosList.InnerText.TrimStart();
                            attr = xmlDoc.CreateAttribute(GML_ATTR_SRS_DIMENSION);
                            // A dimension of 2 matches the two numbers written per point, since Z
                            // is never included.
                            attr.Value = "2"; 
                            nodePosList.Attributes.Append(attr);
                            
                            // posList is attached only after its text is complete, and it is the
                            // only child of the LinearRing.
                            nodeLinearRing.AppendChild(nodePosList);

                            //inspireId
                            XmlElement nodeInspireId = xmlDoc.CreateElement("cp", GML_INSPIRED_ID, NAMESPACE_CP);
                            nodeCadastralParcel.AppendChild(nodeInspireId);
                            //Identifier
                            XmlElement nodeIdentifier = xmlDoc.CreateElement("base", GML_IDENTIFIER, NAMESPACE_BASE);
                            nodeInspireId.AppendChild(nodeIdentifier);
                            //localId
                            XmlElement nodeLocalId = xmlDoc.CreateElement("base", GML_LOCAL_ID, NAMESPACE_BASE);

                            string sLocalIdAux = "";
                            // The local id is split on '.'. With exactly four parts, as in
                            // "A.B.C.123", localId gets "123" and namespace gets "A.B.C". With any
                            // other count, as in "A.B.123", localId is left empty and namespace
                            // gets the whole id.
                            List<string> lCases = sLocalId.Split('.').ToList();
                            if (lCases.Count == 4)
                            {
                                sLocalIdAux = lCases[3];
                            }
                            nodeLocalId.InnerText = sLocalIdAux; 
                            nodeIdentifier.AppendChild(nodeLocalId);
                            //namespace
                            XmlElement nodeNamespace = xmlDoc.CreateElement("base", GML_NAMESPACE, NAMESPACE_BASE);

                            // sLocalIdAux is reused here: it is reset to the full id, so that
                            // value stays as the namespace when the id does not have four parts.
                            sLocalIdAux = sLocalId;
                            if (lCases.Count == 4)
                            {
                                sLocalIdAux = lCases[0] + "." + lCases[1] + "." + lCases[2];
                            }
                            nodeNamespace.InnerText = sLocalIdAux;
                            nodeIdentifier.AppendChild(nodeNamespace);

                            //label
                            XmlElement nodeLabel = xmlDoc.CreateElement("cp", GML_LABEL, NAMESPACE_CP);
                            // label and nationalCadastralReference are appended with no content
                            // after inspireId. The child order of each parcel is therefore
                            // areaValue, beginLifespanVersion, geometry, inspireId, label,
                            // nationalCadastralReference.
                            nodeCadastralParcel.AppendChild(nodeLabel);

                            //nationalCadastralReference
                            XmlElement nodeNatCadastralReference = xmlDoc.CreateElement("cp", GML_NATIONAL_CADASTRAL_REFERENCE, NAMESPACE_CP);
                            nodeCadastralParcel.AppendChild(nodeNatCadastralReference);
                        }
                    }
                }
                
                //Guardamos XMl en el fichero     
                xmlDoc.Save(m_sFileName);
            }
        }
    }
}
