/*
 * Holds the app's user settings as public fields and keeps them in one private Android
 * SharedPreferences file, with each field or nested property stored under its own key. The
 * constructor reads every key that SaveSettings writes, using defaults for keys that are missing.
 * It then makes sure the sites folder and the current site's Jobs folder exist on disk, creating
 * them when needed. SaveSettings writes the in-memory fields back and commits them. Static helpers
 * read or write single keys in the same file without an instance, and read-only properties turn
 * the stored time and date choices into .NET format strings.
 */
using System;
using System.Text;

using Android.Content;
using System.IO;
using Android.OS;

using MIRITIA.Instruments.TPS;
using MIRITIA.ImportExport;
using MIRITIA.Components.UI;
using XPAD.Misc;
using MIRITIA;
using MIRITIA.Collaborative;
using MIRITIA.Core;

namespace XPAD.Settings
{
    /// <summary>
    /// An instance is a snapshot taken at construction; it does not follow later changes made to
    /// the file through the static helpers.
    /// </summary>
    public class ApplicationSettings
    {
        /// <summary>
        /// Used to open the preferences file on every load and save and kept for the object's
        /// lifetime, so it must stay usable as long as the settings are in use.
        /// </summary>
        private Context _context;

        //Site Directory
       public string SitesPath="";
       /// <summary>
       /// A folder name under SitesPath; VerificaSiti accepts it only if SitesPath/CurrentSite/Jobs
       /// exists and otherwise replaces it with Default.
       /// </summary>
       public string CurrentSite="";
        //Language
       public string LanguageSuffix = LanguageManager.LANGUAGE_ENGLISH;
        /// <summary>
        /// Both flags default to false here and in LoadSettings; MeteoInfo is also copied to
        /// BaseActivity when loading.
        /// </summary>
        public bool ImmediateKeyboard = false;
        public bool MeteoInfo = false;        

        public string DatStatTecnico = "";
        public string DatStatProvincia= "";
        public string DatStatQualifica= "TECNICO LEADER";
        public string DatStatProtocollo= "0000";

       /// <summary>
       /// These have no initializer, so they hold the enum's zero value until LoadSettings. The
       /// constructor always runs LoadSettings, which sets stored values or MiniPrism, RoundPrism
       /// and MiniPrism.
       /// </summary>
       public TPSPrismType PrismType1 ;
       public TPSPrismType PrismType2 ;
       public TPSPrismType PrismType3 ;

       public int ExportType = 1;
       /// <summary>
       /// Stored under an int key and narrowed back to Int16 on load.
       /// </summary>
       public Int16 ExportDataType = 0;
       public string ExportASCIISchema = "";

       public string RefSurveyCodeList = "";
       public string RefLibGIS = "";
       public string StakeoutPointName = "";

       public MIRITIA.Cad.CurrentPositionDisplayMode GPSSymbol;
       public bool BluetoothInfo;

       public GSIExportSettings GSIExport = new GSIExportSettings();

       public MIRITIA.Collaborative.CollaborativeSettings XLiveSettings = new CollaborativeSettings();

       //Settaggi per i report
       public TReportSettings ReportSettings = new TReportSettings();

       /// <summary>
       /// The initial values match the LoadSettings fallbacks, so a missing key and a new object
       /// both give 50.
       /// </summary>
       public float PointLabelHeight = 50F;
       public float CADAddTextHeight = 50F;

       public int JobManagerViewMode = 0;

       /// <summary>
       /// Unlike most flags these default to true, both here and in LoadSettings.
       /// </summary>
       public bool CreateSketchWithFooter =true;
       public bool ConfigureReceiverAlways = true;

       /// <summary>
       /// ASCII export and import each keep their own data kind and schema string, stored under
       /// separate keys.
       /// </summary>
       public TImportExportASCIIData DataExportASCII = TImportExportASCIIData.TATN;
       public string SchemaExportASCII = "";
       public TImportExportASCIIData DataImportASCII = TImportExportASCIIData.TATN;
       public string SchemaImportASCII = "";

       /// <summary>
       /// The format properties below compare these with TimeFormatType.TimeFormat12 and
       /// DateFormatType.DateFormat1; LoadSettings also falls back to 0.
       /// </summary>
       public int TimeFormat;
       public int DateFormat;
       public MIRITIA.Core.TemperatureUnit TemperatureUnit;
       
