/*
 * Keeps the list of offline maps, each with a name, tile source, zoom range and a box in
 * microdegrees. The list is persisted as MAP elements under an OFFLINE_MAPS root in
 * OfflineMaps.xml in the settings folder. The constructor loads the file at once. LoadOfflineMaps
 * always puts a placeholder entry first, and SaveOfflineMaps skips index 0 so that entry is never
 * written. Name lookups ignore case.
 */
using System;
using System.Collections.Generic;
using Osmdroid.Util;
using System.IO;
using System.Xml;

namespace MIRITIA.GMaps
{
	/// <summary>
	/// One offline map; the E6 fields hold degrees times 1,000,000 as integers.
	/// </summary>
	public class TOsmMapOffline
	{
		public string Name;
		public int ZoomMin;
		public int ZoomMax;
		public int LatSouthE6;
		public int LonEastE6;
		public int LatNorthE6;
		public int LonWestE6;
		public TOsmMapSourceProvider SourceProvider;

		/// <summary>
		/// The defaults give zoom 0 to 18 and a box with every edge at 0.
		/// </summary>
		public TOsmMapOffline(string name = "", TOsmMapSourceProvider sourceProvider = TOsmMapSourceProvider.None, int zoomMin = 0, int zoomMax = 18, int iLatSouthE6 = 0, int iLonEastE6 = 0, int iLatNorthE6 = 0, int iLonWestE6 = 0)
		{
			Name = name;
			ZoomMin = zoomMin;
			ZoomMax = zoomMax;
			LatSouthE6 = iLatSouthE6;
			LonEastE6 = iLonEastE6;
			LatNorthE6 = iLatNorthE6;
			LonWestE6 = iLonWestE6;
			SourceProvider = sourceProvider;
		}
		public BoundingBoxE6 GetBoundingBox
		{
			// BoundingBoxE6 takes north, east, south, west, hence this argument order.
			get { return new BoundingBoxE6(LatNorthE6, LonEastE6 , LatSouthE6, LonWestE6); }
		}
	}
	public class TOsmMapOfflineManager
	{
		/// <summary>The extension of an offline map's tile archive.</summary>
		public const string EXT_MAP = ".sqlite";
		private string m_sPath;
		private string m_sFileName;
		/// <summary>
		/// Index 0 is the placeholder added by LoadOfflineMaps; real maps follow in file order.
		/// </summary>
		public List<TOsmMapOffline> OffLineMaps;
		public TOsmMapOfflineManager(String settingsPath)
		{
			m_sPath = settingsPath;
			m_sFileName = Path.Combine(m_sPath, "OfflineMaps.xml");
			// Called before LoadOfflineMaps, which takes the placeholder's name from
			// OsmMapViewer.strList.
			OsmMapViewer.SetStrings();
			OffLineMaps = new List<TOsmMapOffline>();
			LoadOfflineMaps();
		}
		public void LoadOfflineMaps()
		{
			// Clears and rebuilds the list, so calling this again drops unsaved changes.
			OffLineMaps.Clear();
			int iType;
			XmlDocument xDoc;
			XmlNodeList xList;
			XmlNode xNode, xNode1;
			TOsmMapOffline newMap;

			// The placeholder is added even when the file is missing or unreadable.
			newMap = new TOsmMapOffline(OsmMapViewer.strList[2], TOsmMapSourceProvider.None, 0, 18, 0, 0, 0, 0);
			newMap.SourceProvider = TOsmMapSourceProvider.None;
			OffLineMaps.Add(newMap);
			if (File.Exists(m_sFileName))
			{
				xDoc = new XmlDocument();
				// With no resolver, DTDs and external entities referenced by the file are not
				// fetched.
				xDoc.XmlResolver = null;
				try
				{
					xDoc.Load(m_sFileName);
					xList = xDoc.GetElementsByTagName("MAP");
					if (xList != null)
					{
						for (int i = 0; i < xList.Count; i++)
						{
							xNode = xList.Item(i);
							xNode1 = xNode.Attributes.GetNamedItem("NAME");
							// MAP elements without a NAME attribute are skipped.
							if (xNode1 != null)
							{
								newMap = new TOsmMapOffline(xNode1.Value, TOsmMapSourceProvider.None, 0, 18, 0, 0, 0, 0);
								// SOURCE_PROVIDER is read without a null check; if it is missing,
								// or any value is not an integer, the exception ends the loop and
								// the maps already read stay in the list.
								iType = Convert.ToInt32(xNode.Attributes.GetNamedItem("SOURCE_PROVIDER").Value);
								newMap.SourceProvider = (TOsmMapSourceProvider)iType;

								// The remaining attributes are optional and keep the constructor
								// defaults when absent.
								xNode1 = xNode.Attributes.GetNamedItem("ZOOM_MIN");
								if (xNode1 != null)
								{
									newMap.ZoomMin= Convert.ToInt32(xNode1.Value);
								}
								xNode1 = xNode.Attributes.GetNamedItem("ZOOM_MAX");
								if (xNode1 != null)
								{
									newMap.ZoomMax = Convert.ToInt32(xNode1.Value);
								}
								xNode1 = xNode.Attributes.GetNamedItem("LATSOUTHE6");
								if (xNode1 != null)
								{
									newMap.LatSouthE6 = Convert.ToInt32(xNode1.Value);
								}
								xNode1 = xNode.Attributes.GetNamedItem("LONEASTE6");
								if (xNode1 != null)
								{
									newMap.LonEastE6 = Convert.ToInt32(xNode1.Value);
								}
								xNode1 = xNode.Attributes.GetNamedItem("LATNORTHE6");
								if (xNode1 != null)
								{
									newMap.LatNorthE6 = Convert.ToInt32(xNode1.Value);
								}
								xNode1 = xNode.Attributes.GetNamedItem("LONWESTE6");
								if (xNode1 != null)
								{
									newMap.LonWestE6 = Convert.ToInt32(xNode1.Value);
								}
								OffLineMaps.Add(newMap);
							}
						}
					}
				}
				catch { }
			}
		}
		public void SaveOfflineMaps()
		{
			XmlDocument xDoc;
			XmlDeclaration xDec;
			XmlNode xNode, xNode1;
			XmlElement xElement;
			XmlAttribute xAttribute;
			TOsmMapOffline aMap;

			xDoc = new XmlDocument();
			xDoc.XmlResolver = null;
			try
			{
				xNode = null;
				// An existing file is reused: RemoveAll empties every OFFLINE_MAPS element,
				// attributes included, and the new entries go into the first one.
				if ((File.Exists(m_sFileName)))
				{
					xDoc.Load(m_sFileName);
					XmlNodeList xList = xDoc.GetElementsByTagName("OFFLINE_MAPS");
					if (xList != null)
					{
						for (int i = 0; i < xList.Count; i++)
						{
							xNode1 = xList.Item(i);
							xNode1.RemoveAll();
						}
						xNode = xList.Item(0);
					}
				}
				// With no file, or no OFFLINE_MAPS element in it, a declaration and a new root are
				// appended.
				if (xNode == null)
				{
					xDec = xDoc.CreateXmlDeclaration("1.0", "utf-8", "");
					xDoc.AppendChild(xDec);
					xNode = xDoc.CreateElement("OFFLINE_MAPS");
					xDoc.AppendChild(xNode);
				}

				int iLength = OffLineMaps.Count;
				// Starts at 1 to leave out the placeholder.
				for (int i = 1; i < iLength; i++)
				{
					aMap = OffLineMaps[i];

					xElement = xDoc.CreateElement("MAP");
					xAttribute = xDoc.CreateAttribute("NAME");
					xAttribute.Value = aMap.Name;
					xElement.Attributes.Append(xAttribute);

					xAttribute = xDoc.CreateAttribute("SOURCE_PROVIDER");
					// The provider is written as its short value and read back with
					// Convert.ToInt32.
					xAttribute.Value = ((short)aMap.SourceProvider).ToString();
					xElement.Attributes.Append(xAttribute);


					xAttribute = xDoc.CreateAttribute("ZOOM_MIN");
					xAttribute.Value = aMap.ZoomMin.ToString() ;
					xElement.Attributes.Append(xAttribute);
					xAttribute = xDoc.CreateAttribute("ZOOM_MAX");
					xAttribute.Value = aMap.ZoomMax.ToString();
					xElement.Attributes.Append(xAttribute);
					xAttribute = xDoc.CreateAttribute("LATSOUTHE6");
					xAttribute.Value = aMap.LatSouthE6.ToString();
					xElement.Attributes.Append(xAttribute);
					xAttribute = xDoc.CreateAttribute("LONEASTE6");
					xAttribute.Value = aMap.LonEastE6.ToString();
					xElement.Attributes.Append(xAttribute);
					xAttribute = xDoc.CreateAttribute("LATNORTHE6");
					xAttribute.Value = aMap.LatNorthE6.ToString();
					xElement.Attributes.Append(xAttribute);
					xAttribute = xDoc.CreateAttribute("LONWESTE6");
					xAttribute.Value = aMap.LonWestE6.ToString();
					xElement.Attributes.Append(xAttribute);
					xNode.AppendChild(xElement);
				}
				// Any failure while loading, building or saving the document is swallowed and
				// reported nowhere.
				xDoc.Save(m_sFileName);
			}
			catch { }
		}

		public bool MapExists(string name)
		{
			bool bF = false;
			foreach (TOsmMapOffline aMap in OffLineMaps)
			{
				// Upper-cased names are compared; a null name argument throws, and the placeholder
				// can match too.
				if (aMap.Name.ToUpper() == name.ToUpper())
				{
					bF = true;
					break;
				}
			}
			return bF;
		}

		/// <summary>
		/// Returns the first map whose name matches ignoring case, or null if none does.
		/// </summary>
		public TOsmMapOffline FindMap(string name)
		{
			TOsmMapOffline aMap = null;
			foreach (TOsmMapOffline aMap1 in OffLineMaps)
			{
				if (aMap1.Name.ToUpper() == name.ToUpper())
				{
					aMap = aMap1;
					break;
				}
			}
			return aMap;
		}
		public void Delete(string name)
		{
			// The path is relative, in an Offline folder, with the same extension as EXT_MAP; a
			// missing file is ignored and OffLineMaps is not changed.
			string sFn = Path.Combine("Offline", name + ".sqlite");
			if (File.Exists(sFn))
			{
				File.Delete(sFn);
			}
		}

	}
}
