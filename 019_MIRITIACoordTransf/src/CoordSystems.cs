/*
 * Keeps a catalogue of coordinate systems, datums and ellipsoids in two XML documents: a user
 * document that is created with an empty skeleton if absent and saved after every change, and a
 * standard document copied from the app's assets on first use and only read here. The constructor
 * must run first, since it prepares the directories and loads both documents into fields that
 * every other method shares. Loaders walk the elements of both documents and turn their attributes
 * into objects, with angles stored in degrees on disk and held in radians in memory. Coordinate
 * systems are keyed by a "country@name" string, lookups ignore case, and updates delete the user
 * entry and then append a new one.
 */
using Android.Content;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;

using MIRITIA.Core;

namespace MIRITIA.CoordTransf
{
    /// <summary>
    /// Orders coordinate systems by Name so LoadCoordSystems can return a list sorted for display.
    /// </summary>
    public class CoordSystemSortClass : IComparer<CoordSystem>
    {
        /// <summary>
        /// Uses string.CompareTo, a culture-aware comparison, so the ordering follows the device
        /// culture; a null Name on x throws.
        /// </summary>
        int IComparer<CoordSystem>.Compare(CoordSystem x, CoordSystem y)
        {
            return (x.Name.CompareTo(y.Name));
        }
    }

    public class CoordSystems
    {

        /// <summary>
        /// Subfolder, relative to the main path, that holds both the user and the standard XML
        /// files; the trailing slash lets it be joined by plain concatenation.
        /// </summary>
        public const string PATH_COORDSYS = "CoordSystems/";
        public const string DEFAULT_COORDSYSFILE = "CoordSysDefault.xml";

        /// <summary>
        /// Full path of the user file, which is rewritten after every add or delete.
        /// </summary>
        private string sXmlFileUser;
        /// <summary>
        /// Full path of the standard file copied from the app assets.
        /// </summary>
        private string sXmlFileStd;
        /// <summary>
        /// Root folder passed to the constructor; every path is built by appending to it, so it
        /// must end with a separator.
        /// </summary>
        private string m_sMainPath;
        /// <summary>
        /// Editable document; the Add methods rely on its single CoordSystems, Datums and
        /// Ellipsoids container elements.
        /// </summary>
        private XmlDocument xmlCoordSysUser;
        /// <summary>
        /// Read-only catalogue; stays null when its file is missing after the constructor runs.
        /// </summary>
        private XmlDocument xmlCoordSysStd;
        /// <summary>
        /// Android context, needed only to reach the bundled assets in CopyDefaultAsset.
        /// </summary>
        private Context m_context;
        /// <summary>
        /// bUserList is not read in the shown body. For example, a sPath of "/data/app/" gives a
        /// user file at "/data/app/CoordSystems/MyCoordSystems.xml".
        /// </summary>
        public CoordSystems(Context context, bool bUserList, string sPath)
        {
            m_context = context;
            m_sMainPath = sPath;
            sXmlFileUser = m_sMainPath + PATH_COORDSYS + "MyCoordSystems.xml";
            xmlCoordSysUser = new XmlDocument();
            // With no resolver, the parser does not fetch external DTDs or entities named in the
            // file.
            xmlCoordSysUser.XmlResolver = null;
            if (File.Exists(sXmlFileUser))
            {
                // An existing user file is loaded as is; its structure is not checked against the
                // skeleton built below.
                xmlCoordSysUser.Load(sXmlFileUser);
            }
            else //Crear un archivo de usuario
            {
                // The folder must exist before Save can write the new file into it.
                if (!Directory.Exists(sPath + PATH_COORDSYS))
                {
                    Directory.CreateDirectory(sPath + PATH_COORDSYS);
                }

                XmlDeclaration xDeclare = xmlCoordSysUser.CreateXmlDeclaration("1.0", "utf-8", "");
                xmlCoordSysUser.AppendChild(xDeclare);
                // Builds the skeleton Main root with three empty containers: CoordSystems, Datums
                // and Ellipsoids. AddCoordSystem, AddDatum and AddEllipsoid each look for exactly
                // one of these by name, so renaming them here would stop those methods from
                // appending.
                XmlNode eleMain = xmlCoordSysUser.CreateElement("Main");
                xmlCoordSysUser.AppendChild(eleMain);
                XmlNode eleSys = xmlCoordSysUser.CreateElement("CoordSystems");
                eleMain.AppendChild(eleSys);
                eleSys = xmlCoordSysUser.CreateElement("Datums");
                eleMain.AppendChild(eleSys);
                eleSys = xmlCoordSysUser.CreateElement("Ellipsoids");
                eleMain.AppendChild(eleSys);
                // Saved right away, so later runs take the load branch above instead.
                xmlCoordSysUser.Save(sXmlFileUser);
            }

            // A GEOIDS folder is also created under the main path, although nothing in this class
            // reads it.
            if (!Directory.Exists(sPath + "GEOIDS/"))
            {
                Directory.CreateDirectory(sPath + "GEOIDS/");
            }

            // The bundled copy is written only when no standard file exists yet, so an existing
            // file on disk is never replaced here.
            if (!File.Exists(sPath + PATH_COORDSYS + "CoordSystems.xml"))
            {
                //Vamos a copiar el archivo por defecto que tenemos en la aplicación
                CopyDefaultAsset();
            }

            sXmlFileStd = sPath + PATH_COORDSYS + "CoordSystems.xml";
            // Checked again because the copy above may not have produced a file; if it did not,
            // xmlCoordSysStd stays null.
            if (File.Exists(sXmlFileStd))
            {
                xmlCoordSysStd = new XmlDocument();
                xmlCoordSysStd.XmlResolver = null;
                xmlCoordSysStd.Load(sXmlFileStd);
            }
        }