       /// <summary>
       /// Order matters: VerificaSiti checks the paths that LoadSettings has just read. Any path it
       /// corrects exists only in memory until SaveSettings runs.
       /// </summary>
       public ApplicationSettings(Context context)
       {
           _context = context;
           LoadSettings();
           VerificaSiti();
       }

       public void LoadSettings()
       {
           // Every method opens the same file name, so values written by the static setters are
           // visible to the next LoadSettings.
           var prefs = _context.GetSharedPreferences("XPAD_App_Preferences", FileCreationMode.Private);
           SitesPath = prefs.GetString("SitesPath", "");
           CurrentSite = prefs.GetString("CurrentSite", "");
           LanguageSuffix = prefs.GetString("LanguageSuffix", LanguageManager.LANGUAGE_ENGLISH);
          
           ImmediateKeyboard = prefs.GetBoolean("ImmediateKeyboard", false);
           MeteoInfo = prefs.GetBoolean("MeteoInfo", false);
           BluetoothInfo = prefs.GetBoolean("BluetoothInfo", false);


           this.DatStatTecnico = prefs.GetString("DatStatTecnico", "");
           this.DatStatProvincia = prefs.GetString("DatStatProvincia", "");
           this.DatStatQualifica = prefs.GetString("DatStatQualifica", "TECNICO LEADER");
           this.DatStatProtocollo = prefs.GetString("DatStatProtocollo", "0000");
           
           // Enums are stored as their integer values and cast back as they are on load.
           this.PrismType1 = (TPSPrismType)prefs.GetInt("PrismType1", (Int32)TPSPrismType.MiniPrism);
           this.PrismType2 = (TPSPrismType)prefs.GetInt("PrismType2", (Int32)TPSPrismType.RoundPrism);
           this.PrismType3 = (TPSPrismType)prefs.GetInt("PrismType3", (Int32)TPSPrismType.MiniPrism);

           this.ExportType = prefs.GetInt("ExportType", 1);
           this.ExportDataType = (Int16)prefs.GetInt("ExportDataType", 0);
           this.ExportASCIISchema = prefs.GetString("ExportASCIISchema", "");

           this.RefSurveyCodeList = prefs.GetString("RefSurveyCodeList", "");
           this.RefLibGIS = prefs.GetString("RefLibGIS", "");
           this.StakeoutPointName = prefs.GetString("StakeoutPointName", "");

           // Nested objects are flattened into keys of the form Object.Property, for example
           // GSIExport.Separator, and SaveSettings uses the same key names.
           this.GSIExport.DataType = (TImportExportASCIIData)prefs.GetInt("GSIExport.DataType", 0);
           this.GSIExport.Attribute = prefs.GetBoolean("GSIExport.Attribute", false);
           this.GSIExport.Attribute_Before = prefs.GetBoolean("GSIExport.Attribute_Before", false);
           this.GSIExport.CodeAsAttribute = prefs.GetBoolean("GSIExport.CodeAsAttribute", false);
           this.GSIExport.Separator = prefs.GetString("GSIExport.Separator", "");
           this.GSIExport.MergeAttribute = prefs.GetBoolean("GSIExport.MergeAttribute", false);

           this.XLiveSettings.UserID = prefs.GetString("XLiveSettings.UserID", "");
           this.XLiveSettings.UserCode = prefs.GetString("XLiveSettings.UserCode", "");
           this.XLiveSettings.Group = prefs.GetString("XLiveSettings.Group", "");
           this.XLiveSettings.SurveyChannel = prefs.GetString("XLiveSettings.SurveyChannel", "");
           this.XLiveSettings.Send_TopoPoint = prefs.GetBoolean("XLiveSettings.Send_TopoPoint", false);
           this.XLiveSettings.Receive_TopoPoint = prefs.GetBoolean("XLiveSettings.Receive_TopoPoint", false);
           this.XLiveSettings.Send_UserPos = prefs.GetBoolean("XLiveSettings.Send_UserPos", false);
           this.XLiveSettings.Receive_UserPos = prefs.GetBoolean("XLiveSettings.Receive_UserPos", false);
           this.XLiveSettings.Export_TopoPoint = prefs.GetBoolean("XLiveSettings.Export_TopoPoint", false);
           this.XLiveSettings.Password = prefs.GetString("XLiveSettings.Password", "");
           this.XLiveSettings.CloudServer = prefs.GetString("XLiveSettings.CloudServer", "");

           this.GPSSymbol = (MIRITIA.Cad.CurrentPositionDisplayMode)prefs.GetInt("GPSSymbol",0);
           this.ReportSettings.Header = prefs.GetString("ReportSettings.Header", "");
           this.ReportSettings.LogoFileName = prefs.GetString("ReportSettings.LogoFileName", "");

           this.PointLabelHeight = prefs.GetFloat("PointLabelHeight", 50F);
           this.CADAddTextHeight = prefs.GetFloat("CADAddTextHeight", 50F);

           this.JobManagerViewMode = prefs.GetInt("JobManagerViewMode", 0);

           this.CreateSketchWithFooter = prefs.GetBoolean("CreateSketchWithFooter", true);
           this.ConfigureReceiverAlways = prefs.GetBoolean("ConfigureReceiverAlways", true);

           this.DataExportASCII = (TImportExportASCIIData)prefs.GetInt("DataExportASCII", (Int32)TImportExportASCIIData.TATN);
           this.SchemaExportASCII = prefs.GetString("SchemaExportASCII", "");

           this.DataImportASCII = (TImportExportASCIIData)prefs.GetInt("DataImportASCII", (Int32)TImportExportASCIIData.TATN);
           this.SchemaImportASCII = prefs.GetString("SchemaImportASCII", "");

           this.TimeFormat = prefs.GetInt("TimeFormat",0);
           this.DateFormat = prefs.GetInt("DateFormat", 0);
           this.TemperatureUnit = (TemperatureUnit)prefs.GetInt("TemperatureUnit", (int)MIRITIA.Core.TemperatureUnit.Celsius);

           // Copies two flags into BaseActivity statics. SaveSettings does not do this, so changes
           // to these fields made afterwards reach BaseActivity only when LoadSettings runs again.
           BaseActivity.MeteoInfo = MeteoInfo;
           BaseActivity.BluetoothInfo = BluetoothInfo;
       }

