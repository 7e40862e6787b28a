/*
 * Keeps the instrument profile files in the app's data folder on external storage and fills them
 * from bundled assets the first time they are needed. Constructing an instance resolves that
 * folder, creating it if missing. When MyInstruments.xml is absent, it copies the bundled
 * Instruments.xml and three other XML assets into the folder, then makes MyInstruments.xml as a
 * copy of Instruments.xml. The static update helpers build a fresh instance on each call, so every
 * update reruns that check before passing the profile to UpdateActiveProfile and clearing its
 * modified flag. Localized texts and instrument codes are read once into static fields from lookup
 * tables.
 */
using System;
using System.IO;
using Android.OS;
using MIRITIA.Instruments;
using MIRITIA.Instruments.GPS;
using MIRITIA.Instruments.TPS;
using System.Globalization;
using Surveying;

namespace XPAD.Instruments
{
	public partial class InstrumentsProfiles
	{
        #region Variabili membro
        /// <summary>
        /// Absolute data folder path, set once in the constructor and always ending in '/'. Because
        /// of that slash, appending a file name directly and using Path.Combine give the same path,
        /// and both forms appear below.
        /// </summary>
        private string dataDirectory;
        /// <summary>
        /// Working copy of the instrument list. Its absence is what triggers seeding in the
        /// constructor, and it is created from Instruments.xml rather than from an asset of its
        /// own.
        /// </summary>
        private const string MyInstrumentsFileName = "MyInstruments.xml";
        /// <summary>
        /// Bundled template list, copied out of the app assets and then used as the source for
        /// MyInstruments.xml.
        /// </summary>
        private const string InstrumentsFileName = "Instruments.xml";
        #endregion

        #region Costruttore
        public InstrumentsProfiles()
        {
            // Reading the property also creates the folder chain on disk, so the file checks that
            // follow always look in an existing directory.
            dataDirectory = AppStorageDirectory;

            // Only MyInstruments.xml is tested here. If it exists, a missing Instruments.xml or a
            // missing extra asset is not restored by this constructor.
            if (!File.Exists(Path.Combine(dataDirectory, MyInstrumentsFileName)))
            {
                CopyDefaultInstruments();
            }

        }
        #endregion