        /// <summary>
        /// Streams the bundled "CoordSystems.xml" asset into the CoordSystems folder, overwriting
        /// any file already there because File.Create truncates. The folder must already exist,
        /// which the constructor guarantees before it calls this.
        /// </summary>
        public void CopyDefaultAsset()
        {
            using (Stream source = m_context.Resources.Assets.Open("CoordSystems.xml"))
            {
                // Path.Combine is given a folder path that already ends in a slash, so it adds no
                // second separator.
                using (FileStream dest = File.Create(Path.Combine(m_sMainPath + CoordSystems.PATH_COORDSYS, "CoordSystems.xml")))
                {
                    source.CopyTo(dest);
                }
            }

        }

        /// <summary>
        /// Returns the distinct country prefixes of all coordinate-system names in both documents,
        /// sorted. A name such as "Spain@UTM 30N" adds "Spain"; a name without '@' adds nothing.
        /// </summary>
        public List<string> LoadCountries()
        {
            int iPos;
            string sName;
            string sCountry;
            List<string> lstRes = new List<string>();
            XmlNodeList nodes;
            XmlDocument xmlDoc;
            // Pass 0 reads the user document and pass 1 the standard one; the same pattern is used
            // by the other loaders and finders.
            for (int j = 0; j <= 1; j++)
            {
                if (j == 0)
                {
                    xmlDoc = xmlCoordSysUser;
                }
                else
                {
                    xmlDoc = xmlCoordSysStd;
                }
                // Matches the tag name exactly, so the "CoordSystems" container element is not
                // included.
                nodes = xmlDoc.GetElementsByTagName("CoordSystem");
                for (int i = 0; i < nodes.Count; i++)
                {
                    // Every CoordSystem element is assumed to have a Name attribute; GetNamedItem
                    // returns null when it is missing, and .Value on that throws.
                    sName = nodes.Item(i).Attributes.GetNamedItem("Name").Value;
                    iPos = sName.IndexOf('@');
                    if (iPos >= 0)
                    {
                        sCountry = sName.Substring(0, iPos);
                        // A linear search keeps the list free of duplicates when the same country
                        // appears in both documents.
                        if (lstRes.IndexOf(sCountry) < 0) //No está la añadimos
                        {
                            lstRes.Add(sCountry);
                        }
                    }

                }
            }
            lstRes.Sort();

            return lstRes;
        }