       /// <summary>
       /// Writes every instance field back, including LanguageSuffix. If SetLanguage changed that
       /// key on disk after this instance loaded, the older in-memory value overwrites it.
       /// </summary>
       public void SaveSettings()
       {
           var prefs = _context.GetSharedPreferences("XPAD_App_Preferences", FileCreationMode.Private);
           var prefEditor = prefs.Edit();
           prefEditor.PutString("SitesPath", SitesPath);
           prefEditor.PutString("CurrentSite", this.CurrentSite);
           prefEditor.PutString("LanguageSuffix", LanguageSuffix);
           
           prefEditor.PutBoolean("ImmediateKeyboard", ImmediateKeyboard);
           prefEditor.PutBoolean("MeteoInfo", MeteoInfo);
           prefEditor.PutBoolean("BluetoothInfo", BluetoothInfo);

           prefEditor.PutString("DatStatTecnico", this.DatStatTecnico);
           prefEditor.PutString("DatStatProvincia", this.DatStatProvincia);
           prefEditor.PutString("DatStatQualifica", this.DatStatQualifica);
           prefEditor.PutString("DatStatProtocollo", this.DatStatProtocollo);

           prefEditor.PutInt("PrismType1", (Int32)this.PrismType1);
           prefEditor.PutInt("PrismType2", (Int32)this.PrismType2);
           prefEditor.PutInt("PrismType3", (Int32)this.PrismType3);

           prefEditor.PutInt("ExportType", this.ExportType);
           prefEditor.PutInt("ExportDataType", (Int32)this.ExportDataType);
           prefEditor.PutString("ExportASCIISchema", this.ExportASCIISchema);

           prefEditor.PutString("RefSurveyCodeList", this.RefSurveyCodeList);
           prefEditor.PutString("RefLibGIS", this.RefLibGIS);
           prefEditor.PutString("StakeoutPointName", this.StakeoutPointName);

           prefEditor.PutInt("GPSSymbol", (short)(int)this.GPSSymbol);

           prefEditor.PutInt("GSIExport.DataType", (int)(Int16)this.GSIExport.DataType);
           prefEditor.PutBoolean("GSIExport.Attribute", this.GSIExport.Attribute);
           prefEditor.PutBoolean("GSIExport.Attribute_Before", this.GSIExport.Attribute_Before);
           prefEditor.PutBoolean("GSIExport.CodeAsAttribute", this.GSIExport.CodeAsAttribute);
           prefEditor.PutString("GSIExport.Separator", this.GSIExport.Separator);
           prefEditor.PutBoolean("GSIExport.MergeAttribute", this.GSIExport.MergeAttribute);

           prefEditor.PutString("XLiveSettings.UserID", this.XLiveSettings.UserID);
           prefEditor.PutString("XLiveSettings.UserCode", this.XLiveSettings.UserCode);
           prefEditor.PutString("XLiveSettings.Group", this.XLiveSettings.Group);
           prefEditor.PutString("XLiveSettings.SurveyChannel", this.XLiveSettings.SurveyChannel);
           prefEditor.PutBoolean("XLiveSettings.Send_TopoPoint", this.XLiveSettings.Send_TopoPoint);
           prefEditor.PutBoolean("XLiveSettings.Receive_TopoPoint", this.XLiveSettings.Receive_TopoPoint);
           prefEditor.PutBoolean("XLiveSettings.Send_UserPos", this.XLiveSettings.Send_UserPos);
           prefEditor.PutBoolean("XLiveSettings.Receive_UserPos", this.XLiveSettings.Receive_UserPos);
           prefEditor.PutBoolean("XLiveSettings.Export_TopoPoint", this.XLiveSettings.Export_TopoPoint);
           prefEditor.PutString("XLiveSettings.Password", this.XLiveSettings.Password);
           prefEditor.PutString("XLiveSettings.CloudServer", this.XLiveSettings.CloudServer);

           prefEditor.PutString("ReportSettings.Header", this.ReportSettings.Header);
           prefEditor.PutString("ReportSettings.LogoFileName", this.ReportSettings.LogoFileName);

           prefEditor.PutFloat("PointLabelHeight", this.PointLabelHeight);
           prefEditor.PutFloat("CADAddTextHeight", this.CADAddTextHeight);

           prefEditor.PutInt("JobManagerViewMode", this.JobManagerViewMode);
          
           prefEditor.PutBoolean("CreateSketchWithFooter", this.CreateSketchWithFooter);
           prefEditor.PutBoolean("ConfigureReceiverAlways", this.ConfigureReceiverAlways);

           prefEditor.PutInt("DataExportASCII", (Int32)this.DataExportASCII);
           prefEditor.PutString("SchemaExportASCII", this.SchemaExportASCII);

           prefEditor.PutInt("DataImportASCII", (Int32)this.DataImportASCII);
           prefEditor.PutString("SchemaImportASCII", this.SchemaImportASCII);

           prefEditor.PutInt("TimeFormat", this.TimeFormat);
           prefEditor.PutInt("DateFormat", this.DateFormat);
           prefEditor.PutInt("TemperatureUnit", (int)this.TemperatureUnit);

           // Commit writes synchronously and nothing is stored before it runs. Keys handled only
           // by the static methods are left as they are because they are not put here.
           prefEditor.Commit();
       }

