/*
 * Holds a project's GIS feature definitions: features, their typed attributes, and a map from
 * survey codes to feature names. The data is stored as one compressed XML string in a database
 * record and loaded lazily. The first read of Features calls PrepareFeatures, which reads the
 * string through LoadBase and passes the parsed document to parseXML; Import sends an external
 * file through the same parser. fillXML rebuilds the XML from memory, for Export to a file or for
 * SaveGISFeatures, whose Save compresses, pads and writes the record. The remaining methods decode
 * a point's GIS data string, split by the three separator characters, into features, value arrays,
 * headers, and ASCII or RAW text.
 */
using MIRITIA.Core;
using Surveying;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using XPAD.Survey;

namespace XPAD.GIS {
   /// <summary>
   /// Contiene l'elenco delle features di un progetto e i codici a loro associati
   /// </summary>
   public partial class GISFeatures {
      /// <summary>
      /// Lunghezza massima del file XML che contiene le features
      /// </summary>
      private const int MAX_XML_LENGTH = 20000;

      /// <summary>
      /// Carattere separatore campi 
      /// </summary>
      public const char FIELD_SEPARATOR = (char)6;
      /// <summary>
      /// Carattere separatore attributi
      /// </summary>
      public const char ATTRIBUTE_SEPARATOR = (char)7;
      /// <summary>
      /// Carattere separatore features
      /// </summary>
      public const char FEATURE_SEPARATOR = (char)8;

      /// <summary>
      /// Filtro per il download/upload del file con le features
      /// </summary>
      public const string GISFEATURES_FILTER = "GIS features (*.xgd)|*.xgd";
      /// <summary>
      /// Extension matching GISFEATURES_FILTER, used with DEFAULT_GISFEATURES_FILE as the default
      /// export and import file.
      /// </summary>
      public const string DEFAULT_EXT = ".xgd";
      public const string DEFAULT_GISFEATURES_FILE = "GISFeatures.xgd";

      /// <summary>
      /// Se Vero non ho avuto cancellazioni per dati GIS della tavola corrente.
      /// Serve in caso di input continuo, quando ho cancellazioni non pulisco mai l'input.
      /// </summary>
      public bool FirstCancel;
      /// <summary>
      /// Se vero si è appena chiusa la mappa di input dei dati del GIS, serve per capire se pulire i punti della tavolo o no
      /// </summary>
      public bool InputGISData;

      /// <summary>
      /// Lista delle features contenute nel file
      /// </summary>
      private List<GISFeature> mFeatures;

      // proprietà caricate all'apertura del progetto e che determinano la locazione del file
      public long iRecPos;
      /// <summary>
      /// Position inside the record where the compressed string starts; PrepareFeatures seeks here
      /// rather than to iRecPos, while a non-zero iRecPos tells Save to edit the existing record
      /// instead of appending a new one.
      /// </summary>
      public long iRecPosHeader;

      /// <summary>
      /// Documento al quale appartengono le features
      /// </summary>
      private CommandLineInvoker mDocument;

      /// <summary>
      /// Elenca per ogni codice la codifica della feature
      /// </summary>
      private List<SurveyCode> mSureveyCodesToFeature;

      /// <summary>
      /// Vero se il record GIS esistente non è stato letto correttamente
      /// </summary>
      private bool mLoadFailed;

      /// <summary>
      /// Costruttore
      /// </summary>
      /// <param name="doc"></param>
      public GISFeatures(CommandLineInvoker doc) {
         // Both lists start null, so the stored data is read only on the first access to Features;
         // the two flags become true when their ResourceIds value is non-zero.
         mDocument = doc;
         mFeatures = null;
         mSureveyCodesToFeature = null;
         FirstCancel = ResourceIds.GetInt(332777) != 0;
         InputGISData = ResourceIds.GetInt(332781) != 0;
      }

      /// <summary>
      /// Lazy loader. PrepareFeatures creates the list before it reads anything, so after the first
      /// access this returns an empty or partly filled list rather than null, even when loading
      /// throws.
      /// </summary>
      public List<GISFeature> Features {
         get {
            if (mFeatures == null) {
               PrepareFeatures();
            }
            return mFeatures;
         }
      }

      /// <summary>
      /// Resetta gli oggetti
      /// </summary>
      /// <param name="bResetAll">Resetta anche i flag e la posizione del file</param>
      public void Reset(bool bResetAll) {
         // A full reset also zeroes both positions, so the next access to Features finds no record
         // and yields empty lists; a partial reset keeps the positions, so the next access reads
         // the stored record again.
         if (bResetAll) {
            FirstCancel = ResourceIds.GetInt(331965) != 0;
            InputGISData = ResourceIds.GetInt(331969) != 0;
            iRecPos = 0;
            iRecPosHeader = 0;
         }

         // Clear runs before the field is dropped, so any caller still holding the list obtained
         // from Features sees it empty too.
         if (mSureveyCodesToFeature != null) {
            mSureveyCodesToFeature.Clear();
            mSureveyCodesToFeature = null;
         }

         if (mFeatures != null) {
            mFeatures.Clear();
            mFeatures = null;
         }
      }

      /// <summary>
      /// Carica dal db la posizione del file coi dati, non accede al file, lo fa solo quando uro la proprietà Features
      /// </summary>
      /// <param name="db"></param>
      /// <param name="iPos"></param>
      public void Load(RecordFile db, long iPos) {
         // Only records where the data lives: iPos is the record, and the current db position is
         // taken as the start of the string for LoadBase to read later.
         iRecPos = iPos;
         iRecPosHeader = db.Position;
      }

