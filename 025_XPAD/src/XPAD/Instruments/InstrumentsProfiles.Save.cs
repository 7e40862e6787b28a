/*
 * Rewrites the instrument settings XML file kept under dataDirectory, one family of instrument
 * profiles at a time. Each Save method loads the file, removes the entries of its own family,
 * appends one freshly built entry per profile under the first profiles element, and saves the
 * whole document back. UpdateActiveProfile instead finds one existing entry by its attributes and
 * rebuilds only that entry's child settings. All five methods use the same path and the same
 * Append/Write helpers. They do nothing when the file does not already exist, so none of them
 * creates it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml;
using Java.IO;
using Android.Content;
using MIRITIA.Instruments;

namespace XPAD.Instruments
{
    public partial class InstrumentsProfiles
    {
        /// <summary>
        /// Replaces the GPS, total station and simulation entries with the profiles in lst and
        /// leaves entries of every other family as they were. Because the new elements are appended
        /// at the end of the profiles element, rewritten entries end up after the kept ones, so
        /// their position in the file changes on every save.
        /// </summary>
        public void SaveProfilesList(List<InstrumentProfile> lst)
        {
            // File is written with its System.IO namespace because Java.IO, which also has a File
            // type, is imported too. When the file is absent the method returns without writing
            // anything.
            if (System.IO.File.Exists(this.dataDirectory + AppConstants.FILE_INSTRUMENTS_SETTINGS))
            {
                XmlDocument xmlDoc = new XmlDocument();
                // With no resolver, loading the document does not fetch external entities or DTD
                // references.
                xmlDoc.XmlResolver = null;
                try
                {
                    // Every edit below happens in memory and reaches disk only through the single
                    // Save at the end. Any exception thrown before that point is swallowed by the
                    // empty catch, and the file keeps its previous content.
                    xmlDoc.Load(this.dataDirectory + AppConstants.FILE_INSTRUMENTS_SETTINGS);
                    //clear all embedded gps in file
                    XmlElement elem;
                    XmlAttribute attr;
                    // GetElementsByTagName returns a live list of matching descendants at any
                    // depth, in document order, so removing a node shrinks it immediately.
                    XmlNodeList lstInstruments = xmlDoc.GetElementsByTagName(AppConstants.INSTRUMENTS);
                    if (lstInstruments != null)
                    {
                        XmlNode intrs;
                        XmlNode type;                        
                        // j advances only when the current entry is kept, because removal shifts
                        // the next entry into slot j. Example: [GPS, LASER, TPS] with j=0 removes
                        // GPS and leaves [LASER, TPS] with j still 0; LASER is kept and j becomes
                        // 1; TPS is removed, Count drops to 1, and the loop ends.
                        for (int j = 0; j < lstInstruments.Count; )
                        {
                            intrs = lstInstruments.Item(j);
                            // An entry with no type attribute is always kept.
                            type = intrs.Attributes.GetNamedItem(AppConstants.TYPE);
                            if (type != null)
                            {
                                // Only the GPS, TPS and GPS simulation families, and entries whose
                                // type is empty as written for RTK profiles, are dropped here.
                                // Every entry of those types is replaced by the contents of lst,
                                // and an empty lst leaves none of them in the file.
                                if (type.Value == AppConstants.GPS ||
                                   type.Value == AppConstants.TPS ||
                                    type.Value == AppConstants.GPSSIMULATION ||
                                    type.Value == "")
                                {
                                    // RemoveAll clears the entry's attributes and children, then
                                    // RemoveChild detaches it from whichever node is its parent.
                                    intrs.RemoveAll();                                    
                                    XmlNode remove = intrs.ParentNode.RemoveChild(intrs);                                    
                                }
                                else
                                {
                                    j++;
                                }
                            }
                            else
                            {
                                j++;
                            }
                        }
                    }
                    lstInstruments = xmlDoc.GetElementsByTagName(AppConstants.PROFILES);
                    if (lstInstruments != null)
                    {
                        // Every new entry goes under the first profiles element, even if the
                        // removed entries sat under a different parent. With no profiles element
                        // Item(0) is null, so the first AppendChild throws and nothing is saved.
                        // An empty lst never reaches AppendChild, and the file is saved with only
                        // the removals applied.
                        XmlNode prof = lstInstruments.Item(0);

                        //update file
                        for (int i = 0; i < lst.Count; i++)
                        {
                            InstrumentProfile iprof = lst[i];

                            // Attributes are added in the order type, name, id, active, and the
                            // children follow.
                            elem = xmlDoc.CreateElement(AppConstants.INSTRUMENTS);
                            attr = xmlDoc.CreateAttribute(AppConstants.TYPE);
                            // This mapping has to stay identical to the one in
                            // UpdateActiveProfile, because that method locates entries by
                            // comparing against the same type string.
                            if (iprof.IntrumentType == InstrumentType.itGPSRover) attr.Value = AppConstants.GPS;
                            else if (iprof.IntrumentType == InstrumentType.itTotalStation) attr.Value = AppConstants.TPS;
                            else if (iprof.IntrumentType == InstrumentType.GpsNmeaSimulation) attr.Value = AppConstants.GPSSIMULATION;
                            XmlAttribute tipo = elem.Attributes.Append(attr);
                            attr = xmlDoc.CreateAttribute(AppConstants.NAME);
                            attr.Value = iprof.Name;

                            tipo = elem.Attributes.Append(attr);
                            attr = xmlDoc.CreateAttribute(AppConstants.ID);
                            // The id is stored as the ToString text of IDInstrument, which is also
                            // the form UpdateActiveProfile compares against.
                            attr.Value = iprof.IDInstrument.ToString();
                            tipo = elem.Attributes.Append(attr);
                            attr = xmlDoc.CreateAttribute(AppConstants.ACTIVE);
                            // The stored active flag is one of the four keys UpdateActiveProfile
                            // uses to find this entry again.
                            if (iprof.Current)
                            {
                                attr.Value = AppStringConstants.BOOLTRUE;
                                int id = iprof.IDInstrument;
                            }
                            else
                                attr.Value = AppStringConstants.BOOLFALSE;
                            elem.Attributes.Append(attr);

                            // Communication settings are always the first child, ahead of any
                            // type-specific block.
                            AppendCommSettings(xmlDoc, elem, iprof.ComSettings);

                            if (iprof.IntrumentType == InstrumentType.itGPSRover ||
                               iprof.IntrumentType == InstrumentType.GpsNmeaSimulation)
                            {
                                // GPS rover and simulation profiles must be InstrumentProfileGPS
                                // instances. Any other class throws InvalidCastException here,
                                // which aborts the whole save. The last argument is true only for
                                // the profile whose ID equals ID_GPS_NMEA_SIMULATION.
                                WriteGpsSettings(xmlDoc, elem, ((MIRITIA.Instruments.GPS.InstrumentProfileGPS)iprof).GPSSettings,
                                    (iprof.IDInstrument == ID_GPS_NMEA_SIMULATION));
                            }
                            // RTK profiles get two children, RTK settings first and antenna
                            // settings second. The two blocks share the same condition, so
                            // reordering them changes the child order in the file.
                            if (iprof.IntrumentType == InstrumentType.GpsRTK ||
                                iprof.IntrumentType == InstrumentType.GpsRTK_ST)
                            {
                                AppendRtkSettings(xmlDoc, elem, ((MIRITIA.Instruments.GPS.InstrumentProfileGPS)iprof).RTKSettings);
                            }
                            if (iprof.IntrumentType == InstrumentType.GpsRTK ||
                                iprof.IntrumentType == InstrumentType.GpsRTK_ST)
                            {
                                AppendGpsAntenna(xmlDoc, elem, ((MIRITIA.Instruments.GPS.InstrumentProfileGPS)iprof).AntennaSettings);
                            }

                            if (iprof.IntrumentType == InstrumentType.itTotalStation)
                            {
                                // Targets are written in the fixed order IR, RL, Tape, followed by
                                // the TPS settings. The cast requires total station profiles to be
                                // InstrumentProfileTPS.
                                AppendTpsTarget(xmlDoc, elem,((MIRITIA.Instruments.TPS.InstrumentProfileTPS)iprof).TargetIR, AppConstants.TARGETIR);
                                AppendTpsTarget(xmlDoc, elem,((MIRITIA.Instruments.TPS.InstrumentProfileTPS)iprof).TargetRL, AppConstants.TARGETRL);
                                AppendTpsTarget(xmlDoc, elem,((MIRITIA.Instruments.TPS.InstrumentProfileTPS)iprof).TargetTape, AppConstants.TARGETTAPE);
                                WriteTpsSettings(xmlDoc, elem, ((MIRITIA.Instruments.TPS.InstrumentProfileTPS)iprof).TPSSettings);
                            }

                            // The new entry becomes the last child of the profiles element.
                            XmlNode el = prof.AppendChild(elem);
                        }
                    }
                    // Writes the whole document back to the path it was loaded from.
                    xmlDoc.Save(this.dataDirectory + AppConstants.FILE_INSTRUMENTS_SETTINGS);
                }
                catch
                {

                }
            }        
        }

        /// <summary>
        /// Follows the same remove-then-append pattern as SaveProfilesList, but only for laser
        /// disto entries. Entries of every other type, including those with an empty type, are left
        /// alone.
        /// </summary>
        public void SaveLaserDistoProfilesList(List<InstrumentProfile> lst)
        {
            if (System.IO.File.Exists(this.dataDirectory + AppConstants.FILE_INSTRUMENTS_SETTINGS))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                try
                {
                    xmlDoc.Load(this.dataDirectory + AppConstants.FILE_INSTRUMENTS_SETTINGS);
                    XmlElement elem;
                    XmlAttribute attr;
                    XmlNodeList lstInstruments = xmlDoc.GetElementsByTagName(AppConstants.INSTRUMENTS);
                    if (lstInstruments != null)
                    {
                        XmlNode intrs;
                        XmlNode type;
                        // As above, j is not advanced after a removal because the live list shifts
                        // the next entry into slot j.
                        for (int j = 0; j < lstInstruments.Count; )
                        {
                            intrs = lstInstruments.Item(j);
                            type = intrs.Attributes.GetNamedItem(AppConstants.TYPE);
                            if (type != null)
                            {
                                // Only entries whose type matches LASERDISTO exactly are removed.
                                if (type.Value == AppConstants.LASERDISTO)
                                {
                                    intrs.RemoveAll();
                                    XmlNode remove = intrs.ParentNode.RemoveChild(intrs);
                                }
                                else
                                {
                                    j++;
                                }
                            }
                            else
                            {
                                j++;
                            }
                        }
                    }
                    lstInstruments = xmlDoc.GetElementsByTagName(AppConstants.PROFILES);
                    if (lstInstruments != null)
                    {
                        // As in SaveProfilesList, a missing profiles element makes AppendChild
                        // throw, and the save is dropped unless lst is empty.
                        XmlNode prof = lstInstruments.Item(0);

                        for (int i = 0; i < lst.Count; i++)
                        {
                            InstrumentProfile iprof = lst[i];

                            elem = xmlDoc.CreateElement(AppConstants.INSTRUMENTS);
                            attr = xmlDoc.CreateAttribute(AppConstants.TYPE);
                            // The type is always LASERDISTO, whatever the profile's IntrumentType
                            // is, so every element of lst is treated as a laser disto.
                            attr.Value = AppConstants.LASERDISTO;
                            XmlAttribute tipo = elem.Attributes.Append(attr);

                            attr = xmlDoc.CreateAttribute(AppConstants.NAME);
                            attr.Value = iprof.Name;
                            tipo = elem.Attributes.Append(attr);
                            attr = xmlDoc.CreateAttribute(AppConstants.ID);
                            attr.Value = iprof.IDInstrument.ToString();
                            tipo = elem.Attributes.Append(attr);
                            attr = xmlDoc.CreateAttribute(AppConstants.ACTIVE);
                            if (iprof.Current)
                            {
                                attr.Value = AppStringConstants.BOOLTRUE;
                                int id = iprof.IDInstrument;
                            }
                            else
                                attr.Value = AppStringConstants.BOOLFALSE;
                            tipo = elem.Attributes.Append(attr);

                            AppendCommSettings(xmlDoc, elem, iprof.ComSettings);

                            // Every element of lst must be an InstrumentProfileLaserDisto. A
                            // failed cast aborts the loop, and nothing already built in memory
                            // reaches the file.
                            WriteLaserDistoSettings(xmlDoc, elem, ((MIRITIA.Instruments.Laser.InstrumentProfileLaserDisto)iprof).LaserDistoSettings);

                            XmlNode el = prof.AppendChild(elem);
                        }
                    }
                    // Nothing is written to disk before this single save.
                    xmlDoc.Save(this.dataDirectory + AppConstants.FILE_INSTRUMENTS_SETTINGS);
                }
                catch
                {

                }
            }        
        }

        /// <summary>
        /// Same pattern as the laser disto save, restricted to entries whose type is ESOUNDER.
        /// </summary>
        public void SaveESounderProfilesList(List<InstrumentProfile> lst)
        {
            if (System.IO.File.Exists(this.dataDirectory + AppConstants.FILE_INSTRUMENTS_SETTINGS))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                try
                {
                    xmlDoc.Load(this.dataDirectory + AppConstants.FILE_INSTRUMENTS_SETTINGS);
                    XmlElement elem;
                    XmlAttribute attr;
                    XmlNodeList lstInstruments = xmlDoc.GetElementsByTagName(AppConstants.INSTRUMENTS);
                    if (lstInstruments != null)
                    {
                        XmlNode intrs;
                        XmlNode type;
                        for (int j = 0; j < lstInstruments.Count; )
                        {
                            intrs = lstInstruments.Item(j);
                            type = intrs.Attributes.GetNamedItem(AppConstants.TYPE);
                            if (type != null)
                            {
                                // Only ESOUNDER entries are dropped, and all other families
                                // survive.
                                if (type.Value == AppConstants.ESOUNDER)
                                {
                                    intrs.RemoveAll();
                                    XmlNode remove = intrs.ParentNode.RemoveChild(intrs);
                                }
                                else
                                {
                                    j++;
                                }
                            }
                            else
                            {
                                j++;
                            }
                        }
                    }
                    lstInstruments = xmlDoc.GetElementsByTagName(AppConstants.PROFILES);
                    if (lstInstruments != null)
                    {
                        XmlNode prof = lstInstruments.Item(0);

                        for (int i = 0; i < lst.Count; i++)
                        {
                            InstrumentProfile iprof = lst[i];

                            elem = xmlDoc.CreateElement(AppConstants.INSTRUMENTS);
                            attr = xmlDoc.CreateAttribute(AppConstants.TYPE);
                            // The type is fixed to ESOUNDER for every profile in lst.
                            attr.Value = AppConstants.ESOUNDER;
                            XmlAttribute tipo = elem.Attributes.Append(attr);

                            attr = xmlDoc.CreateAttribute(AppConstants.NAME);
                            attr.Value = iprof.Name;
                            tipo = elem.Attributes.Append(attr);
                            attr = xmlDoc.CreateAttribute(AppConstants.ID);
                            attr.Value = iprof.IDInstrument.ToString();
                            tipo = elem.Attributes.Append(attr);
                            attr = xmlDoc.CreateAttribute(AppConstants.ACTIVE);
                            if (iprof.Current)
                            {
                                attr.Value = AppStringConstants.BOOLTRUE;
                                int id = iprof.IDInstrument;
                            }
                            else
                                attr.Value = AppStringConstants.BOOLFALSE;
                            tipo = elem.Attributes.Append(attr);

                            AppendCommSettings(xmlDoc, elem, iprof.ComSettings);

                            // Requires InstrumentProfileESounder. Any other class throws, and the
                            // whole save is abandoned by the empty catch.
                            WriteESounderSettings(xmlDoc, elem, ((MIRITIA.Instruments.ESounder.InstrumentProfileESounder)iprof).ESounderSettings);

                            XmlNode el = prof.AppendChild(elem);
                        }
                    }
                    xmlDoc.Save(this.dataDirectory + AppConstants.FILE_INSTRUMENTS_SETTINGS);
                }
                catch
                {

                }
            }        
        }

        /// <summary>
        /// Same pattern for locator entries, but each rebuilt entry carries only its attributes and
        /// communication settings, with no type-specific block.
        /// </summary>
        public void SaveLocatorProfilesList(List<InstrumentProfile> lst)
        {
            if (System.IO.File.Exists(this.dataDirectory + AppConstants.FILE_INSTRUMENTS_SETTINGS))
            {
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                try
                {
                    xmlDoc.Load(this.dataDirectory + AppConstants.FILE_INSTRUMENTS_SETTINGS);
                    XmlElement elem;
                    XmlAttribute attr;
                    XmlNodeList lstInstruments = xmlDoc.GetElementsByTagName(AppConstants.INSTRUMENTS);
                    if (lstInstruments != null)
                    {
                        XmlNode intrs;
                        XmlNode type;
                        for (int j = 0; j < lstInstruments.Count; )
                        {
                            intrs = lstInstruments.Item(j);
                            type = intrs.Attributes.GetNamedItem(AppConstants.TYPE);
                            if (type != null)
                            {
                                // Only LOCATOR entries are removed.
                                if (type.Value == AppConstants.LOCATOR)
                                {
                                    intrs.RemoveAll();
                                    XmlNode remove = intrs.ParentNode.RemoveChild(intrs);
                                }
                                else
                                {
                                    j++;
                                }
                            }
                            else
                            {
                                j++;
                            }
                        }
                    }
                    lstInstruments = xmlDoc.GetElementsByTagName(AppConstants.PROFILES);
                    if (lstInstruments != null)
                    {
                        XmlNode prof = lstInstruments.Item(0);

                        for (int i = 0; i < lst.Count; i++)
                        {
                            InstrumentProfile iprof = lst[i];

                            elem = xmlDoc.CreateElement(AppConstants.INSTRUMENTS);
                            attr = xmlDoc.CreateAttribute(AppConstants.TYPE);
                            // The type is fixed to LOCATOR for every profile in lst.
                            attr.Value = AppConstants.LOCATOR;
                            XmlAttribute tipo = elem.Attributes.Append(attr);

                            attr = xmlDoc.CreateAttribute(AppConstants.NAME);
                            attr.Value = iprof.Name;
                            tipo = elem.Attributes.Append(attr);
                            attr = xmlDoc.CreateAttribute(AppConstants.ID);
                            attr.Value = iprof.IDInstrument.ToString();
                            tipo = elem.Attributes.Append(attr);
                            attr = xmlDoc.CreateAttribute(AppConstants.ACTIVE);
                            if (iprof.Current)
                            {
                                attr.Value = AppStringConstants.BOOLTRUE;
                                int id = iprof.IDInstrument;
                            }
                            else
                                attr.Value = AppStringConstants.BOOLFALSE;
                            tipo = elem.Attributes.Append(attr);

                            AppendCommSettings(xmlDoc, elem, iprof.ComSettings);

                            // Locator entries are appended after all kept entries, as in the other
                            // save methods.
                            XmlNode el = prof.AppendChild(elem);
                        }
                    }
                    xmlDoc.Save(this.dataDirectory + AppConstants.FILE_INSTRUMENTS_SETTINGS);
                }
                catch
                {

                }
            }        
        }

        /// <summary>
        /// Rebuilds the child settings of one existing entry in place, leaving its attributes and
        /// its position in the file untouched. Nothing is added when no entry matches.
        /// </summary>
        public void UpdateActiveProfile(InstrumentProfile profile)
        {
            if (System.IO.File.Exists(this.dataDirectory + AppConstants.FILE_INSTRUMENTS_SETTINGS))
            {
                String type = "";
                // Uses the same mapping as SaveProfilesList. Any other type leaves the string
                // empty, which matches the empty type attribute that SaveProfilesList writes for
                // RTK profiles.
                if (profile.IntrumentType == InstrumentType.itGPSRover) type = AppConstants.GPS;
                else if (profile.IntrumentType == InstrumentType.itTotalStation) type = AppConstants.TPS;
                else if (profile.IntrumentType == InstrumentType.GpsNmeaSimulation) type = AppConstants.GPSSIMULATION;
                String idInstrument = profile.IDInstrument.ToString();
                String active;
                // The stored flag is compared with the profile's current state, so the entry is
                // found only if Current has not changed since the last save. Example: stored
                // active false and profile.Current true means only entries stored as true are
                // candidates.
                if (profile.Current) 
                    active = AppStringConstants.BOOLTRUE;
                else 
                    active = AppStringConstants.BOOLFALSE;
                XmlDocument xmlDoc = new XmlDocument();
                xmlDoc.XmlResolver = null;
                try
                {
                    xmlDoc.Load(this.dataDirectory + AppConstants.FILE_INSTRUMENTS_SETTINGS);
                    XmlNodeList lstInstruments = xmlDoc.GetElementsByTagName(AppConstants.INSTRUMENTS);
                    if (lstInstruments != null)
                    {
                        XmlNode el;
                        XmlNode avt;
                        XmlNode nm;
                        XmlNode typ;
                        XmlNode id;
                        // An entry matches only when all four attributes, active, name, type and
                        // id, are present and equal to the profile's values. A missing attribute
                        // skips the entry.
                        for (int i = 0; i < lstInstruments.Count; i++)
                        {
                            el = lstInstruments.Item(i);
                            avt = el.Attributes.GetNamedItem(AppConstants.ACTIVE);                            
                            nm = el.Attributes.GetNamedItem(AppConstants.NAME);
                            typ = el.Attributes.GetNamedItem(AppConstants.TYPE);
                            id = el.Attributes.GetNamedItem(AppConstants.ID);

                            if (avt != null)
                            {
                                if (avt.Value == active)
                                {
                                    if (nm != null)
                                    {
                                        if (nm.Value == profile.Name)
                                        {
                                            if (typ != null)
                                            {
                                                if (typ.Value == type)
                                                {
                                                    if (id != null)
                                                    {
                                                        if (id.Value == idInstrument)
                                                        {
                                                            // Children are removed one at a time from index 0
                                                            // until none remain. RemoveAll is not used here
                                                            // because it would also strip the name, type, id and
                                                            // active attributes that identify the entry.
                                                            while(el.HasChildNodes)
                                                            {
                                                                el.RemoveChild(el.ChildNodes[0]);
                                                            }                                                                                                                    

                                                            //in any case save comsettings
                                                            AppendCommSettings(xmlDoc, el, profile.ComSettings);
                                                            // Children are rebuilt in the same order and under
                                                            // the same type rules as in SaveProfilesList, so an
                                                            // updated entry has the same layout as a freshly
                                                            // saved one.
                                                            if (profile.IntrumentType == InstrumentType.itGPSRover ||
                                                                profile.IntrumentType == InstrumentType.GpsNmeaSimulation)
                                                            {
                                                                WriteGpsSettings(xmlDoc, el, ((MIRITIA.Instruments.GPS.InstrumentProfileGPS)profile).GPSSettings,
                                                                    (profile.IDInstrument == InstrumentsProfiles.ID_GPS_NMEA_SIMULATION));                                                                    
                                                            }
                                                            // RTK settings come before antenna settings here
                                                            // too.
                                                            if (profile.IntrumentType == InstrumentType.GpsRTK ||
                                                               profile.IntrumentType == InstrumentType.GpsRTK_ST)
                                                            {
                                                                AppendRtkSettings(xmlDoc, el, ((MIRITIA.Instruments.GPS.InstrumentProfileGPS)profile).RTKSettings);
                                                            }
                                                            if (profile.IntrumentType == InstrumentType.GpsRTK ||
                                                                profile.IntrumentType == InstrumentType.GpsRTK_ST)
                                                            {
                                                                AppendGpsAntenna(xmlDoc, el, ((MIRITIA.Instruments.GPS.InstrumentProfileGPS)profile).AntennaSettings);                                                                
                                                            }
                                                            if (profile.IntrumentType == InstrumentType.itTotalStation)
                                                            {
                                                                // Targets IR, RL and Tape, then the TPS settings,
                                                                // follow SaveProfilesList's order.
                                                                AppendTpsTarget(xmlDoc, el, ((MIRITIA.Instruments.TPS.InstrumentProfileTPS)profile).TargetIR, AppConstants.TARGETIR);
                                                                AppendTpsTarget(xmlDoc, el, ((MIRITIA.Instruments.TPS.InstrumentProfileTPS)profile).TargetRL, AppConstants.TARGETRL);
                                                                AppendTpsTarget(xmlDoc, el, ((MIRITIA.Instruments.TPS.InstrumentProfileTPS)profile).TargetTape, AppConstants.TARGETTAPE);
                                                                WriteTpsSettings(xmlDoc, el, ((MIRITIA.Instruments.TPS.InstrumentProfileTPS)profile).TPSSettings);    
                                                            }

                                                            // The file is saved only when a match is found, and
                                                            // break stops the scan, so only the first matching
                                                            // entry is updated.
                                                            xmlDoc.Save(this.dataDirectory + AppConstants.FILE_INSTRUMENTS_SETTINGS);
                                                            break;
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
                catch (Exception ex)
                {
                    // Unlike the Save methods, which discard failures silently, this method
                    // records the exception message through LogManager after setting its Active
                    // flag.
                    MIRITIA.LogManager.Active = true;
                    MIRITIA.LogManager.WriteLogFile(ex.Message);
                }
            }        
        }
    }
}