        /// <summary>
        /// Fills lst with every coordinate system whose prefix before '@' equals sCountry exactly
        /// (case-sensitive), from both documents, and sorts it by Name. The list is cleared first,
        /// so the caller's previous contents are lost.
        /// </summary>
        public void LoadCoordSystems(string sCountry, List<CoordSystem> lst)
        {
            int iPos;
            string sName;
            string sAuxCountry;
            CoordSystem newCS;
            XmlNodeList nodes;
            XmlDocument xmlDoc;
            XmlNode node;

            if (lst == null)
            {
                lst = new List<CoordSystem>();
            }
            lst.Clear();
            for (int j = 0; j <= 1; j++)
            {
                if (j == 0)
                {
                    xmlDoc = xmlCoordSysUser;
                }
                else
                {
                    xmlDoc = xmlCoordSysStd;
                }
                nodes = xmlDoc.GetElementsByTagName("CoordSystem");
                for (int i = 0; i < nodes.Count; i++)
                {
                    // A CoordSystem is built for every element, but only those that match the
                    // country are added to the list.
                    newCS = new CoordSystem(m_sMainPath);
                    node = nodes.Item(i);
                    sName = node.Attributes.GetNamedItem("Name").Value;
                    iPos = sName.IndexOf('@');
                    if (iPos >= 0)
                    {
                        sAuxCountry = sName.Substring(0, iPos);
                        if (sAuxCountry == sCountry)
                        {
                            // Only the part after '@' is kept as Name; for "Spain@UTM 30N" the
                            // stored name is "UTM 30N", and AddCoordSystem joins the country back
                            // on.
                            newCS.Name = sName.Substring(iPos + 1);

                            // Datum, Ellipsoid, Projection, LatOr, LongOr, FalseE, FalseN and
                            // Scale are required; a missing one makes GetNamedItem return null and
                            // .Value throw.
                            newCS.Datum.Name = node.Attributes.GetNamedItem("Datum").Value;
                            newCS.Ellipsoid.Name = node.Attributes.GetNamedItem("Ellipsoid").Value;
                            newCS.ProjectionCodex = node.Attributes.GetNamedItem("Projection").Value;
                            // Angles on disk are in degrees and become radians here; a LatOr of 40
                            // becomes 40 × π / 180 ≈ 0.6981.
                            newCS.Parameters[(int)TCoordSysParams.cspLatOrig] = Common.StringToDouble(node.Attributes.GetNamedItem("LatOr").Value) * Math.PI / 180;
                            newCS.Parameters[(int)TCoordSysParams.cspLongOrig] = Common.StringToDouble(node.Attributes.GetNamedItem("LongOr").Value) * Math.PI / 180;
                            // False easting, false northing and scale are copied without any unit
                            // conversion.
                            newCS.Parameters[(int)TCoordSysParams.cspFalseEasting] = Common.StringToDouble(node.Attributes.GetNamedItem("FalseE").Value);
                            newCS.Parameters[(int)TCoordSysParams.cspFalseNorthing] = Common.StringToDouble(node.Attributes.GetNamedItem("FalseN").Value);
                            newCS.Parameters[(int)TCoordSysParams.cspScale] = Common.StringToDouble(node.Attributes.GetNamedItem("Scale").Value);
                            // The standard parallels are optional; when absent, the parameter
                            // keeps whatever value the new CoordSystem was given.
                            if (node.Attributes.GetNamedItem("SP1") != null)
                                newCS.Parameters[(int)TCoordSysParams.cspStandPar1] = Common.StringToDouble(node.Attributes.GetNamedItem("SP1").Value) * Math.PI / 180;
                            if (node.Attributes.GetNamedItem("SP2") != null)
                                newCS.Parameters[(int)TCoordSysParams.cspStandPar2] = Common.StringToDouble(node.Attributes.GetNamedItem("SP2").Value) * Math.PI / 180;
                            // Entries from pass 0 come from the user document, which is how
                            // callers tell the editable ones apart.
                            newCS.UserDefined = (j == 0);

                            lst.Add(newCS);
                        }
                    }
                }
            }
            IComparer<CoordSystem> comparer = new CoordSystemSortClass();
            lst.Sort(comparer);
        }

        /// <summary>
        /// Appends a CoordSystem element named "country@name" to the user CoordSystems container
        /// and saves the file. It does not check for an existing entry of the same name, so
        /// UpdateCoordSystem deletes one first.
        /// </summary>
        public void AddCoordSystem(string sCountry, CoordSystem system)
        {
            string sSistem;
            XmlNode node;
            XmlAttribute attribute;

            XmlNodeList nodes = xmlCoordSysUser.GetElementsByTagName("CoordSystems");
            // Requires exactly one container; otherwise no node is appended, but the file is still
            // saved below.
            if (nodes.Count == 1)
            {
                // Builds the same "country@name" key that LoadCoordSystems and LoadCountries split
                // on '@'.
                sSistem = sCountry + '@' + system.Name;
                node = xmlCoordSysUser.CreateNode(XmlNodeType.Element, "CoordSystem", "");
                attribute = xmlCoordSysUser.CreateAttribute("Name");
                attribute.Value = sSistem;
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("Projection");
                attribute.Value = system.ProjectionCodex;
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("Datum");
                attribute.Value = system.Datum.Name;
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("Ellipsoid");
                attribute.Value = system.Ellipsoid.Name;
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("LatOr");
                // Radians in memory are written back as degrees; 0.6981 rad becomes about 40. The
                // double is formatted with the current culture's ToString.
                attribute.Value = (system.Parameters[(int)TCoordSysParams.cspLatOrig] * 180 / Math.PI).ToString();
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("LongOr");
                attribute.Value = (system.Parameters[(int)TCoordSysParams.cspLongOrig] * 180 / Math.PI).ToString();
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("FalseN");
                // Distances and scale are written unchanged, matching the way LoadCoordSystems
                // reads them.
                attribute.Value = (system.Parameters[(int)TCoordSysParams.cspFalseNorthing].ToString());
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("FalseE");
                attribute.Value = (system.Parameters[(int)TCoordSysParams.cspFalseEasting].ToString());
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("Scale");
                attribute.Value = (system.Parameters[(int)TCoordSysParams.cspScale].ToString());
                node.Attributes.Append(attribute);

                // SP1 and SP2 are always written, even though the loader treats them as optional.
                attribute = xmlCoordSysUser.CreateAttribute("SP1");
                attribute.Value = (system.Parameters[(int)TCoordSysParams.cspStandPar1] * 180 / Math.PI).ToString();
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("SP2");
                attribute.Value = (system.Parameters[(int)TCoordSysParams.cspStandPar2] * 180 / Math.PI).ToString();
                node.Attributes.Append(attribute);

                nodes.Item(0).AppendChild(node);
            }
            // Saved on every call, whether or not a node was appended.
            xmlCoordSysUser.Save(sXmlFileUser);
        }