        #region Stringhe
        /// <summary>
        /// Each text is looked up once by the static initializer, in declaration order, and the
        /// fields keep whatever GetString2 returned at that moment.
        /// </summary>
        private static string LocalizedString01 = StringTable.GetString2(24331);
        private static string LocalizedString02 = StringTable.GetString2(24340);
        private static string LocalizedString03 = StringTable.GetString2(24353);
        private static string LocalizedString04 = StringTable.GetString2(24386);
        private static string LocalizedString05 = StringTable.GetString2(24399);
        private static string LocalizedString06 = StringTable.GetString2(24414);
        private static string LocalizedString07 = StringTable.GetString2(24435);
        private static string LocalizedString08 = StringTable.GetString2(24446);
        private static string LocalizedString09 = StringTable.GetString2(24459);
        private static string LocalizedString10 = StringTable.GetString2(24474);
        private static string LocalizedString11 = StringTable.GetString2(24495);
        private static string LocalizedString12 = StringTable.GetString2(24508);
        private static string LocalizedString13 = StringTable.GetString2(24529);
        private static string LocalizedString14 = StringTable.GetString2(24540);
        private static string LocalizedString15 = StringTable.GetString2(24553);
        private static string LocalizedString16 = StringTable.GetString2(24564);
        private static string LocalizedString17 = StringTable.GetString2(24577);
        private static string LocalizedString18 = StringTable.GetString2(24596);
        private static string LocalizedString19 = StringTable.GetString2(24621);
        private static string LocalizedString20 = StringTable.GetString2(24652);
        private static string LocalizedString21 = StringTable.GetString2(24677);
        private static string LocalizedString22 = StringTable.GetString2(24712);
        private static string LocalizedString23 = StringTable.GetString2(24741);
        private static string LocalizedString24 = StringTable.GetString2(24770);
        private static string LocalizedString25 = StringTable.GetString2(24799);
        private static string LocalizedString26 = StringTable.GetString2(24834);
        private static string LocalizedString27 = StringTable.GetString2(24859);
        private static string LocalizedString28 = StringTable.GetString2(24866);
        /// <summary>
        /// Uses the same key as LocalizedString06, so both fields hold the same text.
        /// </summary>
        private static string LocalizedString29 = StringTable.GetString2(24414);
        private static string LocalizedString30 = StringTable.GetString2(24879);
        private static string LocalizedString31 = StringTable.GetString2(24892);
        private static string LocalizedString32 = StringTable.GetString2(24905);
        private static string LocalizedString33 = StringTable.GetString2(24918);
        private static string LocalizedString34 = StringTable.GetString2(24945);
        private static string LocalizedString35 = StringTable.GetString2(24966);
        private static string LocalizedString36 = StringTable.GetString2(24981);
        private static string LocalizedString37 = StringTable.GetString2(25006);
        private static string LocalizedString38 = StringTable.GetString2(25021);
        private static string LocalizedString39 = StringTable.GetString2(25046);
        private static string LocalizedString40 = StringTable.GetString2(25063);
        private static string LocalizedString41 = StringTable.GetString2(25090);
        private static string LocalizedString42 = StringTable.GetString2(25123);
        private static string LocalizedString43 = StringTable.GetString2(25164);
        private static string LocalizedString44 = StringTable.GetString2(2541);
        private static string LocalizedString45 = StringTable.GetString2(25201);
        private static string LocalizedString46 = StringTable.GetString2(25234);
        private static string LocalizedString47 = StringTable.GetString2(25273);
        private static string LocalizedString48 = StringTable.GetString2(25310);
        private static string LocalizedString49 = StringTable.GetString2(25319);
        private static string LocalizedString50 = StringTable.GetString2(25328);
        private static string LocalizedString51 = StringTable.GetString2(25335);
        private static string LocalizedString52 = StringTable.GetString2(25356);
        private static string LocalizedString53 = StringTable.GetString2(25403);
        private static string LocalizedString54 = StringTable.GetString2(25448);
        private static string LocalizedString55 = StringTable.GetString2(25481);
        private static string LocalizedString56 = StringTable.GetString2(25492);
        private static string LocalizedString57 = StringTable.GetString2(25511);
        private static string LocalizedString58 = StringTable.GetString2(25544);
        private static string LocalizedString59 = StringTable.GetString2(25563);
        private static string LocalizedString60 = StringTable.GetString2(25602);
        #endregion

        #region Metodi privati

        /// <summary>
        /// Rebuilt on every read rather than cached, so each access repeats the existence check and
        /// possible directory creation.
        /// </summary>
        private static string AppStorageDirectory
        {
            get
            {
                string path;

                // Joins the external storage root with three CommandLineInvoker segments, and the
                // trailing '/' lets callers append a file name without a separator.
                path = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/" + CommandLineInvoker.CloudClientId + "/" + CommandLineInvoker.AppFolder + "/" + CommandLineInvoker.DataFolder + "/";

                if (!Directory.Exists(path))
                {
                    // CreateDirectory also builds any missing parent folders, so a fresh install
                    // gets the whole chain in one call.
                    Directory.CreateDirectory(path);
                }
                return path;
            }

        }

