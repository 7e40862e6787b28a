/*
 * Writes waypoints supplied by caller callbacks into a GPX 1.0 XML file at the path given to the
 * constructor. Export builds the gpx root element with its version, creator and namespace
 * attributes, then calls ExportPoints twice: first with the point callback and IsDatum false, then
 * with the datum callback and IsDatum true. Both passes add wpt elements to the same root and add
 * to the same exported count. The file is saved only after both passes finish. Any exception is
 * shown as a Toast and makes Export return false.
 */
using System;
using System.IO;
using System.Xml;
using Android;
using Android.Content;
using MIRITIA;
using MIRITIA.Core;

namespace MIRITIA.ImportExport
{
    // GPX File format reference : http://www.topografix.com/GPX/1/0/gpx.xsd
    public class TGPX
    {
        public const String DEFAULT_EXT = ".gpx";
        /// <summary>
        /// Pairs a label with a pattern three times, covering the lower-case, capitalised and
        /// upper-case spellings of the extension.
        /// </summary>
        public const String DEFAULT_FILTER = "GPX (*.gpx)|*.gpx|GPX (*.gpx)|*.Gpx|GPX (*.gpx)|*.GPX";

        #region Property
        private Android.Content.Context m_context;
        #endregion

        #region public variable
        private String sFileName;

        public event UpdateProgressProc OnSetProgressBar;
        #endregion

        #region Construction
        public TGPX(Android.Content.Context context, String sGPXFile)
        {
            m_context = context;
            sFileName = sGPXFile;
            // Clears any handlers, so subscribers must attach after construction.
            OnSetProgressBar = null;
        }
        #endregion

        #region "Function"
        // export to Topografix GPX
        public Boolean Export(String appName, String appVer, TExternal_PointCount pointCountProc, TExternal_ExportPoint exportPointProc, TExternal_ExportPoint exportDatumProc, 
			out Int32 iExported)
        {
            Boolean bResult = false;

            iExported = 0;
            // If any of the three callbacks is null, Export returns false with iExported at 0, and
            // it writes no file, raises no progress event and shows no Toast.
            if ((pointCountProc != null) && (exportPointProc != null) && (exportDatumProc != null))
            {
                XmlAttribute Att;
                XmlDocument gpxDoc = new XmlDocument();

                try
                {
                    // Creating the XML declaration part 
                    XmlDeclaration xmldecl = gpxDoc.CreateXmlDeclaration("1.0", null, null);

                    gpxDoc.AppendChild(xmldecl);

                    // The Element gpx Holds all the objects 
                    // <gpx xsi:schemaLocation=
                    //      "http://www.topografix.com/GPX/1/0 http://www.topografix.com/GPX/1/0/gpx.xsd 
                    //       http://www.topografix.com/GPX/Private/TopoGrafix/0/1 http://www.topografix.com/GPX/Private/TopoGrafix/0/1/topografix.xsd" 
                    //      version="1.0" 
                    //      creator="XPlanD 1.0" 
                    //      xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" 
                    //      xmlns="http://www.topografix.com/GPX/1/0">
                    XmlElement node_Gpx = gpxDoc.CreateElement("gpx", "http://www.topografix.com/GPX/1/0");

                    // gpx must be the root element for holding all others
                    gpxDoc.AppendChild(node_Gpx);

                    // Add gpx attribute
                    Att = gpxDoc.CreateAttribute("version");
                    Att.Value = "1.0";
                    node_Gpx.Attributes.Append(Att);

                    Att = gpxDoc.CreateAttribute("creator");
                    // Joins name and version with one space, e.g. "App" and "2.1" give "App 2.1".
                    Att.Value = appName + " " + appVer;
                    node_Gpx.Attributes.Append(Att);

                    Att = gpxDoc.CreateAttribute("xmlns:xsi");
                    Att.Value = "http://www.w3.org/2001/XMLSchema-instance";
                    node_Gpx.Attributes.Append(Att);

                    Att = gpxDoc.CreateAttribute("xmlns");
                    Att.Value = "http://www.topografix.com/GPX/1/0";
                    node_Gpx.Attributes.Append(Att);

                    Att = gpxDoc.CreateAttribute("xmlns:topografix");
                    Att.Value = "http://www.topografix.com/GPX/Private/TopoGrafix/0/1";
                    node_Gpx.Attributes.Append(Att);

                    Att = gpxDoc.CreateAttribute("xsi:schemaLocation");
                    Att.Value = "http://www.topografix.com/GPX/1/0 http://www.topografix.com/GPX/1/0/gpx.xsd " +
                                "http://www.topografix.com/GPX/Private/TopoGrafix/0/1 http://www.topografix.com/GPX/Private/TopoGrafix/0/1/topografix.xsd";
                    node_Gpx.Attributes.Append(Att);

                    // Export points (not Datum)
                    ExportPoints(pointCountProc, exportPointProc, false, gpxDoc, ref node_Gpx, ref iExported);

                    // Export Datum
                    ExportPoints(pointCountProc, exportDatumProc, true, gpxDoc, ref node_Gpx, ref iExported);

                    // Save to File
                    gpxDoc.Save(sFileName);
                    // Reached only after Save returns, so a true result means the file was
                    // written.
                    bResult = true;
                }
                catch (System.Exception ex)
                {
                    bResult = false;
                    // The Toast text starts with a fixed prefix, then Common.CRCR, then the
                    // exception message.
                    Toast.MakeText(m_context, "GPX - Export" + Common.CRCR + ex.Message, Android.Widget.ToastLength.Long).Show();
                }
                finally
                {
                    // Runs on both success and failure, so handlers always see 100 once the
                    // callbacks have passed the null check.
                    if (OnSetProgressBar != null)
                        OnSetProgressBar(100);
                }
            }
            return bResult;
        }

