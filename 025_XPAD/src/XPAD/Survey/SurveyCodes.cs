/*
 * Keeps a library of survey codes read from an XML file in a Codes folder under a base path, plus
 * ten quick-code slots that reference entries of that list. The constructor loads the library and
 * remembers its file path. Callers then look codes up, add or update them, and write the whole set
 * back to that same path with SaveSurveyCodes. SaveAsLibrary and DeleteLibrary change which path
 * later saves target. GetCodeData turns a raw point code, possibly several codes joined by dots,
 * into drawing attributes, and creates a layer when a code has none yet.
 */
using System;
using System.Collections.Generic;


using MIRITIA.Core;
using MIRITIA.Cad;
using Surveying;

namespace XPAD.Survey
{
	public class SurveyCodes
	{
		public const string SURVCODES_PATH = "Codes/";
		public const char SURVCODES_SEPARATOR = '.';
		/// <summary>
		/// The same pattern is repeated for three casings of the extension.
		/// </summary>
		public const string SURVCODES_FILTER = "Libreria codici (*.xml)|*.xml|Libreria codici (*.xml)|*.Xml|Libreria codici (*.xml)|*.XML";

		/// <summary>
		/// Used for layer lookups in SaveSurveyCodes and for layer creation in GetCodeData.
		/// </summary>
		private CommandLineInvoker xdoc;

		/// <summary>
		/// Full path of the library file that SaveSurveyCodes reads and overwrites. It is set to
		/// empty by ClearAll, and by DeleteLibrary when the loaded file itself is removed.
		/// </summary>
		private string safeLoadedLibPath;
		private string safeCodesBasePath; 

		public List<SurveyCode> CodesList;
		/// <summary>
		/// Filled with ten null slots by loadCodes; each non-null slot refers to an object that is
		/// also in CodesList.
		/// </summary>
		public List<SurveyCode> QuickCodes;

		public SurveyCodes(CommandLineInvoker doc, string sPath, string sName, PageEntryList layers, LayerList linetypes)
		{
			xdoc = doc;

			CodesList = new List<SurveyCode>();
			QuickCodes = new List<SurveyCode>();

			loadCodes(sPath, sName, layers, linetypes);
		}

		/// <summary>
		/// The path is built as base\Codes/name, and ChangeExtension replaces any given extension,
		/// so "Roads" and "Roads.txt" both test base\Codes/Roads.xml.
		/// </summary>
		public bool LibraryExists(string sName)
		{
			string safeFile = safeCodesBasePath + '\\' + SURVCODES_PATH + sName;
			safeFile = System.IO.Path.ChangeExtension(safeFile, ".xml"); 
			return System.IO.File.Exists(safeFile);
		}

		/// <summary>
		/// QuickCodes is left as is, so its slots can still refer to codes no longer in CodesList.
		/// </summary>
		public void ClearAll()
		{
			CodesList.Clear();
			safeLoadedLibPath = "";
		}

		/// <summary>
		/// The file on disk is copied, not the in-memory list, so unsaved edits reach the copy only
		/// if SaveSurveyCodes ran first. An existing target is overwritten. If the loaded file does
		/// not exist, nothing is copied and the remembered path stays unchanged.
		/// </summary>
		public void SaveAsLibrary(string sNewLib)
		{
			sNewLib = safeCodesBasePath + '\\' + SURVCODES_PATH + sNewLib;
			sNewLib = System.IO.Path.ChangeExtension(sNewLib, ".xml");  

			if (System.IO.File.Exists(safeLoadedLibPath))
			{
				System.IO.File.Copy(safeLoadedLibPath, sNewLib, true);
				safeLoadedLibPath = sNewLib;
			}
		}