       /// <summary>
       /// Example: with SitesPath empty, it becomes the external storage path plus /Sites and that
       /// folder is created. If CurrentSite is Alpha but Sites/Alpha/Jobs is missing, CurrentSite
       /// becomes Default and Jobs, Jobs/XLive and Jobs/DXFMap are created under it; the Alpha
       /// folder itself is not touched.
       /// </summary>
       private void VerificaSiti()
       {
           if (SitesPath.Length == 0 || !Directory.Exists(SitesPath))
           {
               SitesPath = Android.OS.Environment.ExternalStorageDirectory.AbsolutePath + "/" + "Sites";
               if (!Directory.Exists(SitesPath))
               {
                   DirectoryInfo di = Directory.CreateDirectory(SitesPath);
               }
           };
           // This also runs after SitesPath has just been reset, so a site name from the old path
           // falls back to Default unless the new path contains it. CreateDirectory does not fail
           // on existing folders, so an existing Default site is reused as it is.
           if (CurrentSite.Length == 0 || !Directory.Exists(SitesPath+"/"+CurrentSite+"/"+"Jobs"))
           {
               CurrentSite = "Default";
               DirectoryInfo di = Directory.CreateDirectory(SitesPath + "/" + CurrentSite + "/" + "Jobs");
               DirectoryInfo di2 = Directory.CreateDirectory(SitesPath + "/" + CurrentSite + "/" + "Jobs" + "/" + "XLive");
               DirectoryInfo di3 = Directory.CreateDirectory(SitesPath + "/" + CurrentSite + "/" + "Jobs" + "/" + "DXFMap");
           }
       }