        /// <summary>
        /// Runs only from the constructor, after dataDirectory is set. Asset copies come first, and
        /// the working copy second, so File.Copy has a source to read.
        /// </summary>
        private void CopyDefaultInstruments()
        {
            // Skipped when an earlier run already placed the template, so an existing
            // Instruments.xml is never overwritten from the assets.
            if (!File.Exists(dataDirectory + InstrumentsFileName))
            {
                // The nested using blocks dispose both streams, so the new file is flushed and
                // closed before File.Copy reads it further down.
                using (Stream fd = MainActivity.AppActivity.Resources.Assets.Open(InstrumentsFileName))
                {
                    using (FileStream writeStream = File.Create(Path.Combine(dataDirectory, InstrumentsFileName)))
                    {
                        fd.CopyTo(writeStream);
                    }
                }
            }

            // The NTRIP servers, GSM providers and mount points, the pole list and the NMEA output
            // are loaded and saved only when their file exists, so the first run makes each from
            // its bundled asset.
            foreach (string fileName in new[] { MIRITIA.Core.Common.NTRIPMOUNTPOINTSXMLFILE, MIRITIA.Core.Common.POLETYPESXMLFILE, MIRITIA.Core.Common.NMEAOUTPUTXMLFILE })
            {
                // Each asset is copied only if its file is missing, so a file already present in
                // the folder is kept as it is.
                if (!File.Exists(dataDirectory + fileName))
                {
                    using (Stream fd = MainActivity.AppActivity.Resources.Assets.Open(fileName))
                    using (FileStream writeStream = File.Create(dataDirectory + fileName))
                    {
                        fd.CopyTo(writeStream);
                    }
                }
            }

            // Guards the copy below. An exception from the asset copies above is not caught here
            // and leaves the constructor.
            if (File.Exists(dataDirectory + InstrumentsFileName))
            {
                // Every failure from here on is swallowed by the empty catch. If File.Copy throws,
                // the India defaults are skipped and construction still succeeds.
                try
                {
                    // The two-argument File.Copy does not overwrite, so it throws if
                    // MyInstruments.xml already exists, and the empty catch absorbs that.
                    File.Copy(Path.Combine(dataDirectory, InstrumentsFileName), Path.Combine(dataDirectory, MyInstrumentsFileName));

                    #region Inserimento provider e NTRIP di default x India
                    // Matches the culture's display name exactly. Any other culture keeps the
                    // provider and NTRIP lists exactly as copied from the template.
                    if (CultureInfo.CurrentCulture.DisplayName == "English (India)")
                    {
                        MIRITIA.Instruments.GPS.GSMProvider provider = new MIRITIA.Instruments.GPS.GSMProvider();
                        provider.Name = "Airtel";
                        provider.APN = "airtelwap.com";

                        // A one-element list holding that provider is saved as the whole provider
                        // list.
                        System.Collections.ArrayList providers = new System.Collections.ArrayList();
                        providers.Add(provider);

                        SaveProvidersList(providers);

                        //remove ntrip servers..
                        SaveNTRIPServersList(new System.Collections.ArrayList());
                    }
                    #endregion
                }
                catch
                {
                }

            }
        }

        #endregion

        #region Metodi pubblici
        /// <summary>
        /// Creates a new InstrumentsProfiles per call, so first-run seeding happens before the
        /// update if MyInstruments.xml is missing. The cast through object throws
        /// InvalidCastException unless the argument is really an InstrumentProfileGPS, and
        /// ResetModified runs only after UpdateActiveProfile returns without throwing.
        /// </summary>
        public static void ProcUpdateProfileGPS(InstrumentProfile p_ProfileGPS)
        {
            InstrumentsProfiles l_InstrumentsProfiles = new InstrumentsProfiles();
            l_InstrumentsProfiles.UpdateActiveProfile(p_ProfileGPS);
            ((InstrumentProfileGPS)(object)p_ProfileGPS).ResetModified();
        }

        /// <summary>
        /// Same sequence as the GPS helper, but the argument must be an InstrumentProfileTPS or the
        /// cast throws after the update has already been applied.
        /// </summary>
        public static void ProcUpdateProfileTPS(InstrumentProfile p_ProfileTPS)
        {
            InstrumentsProfiles l_InstrumentsProfiles = new InstrumentsProfiles();
            l_InstrumentsProfiles.UpdateActiveProfile(p_ProfileTPS);
            ((InstrumentProfileTPS)(object)p_ProfileTPS).ResetModified();
        }
        #endregion

