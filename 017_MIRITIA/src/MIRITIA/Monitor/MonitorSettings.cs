///<summary>
///GENERAL PURPOSE: The purpose of the MonitorSettings class is to be able to access all the settings needed for MIRITIA Monitor
///</summary>
using System;
using System.Text;
using System.Xml;
using System.IO;
using MIRITIA.Instruments.TPS;
using MIRITIA.Core;

namespace MIRITIA.Monitor
{
    /// <summary>
    /// Holds three groups of settings in public fields that callers read and change directly. It
    /// moves them to and from one XML file whose root SETTINGS element has POSTPROCESSING, TPS and
    /// SMTP children, and each child stores its values as attributes. Load overwrites only the
    /// fields whose attributes are present, so the defaults set in the constructor survive for
    /// anything the file lacks. Save keeps the file's existing elements and replaces attributes by
    /// name, so it does not need an earlier Load.
    /// </summary>
    public class MonitorSettings
    {
        /// <summary>
        /// This is the filename to be used for the Home directory.
        /// </summary>
        private const string MONITOR_SETTINGS_FILE_NAME = "MonitorSettings.xml";

        /// <summary>
        /// Folder passed to the constructor; it is used only to build m_FileName.
        /// </summary>
        private string m_Path;
        /// <summary>
        /// Full path of the XML file, shared by Load and Save and fixed once the object is
        /// constructed.
        /// </summary>
        private string m_FileName;

        /// <summary>
        /// This is the GPSSettings for POSTPROCESS GPS
        /// </summary>
        public TMonitorSettings_GPS GPSSettings;

        /// <summary>
        /// Filled from and written to the TPS element, in the same way GPSSettings is handled for
        /// POSTPROCESSING.
        /// </summary>
        public TMonitorSettings_TPS TPSSettings;

        /// <summary>
        /// This is the SMTP Email Settings 
        /// </summary>
        public TSMTPSettings SMTPSettings;


        /// <summary>
        /// This is the constructor of MonitorSettings class
        /// </summary>
        /// <param name="dataPath">This is the path to the data folder</param>
        public MonitorSettings(string dataPath)
        {
            m_Path = dataPath;
            // Path.Combine joins the folder and the fixed file name with the platform's separator,
            // so every instance built with the same dataPath reads and writes the same file.
            m_FileName = Path.Combine(m_Path, MONITOR_SETTINGS_FILE_NAME);

            // The three groups are created here, before any Load, so they are never null and hold
            // whatever defaults their own types set, even when no file exists or loading fails.
            GPSSettings = new TMonitorSettings_GPS();
            TPSSettings = new TMonitorSettings_TPS();
            SMTPSettings = new TSMTPSettings();
        }