        /// <summary>
        /// Asks pointCountProc how many entries of the requested kind exist. It then fetches each
        /// one by index through exportPointProc and appends a wpt element under node_Gpx for every
        /// usable entry. Indices run from last to first, so the file lists them in reverse index
        /// order.
        /// </summary>
        private void ExportPoints(TExternal_PointCount pointCountProc, TExternal_ExportPoint exportPointProc, Boolean IsDatum, XmlDocument doc, ref XmlElement node_Gpx, ref Int32 iExported)
        {
            String pName, pStation, pLocation;
            XYZPoint xyzPoint = new XYZPoint();
            GPSPosition gPos = new GPSPosition();
            Boolean hasError = false, pInUsed = false, hasData = false, bComment = false;
            String sNote = "";
            XmlElement node_wpt;
            XmlElement node;
            XmlAttribute node_Att;
            Int32 iProgress = 0;

            // A count of zero or less skips the loop, and nothing is added.
            Int32 iTotal = pointCountProc(IsDatum);

            for (Int32 i2 = iTotal-1; i2 >= 0; i2--)
            {
                iProgress++;
                // Every field of the current entry comes back through out parameters, overwriting
                // the values from the previous iteration.
                exportPointProc(i2, out pName, out pStation, out pLocation, out xyzPoint, out gPos, out pInUsed, out hasData, out sNote, out bComment, out hasError);

                if (!hasError)
                {
                    // Entries that report an error, have no data or are marked as a comment are
                    // skipped and not counted.
                    if (hasData && !bComment)
                    {
                        iExported++;

                        // Uses the root's namespace URI so that the waypoint and its children sit
                        // in the same namespace as gpx.
                        node_wpt = doc.CreateElement("wpt", node_Gpx.NamespaceURI);

                        //Create lat attribute
                        node_Att = doc.CreateAttribute("lat");
                        // Converts radians to degrees with six decimals, e.g. 0.785398 rad gives
                        // 44.999986.
                        node_Att.Value = (gPos.Latitude * 180 / Math.PI).ToString("F6", Common.nfs.nfi);
                        node_wpt.Attributes.Append(node_Att);

                        //Create lon attribute
                        node_Att = doc.CreateAttribute("lon");
                        node_Att.Value = (gPos.Longitude * 180 / Math.PI).ToString("F6", Common.nfs.nfi);
                        node_wpt.Attributes.Append(node_Att);

                        //Create elements
                        node = doc.CreateElement("ele", node_Gpx.NamespaceURI);
                        // Height is written without conversion, in whatever unit the callback
                        // supplies.
                        node.InnerText = gPos.Height.ToString("F6", Common.nfs.nfi);
                        node_wpt.AppendChild(node);

                        node = doc.CreateElement("name", node_Gpx.NamespaceURI);
                        node.InnerText = pName;
                        node_wpt.AppendChild(node);

                        // The desc element is added only when station or location is non-empty.
                        // Station wins when both are set, e.g. station "" and location "Hill"
                        // gives desc "Hill".
                        if ((pStation.Length > 0) || (pLocation.Length > 0))
                        {
                            node = doc.CreateElement("desc", node_Gpx.NamespaceURI);
                            if (pStation.Length > 0)
                                node.InnerText = pStation;
                            else if (pLocation.Length > 0)
                                node.InnerText = pLocation;
                            node_wpt.AppendChild(node);
                        }

                        // The waypoint is attached to the root only after all its attributes and
                        // children are built.
                        node_Gpx.AppendChild(node_wpt);
                    }
                }
            }
        }

        #endregion
    }
}