        /// <summary>
        /// Replacing works by delete then add, so the updated entry moves to the end of the user
        /// container; the loaders sort, so displayed order is unaffected. If no user entry existed,
        /// this simply adds one.
        /// </summary>
        public void UpdateCoordSystem(string sCountry, CoordSystem sys) 
        {
            DeleteCoordSystem(sCountry, sys.Name);
            AddCoordSystem(sCountry, sys);
        }

        /// <summary>
        /// Removes a user-document coordinate system keyed by "country@name", matched
        /// case-insensitively, and saves the file. It returns false when no user entry matches;
        /// standard entries are never searched or removed.
        /// </summary>
        public bool DeleteCoordSystem(string sCountry, string sName)
        {
            bool bRes;
            XmlNode node;
            // Passing true limits the search to the user document, so the node found always
            // belongs to xmlCoordSysUser.
            FindCoordSystem(sCountry + '@' + sName, true, out node);
            if (node != null)
            {
                XmlNode parent = node.ParentNode;
                parent.RemoveChild(node);
                xmlCoordSysUser.Save(sXmlFileUser);
                bRes = true;
            }
            else
            {
                bRes = false;
            }
            return bRes;
        }

        /// <summary>
        /// Overload for callers that only need to know whether the name exists.
        /// </summary>
        public bool FindCoordSystem(string sName, bool bOnlyUserSystems)
        {
            XmlNode node;
            return (FindCoordSystem(sName, bOnlyUserSystems, out node));

        }

        /// <summary>
        /// Looks up a CoordSystem element by its full "country@name" key, ignoring case, in the
        /// user document and, unless bOnlyUserSystems is set, in the standard one. It returns the
        /// matching node through node and true when one was found.
        /// </summary>
        public bool FindCoordSystem(string sName, bool bOnlyUserSystems, out XmlNode node)
        {
            node = null;
            int iMax;

            if (bOnlyUserSystems)
            {
                iMax = 0;
            }
            else
            {
                iMax = 1;
            }
            XmlNodeList nodes;
            XmlDocument xmlDoc;
            for (int j = 0; j <= iMax; j++)
            {
                string sNodeName;
                if (j == 0)
                {
                    xmlDoc = xmlCoordSysUser;
                }
                else
                {
                    xmlDoc = xmlCoordSysStd;
                }

                // Upper-casing both sides makes the match case-insensitive; "spain@utm 30n" finds
                // "Spain@UTM 30N".
                sName = sName.ToUpper();

                nodes = xmlDoc.GetElementsByTagName("CoordSystem");
                for (int i = 0; i < nodes.Count; i++)
                {
                    sNodeName = nodes.Item(i).Attributes.GetNamedItem("Name").Value.ToUpper();
                    if (sNodeName == sName)
                    {
                        node = nodes.Item(i);
                        // Leaves only the inner loop; the outer loop still moves on to the next
                        // document.
                        break;
                    }
                }
            }
            return (node != null);
        }

