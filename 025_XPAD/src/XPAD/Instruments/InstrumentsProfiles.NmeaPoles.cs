/*
 * Reads and writes instrument settings held in XML files under AppStorageDirectory, and formats an
 * SBAS value for display. The files are NTRIP mount point lists per server, NMEA output settings
 * and pole types. Each load or save method acts only when its file already exists. It loads the
 * whole document, reads or edits nodes in memory and, for saves, writes the document back. Any
 * exception is swallowed, so a failure before the save leaves the file as it was. Loaders fill
 * caller-supplied objects. SavePoleList also removes matched entries from the caller's list.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;
using MIRITIA.Core;
using System.Collections.Generic;

namespace XPAD.Instruments
{    
    public partial class InstrumentsProfiles
    {
        /// <summary>
        /// Replaces the mount point list under the node FindServerNode returns for sNTRIPServer
        /// with the entries of lst. If no server node is found, the document is still saved,
        /// rewriting the file with its content unchanged.
        /// </summary>
        public static void SaveMountpointsList(string sNTRIPServer, List<Mountpoint> lst)
        {
            string sPath = AppStorageDirectory;
            if (File.Exists(sPath + Common.NTRIPMOUNTPOINTSXMLFILE))
            {
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(sPath + Common.NTRIPMOUNTPOINTSXMLFILE);

                    //NTRIP SERVER
                    XmlElement elemNTRIPServer = (XmlElement)FindServerNode(doc, sNTRIPServer);
                    if (elemNTRIPServer != null)
                    {
                        XmlAttribute attrib;

                        //list
                        XmlNodeList elemListList = elemNTRIPServer.GetElementsByTagName(Common.NTRIPMOUNTPOINTSXMLFILE_LIST);
                        XmlNode elemList;
                        if (elemListList != null && elemListList.Count > 0)
                        {
                            // GetElementsByTagName also matches list elements at any depth below
                            // the server node. Every match after the first is emptied by
                            // RemoveAll, which drops both its children and its attributes, but the
                            // element itself stays in the document.
                            for (int j = 1; j < elemListList.Count; j++)
                            {
                                elemList = elemListList.Item(j);
                                elemList.RemoveAll();
                            }
                            elemList = elemListList.Item(0);
                            // The first list is cleared child by child rather than with RemoveAll,
                            // so its own attributes survive and only its old mount points go.
                            while (elemList.HasChildNodes)
                                elemList.RemoveChild(elemList.FirstChild);
                        }
                        else
                        {
                            // A server node without any list gets a fresh empty one, so the loop
                            // below always has a parent to append to.
                            elemList = doc.CreateElement(Common.NTRIPMOUNTPOINTSXMLFILE_LIST);
                            elemNTRIPServer.AppendChild(elemList);
                        }

                        // Each mount point is appended to the kept list, whose old entries were removed.
                        if (elemList != null)
                        {
                            XmlElement n;
                            // Each mount point becomes one element with five attributes, in the
                            // order of lst; an empty lst leaves the kept list empty.
                            foreach (Mountpoint mp in lst)
                            {
                                n = doc.CreateElement(Common.NTRIPMOUNTPOINTSXMLFILE_MOUNTPOINT);
                                attrib = doc.CreateAttribute("name");
                                attrib.Value = mp.Name;
                                n.Attributes.Append(attrib);

                                attrib = doc.CreateAttribute("format");
                                attrib.Value = mp.DataFormat;
                                n.Attributes.Append(attrib);

                                attrib = doc.CreateAttribute("navSystem");
                                attrib.Value = mp.NavSystem;
                                n.Attributes.Append(attrib);

                                attrib = doc.CreateAttribute("carrier");
                                attrib.Value = mp.Carrier;
                                n.Attributes.Append(attrib);
                                attrib = doc.CreateAttribute("solution");
                                attrib.Value = mp.Solution;
                                n.Attributes.Append(attrib);

                                elemList.AppendChild(n);
                            }
                        }



                    }

                    // Saving sits inside the try, so a failed load or edit skips it and the file
                    // keeps its old content.
                    doc.Save(sPath + Common.NTRIPMOUNTPOINTSXMLFILE);
                }
                catch (Exception)
                {

                }
            }
        }


        /// <summary>
        /// The out value is always a fresh TNMEAOutput, so on a false return the caller still gets
        /// an object holding only its default values.
        /// </summary>
        public static bool LoadNMEAOutput(out TNMEAOutput nmeaoutput)
        {
            bool bRes=false;

            nmeaoutput = new TNMEAOutput();

            string sPath = AppStorageDirectory;
            if (File.Exists(sPath + Common.NMEAOUTPUTXMLFILE))
            {
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(sPath + Common.NMEAOUTPUTXMLFILE);

                    XmlNodeList elemList = doc.GetElementsByTagName(Common.NMEAOUTPUTXMLFILE_NMEAOUTPUTPATH);
                    // Exactly one output element is required. With none or with two or more,
                    // nothing is read and the method returns false.
                    if (elemList != null && elemList.Count == 1)
                    {

                        XmlNode elem = elemList.Item(0);
                        XmlNode attr;
                        attr = elem.Attributes.GetNamedItem("Port");
                        // Each attribute is optional; a missing one leaves the default from the
                        // constructor. The int result is cast to short, which in the default
                        // unchecked context wraps large values, for example 40000 becomes -25536.
                        if (attr != null)
                            nmeaoutput.Port = (short)Common.StringToInt(attr.Value);
                        attr = elem.Attributes.GetNamedItem("BaudRate");
                        if (attr != null)
                            nmeaoutput.BaudRate = Common.StringToInt(attr.Value);
                        attr = elem.Attributes.GetNamedItem("GGA");
                        if (attr != null)
                            nmeaoutput.GGA = (short)Common.StringToInt(attr.Value);
                        attr = elem.Attributes.GetNamedItem("GLL");
                        if (attr != null)
                            nmeaoutput.GLL = (short)Common.StringToInt(attr.Value);
                        attr = elem.Attributes.GetNamedItem("GSA");
                        if (attr != null)
                            nmeaoutput.GSA = (short)Common.StringToInt(attr.Value);
                        attr = elem.Attributes.GetNamedItem("GSV");
                        if (attr != null)
                            nmeaoutput.GSV = (short)Common.StringToInt(attr.Value);
                        attr = elem.Attributes.GetNamedItem("GST");
                        if (attr != null)
                            nmeaoutput.GST = (short)Common.StringToInt(attr.Value);
                        attr = elem.Attributes.GetNamedItem("RMC");
                        if (attr != null)
                            nmeaoutput.RMC = (short)Common.StringToInt(attr.Value);
                        attr = elem.Attributes.GetNamedItem("ZDA");
                        if (attr != null)
                            nmeaoutput.ZDA = (short)Common.StringToInt(attr.Value);

                        // Success is reported once the single element is found, even if it carried
                        // none of the attributes.
                        bRes = true;

                    }
                }
                catch (Exception)
                {

                }
            }


            return bRes;
        }

        /// <summary>
        /// Writes the given settings as a new section. Nothing is written if the file does not
        /// exist yet.
        /// </summary>
        public static void SaveNMEAOutput(TNMEAOutput nmeaoutput)
        {
            string sPath = AppStorageDirectory;
            if (File.Exists(sPath + Common.NMEAOUTPUTXMLFILE))
            {
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(sPath + Common.NMEAOUTPUTXMLFILE);

                    XmlNode elem;
                    XmlNodeList elemList = doc.GetElementsByTagName(Common.NMEAOUTPUTXMLFILE_SECTIONPATH);
                    if (elemList != null)
                    {
                        // Every existing section is emptied. A new section holding the current
                        // values is then appended, so the file keeps a single output element.
                        if (elemList.Count > 0)
                        {
                            elem = elemList.Item(0);
                            for (int i = 0; i < elemList.Count; i++)
                            {
                                elem = elemList.Item(i);
                                elem.RemoveAll();
                            }
                        }
                    }
                    // The new section is built completely in memory before being attached, so an
                    // exception while building it leaves the document unsaved.
                    elem = doc.CreateElement(Common.NMEAOUTPUTXMLFILE_SECTIONPATH);
                    XmlNode n1 = doc.CreateElement(Common.NMEAOUTPUTXMLFILE_NMEAOUTPUTPATH);
                    XmlAttribute attr;

                    attr = doc.CreateAttribute("Port");
                    attr.Value = nmeaoutput.Port.ToString();
                    n1.Attributes.Append(attr);
                    attr = doc.CreateAttribute("BaudRate");
                    attr.Value = nmeaoutput.BaudRate.ToString();
                    n1.Attributes.Append(attr);
                    attr = doc.CreateAttribute("GGA");
                    attr.Value = nmeaoutput.GGA.ToString();
                    n1.Attributes.Append(attr);
                    attr = doc.CreateAttribute("GLL");
                    attr.Value = nmeaoutput.GLL.ToString();
                    n1.Attributes.Append(attr);
                    attr = doc.CreateAttribute("GSA");
                    attr.Value = nmeaoutput.GSA.ToString();
                    n1.Attributes.Append(attr);
                    attr = doc.CreateAttribute("GSV");
                    attr.Value = nmeaoutput.GSV.ToString();
                    n1.Attributes.Append(attr);
                    attr = doc.CreateAttribute("GST");
                    attr.Value = nmeaoutput.GST.ToString();
                    n1.Attributes.Append(attr);
                    attr = doc.CreateAttribute("RMC");
                    attr.Value = nmeaoutput.RMC.ToString();
                    n1.Attributes.Append(attr);
                    attr = doc.CreateAttribute("ZDA");
                    attr.Value = nmeaoutput.ZDA.ToString();
                    n1.Attributes.Append(attr);

                    n1 = elem.AppendChild(n1);
                    // The section is appended to the document's second top-level node, for example
                    // the root element that follows an XML declaration. If there is no such node,
                    // the call throws, the catch swallows it and nothing is saved.
                    doc.ChildNodes[1].AppendChild(elem);

                    doc.Save(sPath + Common.NMEAOUTPUTXMLFILE);
                }
                catch (Exception)
                {

                }
            }
        }

        /// <summary>
        /// Appends one TPoleSettings per pole element to lst without clearing it first. Duplicate
        /// names are kept as separate entries. If an exception occurs midway, the poles read before
        /// it stay in lst.
        /// </summary>
        public static void LoadPoleList(ArrayList lst)
        {
            string sPath = AppStorageDirectory;
            if (File.Exists(sPath + Common.POLETYPESXMLFILE))
            {
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(sPath + Common.POLETYPESXMLFILE);

                    XmlNodeList elemList = doc.GetElementsByTagName(Common.POLETYPESXMLFILE_POLEPATH);
                    if (elemList != null)
                    {
                        XmlNode elem;
                        TPoleSettings p;
                        XmlNode attr;
                        for (int j = 0; j < elemList.Count; j++)
                        {
                            elem = elemList.Item(j);
                            p = new TPoleSettings();
                        
                            // Any missing attribute leaves that property at the TPoleSettings
                            // default instead of failing the whole pole.
                            attr = elem.Attributes.GetNamedItem("Name");
                            if (attr != null)
                                p.Name = attr.Value;

                            attr = elem.Attributes.GetNamedItem("PoleLength");
                            if (attr != null)
                                p.PoleLength = Common.StringToDouble(attr.Value);

                            attr = elem.Attributes.GetNamedItem("NReflector");
                            if (attr != null)
                                p.NReflector = Common.StringToInt(attr.Value);

                            attr = elem.Attributes.GetNamedItem("ReflectorDist");
                            if (attr != null)
                                p.ReflectorDist = Common.StringToDouble(attr.Value);

                            attr = elem.Attributes.GetNamedItem("CalcTolerance");
                            if (attr != null)
                                p.CalcTolerance = Common.StringToDouble(attr.Value);

                            lst.Add(p);
                        }

                    }
                }
                catch (Exception)
                {
                }
            }
        }
        /// <summary>
        /// Merges lst into the file by pole name. Existing elements with a matching name are
        /// updated, elements with no match are deleted, and the remaining poles are appended.
        /// Matched entries are removed from the caller's lst, so afterwards it holds only the poles
        /// that were added as new elements.
        /// </summary>
        public static void SavePoleList(ArrayList lst)
        {
            string sPath = AppStorageDirectory;
            if (File.Exists(sPath + Common.POLETYPESXMLFILE))
            {
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.Load(sPath + Common.POLETYPESXMLFILE);

                    XmlNode elem;
                    XmlNodeList elemList = doc.GetElementsByTagName(Common.POLETYPESXMLFILE_POLESPATH);
                    if (elemList != null)
                    {
                        // A file without the poles container gets one appended to the document's
                        // second top-level node, so elemList.Item(0) below is not null.
                        if (elemList.Count <= 0)
                        {
                            XmlElement l = doc.CreateElement(Common.POLETYPESXMLFILE_POLESPATH);
                            XmlNode n = doc.ChildNodes[1].AppendChild(l);
                        }
                    }
                    elemList = doc.GetElementsByTagName(Common.POLETYPESXMLFILE_POLESPATH);
                    elem = elemList.Item(0);
                    XmlElement el;
                    string sAssociation;
                    XmlAttribute attr;
                    TPoleSettings p,pAss;
                    int i = 0;
                    // The index moves on only when an element is kept; after a removal the next
                    // child shifts into position i. Example: children A, B, C with lst holding A
                    // and C: A is updated (i=1), B is removed so C becomes child 1, C is updated
                    // (i=2), and the loop ends with two children.
                    while (i < elem.ChildNodes.Count)
                    {
                        // Every child must be an element with a Name attribute. A comment node or
                        // a missing Name throws, and the catch then skips the save.
                        el = (XmlElement)elem.ChildNodes[i];
                        sAssociation = el.Attributes.GetNamedItem("Name").Value;
                        pAss = null;
                        // Only the first pole with the same name is taken and removed from lst. A
                        // second element with that name then finds no match and is deleted, while
                        // a second pole with that name stays in lst and is appended as new.
                        for (int j = 0; j < lst.Count; j++)
                        {
                            p = (TPoleSettings)lst[j];
                            if (p.Name == sAssociation)
                            {
                                pAss = p;
                                lst.Remove(p);
                                break;
                            }
                        }
                        if (pAss != null)
                        {
                            // Attributes are updated by position, so they must appear in the order
                            // Name, PoleLength, NReflector, ReflectorDist, CalcTolerance, which is
                            // the order used when new elements are created below.
                            el.Attributes[1].Value = pAss.PoleLength.ToString(Common.nfs.nfi);
                            el.Attributes[2].Value = pAss.NReflector.ToString();
                            el.Attributes[3].Value = pAss.ReflectorDist.ToString(Common.nfs.nfi);
                            // Elements with only four attributes get CalcTolerance appended
                            // instead of failing on index 4.
                            if (el.Attributes.Count > 4)
                            {
                                el.Attributes[4].Value = pAss.CalcTolerance.ToString(Common.nfs.nfi);
                            }
                            else
                            {
                                attr = doc.CreateAttribute("CalcTolerance");
                                attr.Value = pAss.CalcTolerance.ToString(Common.nfs.nfi);
                                el.Attributes.Append(attr);
                            }
                            i++;
                        }
                        else
                        {
                            elem.RemoveChild(el);
                        }

                    }
                    // Whatever is still in lst had no element in the file, so each one is written
                    // as a new pole element using the same attribute order the update loop relies
                    // on.
                    for (i = 0; i < lst.Count; i++)
                    {
                        p = (TPoleSettings)lst[i];
                        el = doc.CreateElement(Common.POLETYPESXMLFILE_POLEPATH);


                        attr = doc.CreateAttribute("Name");
                        attr.Value = p.Name;
                        el.Attributes.Append(attr);


                        attr = doc.CreateAttribute("PoleLength");
                        attr.Value = p.PoleLength.ToString(Common.nfs.nfi);
                        el.Attributes.Append(attr);

                        attr = doc.CreateAttribute("NReflector");
                        attr.Value = p.NReflector.ToString();
                        el.Attributes.Append(attr);

                        attr = doc.CreateAttribute("ReflectorDist");
                        attr.Value = p.ReflectorDist.ToString(Common.nfs.nfi);
                        el.Attributes.Append(attr);

                        attr = doc.CreateAttribute("CalcTolerance");
                        attr.Value = p.CalcTolerance.ToString(Common.nfs.nfi);
                        el.Attributes.Append(attr);

                        elem.AppendChild(el);
                    }

                    doc.Save(sPath + Common.POLETYPESXMLFILE);
                }
                catch (Exception)
                {
                }
            }
        }


        /// <summary>
        /// Convenience overload that discards the flag telling whether a text message replaced the
        /// number.
        /// </summary>
        public static string GetSBASValue(InstrumentProfileGPS profile, short SBASValue, GPSFixQuality quality)
        {
            bool bIsNumericValue = false;
            return GetSBASValue(profile, SBASValue, quality, out bIsNumericValue);
        }

        /// <summary>
        /// For the two Zenith instrument IDs working without an RTK device and with SBAS enabled, a
        /// value of 0 is replaced by a localized search message and the out flag is set true.
        /// Example: SBASValue 0 with quality SearchingSattsLosingLock gives the SEARCHING_LOST_SBAS
        /// text, and any other quality gives SEARCHING_CHECK_SBAS.
        /// </summary>
        public static string GetSBASValue(InstrumentProfileGPS profile, short SBASValue, GPSFixQuality quality, out bool bIsNumericValue)
        {
            bIsNumericValue = false;
            if (profile.IDInstrument == ID_GPS_ZALNOLIX_ZENITH15 || profile.IDInstrument == ID_GPS_ZALNOLIX_ZENITH25)
            {
                if (profile.RTKSettings.RTKDevice == RTKDevice.rtkNone)
                {

                    if (profile.GPSSettings.UseSBAS && SBASValue == 0)
                    {
                        bIsNumericValue = true;
                        if (quality == GPSFixQuality.SearchingSattsLosingLock)
                            return GeodesyLib.StrUtils.LangGet(Common.SEARCHING_LOST_SBAS);
                        else
                            return GeodesyLib.StrUtils.LangGet(Common.SEARCHING_CHECK_SBAS);
                    }
                }
            }

            // Every other case, including any nonzero value such as 5, returns the number as text
            // ("5") and leaves the flag false.
            return SBASValue.ToString();
        }


    }
}