		public void DeleteLibrary(string sLib)
		{		
			sLib = safeCodesBasePath + '\\' + SURVCODES_PATH + sLib;
			sLib = System.IO.Path.ChangeExtension(sLib, ".xml"); 
			if (System.IO.File.Exists(sLib)) 
			{
				System.IO.File.Delete(sLib);
				// Forgets the loaded path only when the loaded library itself was deleted.
				if (string.Equals(sLib, safeLoadedLibPath, StringComparison.OrdinalIgnoreCase))
				{
					safeLoadedLibPath = "";
				}
			}
		}

		public string CodesPath
		{
			get { return safeCodesBasePath + '\\' + SURVCODES_PATH; }
		}

		/// <summary>
		/// The paths are stored before the file is read, so a later save writes to this library
		/// even when it does not exist yet and no codes were loaded.
		/// </summary>
		private void loadCodes(string safeCodesBase, string safeLibName, PageEntryList layers, LayerList linetypes)
		{
			if (!System.IO.Directory.Exists(safeCodesBase + '\\' + SURVCODES_PATH))
			{
				System.IO.Directory.CreateDirectory(safeCodesBase + '\\' + SURVCODES_PATH);
			}

			safeCodesBasePath = safeCodesBase;
			safeLoadedLibPath = safeCodesBase + '\\' + SURVCODES_PATH + safeLibName;
			safeLoadedLibPath = System.IO.Path.ChangeExtension(safeLoadedLibPath, ".xml"); 

			CodesList.Clear();

			for (int i = 0; i < 10; i += 1)
			{
				QuickCodes.Add(null);
			}

			if (System.IO.File.Exists(safeLoadedLibPath))
			{
				System.Xml.XmlDocument safeXMLDoc = new System.Xml.XmlDocument();
				// A null resolver keeps the loader from fetching external resources named in the
				// file.
				safeXMLDoc.XmlResolver = null;

				try
				{
					safeXMLDoc.Load(safeLoadedLibPath);

					SurveyCode surCode; 


					System.Xml.XmlNodeList safeNodeList = safeXMLDoc.GetElementsByTagName("CODE");
					if (safeNodeList != null)
					{
						for (int i = 0; i < safeNodeList.Count; i++)
						{
							System.Xml.XmlNode safeNode = safeNodeList.Item(i);

							System.Xml.XmlNode safeNode1 = safeNode.Attributes.GetNamedItem("NAME"); 
							// NAME is the only required attribute. If DESC, CODETYPE, SYMBOL,
							// SYMBOLSIZE, LAYER, COLOR or LINETYPE is missing, its .Value throws
							// and the inner catch drops just that code.
							if (safeNode1 != null) 
							{
								try
								{
								surCode = new SurveyCode();

								surCode.Code = safeNode1.Value;
								surCode.Description = safeNode.Attributes.GetNamedItem("DESC").Value;
								surCode.Type = (SurveyCodeType)(Int16)(Common.StringToInt(safeNode.Attributes.GetNamedItem("CODETYPE").Value));
								surCode.SymbolID = (Int16)(Common.StringToInt(safeNode.Attributes.GetNamedItem("SYMBOL").Value));
								surCode.SymbolSize = (float)(Common.StringToDouble(safeNode.Attributes.GetNamedItem("SYMBOLSIZE").Value));
								surCode.LayerName = safeNode.Attributes.GetNamedItem("LAYER").Value;
								surCode.LayerID = layers.IndexOfName(surCode.LayerName);
								// When COLORARGB equals COLOR, the value is read as an ARGB
								// integer and mapped to the nearest palette index. For example,
								// -65536 gives R255 G0 B0. Otherwise COLOR is taken directly as a
								// palette index, which is what files written by SaveSurveyCodes
								// lead to, because they store the index in COLOR and its ARGB in
								// COLORARGB.
								if (safeNode.Attributes.GetNamedItem("COLORARGB") != null) //colore esportato da survey
								{
									int iColSource = Common.StringToInt(safeNode.Attributes.GetNamedItem("COLORARGB").Value);

									int iCol = Common.StringToInt(safeNode.Attributes.GetNamedItem("COLOR").Value);
									if (iColSource == iCol)
									{
										System.Drawing.Color col = System.Drawing.Color.FromArgb(iCol);
										surCode.Color = XCAD.FindNearestColor(col.R, col.G, col.B);
									}
									else
									{
										surCode.Color = (Int16)(Common.StringToInt(safeNode.Attributes.GetNamedItem("COLOR").Value));
									}
								}
								else  // codice importato da software cad esterno
								{
									surCode.Color = (Int16)(Common.StringToInt(safeNode.Attributes.GetNamedItem("COLOR").Value));
								}
								surCode.LinetypeName = safeNode.Attributes.GetNamedItem("LINETYPE").Value;
								surCode.LinetypeID = linetypes.FindIndexByName(surCode.LinetypeName);
								// An unknown linetype name falls back to LayerList.BaseIndex
								// instead of keeping a negative index.
								if (surCode.LinetypeID < 0)  //errore nel tipo di linea non settata ByLayer
								{
									surCode.LinetypeID = LayerList.BaseIndex;
								}
								if (safeNode.Attributes.GetNamedItem("LASTUSED") != null)
								{
									surCode.LastUsedDateTime = Convert.ToInt64(safeNode.Attributes.GetNamedItem("LASTUSED").Value);
								}
								surCode.FeatureName = "";

								CodesList.Add(surCode);
								}
								catch (Exception)
								{
									// A code with a missing attribute or unreadable number is skipped.
								}
							}
						}
					}

					// Quick codes are resolved through FindCode against the codes just parsed, so
					// this block must follow the CODE loop. An INDEX outside 0..9, an empty NAME
					// or a name matching no code leaves the slot null.
					safeNodeList = safeXMLDoc.GetElementsByTagName("QUICKCODE");
					if (safeNodeList != null)
					{
						for (int i = 0; i < safeNodeList.Count; i++)
						{
							System.Xml.XmlNode safeNode = safeNodeList.Item(i);

							System.Xml.XmlNode safeNode1 = safeNode.Attributes.GetNamedItem("INDEX"); 
							if (safeNode1 != null) 
							{
								Int16 iIndex = (Int16)(Common.StringToInt(safeNode1.Value));
								if (iIndex >= 0 && iIndex < QuickCodes.Count)
								{
									string sCode = safeNode.Attributes.GetNamedItem("NAME").Value;
									if (sCode.Length > 0)
									{
										SurveyCode cod;
										if (FindCode(sCode, null, out cod))
										{
											QuickCodes[iIndex] = cod;
										}
									}
								}
							}
						}
					}
					// Sorting comes after quick-code resolution; the slots hold references, so
					// reordering the list does not affect them.
					IComparer<SurveyCode> comparer = new SurveyCodesAlphaSortClass();
					CodesList.Sort(comparer);
				}
				catch (Exception)
				{
				}
			}
		}