        /// <summary>
        /// Returns every Projection element of the standard document as "Name@Code", sorted as
        /// plain strings, so callers split on '@' to get the code back. User-defined projections
        /// are not read.
        /// </summary>
        public List<string> LoadProjections()
        {
            List<string> lstRes = new List<string>();
            string sProjection;
            XmlNodeList nodes = xmlCoordSysStd.GetElementsByTagName("Projection");
            for (int i = 0; i < nodes.Count; i++)
            {
                sProjection = nodes.Item(i).Attributes.GetNamedItem("Name").Value + "@" + nodes.Item(i).Attributes.GetNamedItem("Code").Value;
                lstRes.Add(sProjection);
            }
            lstRes.Sort();
            return lstRes;

        }

        /// <summary>
        /// Builds one list of all datums from both documents, marks each with where it came from,
        /// and sorts it with DatumSortClass. Name, the three shifts, three rotations and Scale are
        /// required attributes; the rotation point and DatumType are optional.
        /// </summary>
        public List<Datum> LoadDatums()
        {
            List<Datum> lstRes = new List<Datum>();
            Datum d;
            XmlNode node;

            // Exact tag match, so the "Datums" container is skipped; in the standard document any
            // element named Datum anywhere is included.
            XmlNodeList nodes = xmlCoordSysUser.GetElementsByTagName("Datum");
            for (int i = 0; i < nodes.Count; i++)
            {
                node = nodes.Item(i);
                d = new Datum();
                d.Name = node.Attributes.GetNamedItem("Name").Value;
                d.ShiftX = Common.StringToDouble(node.Attributes.GetNamedItem("ShiftX").Value);
                d.ShiftY = Common.StringToDouble(node.Attributes.GetNamedItem("ShiftY").Value);
                d.ShiftZ = Common.StringToDouble(node.Attributes.GetNamedItem("ShiftZ").Value);
                d.RotX = Common.StringToDouble(node.Attributes.GetNamedItem("RotX").Value);
                d.RotY = Common.StringToDouble(node.Attributes.GetNamedItem("RotY").Value);
                d.RotZ = Common.StringToDouble(node.Attributes.GetNamedItem("RotZ").Value);
                d.Scale = Common.StringToDouble(node.Attributes.GetNamedItem("Scale").Value);
                // When an optional attribute is absent, the property keeps the value set by the
                // Datum constructor.
                if (node.Attributes.GetNamedItem("RotPointX") != null)
                {
                    d.RotPointX = Common.StringToDouble(node.Attributes.GetNamedItem("RotPointX").Value);
                }
                if (node.Attributes.GetNamedItem("RotPointY") != null)
                {
                    d.RotPointY = Common.StringToDouble(node.Attributes.GetNamedItem("RotPointY").Value);
                }
                if (node.Attributes.GetNamedItem("RotPointZ") != null)
                {
                    d.RotPointZ = Common.StringToDouble(node.Attributes.GetNamedItem("RotPointZ").Value);
                }
                if (node.Attributes.GetNamedItem("DatumType") != null)
                {
                    // DatumType is stored as its integer value, matching the cast in AddDatum; an
                    // integer with no defined member still casts without error.
                    d.DatumType = (TDatumType)Common.StringToInt(node.Attributes.GetNamedItem("DatumType").Value);
                }
                d.UserDefined = true;
                lstRes.Add(d);
            }

            // The standard document is read with the same attribute rules, and its datums are
            // flagged as not user-defined.
            nodes = xmlCoordSysStd.GetElementsByTagName("Datum");
            for (int i = 0; i < nodes.Count; i++)
            {
                node = nodes.Item(i);
                d = new Datum();
                d.Name = node.Attributes.GetNamedItem("Name").Value;
                d.ShiftX = Common.StringToDouble(node.Attributes.GetNamedItem("ShiftX").Value);
                d.ShiftY = Common.StringToDouble(node.Attributes.GetNamedItem("ShiftY").Value);
                d.ShiftZ = Common.StringToDouble(node.Attributes.GetNamedItem("ShiftZ").Value);
                d.RotX = Common.StringToDouble(node.Attributes.GetNamedItem("RotX").Value);
                d.RotY = Common.StringToDouble(node.Attributes.GetNamedItem("RotY").Value);
                d.RotZ = Common.StringToDouble(node.Attributes.GetNamedItem("RotZ").Value);
                d.Scale = Common.StringToDouble(node.Attributes.GetNamedItem("Scale").Value);
                if (node.Attributes.GetNamedItem("RotPointX") != null)
                {
                    d.RotPointX = Common.StringToDouble(node.Attributes.GetNamedItem("RotPointX").Value);
                }
                if (node.Attributes.GetNamedItem("RotPointY") != null)
                {
                    d.RotPointY = Common.StringToDouble(node.Attributes.GetNamedItem("RotPointY").Value);
                }
                if (node.Attributes.GetNamedItem("RotPointZ") != null)
                {
                    d.RotPointZ = Common.StringToDouble(node.Attributes.GetNamedItem("RotPointZ").Value);
                }
                if (node.Attributes.GetNamedItem("DatumType") != null)
                {
                    d.DatumType = (TDatumType)Common.StringToInt(node.Attributes.GetNamedItem("DatumType").Value);
                }
                d.UserDefined = false;
                lstRes.Add(d);
            }
            IComparer<Datum> comparer = new DatumSortClass();
            lstRes.Sort(comparer);

            return lstRes;

        }

