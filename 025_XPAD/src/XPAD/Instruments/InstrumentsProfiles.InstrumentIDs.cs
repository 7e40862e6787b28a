/*
 * Maps an instrument type, brand and model to a numeric instrument ID, and maps that ID to GPS
 * antenna data. It also loads and saves a Bluetooth device list kept as XML in the app storage
 * folder. GetInstrumentID produces the ID that GetAntennaDetails, GetAntennaOffsetParams and the
 * two series checks consume. For example, a brand LocalizedString02 and model LocalizedString23
 * under the first type branch yield ID_GPS_ZALNOLIX_ZENITH25; that ID gets model string 23685,
 * offset params 23727/23738, and IsZenith25Series true. LoadBTDevicesList and SaveBTDevicesList
 * use the same file name, element name and attribute names, so a saved list reads back in the same
 * shape.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using Surveying;

namespace XPAD.Instruments
{
	public partial class InstrumentsProfiles
	{	
		#region "Public methods.				
		/// <summary>
		/// Resolves the ID in three levels: type, then brand, then model. The first matching branch
		/// returns at once. Every unmatched model, unmatched brand, or unmatched type falls to its
		/// own resource-looked-up fallback value, so callers can tell at which level the lookup
		/// failed. Comparisons are exact, case-sensitive string equality against the localized
		/// names.
		/// </summary>
		public static int GetInstrumentID(InstrumentType type, string sBrand, string sModel)
		{
			// The enum value is cast to int and compared with a looked-up integer, so the branch
			// taken depends on the resource table rather than on the enum member names.
			if ((int) type == ResourceIds.GetInt(127454)) 
			{
				// The model checks run in order and the first equal string wins, so the order only
				// matters if two localized strings share a value.
				if (sBrand == LocalizedString01) 
				{
					if (sModel == LocalizedString18) {
						return ID_GPS_NMEA_GENERIC;
					}
					if (sModel == LocalizedString19) {
						return ID_GPS_NMEA_SIMULATION;
					}
					if (sModel == LocalizedString20) {
						return ID_GPS_NMEA_GPSHW;
					}
					// This is the per-brand fallback for an unknown model, distinct from the
					// per-type fallback below.
					return ResourceIds.GetInt(127458);
				} 
				else if (sBrand == LocalizedString05) 
				{
					if (sModel == LocalizedString26) {
						return ID_GPS_PREXISO_GNSS;	
					}
					return ResourceIds.GetInt(127462);
				} 
				else if (sBrand == LocalizedString02) 
				{
					if (sModel == LocalizedString22) {
						return ID_GPS_ZALNOLIX_ZENITH15;
					}
					if (sModel == LocalizedString21) {
						return ID_GPS_PREXISO_GNSS;
					}
					if (sModel == LocalizedString23) {
						return ID_GPS_ZALNOLIX_ZENITH25;
					}
					if (sModel == LocalizedString24) {
						return ID_GPS_ZALNOLIX_ZENITH35;
					}
					if (sModel == LocalizedString25) {
						return ID_GPS_ZALNOLIX_ZENITH35PRO;
					}
					return ResourceIds.GetInt(127466);
				}
				else if (sBrand == LocalizedString03) 
				{ 
					// This brand lists no models under this type, so it always returns its
					// fallback here.
					return ResourceIds.GetInt(127470);
				}
				else if (sBrand == LocalizedString16) 
				{ 
					if (sModel == LocalizedString27) {
						return ID_GPS_STONEX_S10;
					}

					return ResourceIds.GetInt(127474);
				}
				else if (sBrand == LocalizedString17) 
				{ 
					if (sModel == LocalizedString28) {
						return ID_GPS_HITARGET_QBOX8;
					}

					return ResourceIds.GetInt(127478);
				}
				// A brand not listed under this type returns this type-level fallback.
				return ResourceIds.GetInt(127482);
			} 
			else if ((int) type == ResourceIds.GetInt(127486)) 
			{
				// This type branch repeats most of the first branch's brand and model mappings,
				// but has no LocalizedString17 brand. That brand therefore returns the type-level
				// fallback here.
				if (sBrand == LocalizedString01) {
					if (sModel == LocalizedString18) {
						return ID_GPS_NMEA_GENERIC;	
					}
					if (sModel == LocalizedString19) {
						return ID_GPS_NMEA_SIMULATION;
					}
					if (sModel == LocalizedString20) {
						return ID_GPS_NMEA_GPSHW;
					}
					return ResourceIds.GetInt(127490);
				}
				else if (sBrand == LocalizedString05) 
				{
					if (sModel == LocalizedString26) {
						return ID_GPS_PREXISO_GNSS;	
					}
					return ResourceIds.GetInt(127494);
				} 
				else if (sBrand == LocalizedString02) 
				{
					if (sModel == LocalizedString22) {
						return ID_GPS_ZALNOLIX_ZENITH15;
					}
					if (sModel == LocalizedString21) {
						return ID_GPS_PREXISO_GNSS;
					}
					if (sModel == LocalizedString23) {
						return ID_GPS_ZALNOLIX_ZENITH25;
					}
					if (sModel == LocalizedString24) {
						return ID_GPS_ZALNOLIX_ZENITH35;
					}
					if (sModel == LocalizedString25) {
						return ID_GPS_ZALNOLIX_ZENITH35PRO;
					}
					return ResourceIds.GetInt(127498);
				} 
				else if (sBrand == LocalizedString03) 
				{ 
					return ResourceIds.GetInt(127502);
				}
				else if (sBrand == LocalizedString16) 
				{ 
					if (sModel == LocalizedString27) {
						return ID_GPS_STONEX_S10;
					}

					return ResourceIds.GetInt(127506);
				}
				return ResourceIds.GetInt(127510);
			} 
			else if ((int) type == ResourceIds.GetInt(127514)) 
			{
				// This type branch maps several brands, each with its own set of models, to the
				// ID_TPS_* constants.
				if (sBrand == LocalizedString06) {
					if (sModel == LocalizedString29) {
						return ID_TPS_MANUAL;	
					}															
					return ResourceIds.GetInt(127518);
				}				
				else if (sBrand == LocalizedString02) 
				{
					if (sModel == LocalizedString30) {
						return ID_TPS_ZALNOLIX_GSIONLINE;	
					}
					if (sModel == LocalizedString33) {
						return ID_TPS_ZALNOLIX_GEOCOM;	
					}
					if (sModel == LocalizedString34) {
						return ID_TPS_ZALNOLIX_GEOCOM_ZOOM2550;	
					}
					if (sModel == LocalizedString35) {
						return ID_TPS_ZALNOLIX_ZOOM80;	
					}
					if (sModel == LocalizedString37) {
						return ID_TPS_ZALNOLIX_ZOOM90;		
					}
					if (sModel == LocalizedString31) {
						return ID_TPS_ZALNOLIX_ZIPP20;		
					}
					if (sModel == LocalizedString32) {
						return ID_TPS_ZALNOLIX_ZOOM40;	
					}
					if (sModel == LocalizedString38) {
						return ID_TPS_ZALNOLIX_ZOOM90_BTLR;	
					}
					if (sModel == LocalizedString36) {
						return ID_TPS_ZALNOLIX_ZOOM80_BTLR;	
					}
					return ResourceIds.GetInt(127522);
				} 
				else if (sBrand == LocalizedString03) 
				{ 
					// Two different model strings map to the same ID_TPS_ALRINOR_GEOCOM.
					if ((sModel == LocalizedString39) || (sModel == LocalizedString41)) {		
						return ID_TPS_ALRINOR_GEOCOM;	
					}
					if (sModel == LocalizedString40) {	
						return ID_TPS_ALRINOR_FLEXLINEPLUS;	
					}

					if(sModel == LocalizedString42 ){
						return ID_TPS_ALRINOR_GSIONLINE;
					}

					if(sModel == LocalizedString43 ){
						return ID_TPS_ALRINOR_GEOCOMAUTO;
					}
					if(sModel == LocalizedString44 ){
						return ID_TPS_ALRINOR_GEOCOM_1200;
					}
					return ResourceIds.GetInt(127526);
				} 
				else if (sBrand == LocalizedString08) 
				{ 
					if (sModel == LocalizedString46) {		
						return ID_TPS_SOKKIA_SET;	
					}
					if (sModel == LocalizedString45) {	
						return ID_TPS_SOKKIA_BASIC;	
					}					
					return ResourceIds.GetInt(127530);
				} 
				else if (sBrand == LocalizedString07) 
				{ 
					if (sModel == LocalizedString47) {		
						return ID_TPS_NIKON_STANDARD;	
					}
					return ResourceIds.GetInt(127534);
				} 
				else if (sBrand == LocalizedString11) 
				{ 
					if (sModel == LocalizedString51) {		
						return ID_TPS_TOPCON_GTS;	
					}
					if (sModel == LocalizedString52) {		
						return ID_TPS_TOPCON_GPT;	
					}
					if (sModel == LocalizedString53) {		
						return ID_TPS_TOPCON_GPT_MOTORIZED;	
					}
					return ResourceIds.GetInt(127538);
				}
				else if (sBrand == LocalizedString04) 
				{ 
					if (sModel == LocalizedString54) {		
						return ID_TPS_PENTAX_BASIC;	
					}
					return ResourceIds.GetInt(127542);
				} 
				else if (sBrand == LocalizedString09) 
				{ 
					if (sModel == LocalizedString49) {		
						return ID_TPS_BRIMETO_5600;	
					}
					return ResourceIds.GetInt(127546);
				}
				else if (sBrand == LocalizedString10) 
				{ 
					if (sModel == LocalizedString50) {		
						return ID_TPS_GEODIMETER_600;	
					}
					return ResourceIds.GetInt(127550);
				}
				// A brand not listed under this type returns this type-level fallback.
				return ResourceIds.GetInt(127554);
			}
			else if ((int) type == ResourceIds.GetInt(127558)) 
			{
				// This type branch covers two brands, each mapping its models to an
				// ID_LASERDISTO_* constant.
				if (sBrand == LocalizedString03) 
				{ 
					if (sModel == LocalizedString55) {
						return ID_LASERDISTO_ALRINOR_DISTO;
					}
					if (sModel == LocalizedString56) {
						return ID_LASERDISTO_ALRINOR_DISTO_BLE;
					}
					return ResourceIds.GetInt(127562);
				} 
				else if (sBrand == LocalizedString15) 
				{ 
					if (sModel == LocalizedString57) {
						return ID_LASERDISTO_BOSCH_DISTO;
					}
					return ResourceIds.GetInt(127566);
				}
				return ResourceIds.GetInt(127570);
			} 
			else if ((int) type == ResourceIds.GetInt(127574)) 
			{
				// This type branch maps two brands, each with one model, to the ID_ESOUNDER_*
				// constants.
				if (sBrand == LocalizedString13) 
				{
					if (sModel == LocalizedString58) {
						return ID_ESOUNDER_OHMEX_SONARMITE;
					}
					return ResourceIds.GetInt(127578);
				}				
				else if (sBrand == LocalizedString12) 
				{
					if (sModel == LocalizedString59) {
						return ID_ESOUNDER_SIMULATION;
					}
					return ResourceIds.GetInt(127582);
				}
				return ResourceIds.GetInt(127586);				
			}
			else if ((int) type == ResourceIds.GetInt(127590)) 
			{
				// This type branch has a single brand with a single model.
				if (sBrand == LocalizedString14) 
				{
					if (sModel == LocalizedString60) {
						return ID_LOCATOR_EZICAT;
					}
					return ResourceIds.GetInt(127594);
				}				
				return ResourceIds.GetInt(127598);				
			}			
			// Returned when the type matches none of the looked-up type values.
			return ResourceIds.GetInt(127602);
		}
		#endregion
		
		#region "Antenna's profiles. GPS and TPS"
		/// <summary>
		/// Replaces the contents of lstAntennas with exactly one GPSAntenna for the given ID. Each
		/// branch adds one antenna and returns, and any unlisted ID (including all non-GPS IDs)
		/// gets the fallback antenna at the end. Offsets come from the resource table as doubles.
		/// </summary>
		public static void GetAntennaDetails(int iID, List<GPSAntenna> lstAntennas)
		{
			// The list is cleared first, so any caller-supplied entries are discarded even when
			// the ID is unknown.
			lstAntennas.Clear();
			
			// The three NMEA IDs share one model string and one pair of offsets.
			if(iID == ID_GPS_NMEA_GENERIC || iID == ID_GPS_NMEA_SIMULATION || iID == ID_GPS_NMEA_GPSHW) {
				GPSAntenna tmpAntenna = new GPSAntenna();
				tmpAntenna.Model = StringTable.GetString2(23641);
				tmpAntenna.OffsetL1 = ResourceIds.GetDouble(127606);
				tmpAntenna.OffsetL2 = ResourceIds.GetDouble(127614);
				lstAntennas.Add(tmpAntenna);
				return;
			}														
			if(iID == ID_GPS_PREXISO_GNSS) {
				GPSAntenna tmpAntenna = new GPSAntenna();
				tmpAntenna.Model = StringTable.GetString2(23641);
				tmpAntenna.OffsetL1 = ResourceIds.GetDouble(127622);
				tmpAntenna.OffsetL2 = ResourceIds.GetDouble(127630);
				lstAntennas.Add(tmpAntenna);
				return;					
			}
			if(iID == ID_GPS_ZALNOLIX_ZENITH15) {
				GPSAntenna tmpAntenna = new GPSAntenna();
				tmpAntenna.Model = StringTable.GetString2(23662);
				tmpAntenna.OffsetL1 = ResourceIds.GetDouble(127638);
				tmpAntenna.OffsetL2 = ResourceIds.GetDouble(127646);
				lstAntennas.Add(tmpAntenna);
				return;					
			}
			if(iID == ID_GPS_ZALNOLIX_ZENITH25) {
				GPSAntenna tmpAntenna = new GPSAntenna();
				tmpAntenna.Model = StringTable.GetString2(23685);
				tmpAntenna.OffsetL1 = ResourceIds.GetDouble(127654);
				tmpAntenna.OffsetL2 = ResourceIds.GetDouble(127662);
				lstAntennas.Add(tmpAntenna);
				return;					
			}
			// These three IDs share one antenna. They are the same set IsZenith35Series tests and
			// that GetAntennaOffsetParams groups.
			if(iID == ID_GPS_ZALNOLIX_ZENITH35 || iID == ID_GPS_ZALNOLIX_ZENITH35PRO || iID == ID_GPS_STONEX_S10) {
				GPSAntenna tmpAntenna = new GPSAntenna();
				tmpAntenna.Model = StringTable.GetString2(23641);
				tmpAntenna.OffsetL1 = ResourceIds.GetDouble(127670);
				tmpAntenna.OffsetL2 = ResourceIds.GetDouble(127678);
				lstAntennas.Add(tmpAntenna);
				return;					
			}
			if(iID == ID_GPS_HITARGET_QBOX8) {
				GPSAntenna tmpAntenna = new GPSAntenna();
				tmpAntenna.Model = StringTable.GetString2(23641);
				tmpAntenna.OffsetL1 = ResourceIds.GetDouble(127686);
				tmpAntenna.OffsetL2 = ResourceIds.GetDouble(127694);
				lstAntennas.Add(tmpAntenna);
				return;					
			}
			// The fallback antenna has its own model string (23708) and its own offsets.
			GPSAntenna tmpAntenna2 = new GPSAntenna();
			tmpAntenna2.Model = StringTable.GetString2(23708);
			tmpAntenna2.OffsetL1 = ResourceIds.GetDouble(127702);
			tmpAntenna2.OffsetL2 = ResourceIds.GetDouble(127710);
			lstAntennas.Add(tmpAntenna2);																			
		}
		
		/// <summary>
		/// Returns the two offset parameter strings for an ID, or two empty strings when the ID is
		/// not listed.
		/// </summary>
		public static void GetAntennaOffsetParams(int iID, out string sL1, out string sL2)
		{
			// Both outs are set to empty first, which satisfies the out-parameter rule and gives
			// the result for unlisted IDs.
			sL1 = "";
			sL2 = "";
			// ID_GPS_PREXISO_GNSS and the Zenith35 group below return the same pair of strings
			// (23749/23760). Only this first pair of IDs gets 23727/23738.
			if(iID == ID_GPS_ZALNOLIX_ZENITH25 || iID == ID_GPS_ZALNOLIX_ZENITH15) {
				sL1 = StringTable.GetString2(23727);
				sL2 = StringTable.GetString2(23738);
				return;	
			}			
			if(iID == ID_GPS_PREXISO_GNSS) {
				sL1 = StringTable.GetString2(23749);
				sL2 = StringTable.GetString2(23760);
				return;	
			}						
			if(iID == ID_GPS_ZALNOLIX_ZENITH35 || iID == ID_GPS_ZALNOLIX_ZENITH35PRO || iID == ID_GPS_STONEX_S10) {
				sL1 = StringTable.GetString2(23749);
				sL2 = StringTable.GetString2(23760);
				return;	
			}
		}
		
		/// <summary>
		/// True only for the three IDs that GetAntennaDetails and GetAntennaOffsetParams group
		/// together.
		/// </summary>
		public static bool IsZenith35Series(int iID)
		{
			if(iID == ID_GPS_ZALNOLIX_ZENITH35 || iID == ID_GPS_ZALNOLIX_ZENITH35PRO || iID == ID_GPS_STONEX_S10) {
				return true;
			}
			return false;
		}

		/// <summary>
		/// True only for the two IDs that GetAntennaOffsetParams pairs in its first branch. Each of
		/// these two IDs gets its own antenna in GetAntennaDetails.
		/// </summary>
		public static bool IsZenith25Series(int iID)
		{
			if(iID == ID_GPS_ZALNOLIX_ZENITH15 || iID == ID_GPS_ZALNOLIX_ZENITH25) {
				return true;
			}
			return false;
		}
		#endregion
				
		#region "BT Devices parameters"
		/// <summary>
		/// Appends one SessionState to lst for each qualifying element in the device file. lst is
		/// not cleared, so earlier entries remain.
		/// </summary>
		public static void LoadBTDevicesList(ArrayList lst)
		{
			string sCurrentDirectory = AppStorageDirectory;
			// If the file is missing, nothing is added and no error is raised.
			if(File.Exists(sCurrentDirectory + StringTable.GetString2(20933))) {				
				XmlDocument doc = new XmlDocument();
				// With a null resolver, Load does not fetch external DTDs or entities referenced
				// by the file.
				doc.XmlResolver = null;
				try {
					doc.Load(sCurrentDirectory + StringTable.GetString2(20933));		
					// Every element with this tag name anywhere in the document is treated as one
					// device record.
					XmlNodeList nodeParameters = doc.GetElementsByTagName(StringTable.GetString2(23771));		
					if(nodeParameters != null) {	
						SessionState tmpBTDevice;		
						XmlNode nodeToProcess; 
						XmlNode nodeParameter;
						// The loop start and step come from the resource table, not from literals.
						for(int i = ResourceIds.GetInt(127726); i < nodeParameters.Count; i += ResourceIds.GetInt(127738)) {
							nodeToProcess = nodeParameters.Item(i);									
							tmpBTDevice = new SessionState();
							nodeParameter = nodeToProcess.Attributes.GetNamedItem(StringTable.GetString2(9198));
							if(nodeParameter != null) {
								tmpBTDevice.FirstValue = nodeParameter.Value;
							}
							nodeParameter = nodeToProcess.Attributes.GetNamedItem(StringTable.GetString2(23776));
							if(nodeParameter != null) {
								tmpBTDevice.SecondValue = nodeParameter.Value;
							}
							nodeParameter = nodeToProcess.Attributes.GetNamedItem(StringTable.GetString2(21065));
							if(nodeParameter != null) {
								tmpBTDevice.ThirdValue = nodeParameter.Value;
							}	
							nodeParameter = nodeToProcess.Attributes.GetNamedItem(StringTable.GetString2(23783));
							if(nodeParameter != null) {
								tmpBTDevice.FourthValue = nodeParameter.Value;
							}	
							nodeParameter = nodeToProcess.Attributes.GetNamedItem(StringTable.GetString2(23798));
							if(nodeParameter != null) {
								tmpBTDevice.IsActive = Convert.ToBoolean(nodeParameter.Value);
							}																																	
							// A record is kept only when both its first and fourth values are
							// longer than their thresholds. Attributes that are absent leave those
							// properties at whatever SessionState initializes them to.
							if(tmpBTDevice.FirstValue.Length > ResourceIds.GetInt(127730)) {	
								if(tmpBTDevice.FourthValue.Length > ResourceIds.GetInt(127734)) {
									lst.Add(tmpBTDevice);	
								}
							}
						}
					}					
				} catch(Exception) {
				}				
			}
		}
		
		/// <summary>
		/// Rewrites the device list inside the existing file. If the file is missing, nothing is
		/// written. Any exception, including a lst item that is not a SessionState, is swallowed,
		/// and because Save comes last in the try block, the file is then left unchanged.
		/// </summary>
		public static void SaveBTDevicesList(ArrayList lst)
		{
			string sCurrentDirectory = AppStorageDirectory;
			if(File.Exists(sCurrentDirectory + StringTable.GetString2(20933))) {
				XmlDocument doc = new XmlDocument();
				doc.XmlResolver = null;
				try {
					doc.Load(sCurrentDirectory + StringTable.GetString2(20933));		
					// The container elements are looked up by a different tag name than the device
					// records, which are created under the 23771 tag below.
					XmlNodeList nodeParameters = doc.GetElementsByTagName(StringTable.GetString2(23811));						
					if(nodeParameters != null) {	
						XmlNode nodeToProcess; 
						for(int i = ResourceIds.GetInt(127742); i < nodeParameters.Count; i += ResourceIds.GetInt(127746)) {
							nodeToProcess = nodeParameters.Item(i);									
							// RemoveAll strips the children and attributes of every matched
							// container, so the old device records are dropped before new ones are
							// added.
							nodeToProcess.RemoveAll();
						}	
						// The new records are all appended under the single container picked by
						// this looked-up index.
						nodeToProcess = nodeParameters.Item(ResourceIds.GetInt(127750));																										
						SessionState tmpBTDevice;		
						XmlElement tmpXMLElement;
						XmlAttribute attr;
						for(int i = ResourceIds.GetInt(127754); i < lst.Count; i += ResourceIds.GetInt(127758)) {
							tmpBTDevice = (SessionState) lst[i];
							// The element and attribute names match the ones LoadBTDevicesList
							// reads, so the saved records load back.
							tmpXMLElement = doc.CreateElement(StringTable.GetString2(23771));	
							attr = doc.CreateAttribute(StringTable.GetString2(9198));
							attr.Value = tmpBTDevice.FirstValue;
							XmlAttribute resultName = tmpXMLElement.Attributes.Append(attr);
							attr = doc.CreateAttribute(StringTable.GetString2(23776));
							attr.Value = tmpBTDevice.SecondValue;
							XmlAttribute resultDisplayName= tmpXMLElement.Attributes.Append(attr);		
							attr = doc.CreateAttribute(StringTable.GetString2(21065));
							attr.Value = tmpBTDevice.ThirdValue;
							XmlAttribute resultAddress = tmpXMLElement.Attributes.Append(attr);	
							attr = doc.CreateAttribute(StringTable.GetString2(23783));
							attr.Value = tmpBTDevice.FourthValue;
							XmlAttribute resultFourthValue = tmpXMLElement.Attributes.Append(attr);	
							attr = doc.CreateAttribute(StringTable.GetString2(23798));
							// bool.ToString writes "True" or "False", which Convert.ToBoolean
							// parses on load.
							attr.Value = tmpBTDevice.IsActive.ToString();
							XmlAttribute resultUsingLR = tmpXMLElement.Attributes.Append(attr);																					
							XmlNode newInst2 = nodeToProcess.AppendChild(tmpXMLElement);							
						}
					}			
					// The document is saved back to the same path it was loaded from.
					doc.Save(sCurrentDirectory + StringTable.GetString2(20933));
				} catch(Exception) {
				}				
			}
		}	
		#endregion			
	}
}
