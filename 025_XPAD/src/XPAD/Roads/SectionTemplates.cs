/*
 * Loads, saves and deletes cross-section templates kept as XML files in a templates folder under
 * the app data folder. Every method rebuilds that folder path, and all but LoadTemplate create the
 * folder when it is missing. LoadTemplates lists matching files and hands each full path to
 * LoadTemplate, which reduces it to a bare name and reopens it from the folder. SaveTemplate
 * deletes any old file first, then writes a root element carrying the name and rotation, with one
 * child element per vertex, in the layout LoadTemplate reads back.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using MIRITIA.Core;
using static XPAD.MainActivity;

namespace XPAD.Roads
{
	public class SectionTemplates
	{
		public const string FOLDER_TEMPLATES = "Templates/";
		public const string EXT_TEMPLATES = ".TPL";
		public SectionTemplates()
		{
		}

		/// <summary>
		/// Files for which LoadTemplate returns null are skipped, so an empty or new folder gives
		/// an empty list.
		/// </summary>
		public List<SectionTemplate> LoadTemplates()
		{
            List<SectionTemplate> list = new List<SectionTemplate>();
			string text = Path.Combine(MainActivity.AppDataFolder, Surveying.StringTable.GetString2(8496));
			if (!Directory.Exists(text))
			{
                Directory.CreateDirectory(text);
			}
			DirectoryInfo directoryInfo = new DirectoryInfo(text);
			FileInfo[] files = directoryInfo.GetFiles(Surveying.StringTable.GetString2(9170));
			FileInfo[] array = files;
			foreach (FileInfo fileInfo in array)
			{
				SectionTemplate sectionTemplate = this.LoadTemplate(fileInfo.FullName);
				if (sectionTemplate != null)
				{
					list.Add(sectionTemplate);
				}
			}
			return list;
		}

		public SectionTemplate LoadTemplate(string sFileName)
		{
			SectionTemplate sectionTemplate = null;
			// Directory and extension are dropped, so a full path from anywhere resolves to the
			// same name inside the templates folder. For example, a path ending in "ROAD.TPL"
			// becomes the folder path plus "ROAD" plus the table's extension string.
			sFileName = Path.GetFileName(sFileName);
			sFileName = Path.GetFileNameWithoutExtension(sFileName);
			string text = Path.Combine(MainActivity.AppDataFolder, Surveying.StringTable.GetString2(8496));
			sFileName = text + sFileName + Surveying.StringTable.GetString2(8517);
			if (File.Exists(sFileName))
			{
				XmlDocument xmlDocument = new XmlDocument();
				// With no resolver, loading does not fetch external DTDs or entities that the file
				// references.
				xmlDocument.XmlResolver = null;
				xmlDocument.Load(sFileName);
				XmlNodeList xmlNodeList = xmlDocument.GetElementsByTagName(Surveying.StringTable.GetString2(9181));
				// Without a root template element the method returns null; if there are several,
				// only the first is used.
				if (xmlNodeList.Count > 0)
				{
					sectionTemplate = new SectionTemplate();
					// Each attribute is required: GetNamedItem returns null for a missing one, so
					// reading Value throws instead of yielding null.
					sectionTemplate.Name = xmlNodeList.Item(0).Attributes.GetNamedItem(Surveying.StringTable.GetString2(9198)).Value;
					sectionTemplate.OffsetRotation = (float)Common.StringToDouble(xmlNodeList.Item(0).Attributes.GetNamedItem(Surveying.StringTable.GetString2(9207)).Value);
					xmlNodeList = xmlDocument.GetElementsByTagName(Surveying.StringTable.GetString2(9226));
					// When the vertex container is absent, the template is returned with its name
					// and rotation but no vertexes.
					if (xmlNodeList.Count > 0)
					{
						bool flag = true;
						// GetElementsByTagName searches the whole document, so vertex elements are
						// collected wherever they sit, not only inside the container checked
						// above.
						xmlNodeList = xmlDocument.GetElementsByTagName(Surveying.StringTable.GetString2(8541));
						for (int i = 0; i < xmlNodeList.Count; i++)
						{
							TemplateVertex templateVertex = new TemplateVertex();
							templateVertex.Code = xmlNodeList.Item(i).Attributes.GetNamedItem(Surveying.StringTable.GetString2(9243)).Value;
							templateVertex.OffsetX = (float)Common.StringToDouble(xmlNodeList.Item(i).Attributes.GetNamedItem(Surveying.StringTable.GetString2(9252)).Value);
							templateVertex.OffsetY = (float)Common.StringToDouble(xmlNodeList.Item(i).Attributes.GetNamedItem(Surveying.StringTable.GetString2(9265)).Value);
							templateVertex.Slope = (float)Common.StringToDouble(xmlNodeList.Item(i).Attributes.GetNamedItem(Surveying.StringTable.GetString2(9278)).Value);
							templateVertex.Type = (TemplateVertexType)Common.StringToInt(xmlNodeList.Item(i).Attributes.GetNamedItem(Surveying.StringTable.GetString2(9299)).Value);
							templateVertex.SlopeCut = (float)Common.StringToDouble(xmlNodeList.Item(i).Attributes.GetNamedItem(Surveying.StringTable.GetString2(9308)).Value);
							templateVertex.SlopeFill = (float)Common.StringToDouble(xmlNodeList.Item(i).Attributes.GetNamedItem(Surveying.StringTable.GetString2(9335)).Value);
							// The widening attribute is read only until one vertex matches;
							// vertexes after that one keep whatever ApplySuperelevWidening value
							// TemplateVertex starts with.
							if (flag)
							{
								templateVertex.ApplySuperelevWidening = (xmlNodeList.Item(i).Attributes.GetNamedItem(Surveying.StringTable.GetString2(9364)).Value == Surveying.StringTable.GetString2(9379));
								if (templateVertex.ApplySuperelevWidening)
								{
									flag = false;
								}
							}
							sectionTemplate.Vertexes.Add(templateVertex);
						}
					}
				}
			}
			return sectionTemplate;
		}

		/// <summary>
		/// sFileName is used as given, so it must be a bare name without directory or extension;
		/// LoadTemplate, by contrast, strips both.
		/// </summary>
		public void SaveTemplate(string sFileName, SectionTemplate template)
		{
			string text = Path.Combine(MainActivity.AppDataFolder, Surveying.StringTable.GetString2(8496));
			if (!Directory.Exists(text))
			{
                Directory.CreateDirectory(text);
			}
			// Deleting first makes a save replace any existing template of the same name.
			this.DeleteTemplate(sFileName);
			XmlDocument xmlDocument = new XmlDocument();
			XmlDeclaration xmlDeclaration = xmlDocument.CreateXmlDeclaration(Surveying.StringTable.GetString2(3683), Surveying.StringTable.GetString2(3690), "");
			xmlDocument.AppendChild(xmlDeclaration);
			XmlNode newChild = xmlDocument.CreateElement(Surveying.StringTable.GetString2(9181));
			XmlNode xmlNode = xmlDocument.AppendChild(newChild);
			XmlAttribute xmlAttribute = xmlDocument.CreateAttribute(Surveying.StringTable.GetString2(9198));
			xmlAttribute.Value = template.Name;
			XmlAttribute node = newChild.Attributes.Append(xmlAttribute);
			xmlAttribute = xmlDocument.CreateAttribute(Surveying.StringTable.GetString2(9207));
			// Numbers are written with one format string and read back by Common.StringToDouble,
			// so format and parser must agree for values to round-trip.
			xmlAttribute.Value = template.OffsetRotation.ToString(Surveying.StringTable.GetString2(9388));
			XmlAttribute node2 = newChild.Attributes.Append(xmlAttribute);
			XmlNode xmlNode2 = xmlDocument.CreateElement(Surveying.StringTable.GetString2(9226));
			newChild.AppendChild(xmlNode2);
			for (int i = 0; i < template.Vertexes.Count; i++)
			{
				XmlNode xmlNode3 = xmlDocument.CreateElement(Surveying.StringTable.GetString2(8541));
				xmlAttribute = xmlDocument.CreateAttribute(Surveying.StringTable.GetString2(9243));
				xmlAttribute.Value = template.Vertexes[i].Code;
				XmlAttribute node3 = xmlNode3.Attributes.Append(xmlAttribute);
				xmlAttribute = xmlDocument.CreateAttribute(Surveying.StringTable.GetString2(9252));
				xmlAttribute.Value = template.Vertexes[i].OffsetX.ToString(Surveying.StringTable.GetString2(9388));
				XmlAttribute node4 = xmlNode3.Attributes.Append(xmlAttribute);
				xmlAttribute = xmlDocument.CreateAttribute(Surveying.StringTable.GetString2(9265));
				xmlAttribute.Value = template.Vertexes[i].OffsetY.ToString(Surveying.StringTable.GetString2(9388));
				XmlAttribute node5 = xmlNode3.Attributes.Append(xmlAttribute);
				xmlAttribute = xmlDocument.CreateAttribute(Surveying.StringTable.GetString2(9278));
				xmlAttribute.Value = template.Vertexes[i].Slope.ToString(Surveying.StringTable.GetString2(9388));
				XmlAttribute node6 = xmlNode3.Attributes.Append(xmlAttribute);
				xmlAttribute = xmlDocument.CreateAttribute(Surveying.StringTable.GetString2(9299));
				// The enum is stored as its integer value to match the StringToInt cast on load,
				// so reordering TemplateVertexType would change what saved files mean.
				xmlAttribute.Value = ((int)template.Vertexes[i].Type).ToString();
				XmlAttribute node7 = xmlNode3.Attributes.Append(xmlAttribute);
				xmlAttribute = xmlDocument.CreateAttribute(Surveying.StringTable.GetString2(9308));
				xmlAttribute.Value = template.Vertexes[i].SlopeCut.ToString(Surveying.StringTable.GetString2(9388));
				xmlNode3.Attributes.Append(xmlAttribute);
				xmlAttribute = xmlDocument.CreateAttribute(Surveying.StringTable.GetString2(9335));
				xmlAttribute.Value = template.Vertexes[i].SlopeFill.ToString(Surveying.StringTable.GetString2(9388));
				xmlNode3.Attributes.Append(xmlAttribute);
				xmlAttribute = xmlDocument.CreateAttribute(Surveying.StringTable.GetString2(9364));
				// bool.ToString yields "True" or "False"; LoadTemplate compares this text with a
				// table string to set the flag.
				xmlAttribute.Value = template.Vertexes[i].ApplySuperelevWidening.ToString();
				XmlAttribute node8 = xmlNode3.Attributes.Append(xmlAttribute);
				xmlNode2.AppendChild(xmlNode3);
			}
			// The folder path and name are joined by plain concatenation, the same way
			// LoadTemplate and DeleteTemplate build the path.
			xmlDocument.Save(text + sFileName + Surveying.StringTable.GetString2(8517));
		}

		/// <summary>
		/// Does nothing when the file is absent, though it still creates the folder if that is
		/// missing.
		/// </summary>
		public void DeleteTemplate(string sFileName)
		{
			string text = Path.Combine(MainActivity.AppDataFolder, Surveying.StringTable.GetString2(8496));
			if (!Directory.Exists(text))
			{
                Directory.CreateDirectory(text);
			}
			if (File.Exists(text + sFileName + Surveying.StringTable.GetString2(8517)))
			{
				File.Delete(text + sFileName + Surveying.StringTable.GetString2(8517));
			}
		}
	}
}