      /// <summary>
      /// Reads one string from the current db position and removes the trailing '\0' padding that
      /// Save adds to reach a multiple of 10000. The padding is not part of the compressed text, so
      /// it must go before DecompressString.
      /// </summary>
      public void LoadBase(RecordFile db, ushort iVersion, out string sGISFeaturesXMLFile) {
         sGISFeaturesXMLFile = db.ReadString();
         sGISFeaturesXMLFile = sGISFeaturesXMLFile.TrimEnd('\0');
         sGISFeaturesXMLFile = StringCompressor.DecompressString(sGISFeaturesXMLFile);
      }

      /// <summary>
      /// Prepara l'elenco delle features
      /// </summary>
      private void PrepareFeatures() {
         // Builds both lists from the stored record; calling it again has no effect once mFeatures
         // exists.
         try {
            if (mFeatures == null) {
               mSureveyCodesToFeature = new List<SurveyCode>();
               mFeatures = new List<GISFeature>();
               mLoadFailed = false;

               // With no record (iRecPos 0) the string stays empty, so LoadXml throws and the
               // catch leaves empty lists with mLoadFailed false. A project without GIS data
               // reaches this state.
               string sDatiGis = "";
               if (iRecPos > 0) {
                  // altrimenti mi restituirebbe il puntatore della cls di cui ho aperto il doc
                  long l = mDocument.db.Position;
                  mDocument.db.Position = iRecPosHeader;
                  LoadBase(mDocument.db, 0, out sDatiGis);
                  mDocument.db.Position = l;
               }

               mFeatures.Clear();
               XmlDocument xmlDoc = new XmlDocument();
               // With a null resolver the parser fetches no external DTDs or entities named in the
               // stored XML.
               xmlDoc.XmlResolver = null;
               xmlDoc.LoadXml(sDatiGis);
               // A non-zero ResourceIds value makes parseXML give every feature and attribute a
               // fresh counter ID instead of the IDs stored in the XML.
               parseXML(xmlDoc, ResourceIds.GetInt(331993) != 0);
            }
         } catch {
            // The failure flag is set only when a stored record existed but could not be read or
            // parsed. SaveGISFeatures then refuses to save, so the unreadable record is not
            // overwritten with empty lists.
            mLoadFailed = iRecPos > 0;
         }
      }

