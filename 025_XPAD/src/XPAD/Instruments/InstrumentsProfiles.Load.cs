using System;
using System.Collections.Generic;
using System.Xml;
using MIRITIA.Communication;
using MIRITIA.Instruments;
using MIRITIA.Instruments.ESounder;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.Laser;
using MIRITIA.Instruments.Locator;
using MIRITIA.Instruments.TPS;

namespace XPAD.Instruments
{
    public partial class InstrumentsProfiles
    {
        /// <summary>
        /// Adds the GPS, GPS simulation and total station profiles of the profiles file to lst, as
        /// SaveProfilesList writes them. Gives the index in lst of the active one, or -1.
        /// </summary>
        public int LoadProfilesList(List<InstrumentProfile> lst)
        {
            return LoadProfiles(lst, delegate (string type)
            {
                if (type == AppConstants.GPS)
                    return new InstrumentProfileGPS(true);
                if (type == AppConstants.GPSSIMULATION)
                {
                    InstrumentProfileGPS gps = new InstrumentProfileGPS(true);
                    gps.IntrumentType = InstrumentType.GpsNmeaSimulation;
                    return gps;
                }
                if (type == AppConstants.TPS)
                    return new InstrumentProfileTPS();
                return null;
            });
        }

        /// <summary>Adds the laser distance meter profiles to lst; gives the index of the active one, or -1.</summary>
        public int LoadLaserDistoProfilesList(List<InstrumentProfile> lst)
        {
            return LoadProfiles(lst, type => type == AppConstants.LASERDISTO ? new InstrumentProfileLaserDisto() : null);
        }

        /// <summary>Adds the echo sounder profiles to lst; gives the index of the active one, or -1.</summary>
        public int LoadESounderProfilesList(List<InstrumentProfile> lst)
        {
            return LoadProfiles(lst, type => type == AppConstants.ESOUNDER ? new InstrumentProfileESounder() : null);
        }

        /// <summary>Adds the locator profiles to lst; gives the index of the active one, or -1.</summary>
        public int LoadLocatorProfilesList(List<InstrumentProfile> lst)
        {
            return LoadProfiles(lst, type => type == AppConstants.LOCATOR ? new InstrumentProfileLocator() : null);
        }

        // Reads each instrument entry whose type the factory takes, with its common attributes and
        // the settings elements that the Save methods append.
        private int LoadProfiles(List<InstrumentProfile> lst, Func<string, InstrumentProfile> create)
        {
            int active = -1;
            string path = this.dataDirectory + AppConstants.FILE_INSTRUMENTS_SETTINGS;
            if (!System.IO.File.Exists(path))
                return active;
            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.XmlResolver = null;
            // As in the Save methods and LoadPoleList, a file that cannot be read or an entry
            // lacking a required attribute ends the load with the profiles read so far.
            try
            {
                xmlDoc.Load(path);
                foreach (XmlNode entry in xmlDoc.GetElementsByTagName(AppConstants.INSTRUMENTS))
                {
                    XmlNode type = entry.Attributes.GetNamedItem(AppConstants.TYPE);
                    InstrumentProfile profile = type == null ? null : create(type.Value);
                    if (profile == null)
                        continue;
                    XmlNode attr = entry.Attributes.GetNamedItem(AppConstants.NAME);
                    if (attr != null)
                        profile.Name = attr.Value;
                    attr = entry.Attributes.GetNamedItem(AppConstants.ID);
                    if (attr != null)
                        profile.IDInstrument = MIRITIA.Core.Common.StringToInt(attr.Value);
                    attr = entry.Attributes.GetNamedItem(AppConstants.ACTIVE);
                    profile.Current = attr != null && attr.Value == AppStringConstants.BOOLTRUE;

                    foreach (XmlNode child in entry.ChildNodes)
                    {
                        switch (child.Name)
                        {
                            case "CommDevice":
                                ParseProfileData(child, ref profile.ComSettings);
                                break;
                            case "GPSProfile":
                                if (profile is InstrumentProfileGPS gps)
                                    ReadGpsSettings(child, ref gps.GPSSettings);
                                break;
                            case "GPSDevice":
                                if (profile is InstrumentProfileGPS rtk)
                                    ParseProfileData(child, ref rtk.RTKSettings);
                                break;
                            case "Antenna":
                                if (profile is InstrumentProfileGPS antenna)
                                    ParseProfileData(child, ref antenna.AntennaSettings);
                                break;
                            case "TPSProfile":
                                if (profile is InstrumentProfileTPS tps)
                                    ReadTpsSettings(child, ref tps.TPSSettings);
                                break;
                            case "Target" + AppConstants.TARGETIR:
                                if (profile is InstrumentProfileTPS ir)
                                    ReadTargetAttributes(child, ref ir.TargetIR);
                                break;
                            case "Target" + AppConstants.TARGETRL:
                                if (profile is InstrumentProfileTPS rl)
                                    ReadTargetAttributes(child, ref rl.TargetRL);
                                break;
                            case "Target" + AppConstants.TARGETTAPE:
                                if (profile is InstrumentProfileTPS tape)
                                    ReadTargetAttributes(child, ref tape.TargetTape);
                                break;
                            case "LaserDistoProfile":
                                if (profile is InstrumentProfileLaserDisto laser)
                                    ReadLaserDistoSettings(child, ref laser.LaserDistoSettings);
                                break;
                            case "ESounderProfile":
                                if (profile is InstrumentProfileESounder sounder)
                                    ReadESounderSettings(child, ref sounder.ESounderSettings);
                                break;
                        }
                    }
                    if (profile.Current)
                        active = lst.Count;
                    lst.Add(profile);
                }
            }
            catch (Exception)
            {
            }
            return active;
        }
    }
}
