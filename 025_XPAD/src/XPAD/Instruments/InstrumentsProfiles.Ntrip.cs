/*
 * Loads and saves GSM provider, NTRIP server and mountpoint lists in the XML file
 * InstrumentsProfiles.xml under AppStorageDirectory. The load methods parse matching elements and
 * append the resulting objects to the caller's list. The save methods do nothing unless the file
 * already exists; they load it, rewrite one section in memory and save it back to the same path.
 * Every public method catches and ignores all exceptions, so a failure partway through simply ends
 * the call, leaving whatever was already added to the list. LoadMountpointsList relies on
 * FindServerNode to pick the NTRIP element whose children it reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Xml;
using MIRITIA.Core;
using MIRITIA.Instruments.GPS;

namespace XPAD.Instruments
{
    public partial class InstrumentsProfiles
    {
        /// <summary>
        /// Appends one GSMProvider for each GSMProvider element found anywhere in the document,
        /// because GetElementsByTagName searches the whole tree. The list is not cleared first, so
        /// calling this twice duplicates entries. Each attribute is optional: a missing one leaves
        /// that property at whatever the new GSMProvider already holds. If the file does not exist,
        /// the list is left untouched.
        /// </summary>
        public static void LoadProvidersList(ArrayList lst)
        {
            String directory = AppStorageDirectory;
            Boolean fileExists = File.Exists(directory + "/InstrumentsProfiles.xml");
            XmlDocument xmlDocument = null;
            XmlNodeList xmlNodeList = null;
            XmlNode xmlNode = null;
            if (fileExists)
            {
                xmlDocument = new XmlDocument();
                try
                {
                    xmlDocument.Load(directory + "/InstrumentsProfiles.xml");
                    // Any exception from here on, such as malformed XML, is swallowed by the catch
                    // below; providers added before the failure stay in lst.
                    xmlNodeList = xmlDocument.GetElementsByTagName("GSMProvider");
                    if (xmlNodeList != null)
                    {
                        GSMProvider gSMProvider;
                        for (Int32 i = 0; i < xmlNodeList.Count; i++)
                        {
                            xmlNode = xmlNodeList.Item(i);
                            gSMProvider = new GSMProvider();
                            XmlNode namedItem = xmlNode.Attributes.GetNamedItem("name");
                            if (namedItem != null)
                            {
                                gSMProvider.Name = namedItem.Value;
                            }
                            namedItem = xmlNode.Attributes.GetNamedItem("apn");
                            if (namedItem != null)
                            {
                                gSMProvider.APN = namedItem.Value;
                            }
                            namedItem = xmlNode.Attributes.GetNamedItem("userId");
                            if (namedItem != null)
                            {
                                gSMProvider.UserID = namedItem.Value;
                            }
                            namedItem = xmlNode.Attributes.GetNamedItem("password");
                            if (namedItem != null)
                            {
                                gSMProvider.Password = namedItem.Value;
                            }
                            namedItem = xmlNode.Attributes.GetNamedItem("PIN");
                            if (namedItem != null)
                            {
                                gSMProvider.PIN = namedItem.Value;
                            }
                            namedItem = xmlNode.Attributes.GetNamedItem("AllowRoaming");
                            if (namedItem != null)
                            {
                                // Only the exact lowercase text "true" yields true, so values like
                                // "True" or "1" load as false; SaveProvidersList writes exactly
                                // "true" or "false".
                                gSMProvider.AllowRoaming = namedItem.Value == "true";
                            }
                            // Entries with an empty name are dropped, so an unnamed element never
                            // reaches the caller.
                            if (gSMProvider.Name.Length > 0)
                            {
                                lst.Add(gSMProvider);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
        /// <summary>
        /// Replaces the whole provider section rather than merging it. Every GSMProviders element
        /// is emptied, and then each provider in lst is written as a new GSMProvider element under
        /// the first GSMProviders element. The list is only read, not modified. If the file is
        /// missing, nothing is written.
        /// </summary>
        public static void SaveProvidersList(ArrayList lst)
        {
            String directory = AppStorageDirectory;
            Boolean fileExists = File.Exists(directory + "/InstrumentsProfiles.xml");
            if (fileExists)
            {
                XmlDocument xmlDocument = new XmlDocument();
                try
                {
                    xmlDocument.Load(directory + "/InstrumentsProfiles.xml");
                    XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("GSMProviders");
                    if (xmlNodeList != null)
                    {
                        XmlNode xmlNode;
                        for (Int32 i = 0; i < xmlNodeList.Count; i++)
                        {
                            xmlNode = xmlNodeList.Item(i);
                            // XmlNode.RemoveAll clears both the child nodes and the attributes of
                            // each GSMProviders element, not only its children.
                            xmlNode.RemoveAll();
                        }
                        // When the document has no GSMProviders element, Item(0) returns null;
                        // with a non-empty list, the first AppendChild below then throws, the
                        // catch swallows it, and Save is never reached.
                        xmlNode = xmlNodeList.Item(0);
                        GSMProvider gSMProvider;
                        for (Int32 i = 0; i < lst.Count; i++)
                        {
                            gSMProvider = (GSMProvider)lst[i];
                            XmlElement xmlElement = xmlDocument.CreateElement("GSMProvider");
                            XmlAttribute xmlAttribute = xmlDocument.CreateAttribute("name");
                            xmlAttribute.Value = gSMProvider.Name;
                            XmlAttribute newAttr = xmlElement.Attributes.Append(xmlAttribute);
                            xmlAttribute = xmlDocument.CreateAttribute("apn");
                            xmlAttribute.Value = gSMProvider.APN;
                            XmlAttribute xmlAttribute2 = xmlElement.Attributes.Append(xmlAttribute);
                            xmlAttribute = xmlDocument.CreateAttribute("userId");
                            xmlAttribute.Value = gSMProvider.UserID;
                            xmlElement.Attributes.Append(xmlAttribute);
                            xmlAttribute = xmlDocument.CreateAttribute("password");
                            xmlAttribute.Value = gSMProvider.Password;
                            XmlAttribute xmlAttribute3 = xmlElement.Attributes.Append(xmlAttribute);
                            xmlAttribute = xmlDocument.CreateAttribute("PIN");
                            xmlAttribute.Value = gSMProvider.PIN;
                            XmlAttribute xmlAttribute4 = xmlElement.Attributes.Append(xmlAttribute);
                            // Six attributes are written in the fixed order name, apn, userId,
                            // password, PIN, AllowRoaming, matching the names LoadProvidersList
                            // looks up.
                            xmlAttribute = xmlDocument.CreateAttribute("AllowRoaming");
                            if (gSMProvider.AllowRoaming)
                            {
                                xmlAttribute.Value = "true";
                            }
                            else
                            {
                                xmlAttribute.Value = "false";
                            }
                            XmlAttribute xmlAttribute5 = xmlElement.Attributes.Append(xmlAttribute);
                            xmlNode.AppendChild(xmlElement);
                        }
                    }
                    // Saving overwrites the file at the same path it was loaded from, so every
                    // other section of the document is kept as loaded.
                    xmlDocument.Save(directory + "/InstrumentsProfiles.xml");
                }
                catch (Exception ex)
                {
                }
            }
        }
        /// <summary>
        /// Follows the same pattern as LoadProvidersList, but over NTRIP elements, which carry ten
        /// optional attributes. The numeric attributes are parsed with Common.StringToInt and cast
        /// to the property types. Entries with an empty name are skipped, and the list is appended
        /// to, not cleared.
        /// </summary>
        public static void LoadNTRIPServersList(ArrayList lst)
        {
            String directory = AppStorageDirectory;
            Boolean fileExists = File.Exists(directory + "/InstrumentsProfiles.xml");
            XmlDocument xmlDocument = null;
            XmlNodeList xmlNodeList = null;
            XmlNode xmlNode = null;
            if (fileExists)
            {
                xmlDocument = new XmlDocument();
                try
                {
                    xmlDocument.Load(directory + "/InstrumentsProfiles.xml");
                    xmlNodeList = xmlDocument.GetElementsByTagName("NTRIP");
                    if (xmlNodeList != null)
                    {
                        NTRIPServer nTRIPServer;
                        for (Int32 i = 0; i < xmlNodeList.Count; i++)
                        {
                            xmlNode = xmlNodeList.Item(i);
                            nTRIPServer = new NTRIPServer();
                            XmlNode namedItem = xmlNode.Attributes.GetNamedItem("name");
                            if (namedItem != null)
                            {
                                nTRIPServer.Name = namedItem.Value;
                            }
                            namedItem = xmlNode.Attributes.GetNamedItem("IP");
                            if (namedItem != null)
                            {
                                nTRIPServer.IP = namedItem.Value;
                            }
                            namedItem = xmlNode.Attributes.GetNamedItem("port");
                            if (namedItem != null)
                            {
                                nTRIPServer.Port = namedItem.Value;
                            }
                            namedItem = xmlNode.Attributes.GetNamedItem("userId");
                            if (namedItem != null)
                            {
                                nTRIPServer.UserID = namedItem.Value;
                            }
                            namedItem = xmlNode.Attributes.GetNamedItem("password");
                            if (namedItem != null)
                            {
                                nTRIPServer.Password = namedItem.Value;
                            }
                            namedItem = xmlNode.Attributes.GetNamedItem("networkMode");
                            if (namedItem != null)
                            {
                                // networkMode is stored as the numeric value of the enum; both
                                // save paths write it as ((Int16)NetworkMode).ToString(), so it
                                // round-trips through this cast.
                                nTRIPServer.NetworkMode = (NetworkMode)Common.StringToInt(namedItem.Value);
                            }
                            namedItem = xmlNode.Attributes.GetNamedItem("protocol");
                            if (namedItem != null)
                            {
                                nTRIPServer.Protocol = (short)Common.StringToInt(namedItem.Value);
                            }
                            namedItem = xmlNode.Attributes.GetNamedItem("speed");
                            if (namedItem != null)
                            {
                                nTRIPServer.Speed = (short)Common.StringToInt(namedItem.Value);
                            }
                            namedItem = xmlNode.Attributes.GetNamedItem("connection");
                            if (namedItem != null)
                            {
                                nTRIPServer.Connection = (short)Common.StringToInt(namedItem.Value);
                            }
                            namedItem = xmlNode.Attributes.GetNamedItem("serviceProvider");
                            if (namedItem != null)
                            {
                                nTRIPServer.ServiceProvider = namedItem.Value;
                            }
                            if (nTRIPServer.Name.Length > 0)
                            {
                                lst.Add(nTRIPServer);
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
        /// <summary>
        /// Merges lst into the children of the first NTRIPServers element instead of rebuilding
        /// them. A child whose name matches a server in lst is updated in place, a child with no
        /// match is removed, and any servers left unmatched are appended as new NTRIP elements.
        /// Matched servers are removed from the caller's lst, so after the call the list holds only
        /// the servers that were newly appended.
        /// </summary>
        public static void SaveNTRIPServersList(ArrayList lst)
        {
            String directory = AppStorageDirectory;
            Boolean fileExists = File.Exists(directory + "/InstrumentsProfiles.xml");
            if (fileExists)
            {
                XmlDocument xmlDocument = new XmlDocument();
                try
                {
                    xmlDocument.Load(directory + "/InstrumentsProfiles.xml");
                    XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName("NTRIPServers");
                    if (xmlNodeList != null)
                    {
                        // Only the first NTRIPServers element is processed; any further ones are
                        // left as they are.
                        XmlNode xmlNode = xmlNodeList.Item(0);
                        XmlElement xmlElement;
                        XmlAttribute xmlAttribute;
                        Int32 i = 0;
                        // i advances only when a child is kept. After a removal, the next child
                        // shifts into index i. Example: children A, B, C with lst holding A and C:
                        // A is updated and i becomes 1; B is removed and C moves to index 1; C is
                        // updated and i becomes 2, ending the loop.
                        while (i < xmlNode.ChildNodes.Count)
                        {
                            // Each child is expected to be an element with a name attribute, as
                            // written by the append loop below.
                            xmlElement = (XmlElement)xmlNode.ChildNodes[i];
                            String value = xmlElement.Attributes.GetNamedItem("name").Value;
                            NTRIPServer nTRIPServer = null;
                            // Finds the first list entry with exactly the same, case-sensitive
                            // name. If lst has two servers with one name, only one is consumed
                            // here, and the other is appended later as a separate element.
                            for (Int32 j = 0; j < lst.Count; j++)
                            {
                                NTRIPServer nTRIPServer2 = (NTRIPServer)lst[j];
                                if (nTRIPServer2.Name == value)
                                {
                                    nTRIPServer = nTRIPServer2;
                                    // Removing from lst inside the for loop is harmless only
                                    // because break leaves the loop right away.
                                    lst.Remove(nTRIPServer2);
                                    break;
                                }
                            }
                            if (nTRIPServer != null)
                            {
                                // Attributes are updated by position, not by name, assuming the
                                // order name, IP, port, userId, password written by the append
                                // loop. Index 0 (name) is left alone because it already matched.
                                // An element with fewer than five attributes makes the indexer
                                // return null, which throws here and ends the save without
                                // writing.
                                xmlElement.Attributes[1].Value = nTRIPServer.IP;
                                xmlElement.Attributes[2].Value = nTRIPServer.Port;
                                xmlElement.Attributes[3].Value = nTRIPServer.UserID;
                                xmlElement.Attributes[4].Value = nTRIPServer.Password;
                                // Elements holding only the first five attributes are extended one
                                // attribute at a time, and Count is rechecked before each step.
                                // Example: with 5 attributes, networkMode is appended (Count
                                // becomes 6), then protocol (7), speed (8), connection (9) and
                                // serviceProvider (10). The result has the same ten-attribute
                                // order that new elements get.
                                if (xmlElement.Attributes.Count > 5)
                                {
                                    xmlElement.Attributes[5].Value = ((Int16)nTRIPServer.NetworkMode).ToString();
                                }
                                else
                                {
                                    xmlAttribute = xmlDocument.CreateAttribute("networkMode");
                                    xmlAttribute.Value = ((Int16)nTRIPServer.NetworkMode).ToString();
                                    xmlElement.Attributes.Append(xmlAttribute);
                                }
                                if (xmlElement.Attributes.Count > 6)
                                {
                                    xmlElement.Attributes[6].Value = nTRIPServer.Protocol.ToString();
                                }
                                else
                                {
                                    xmlAttribute = xmlDocument.CreateAttribute("protocol");
                                    xmlAttribute.Value = nTRIPServer.Protocol.ToString();
                                    XmlAttribute newAttr = xmlElement.Attributes.Append(xmlAttribute);
                                }
                                if (xmlElement.Attributes.Count > 7)
                                {
                                    xmlElement.Attributes[7].Value = nTRIPServer.Speed.ToString();
                                }
                                else
                                {
                                    xmlAttribute = xmlDocument.CreateAttribute("speed");
                                    xmlAttribute.Value = nTRIPServer.Speed.ToString();
                                    XmlAttribute newAttr = xmlElement.Attributes.Append(xmlAttribute);
                                }
                                if (xmlElement.Attributes.Count > 8)
                                {
                                    xmlElement.Attributes[8].Value = nTRIPServer.Connection.ToString();
                                }
                                else
                                {
                                    xmlAttribute = xmlDocument.CreateAttribute("connection");
                                    xmlAttribute.Value = nTRIPServer.Connection.ToString();
                                    XmlAttribute newAttr = xmlElement.Attributes.Append(xmlAttribute);
                                }
                                if (xmlElement.Attributes.Count > 9)
                                {
                                    xmlElement.Attributes[9].Value = nTRIPServer.ServiceProvider;
                                }
                                else
                                {
                                    xmlAttribute = xmlDocument.CreateAttribute("serviceProvider");
                                    xmlAttribute.Value = nTRIPServer.ServiceProvider;
                                    xmlElement.Attributes.Append(xmlAttribute);
                                }
                                i++;
                            }
                            else
                            {
                                // A stored server that no longer appears in lst is deleted from
                                // the file; i stays the same so the shifted next child is
                                // examined.
                                XmlNode newChild = xmlNode.RemoveChild(xmlElement);
                            }
                        }
                        // Whatever remains in lst had no existing element. Each is written with
                        // all ten attributes in the positional order that the update branch above
                        // relies on.
                        for (i = 0; i < lst.Count; i++)
                        {
                            NTRIPServer nTRIPServer = (NTRIPServer)lst[i];
                            xmlElement = xmlDocument.CreateElement("NTRIP");
                            xmlAttribute = xmlDocument.CreateAttribute("name");
                            xmlAttribute.Value = nTRIPServer.Name;
                            XmlAttribute newAttr = xmlElement.Attributes.Append(xmlAttribute);
                            xmlAttribute = xmlDocument.CreateAttribute("IP");
                            xmlAttribute.Value = nTRIPServer.IP;
                            xmlElement.Attributes.Append(xmlAttribute);
                            xmlAttribute = xmlDocument.CreateAttribute("port");
                            xmlAttribute.Value = nTRIPServer.Port;
                            XmlAttribute xmlAttribute2 = xmlElement.Attributes.Append(xmlAttribute);
                            xmlAttribute = xmlDocument.CreateAttribute("userId");
                            xmlAttribute.Value = nTRIPServer.UserID;
                            xmlElement.Attributes.Append(xmlAttribute);
                            xmlAttribute = xmlDocument.CreateAttribute("password");
                            xmlAttribute.Value = nTRIPServer.Password;
                            xmlElement.Attributes.Append(xmlAttribute);
                            xmlAttribute = xmlDocument.CreateAttribute("networkMode");
                            xmlAttribute.Value = ((Int16)nTRIPServer.NetworkMode).ToString();
                            XmlAttribute xmlAttribute3 = xmlElement.Attributes.Append(xmlAttribute);
                            xmlAttribute = xmlDocument.CreateAttribute("protocol");
                            xmlAttribute.Value = nTRIPServer.Protocol.ToString();
                            xmlElement.Attributes.Append(xmlAttribute);
                            xmlAttribute = xmlDocument.CreateAttribute("speed");
                            xmlAttribute.Value = nTRIPServer.Speed.ToString();
                            XmlAttribute newAttr2 = xmlElement.Attributes.Append(xmlAttribute);
                            xmlAttribute = xmlDocument.CreateAttribute("connection");
                            xmlAttribute.Value = nTRIPServer.Connection.ToString();
                            xmlElement.Attributes.Append(xmlAttribute);
                            xmlAttribute = xmlDocument.CreateAttribute("serviceProvider");
                            xmlAttribute.Value = nTRIPServer.ServiceProvider;
                            xmlElement.Attributes.Append(xmlAttribute);
                            XmlNode newChild2 = xmlNode.AppendChild(xmlElement);
                        }
                    }
                    // Written back to the same path, so the merged NTRIP section and all other
                    // sections are saved together.
                    xmlDocument.Save(directory + "/InstrumentsProfiles.xml");
                }
                catch (Exception ex)
                {
                }
            }
        }
        /// <summary>
        /// Searches every NTRIP element in the whole document and returns the first one whose name
        /// attribute equals serverName exactly, or null if none match. An NTRIP element lacking a
        /// name attribute makes namedItem null and throws here; the exception goes to the caller,
        /// which in LoadMountpointsList is caught and ignored.
        /// </summary>
        private static XmlNode FindServerNode(XmlDocument document, String serverName)
        {
            XmlNodeList xmlNodeList = document.GetElementsByTagName("NTRIP");
            XmlNode xmlNode = null;
            XmlNode xmlNode2 = null;
            if (xmlNodeList != null)
            {
                for (Int32 i = 0; i < xmlNodeList.Count; i++)
                {
                    xmlNode = xmlNodeList.Item(i);
                    XmlNode namedItem = xmlNode.Attributes.GetNamedItem("name");
                    if (namedItem.Value == serverName)
                    {
                        xmlNode2 = xmlNode;
                        break;
                    }
                }
            }
            return xmlNode2;
        }
        /// <summary>
        /// Reads the mountpoint list stored under one NTRIP server, chosen by name through
        /// FindServerNode. Each mountpoint element needs all five attributes name, format,
        /// navSystem, carrier and solution. A missing one throws, ending the load with earlier
        /// mountpoints already added. If no server matches, lst is left unchanged. Entries with an
        /// empty name are skipped.
        /// </summary>
        public static void LoadMountpointsList(String sNTRIPServer, List<Mountpoint> lst)
        {
            String directory = AppStorageDirectory;
            Boolean fileExists = File.Exists(directory + "/InstrumentsProfiles.xml");
            XmlDocument xmlDocument = null;
            XmlNode xmlNode = null;
            if (fileExists)
            {
                xmlDocument = new XmlDocument();
                try
                {
                    xmlDocument.Load(directory + "/InstrumentsProfiles.xml");
                    // The cast is needed to call XmlElement.GetElementsByTagName; FindServerNode
                    // only returns nodes taken from GetElementsByTagName, which are elements, or
                    // null.
                    XmlElement xmlElement = (XmlElement)FindServerNode(xmlDocument, sNTRIPServer);
                    if (xmlElement != null)
                    {
                        // Called on the server element rather than the document, so it finds only
                        // descendants of this server, and mountpoints stored under other servers
                        // are not included.
                        XmlNodeList xmlNodeList = xmlElement.GetElementsByTagName("mountpoint");
                        if (xmlNodeList != null)
                        {
                            Mountpoint item;
                            for (Int32 i = 0; i < xmlNodeList.Count; i++)
                            {
                                xmlNode = xmlNodeList.Item(i);
                                item = new Mountpoint();
                                item.Name = xmlNode.Attributes.GetNamedItem("name").Value;
                                item.DataFormat = xmlNode.Attributes.GetNamedItem("format").Value;
                                item.NavSystem = xmlNode.Attributes.GetNamedItem("navSystem").Value;
                                item.Carrier = xmlNode.Attributes.GetNamedItem("carrier").Value;
                                item.Solution = xmlNode.Attributes.GetNamedItem("solution").Value;
                                if (item.Name.Length > 0)
                                {
                                    lst.Add(item);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }
    }
}