        /// <summary>
        /// Appends a Datum element holding all of the datum's values to the user Datums container
        /// and saves the file. Unlike the loader, it always writes the rotation point and
        /// DatumType. No duplicate check is made; UpdateDatum deletes first.
        /// </summary>
        public void AddDatum(Datum datum)
        {
            XmlNode node;
            XmlAttribute attribute;

            XmlNodeList nodes = xmlCoordSysUser.GetElementsByTagName("Datums");
            // Requires exactly one Datums container; otherwise nothing is appended, but the file
            // is still saved.
            if (nodes.Count == 1)
            {
                node = xmlCoordSysUser.CreateNode(XmlNodeType.Element, "Datum", "");
                attribute = xmlCoordSysUser.CreateAttribute("Name");
                attribute.Value = datum.Name;
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("ShiftX");
                attribute.Value = datum.ShiftX.ToString();
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("ShiftY");
                attribute.Value = datum.ShiftY.ToString();
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("ShiftZ");
                attribute.Value = datum.ShiftZ.ToString();
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("RotX");
                attribute.Value = datum.RotX.ToString();
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("RotY");
                attribute.Value = datum.RotY.ToString();
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("RotZ");
                attribute.Value = datum.RotZ.ToString();
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("Scale");
                attribute.Value = datum.Scale.ToString();
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("RotPointX");
                attribute.Value = datum.RotPointX.ToString();
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("RotPointY");
                attribute.Value = datum.RotPointY.ToString();
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("RotPointZ");
                attribute.Value = datum.RotPointZ.ToString();
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("DatumType");
                // The enum is stored as its integer so that LoadDatums and FindDatum can read it
                // back with StringToInt and a cast.
                attribute.Value = ((int)datum.DatumType).ToString();
                node.Attributes.Append(attribute);

                nodes.Item(0).AppendChild(node);
            }
            xmlCoordSysUser.Save(sXmlFileUser);
        }

        /// <summary>
        /// Delete then add, so the datum is matched by name; renaming a datum through this leaves
        /// the entry under the old name in place.
        /// </summary>
        public void UpdateDatum(Datum datum)
        {
            DeleteDatum(datum.Name);
            AddDatum(datum);
        }

        /// <summary>
        /// Removes the first user datum whose name matches without regard to case, and saves the
        /// file. It returns false when none is found; standard datums are never removed.
        /// </summary>
        public bool DeleteDatum(string sName)
        {
            bool bRes = false;

            bool bUser;
            XmlNode node;
            // Searching only the user document means bUser is true whenever node is set.
            FindDatum(sName, true, out node, out bUser, null);

            if (node != null)
            {
                if (bUser)
                {
                    XmlNode parent = node.ParentNode;
                    parent.RemoveChild(node);
                    xmlCoordSysUser.Save(sXmlFileUser);
                    bRes = true;
                }
            }
            return bRes;
        }

        /// <summary>
        /// Overload that discards the node and origin; pass a non-null datum to have it filled from
        /// the match.
        /// </summary>
        public bool FindDatum(string sName, bool bOnlyUserDatums, Datum datum)
        {
            bool b;
            XmlNode node;
            return (FindDatum(sName, bOnlyUserDatums, out node, out b, datum));
        }