      /// <summary>
      /// Acquisisce le features da un documento XML fornito
      /// </summary>
      /// <param name="xmlDoc"></param>
      /// <param name="bNewIds">Se vero ricalcola gli ID delle features</param>
      private void parseXML(XmlDocument xmlDoc, bool bNewIds) {
         // Codici di rilievo
         XmlNodeList nodeList = xmlDoc.GetElementsByTagName(Const.FEATURES_CODE_NODE);
         // GetElementsByTagName searches the whole document at any depth. Each code node that has
         // a code attribute becomes a SurveyCode; a missing name attribute throws, which aborts
         // the whole parse.
         if (nodeList != null) {
            foreach (XmlNode node in nodeList) {
               XmlNode attrCODE = node.Attributes.GetNamedItem(Const.FEATURES_CODE);
               if (attrCODE != null) {
                  SurveyCode newCode = new SurveyCode();
                  newCode.Code = attrCODE.Value;
                  newCode.FeatureName = node.Attributes.GetNamedItem(Const.FEATURES_CODE_NAME).Value;
                  // A non-empty feature name is copied onto the matching code in the document's
                  // own code list, if the document has that code; codes it lacks are only kept in
                  // mSureveyCodesToFeature.
                  if (newCode.FeatureName.Length > 0) {
                     SurveyCode c;
                     if (mDocument.Codes.FindCode(newCode.Code, null, out c)) {
                        c.FeatureName = newCode.FeatureName;
                     }
                  }

                  // Added even when the feature name is empty, and appended without clearing, so
                  // importing repeats codes already present.
                  mSureveyCodesToFeature.Add(newCode);
               }
            }
         }

         // features
         nodeList = xmlDoc.GetElementsByTagName(Const.FEATURE_NODE);
         if (nodeList != null) {
            // Feature nodes without a name attribute are skipped. Features are appended after any
            // already loaded, so Import adds to the current set, and nothing checks for duplicate
            // names or IDs.
            for (int i = 0; i < nodeList.Count; i++) {
               XmlNode nodeFeature = nodeList.Item(i);

               XmlNode attrNODENAME = nodeFeature.Attributes.GetNamedItem(Const.XML_GENERIC_NAME);
               if (attrNODENAME != null) {
                  GISFeature newFeature = new GISFeature();
                  newFeature.Name = attrNODENAME.Value;

                  // Fresh IDs come from the db counter in document order. Stored point data refers
                  // to features and attributes by ID (GetGISAttributes matches on them), so data
                  // written under the old IDs no longer matches after renumbering.
                  if (bNewIds) {
                     // x forza i nuovi id della mappa
                     newFeature.ID = mDocument.db.IncrementCounter();
                  } else {
                     // oppure usa quelli del gisfeatures.xml
                     if (nodeFeature.Attributes.GetNamedItem(Const.XML_ID) != null) {
                        // When the ID attribute is absent, the ID is left as GISFeature sets it.
                        newFeature.ID = (uint)Common.StringToInt(nodeFeature.Attributes.GetNamedItem(Const.XML_ID).Value);
                     }
                  }

                  // Each child of the feature node that has a name attribute becomes one
                  // attribute, in document order.
                  for (int j = 0; j < nodeFeature.ChildNodes.Count; j++) {
                     XmlNode nodeAttribute = nodeFeature.ChildNodes.Item(j);
                     attrNODENAME = nodeAttribute.Attributes.GetNamedItem(Const.XML_GENERIC_NAME);
                     if (attrNODENAME != null) {
                        GISAttribute newAttribute = new GISAttribute();
                        newAttribute.Name = attrNODENAME.Value;

                        if (bNewIds) {
                           // x forza i nuovi id della mappa
                           newAttribute.ID = mDocument.db.IncrementCounter();
                        } else {
                           // oppure usa quelli del gisfeatures.xml
                           if (nodeAttribute.Attributes.GetNamedItem(Const.XML_ID) != null) {
                              newAttribute.ID = (uint)Common.StringToInt(nodeAttribute.Attributes.GetNamedItem(Const.XML_ID).Value);
                           }
                        }

                        // Prompt and type are required: if either attribute is missing,
                        // GetNamedItem returns null, .Value throws, and the parse stops. The type
                        // is a number cast to GISAttributeType.
                        newAttribute.Prompt = nodeAttribute.Attributes.GetNamedItem(Const.ATTR_PROMPT).Value;
                        newAttribute.Type = (GISAttributeType)Common.StringToInt(nodeAttribute.Attributes.GetNamedItem(Const.ATTR_TYPE).Value);

                        // Integer attributes start unchecked with range 0..32767. Each of the four
                        // XML attributes overrides its default only when present and non-empty.
                        if (newAttribute.Type == GISAttributeType.GISAT_INTEGER) {
                           newAttribute.CheckMinValue = false;
                           newAttribute.CheckMaxValue = false;
                           newAttribute.MinValue = 0;
                           newAttribute.MaxValue = 32767;

                           // se esiste il nodo per la verifica del valore minimo allora leggo il flag "check min value" e
                           // se quest'ultimo vale vero leggo anche il valore minimo
                           if (nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_CHECK_MIN_VALUE) != null) {
                              // A check flag becomes true only when its text equals
                              // XML_ATTR_VALUE_TRUE; any other non-empty text gives false.
                              if (nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_CHECK_MIN_VALUE).Value != "") {
                                 newAttribute.CheckMinValue = nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_CHECK_MIN_VALUE).Value == Const.XML_ATTR_VALUE_TRUE;
                              }
                           }

                           // se esiste il nodo per la verifica del valore massimo allora leggo il flag "check max value" e
                           // se quest'ultimo vale vero leggo anche il valore massimo
                           if (nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_CHECK_MAX_VALUE) != null) {
                              if (nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_CHECK_MAX_VALUE).Value != "") {
                                 newAttribute.CheckMaxValue = nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_CHECK_MAX_VALUE).Value == Const.XML_ATTR_VALUE_TRUE;
                              }
                           }

                           // The min and max values are read whether or not the matching check
                           // flag is set. For example, min "-5" with the check flag false stores
                           // MinValue -5 with CheckMinValue false.
                           if (nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_MIN_VALUE) != null) {
                              if (nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_MIN_VALUE).Value != "") {
                                 newAttribute.MinValue = Common.StringToInt(nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_MIN_VALUE).Value);
                              }
                           }

                           if (nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_MAX_VALUE) != null) {
                              if (nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_MAX_VALUE).Value != "") {
                                 newAttribute.MaxValue = Common.StringToInt(nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_MAX_VALUE).Value);
                              }
                           }
                        } else if (newAttribute.Type == GISAttributeType.GISAT_DOUBLE) {
                           newAttribute.CheckMinValue = false;
                           newAttribute.CheckMaxValue = false;
                           newAttribute.MinValue = 0.0;
                           newAttribute.MaxValue = 32767.0;

                           // se esiste il nodo per la verifica del valore minimo allora leggo il flag "check min value" e
                           // se quest'ultimo vale vero leggo anche il valore minimo
                           if (nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_CHECK_MIN_VALUE) != null) {
                              if (nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_CHECK_MIN_VALUE).Value != "") {
                                 newAttribute.CheckMinValue = nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_CHECK_MIN_VALUE).Value == Const.XML_ATTR_VALUE_TRUE;
                              }
                           }

                           // se esiste il nodo per la verifica del valore massimo allora leggo il flag "check max value" e
                           // se quest'ultimo vale vero leggo anche il valore massimo
                           if (nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_CHECK_MAX_VALUE) != null) {
                              if (nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_CHECK_MAX_VALUE).Value != "") {
                                 newAttribute.CheckMaxValue = nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_CHECK_MAX_VALUE).Value == Const.XML_ATTR_VALUE_TRUE;
                              }
                           }

                           if (nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_MIN_VALUE) != null) {
                              if (nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_MIN_VALUE).Value != "") {
                                 newAttribute.MinValue = Common.StringToDouble(nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_MIN_VALUE).Value);
                              }
                           }

                           if (nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_MAX_VALUE) != null) {
                              if (nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_MAX_VALUE).Value != "") {
                                 newAttribute.MaxValue = Common.StringToDouble(nodeAttribute.Attributes.GetNamedItem(Const.XML_ATTR_MAX_VALUE).Value);
                              }
                           }
                        } else {
                           // Text, list, boolean and any other types have no range; both bounds
                           // are null, so fillXML writes them back as empty strings.
                           newAttribute.CheckMinValue = false;
                           newAttribute.CheckMaxValue = false;
                           newAttribute.MinValue = null;
                           newAttribute.MaxValue = null;
                        }

                        // A missing default attribute throws like the other required ones. A
                        // non-empty default is converted by type. For boolean, only
                        // XML_ATTR_VALUE_TRUE gives true. Types not named here leave DefaultValue
                        // unset.
                        if (nodeAttribute.Attributes.GetNamedItem(Const.ATTR_DEFAULT_VALUE).Value != "") {
                           if (newAttribute.Type == GISAttributeType.GISAT_TEXT || newAttribute.Type == GISAttributeType.GISAT_LIST) {
                              newAttribute.DefaultValue = nodeAttribute.Attributes.GetNamedItem(Const.ATTR_DEFAULT_VALUE).Value;
                           } else if (newAttribute.Type == GISAttributeType.GISAT_INTEGER) {
                              newAttribute.DefaultValue = Common.StringToInt(nodeAttribute.Attributes.GetNamedItem(Const.ATTR_DEFAULT_VALUE).Value);
                           } else if (newAttribute.Type == GISAttributeType.GISAT_DOUBLE) {
                              newAttribute.DefaultValue = Common.StringToDouble(nodeAttribute.Attributes.GetNamedItem(Const.ATTR_DEFAULT_VALUE).Value);
                           } else if (newAttribute.Type == GISAttributeType.GISAT_BOOLEAN) {
                              newAttribute.DefaultValue = nodeAttribute.Attributes.GetNamedItem(Const.ATTR_DEFAULT_VALUE).Value == Const.XML_ATTR_VALUE_TRUE;
                           }
                        } else {
                           // An empty default becomes "" for text and list, 0 for integer and
                           // double, and false for boolean.
                           if (newAttribute.Type == GISAttributeType.GISAT_TEXT || newAttribute.Type == GISAttributeType.GISAT_LIST) {
                              newAttribute.DefaultValue = "";
                           } else if (newAttribute.Type == GISAttributeType.GISAT_INTEGER || newAttribute.Type == GISAttributeType.GISAT_DOUBLE) {
                              newAttribute.DefaultValue = 0;
                           } else if (newAttribute.Type == GISAttributeType.GISAT_BOOLEAN) {
                              newAttribute.DefaultValue = false;
                           }
                        }

                        // Fixed-list, mode and require are also required attributes; mode is a
                        // number cast to GISAttributeMode, and the two flags are true only for
                        // XML_ATTR_VALUE_TRUE.
                        newAttribute.FixedList = nodeAttribute.Attributes.GetNamedItem(Const.ATTR_FIXED_LIST).Value == Const.XML_ATTR_VALUE_TRUE;
                        newAttribute.Mode = (GISAttributeMode)Common.StringToInt(nodeAttribute.Attributes.GetNamedItem(Const.ATTR_MODE).Value);
                        newAttribute.Require = nodeAttribute.Attributes.GetNamedItem(Const.ATTR_REQUIRE).Value == Const.XML_ATTR_VALUE_TRUE;

                        // per il tipo "elenco", aggiunge i valori della lista
                        if (nodeAttribute.ChildNodes.Count > 0) {
                           // Only the first child is read, as the container of list values;
                           // fillXML always writes the values element as the attribute's only
                           // child, so the two sides stay in step.
                           XmlNode nodeValues = nodeAttribute.ChildNodes.Item(0);

                           for (int k = 0; k < nodeValues.ChildNodes.Count; k++) {
                              XmlNode nodeValue = nodeValues.ChildNodes.Item(k);
                              attrNODENAME = nodeValue.Attributes.GetNamedItem(Const.ATTR_VALUE);
                              // Values are converted and added for text, integer and double
                              // attributes; for other types the value nodes add nothing.
                              if (attrNODENAME != null) {
                                 if (newAttribute.Type == GISAttributeType.GISAT_TEXT) {
                                    newAttribute.ListValues.Add(attrNODENAME.Value);
                                 } else if (newAttribute.Type == GISAttributeType.GISAT_INTEGER) {
                                    newAttribute.ListValues.Add(Common.StringToInt(attrNODENAME.Value));
                                 } else if (newAttribute.Type == GISAttributeType.GISAT_DOUBLE) {
                                    newAttribute.ListValues.Add(Common.StringToDouble(attrNODENAME.Value));
                                 }
                              }
                           }
                        }
                        newFeature.Attributes.Add(newAttribute);
                     }
                  }

                  mFeatures.Add(newFeature);
               }
            }
         }
      }

      /// <summary>
      /// Importa la descrizione dei dati da un file XML
      /// </summary>
      /// <param name="sXMLFileName"></param>
      public void Import(string sXMLFileName) {
         // Reading Features first loads the stored definitions, so the imported ones are appended
         // after them. A missing file does nothing. Any parse error is swallowed, possibly after
         // some features were already appended.
         if (Features != null) {
            if (File.Exists(sXMLFileName)) {
               XmlDocument xmlDoc = new XmlDocument();
               xmlDoc.XmlResolver = null;
               try {
                  xmlDoc.Load(sXMLFileName);
                  parseXML(xmlDoc, ResourceIds.GetInt(332145) != 0);
               } catch {

               }
            }
         }
      }

      /// <summary>
      ///  salva la stringa del file nel db
      /// </summary>
      /// <param name="db"></param>
      /// <param name="sGISFeaturesXMLFile"></param>
      public void Save(RecordFile db, string sGISFeaturesXMLFile) {
         // Locking the db's SyncRoot keeps the append or edit, the write and the commit together
         // while other threads use the same db.
         lock (db.SyncRoot) {
            bool b = false;
            // The first save appends a new GISData_table record and takes the resulting db
            // position as the string's start, for later reads. A position of 0 means the append
            // failed, and nothing is written.
            if (iRecPos == 0) {
               iRecPos = db.AppendRecord((short)DBTables.GISData_table, 0, 0);
               iRecPosHeader = db.Position;
               b = iRecPos > 0;
            } else {
               // An existing record is reopened at iRecPos; the string is written again at the
               // current position without updating iRecPosHeader. If TryBeginEdit fails, the save
               // is skipped without any error.
               b = db.TryBeginEdit(iRecPos);
            }
            if (b) {
               sGISFeaturesXMLFile = StringCompressor.CompressString(sGISFeaturesXMLFile);
               // Rounds the compressed length up to the next multiple of 10000. Example: length
               // 12345 gives Ceiling(1.2345) = 2, so 20000. Length 10000 stays 10000, and length 0
               // stays 0.
               int l = (int)((System.Math.Ceiling((double)sGISFeaturesXMLFile.Length / 10000)) * 10000);// questo perchè la stringa su android è allocata a 10000 bytes, non so il resto come è, la put va in errore se la deplienata non è divisibile per 10000
               // The '\0' padding is the part LoadBase trims before decompressing.
               sGISFeaturesXMLFile = sGISFeaturesXMLFile.PadRight(l, '\0');

               db.WriteString(sGISFeaturesXMLFile);
               db.CommitRecord();
            }
         }
      }

      /// <summary>
      /// Salva le features nel db
      /// </summary>
      public void SaveGISFeatures() {
         // Nothing is saved when the lists were never loaded (mFeatures null) or when the stored
         // record failed to parse; errors from building or writing are swallowed.
         if (mFeatures != null && !mLoadFailed) {
            XmlDocument xmlDoc = new XmlDocument();
            try {
               fillXML(xmlDoc);
               string s = xmlDoc.InnerXml;
               Save(mDocument.db, s);
            } catch {
            }
         }
      }

      /// <summary>
      /// Esporta le features del documento in un file XML
      /// </summary>
      /// <param name="fileName"></param>
      /// <returns></returns>
      public bool Export(string fileName) {
         // Returns false without writing when Features has never been read, since it tests
         // mFeatures directly; any error from building or saving the file also gives false.
         bool b = false;
         if (mFeatures != null) {
            XmlDocument xmlDoc = new XmlDocument();
            try {
               fillXML(xmlDoc);
               xmlDoc.Save(fileName);
               b = true;
            } catch {
               b = false;
            }
         }
         return b;
      }

      /// <summary>
      /// Compila un file xml da visualizzare
      /// </summary>
      /// <param name="xmlDoc"></param>
      private void fillXML(XmlDocument xmlDoc) {
         // Writes a declaration with ISO-8859-1 encoding, a main node, and two containers, one for
         // codes and one for features. Their element names come from StringTable.
         try {
            XmlElement element;
            XmlNode nodeMain = null;
            XmlNode nodeCodes = null;
            XmlNode nodeFeatures = null;

            if (nodeFeatures == null) {
               XmlDeclaration xmldecl = xmlDoc.CreateXmlDeclaration("1.0", "ISO-8859-1", "");
               XmlNode rootNode = xmlDoc.AppendChild(xmldecl);

               nodeMain = xmlDoc.CreateElement(Const.XML_MAIN_NODE);
               xmlDoc.AppendChild(nodeMain);

               nodeCodes = xmlDoc.CreateElement(StringTable.GetString2(28831));
               nodeMain.AppendChild(nodeCodes);

               nodeFeatures = xmlDoc.CreateElement(StringTable.GetString2(63779));
               nodeMain.AppendChild(nodeFeatures);
            }

            // The code map is taken from the document's current code list, not from
            // mSureveyCodesToFeature; only codes with a non-empty feature name are written.
            foreach (SurveyCode code in mDocument.Codes.CodesList) {
               if (code.FeatureName.Length > 0) {
                  element = xmlDoc.CreateElement(Const.FEATURES_CODE_NODE);

                  XmlAttribute attribute = xmlDoc.CreateAttribute(Const.FEATURES_CODE);
                  attribute.Value = code.Code;
                  element.Attributes.Append(attribute);

                  attribute = xmlDoc.CreateAttribute(Const.FEATURES_CODE_NAME);
                  attribute.Value = code.FeatureName;
                  element.Attributes.Append(attribute);

                  XmlNode codeNode = nodeCodes.AppendChild(element);
               }
            }

            // Reading Features here loads the stored definitions if needed. Every value is written
            // as text that parseXML reads back: numbers for type and mode, and the TRUE/FALSE
            // constants for flags.
            foreach (GISFeature feature in Features) {
               element = xmlDoc.CreateElement(Const.FEATURE_NODE);
               XmlAttribute attribute = xmlDoc.CreateAttribute(Const.XML_GENERIC_NAME);
               attribute.Value = feature.Name;
               XmlAttribute attrName = element.Attributes.Append(attribute);

               attribute = xmlDoc.CreateAttribute(Const.XML_ID);
               attribute.Value = feature.ID.ToString();
               XmlAttribute attrID = element.Attributes.Append(attribute);

               foreach (GISAttribute fieldAttribute in feature.Attributes) {
                  XmlElement fieldElement = xmlDoc.CreateElement(Const.ATTR_NODE);

                  attribute = xmlDoc.CreateAttribute(Const.XML_ID);
                  attribute.Value = fieldAttribute.ID.ToString();
                  XmlAttribute attrID1 = fieldElement.Attributes.Append(attribute);

                  attribute = xmlDoc.CreateAttribute(Const.XML_GENERIC_NAME);
                  attribute.Value = fieldAttribute.Name;
                  XmlAttribute attrName1 = fieldElement.Attributes.Append(attribute);

                  attribute = xmlDoc.CreateAttribute(Const.ATTR_PROMPT);
                  attribute.Value = fieldAttribute.Prompt;
                  XmlAttribute attrPrompt = fieldElement.Attributes.Append(attribute);

                  attribute = xmlDoc.CreateAttribute(Const.ATTR_TYPE);
                  attribute.Value = ((short)fieldAttribute.Type).ToString();
                  XmlAttribute attrType = fieldElement.Attributes.Append(attribute);

                  attribute = xmlDoc.CreateAttribute(Const.XML_ATTR_CHECK_MIN_VALUE);
                  if (fieldAttribute.CheckMinValue) {
                     attribute.Value = Const.XML_ATTR_VALUE_TRUE;
                  } else {
                     attribute.Value = Const.XML_ATTR_VALUE_FALSE;
                  }
                  XmlAttribute attrCheckMinVal = fieldElement.Attributes.Append(attribute);

                  attribute = xmlDoc.CreateAttribute(Const.XML_ATTR_CHECK_MAX_VALUE);
                  if (fieldAttribute.CheckMaxValue) {
                     attribute.Value = Const.XML_ATTR_VALUE_TRUE;
                  } else {
                     attribute.Value = Const.XML_ATTR_VALUE_FALSE;
                  }
                  XmlAttribute attrCheckMaxVal = fieldElement.Attributes.Append(attribute);

                  attribute = xmlDoc.CreateAttribute(Const.XML_ATTR_MIN_VALUE);
                  if (fieldAttribute.MaxValue != null) {
                     attribute.Value = fieldAttribute.MinValue.ToString();
                  } else {
                     attribute.Value = "";
                  }
                  XmlAttribute attrMinVal = fieldElement.Attributes.Append(attribute);

                  attribute = xmlDoc.CreateAttribute(Const.XML_ATTR_MAX_VALUE);
                  if (fieldAttribute.MaxValue != null) {
                     attribute.Value = fieldAttribute.MaxValue.ToString();
                  } else {
                     attribute.Value = "";
                  }
                  XmlAttribute attrMaxVal = fieldElement.Attributes.Append(attribute);

                  attribute = xmlDoc.CreateAttribute(Const.ATTR_DEFAULT_VALUE);
                  // Boolean defaults are written as the TRUE/FALSE constants that parseXML
                  // compares against; the other types use ToString, and a null default is written
                  // as an empty string.
                  if (fieldAttribute.DefaultValue != null) {
                     if (fieldAttribute.Type == GISAttributeType.GISAT_BOOLEAN) {
                        if ((bool)fieldAttribute.DefaultValue) {
                           attribute.Value = Const.XML_ATTR_VALUE_TRUE;
                        } else {
                           attribute.Value = Const.XML_ATTR_VALUE_FALSE;
                        }
                     } else {
                        attribute.Value = fieldAttribute.DefaultValue.ToString();
                     }
                  } else {
                     attribute.Value = "";
                  }
                  XmlAttribute attrDefVal = fieldElement.Attributes.Append(attribute);

                  attribute = xmlDoc.CreateAttribute(Const.ATTR_FIXED_LIST);
                  if (fieldAttribute.FixedList) {
                     attribute.Value = Const.XML_ATTR_VALUE_TRUE;
                  } else {
                     attribute.Value = Const.XML_ATTR_VALUE_FALSE;
                  }
                  XmlAttribute attrFixedVal = fieldElement.Attributes.Append(attribute);

                  attribute = xmlDoc.CreateAttribute(Const.ATTR_MODE);
                  attribute.Value = ((short)fieldAttribute.Mode).ToString();
                  XmlAttribute attrMode = fieldElement.Attributes.Append(attribute);

                  attribute = xmlDoc.CreateAttribute(Const.ATTR_REQUIRE);
                  if (fieldAttribute.Require) {
                     attribute.Value = Const.XML_ATTR_VALUE_TRUE;
                  } else {
                     attribute.Value = Const.XML_ATTR_VALUE_FALSE;
                  }
                  XmlAttribute attrRequire = fieldElement.Attributes.Append(attribute);

                  // The values element is appended even when the list is empty, so it is always
                  // the first child that parseXML reads for list values.
                  XmlElement nodeValues = xmlDoc.CreateElement(Const.ATTR_VALUES);
                  for (int i = 0; i < fieldAttribute.ListValues.Count; i++) {
                     XmlElement nodeValue = xmlDoc.CreateElement(StringTable.GetString2(63840));

                     attribute = xmlDoc.CreateAttribute(Const.ATTR_VALUE);
                     attribute.Value = fieldAttribute.ListValues[i].ToString();
                     XmlAttribute attrValue = nodeValue.Attributes.Append(attribute);

                     nodeValues.AppendChild(nodeValue);
                  }

                  fieldElement.AppendChild(nodeValues);

                  XmlNode fieldNode = element.AppendChild(fieldElement);
               }

               XmlNode featureNode = nodeFeatures.AppendChild(element);
            }
         } catch {
            // The exception is rethrown, so SaveGISFeatures and Export receive it and turn it into
            // no save or a false result.
            throw;
         }
      }

      /// <summary>
      /// Cerca una feature in base al suo ID
      /// </summary>
      /// <param name="ID"></param>
      /// <param name="feature"></param>
      /// <returns></returns>
      public bool FindFeature(uint ID, out GISFeature feature) {
         // Linear search that returns the first feature with this ID; going through Features
         // triggers loading on first use. The out value is null when nothing matches.
         bool b = false;
         feature = null;
         foreach (GISFeature f in Features) {
            if (f.ID == ID) {
               feature = f;
               b = true;
               break;
            }
         }
         return b;
      }

      /// <summary>
      /// Cerca una feature in base al suo nome
      /// </summary>
      /// <param name="sName"></param>
      /// <param name="feature"></param>
      /// <returns></returns>
      public bool FindFeature(string sName, out GISFeature feature) {
         // Compares names case-insensitively by upper-casing both sides and returns the first
         // match; a null sName throws.
         bool b = false;
         feature = null;
         foreach (GISFeature f in Features) {
            if (f.Name.ToUpper() == sName.ToUpper()) {
               feature = f;
               b = true;
               break;
            }
         }
         return b;
      }

      /// <summary>
      /// Each entry between FEATURE_SEPARATORs is split by FIELD_SEPARATOR: [0] feature ID, [1]
      /// must be non-empty, [2] attribute count x, then x items of "attributeID ATTRIBUTE_SEPARATOR
      /// value". Returns null, not an empty list, when nothing matches.
      /// </summary>
      public List<GISFeature> GetGISFeatures(string sGISData) {
         List<GISFeature> featuresList = null;
         try {
            if (sGISData.Length > 0) {
               if (Features != null) {
                  string[] sGISDataList = sGISData.Split(FEATURE_SEPARATOR);

                  // attributi di rilievo
                  for (int i = 0; i < sGISDataList.Length; i++) {
                     if (sGISDataList[i].Length > 0) {
                        // An entry with fewer than two fields throws IndexOutOfRangeException. The
                        // catch then returns the features gathered so far.
                        string[] tmp = sGISDataList[i].Split(FIELD_SEPARATOR);
                        if (tmp[0] != "") {
                           if (tmp[1] != "") {
                              int featureID = Common.StringToInt(tmp[0]); // ID GIS feature

                              GISFeature feature;
                              // Unknown feature IDs are skipped; a feature listed twice is added
                              // twice, in order.
                              if (FindFeature((uint)featureID, out feature)) {
                                 if (featuresList == null) {
                                    featuresList = new List<GISFeature>();
                                 }
                                 featuresList.Add(feature);
                              }
                           }
                        }
                     }
                  }
               }
            }
         } catch {

         }

         return featuresList;
      }


      /// <summary>
      /// Ottiene gli attributi di una feature al puntamento di un punto della tavola
      /// </summary>
      /// <param name="sGISData"></param>
      /// <param name="featureID"></param>
      /// <returns></returns>
      public string[] GetGISAttributes(string sGISData, uint featureID) {
         // Returns the values of the entry whose ID equals featureID, one slot per stored item. It
         // returns null when no entry matches, and if several entries match, the last one wins.
         string[] data = null;
         try {
            if (sGISData.Length > 0) {
               if (Features != null) {
                  string[] sGISDataList = sGISData.Split(FEATURE_SEPARATOR);

                  // attributi di rilievo
                  for (int i = 0; i < sGISDataList.Length; i++) {
                     if (sGISDataList[i].Length > 0) {
                        string[] tmp = sGISDataList[i].Split(FIELD_SEPARATOR);
                        if (tmp[0] != "") {
                           if (tmp[1] != "") {
                              int featureID2 = Common.StringToInt(tmp[0]); // ID GIS feature
                              if (featureID == featureID2) {
                                 GISFeature feature;
                                 if (FindFeature((uint)featureID2, out feature)) {
                                    int x = Common.StringToInt(tmp[2]);
                                    // Example: fields ["5", "x", "2", "11␇abc", "12␇TRUE"] give a
                                    // two-slot array read from fields 3 and 4. The slot of an
                                    // attribute ID the feature lacks stays null.
                                    data = new string[x]; // Prepara a restituire i dati

                                    // If x is larger than the number of items present, the index
                                    // error is caught and the partly filled array is returned.
                                    for (int j = 0; j < x; j++) {
                                       string sTemp = tmp[3 + j];
                                       string[] tmp2 = sTemp.Split(ATTRIBUTE_SEPARATOR);
                                       int attributeID = Common.StringToInt(tmp2[0]);

                                       GISAttribute attribute;
                                       if (feature.FindAttribute((uint)attributeID, out attribute)) {
                                          // Booleans become "1" or "0", doubles are reparsed and
                                          // reformatted with a StringTable format string and
                                          // Common.nfs.nfi, and other types are returned as
                                          // stored.
                                          if (attribute.Type == GISAttributeType.GISAT_BOOLEAN) {
                                             if (tmp2[1] == Const.XML_ATTR_VALUE_TRUE) {
                                                data[j] = "1";
                                             } else {
                                                data[j] = "0";
                                             }
                                          } else if (attribute.Type == GISAttributeType.GISAT_DOUBLE) {
                                             double dVal = Common.StringToDouble(tmp2[1]);
                                             data[j] = dVal.ToString(StringTable.GetString2(9916), Common.nfs.nfi);
                                          } else {
                                             data[j] = tmp2[1];
                                          }
                                       }
                                    }
                                 }
                              }
                           }
                        }
                     }
                  }
               }
            }
         } catch {

         }

         return data;
      }

      /// <summary>
      /// Preleva l'intestazione degli attributi per una feature
      /// </summary>
      /// <param name="idFeature"></param>
      /// <returns></returns>
      public ArrayList GetGISAttributesHeader(uint idFeature) {
         // Returns null for an unknown feature ID. Attributes in automatic mode are left out. Each
         // entry is the name, LIST_SEPARATOR, and the type as a number, for example "Depth" +
         // separator + "2".
         ArrayList aList = null;
         GISFeature feature = null;
         if (FindFeature(idFeature, out feature)) {
            aList = new ArrayList();
            for (int i = 0; i < feature.Attributes.Count; i++) {
               if (feature.Attributes[i].Mode != GISAttributeMode.GISAM_AUTOMATIC) {
                  aList.Add(feature.Attributes[i].Name + Common.LIST_SEPARATOR + (short)feature.Attributes[i].Type);
               }
            }
         }
         return aList;
      }

      /// <summary>
      /// Prepara gli attributi GIS per l'output ASCII
      /// </summary>
      /// <param name="sGISData"></param>
      /// <returns></returns>
      public string Attributes_ASCIIOut(string sGISData) {
         // Builds "name, OUTPUT_FIELD_SEPARATOR, value, LIST_SEPARATOR" for every known attribute
         // of every known feature in the string. The values stay raw, without the boolean and
         // double formatting of GetGISAttributes. Output keeps a trailing LIST_SEPARATOR and may
         // be cut short by a caught error.
         string data = "";
         try {
            if (sGISData.Length > 0) {
               if (Features != null) {
                  string[] sGISDataList = sGISData.Split(FEATURE_SEPARATOR);

                  // attributi di rilievo
                  for (int i = 0; i < sGISDataList.Length; i++) {
                     if (sGISDataList[i].Length > 0) {
                        string[] tmp = sGISDataList[i].Split(FIELD_SEPARATOR);
                        if (tmp[0] != "") {
                           if (tmp[1] != "") {
                              int featureID = Common.StringToInt(tmp[0]); // ID GIS feature

                              GISFeature feature;
                              if (FindFeature((uint)featureID, out feature)) {
                                 int x = Common.StringToInt(tmp[2]);
                                 for (int j = 0; j < x; j++) {
                                    string sTemp = tmp[3 + j];
                                    string[] tmp2 = sTemp.Split(ATTRIBUTE_SEPARATOR);
                                    int attributeID = Common.StringToInt(tmp2[0]);

                                    GISAttribute attribute;
                                    if (feature.FindAttribute((uint)attributeID, out attribute)) {
                                       data = data + attribute.Name + Const.EpgsOutput.OUTPUT_FIELD_SEPARATOR + tmp2[1] + Common.LIST_SEPARATOR;
                                    }
                                 }
                              }
                           }
                        }
                     }
                  }
               }
            }
         } catch {

         }

         return data;
      }

      /// <summary>
      /// Prepara gli attributi GIS dall'input RAW
      /// </summary>
      /// <param name="sData"></param>
      /// <returns></returns>
      public string Attributes_RAWIn(string[] sData) {
         // Runs only when the first item is the GIS_ATTRIBUTES marker; any other input returns an
         // empty string.
         string data = "";
         if (sData[0] == Const.EpgsInput.GIS_ATTRIBUTES) {
            string featureName = "";
            string attributeName = "";
            string sTemp = "";
            GISFeature feature = null;
            GISAttribute attribute = null;
            // Starts at 2 and grows by 9 for each attribute found; for example, two attributes
            // found give 2 + 9 + 9 = 20.
            int iLen = 2; // c'è anche l'intestazione del tipo degli attributi

            for (int i = 1; i < sData.Length; i++) {
               // Lines starting with this marker name a feature: the name is the text after the
               // first ten characters. FindFeature sets feature to null on a miss, so attribute
               // lines after an unknown feature are ignored.
               if (sData[i].StartsWith(StringTable.GetString2(63851))) {
                  featureName = sData[i].Substring(10);
                  if (FindFeature(featureName, out feature)) {
                     if (data.Length > 0) {
                        data = featureName + Common.LIST_SEPARATOR;
                     }
                  }
               } else if (sData[i].StartsWith(StringTable.GetString2(33784))) {
                  if (feature != null) {
                     // The attribute name is the text after the first twelve characters, looked up
                     // in the most recently found feature.
                     attributeName = sData[i].Substring(12);
                     if (feature.FindAttribute(attributeName, out attribute)) {
                        iLen += 9;
                        object[] objects = new object[5];
                        objects[0] = sTemp;
                        objects[1] = attribute.ID.ToString();
                        objects[2] = Common.LIST_SEPARATOR;
                        // The value written is the attribute definition's own Value, not text
                        // taken from sData. Each item ends with "|", and items for all features
                        // accumulate in one string.
                        objects[3] = Convert.ToString(attribute.Value);
                        objects[4] = "|";
                        sTemp = string.Concat(objects);
                     }
                  }
               }
            }

            // The result exists only if the last feature line named a known feature. It is that
            // name, LIST_SEPARATOR, the length counter, LIST_SEPARATOR, and the accumulated items.
            if (feature != null) {
               object[] objects = new object[5];
               objects[0] = featureName;
               objects[1] = Common.LIST_SEPARATOR;
               objects[2] = iLen.ToString();
               objects[3] = Common.LIST_SEPARATOR;
               objects[4] = sTemp;
               data = string.Concat(objects);
            }
         }
         return data;
      }

      /// <summary>
      /// Prepara gli attributi GIS per l'output RAW
      /// </summary>
      /// <param name="sGISData"></param>
      /// <returns></returns>
      public string Attributes_RAWOut(string sGISData) {
         // Writes one block per known feature entry, separated by Common.CR. Each block is
         // GIS_ATTRIBUTES_FEAT plus the feature name, then GIS_ATTRIBUTES_ATTR, name,
         // OUTPUT_FIELD_SEPARATOR and raw value for each known attribute.
         string data = "";
         try {
            if (sGISData.Length > 0) {
               if (Features != null) {
                  string[] sGISDataList = sGISData.Split(FEATURE_SEPARATOR);

                  // attributi di rilievo
                  for (int i = 0; i < sGISDataList.Length; i++) {
                     if (sGISDataList[i].Length > 0) {
                        string[] tmp = sGISDataList[i].Split(FIELD_SEPARATOR);
                        // Same entry layout as GetGISFeatures. An entry with fewer than two
                        // fields, or fewer items than its count, throws; the catch returns the
                        // text built so far.
                        if (tmp[0] != "" && tmp[1] != "") {
                           int featureID = Common.StringToInt(tmp[0]); // ID GIS feature
                           GISFeature feature;
                           if (FindFeature((uint)featureID, out feature)) {
                              if (data.Length > 0) {
                                 data += Common.CR;
                              }
                              data = data + Const.EpgsOutput.GIS_ATTRIBUTES_FEAT + feature.Name;
                              int x = Common.StringToInt(tmp[2]);
                              for (int j = 0; j < x; j++) {
                                 string sTemp = tmp[3 + j];
                                 string[] tmp2 = sTemp.Split(ATTRIBUTE_SEPARATOR);
                                 int attributeID = Common.StringToInt(tmp2[0]);

                                 GISAttribute attribute;
                                 if (feature.FindAttribute((uint)attributeID, out attribute)) {
                                    string[] strs = new string[5];
                                    strs[0] = data;
                                    strs[1] = Const.EpgsOutput.GIS_ATTRIBUTES_ATTR;
                                    strs[2] = attribute.Name;
                                    strs[3] = Const.EpgsOutput.OUTPUT_FIELD_SEPARATOR;
                                    strs[4] = tmp2[1];
                                    data = string.Concat(strs);
                                 }
                              }
                           }
                        }
                     }
                  }
               }
            }
         } catch {

         }
         return data;
      }
   }
}