        #region Codici strumenti
        /// <summary>
        /// Instrument codes are read from ResourceIds once, during class initialization. They are
        /// public static fields without readonly, so any code can reassign them afterwards.
        /// </summary>
        public static int ID_GPS_NMEA_GENERIC = ResourceIds.GetInt(128050);
        public static int ID_GPS_NMEA_SIMULATION = ResourceIds.GetInt(128054);
        public static int ID_GPS_PREXISO_GNSS = ResourceIds.GetInt(128058);
        public static int ID_TPS_MANUAL = ResourceIds.GetInt(128062);
        public static int ID_TPS_ZALNOLIX_GEOCOM = ResourceIds.GetInt(128066);
        public static int ID_TPS_ALRINOR_GEOCOM = ResourceIds.GetInt(128070);
        public static int ID_TPS_ALRINOR_GSIONLINE = ResourceIds.GetInt(128074);
        public static int ID_TPS_SOKKIA_BASIC = ResourceIds.GetInt(128078);
        public static int ID_TPS_ALRINOR_FLEXLINEPLUS = ResourceIds.GetInt(128082);
        public static int ID_TPS_ZALNOLIX_ZOOM80 = ResourceIds.GetInt(128086);
        public static int ID_TPS_ALRINOR_GEOCOM_1200 = ResourceIds.GetInt(128090);
        public static int ID_TPS_ZALNOLIX_GSIONLINE = ResourceIds.GetInt(128094);
        public static int ID_TPS_SOKKIA_SET = ResourceIds.GetInt(128098);
        public static int ID_LASERDISTO_ALRINOR_DISTO = ResourceIds.GetInt(128102);
        public static int ID_LASERDISTO_ALRINOR_DISTO_BLE = ResourceIds.GetInt(128106);
        public static int ID_LASERDISTO_BOSCH_DISTO = ResourceIds.GetInt(128110);
        public static int ID_TPS_BRIMETO_5600 = ResourceIds.GetInt(128114);
        public static int ID_TPS_GEODIMETER_600 = ResourceIds.GetInt(128118);
        public static int ID_TPS_TOPCON_GTS = ResourceIds.GetInt(128122);
        public static int ID_TPS_PENTAX_BASIC = ResourceIds.GetInt(128126);
        public static int ID_TPS_ZALNOLIX_ZOOM80_BTLR = ResourceIds.GetInt(128130);
        public static int ID_GPS_ZALNOLIX_ZENITH25 = ResourceIds.GetInt(128134);
        public static int ID_TPS_NIKON_STANDARD = ResourceIds.GetInt(128138);
        public static int ID_TPS_BRIMETO_3600 = ResourceIds.GetInt(128142);
        public static int ID_TPS_ZALNOLIX_GEOCOM_ZOOM35 = ResourceIds.GetInt(128146);
        public static int ID_TPS_ALRINOR_GEOCOMAUTO = ResourceIds.GetInt(128150);
        public static int ID_TPS_ZALNOLIX_ZIPP20 = ResourceIds.GetInt(128154);
        public static int ID_TPS_ZALNOLIX_ZOOM90 = ResourceIds.GetInt(128158);
        public static int ID_TPS_ZALNOLIX_ZOOM90_BTLR = ResourceIds.GetInt(128162);
        public static int ID_GPS_ZALNOLIX_ZENITH35 = ResourceIds.GetInt(128166);
        public static int ID_TPS_TOPCON_GPT = ResourceIds.GetInt(128170);
        public static int ID_TPS_TOPCON_GPT_MOTORIZED = ResourceIds.GetInt(128174);
        public static int ID_GPS_NMEA_GPSHW = ResourceIds.GetInt(128178);
        public static int ID_ESOUNDER_OHMEX_SONARMITE = ResourceIds.GetInt(128182);
        public static int ID_ESOUNDER_SIMULATION = ResourceIds.GetInt(128186);
        public static int ID_GPS_ZALNOLIX_ZENITH35PRO = ResourceIds.GetInt(128190);
        public static int ID_GPS_ZALNOLIX_ZENITH15 = ResourceIds.GetInt(128194);
        public static int ID_GPS_STONEX_S10 = ResourceIds.GetInt(128198);
        public static int ID_GPS_HITARGET_QBOX8 = ResourceIds.GetInt(128202);
        public static int ID_TPS_ZALNOLIX_GEOCOM_ZOOM2550 = ResourceIds.GetInt(128206);
        public static int ID_TPS_ZALNOLIX_ZOOM40 = ResourceIds.GetInt(128210);
        public static int ID_LOCATOR_EZICAT = ResourceIds.GetInt(128214);
        /// <summary>
        /// Fetched the same way as the codes above, so its value comes only from ResourceIds and
        /// cannot be assumed to be zero or negative.
        /// </summary>
        public static int NOT_DEFINED = ResourceIds.GetInt(128218);
        #endregion

    }
}