        /// <summary>
        /// Finds the first Datum element whose Name matches sName without regard to case, searching
        /// the user document first and then, unless bOnlyUserDatums is set, the standard one. A
        /// user entry therefore wins over a standard one with the same name. When datum is
        /// non-null, its fields are overwritten from the match.
        /// </summary>
        public bool FindDatum(string sName, bool bOnlyUserDatums, out XmlNode node, out bool bUser, Datum datum)
        {
            bUser = false;
            node = null;

            sName = sName.ToUpper();
            int iMax;
            if (bOnlyUserDatums)
            {
                iMax = 0;
            }
            else
            {
                iMax = 1;
            }

            for (int j = 0; j <= iMax; j++)
            {
                string sNodeName;

                XmlNodeList nodes;
                XmlDocument xmlDoc;

                // bUser tracks the document being searched, so on a match it reports where the
                // node came from; when nothing matches it holds the value from the last pass.
                if (j == 0)
                {
                    xmlDoc = xmlCoordSysUser;
                    bUser = true;
                }
                else
                {
                    xmlDoc = xmlCoordSysStd;
                    bUser = false;
                }
                nodes = xmlDoc.GetElementsByTagName("Datum");
                for (int i = 0; i < nodes.Count; i++)
                {
                    sNodeName = nodes.Item(i).Attributes.GetNamedItem("Name").Value.ToUpper();
                    if (sNodeName == sName)
                    {
                        node = nodes.Item(i);
                        if (datum != null)
                        {
                            // Copies the stored spelling of the name, not the upper-cased search
                            // key.
                            datum.Name = node.Attributes.GetNamedItem("Name").Value;
                            datum.ShiftX = Common.StringToDouble(node.Attributes.GetNamedItem("ShiftX").Value);
                            datum.ShiftY = Common.StringToDouble(node.Attributes.GetNamedItem("ShiftY").Value);
                            datum.ShiftZ = Common.StringToDouble(node.Attributes.GetNamedItem("ShiftZ").Value);
                            datum.RotX = Common.StringToDouble(node.Attributes.GetNamedItem("RotX").Value);
                            datum.RotY = Common.StringToDouble(node.Attributes.GetNamedItem("RotY").Value);
                            datum.RotZ = Common.StringToDouble(node.Attributes.GetNamedItem("RotZ").Value);
                            datum.Scale = Common.StringToDouble(node.Attributes.GetNamedItem("Scale").Value);
                            if (node.Attributes.GetNamedItem("RotPointX") != null)
                            {
                                datum.RotPointX = Common.StringToDouble(node.Attributes.GetNamedItem("RotPointX").Value);
                            }
                            if (node.Attributes.GetNamedItem("RotPointY") != null)
                            {
                                datum.RotPointY = Common.StringToDouble(node.Attributes.GetNamedItem("RotPointY").Value);
                            }
                            if (node.Attributes.GetNamedItem("RotPointZ") != null)
                            {
                                datum.RotPointZ = Common.StringToDouble(node.Attributes.GetNamedItem("RotPointZ").Value);
                            }
                            if (node.Attributes.GetNamedItem("DatumType") != null)
                            {
                                datum.DatumType = (TDatumType)Common.StringToInt(node.Attributes.GetNamedItem("DatumType").Value);
                            }
                            // Pass 0 is the user document, so a datum taken from it is flagged as
                            // user-defined.
                            datum.UserDefined = (j == 0);
                        }
                        break;
                    }
                }
                // Stops the outer loop once a match is found, so the standard document is not
                // searched after a user hit.
                if (node != null)
                {
                    break;
                }
            }
            return (node != null);
        }

        /// <summary>
        /// Lists all ellipsoids from the standard document and then the user one, marks each with
        /// its origin, and sorts them with EllipsoidSortClass. Name, A and INVF are required
        /// attributes.
        /// </summary>
        public List<Ellipsoid> LoadEllipsoids()
        {
            List<Ellipsoid> lstRes = new List<Ellipsoid>();
            Ellipsoid e;
            XmlNode node;

            XmlNodeList nodes = xmlCoordSysStd.GetElementsByTagName("Ellipsoid");
            for (int i = 0; i < nodes.Count; i++)
            {
                node = nodes.Item(i);
                e = new Ellipsoid();
                e.Name = node.Attributes.GetNamedItem("Name").Value;
                e.A = Common.StringToDouble(node.Attributes.GetNamedItem("A").Value);
                // INVF is read into InvF with no conversion, the same value AddEllipsoid writes.
                e.InvF = Common.StringToDouble(node.Attributes.GetNamedItem("INVF").Value);
                e.UserDefined = false;
                lstRes.Add(e);
            }

            nodes = xmlCoordSysUser.GetElementsByTagName("Ellipsoid");
            for (int i = 0; i < nodes.Count; i++)
            {
                node = nodes.Item(i);
                e = new Ellipsoid();
                e.Name = node.Attributes.GetNamedItem("Name").Value;
                e.A = Common.StringToDouble(node.Attributes.GetNamedItem("A").Value);
                e.InvF = Common.StringToDouble(node.Attributes.GetNamedItem("INVF").Value);
                e.UserDefined = true;
                lstRes.Add(e);
            }
            IComparer<Ellipsoid> comparer = new EllipsoidSortClass();
            lstRes.Sort(comparer);

            return lstRes;

        }