       /// <summary>
       /// Reads the key without building an instance, so no folders are checked or created.
       /// </summary>
       public static string GetLanguage(Context context)
       {
           var prefs = context.GetSharedPreferences("XPAD_App_Preferences", FileCreationMode.Private);
           return prefs.GetString("LanguageSuffix", LanguageManager.LANGUAGE_ENGLISH);
       }
       /// <summary>
       /// Commits only this key; an ApplicationSettings instance that already exists still holds
       /// its old LanguageSuffix.
       /// </summary>
       public static void SetLanguage(Context context, string LanguageSuffix)
       {
           var prefs = context.GetSharedPreferences("XPAD_App_Preferences", FileCreationMode.Private);
           var prefEditor = prefs.Edit();
           prefEditor.PutString("LanguageSuffix", LanguageSuffix);
           prefEditor.Commit();
       }

       /// <summary>
       /// This key is not part of LoadSettings or SaveSettings and is reached only through these
       /// two methods; it defaults to true when it has never been set.
       /// </summary>
       public static bool GetShowMessageCheckFontSize(Context context)
       {
           var prefs = context.GetSharedPreferences("XPAD_App_Preferences", FileCreationMode.Private);
           return prefs.GetBoolean("ShowMessageCheckFontSize", true);
       }
       public static void SetShowMessageCheckFontSize(Context context, bool bShowMessage)
       {
           var prefs = context.GetSharedPreferences("XPAD_App_Preferences", FileCreationMode.Private);
           var prefEditor = prefs.Edit();
           prefEditor.PutBoolean("ShowMessageCheckFontSize", bShowMessage);
           prefEditor.Commit();
       }

    /// <summary>
    /// Returns the stored acceptance only when AssetManager.IsNewVersion reports false. When it
    /// reports true the result is false whatever is stored, so acceptance is asked for again.
    /// Defaults to false when never stored.
    /// </summary>
    public static bool GetEndUserLicense(Context context)
    {
        var prefs = context.GetSharedPreferences("XPAD_App_Preferences", FileCreationMode.Private);
        bool _bEndUserLicense= prefs.GetBoolean("EndUserLicense", false);
        if(AssetManager.IsNewVersion(context))
        {
          _bEndUserLicense=false;
        }
        return _bEndUserLicense;
    }
    /// <summary>
    /// Only ever writes true; nothing in this class sets the key back to false.
    /// </summary>
    public static void SetEndUserLicense(Context context)
    {
        var prefs = context.GetSharedPreferences("XPAD_App_Preferences", FileCreationMode.Private);
        var prefEditor = prefs.Edit();
        prefEditor.PutBoolean("EndUserLicense", true);
        prefEditor.Commit();
    }

    /// <summary>
    /// Any TimeFormat other than TimeFormat12 gives the 24-hour pattern. Example: at 14:05 the
    /// 12-hour choice gives 02:05 followed by the current culture's afternoon designator, while any
    /// other value gives 14:05.
    /// </summary>
    public string TimeShortFormat
        {
            get
            {
                if (TimeFormat == (int)TimeFormatType.TimeFormat12) 
                {
                    return "hh:mm tt";
                }
                else
                {
                    return "HH:mm";
                }
            }
        }
        /// <summary>
        /// Same choice as TimeShortFormat with seconds added; DateLongFormat builds on this
        /// property.
        /// </summary>
        public string TimeLongFormat
        {
            get
            {
                if (TimeFormat == (int)TimeFormatType.TimeFormat12)
                {
                    return "hh:mm:ss tt";
                }
                else
                {
                    return "HH:mm:ss";
                }
            }
        }

        /// <summary>
        /// Day first for DateFormat1 and year first for any other value. In .NET patterns the slash
        /// becomes the culture's date separator rather than a literal slash.
        /// </summary>
        public string DateShortFormat
        {
            get
            {
                if (DateFormat == (int)DateFormatType.DateFormat1) 
                {
                    return "dd/MM/yyyy";
                }
                else
                {
                    return "yyyy/MM/dd";
                }
            }
        }

        /// <summary>
        /// Adds the current TimeLongFormat inside square brackets, which .NET copies as literal
        /// characters. With DateFormat1 and the 24-hour setting the pattern is dd/MM/yyyy
        /// [HH:mm:ss].
        /// </summary>
        public string DateLongFormat
        {
            get
            {
                if (DateFormat == (int)DateFormatType.DateFormat1)
                {
                    return "dd/MM/yyyy [" + TimeLongFormat + "]";
                }
                else
                {
                    return "yyyy/MM/dd [" + TimeLongFormat + "]";
                }
            }
        }

    }
}