		/// <summary>
		/// An existing file is reloaded so content outside CODES survives. Each CODES element is
		/// emptied (RemoveAll also drops its attributes), and all codes are written into the first
		/// one. Any failure, including the final Save, is swallowed, so the caller gets no signal.
		/// </summary>
		public void SaveSurveyCodes()
		{ 	
			System.Xml.XmlDocument safeXMLDoc = new System.Xml.XmlDocument();
			safeXMLDoc.XmlResolver = null;

			try
			{
				System.Xml.XmlNode safeXMLCodesNode = null;
				
				System.Xml.XmlElement xe;
				System.Xml.XmlAttribute xa;

				if (System.IO.File.Exists(safeLoadedLibPath))
				{
					safeXMLDoc.Load(safeLoadedLibPath);

					System.Xml.XmlNodeList safeNodeList = safeXMLDoc.GetElementsByTagName("CODES");
					if (safeNodeList != null)
					{
						for (int i = 0; i < safeNodeList.Count; i++)
						{
							System.Xml.XmlNode safeNode = safeNodeList.Item(i);
							safeNode.RemoveAll();
						}
						safeXMLCodesNode = safeNodeList.Item(0);
					}
				}

				// No existing file or CODES element: a new document is started with an XML
				// declaration and a CODES root.
				if (safeXMLCodesNode == null)
				{
					System.Xml.XmlDeclaration xmldecl;
                    xmldecl = safeXMLDoc.CreateXmlDeclaration("1.0", "UTF-8", "");
					System.Xml.XmlNode rootNode = safeXMLDoc.AppendChild(xmldecl);

					safeXMLCodesNode = safeXMLDoc.CreateElement("CODES");
					System.Xml.XmlNode node = safeXMLDoc.AppendChild(safeXMLCodesNode);
				}

				for (int i = 0; i < CodesList.Count; i++)
				{
					SurveyCode surCode = CodesList[i];

					xe = safeXMLDoc.CreateElement("CODE");
					xa = safeXMLDoc.CreateAttribute("NAME");
					xa.Value = surCode.Code;
					var xatrib = xe.Attributes.Append(xa);
					xa = safeXMLDoc.CreateAttribute("DESC");
					xa.Value = surCode.Description;
					var xatrib1 = xe.Attributes.Append(xa);
					xa = safeXMLDoc.CreateAttribute("CODETYPE");
					xa.Value = ((Int16)surCode.Type).ToString();
					var xatrib2 = xe.Attributes.Append(xa);
					xa = safeXMLDoc.CreateAttribute("SYMBOL");
					xa.Value = surCode.SymbolID.ToString();
					var xatrib3 = xe.Attributes.Append(xa);
					xa = safeXMLDoc.CreateAttribute("SYMBOLSIZE");
					xa.Value = surCode.SymbolSize.ToString("F2", Common.nfs.nfi);
					var xatrib4 = xe.Attributes.Append(xa);
					xa = safeXMLDoc.CreateAttribute("LAYER");
					xa.Value = surCode.LayerName;
					var xatrib5 = xe.Attributes.Append(xa);

					// COLORARGB starts as the ARGB of white and is updated to match whatever COLOR
					// ends up holding.
					int iDefaultCol = XCAD.CADColor2ARGB((int)XPAD.Roads.DrawingColors.White);
					xa = safeXMLDoc.CreateAttribute("COLOR");
					if (surCode.Color >= 0)
					{
						xa.Value = surCode.Color.ToString();
						iDefaultCol = XCAD.CADColor2ARGB(surCode.Color);
					}
					else //colore ByLayer
					{
						// A negative color means ByLayer. If the named layer exists, its color is
						// written times three; for example, layer color 2 is written as "6", while
						// COLORARGB holds the ARGB of 2. Otherwise the negative value is written
						// unchanged, with white as COLORARGB.
						int iLaySurCode = xdoc.Layers.IndexOfName(surCode.LayerName);
						if (iLaySurCode >= 0)
						{
							PageEntry xlay = xdoc.Layers[iLaySurCode];
							xa.Value = (xlay.Layer*3).ToString();   //i codici salvano il decimale per il 3
							iDefaultCol = XCAD.CADColor2ARGB(xlay.Layer);
						}
						else
						{
							xa.Value = surCode.Color.ToString();
							if (surCode.Color >= 0)
							{
								iDefaultCol = XCAD.CADColor2ARGB(surCode.Color);
							}
							else
							{
								iDefaultCol = XCAD.CADColor2ARGB((int)XPAD.Roads.DrawingColors.White);
							}
						}
					}
					var xatrib6 = xe.Attributes.Append(xa);

					xa = safeXMLDoc.CreateAttribute("COLORARGB");
					xa.Value = iDefaultCol.ToString();
					var xatrib7 = xe.Attributes.Append(xa);

					xa = safeXMLDoc.CreateAttribute("LINETYPE");
					xa.Value = surCode.LinetypeName;
					var xatrib8 = xe.Attributes.Append(xa);

					xa = safeXMLDoc.CreateAttribute("LASTUSED");
					xa.Value = surCode.LastUsedDateTime.ToString();
					var xatrib9 = xe.Attributes.Append(xa);

					safeXMLCodesNode.AppendChild(xe);
				}

				// All ten slots are written; empty slots get an empty NAME, which loadCodes skips
				// on reload.
				for (int i = 0; i < QuickCodes.Count; i += 1)
				{
					xe = safeXMLDoc.CreateElement("QUICKCODE");
					xa = safeXMLDoc.CreateAttribute("INDEX");
					xa.Value = i.ToString();
					var xatrib5 = xe.Attributes.Append(xa);
					xa = safeXMLDoc.CreateAttribute("NAME");
					if (QuickCodes[i] != null)
					{
						xa.Value = QuickCodes[i].Code;
					}
					else
					{
						xa.Value = "";
					}
					var xatrib6 = xe.Attributes.Append(xa);

					var safeNode = safeXMLCodesNode.AppendChild(xe);
				}
				safeXMLDoc.Save(safeLoadedLibPath);
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Comparison is exact and case-sensitive, and the first match in list order wins.
		/// codeExcept is compared by reference, so an edited code can be checked for a duplicate
		/// name without matching itself.
		/// </summary>
		public bool FindCode(string sCode, SurveyCode codeExcept, out SurveyCode codeFound)
		{
			bool bReturn = false;
			codeFound = null;
			foreach (SurveyCode code in CodesList)
			{
				if (code != codeExcept)
				{
					if (code.Code == sCode)
					{
						codeFound = code;
						bReturn = true;
						break;
					}
				}
			}
			return bReturn;
		}

		/// <summary>
		/// Works like FindCode but on Description, with the same first-match and
		/// reference-exclusion rules.
		/// </summary>
		public bool FindDesc(string sDesc, SurveyCode codeExcept, out SurveyCode codeFound)
		{
			bool bReturn = false;
			codeFound = null;
			foreach (SurveyCode code in CodesList)
			{
				if (code != codeExcept)
				{
					if (code.Description == sDesc)
					{
						codeFound = code;
						bReturn = true;
						break;
					}
				}
			}
			return bReturn;
		}

		/// <summary>
		/// The out values are set to defaults first, so they stay defined when nothing matches. The
		/// result is true if at least one code, or one dot-separated part, is found.
		/// </summary>
		public bool GetCodeData(string sCode, out string sDesc, out int iLayer, out Int16 iSymbol, out Int16 iColor, out SurveyCodeType iCodeType, out float dSymbSize)
		{
			bool bResult = false;
			// default values
			sDesc = "";
			iLayer = xdoc.CadConfig.LayerPoints;
			iSymbol = (Int16)ResourceIds.GetInt(155181);
			iColor = EntityLayer.DefaultColor;
			iCodeType = SurveyCodeType.ctNONE;
			dSymbSize = 6;
			string[] codList;

			bool cmpCodes = false;
			SurveyCode surCode;

			// A full match takes priority, so a code whose own name contains dots is not split.
			if (FindCode(sCode, null, out surCode))
			{
				cmpCodes = true;
			}

			int loopStart, checkall;
			if (!cmpCodes)
			{
				codList = sCode.Split(SURVCODES_SEPARATOR);
			}
			else
			{
				codList = new string[1];
				codList[0] = sCode;
			}
			// Used as a first-match flag. For "BOR.ALB", where only "BOR" and "ALB" exist, the
			// descriptions are joined as "descBOR descALB". Layer, symbol, color, type and size
			// come only from BOR, the first part found.
			checkall = -1;
			for (loopStart = 0; loopStart < codList.Length; loopStart += 1)
			{
				if (FindCode(codList[loopStart], null, out surCode))
				{
					if (sDesc.Length > 0)
					{
						sDesc += ' ';
					}
					sDesc += surCode.Description;
					if (checkall == -1)
					{
						if (surCode.LayerID >= 0)
						{
							iLayer = surCode.LayerID;
						}
						else  if (surCode.LayerID < 0)
						{
							// A code with no layer index gets a layer named after its LayerName,
							// or its Code when that is empty. The layer is found or created with
							// the absolute value of the code's color and its linetype. The
							// resulting index and name are then cached on the code, so later calls
							// skip this step.
							if (surCode.Code.Length > 0 || surCode.LayerName.Length > 0)
							{
								string sNewLay = surCode.LayerName;
								if (sNewLay.Length == 0)
								{
									sNewLay = surCode.Code;
								}
								int ilayer = xdoc.Layers.IndexOfName(sNewLay);
								PageEntry layer;
								if (ilayer >= 0)
								{
									layer = xdoc.Layers[ilayer];
								}
								else
								{
									sNewLay = Utils.CorrectACADName(sNewLay);
									layer = xdoc.Layers.GetOrAdd(xdoc.Database, sNewLay, false, System.Math.Abs(surCode.Color), surCode.LinetypeID);
									// A newly created layer becomes the current one only when no
									// current layer is set.
									if (xdoc.CadConfig.CurrentLayer <= 0)
									{
										xdoc.CadConfig.CurrentLayer = layer.Order;
									}
								}

								iLayer = layer.Order;
								surCode.LayerID = layer.Order;
								surCode.LayerName = sNewLay;
							}
						}
						iSymbol = surCode.SymbolID;
						// iColor still holds EntityLayer.DefaultColor here, so the code's own
						// color is used only when that default is negative.
						if (iColor < 0)
						{
							iColor = surCode.Color;
						}
						else
						{
							iColor = EntityLayer.DefaultColor;
						}
						iCodeType = surCode.Type;
						dSymbSize = surCode.SymbolSize;
						checkall = 0;
					}
					bResult = true;
				}
			}
			return bResult;
		}

		/// <summary>
		/// Stops at the first code with a non-empty FeatureName. loadCodes sets FeatureName to
		/// empty for every code it reads.
		/// </summary>
		public bool ExistsGISFeature()
		{
			bool bResult = false;
			for (int i = 0; i < CodesList.Count; i += 1)
			{
				if (CodesList[i].FeatureName.Length > 0)
				{
					bResult = true;
					break;
				}
			}
			return bResult;
		}

		/// <summary>
		/// An existing code with the same exact name is updated in place and pointRenamed is set to
		/// true. Otherwise a new code is appended at the end of the list without re-sorting.
		/// </summary>
		public void AddSurveyCodeExternal(string sCode, string sDesc, string sLayerName, Int16 iColor, string sLinetypeName, Int16 iSymbol, float dSymbolSize, Int16 iType, out bool pointRenamed)
		{
			pointRenamed = false;

			SurveyCode surCode;
			if (FindCode(sCode, null, out surCode))  //il codice è già presente
			{
				surCode.Description = sDesc;
				surCode.SymbolID = iSymbol;
				surCode.SymbolSize = dSymbolSize;
				surCode.Type = (SurveyCodeType)iType;
				// An empty layer name keeps the current layer. A new name resets LayerID to -1, so
				// GetCodeData resolves or creates the layer on next use.
				if (sLayerName.Length > 0)
				{
					surCode.LayerName = sLayerName;
					surCode.LayerID = -1;
				}
				// Colors outside 0..255 are ignored, which leaves the previous color, or the
				// SurveyCode default for a new code.
				if (iColor >= 0 && iColor < 256)
				{
					surCode.Color = iColor;
				}
				pointRenamed = true;
			}
			else // aggiungo il codice
			{
				surCode = new SurveyCode();
				surCode.Code = sCode;
				surCode.Description = sDesc;
				surCode.SymbolID = iSymbol;
				surCode.SymbolSize = dSymbolSize;
				surCode.Type = (SurveyCodeType)iType;
				surCode.LayerID = -1;  //viene creato il layer quando viene selezionato il codice
				surCode.LayerName = sLayerName;
				if (iColor >= 0 && iColor < 256)
				{
					surCode.Color = iColor;
				}
				CodesList.Add(surCode);
			}
		}
	}
}