        /// <summary>
        /// This method is used when the Pocket Monitor starts. The settings will be loaded from the Xml file
        /// </summary>
        public void Load()
        {
            // With no file, Load returns without changing anything and the constructor defaults
            // remain.
            if (File.Exists(m_FileName))
            {
                XmlDocument doc = new XmlDocument();

                // Any exception here, such as one from malformed XML, is swallowed by the empty
                // catch below, so the caller never learns that loading failed and the fields keep
                // their current values.
                try
                {
                    XmlNode settings = null;
                    XmlNode tps = null;
                    XmlNode smtp = null;
                    

                    doc.Load(m_FileName);
                    XmlNodeList elemList = doc.GetElementsByTagName("SETTINGS");

                    if (elemList != null)
                    {

                        if (settings == null)
                        {
                            // GetElementsByTagName searches the whole document, so the first
                            // POSTPROCESSING element is used wherever it sits, not only directly
                            // under SETTINGS; any further ones are ignored.
                            elemList = doc.GetElementsByTagName("POSTPROCESSING");
                            settings = elemList.Item(0);

                        }
                        if (tps == null)
                        {
                            elemList = doc.GetElementsByTagName("TPS");
                            tps = elemList.Item(0);
                        }
                        if (smtp == null)
                        {
                            elemList = doc.GetElementsByTagName("SMTP");
                            smtp = elemList.Item(0);
                        }

                        // A group is loaded only if its element was found, so a missing element
                        // leaves that group untouched. Each helper catches its own exceptions, so
                        // a failure in one does not stop the others.
                        if (settings != null) { LoadGPSSettings(settings); }
                        if (tps != null) { LoadTPSSettings(tps); }
                        if (smtp != null) { LoadSMTPSettings(smtp); }
                    }

                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// This method is used to load the PPL Settings
        /// </summary>
        /// <param name="nodeGPS">This is the XmlNode that contains the GPS AntennaSettings</param>
        private void LoadGPSSettings(XmlNode nodeGPS)
        {
            // Each attribute is applied only if present, so absent ones keep their current values.
            // An exception from any conversion ends the method, and every attribute after that
            // point is skipped, while those before it have already been assigned.
            try
            {
                XmlNode GPS_attribute;

                // GetNamedItem returns null for an absent attribute; that null check is what makes
                // every setting optional in the file.
                GPS_attribute = nodeGPS.Attributes.GetNamedItem("FileLogName");
                if (GPS_attribute != null) { GPSSettings.FileLogName = nodeGPS.Attributes.GetNamedItem("FileLogName").Value; }


                GPS_attribute = nodeGPS.Attributes.GetNamedItem("LoggingRate");
                // The text goes through Common.StringToInt and is then cast to Int16, the type
                // stored in LoggingRate.
                if (GPS_attribute != null) { GPSSettings.LoggingRate = (Int16)Common.StringToInt(nodeGPS.Attributes.GetNamedItem("LoggingRate").Value); }

                GPS_attribute = nodeGPS.Attributes.GetNamedItem("DelLoggingRate");
                // Unlike the other enums in this class, DelLoggingRate is stored by member name,
                // because Save writes it with ToString. Enum.Parse with ignoreCase set to true
                // accepts any casing and also a numeric string, and it throws on an unknown name,
                // which ends this method.
                if (GPS_attribute != null) { GPSSettings.DelLoggingRate = (DeleteOldLoggingRate)Enum.Parse(typeof(DeleteOldLoggingRate), GPS_attribute.Value, true); }


                GPS_attribute = nodeGPS.Attributes.GetNamedItem("SendLogRate");
                if (GPS_attribute != null) { GPSSettings.SendLogRate = (Int16)Common.StringToInt(nodeGPS.Attributes.GetNamedItem("SendLogRate").Value); }


                GPS_attribute = nodeGPS.Attributes.GetNamedItem("SendLogRefTime");
                // Convert.ToDateTime parses with the current culture, and Save writes the value
                // with the culture-dependent DateTime.ToString, so both sides use the same format.
                // A string that does not parse throws and skips the rest of this method.
                if (GPS_attribute != null) { GPSSettings.SendLogRefTime = Convert.ToDateTime(nodeGPS.Attributes.GetNamedItem("SendLogRefTime").Value); }


                GPS_attribute = nodeGPS.Attributes.GetNamedItem("SendLogToEmail");
                if (GPS_attribute != null) { GPSSettings.SendLogToEmail = nodeGPS.Attributes.GetNamedItem("SendLogToEmail").Value; }

                GPS_attribute = nodeGPS.Attributes.GetNamedItem("NotifyEmail");
                // Flags compare against the exact lowercase "true" that Save writes. Any other
                // text, including "True" or "1", gives false.
                if (GPS_attribute != null) { GPSSettings.NotifyEmail = (nodeGPS.Attributes.GetNamedItem("NotifyEmail").Value == "true") ? true : false; }


                GPS_attribute = nodeGPS.Attributes.GetNamedItem("AttachLogToEmail");
                if (GPS_attribute != null) { GPSSettings.AttachLogToEmail = (nodeGPS.Attributes.GetNamedItem("AttachLogToEmail").Value == "true") ? true : false; }


                GPS_attribute = nodeGPS.Attributes.GetNamedItem("FTP1_Host");
                if (GPS_attribute != null) { GPSSettings.FTP1_Host = nodeGPS.Attributes.GetNamedItem("FTP1_Host").Value; }


                GPS_attribute = nodeGPS.Attributes.GetNamedItem("FTP1_UserID");
                // User IDs and passwords are written through Crypt, so they are read back through
                // DeCrypt. A value that is not valid Base64 is returned as it stands.
                if (GPS_attribute != null) { GPSSettings.FTP1_UserID = DeCrypt(nodeGPS.Attributes.GetNamedItem("FTP1_UserID").Value); }

                GPS_attribute = nodeGPS.Attributes.GetNamedItem("FTP1_Psw");
                if (GPS_attribute != null) { GPSSettings.FTP1_Psw = DeCrypt(nodeGPS.Attributes.GetNamedItem("FTP1_Psw").Value); }

                // This must come after FTP1_Host is read, because the fallback below uses the host
                // just loaded from this same element.
                GPS_attribute = nodeGPS.Attributes.GetNamedItem("UseFTP1");
                if (GPS_attribute != null)
                {
                    GPSSettings.UseFTP1 = (nodeGPS.Attributes.GetNamedItem("UseFTP1").Value == "true") ? true : false;
                }
                else
                {
                    //If there is a host name to connect to, then set the UseFTP1 to true. 
                    GPSSettings.UseFTP1 = (GPSSettings.FTP1_Host.Length > 0) ? true : false;
                }

                GPS_attribute = nodeGPS.Attributes.GetNamedItem("FTP2_Host");
                if (GPS_attribute != null) { GPSSettings.FTP2_Host = nodeGPS.Attributes.GetNamedItem("FTP2_Host").Value; }

                GPS_attribute = nodeGPS.Attributes.GetNamedItem("FTP2_UserID");
                if (GPS_attribute != null) { GPSSettings.FTP2_UserID = DeCrypt(nodeGPS.Attributes.GetNamedItem("FTP2_UserID").Value); }

                GPS_attribute = nodeGPS.Attributes.GetNamedItem("FTP2_Psw");
                if (GPS_attribute != null) { GPSSettings.FTP2_Psw = DeCrypt(nodeGPS.Attributes.GetNamedItem("FTP2_Psw").Value); }

                // Same rule as UseFTP1, so FTP2_Host must already be read by this point.
                GPS_attribute = nodeGPS.Attributes.GetNamedItem("UseFTP2");
                if (GPS_attribute != null)
                {
                    GPSSettings.UseFTP2 = (nodeGPS.Attributes.GetNamedItem("UseFTP2").Value == "true") ? true : false;
                }
                else
                {
                    //If there is a host name to connect to, then set the UseFTP2 to true. 
                    GPSSettings.UseFTP2 = (GPSSettings.FTP2_Host.Length > 0) ? true : false;
                }


                GPS_attribute = nodeGPS.Attributes.GetNamedItem("SendReportRate");
                // SendReportRate is stored as the enum's number, which Save writes as a short. The
                // integer is cast to ReportRate with no range check, so a number that no member
                // defines is kept as it is.
                if (GPS_attribute != null) { GPSSettings.SendReportRate = (ReportRate)Common.StringToInt(GPS_attribute.Value); }

                GPS_attribute = nodeGPS.Attributes.GetNamedItem("SendReportToEmail");
                // Taken as raw text with no format check.
                if (GPS_attribute != null) { GPSSettings.SendReportToEmail = GPS_attribute.Value; }


            }
            catch
            {
            }
        }


        /// <summary>
        /// This method is used to load the TPS Settings
        /// </summary>
        /// <param name="nodeTPS">This is the XmlNode that contains the TPS AntennaSettings</param>
        private void LoadTPSSettings(XmlNode nodeTPS)
        {
            // Follows the same pattern as LoadGPSSettings: present attributes overwrite fields,
            // and an exception skips every attribute that follows it.
            try
            {
                XmlNode TPS_attribute;

                TPS_attribute = nodeTPS.Attributes.GetNamedItem("DistanceTolerance");
                // The text is converted by Common.StringToDouble; Save writes these tolerances
                // with double.ToString().
                if (TPS_attribute != null) { TPSSettings.DistanceTolerance = Common.StringToDouble(nodeTPS.Attributes.GetNamedItem("DistanceTolerance").Value); }

                TPS_attribute = nodeTPS.Attributes.GetNamedItem("ElevationTolerance");
                if (TPS_attribute != null) { TPSSettings.ElevationTolerance = Common.StringToDouble(nodeTPS.Attributes.GetNamedItem("ElevationTolerance").Value); }

                TPS_attribute = nodeTPS.Attributes.GetNamedItem("MeasureF1F2");
                if (TPS_attribute != null) { TPSSettings.MeasureF1F2 = (nodeTPS.Attributes.GetNamedItem("MeasureF1F2").Value == "true") ? true : false; }

                TPS_attribute = nodeTPS.Attributes.GetNamedItem("MeasuresToPointCount");
                // Unlike MeasureRate just below, MeasuresToPointCount is stored without an Int16
                // cast.
                if (TPS_attribute != null) { TPSSettings.MeasuresToPointCount = Common.StringToInt(nodeTPS.Attributes.GetNamedItem("MeasuresToPointCount").Value); }

                TPS_attribute = nodeTPS.Attributes.GetNamedItem("MeasureRate");
                if (TPS_attribute != null) { TPSSettings.MeasureRate = (Int16)Common.StringToInt(nodeTPS.Attributes.GetNamedItem("MeasureRate").Value); }

                TPS_attribute = nodeTPS.Attributes.GetNamedItem("MeasureRateCustom");
                // The converted number is cast to uint for MeasureRateCustom.
                if (TPS_attribute != null) { TPSSettings.MeasureRateCustom = (uint)Common.StringToInt(nodeTPS.Attributes.GetNamedItem("MeasureRateCustom").Value); }

                TPS_attribute = nodeTPS.Attributes.GetNamedItem("MeasureRefTime");
                // Same culture-dependent date format that Save writes with DateTime.ToString.
                if (TPS_attribute != null) { TPSSettings.MeasureRefTime = Convert.ToDateTime(nodeTPS.Attributes.GetNamedItem("MeasureRefTime").Value); }


                TPS_attribute = nodeTPS.Attributes.GetNamedItem("SendLogToEmail");
                if (TPS_attribute != null) { TPSSettings.SendLogToEmail = nodeTPS.Attributes.GetNamedItem("SendLogToEmail").Value; }

                TPS_attribute = nodeTPS.Attributes.GetNamedItem("NotifyEmail");
                if (TPS_attribute != null) { TPSSettings.NotifyEmail = (nodeTPS.Attributes.GetNamedItem("NotifyEmail").Value == "true") ? true : false; }

                TPS_attribute = nodeTPS.Attributes.GetNamedItem("AttachLogToEmail");
                if (TPS_attribute != null) { TPSSettings.AttachLogToEmail = (nodeTPS.Attributes.GetNamedItem("AttachLogToEmail").Value == "true") ? true : false; }

                TPS_attribute = nodeTPS.Attributes.GetNamedItem("SendDataFormat");
                if (TPS_attribute != null) { TPSSettings.SendDataFormat = nodeTPS.Attributes.GetNamedItem("SendDataFormat").Value; }


                TPS_attribute = nodeTPS.Attributes.GetNamedItem("FTP1_Host");
                if (TPS_attribute != null) { TPSSettings.FTP1_Host = nodeTPS.Attributes.GetNamedItem("FTP1_Host").Value; }


                TPS_attribute = nodeTPS.Attributes.GetNamedItem("FTP1_UserID");
                if (TPS_attribute != null) { TPSSettings.FTP1_UserID = DeCrypt(nodeTPS.Attributes.GetNamedItem("FTP1_UserID").Value); }

                TPS_attribute = nodeTPS.Attributes.GetNamedItem("FTP1_Psw");
                if (TPS_attribute != null) { TPSSettings.FTP1_Psw = DeCrypt(nodeTPS.Attributes.GetNamedItem("FTP1_Psw").Value); }

                // As in the GPS group, FTP1_Host must be read before this point for the fallback
                // below to see it.
                TPS_attribute = nodeTPS.Attributes.GetNamedItem("UseFTP1");

                if (TPS_attribute != null)
                {
                    TPSSettings.UseFTP1 = (nodeTPS.Attributes.GetNamedItem("UseFTP1").Value == "true") ? true : false;
                }
                else
                {
                    //If there is a host name to connect to, then set the UseFTP1 to true. 
                    TPSSettings.UseFTP1 = (TPSSettings.FTP1_Host.Length > 0) ? true : false;
                }

                TPS_attribute = nodeTPS.Attributes.GetNamedItem("FTP2_Host");
                if (TPS_attribute != null) { TPSSettings.FTP2_Host = nodeTPS.Attributes.GetNamedItem("FTP2_Host").Value; }

                TPS_attribute = nodeTPS.Attributes.GetNamedItem("FTP2_UserID");
                if (TPS_attribute != null) { TPSSettings.FTP2_UserID = DeCrypt(nodeTPS.Attributes.GetNamedItem("FTP2_UserID").Value); }

                TPS_attribute = nodeTPS.Attributes.GetNamedItem("FTP2_Psw");
                if (TPS_attribute != null) { TPSSettings.FTP2_Psw = DeCrypt(nodeTPS.Attributes.GetNamedItem("FTP2_Psw").Value); }

                TPS_attribute = nodeTPS.Attributes.GetNamedItem("UseFTP2");
                // Same fallback as UseFTP1, based on FTP2_Host read just above.
                if (TPS_attribute != null)
                {
                    TPSSettings.UseFTP2 = (nodeTPS.Attributes.GetNamedItem("UseFTP2").Value == "true") ? true : false;
                }
                else
                {
                    //If there is a host name to connect to, then set the UseFTP2 to true. 
                    TPSSettings.UseFTP2 = (TPSSettings.FTP2_Host.Length > 0) ? true : false;
                }

                TPS_attribute = nodeTPS.Attributes.GetNamedItem("UseSMS");
                if (TPS_attribute != null) { TPSSettings.UseSMS = (nodeTPS.Attributes.GetNamedItem("UseSMS").Value == "true") ? true : false; }

                TPS_attribute = nodeTPS.Attributes.GetNamedItem("SMSNumber");
                // The attribute is named SMSNumber while the field is SMSNumbers. Load and Save
                // both use this name, so the two must change together for existing files to keep
                // loading.
                if (TPS_attribute != null) { TPSSettings.SMSNumbers = nodeTPS.Attributes.GetNamedItem("SMSNumber").Value; }


                TPS_attribute = nodeTPS.Attributes.GetNamedItem("SendReportRate");
                if (TPS_attribute != null) { TPSSettings.SendReportRate = (ReportRate)Common.StringToInt(TPS_attribute.Value); }

                TPS_attribute = nodeTPS.Attributes.GetNamedItem("SendReportToEmail");
                if (TPS_attribute != null) { TPSSettings.SendReportToEmail = TPS_attribute.Value; }




                TPS_attribute = nodeTPS.Attributes.GetNamedItem("ASCIIExportType");
                // The attribute names ASCIIExportType and ASCIIExportCustomSession map to
                // SessionExportType and LastSessionNumberToExport. The enum is stored as its
                // number and cast back with no range check.
                if (TPS_attribute != null) { TPSSettings.SessionExportType = (SessionExportType)Common.StringToInt(TPS_attribute.Value); }

                TPS_attribute = nodeTPS.Attributes.GetNamedItem("ASCIIExportCustomSession");
                if (TPS_attribute != null) { TPSSettings.LastSessionNumberToExport = (Int16)Common.StringToInt(TPS_attribute.Value); }





                TPS_attribute = nodeTPS.Attributes.GetNamedItem("VDVFileName");
                if (TPS_attribute != null) { TPSSettings.VDVFileName = TPS_attribute.Value; }



                TPS_attribute = nodeTPS.Attributes.GetNamedItem("ATRSearchingMode");
                // The number is cast into TPSATRSearchingMode, matching the short that Save
                // writes.
                if (TPS_attribute != null)
                {
                    TPSSettings.ATRSearchingMode = (TPSATRSearchingMode)Common.StringToInt(TPS_attribute.Value);
                }
            }
            catch
            {

            }
        }

        /// <summary>
        /// This method is used to load the SMTP Settings. User ID and passwords that saved in XML file are encrypted so it needs to be decrypted
        /// </summary>
        /// <param name="nodeSMTP">This is the XmlNode that contains the SMTP AntennaSettings</param>
        private void LoadSMTPSettings(XmlNode nodeSMTP)
        {
            // SMTP_Server, SMTP_UserID and SMTP_Psw are read without a presence check. If one is
            // missing, GetNamedItem returns null, reading Value throws, and the catch leaves that
            // field and every later field, including SSL and port, unchanged.
            try
            {
                SMTPSettings.ServerName = nodeSMTP.Attributes.GetNamedItem("SMTP_Server").Value;

                //Decrypt user id and password
                SMTPSettings.UserID = DeCrypt(nodeSMTP.Attributes.GetNamedItem("SMTP_UserID").Value);
                SMTPSettings.Psw = DeCrypt(nodeSMTP.Attributes.GetNamedItem("SMTP_Psw").Value);

                // SSL and port are optional; when absent, their previous values stay.
                if (nodeSMTP.Attributes.GetNamedItem("SMTP_EnableSSL") != null)
                {
                    // This compares with a capital "True" because Save writes bool.ToString(),
                    // which yields "True" or "False". Unlike the other flags in this class, a
                    // lowercase "true" reads as false here.
                    SMTPSettings.EnableSSL = (nodeSMTP.Attributes.GetNamedItem("SMTP_EnableSSL").Value == "True") ? true : false;
                }

                if (nodeSMTP.Attributes.GetNamedItem("SMTP_Port") != null)
                {
                    SMTPSettings.Port = Common.StringToInt(nodeSMTP.Attributes.GetNamedItem("SMTP_Port").Value);
                }

            }
            catch
            {

            }

        }


        /// <summary>
        /// This method is used when the Pocket Monitor exits. The settings will be saved to the XML file
        /// </summary>
        public void Save()
        {
            // Save starts from the existing file when there is one, so elements and attributes
            // this class does not know are carried over into the rewritten file.
            XmlDocument doc = new XmlDocument();

            // Any exception, including a failure to write the file, is swallowed, so the caller
            // gets no sign that nothing was saved.
            try
            {
                XmlNode settings = null;
                XmlNode postprocessing = null;
                XmlNode tps = null;
                XmlNode smtp = null;

                if (File.Exists(m_FileName))
                {

                    doc.Load(m_FileName);
                    XmlNode node;
                    XmlNodeList elemList = doc.GetElementsByTagName("SETTINGS");
                    if (elemList != null)
                    {
                        // Clears the attributes of every SETTINGS element found. Child elements
                        // are not touched, so attributes on POSTPROCESSING, TPS and SMTP remain
                        // until they are replaced below.
                        for (int i = 0; i < elemList.Count; i++)
                        {
                            node = elemList.Item(i);
                            node.Attributes.RemoveAll();
                        }
                        // Item(0) returns null when the list is empty, so a file without a
                        // SETTINGS element leads into the new-document branch below.
                        settings = elemList.Item(0);
                    }


                }

                // Reached for a new document, or for a loaded one that has no SETTINGS element.
                // The declaration, root and three children are created, and the three locals are
                // set, so the lookups that follow are skipped.
                if (settings == null)
                {
                    XmlDeclaration xmldecl;
                    xmldecl = doc.CreateXmlDeclaration("1.0", "utf-8", "");
                    doc.AppendChild(xmldecl);

                    settings = doc.CreateElement("SETTINGS");
                    doc.AppendChild(settings);

                    postprocessing = doc.CreateElement("POSTPROCESSING"); settings.AppendChild(postprocessing);
                    tps = doc.CreateElement("TPS"); settings.AppendChild(tps);
                    smtp = doc.CreateElement("SMTP"); settings.AppendChild(smtp);
                }
                if (settings != null)
                {
                    // For a loaded file, each child is looked up by tag anywhere in the document,
                    // and it is created under SETTINGS only when none exists.
                    if (postprocessing == null)
                    {
                        XmlNodeList elemPPL = doc.GetElementsByTagName("POSTPROCESSING");

                        if (elemPPL.Count > 0)
                        {
                            postprocessing = elemPPL.Item(0);
                        }
                        else
                        {
                            postprocessing = doc.CreateElement("POSTPROCESSING");
                            settings.AppendChild(postprocessing);
                        }
                    }

                    if (tps == null)
                    {
                        XmlNodeList elemTPS = doc.GetElementsByTagName("TPS");

                        if (elemTPS.Count > 0)
                        {
                            tps = elemTPS.Item(0);
                        }
                        else
                        {
                            tps = doc.CreateElement("TPS");
                            settings.AppendChild(tps);
                        }
                    }
                    if (smtp == null)
                    {
                        XmlNodeList elemSMTP = doc.GetElementsByTagName("SMTP");

                        if (elemSMTP.Count > 0)
                        {
                            smtp = elemSMTP.Item(0);
                        }
                        else
                        {
                            smtp = doc.CreateElement("SMTP");
                            settings.AppendChild(smtp);
                        }
                    }


                    // Each helper appends attributes with XmlAttributeCollection.Append, which
                    // replaces any existing attribute of the same name. Values are therefore
                    // updated in place, and attributes these helpers do not write stay as they
                    // were. Each helper catches its own errors, so one failing group stops neither
                    // the others nor the write below.
                    SaveGPSSettings(doc, postprocessing);

                    SaveTPSSettings(doc, tps);
                    SaveSMTPSettings(doc, smtp);
                }
                // doc.Save overwrites the whole file. It runs even if a helper stopped early,
                // writing whatever attributes were set up to that point.
                doc.Save(m_FileName);

            }
            catch
            {

            }
        }

        /// <summary>
        /// Writes GPSSettings as attributes of nodeGPS, the reverse of LoadGPSSettings, and each
        /// attribute name must match the one read there. A null string field throws at ToString or
        /// inside Crypt and ends the method, leaving later attributes with the values they already
        /// had in the file.
        /// </summary>
        private void SaveGPSSettings(XmlDocument doc, XmlNode nodeGPS)
        {
            try
            {
                XmlAttribute GPS_attribute;


                GPS_attribute = doc.CreateAttribute("FileLogName"); GPS_attribute.Value = GPSSettings.FileLogName; nodeGPS.Attributes.Append(GPS_attribute);


                // Numbers are written with ToString and read back through Common.StringToInt.
                GPS_attribute = doc.CreateAttribute("LoggingRate"); GPS_attribute.Value = GPSSettings.LoggingRate.ToString(); nodeGPS.Attributes.Append(GPS_attribute);

                // The enum is written by member name, which Load parses back with Enum.Parse.
                GPS_attribute = doc.CreateAttribute("DelLoggingRate"); GPS_attribute.Value = GPSSettings.DelLoggingRate.ToString(); nodeGPS.Attributes.Append(GPS_attribute);


                // UseFTP1 is always written from here on, so after a save Load uses this stored
                // flag instead of deriving it from whether FTP1_Host is empty.
                GPS_attribute = doc.CreateAttribute("UseFTP1");
                if (GPSSettings.UseFTP1) {
                    // Lowercase text, because Load compares against exactly "true".
                    GPS_attribute.Value = "true";
                }
                else {
                    GPS_attribute.Value = "false";
                }
                nodeGPS.Attributes.Append(GPS_attribute);


                GPS_attribute = doc.CreateAttribute("FTP1_Host"); GPS_attribute.Value = GPSSettings.FTP1_Host.ToString(); nodeGPS.Attributes.Append(GPS_attribute);

                // Crypt stores the Base64 form of the text's ASCII bytes, and DeCrypt in Load
                // reverses it.
                GPS_attribute = doc.CreateAttribute("FTP1_UserID"); GPS_attribute.Value = Crypt(GPSSettings.FTP1_UserID.ToString()); nodeGPS.Attributes.Append(GPS_attribute);

                GPS_attribute = doc.CreateAttribute("FTP1_Psw"); GPS_attribute.Value = Crypt(GPSSettings.FTP1_Psw.ToString()); nodeGPS.Attributes.Append(GPS_attribute);


                GPS_attribute = doc.CreateAttribute("UseFTP2");
                if (GPSSettings.UseFTP2) {
                    GPS_attribute.Value = "true";
                }
                else {
                    GPS_attribute.Value = "false";
                }
                nodeGPS.Attributes.Append(GPS_attribute);


                GPS_attribute = doc.CreateAttribute("FTP2_Host"); GPS_attribute.Value = GPSSettings.FTP2_Host.ToString(); nodeGPS.Attributes.Append(GPS_attribute);

                GPS_attribute = doc.CreateAttribute("FTP2_UserID"); GPS_attribute.Value = Crypt(GPSSettings.FTP2_UserID.ToString()); nodeGPS.Attributes.Append(GPS_attribute);

                GPS_attribute = doc.CreateAttribute("FTP2_Psw"); GPS_attribute.Value = Crypt(GPSSettings.FTP2_Psw.ToString()); nodeGPS.Attributes.Append(GPS_attribute);



                GPS_attribute = doc.CreateAttribute("SendLogRate"); GPS_attribute.Value = GPSSettings.SendLogRate.ToString(); nodeGPS.Attributes.Append(GPS_attribute);

                // DateTime.ToString uses the current culture's format, the same one
                // Convert.ToDateTime expects in Load.
                GPS_attribute = doc.CreateAttribute("SendLogRefTime"); GPS_attribute.Value = GPSSettings.SendLogRefTime.ToString(); nodeGPS.Attributes.Append(GPS_attribute);


                GPS_attribute = doc.CreateAttribute("NotifyEmail");
                if (GPSSettings.NotifyEmail) {
                    GPS_attribute.Value = "true";
                }
                else{
                    GPS_attribute.Value = "false";
                }
                nodeGPS.Attributes.Append(GPS_attribute);


                GPS_attribute = doc.CreateAttribute("SendLogToEmail"); GPS_attribute.Value = GPSSettings.SendLogToEmail; nodeGPS.Attributes.Append(GPS_attribute);


                GPS_attribute = doc.CreateAttribute("AttachLogToEmail");
                if (GPSSettings.AttachLogToEmail) {
                    GPS_attribute.Value = "true";
                }
                else{
                    GPS_attribute.Value = "false";
                }
                nodeGPS.Attributes.Append(GPS_attribute);

                // The enum is written as its number through a short cast, and Load reads it back
                // with StringToInt and a cast.
                GPS_attribute = doc.CreateAttribute("SendReportRate"); GPS_attribute.Value = ((short)GPSSettings.SendReportRate).ToString(); nodeGPS.Attributes.Append(GPS_attribute);

                GPS_attribute = doc.CreateAttribute("SendReportToEmail"); GPS_attribute.Value = GPSSettings.SendReportToEmail; nodeGPS.Attributes.Append(GPS_attribute);
            }
            catch
            {

            }



        }

        /// <summary>
        /// Writes TPSSettings as attributes of nodeTPS, the reverse of LoadTPSSettings, with the
        /// same names. A null string field ends the method early, and attributes not yet written
        /// keep their values from the file.
        /// </summary>
        private void SaveTPSSettings(XmlDocument doc, XmlNode nodeTPS)
        {
            try
            {
                XmlAttribute TPS_attribute;


                // Tolerances are written with double.ToString() and read back through
                // Common.StringToDouble.
                TPS_attribute = doc.CreateAttribute("DistanceTolerance"); TPS_attribute.Value = TPSSettings.DistanceTolerance.ToString(); nodeTPS.Attributes.Append(TPS_attribute);

                TPS_attribute = doc.CreateAttribute("ElevationTolerance"); TPS_attribute.Value = TPSSettings.ElevationTolerance.ToString(); nodeTPS.Attributes.Append(TPS_attribute);

                TPS_attribute = doc.CreateAttribute("MeasureF1F2");
                if (TPSSettings.MeasureF1F2) {
                    TPS_attribute.Value = "true";
                }
                else{
                    TPS_attribute.Value = "false";
                }
                nodeTPS.Attributes.Append(TPS_attribute);

                TPS_attribute = doc.CreateAttribute("MeasuresToPointCount"); TPS_attribute.Value = TPSSettings.MeasuresToPointCount.ToString(); nodeTPS.Attributes.Append(TPS_attribute);

                TPS_attribute = doc.CreateAttribute("MeasureRate"); TPS_attribute.Value = TPSSettings.MeasureRate.ToString(); nodeTPS.Attributes.Append(TPS_attribute);

                TPS_attribute = doc.CreateAttribute("MeasureRateCustom"); TPS_attribute.Value = TPSSettings.MeasureRateCustom.ToString(); nodeTPS.Attributes.Append(TPS_attribute);

                TPS_attribute = doc.CreateAttribute("MeasureRefTime"); TPS_attribute.Value = TPSSettings.MeasureRefTime.ToString(); nodeTPS.Attributes.Append(TPS_attribute);


                // Written explicitly, so a later Load takes this value rather than deriving it
                // from whether FTP1_Host is empty.
                TPS_attribute = doc.CreateAttribute("UseFTP1");
                if (TPSSettings.UseFTP1) {
                    TPS_attribute.Value = "true";
                }
                else{
                    TPS_attribute.Value = "false";
                }
                nodeTPS.Attributes.Append(TPS_attribute);


                TPS_attribute = doc.CreateAttribute("FTP1_Host"); TPS_attribute.Value = TPSSettings.FTP1_Host.ToString(); nodeTPS.Attributes.Append(TPS_attribute);

                // Credentials pass through Crypt here and through DeCrypt when loaded.
                TPS_attribute = doc.CreateAttribute("FTP1_UserID"); TPS_attribute.Value = Crypt(TPSSettings.FTP1_UserID.ToString()); nodeTPS.Attributes.Append(TPS_attribute);

                TPS_attribute = doc.CreateAttribute("FTP1_Psw"); TPS_attribute.Value = Crypt(TPSSettings.FTP1_Psw.ToString()); nodeTPS.Attributes.Append(TPS_attribute);


                TPS_attribute = doc.CreateAttribute("UseFTP2");
                if (TPSSettings.UseFTP2) {
                    TPS_attribute.Value = "true";
                }
                else{
                    TPS_attribute.Value = "false";
                }
                nodeTPS.Attributes.Append(TPS_attribute);


                TPS_attribute = doc.CreateAttribute("FTP2_Host"); TPS_attribute.Value = TPSSettings.FTP2_Host.ToString(); nodeTPS.Attributes.Append(TPS_attribute);

                TPS_attribute = doc.CreateAttribute("FTP2_UserID"); TPS_attribute.Value = Crypt(TPSSettings.FTP2_UserID.ToString()); nodeTPS.Attributes.Append(TPS_attribute);

                TPS_attribute = doc.CreateAttribute("FTP2_Psw"); TPS_attribute.Value = Crypt(TPSSettings.FTP2_Psw.ToString()); nodeTPS.Attributes.Append(TPS_attribute);



                TPS_attribute = doc.CreateAttribute("NotifyEmail");
                if (TPSSettings.NotifyEmail) {
                    TPS_attribute.Value = "true";
                }
                else{
                    TPS_attribute.Value = "false";
                }
                nodeTPS.Attributes.Append(TPS_attribute);


                TPS_attribute = doc.CreateAttribute("SendLogToEmail"); TPS_attribute.Value = TPSSettings.SendLogToEmail; nodeTPS.Attributes.Append(TPS_attribute);


                TPS_attribute = doc.CreateAttribute("AttachLogToEmail");
                if (TPSSettings.AttachLogToEmail) {
                    TPS_attribute.Value = "true";
                }
                else{
                    TPS_attribute.Value = "false";
                }
                nodeTPS.Attributes.Append(TPS_attribute);


                TPS_attribute = doc.CreateAttribute("SendDataFormat"); TPS_attribute.Value = TPSSettings.SendDataFormat; nodeTPS.Attributes.Append(TPS_attribute);



                TPS_attribute = doc.CreateAttribute("UseSMS");
                if (TPSSettings.UseSMS) {
                    TPS_attribute.Value = "true";
                }
                else {
                    TPS_attribute.Value = "false";
                }
                nodeTPS.Attributes.Append(TPS_attribute);

                // SMSNumbers is saved under the attribute name SMSNumber, which is the name Load
                // looks for.
                TPS_attribute = doc.CreateAttribute("SMSNumber"); TPS_attribute.Value = TPSSettings.SMSNumbers; nodeTPS.Attributes.Append(TPS_attribute);


                TPS_attribute = doc.CreateAttribute("SendReportRate"); TPS_attribute.Value = ((short)TPSSettings.SendReportRate).ToString(); nodeTPS.Attributes.Append(TPS_attribute);

                TPS_attribute = doc.CreateAttribute("SendReportToEmail"); TPS_attribute.Value = TPSSettings.SendReportToEmail; nodeTPS.Attributes.Append(TPS_attribute);



                // Saved by number under the name ASCIIExportType, which Load maps back to
                // SessionExportType.
                TPS_attribute = doc.CreateAttribute("ASCIIExportType"); TPS_attribute.Value = ((short)TPSSettings.SessionExportType).ToString(); nodeTPS.Attributes.Append(TPS_attribute);

                TPS_attribute = doc.CreateAttribute("ASCIIExportCustomSession"); TPS_attribute.Value = TPSSettings.LastSessionNumberToExport.ToString(); nodeTPS.Attributes.Append(TPS_attribute);



                TPS_attribute = doc.CreateAttribute("VDVFileName"); TPS_attribute.Value = TPSSettings.VDVFileName; nodeTPS.Attributes.Append(TPS_attribute);


                // Stored by number, matching the StringToInt and cast in LoadTPSSettings.
                TPS_attribute = doc.CreateAttribute("ATRSearchingMode"); TPS_attribute.Value = ((short)TPSSettings.ATRSearchingMode).ToString(); nodeTPS.Attributes.Append(TPS_attribute);


            }
            catch
            {

            }
        }

        /// <summary>
        /// Writes SMTPSettings as attributes of nodeSMTP. EnableSSL goes through bool.ToString,
        /// giving "True" or "False", which is exactly what LoadSMTPSettings compares against.
        /// </summary>
        private void SaveSMTPSettings(XmlDocument doc, XmlNode nodeSMTP)
        {
            try
            {

                // ServerName.ToString throws if ServerName is null. The catch then skips every
                // SMTP attribute after it, and those keep their values from the file.
                XmlAttribute SMTP_attribute = doc.CreateAttribute("SMTP_Server"); SMTP_attribute.Value = SMTPSettings.ServerName.ToString(); nodeSMTP.Attributes.Append(SMTP_attribute);
                SMTP_attribute = doc.CreateAttribute("SMTP_UserID"); SMTP_attribute.Value = Crypt(SMTPSettings.UserID.ToString()); nodeSMTP.Attributes.Append(SMTP_attribute);
                SMTP_attribute = doc.CreateAttribute("SMTP_Psw"); SMTP_attribute.Value = Crypt(SMTPSettings.Psw.ToString()); nodeSMTP.Attributes.Append(SMTP_attribute);

                SMTP_attribute = doc.CreateAttribute("SMTP_EnableSSL");  SMTP_attribute.Value = SMTPSettings.EnableSSL.ToString();  nodeSMTP.Attributes.Append(SMTP_attribute);
                SMTP_attribute = doc.CreateAttribute("SMTP_Port"); SMTP_attribute.Value = SMTPSettings.Port.ToString(); nodeSMTP.Attributes.Append(SMTP_attribute);


            }
            catch
            {

            }
        }



        /// <summary>
        /// Gets the text's ASCII bytes and returns them as Base64; for example "ab" gives bytes 97
        /// and 98, which encode to "YWI=". Characters outside ASCII become '?' and do not survive a
        /// round trip. A null value throws inside GetBytes, and the catch returns the input, so the
        /// result is null.
        /// </summary>
        private string Crypt(string value)
        {
            try
            {
                byte[] b = System.Text.Encoding.ASCII.GetBytes(value);
                return Convert.ToBase64String(b);
            }
            catch
            {
                //Encryption error happened, but we can't tell user because everything should be keep silent
                return value;
            }

        }

        /// <summary>
        /// Decodes Base64 and reads the bytes back as ASCII, so "YWI=" returns "ab". Text that is
        /// not valid Base64, such as "abc" whose length is not a multiple of four, throws a
        /// FormatException and is returned unchanged. A four-character plain value made only of
        /// Base64 characters is decoded anyway.
        /// </summary>
        private string DeCrypt(string value)
        {
            try
            {
                byte[] b = System.Convert.FromBase64String(value);
                return System.Text.Encoding.ASCII.GetString(b);
            }
            catch
            {
                //Encryption error happened, but we can't tell user because everything should be keep silent
                return value;
            }
        }
    }
}