        /// <summary>
        /// Overload that discards the node and origin; a non-null ell is filled from the match.
        /// </summary>
        public bool FindEllipsoid(string sName, bool bOnlyUserEllipsoids, Ellipsoid ell)
        {
            XmlNode node;
            bool bUser;
            return (FindEllipsoid(sName, bOnlyUserEllipsoids, out node, out bUser, ell));
        }

        /// <summary>
        /// Finds the first Ellipsoid element whose Name matches without regard to case, checking
        /// the user document before the standard one unless bOnlyUserEllipsoids is set. When ell is
        /// non-null, its name, A, InvF and origin are overwritten from the match.
        /// </summary>
        public bool FindEllipsoid(string sName, bool bOnlyUserEllipsoids, out XmlNode node, out bool bUser, Ellipsoid ell)
        {
            bUser = false;
            node = null;

            sName = sName.ToUpper();
            int iMax;

            if (bOnlyUserEllipsoids)
            {
                iMax = 0;
            }
            else
            {
                iMax = 1;
            }
            for (int j = 0; j <= iMax; j++)
            {
                string sNodeName;
                XmlNodeList nodes;
                XmlDocument xmlDoc;
                if (j == 0)
                {
                    xmlDoc = xmlCoordSysUser;
                    bUser = true;
                }
                else
                {
                    xmlDoc = xmlCoordSysStd;
                    bUser = false;
                }

                // Exact tag match, so the "Ellipsoids" container is skipped; in the standard
                // document any element named Ellipsoid anywhere is included.
                nodes = xmlDoc.GetElementsByTagName("Ellipsoid");
                for (int i = 0; i < nodes.Count; i++)
                {
                    sNodeName = nodes.Item(i).Attributes.GetNamedItem("Name").Value.ToUpper();
                    if (sNodeName == sName)
                    {
                        node = nodes.Item(i);
                        if (ell != null)
                        {
                            ell.Name = node.Attributes.GetNamedItem("Name").Value;
                            ell.A = Common.StringToDouble(node.Attributes.GetNamedItem("A").Value);
                            ell.InvF = Common.StringToDouble(node.Attributes.GetNamedItem("INVF").Value);
                            ell.UserDefined = (j == 0);
                        }
                        break;
                    }
                }
                // Ends the search after a user match, so user entries take precedence over
                // standard ones with the same name.
                if (node != null)
                {
                    break;
                }
            }
            return (node != null);
        }

        /// <summary>
        /// Appends an Ellipsoid element with Name, A and INVF to the user Ellipsoids container and
        /// saves the file. It requires exactly one container and does not check for duplicates.
        /// </summary>
        public void AddEllipsoid(Ellipsoid ell)
        {
            XmlNode node;
            XmlAttribute attribute;

            XmlNodeList nodes = xmlCoordSysUser.GetElementsByTagName("Ellipsoids");
            if (nodes.Count == 1)
            {
                node = xmlCoordSysUser.CreateNode(XmlNodeType.Element, "Ellipsoid", "");
                attribute = xmlCoordSysUser.CreateAttribute("Name");
                attribute.Value = ell.Name;
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("A");
                attribute.Value = ell.A.ToString();
                node.Attributes.Append(attribute);

                attribute = xmlCoordSysUser.CreateAttribute("INVF");
                attribute.Value = ell.InvF.ToString();
                node.Attributes.Append(attribute);

                nodes.Item(0).AppendChild(node);
            }
            // Saved even when no container was found and nothing changed.
            xmlCoordSysUser.Save(sXmlFileUser);
        }

        /// <summary>
        /// Delete by name then append; if no user ellipsoid had that name, this is a plain add.
        /// </summary>
        public void UpdateEllipsoid(Ellipsoid ell)
        {
            DeleteEllipsoid(ell.Name);
            AddEllipsoid(ell);
        }

        /// <summary>
        /// Removes the first user ellipsoid whose name matches without regard to case and saves the
        /// file. It returns false when there is no such entry, so a standard ellipsoid with that
        /// name stays in place.
        /// </summary>
        public bool DeleteEllipsoid(string sName)
        {
            bool bRes = false;
            bool bUser;
            XmlNode node;

            FindEllipsoid(sName, true, out node, out bUser, null);
            if (node != null)
            {
                if (bUser)
                {
                    XmlNode parent = node.ParentNode;
                    parent.RemoveChild(node);
                    xmlCoordSysUser.Save(sXmlFileUser);
                    bRes = true;
                }
            }
            return bRes;
        }




    }
}
