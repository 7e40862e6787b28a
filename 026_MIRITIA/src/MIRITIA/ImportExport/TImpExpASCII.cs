/*
 * Reads and writes delimited ASCII text for points, survey codes, total-station measurements,
 * satellite measurements, monitoring sessions and sounder lines. It also saves and loads per-type
 * column layouts ("schemes") as key=value text files. Every import and export method reaches the
 * caller's records only through delegates passed in to count, fetch or add them. Each output row
 * is built by the FillString… method that matches the data type, driven by an ArrayList of integer
 * field codes, and the header builder for that type reads the same list so the columns line up.
 * Shared instance state is read by every formatter on every row: the localized label table, the
 * coordinate header suffixes, the sign-inversion flag and the lat/long format. Errors inside the
 * export and import loops are shown as a Toast and are not rethrown.
 */
using Android.Content;
using Android.Widget;
using MIRITIA.Core;
using System;
using System.Collections;
using System.IO;
using Toast = MIRITIA.Core.Toast;

namespace MIRITIA.ImportExport
{


  /// <summary>
  /// One instance carries the label table, header suffixes, sign-inversion flag, lat/long format
  /// and the GPS quality descriptions loaded at construction, and all later calls read them.
  /// Progress goes to OnSetProgressBar as a percentage, and every import or export loop finishes by
  /// reporting 100 whether it completed or failed. A maintainer adding a field code must update,
  /// for that data type, the name, data, header and row formatters together, or the header and the
  /// data columns drift apart.
  /// </summary>
  public class TImpExpASCII
  {
    #region Constants
    /// <summary>
    /// Entries come in label|pattern pairs joined by '|'. Each extension appears in three
    /// letter-case spellings so that a case-sensitive file system still matches files named .txt,
    /// .Txt or .TXT, and the same for .csv.
    /// </summary>
    public const String DEFAULT_FILTER  = "File ASCII (*.txt)|*.txt|File ASCII (*.txt)|*.Txt|File ASCII (*.txt)|*.TXT|File ASCII (*.csv)|*.csv|File ASCII (*.csv)|*.Csv|File ASCII (*.csv)|*.CSV";
    //
    public const String MIME_TYPE       = "text/plain";
    //
    public const String SETTING_PATH    = "Settings/";
    //
    public const String SCHEMES_PATH    = "Schemes/";
    //
    public const String SCHEMES_POINTS_EXT                      = ".psc";
    /// <summary>
    /// Each data type has its own scheme extension. LoadSchemes lists only files with the matching
    /// extension, and LoadSchemeData/SaveSchemeData build the path from it, so the same scheme name
    /// can exist independently for several types. All four point import/export types share the
    /// point extension.
    /// </summary>
    public const String SCHEMES_MEASURESTPS_EXT                 = ".tsc";
    public const String SCHEMES_MEASURESGPS_EXT                 = ".gsc";
    public const String SCHEMES_CODES_EXT                       = ".csc";
	  //
    public const String SCHEMES_MONITORTPS_REPORTPOINT_EXT      = ".mpsc";
    /// <summary>
    /// The monitoring report and measure schemes use three more extensions, one per monitoring
    /// export layout, chosen in the same switch as the others.
    /// </summary>
    public const String SCHEMES_MONITORTPS_REPORTSESSION_EXT    = ".mssc";
    public const String SCHEMES_MONITORTPS_MEASURE_EXT          = ".mtsc";
    //
    public const String SCHEMES_ESOUNDER_SESSION_EXT            = ".esc";

    // Measure book record types
    private const int FLAGS_MEASURE_GPS         = 302;
    /// <summary>
    /// These record-type codes are compared with the iMeasType that measTypeProc returns.
    /// Total-station exports keep only FLAGS_MEASURE_POINT records, GPS export keeps
    /// FLAGS_MEASURE_GPS, and the two monitoring session exports keep FLAGS_MEASURE_MONITOR. Every
    /// other record in the measure book is skipped.
    /// </summary>
    private const int FLAGS_MEASURE_POINT       = 306;
    private const int FLAGS_MEASURE_MONITOR     = 309;
    // Point status of a base point
    private const int POINT_STATUS_BASE         = 32768;
    // Target type with double face readings
    private const int TARGET_TYPE_DOUBLE        = 5;



    // Opzioni di allineamento intestazioni colonne
    // Import/Export solo intestazioni

    // 00 - IGNORE
    public const int FIELD_IGNORE               = 100;


    // 10 - Punti
    // Import/Export intestazioni e dati
    // Export solo dati
    // Import solo XYZ, Geographic/ (lat,long,H elissoidica), GPS ECEF XYZ
    public const int FIELD_POINT_NAME           = 1;
    /// <summary>
    /// Point field codes 1 to 15 are what a scheme stores in its FIELD= lines. The same small
    /// integers are reused by the code, TPS, GPS and monitoring groups, so a code only means
    /// something together with the data type. A negated code marks a field listed but deselected,
    /// and FIELD_IGNORE (100) lies outside every group so it never collides.
    /// </summary>
    public const int FIELD_POINT_EAST           = 2;
    public const int FIELD_POINT_NORTH          = 3;
    public const int FIELD_POINT_ELEV           = 4;
    public const int FIELD_POINT_CODE           = 5;
    public const int FIELD_POINT_DESC           = 6;
    public const int FIELD_POINT_LAT            = 7;
    public const int FIELD_POINT_LONG           = 8;
    public const int FIELD_POINT_HEIGHT         = 9;
    public const int FIELD_POINT_ECEF_X         = 10;
    public const int FIELD_POINT_ECEF_Y         = 11;
    public const int FIELD_POINT_ECEF_Z         = 12;
    public const int FIELD_POINT_GISDATA        = 13; // Export solo
    public const int FIELD_POINT_DATE           = 14;
    public const int FIELD_POINT_TIME           = 15;




    // 20 - Codifiche
    // Import/Export intestazioni e dati
    public const int FIELD_CODE_CODE            = 1;
    /// <summary>
    /// Survey-code import fields. ImportCodes reads one column per listed code, in list order, and
    /// CodeFieldName/CodeFieldData supply their labels.
    /// </summary>
    public const int FIELD_CODE_DESC            = 2;
    public const int FIELD_CODE_LAYER_NAME      = 3;
    public const int FIELD_CODE_LAYER_COLOR     = 4;
    public const int FIELD_CODE_LAYER_LINETYPENAME = 5;
    public const int FIELD_CODE_SYMBOL          = 6;
    public const int FIELD_CODE_SYMBOLSIZE      = 7;
    public const int FIELD_CODE_TYPE            = 8;



    // Opzioni di allineamento intestazioni colonne
    // Import/Export solo intestazioni

    // 30 - Misurazioni totale
    // Import/Export intestazioni e dati
    // Export solo dati
    // Import solo XYZ, Geographic/
    public const int FIELD_TPS_STATION          = 1;
    /// <summary>
    /// Total-station field codes. Except for the ENZ pair, each one produces a single column in
    /// FillStringMeasureTPSData.
    /// </summary>
    public const int FIELD_TPS_POINT            = 2;
    public const int FIELD_TPS_HA               = 3;
    public const int FIELD_TPS_VA               = 4;
    public const int FIELD_TPS_SD               = 5;
    public const int FIELD_TPS_IH               = 6;
    public const int FIELD_TPS_TH               = 7;
    public const int FIELD_TPS_CODE             = 8;
    public const int FIELD_TPS_DESC             = 9;
    public const int FIELD_TPS_PRISMK           = 10;


    /// <summary>
    /// STATION_ENZ and POINT_ENZ each expand to three columns on export: East and North in the
    /// order given by bCoordOrderXY, then elevation. In preview they stay one header label and one
    /// cell.
    /// </summary>
    public const int FIELD_TPS_STATION_ENZ      = 12;
    public const int FIELD_TPS_POINT_ENZ        = 13;


    /// <summary>
    /// Target type, measure type and GIS data are written as the text the measure delegate returns.
    /// Date and time come from the measurement's DateTime.
    /// </summary>
    public const int FIELD_TPS_TARGET_TYPE      = 14;
    public const int FIELD_TPS_MEASURETYPE      = 15;
    public const int FIELD_TPS_GISDATA          = 16;
    public const int FIELD_TPS_DATE             = 17;
    public const int FIELD_TPS_TIME             = 18;


    /// <summary>
    /// Aim mode and PPM use literal English header text rather than entries of strList, so a
    /// language table loaded through ProcLanguageLoadStrings does not translate them.
    /// </summary>
    public const int FIELD_TPS_AIMMODE          = 19;
    public const int FIELD_TPS_PPM              = 20;

    // Opzioni di allineamento intestazioni colonne
    // Import/Export solo intestazioni

    // 40 - Misurazioni satellitare

    // Import/Export intestazioni e dati
    // Export solo dati
    // Import solo XYZ, Geographic/
    public const int FIELD_GPS_BASE                     = 1;
    /// <summary>
    /// BASE_ENZ, BASE_LLH and BASE_ECEF each expand to three output columns in a non-preview
    /// export, and so do the matching rover fields further down.
    /// </summary>
    public const int FIELD_GPS_BASE_ENZ                 = 2;
    public const int FIELD_GPS_BASE_LLH                 = 3;
    public const int FIELD_GPS_BASE_ECEF                = 4;
    public const int FIELD_GPS_BASE_ANTENNAH            = 5;
    public const int FIELD_GPS_POINT                    = 6;
    public const int FIELD_GPS_CODE                     = 7;
    public const int FIELD_GPS_DESC                     = 8;

    public const int FIELD_GPS_POINT_ENZ                = 9;
    public const int FIELD_GPS_POINT_LLH                = 10;
    public const int FIELD_GPS_POINT_ECEF               = 11;
    public const int FIELD_GPS_ROVER_ANTENNAH           = 12;


    /// <summary>
    /// SAT_COUNT writes one text column that packs several constellation counts. The individual
    /// counts have their own codes below.
    /// </summary>
    public const int FIELD_GPS_SAT_COUNT                = 13;
    public const int FIELD_GPS_HDOP                     = 14;
    public const int FIELD_GPS_VDOP                     = 15;
    public const int FIELD_GPS_PDOP                     = 16;
    public const int FIELD_GPS_GDOP                     = 17;

    /// <summary>
    /// COVFACTORS expands to six columns (XX, XY, XZ, YY, YZ, ZZ) and BASELINE to three (DX, DY,
    /// DZ). The other codes in this block write one column each.
    /// </summary>
    public const int FIELD_GPS_HRMS                     = 18;
    public const int FIELD_GPS_VRMS                     = 19;
    public const int FIELD_GPS_QUALITY                  = 20;
    public const int FIELD_GPS_COVFACTORS               = 21;
    public const int FIELD_GPS_DISTFROMBASE             = 22;
    public const int FIELD_GPS_BASELINE                 = 23;

    /// <summary>
    /// Begin and end dates and times are written from the UTC values the delegate returns. The
    /// _LOCAL variants further down pass the same values through ToLocalTime first.
    /// </summary>
    public const int FIELD_GPS_UTC_BEGINDATE            = 24;
    public const int FIELD_GPS_UTC_BEGINTIME            = 25;

    /// <summary>
    /// Per-constellation satellite counts, each written as a plain integer column.
    /// </summary>
    public const int FIELD_GPS_GPS                      = 26;
    public const int FIELD_GPS_GLN                      = 27;
    public const int FIELD_GPS_SBAS                     = 28;
    public const int FIELD_GPS_BEIDOU                   = 29;

    /// <summary>
    /// NSECONDS is the end time minus the start time, in whole seconds.
    /// </summary>
    public const int FIELD_GPS_UTC_ENDDATE              = 30;
    public const int FIELD_GPS_UTC_ENDTIME              = 31;
    public const int FIELD_GPS_UTC_BEGINDATE_LOCAL      = 32;
    public const int FIELD_GPS_UTC_BEGINTIME_LOCAL      = 33;
    public const int FIELD_GPS_UTC_ENDDATE_LOCAL        = 34;
    public const int FIELD_GPS_UTC_ENDTIME_LOCAL        = 35;
    public const int FIELD_GPS_NSECONDS                 = 36;

    /// <summary>
    /// XRMS and YRMS come from float values and are written with three decimals.
    /// </summary>
    public const int FIELD_GPS_XRMS                     = 37;
    public const int FIELD_GPS_YRMS                     = 38;
    public const int FIELD_GPS_GISDATA                  = 39;

    /// <summary>
    /// Tilt is formatted as an angle. GALILEO is the Galileo satellite count, which has its own
    /// column but is not part of the SAT_COUNT text.
    /// </summary>
    public const int FIELD_GPS_TILT                     = 40;
    public const int FIELD_GPS_GALILEO                  = 41;




    // 50 - Monitoring Punti
    public const int FIELD_MONITOR_POINT_NAME            = 1;
    /// <summary>
    /// Monitoring point fields mirror the point fields 1 to 13 and add the session columns, so the
    /// monitoring formatters keep their own switch.
    /// </summary>
    public const int FIELD_MONITOR_POINT_EAST            = 2;
    public const int FIELD_MONITOR_POINT_NORTH           = 3;
    public const int FIELD_MONITOR_POINT_ELEV            = 4;
    public const int FIELD_MONITOR_POINT_CODE            = 5;
    public const int FIELD_MONITOR_POINT_DESC            = 6;
    public const int FIELD_MONITOR_POINT_LAT             = 7;
    public const int FIELD_MONITOR_POINT_LONG            = 8;
    public const int FIELD_MONITOR_POINT_HEIGHT          = 9;
    public const int FIELD_MONITOR_POINT_ECEF_X          = 10;
    public const int FIELD_MONITOR_POINT_ECEF_Y          = 11;
    public const int FIELD_MONITOR_POINT_ECEF_Z          = 12;
    public const int FIELD_MONITOR_POINT_GISDATA         = 13;
    /// <summary>
    /// The session columns come from the monitoring session record: session ID, its local date and
    /// time, and the time elapsed since the first exported record.
    /// </summary>
    public const int FIELD_MONITOR_POINT_SESSION         = 14;
    public const int FIELD_MONITOR_POINT_SESSIONDATE     = 15;
    public const int FIELD_MONITOR_POINT_SESSIONTIME     = 16;
    public const int FIELD_MONITOR_POINT_SESSIONTIMESPENT= 17;
    /// <summary>
    /// DELTA_ENZ writes three difference columns between the placed position and the stored point
    /// position.
    /// </summary>
    public const int FIELD_MONITOR_POINT_DELTA_ENZ       = 18;

    // 60 - Monitoring Misurazioni totali
    public const int FIELD_MONITOR_TPS_STATION          = 1;
    /// <summary>
    /// Monitoring TPS codes 1 to 13 have the same values as the FIELD_TPS_* codes. The monitoring
    /// measure formatters switch on the FIELD_TPS_* names for those codes and on
    /// FIELD_MONITOR_TPS_* only for the codes from 14 on.
    /// </summary>
    public const int FIELD_MONITOR_TPS_POINT            = 2;
    public const int FIELD_MONITOR_TPS_HA               = 3;
    public const int FIELD_MONITOR_TPS_VA               = 4;
    public const int FIELD_MONITOR_TPS_SD               = 5;
    public const int FIELD_MONITOR_TPS_IH               = 6;
    public const int FIELD_MONITOR_TPS_TH               = 7;
    public const int FIELD_MONITOR_TPS_CODE             = 8;
    public const int FIELD_MONITOR_TPS_DESC             = 9;
    public const int FIELD_MONITOR_TPS_PRISMK           = 10;

    public const int FIELD_MONITOR_TPS_STATION_ENZ      = 12;
    public const int FIELD_MONITOR_TPS_POINT_ENZ        = 13;
    /// <summary>
    /// Face-one and face-two readings of a double-face target, each formatted like the single HA,
    /// VA and SD values.
    /// </summary>
    public const int FIELD_MONITOR_TPS_HAF1             = 14;
    public const int FIELD_MONITOR_TPS_VAF1             = 15;
    public const int FIELD_MONITOR_TPS_SDF1             = 16;
    public const int FIELD_MONITOR_TPS_HAF2             = 17;
    public const int FIELD_MONITOR_TPS_VAF2             = 18;
    public const int FIELD_MONITOR_TPS_SDF2             = 19;
    /// <summary>
    /// Date and time of the monitoring measure, written in local time.
    /// </summary>
    public const int FIELD_MONITOR_TPS_DATE             = 20;
    public const int FIELD_MONITOR_TPS_TIME             = 21;

    /// <summary>
    /// Delta ENZ of a monitoring measure, always written as three columns in X, Y, Z order.
    /// </summary>
    public const int FIELD_MONITOR_TPS_DELTA_ENZ        = 22;

    /// <summary>
    /// Session ID of the monitoring measure. It also gates the row:
    /// FillStringMonitoringMeasureTPSData writes nothing unless the ID is positive.
    /// </summary>
    public const int FIELD_MONITOR_TPS_SESSIONID        = 25;
  #endregion

    #region protocol


    /// <summary>
    /// Folder holding the scheme files. It is built by plain string concatenation, so sMainPath has
    /// to end with a directory separator for the scheme files to land inside it.
    /// </summary>
    private String m_mainPath;
    /// <summary>
    /// Folder holding GPSQuality.txt, built the same way from sMainPath.
    /// </summary>
    private String m_SettingsPath;
    //
    private Context m_context;
    //
    private String[] strList;
    //
    private ArrayList m_sGPSQuality;
    //
    private String m_sHeaderX;
    /// <summary>
    /// Suffixes appended to coordinate labels, for example "East/" + m_sHeaderX. The first
    /// constructor leaves all three empty, which gives labels such as "East/".
    /// </summary>
    private String m_sHeaderY;
    private String m_sHeaderZ;
    /// <summary>
    /// When true, CheckInvertSignCoords negates East and North values on import and on most
    /// exports. Elevations never pass through it.
    /// </summary>
    private bool   m_bInvertSignCoords;
    /// <summary>
    /// Used both to parse latitude/longitude text on import and to format it on export, so a round
    /// trip needs the same setting on both sides.
    /// </summary>
    private AngleType m_atLatLongFormat;
    //
    public static OnLanguageStringsEventHandler ProcLanguageLoadStrings = null;
    //
    #endregion

    #region Event
    public event UpdateProgressProc OnSetProgressBar;

    #endregion


    /// <summary>
    /// Builds an instance with empty coordinate header suffixes. The order matters: the label table
    /// must exist before any formatter runs, and the settings path must be set before the GPS
    /// quality file is loaded from it.
    /// </summary>
    public TImpExpASCII(Context context, String sMainPath)
    {
      // ProcLanguageLoadStrings is read once here, so it has to be assigned before the instance is
      // created. Assigning it later does not change this instance's labels.
      SetStrings();
      //
      m_context      = context;
      // Both folder paths come from the same root, with fixed subfolder names appended.
      m_mainPath     = sMainPath + SCHEMES_PATH;
      m_SettingsPath = sMainPath + SETTING_PATH;
      //
      m_sHeaderX     = "";
      m_sHeaderY     = "";
      m_sHeaderZ     = "";
      m_bInvertSignCoords = false;
      // The lat/long format defaults to degrees until LatLongFormat is set.
      m_atLatLongFormat   =  AngleType.atDegree;
      //
      LoadExternalFileGPSQuality();
    }
    //
    public TImpExpASCII(Context context, String sMainPath, String sHeaderEast, String sHeaderNorth, String sHeaderElev)
    {
      // Same start-up order as the other constructor. The only difference is that the caller
      // supplies the three header suffixes.
      SetStrings();
      //
      m_context      = context;
      m_mainPath     = sMainPath + SCHEMES_PATH;
      m_SettingsPath = sMainPath + SETTING_PATH;
      //
      m_sHeaderX     = sHeaderEast;
      // These suffixes appear in every East/North/Elevation header and in the combined ENZ labels,
      // where all three are joined with no separator.
      m_sHeaderY     = sHeaderNorth;
      m_sHeaderZ     = sHeaderElev;
      m_bInvertSignCoords = false;
      m_atLatLongFormat   = AngleType.atDegree;
      //
      LoadExternalFileGPSQuality();
    }
    //

    private void SetStrings()
    {
      // Load strings
      if (ProcLanguageLoadStrings != null)
      {
        // The array from the delegate replaces the built-in table entirely. Formatters index it up
        // to 155, so it needs at least 156 entries in the same positions, or label lookups throw
        // IndexOutOfRangeException.
        strList = ProcLanguageLoadStrings();
      }
      else
      {
        // Built-in English table of 156 labels at fixed positions. For example, PointFieldName
        // uses slots 1 to 9 and 20 to 22 for long labels, while PointFieldData and
        // FillStringHeaderPointData use slots 10 to 18 and 23 to 25 for short column headers.
        strList = new String[156];
        strList[0]      = "** Ignore **";
        strList[1]      = "Point name";
        strList[2]      = "East Coordinate";
        strList[3]      = "North Coordinate";
        strList[4]      = "Elevation";
        strList[5]      = "Code";
        strList[6]      = "Description";
        strList[7]      = "Latitude WGS84";
        strList[8]      = "Longitude WGS84";
        strList[9]      = "Ellipsoid height WGS84";
        //
        strList[10]     = "Name";
        strList[11]     = "East";
        strList[12]     = "North";
        strList[13]     = "Elevation";
        strList[14]     = "Code";
        strList[15]     = "Desc.";
        strList[16]     = "Lat.WGS84";
        strList[17]     = "Long.WGS84";
        strList[18]     = "Height WGS84";
        strList[19]     = "** Ignore **";
        //
        strList[20]     = "ECEF WGS84 X";
        strList[21]     = "ECEF WGS84 Y";
        strList[22]     = "ECEF WGS84 Z";
        //
        strList[FIELD_GPS_BASELINE]     = "ECEF X";
        strList[FIELD_GPS_UTC_BEGINDATE]     = "ECEF Y";
        strList[25]     = "ECEF Z";
        //
        strList[FIELD_GPS_GPS]     = "Short Code";
        strList[FIELD_GPS_GLN]     = "Long description";
        strList[FIELD_GPS_SBAS]     = "Code";
        strList[FIELD_GPS_BEIDOU]     = "Description";
        strList[FIELD_GPS_UTC_ENDDATE]     = "Station";
        strList[FIELD_GPS_UTC_ENDTIME]     = "Point";
        strList[FIELD_GPS_UTC_BEGINDATE_LOCAL]     = "Horizontal angle";
        strList[FIELD_GPS_UTC_BEGINTIME_LOCAL]     = "Vertical angle";
        strList[FIELD_GPS_UTC_ENDDATE_LOCAL]     = "Sloped distance";
        strList[FIELD_GPS_UTC_ENDTIME_LOCAL]     = "Instrument height";
        strList[FIELD_GPS_NSECONDS]     = "Target height";
        strList[FIELD_GPS_XRMS]     = "Code";
        strList[FIELD_GPS_YRMS]     = "Description";
        strList[FIELD_GPS_GISDATA]     = "Horiz.Ang.";
        strList[FIELD_GPS_TILT]     = "Vert.Ang.";
        strList[FIELD_GPS_GALILEO]     = "Sloped Dist.";
        //
        strList[42]     = "Ins.Height";
        strList[43]     = "Targ.Height";
        strList[44]     = "Base";
        strList[45]     = "Base ENZ";
        strList[46]     = "Base LLH";
        strList[47]     = "Base ECEF";
        strList[48]     = "Base Antenna height";
        strList[49]     = "Point ENZ";
        strList[50]     = "Point LLH";
        strList[51]     = "Point ECEF";
        strList[52]     = "Rover Antenna height";
        strList[53]     = "Satellites number";
        strList[54]     = "HDOP";
        strList[55]     = "VDOP";
        strList[56]     = "PDOP";
        strList[57]     = "GDOP";
        strList[58]     = "Horizontal accuracy (HRMS)";
        strList[59]     = "Vertical accuracy (VRMS)";
        strList[60]     = "Solution";
        strList[61]     = "Covariance matrix factors";
        strList[62]     = "Distance from base";
        strList[63]     = "Baseline";
        strList[64]     = "Date start (UTC)";
        strList[65]     = "Time start (UTC)";
        strList[66]     = "Base Ant.H.";
        strList[67]     = "Rover Ant.H.";
        strList[68]     = "HRMS";
        strList[69]     = "VRMS";
        strList[70]     = "Covariance fact.";
        strList[71]     = "Dist.Base";
        strList[72]     = "Prism constant";
        strList[73]     = "GPS number";
        strList[74]     = "GLONASS number";
        strList[75]     = "SBAS number";
        strList[76]     = "BEIDOU number";
        strList[77]     = "GLS";
        strList[78]     = "BDU";
        strList[79]     = "Satellites";
        strList[80]     = "GPS";
        strList[81]     = "GLONASS";
        strList[82]     = "SBAS";
        strList[83]     = "BEIDOU";
        strList[84]     = "Station ENZ";
        strList[85]     = "Point ENZ";
        strList[86]     = "Date end (UTC)";
        strList[87]     = "Time end (UTC)";
        strList[88]     = "Date start (Local)";
        strList[89]     = "Time start (Local)";
        strList[90]     = "Date end (Local)";
        strList[91]     = "Time end (Local)";
        strList[92]     = "Num. of seconds";
        //
        strList[93]     = "GIS data";
        strList[94]     = "Session";
        strList[95]     = "Date session";
        strList[96]     = "Time session";
        strList[97]     = "Time spent";
        strList[98]     = "Delta ENZ";
        //
        strList[99]     = "Base East";
        // Slot 100, the value of FIELD_IGNORE, together with slot 99 holds the base East/North
        // labels that the expanded GPS base ENZ header uses.
        strList[FIELD_IGNORE]    = "Base North";

        // Slots 101 to 106 are the long face-one/face-two labels used by
        // MonitoringMeasureTPSFieldName. Slots 107 to 112 are the short forms used for column
        // headers.
        strList[101]    = "Horizontal angle F1";
        strList[102]    = "Vertical angle F1";
        strList[103]    = "Sloped distance F1";
        strList[104]    = "Horizontal angle F2";
        strList[105]    = "Vertical angle F2";
        strList[106]    = "Sloped distance F2";
        strList[107]    = "Horiz.Ang. F1";
        strList[108]    = "Vert.Ang. F1";
        strList[109]    = "Sloped Dist. F1";
        strList[110]    = "Horiz.Ang. F2";
        strList[111]    = "Vert.Ang.  F2";
        strList[112]    = "Sloped Dist. F2";
        // Slots 113 to 155 hold date/time labels, the expanded base/point/station coordinate
        // labels, the code-import labels and the later GPS additions such as tilt and the Galileo
        // count.
        strList[113]     = "Date";
        strList[114]     = "Time";
        strList[115]     = "Base Elevation";
        strList[116]     = "Base Lat.";
        strList[117]     = "Base Lon.";
        strList[118]     = "Base H.";
        strList[119]     = "Base ECEF X";
        strList[120]     = "Base ECEF Y";
        strList[121]     = "Base ECEF Z";
        strList[122]     = "Point East";
        strList[123]     = "Point North";
        strList[124]     = "Point Elevation";
        strList[125]     = "Point Lat.";
        strList[126]     = "Point Lon.";
        strList[127]     = "Point H.";
        strList[128]     = "Point ECEF X";
        strList[129]     = "Point ECEF Y";
        strList[130]     = "Point ECEF Z";
        strList[131]     = "Baseline DX";
        strList[132]     = "Baseline DY";
        strList[133]     = "Baseline DZ";
        strList[134]     = "Station East";
        strList[135]     = "Station North";
        strList[136]     = "Station Elevation";
        strList[137]     = "Target type";
        strList[138]     = "Layer name";
        strList[139]     = "Color";
        strList[140]     = "Line type";
        strList[141]     = "Layer";
        strList[142]     = "Color";
        strList[143]     = "Line";
        strList[144]     = "Measure type";
        strList[145]     = "Aim mode";
        strList[146]     = "PPM";
        strList[147]     = "Symbol";
        strList[148]     = "Symbol size";
        strList[149]     = "Point/Line";
        strList[150]     = "Precision East";
        strList[151]     = "Precision North";
        strList[152]     = "East RMS";
        strList[153]     = "North RMS";
        strList[154]     = "Tilt";
        strList[155]     = "Number of GALILEO";
      }
    }
    //
    public bool InvertSignCoords
    {
      // CheckInvertSignCoords reads this on every call, so changing it between two exports changes
      // only the rows written afterwards.
      get { return m_bInvertSignCoords; }
      set { m_bInvertSignCoords = value; }
    }
    //
    public AngleType LatLongFormat
    {
      // Setting this changes both the parsing of LAT/LONG columns in ImportPoints and the text
      // written for latitude/longitude in every export.
      get { return m_atLatLongFormat; }
      set { m_atLatLongFormat = value; }
    }
    //
    private void LoadExternalFileGPSQuality()
    {
      // Each line of the settings file becomes the quality description for the index equal to its
      // line position, counting from zero. For example, the third line replaces the delegate's
      // description whenever iQuality is 2.
      string fileName     = Path.Combine(m_SettingsPath, "GPSQuality.txt");
      // A new empty list is created on every load. When the file is absent the list stays empty,
      // and FillStringMeasureGPSData then keeps the description that the measure delegate
      // returned.
      m_sGPSQuality = new ArrayList();
      if (File.Exists(fileName))
      {
        StreamReader reader = new StreamReader(fileName);
        try
        {
          String sLine = reader.ReadLine();
          while (sLine != null)
          {
            // Lines are stored unchanged, including empty ones, so an empty line still takes up
            // its index.
            m_sGPSQuality.Add(sLine);
            //
            // Next line
            sLine = reader.ReadLine();
          }
        }
        catch
        { 
        }
        finally
        {
          // Read errors are swallowed by the empty catch. Lines read before the error stay in the
          // list and the reader is still closed.
          reader.Close();
        }
      }
    }
    //
    public void LoadSchemes(ArrayList lst, TImportExportASCIIData dataType)
    {
      // Fills lst with the names of the saved schemes for one data type. The list is emptied first
      // and the scheme folder is created if needed, so on a fresh install the result is an empty
      // list rather than an error.
      lst.Clear();
      if (!Directory.Exists(m_mainPath))
      {
        Directory.CreateDirectory(m_mainPath);
      }
      //
      DirectoryInfo dirInfo = new DirectoryInfo(m_mainPath);
      FileInfo[] arFileInfo;
      switch ( dataType )
      {
        case TImportExportASCIIData.ExportDatumPoints:
        case TImportExportASCIIData.ExportTopoPoints:
        case TImportExportASCIIData.ImportDatumPoints:
        case TImportExportASCIIData.ImportTopoPoints:
          // All four point types share one extension, so a point scheme saved for export also
          // appears when choosing one for import.
          arFileInfo = dirInfo.GetFiles("*" + SCHEMES_POINTS_EXT);
          break;
        case TImportExportASCIIData.ExportMeasuresTPS:
          arFileInfo = dirInfo.GetFiles("*" + SCHEMES_MEASURESTPS_EXT);
          break;
        case TImportExportASCIIData.ExportMeasuresGPS:
          arFileInfo = dirInfo.GetFiles("*" + SCHEMES_MEASURESGPS_EXT);
          break;
        case TImportExportASCIIData.ImportCodes:
          arFileInfo = dirInfo.GetFiles("*" + SCHEMES_CODES_EXT);
          break;
        case TImportExportASCIIData.ExportMonitoringPoint_Session:
          arFileInfo = dirInfo.GetFiles("*" + SCHEMES_MONITORTPS_REPORTPOINT_EXT);
          break;
        case TImportExportASCIIData.ExportMonitoringSession_Point:
          arFileInfo = dirInfo.GetFiles("*" + SCHEMES_MONITORTPS_REPORTSESSION_EXT);
          break;
        case TImportExportASCIIData.ExportMonitoringMeasureTPS:
          arFileInfo = dirInfo.GetFiles("*" + SCHEMES_MONITORTPS_MEASURE_EXT);
          break;
        case TImportExportASCIIData.ExportESounderSession:
          arFileInfo = dirInfo.GetFiles("*" + SCHEMES_ESOUNDER_SESSION_EXT);
          break;
        default:
          arFileInfo = null;
          break;
      }
      String sFileName;
      foreach (FileInfo fileInfo in arFileInfo)
      {
        // Only the base name is kept, so each entry can be passed straight back as sName to
        // LoadSchemeData or SaveSchemeData, which add folder and extension again.
        sFileName = Path.GetFileNameWithoutExtension(fileInfo.FullName);
        lst.Add(sFileName);
      }
    }
    //
    public Boolean LoadSchemeData(TImportExportASCIIData dataType, String sName, out Char cSep, out int iHeadRow, out String sFileExtension, out Boolean bInvertSignCoords, out Boolean bOverWritePoints, ArrayList lstField, Boolean bImport, out short iDecAngles, out short iDecCoordinates, out short iDecElevation, out short iDecDistances, out short iDecLatLong, out short iLatLongFormat)
    {
      // Parses a scheme file of KEY=value lines into the out parameters and lstField. Every out
      // value is first set to a default, so a missing file or a missing key leaves that default.
      // Decimal counts default to -1, the extension to "txt" and the lat/long format to 0.
      int iField;
      // Default values
      cSep               = '\0';
      iHeadRow           = 0;
      bOverWritePoints   = false;
      sFileExtension     = "txt";
      bInvertSignCoords  = false;
      iDecAngles         = -1;
      iDecCoordinates    = -1;
      iDecElevation      = -1;
      iDecDistances      = -1;
      iDecLatLong        = -1;
      iLatLongFormat     = 0;
      //
      if (lstField != null)
      {
        // The caller's list is cleared even if the file turns out to be missing. In that case the
        // call returns false with an empty list.
        lstField.Clear();
      }
      //      
      string fileName;
      // Same type-to-extension mapping as LoadSchemes and SaveSchemeData. The three switches have
      // to stay identical or a saved scheme cannot be found again.
      switch ( dataType )
      {
        case TImportExportASCIIData.ExportDatumPoints:
        case TImportExportASCIIData.ExportTopoPoints:
        case TImportExportASCIIData.ImportDatumPoints:
        case TImportExportASCIIData.ImportTopoPoints:
          fileName = m_mainPath + sName + SCHEMES_POINTS_EXT;
          break;
        case TImportExportASCIIData.ExportMeasuresTPS:
          fileName = m_mainPath + sName + SCHEMES_MEASURESTPS_EXT;
          break;
        case TImportExportASCIIData.ExportMeasuresGPS:
          fileName = m_mainPath + sName + SCHEMES_MEASURESGPS_EXT;
          break;
        case TImportExportASCIIData.ImportCodes:
          fileName = m_mainPath + sName + SCHEMES_CODES_EXT;
          break;
        case TImportExportASCIIData.ExportMonitoringPoint_Session:
          fileName = m_mainPath + sName + SCHEMES_MONITORTPS_REPORTPOINT_EXT;
          break;
        case TImportExportASCIIData.ExportMonitoringSession_Point:
          fileName = m_mainPath + sName + SCHEMES_MONITORTPS_REPORTSESSION_EXT;
          break;
        case TImportExportASCIIData.ExportMonitoringMeasureTPS:
          fileName = m_mainPath + sName + SCHEMES_MONITORTPS_MEASURE_EXT;
          break;
        case TImportExportASCIIData.ExportESounderSession:
          fileName = m_mainPath + sName + SCHEMES_ESOUNDER_SESSION_EXT;
          break;
        default:
          // For an unmapped type the path is the scheme folder itself. File.Exists returns false
          // for a directory, so the defaults are returned.
          fileName = m_mainPath;
          break;
      }
      if (File.Exists(fileName))
      {
        StreamReader reader = new StreamReader(fileName);
        try
        {
          string sLine;
          sLine = reader.ReadLine();
          while (sLine != null)
          {
            // IndexOf(...) == 0 is a prefix test. Keys are checked in this else-if order, lines
            // with no known key are skipped, and a key that appears twice ends with the value from
            // its later line.
            if (sLine.IndexOf("SEPARATOR=") == 0)
            {
              // Only the first character after "SEPARATOR=" is kept. For example, "SEPARATOR=;"
              // gives ';', and "SEPARATOR=" with nothing after it leaves '\0'.
              if (sLine.Substring(10).Length > 0)
                cSep = sLine.Substring(10)[0];
            }
            else if (sLine.IndexOf("HEADROW=") == 0)
            {
              // HEADROW is the number of leading lines that ImportPoints and ImportCodes skip.
              iHeadRow = Common.StringToInt(sLine.Substring(8));
            }
            else if (sLine.IndexOf("OVERWRITE_POINTS=") == 0)
            {
              // Convert.ToBoolean accepts the "True"/"False" text that bool.ToString writes in
              // SaveSchemeData. Any other text throws FormatException, which the catch below turns
              // into a Toast, and the lines after it are not read.
              bOverWritePoints = Convert.ToBoolean(sLine.Substring(17));
            }
            else if (sLine.IndexOf("FIELD=") == 0)
            {
              if (lstField != null)
              {
                // Fields are appended in file order, and that order is the column order used by
                // every import and export.
                iField = Common.StringToInt(sLine.Substring(6));
                if (bImport)
                {
                  // On import, FIELD_IGNORE entries are kept because each one consumes a column of
                  // the input file.
                  lstField.Add(iField);
                }
                else
                {
                  // On export, ignore entries of either sign are dropped because the formatters
                  // write nothing for them.
                  if (Math.Abs(iField) != FIELD_IGNORE)
                    lstField.Add(iField);
                }
              }
            }
            else if (sLine.IndexOf("DEC_ANGLES=") == 0)
            {
              // The whole value after '=' is parsed, so signed and multi-digit counts are kept.
              iDecAngles = (short)Common.StringToInt(sLine.Substring(11));
            }
            else if (sLine.IndexOf("DEC_COORDINATES=") == 0)
            {
              iDecCoordinates = (short)Common.StringToInt(sLine.Substring(16));
            }
            else if (sLine.IndexOf("DEC_ELEVATION=") == 0)
            {
              iDecElevation = (short)Common.StringToInt(sLine.Substring(14));
            }
            else if (sLine.IndexOf("DEC_DISTANCES=") == 0)
            {
              iDecDistances = (short)Common.StringToInt(sLine.Substring(14));
            }
            else if (sLine.IndexOf("DEC_LATLONG=") == 0)
            {
              iDecLatLong = (short)Common.StringToInt(sLine.Substring(12));
            }
            else if (sLine.IndexOf("FILE_EXTENSION=") == 0)
            {
              // The extension is the raw rest of the line. The default "txt" has no leading dot,
              // and the value is returned exactly as stored.
              sFileExtension = sLine.Substring(15).ToString();
            }
            else if (sLine.IndexOf("INVERT_SIGN=") == 0)
            {
              bInvertSignCoords = Convert.ToBoolean(sLine.Substring(12));
            }
            else if (sLine.IndexOf("FORMAT_LATLONG=") == 0)
            {
              iLatLongFormat = (short)Common.StringToInt(sLine.Substring(15));
            }
            // next line
            sLine = reader.ReadLine();
          }
        }
        catch (System.Exception ex)
        {
          // Values parsed before the failing line stay in the out parameters, and the return value
          // below still reflects them.
          Toast.MakeText(m_context, "ImpExpASCII - LoadSchemeData" + Common.CRCR + ex.Message, ToastLength.Long).Show();
        }
        finally
        {
          reader.Close();
        }
      }
      if (lstField == null)
      {
        // Without a field list, having a separator is enough for success.
        return cSep != '\0';
      }
      else
      {
        // With a field list, at least one FIELD line must also have been read. A scheme whose only
        // fields were ignore entries fails on export because those entries are filtered out.
        return (cSep != '\0' && lstField.Count > 0);
      }
    }
    //
    public void SaveSchemeData(TImportExportASCIIData dataType, String sName, Char cSep, int iHeadRow, String sFileExtension, Boolean bInvertSignCoords, Boolean bOverWritePoints, ArrayList lstField, int iDecAngles, int iDecCoordinates, int iDecElevation, int iDecDistances, int iDecLatLong, int iLatLongFormat)
    {
      // Writes every setting as KEY=value lines in a fixed order that LoadSchemeData reads back
      // key by key. The StreamWriter replaces any existing file with that name.
      int iField;
      //
      string fileName;
      switch ( dataType )
      {
        case TImportExportASCIIData.ExportDatumPoints:
        case TImportExportASCIIData.ExportTopoPoints:
        case TImportExportASCIIData.ImportDatumPoints:
        case TImportExportASCIIData.ImportTopoPoints:
          fileName = m_mainPath + sName + SCHEMES_POINTS_EXT;
          break;
        case TImportExportASCIIData.ExportMeasuresTPS:
          fileName = m_mainPath + sName + SCHEMES_MEASURESTPS_EXT;
          break;
        case TImportExportASCIIData.ExportMeasuresGPS:
          fileName = m_mainPath + sName + SCHEMES_MEASURESGPS_EXT;
          break;
        case TImportExportASCIIData.ImportCodes:
          fileName = m_mainPath + sName + SCHEMES_CODES_EXT;
          break;
        case TImportExportASCIIData.ExportMonitoringPoint_Session:
          fileName = m_mainPath + sName + SCHEMES_MONITORTPS_REPORTPOINT_EXT;
          break;
        case TImportExportASCIIData.ExportMonitoringSession_Point:
          fileName = m_mainPath + sName + SCHEMES_MONITORTPS_REPORTSESSION_EXT;
          break;
        case TImportExportASCIIData.ExportMonitoringMeasureTPS:
          fileName = m_mainPath + sName + SCHEMES_MONITORTPS_MEASURE_EXT;
          break;
        case TImportExportASCIIData.ExportESounderSession:
          fileName = m_mainPath + sName + SCHEMES_ESOUNDER_SESSION_EXT;
          break;
        default:
          // An unmapped data type yields an empty path, and nothing is written.
          fileName = "";
          break;
      }
      if (fileName.Length > 0)
      {
        StreamWriter writer = new StreamWriter(fileName);
        try
        {
          // The separator character is written raw, so a tab or a space survives the round trip as
          // the single character that LoadSchemeData keeps.
          writer.Write("SEPARATOR=" + cSep + Common.CR);
          writer.Write("HEADROW=" + iHeadRow.ToString() + Common.CR);
          writer.Write("OVERWRITE_POINTS=" + bOverWritePoints.ToString() + Common.CR);
          // Every entry is written, negative and ignore codes included, so the deselected state
          // from FillDefaultFields survives a save and reload.
          for (int i=0; i<lstField.Count; i++)
          {
            // Entries are unboxed as int. Any other object type throws InvalidCastException, which
            // the catch reports and which leaves a partly written file.
            iField = (int)lstField[i];
            writer.Write("FIELD=" + iField.ToString() + Common.CR);
          }
          // The decimal counts are written as received, so the -1 defaults from LoadSchemeData
          // round-trip unchanged.
          writer.Write("DEC_ANGLES=" + iDecAngles + Common.CR);
          writer.Write("DEC_COORDINATES=" + iDecCoordinates + Common.CR);
          writer.Write("DEC_ELEVATION=" + iDecElevation + Common.CR);
          writer.Write("DEC_DISTANCES=" + iDecDistances + Common.CR);
          writer.Write("DEC_LATLONG=" + iDecLatLong + Common.CR);
          writer.Write("FILE_EXTENSION=" + sFileExtension + Common.CR);
          writer.Write("INVERT_SIGN=" + bInvertSignCoords.ToString() + Common.CR);
          writer.Write("FORMAT_LATLONG=" + iLatLongFormat.ToString() + Common.CR);

        }
        catch (System.Exception ex)
        {
          Toast.MakeText(m_context,  "ImpExpASCII - SaveSchemeData" + Common.CRCR + ex.Message, ToastLength.Long).Show();
        }
        finally
        {
          // Close flushes the buffered text. Without it the file could stay empty even though
          // every Write call succeeded.
          writer.Close();
        }
      }
    }


    // Negative values are fields not selected by default
    public void FillDefaultFields(TImportExportASCIIData dataType, ArrayList lstFields, bool bGISModule)
    {
      // Fills lstFields with the default column list for a data type. Positive codes are selected
      // and negative codes are listed but deselected. The list is cleared first, so an unhandled
      // type returns it empty.
      lstFields.Clear();
      if  (dataType == TImportExportASCIIData.ExportTopoPoints
        || dataType == TImportExportASCIIData.ExportDatumPoints
        || dataType == TImportExportASCIIData.ImportDatumPoints
        || dataType == TImportExportASCIIData.ImportTopoPoints)
      {
        lstFields.Add(FIELD_POINT_NAME);
        lstFields.Add(FIELD_POINT_EAST);
        lstFields.Add(FIELD_POINT_NORTH);
        lstFields.Add(FIELD_POINT_ELEV);
        // Geographic and ECEF columns are present but deselected, so East/North/Elevation are the
        // default coordinates.
        lstFields.Add(-FIELD_POINT_LAT);
        lstFields.Add(-FIELD_POINT_LONG);
        lstFields.Add(-FIELD_POINT_HEIGHT);
        lstFields.Add(-FIELD_POINT_ECEF_X);
        lstFields.Add(-FIELD_POINT_ECEF_Y);
        lstFields.Add(-FIELD_POINT_ECEF_Z);
        lstFields.Add(FIELD_POINT_CODE);
        lstFields.Add(-FIELD_POINT_DESC);
        // The GIS column is offered only for topographic point export and only when the GIS module
        // flag is set.
        if (dataType == TImportExportASCIIData.ExportTopoPoints)
        {
          if (bGISModule)
          {
            lstFields.Add(-FIELD_POINT_GISDATA);
          }
        }
        //
        if  (dataType == TImportExportASCIIData.ImportDatumPoints
          || dataType == TImportExportASCIIData.ImportTopoPoints)
        {
          // Import layouts get five trailing deselected ignore slots that the user can switch on
          // to skip extra input columns.
          for (int i=0; i<5; i++)
          {
            lstFields.Add(-FIELD_IGNORE);
          }
        }
      }
      else if (dataType == TImportExportASCIIData.ExportMeasuresTPS)
      {
        // TPS defaults put station data first, then the point and its readings. The optional
        // metadata columns are deselected.
        lstFields.Add(FIELD_TPS_STATION);
        lstFields.Add(-FIELD_TPS_STATION_ENZ);
        lstFields.Add(FIELD_TPS_IH);
        lstFields.Add(FIELD_TPS_POINT);
        lstFields.Add(FIELD_TPS_CODE);
        lstFields.Add(-FIELD_TPS_POINT_ENZ);
        lstFields.Add(FIELD_TPS_HA);
        lstFields.Add(FIELD_TPS_VA);
        lstFields.Add(FIELD_TPS_SD);
        lstFields.Add(FIELD_TPS_TH);
        lstFields.Add(-FIELD_TPS_PRISMK);
        lstFields.Add(FIELD_TPS_DESC);

        lstFields.Add(-FIELD_TPS_TARGET_TYPE);
        lstFields.Add(-FIELD_TPS_MEASURETYPE);
        lstFields.Add(-FIELD_TPS_AIMMODE);
        lstFields.Add(-FIELD_TPS_PPM);
        lstFields.Add(-FIELD_TPS_GISDATA);

        lstFields.Add(-FIELD_TPS_DATE);
        lstFields.Add(-FIELD_TPS_TIME);
      }
      else if (dataType == TImportExportASCIIData.ExportMeasuresGPS)
      {
        // GPS defaults select base and rover names, antenna heights, rover lat/long/height, code,
        // description, satellite count, GDOP, HRMS, VRMS and solution quality. Everything else is
        // deselected.
        lstFields.Add(FIELD_GPS_BASE);
        lstFields.Add(-FIELD_GPS_BASE_ENZ);
        lstFields.Add(-FIELD_GPS_BASE_LLH);
        lstFields.Add(-FIELD_GPS_BASE_ECEF);
        lstFields.Add(FIELD_GPS_BASE_ANTENNAH);
        lstFields.Add(FIELD_GPS_POINT);
        lstFields.Add(-FIELD_GPS_POINT_ENZ);
        lstFields.Add(FIELD_GPS_POINT_LLH);
        lstFields.Add(-FIELD_GPS_POINT_ECEF);
        lstFields.Add(FIELD_GPS_ROVER_ANTENNAH);
        lstFields.Add(-FIELD_GPS_TILT);
        lstFields.Add(FIELD_GPS_CODE);
        lstFields.Add(FIELD_GPS_DESC);
        lstFields.Add(FIELD_GPS_SAT_COUNT);
        lstFields.Add(-FIELD_GPS_GPS);
        lstFields.Add(-FIELD_GPS_GLN);
        lstFields.Add(-FIELD_GPS_BEIDOU);
        lstFields.Add(-FIELD_GPS_GALILEO);
        lstFields.Add(-FIELD_GPS_HDOP);
        lstFields.Add(-FIELD_GPS_VDOP);
        lstFields.Add(-FIELD_GPS_PDOP);
        lstFields.Add(FIELD_GPS_GDOP);
        lstFields.Add(FIELD_GPS_HRMS);
        lstFields.Add(FIELD_GPS_VRMS);
        lstFields.Add(-FIELD_GPS_XRMS);
        lstFields.Add(-FIELD_GPS_YRMS);
        lstFields.Add(FIELD_GPS_QUALITY);
        lstFields.Add(-FIELD_GPS_COVFACTORS);
        lstFields.Add(-FIELD_GPS_DISTFROMBASE);
        lstFields.Add(-FIELD_GPS_BASELINE);
        lstFields.Add(-FIELD_GPS_UTC_BEGINDATE);
        lstFields.Add(-FIELD_GPS_UTC_BEGINTIME);
        lstFields.Add(-FIELD_GPS_UTC_ENDDATE);
        lstFields.Add(-FIELD_GPS_UTC_ENDTIME);
        lstFields.Add(-FIELD_GPS_UTC_BEGINDATE_LOCAL);
        lstFields.Add(-FIELD_GPS_UTC_BEGINTIME_LOCAL);
        lstFields.Add(-FIELD_GPS_UTC_ENDDATE_LOCAL);
        lstFields.Add(-FIELD_GPS_UTC_ENDTIME_LOCAL);
        lstFields.Add(-FIELD_GPS_NSECONDS);
        lstFields.Add(-FIELD_GPS_GISDATA);
      }
      else if (dataType == TImportExportASCIIData.ImportCodes)
      {
        // All eight code columns are selected, followed by five deselected ignore slots, as for
        // point import.
        lstFields.Add(FIELD_CODE_CODE);
        lstFields.Add(FIELD_CODE_DESC);
        lstFields.Add(FIELD_CODE_LAYER_NAME);
        lstFields.Add(FIELD_CODE_LAYER_COLOR);
        lstFields.Add(FIELD_CODE_LAYER_LINETYPENAME);
        lstFields.Add(FIELD_CODE_SYMBOL);
        lstFields.Add(FIELD_CODE_SYMBOLSIZE);
        lstFields.Add(FIELD_CODE_TYPE);
        //
        for (int i=0; i<5; i++)
        {
          lstFields.Add(-FIELD_IGNORE);
        }
      }
      else if (dataType == TImportExportASCIIData.ExportMonitoringPoint_Session
            || dataType == TImportExportASCIIData.ExportMonitoringSession_Point)
      {
        // Both monitoring reports use the same columns. Only the position of the point name
        // changes: first in the point-by-session layout, after the session columns in the
        // session-by-point layout.
        if (dataType == TImportExportASCIIData.ExportMonitoringPoint_Session)
        {
          lstFields.Add(FIELD_MONITOR_POINT_NAME);
          lstFields.Add(FIELD_MONITOR_POINT_SESSION);
          lstFields.Add(FIELD_MONITOR_POINT_SESSIONDATE);
          lstFields.Add(FIELD_MONITOR_POINT_SESSIONTIME);
          lstFields.Add(FIELD_MONITOR_POINT_SESSIONTIMESPENT);
        }
        else
        {
          lstFields.Add(FIELD_MONITOR_POINT_SESSION);
          lstFields.Add(FIELD_MONITOR_POINT_SESSIONDATE);
          lstFields.Add(FIELD_MONITOR_POINT_SESSIONTIME);
          lstFields.Add(FIELD_MONITOR_POINT_SESSIONTIMESPENT);
          lstFields.Add(FIELD_MONITOR_POINT_NAME);
        }
        // Coordinates and deltas follow the name/session block in both monitoring layouts.
        lstFields.Add(FIELD_MONITOR_POINT_EAST);
        lstFields.Add(FIELD_MONITOR_POINT_NORTH);
        lstFields.Add(FIELD_MONITOR_POINT_ELEV);
        lstFields.Add(FIELD_MONITOR_POINT_DELTA_ENZ);

        lstFields.Add(FIELD_MONITOR_POINT_CODE);
        lstFields.Add(-FIELD_MONITOR_POINT_DESC);
      }
      else if (dataType == TImportExportASCIIData.ExportMonitoringMeasureTPS)
      {
        // Monitoring TPS defaults lead with session, date and time, then the standard TPS columns,
        // then both face readings and the delta.
        lstFields.Add(FIELD_MONITOR_TPS_SESSIONID);
        lstFields.Add(FIELD_MONITOR_TPS_DATE);
        lstFields.Add(FIELD_MONITOR_TPS_TIME);
        lstFields.Add(FIELD_MONITOR_TPS_STATION);
        lstFields.Add(-FIELD_MONITOR_TPS_STATION_ENZ);
        lstFields.Add(FIELD_MONITOR_TPS_IH);
        lstFields.Add(FIELD_MONITOR_TPS_POINT);
        lstFields.Add(FIELD_MONITOR_TPS_CODE);
        lstFields.Add(-FIELD_MONITOR_TPS_POINT_ENZ);
        lstFields.Add(FIELD_MONITOR_TPS_HA);
        lstFields.Add(FIELD_MONITOR_TPS_VA);
        lstFields.Add(FIELD_MONITOR_TPS_SD);
        lstFields.Add(FIELD_MONITOR_TPS_TH);
        lstFields.Add(FIELD_MONITOR_TPS_HAF1);
        lstFields.Add(FIELD_MONITOR_TPS_VAF1);
        lstFields.Add(FIELD_MONITOR_TPS_SDF1);
        lstFields.Add(FIELD_MONITOR_TPS_HAF2);
        lstFields.Add(FIELD_MONITOR_TPS_VAF2);
        lstFields.Add(FIELD_MONITOR_TPS_SDF2);
        lstFields.Add(FIELD_MONITOR_TPS_DELTA_ENZ);

        lstFields.Add(-FIELD_MONITOR_TPS_PRISMK);
        lstFields.Add(FIELD_MONITOR_TPS_DESC);
      }
      else if (dataType == TImportExportASCIIData.ExportESounderSession)
      {
        // Sounder sessions reuse the point layout with date and time selected, because each vertex
        // row gets an interpolated timestamp.
        lstFields.Add(FIELD_POINT_NAME);
        lstFields.Add(FIELD_POINT_EAST);
        lstFields.Add(FIELD_POINT_NORTH);
        lstFields.Add(FIELD_POINT_ELEV);
        lstFields.Add(-FIELD_POINT_LAT);
        lstFields.Add(-FIELD_POINT_LONG);
        lstFields.Add(-FIELD_POINT_HEIGHT);
        lstFields.Add(-FIELD_POINT_ECEF_X);
        lstFields.Add(-FIELD_POINT_ECEF_Y);
        lstFields.Add(-FIELD_POINT_ECEF_Z);
        lstFields.Add(FIELD_POINT_CODE);
        lstFields.Add(-FIELD_POINT_DESC);
        lstFields.Add(FIELD_POINT_DATE);
        lstFields.Add(FIELD_POINT_TIME);
      }
    }


    /// <summary>
    /// Returns the long label for a point field. Coordinate labels carry the header suffix in
    /// parentheses, for example "East Coordinate (E)" when m_sHeaderX is "E". Unknown and negative
    /// codes return "".
    /// </summary>
    public string PointFieldName(int iField)
    {
      switch (iField)
      {
        case FIELD_IGNORE:
          return strList[0];
        case FIELD_POINT_NAME:
          return strList[1];
        case FIELD_POINT_EAST:
          return strList[2] + " (" + m_sHeaderX + ")";
        case FIELD_POINT_NORTH:
          return strList[3] + " (" + m_sHeaderY + ")";
        case FIELD_POINT_ELEV:
          return strList[4] + " (" + m_sHeaderZ + ")";
        case FIELD_POINT_CODE:
          return strList[5];
        case FIELD_POINT_DESC:
          return strList[6];
        case FIELD_POINT_LAT:
          return strList[7];
        case FIELD_POINT_LONG:
          return strList[8];
        case FIELD_POINT_HEIGHT:
          return strList[9];
        case FIELD_POINT_ECEF_X:
          return strList[20];
        case FIELD_POINT_ECEF_Y:
          return strList[21];
        case FIELD_POINT_ECEF_Z:
          return strList[22];
        case FIELD_POINT_GISDATA:
          return strList[93];
        case FIELD_POINT_DATE:
          return strList[113];
        case FIELD_POINT_TIME:
          return strList[114];
        default:
          return "";
      }
    }

    /// <summary>
    /// Returns the short header, a width value and an alignment flag for one point field. Numeric
    /// columns are right-aligned and text columns left-aligned, and an unknown code gets width 0
    /// and an empty header.
    /// </summary>
    public void PointFieldData(int iField, out string sHeader, out int iWidth, out bool bLeftAlign)
    {
      switch (iField)
      {
        case FIELD_POINT_NAME:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[10];
          break;
        case FIELD_POINT_EAST:
          bLeftAlign = false;
          iWidth = 180;
          sHeader = strList[11] + "/" + m_sHeaderX;
          break;
        case FIELD_POINT_NORTH:
          bLeftAlign = false;
          iWidth = 180;
          sHeader = strList[12] + "/" + m_sHeaderY;
          break;
        case FIELD_POINT_ELEV:
          bLeftAlign = false;
          iWidth = 120;
          sHeader = strList[13] + "/" + m_sHeaderZ;
          break;
        case FIELD_POINT_CODE:
          bLeftAlign = true;
          iWidth = 180;
          sHeader = strList[14];
          break;
        case FIELD_POINT_DESC:
          bLeftAlign = true;
          iWidth = 280;
          sHeader = strList[15];
          break;
        case FIELD_POINT_LAT:
          bLeftAlign = false;
          iWidth = 180;
          sHeader = strList[16];
          break;
        case FIELD_POINT_LONG:
          bLeftAlign = false;
          iWidth = 180;
          sHeader = strList[17];
          break;
        case FIELD_POINT_HEIGHT:
          bLeftAlign = false;
          iWidth = 100;
          sHeader = strList[18];
          break;
        case FIELD_POINT_ECEF_X:
          bLeftAlign = false;
          iWidth = 180;
          // The ECEF headers come from slots 23 to 25, addressed here through FIELD_GPS_BASELINE
          // and FIELD_GPS_UTC_BEGINDATE, whose values are 23 and 24.
          sHeader = strList[FIELD_GPS_BASELINE];
          break;
        case FIELD_POINT_ECEF_Y:
          bLeftAlign = false;
          iWidth = 160;
          sHeader = strList[FIELD_GPS_UTC_BEGINDATE];
          break;
        case FIELD_POINT_ECEF_Z:
          bLeftAlign = false;
          iWidth = 180;
          sHeader = strList[25];
          break;
        case FIELD_POINT_GISDATA:
          bLeftAlign = true;
          iWidth = 280;
          sHeader = strList[93];
          break;
        case FIELD_POINT_DATE:
          bLeftAlign = true;
          iWidth = 140;
          sHeader = strList[113];
          break;
        case FIELD_POINT_TIME:
          bLeftAlign = true;
          iWidth = 140;
          sHeader = strList[114];
          break;
        default:
          bLeftAlign = true;
          iWidth = 0;
          sHeader = "";
          break;
      }
    }

    //
    public void ImportPoints(TExternal_AddPoint addPointProc, DistanceUnits distanceUnit, Boolean bDatumPoint, string sFile, Char cSep, int iHeadRows, bool bOverWritePoints, ArrayList lstFields, out int iAdded, out int iIgnored, out int iRenamed)
    {
      //
      string[] sValues;
      // ImportPoints reads the file line by line, skips the header rows, splits each remaining
      // line on cSep and walks lstFields in order to pick values out of the columns. A row is
      // handed to addPointProc when it has East and North or a non-zero geographic position.
      // bElevValid receives the out flag of every parse call; the code keeps a parsed value only
      // when that flag is false.
      bool bCoordValid, bElevValid;
      int   iField, i, p, iHead=0;
      double dCoord;
      string sPoint;
      // iPos estimates the bytes read so far for the progress bar, and iTotLength is the real file
      // size.
      long iPos = 0, iTotLength;
      //
      TGPSPositionECEF ecefPosition;
      XYZPoint  dXYZ;
      GPSPosition gpsData;
      string sName, sCode, sDesc, sGISData;
      bool bXYZValid;
      bool bGPSValid;
      bool bRenamed;
      //
      iAdded = 0;
      iIgnored = 0;
      iRenamed = 0;
      // Without the file or the add delegate, nothing happens and all three counters stay 0.
      if (File.Exists(sFile) && addPointProc != null)
      {
        sName = "";
        sCode = "";
        sDesc = "";
        bXYZValid = false;
        dXYZ  = new XYZPoint();
        sGISData = "";
        //
        gpsData = new GPSPosition();
        //
        bGPSValid = false;
        //
        StreamReader reader = null;
        try
        {
          // Read file
          reader = new StreamReader(sFile);
          // Total length
          FileInfo fi = new FileInfo(sFile);
          // The file size is the denominator of the progress percentage.
          iTotLength = fi.Length;
          //
          String sLine = reader.ReadLine();
          //
          while (sLine != null)
          {
            // iHead counts every line read, header lines included, and decides both header
            // skipping and how often progress is reported.
            iHead++;
            // Two bytes are added per line for the line terminator. This only estimates the
            // position; for example, ten 48-character lines give iPos = 500.
            iPos += (sLine.Length + 2);
            // UpdateProgressBar
            if (iHead % 10 == 0  && OnSetProgressBar != null)
            {
              // Progress is reported on every tenth line. For example, iPos 2500 of a 5000-byte
              // file reports 50.
              OnSetProgressBar((int)(((double)(iPos * 100) / iTotLength)));
            }

            // With HEADROW=1 the first line is skipped and the second line is the first to be
            // imported.
            if (iHead > iHeadRows)
            {
              // With a space separator, runs of spaces are collapsed first, so "P1    100.0
              // 200.0" splits into three values instead of producing empty columns.
              if (cSep == ' ')
                sLine = Common.RemoveMultipleSpaces(sLine);
              //
              sValues = sLine.Split(cSep);
              // Coordinate buffers and validity flags are cleared for each row, so values from the
              // previous line cannot leak into this one.
              bXYZValid = false;
              bCoordValid = false;
              ecefPosition.X = 0;
              ecefPosition.Y = 0;
              ecefPosition.Z = 0;
              gpsData.Latitude = 0;
              gpsData.Longitude = 0;
              gpsData.Height = 0;
              dXYZ.X = 0;
              dXYZ.Y = 0;
              dXYZ.Z.Reset();
              sDesc  = "";
              sCode  = "";
              // p is the index of the current input column. Every recognized code, FIELD_IGNORE
              // included, advances it by one, while negative codes match no case and consume no
              // column. For example, fields [1,2,3,100,4] on "P1;10;20;x;5" give name P1, E 10, N
              // 20, skip "x", Z 5.
              p = -1;
              gpsData = new GPSPosition();
              //
              for (i=0; i<lstFields.Count; i++)
              {
                iField = (int)lstFields[i];
                switch (iField)
                {
                  case FIELD_IGNORE:
                    p++;
                    break;

                  case FIELD_POINT_NAME:
                    p++;
                    if (p < sValues.Length)
                      sName = sValues[p].Trim().ToUpper();
                    break;

                  case FIELD_POINT_EAST:
                    p++;
                    if ( p < sValues.Length)
                    {
                      // East is converted from distanceUnit and sign-inverted if requested.
                      // bXYZValid records only that the column was present; the parse flag from
                      // this call is not checked.
                      dXYZ.X = CheckInvertSignCoords(Maths.StringToDistance(sValues[p], distanceUnit, out bElevValid));
                      bXYZValid = true;
                    }
                    break;

                  case FIELD_POINT_NORTH:
                    p++;
                    if ( p < sValues.Length)
                    {
                      // North works like East, and its presence is tracked separately so that both
                      // are needed for a planar position.
                      dXYZ.Y = CheckInvertSignCoords(Maths.StringToDistance(sValues[p], distanceUnit, out bElevValid));
                      bCoordValid = true;
                    }
                    break;
                  case FIELD_POINT_ELEV:
                    p++;
                    if ( p < sValues.Length)
                    {
                      // The elevation counts as present only when the parse flag is false, so an
                      // elevation that fails to parse is stored as "no elevation" rather than as
                      // 0.
                      dXYZ.Z.Value = Maths.StringToDistance(sValues[p], distanceUnit, out bElevValid);
                      dXYZ.Z.IsValue = (!bElevValid);
                    }
                    break;
                  case FIELD_POINT_CODE:
                    p++;
                    // Codes are normalized to upper case like names, while descriptions below keep
                    // their case.
                    if ( p < sValues.Length)
                      sCode = sValues[p].Trim().ToUpper();
                    break;

                  case FIELD_POINT_DESC:
                    p++;
                    if ( p < sValues.Length)
                      sDesc = sValues[p].Trim();
                    break;

                  case FIELD_POINT_LAT:
                    p++;
                    if ( p < sValues.Length)
                    {
                      sPoint = sValues[p].Trim();
                      // Latitude is parsed with the LatLongFormat property and kept only when the
                      // parse flag is false. Otherwise it stays 0, which counts as "no GPS" below.
                      dCoord = Maths.StringToAngle(sPoint, LatLongFormat, AngleDirection.adNorthClockwise, true, out bElevValid);
                      if (!bElevValid)
                      {
                        gpsData.Latitude = dCoord;
                      }
                    }
                    break;
                  case FIELD_POINT_LONG:
                    p++;
                    if ( p < sValues.Length)
                    {
                      sPoint = sValues[p].Trim();
                      dCoord = Maths.StringToAngle(sPoint, LatLongFormat, AngleDirection.adNorthClockwise, true, out bElevValid);
                      if (!bElevValid)
                      {
                        gpsData.Longitude = dCoord;
                      }
                    }
                    break;
                  case FIELD_POINT_HEIGHT:
                    p++;
                    if ( p < sValues.Length)
                    {
                      // The ellipsoid height is stored whatever the parse flag says.
                      gpsData.Height = Maths.StringToDistance(sValues[p], distanceUnit, out bElevValid);
                    }
                    break;
                  case FIELD_POINT_ECEF_X:
                    p++;
                    // ECEF values are parsed as plain numbers and distanceUnit is not applied to
                    // them.
                    if ( p < sValues.Length)
                      ecefPosition.X = Common.StringToDouble(sValues[p]);
                    break;
                  case FIELD_POINT_ECEF_Y:
                    p++;
                    if ( p < sValues.Length)
                      ecefPosition.Y = Common.StringToDouble(sValues[p]);
                    break;
                  case FIELD_POINT_ECEF_Z:
                    p++;
                    if ( p < sValues.Length)
                      ecefPosition.Z = Common.StringToDouble(sValues[p]);
                    break;
                }
              }
              // A planar position needs both East and North. A row with East only is not valid as
              // XYZ.
              bXYZValid = bXYZValid && bCoordValid;
              // A lat/long of exactly 0,0 counts as "no geographic position".
              bGPSValid = (gpsData.Latitude !=0 || gpsData.Longitude != 0);
              // ECEF is converted to lat/long only when no lat/long was read and all three ECEF
              // values are non-zero.
              if (!bGPSValid && (ecefPosition.X != 0) && (ecefPosition.Y != 0) && (ecefPosition.Z != 0))
              {
                // compute gpsdata
                gpsData = MathsTopo.ECEF2LLH(ecefPosition);
                bGPSValid = (gpsData.Latitude != 0 || gpsData.Longitude != 0);
              }
              //
              if (bXYZValid || bGPSValid)
              {
                bRenamed = false;
                // The XYZ buffer is passed even when invalid, together with its flag. The delegate
                // decides about renaming or overwriting and reports a rename through bRenamed.
                addPointProc(sName, sCode, sDesc, "", dXYZ, bXYZValid, gpsData, sGISData, bOverWritePoints, out bRenamed);
                // Renamed rows are counted in both iRenamed and iAdded here, so iRenamed is a
                // subset of iAdded, unlike ImportCodes.
                if (bRenamed)
                  iRenamed++;
                iAdded++;
              }
              else
              {
                // Rows with neither a planar nor a geographic position are counted as ignored and
                // not passed on.
                iIgnored++;
              }
            }
            //
            sLine = reader.ReadLine();
          }
        }
        catch (System.Exception ex)
        {
          // An exception ends the import at that line. Points already added stay added, and the
          // counters report them.
          Toast.MakeText(m_context, "ImpExpASCII - ImportPoints" + Common.CRCR + ex.Message, ToastLength.Long).Show();
        }
        finally
        {
          // UpdateProgressBar
          if (OnSetProgressBar != null)
          {
            // Reporting 100 in finally closes the progress bar even after an error.
            OnSetProgressBar(100);
          }
          if (reader != null) 
            reader.Close();
        }
      }
    }
    //
    public void ExportPoints(TExternal_PointCount pointCountProc, TExternal_ExportPoint exportPointProc, TExternal_PointType exportPointType, Boolean bDatumPoint, string sFile, DistanceUnits distanceUnit, AngleType angleType, int coordDec, int elevDec, int latLongDecs, Char cSep, Boolean bHeaderRow, ArrayList lstFields, Boolean bExportCollaborativePoints, out int iExported)
    {
      // ExportPoints walks the points from the last index down to 0 and writes one row per
      // non-base point with FillStringPointData. It writes an optional header line first. Both
      // delegates are required; without them nothing is written and iExported stays 0.
      iExported = 0;
      if (pointCountProc != null && exportPointProc != null)
      {
        string sLine;
        //
        StreamWriter writer = null;
        try
        {
          // Write file
          writer = new StreamWriter(sFile);
          //
          string sName     = "";
          string sCode     = "";
          string sDesc     = "";
          XYZPoint  position = new XYZPoint();
          GPSPosition gpsPosition = new GPSPosition();
          bool validXYZ = false;
          bool validGPS = false;
          bool validBasePoint = false;
          bool bValidCollaborativePoint = false;
          //
          string sGISData = "";
          int    iStatusMask = 0;
          uint   uiPointID;
          Boolean bSurveyed = false;
          DateTime dtaPoint;
          //
          int iTotPoints = pointCountProc(bDatumPoint);
          int iPoint = 0;
          //
          // Write header
          if (bHeaderRow)
          {
            // The header uses the same lstFields as the rows, so the column order matches.
            sLine = FillStringHeaderPointData(cSep, lstFields);
            writer.Write(sLine + Common.CR);
          }
          //
          for (int i=iTotPoints-1; i>=0; i--)
          {
            // iPoint counts the points processed, while i runs downward through the indexes.
            iPoint++;
            // UpdateProgressBar
            if (i % 10 == 0  && OnSetProgressBar != null)
            {
              // Progress fires when i is a multiple of 10. The last call, at i = 0, reports 100%.
              OnSetProgressBar((int)(((double) (iPoint * 100) / iTotPoints)));
            }
            // With collaborative points included, the status mask is not checked, and only the
            // delegate's base-point flag excludes a point.
            if (bExportCollaborativePoints)
            {
              // The type delegate is called here only for the point's date, which feeds the date
              // and time columns.
              exportPointType(bDatumPoint, i, out iStatusMask, out uiPointID, out bSurveyed, out dtaPoint);
              exportPointProc(i, out sName, out sCode, out sDesc, out position, out gpsPosition, out validXYZ, out validGPS, out sGISData, out validBasePoint, out bValidCollaborativePoint);
              if (!validBasePoint)
              {
                // bPreview false makes multi-value fields use the real separator instead of
                // spaces.
                sLine = FillStringPointData(sName, sCode, sDesc, position, gpsPosition, sGISData, validXYZ, validGPS, dtaPoint, distanceUnit, angleType, coordDec, elevDec, latLongDecs, cSep, lstFields, false);
                writer.Write(sLine + Common.CR);
                iExported++;
              }
            }
            else
            {
              exportPointType(bDatumPoint, i, out iStatusMask, out uiPointID, out bSurveyed, out dtaPoint);
              // The mask is compared with == to POINT_STATUS_BASE, so a mask that combines that
              // value with other bits passes here and is stopped only by validBasePoint.
              if (iStatusMask != POINT_STATUS_BASE)
              {
                exportPointProc(i, out sName, out sCode, out sDesc, out position, out gpsPosition, out validXYZ, out validGPS, out sGISData, out validBasePoint, out bValidCollaborativePoint);
                if (!validBasePoint)
                {
                  sLine = FillStringPointData(sName, sCode, sDesc, position, gpsPosition, sGISData, validXYZ, validGPS, dtaPoint, distanceUnit, angleType, coordDec, elevDec, latLongDecs, cSep, lstFields, false);
                  writer.Write(sLine + Common.CR);
                  iExported++;
                }
              }
            }
          }
        }
        catch (System.Exception ex)
        {
          // An error stops the export. Rows already written are still flushed when the writer is
          // closed in finally.
          Toast.MakeText(m_context, "ImpExpASCII - ExportPoints" + Common.CRCR + ex.Message, ToastLength.Long).Show();
        }
        finally
        {
          // UpdateProgressBar
          if (OnSetProgressBar != null)
          {
            OnSetProgressBar(100);
          }
          if (writer != null) 
            writer.Close();
        }
      }
    }



    /// <summary>
    /// Builds the header line from the short labels, each followed by cSep, the last one included.
    /// FIELD_IGNORE and negative codes write nothing, so the header has exactly as many columns as
    /// FillStringPointData writes for the same list.
    /// </summary>
    public string FillStringHeaderPointData(Char cSep, ArrayList lstFields)
    {
      string sLine = "";
      int iField;
      for (int i=0; i<lstFields.Count; i++)
      {
        iField = (int)lstFields[i];
        switch (iField)
        {
          case FIELD_IGNORE:
            break;
          case FIELD_POINT_NAME:
            sLine = sLine + strList[10] + cSep;
            break;
          case FIELD_POINT_EAST:
            // Coordinate headers join the label and the suffix with '/', for example "East/E".
            sLine = sLine + strList[11] + "/" + m_sHeaderX + cSep;
            break;
          case FIELD_POINT_NORTH:
            sLine = sLine + strList[12] + "/" + m_sHeaderY + cSep;
            break;
          case FIELD_POINT_ELEV:
            sLine = sLine + strList[13] + "/" + m_sHeaderZ + cSep;
            break;
          case FIELD_POINT_CODE:
            sLine = sLine + strList[14] + cSep;
            break;
          case FIELD_POINT_DESC:
            sLine = sLine + strList[15] + cSep;
            break;
          case FIELD_POINT_LAT:
            sLine = sLine + strList[16] + cSep;
            break;
          case FIELD_POINT_LONG:
            sLine = sLine + strList[17] + cSep;
            break;
          case FIELD_POINT_HEIGHT:
            sLine = sLine + strList[18] + cSep;
            break;
          case FIELD_POINT_ECEF_X:
            sLine = sLine + strList[FIELD_GPS_BASELINE] + cSep;
            break;
          case FIELD_POINT_ECEF_Y:
            sLine = sLine + strList[FIELD_GPS_UTC_BEGINDATE] + cSep;
            break;
          case FIELD_POINT_ECEF_Z:
            sLine = sLine + strList[25] + cSep;
            break;
          case FIELD_POINT_GISDATA:
            sLine = sLine + strList[93] + cSep;
            break;
          case FIELD_POINT_DATE:
            sLine = sLine + strList[113] + cSep;
            break;
          case FIELD_POINT_TIME:
            sLine = sLine + strList[114] + cSep;
            break;
        }
      }
      // When the separator is character 167, each '§' in the finished line is replaced by two
      // spaces, so columns are separated by double spaces.
      if (cSep == (char)167)
      {
        sLine = sLine.Replace("§","  ");
      }
      return sLine;
    }
    //
    public string FillStringPointData(string pointName, string pointCode, string pointDesc, XYZPoint PointPosition, GPSPosition PointGPSPosition, string GISData, bool XYZData, bool GPSData, DateTime dtaPoint, DistanceUnits DistanceUnit, AngleType angleType, int coordDec, int elevDec, int iLatLongDecs, Char cSep, ArrayList lstFields, Boolean bPreview)
    {
      // Formats one point row in lstFields order, ending every value with cSep. Missing XYZ or GPS
      // data gives an empty column instead of dropping it, so rows stay aligned with the header.
      string sLine = "";
      int iField;
      TGPSPositionECEF  ECEFData;
      // ECEF is derived from the geographic position once per row. Without GPS data the ECEF
      // columns hold 0.000000 rather than being empty.
      if (GPSData)
      {
        ECEFData = MathsTopo.LLH2ECEF(PointGPSPosition);
      }
      else
      {
        ECEFData.X = 0;
        ECEFData.Y = 0;
        ECEFData.Z = 0;
      }
      for (int i=0; i<lstFields.Count; i++)
      {
        iField = (int)lstFields[i];
        switch (iField)
        {
          case FIELD_IGNORE:
            break;
          case FIELD_POINT_NAME:
            sLine = sLine + pointName + cSep;
            break;
          case FIELD_POINT_EAST:
            if (XYZData)
            {
              // East is sign-inverted if requested and formatted in DistanceUnit with coordDec
              // decimals.
              sLine = sLine + Maths.DistanceToString(CheckInvertSignCoords(PointPosition.X), DistanceUnit, coordDec, false) + cSep;
            }
            else
            {
              // Writing only the separator keeps an empty column in place.
              sLine = sLine + cSep;
            }
            break;
          case FIELD_POINT_NORTH:
            if (XYZData)
            {
              sLine = sLine + Maths.DistanceToString(CheckInvertSignCoords(PointPosition.Y), DistanceUnit, coordDec, false) + cSep;
            }
            else
            {
              sLine = sLine + cSep;
            }
            break;
          case FIELD_POINT_ELEV:
            // The elevation is written only when XYZ is valid and the elevation itself is marked
            // as present.
            if (XYZData && PointPosition.Z.IsValue)
            {
              sLine = sLine + Maths.DistanceToString(PointPosition.Z.Value, DistanceUnit, elevDec, false) + cSep;
            }
            else
            {
              sLine = sLine + cSep;
            }
            break;
          case FIELD_POINT_CODE:
            sLine = sLine + pointCode + cSep;
            break;
          case FIELD_POINT_DESC:
            sLine = sLine + pointDesc + cSep;
            break;
          case FIELD_POINT_LAT:
            if (GPSData)
            {
              // The fourth argument is true for latitude and false for longitude in every call of
              // this kind.
              sLine = sLine + Maths.LatLongToString(PointGPSPosition.Latitude, LatLongFormat, iLatLongDecs, true, false) + cSep;
            }
            else
            {
              sLine = sLine + cSep;
            }
            break;
          case FIELD_POINT_LONG:
            if (GPSData)
            {
              sLine = sLine + Maths.LatLongToString(PointGPSPosition.Longitude, LatLongFormat, iLatLongDecs, false, false) + cSep;
            }
            else
            {
              sLine = sLine + cSep;
            }
            break;
          case FIELD_POINT_HEIGHT:
            if (GPSData)
            {
              sLine = sLine + Maths.DistanceToString(PointGPSPosition.Height, DistanceUnit, elevDec, false) + cSep;
            }
            else
            {
              sLine = sLine + cSep;
            }
            break;
          case FIELD_POINT_ECEF_X:
            // ECEF is formatted with six decimals using Common.nfs.nfi, independent of
            // DistanceUnit.
            sLine = sLine + ECEFData.X.ToString("F6", Common.nfs.nfi) + cSep;
            break;
          case FIELD_POINT_ECEF_Y:
            sLine = sLine + ECEFData.Y.ToString("F6", Common.nfs.nfi) + cSep;
            break;
          case FIELD_POINT_ECEF_Z:
            sLine = sLine + ECEFData.Z.ToString("F6", Common.nfs.nfi) + cSep;
            break;
          case FIELD_POINT_GISDATA:
            // GIS data is stored as '|'-joined text, and each non-empty piece becomes its own
            // column. For example "A|B||C" with ';' gives "A;B;C;". The column count therefore
            // depends on the point, and in preview the pieces are joined with spaces.
            string[] sGISFields = GISData.Split('|');
            for (int p=0; p<sGISFields.Length; p++)
            {
              if (sGISFields[p].Length > 0)
              {
                sLine += sGISFields[p];
                AddSeparator(ref sLine, cSep, bPreview);
              }
            }
            break;
          case FIELD_POINT_DATE:
            // The point date is converted to local time before formatting.
            sLine = sLine + Common.DateToStringLong(dtaPoint.ToLocalTime()) + cSep;
            break;
          case FIELD_POINT_TIME:
            sLine = sLine + Common.TimeToStringLong(dtaPoint.ToLocalTime()) + cSep;
            break;
        }
      }
      if (cSep == (char)167)
      {
        sLine = sLine.Replace("§", "  ");
      }
      return sLine;
    }


    /// <summary>
    /// Negates when InvertSignCoords is set: 1234.5 becomes -1234.5. Applying it twice restores the
    /// value, which is why import and export use the same flag.
    /// </summary>
    private double CheckInvertSignCoords(double dCoord)
    {
      if (InvertSignCoords)
        dCoord = dCoord * -1;
      return dCoord;
    }


    /// <summary>
    /// Long labels for code fields. The code and description labels are slots 26 and 27, addressed
    /// through FIELD_GPS_GPS and FIELD_GPS_GLN.
    /// </summary>
    public string CodeFieldName(int iField)
    {
      switch (iField)
      {
        case FIELD_IGNORE:
          return strList[0];
        case FIELD_CODE_CODE:
          return strList[FIELD_GPS_GPS];
        case FIELD_CODE_DESC:
          return strList[FIELD_GPS_GLN];
        case FIELD_CODE_LAYER_NAME:
          return strList[138];
        case FIELD_CODE_LAYER_COLOR:
          return strList[139];
        case FIELD_CODE_LAYER_LINETYPENAME:
          return strList[140];
        case FIELD_CODE_SYMBOL:
          return strList[147];
        case FIELD_CODE_SYMBOLSIZE:
          return strList[148];
        case FIELD_CODE_TYPE:
          return strList[149];
        default:
          return "";
      }
    }

    /// <summary>
    /// Short headers, widths and alignment for code fields. Only the symbol size is right-aligned.
    /// </summary>
    public void CodeFieldData(int iField, out string sHeader, out int iWidth, out bool bLeftAlign)
    {
      switch (iField)
      {
        case FIELD_CODE_CODE:
          bLeftAlign = true;
          iWidth = 180;
          sHeader = strList[FIELD_GPS_SBAS];
          break;
        case FIELD_CODE_DESC:
          bLeftAlign = true;
          iWidth = 260;
          sHeader = strList[FIELD_GPS_BEIDOU];
          break;
        case FIELD_CODE_LAYER_NAME:
          bLeftAlign = true;
          iWidth = 180;
          sHeader = strList[141];
          break;
        case FIELD_CODE_LAYER_COLOR:
          bLeftAlign = true;
          iWidth = 100;
          sHeader = strList[142];
          break;
        case FIELD_CODE_LAYER_LINETYPENAME:
          bLeftAlign = true;
          iWidth = 180;
          sHeader = strList[143];
          break;
        case FIELD_CODE_SYMBOL:
          bLeftAlign = true;
          iWidth = 120;
          sHeader = strList[147];
          break;
        case FIELD_CODE_SYMBOLSIZE:
          bLeftAlign = false;
          iWidth = 120;
          sHeader = strList[148];
          break;
        case FIELD_CODE_TYPE:
          bLeftAlign = true;
          iWidth = 120;
          sHeader = strList[149];
          break;
        default:
          bLeftAlign = true;
          iWidth = 0;
          sHeader = "";
          break;
      }
    }

    //
    public void ImportCodes(TExternal_AddSurveyCode addSurveyCodeProc, string sFile, Char cSep, int iHeadRows, ArrayList lstFields, out int iAdded, out int iIgnored, out int iRenamed)
    {
      // ImportCodes reads the file the same way as ImportPoints: header rows are skipped and each
      // line is split and mapped through lstFields with a column pointer. A line reaches
      // addSurveyCodeProc only if it has a non-empty code. Here i counts lines read, header lines
      // included.
      int i=0;
      //
      string[] sValues;
      int   iField;
      string sCode;
      string sDescription;
      string sLayer;
      short  iColor;
      string sLinetype;
      short  iSymbolCode;
      float  fSymbolSize;
      short  iTarget;
      bool   bRenamed;
      //
      iAdded = 0;
      iIgnored = 0;
      iRenamed = 0;
      if (File.Exists(sFile) && addSurveyCodeProc != null)
      {
        // Same byte estimate as ImportPoints, with two bytes assumed per line terminator.
        long iPos = 0, iTotLength;
        StreamReader reader = null;
        try
        {
          reader = new StreamReader(sFile);
          FileInfo fi = new FileInfo(sFile);
          iTotLength = fi.Length;
          String sLine = reader.ReadLine();
          //
          while (sLine != null)
          {
            i++;
            iPos += (sLine.Length + 2);
            if (i % 10 == 0  && OnSetProgressBar != null)
            {
              OnSetProgressBar((int)(((double)(iPos * 100) / iTotLength)));
            }
            //
            if (i > iHeadRows)
            {
              // Runs of spaces are collapsed for a space separator so that aligned columns split
              // cleanly.
              if (cSep == ' ')
                sLine = Common.RemoveMultipleSpaces(sLine);
              sValues = sLine.Split(cSep);
              //
              sCode          = "";
              sDescription   = "";
              sLayer         = "";
              iColor         = (short)0;
              sLinetype      = "";
              iSymbolCode    = 0;
              fSymbolSize    = 1;
              iTarget        = 0;
              // The column pointer starts at -1 so the first recognized field reads column 0.
              // Negative codes do not move it.
              int p = -1;
              for (int f=0; f<lstFields.Count; f++)
              {
                iField = (int)lstFields[f];
                switch (iField)
                {
                  case FIELD_IGNORE:
                    p++;
                    break;
                  case FIELD_CODE_CODE:
                    p++;
                    if (p<sValues.Length)
                      sCode = sValues[p].Trim().ToUpper();
                    break;
                  case FIELD_CODE_DESC:
                    p++;
                    if (p<sValues.Length)
                      sDescription = sValues[p].Trim();
                    break;
                  case FIELD_CODE_LAYER_NAME:
                    p++;
                    if (p<sValues.Length)
                      sLayer = sValues[p].Trim();
                    break;
                  case FIELD_CODE_LAYER_COLOR:
                    p++;
                    // Color, symbol and type are parsed as int and narrowed to short.
                    if (p<sValues.Length)
                      iColor = (short)Common.StringToInt(sValues[p]);
                    break;
                  case FIELD_CODE_LAYER_LINETYPENAME:
                    p++;
                    if (p<sValues.Length)
                      sLinetype = sValues[p].Trim();
                    break;
                  case FIELD_CODE_SYMBOL:
                    p++;
                    if (p<sValues.Length)
                      iSymbolCode = (short)Common.StringToInt(sValues[p]);
                    break;
                  case FIELD_CODE_SYMBOLSIZE:
                    p++;
                    if (p<sValues.Length)
                      fSymbolSize = (float)Common.StringToDouble(sValues[p]);
                    break;
                  case FIELD_CODE_TYPE:
                    p++;
                    if (p<sValues.Length)
                      iTarget = (short)Common.StringToInt(sValues[p]);
                    break;
                }
              }
              // A line without a code is counted as ignored and not passed on.
              if (sCode.Length > 0)
              {
                bRenamed = false;
                addSurveyCodeProc(sCode, sDescription, sLayer, iColor, sLinetype, iSymbolCode, fSymbolSize, iTarget, out bRenamed);
                // Here a renamed code is counted only as renamed, not also as added, so iAdded +
                // iRenamed + iIgnored equals the lines processed.
                if (bRenamed)
                  iRenamed++;
                else
                  iAdded++;
              }
              else
              {
                iIgnored++;
              }
            }
            //
            sLine = reader.ReadLine();
          }
        }
        catch (System.Exception ex)
        {
          Toast.MakeText(m_context, "ImpExpASCII - ImportCodes" + Common.CRCR + ex.Message, ToastLength.Long).Show();
        }
        finally
        {
          // UpdateProgressBar
          if (OnSetProgressBar != null)
          {
            OnSetProgressBar(100);
          }
          if (reader != null) 
            reader.Close();
        }
      }
    }


    /// <summary>
    /// Long labels for TPS fields. FIELD_IGNORE uses slot 19 here, and the station-to-description
    /// labels are slots 30 to 38, addressed through FIELD_GPS_* constants with those values.
    /// </summary>
    public string MeasureTPSFieldName(int iField)
    {
      switch (iField)
      {
        case FIELD_IGNORE:
          return strList[19];
        case FIELD_TPS_STATION:
          return strList[FIELD_GPS_UTC_ENDDATE];
        case FIELD_TPS_POINT:
          return strList[FIELD_GPS_UTC_ENDTIME];
        case FIELD_TPS_HA:
          return strList[FIELD_GPS_UTC_BEGINDATE_LOCAL];
        case FIELD_TPS_VA:
          return strList[FIELD_GPS_UTC_BEGINTIME_LOCAL];
        case FIELD_TPS_SD:
          return strList[FIELD_GPS_UTC_ENDDATE_LOCAL];
        case FIELD_TPS_IH:
          return strList[FIELD_GPS_UTC_ENDTIME_LOCAL];
        case FIELD_TPS_TH:
          return strList[FIELD_GPS_NSECONDS];
        case FIELD_TPS_CODE:
          return strList[FIELD_GPS_XRMS];
        case FIELD_TPS_DESC:
          return strList[FIELD_GPS_YRMS];
        case FIELD_TPS_PRISMK:
          return strList[72];
        case FIELD_TPS_STATION_ENZ:
          // The ENZ labels carry all three suffixes joined together after '/', for example
          // "Station ENZ/ENZ".
          return strList[84] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ;
        case FIELD_TPS_POINT_ENZ:
          return strList[85] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ;
        case FIELD_TPS_TARGET_TYPE:
          return strList[137];
        case FIELD_TPS_DATE:
          return strList[113];
        case FIELD_TPS_TIME:
          return strList[114];
        case FIELD_TPS_MEASURETYPE:
          return strList[144];
        case FIELD_TPS_GISDATA:
          return strList[93];
        case FIELD_TPS_AIMMODE:
          return "Aim mode";
        case FIELD_TPS_PPM:
          return "PPM";
        default:
          return "";
      }
    }

    /// <summary>
    /// Short headers, widths and alignment for TPS fields. Angles, distances and heights are
    /// right-aligned, text left-aligned.
    /// </summary>
    public void MeasureTPSFieldData(int iField, out string sHeader, out int iWidth, out bool bLeftAlign)
    {
      switch (iField)
      {
        case FIELD_TPS_STATION:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[FIELD_GPS_UTC_ENDDATE];
          break;
        case FIELD_TPS_POINT:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[FIELD_GPS_UTC_ENDTIME];
          break;
        case FIELD_TPS_HA:
          bLeftAlign = false;
          iWidth = 160;
          sHeader = strList[FIELD_GPS_GISDATA];
          break;
        case FIELD_TPS_VA:
          bLeftAlign = false;
          iWidth = 160;
          sHeader = strList[FIELD_GPS_TILT];
          break;
        case FIELD_TPS_SD:
          bLeftAlign = false;
          iWidth = 160;
          sHeader = strList[FIELD_GPS_GALILEO];
          break;
        case FIELD_TPS_IH:
          bLeftAlign = false;
          iWidth = 140;
          sHeader = strList[42];
          break;
        case FIELD_TPS_TH:
          bLeftAlign = false;
          iWidth = 140;
          sHeader = strList[43];
          break;
        case FIELD_TPS_CODE:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[FIELD_GPS_XRMS];
          break;
        case FIELD_TPS_DESC:
          bLeftAlign = true;
          iWidth = 220;
          sHeader = strList[FIELD_GPS_YRMS];
          break;
        case FIELD_TPS_PRISMK:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[72];
          break;
        case FIELD_TPS_STATION_ENZ:
          bLeftAlign = true;
          iWidth = 250;
          sHeader = strList[84] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ;
          break;
        case FIELD_TPS_POINT_ENZ:
          bLeftAlign = true;
          iWidth = 250;
          sHeader = strList[85] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ;
          break;
        case FIELD_TPS_TARGET_TYPE:
          bLeftAlign = true;
          iWidth = 220;
          sHeader = strList[137];
          break;
        case FIELD_TPS_DATE:
          bLeftAlign = true;
          iWidth = 140;
          sHeader = strList[113];
          break;
        case FIELD_TPS_TIME:
          bLeftAlign = true;
          iWidth = 140;
          sHeader = strList[114];
          break;
        case FIELD_TPS_MEASURETYPE:
          bLeftAlign = true;
          iWidth = 220;
          sHeader = strList[144];
          break;
        case FIELD_TPS_GISDATA:
          bLeftAlign = true;
          iWidth = 220;
          sHeader = strList[93];
          break;
        case FIELD_TPS_AIMMODE:
          bLeftAlign = true;
          iWidth = 120;
          sHeader = "Aim mode";
          break;
        case FIELD_TPS_PPM:
          bLeftAlign = true;
          iWidth = 60;
          sHeader = "PPM";
          break;
        default:
          bLeftAlign = true;
          iWidth = 0;
          sHeader = "";
          break;
      }
    }

    //
    public void  ExportMeasuresTPS(TExternal_MeasBookCount measCountProc, TExternal_MeasBookType measTypeProc, TExternal_ExportMeasBookMonitorTPS exportMeasBookMonitorTPSproc, TExternal_FindPointByID pExternal_FindPointByID, TExternal_ExportPoint pExternal_ExportPoint, string sFile, bool bCoordXY, DistanceUnits distanceUnit, AngleType angleType, AngleDirection angDir, int coordDec, int elevDec, int distDec, int angDec, Char cSep, Boolean bHeaderRow, ArrayList lstFields, out int iExported, bool bDoubleValueForF1F2)
    {
      // ExportMeasuresTPS writes one row per total-station point measure, walking the measure book
      // from the last record down, with an optional header. The writer is opened before the try,
      // so a failure to open the file throws to the caller without a Toast.
      int iMeasType, iType, iProgress;
      uint uiData;
      //
      string sLine;
      bool bDoubleMeasures;
      //
      StreamWriter writer = new StreamWriter(sFile);
      iExported = 0;
      try
      {
        //
        // Calcola il numero di punti da esportare
        int iTotMeas = measCountProc();

        // Write header
        if (bHeaderRow)
        {
          // The header is built in non-preview mode, so the ENZ fields expand to three labels in
          // the same order as the data.
          sLine = FillStringHeaderMeasureTPSData(cSep, lstFields, bCoordXY, false);
          writer.Write(sLine + Common.CR);
        }
        //
        iProgress = 0;
        // Progress uses iProgress, the number of records visited, over the total measure count.
        for (int i = iTotMeas - 1; i >= 0; i--)
        {
          iProgress++;
          // UpdateProgressBar
          if (i % 10 == 0  && OnSetProgressBar != null)
          {
            OnSetProgressBar((int)(((double)(iProgress * 100) / iTotMeas)));
          }
          //
          measTypeProc(i, out iMeasType, out iType, out uiData);
          // Only records of type FLAGS_MEASURE_POINT produce output. Other measure types are
          // skipped but still advance the progress.
          if (iMeasType == FLAGS_MEASURE_POINT)
          {
            // When bDoubleValueForF1F2 is set and the target is double-face, the returned text
            // holds two lines joined by Common.CR.
            sLine = FillStringMeasureTPSData(i, exportMeasBookMonitorTPSproc, distanceUnit, bCoordXY, angleType, angDir, coordDec, elevDec, distDec, angDec, cSep, lstFields, false, pExternal_FindPointByID, pExternal_ExportPoint, bDoubleValueForF1F2, out bDoubleMeasures);
            writer.Write(sLine + Common.CR);
            iExported++;
            // A double-face record counts as two exported rows.
            if (bDoubleMeasures)
              iExported++;
          }
        }
      }
      catch (System.Exception ex)
      {
        Toast.MakeText(m_context, "ImpExpASCII - ExportMeasures" + Common.CRCR + ex.Message, ToastLength.Long).Show();
      }
      finally
      {
        // UpdateProgressBar
        if (OnSetProgressBar != null)
        {
          OnSetProgressBar(100);
        }
        writer.Close();
      }
    }

    /// <summary>
    /// Returns true as soon as any point measure has a double-face target, scanning from the last
    /// record down. It returns false for an empty book or when no such target exists.
    /// </summary>
    public Boolean CheckMeasuresF1F2(TExternal_MeasBookCount measCountProc, TExternal_MeasBookType measTypeProc, TExternal_ExportMeasBookMonitorTPS exportMeasBookMonitorTPSproc)
    {
      bool bCheck = false;
      //
      int iMeasType, iType;
      uint uiData;
      uint iPointID;
      string sName, sCode, sStation, sDesc, sTargetType, sMeasureType, sAimMode;
      double dHA, dVA, dTH, dIH, dDist, dPrismK;
      XDouble dstElev;
      Boolean bGPSDerivateHeight, bMaterialised;
      DateTime dtaMeas;
      XYZPoint  PosStation;
      XYZPoint  PosPoint;
      short iTargetType;
      int iSessionID;
      double dF1HA, dF1VA, dF1SD, dF2HA, dF2VA, dF2SD, deltaX, deltaY, deltaZ, dPPM;
      //
      int iTotMeas = measCountProc();
      for (int i = iTotMeas-1; i >= 0; i--)
      {
        measTypeProc(i, out iMeasType, out iType, out uiData);
        if (iMeasType == FLAGS_MEASURE_POINT)
        {
          exportMeasBookMonitorTPSproc(i, out iPointID, out sName, out sCode, out sStation, out sDesc, out dHA, out dVA, out dstElev, out dTH, out dIH, out dDist, out dPrismK, out bGPSDerivateHeight, out bMaterialised, out dtaMeas, out PosStation, out PosPoint, out iTargetType, out dF1HA, out dF1VA, out dF1SD, out dF2HA, out dF2VA, out dF2SD, out iSessionID, out deltaX, out deltaY, out deltaZ, out sTargetType, out sMeasureType, out sAimMode, out dPPM);
          // Only the target type matters here. All other values from the delegate are fetched and
          // discarded.
          if (iTargetType == TARGET_TYPE_DOUBLE)
          {
            bCheck = true;
            break;
          }
        }
      }
      return bCheck;
    }



    /// <summary>
    /// Builds the TPS header from the short labels, each followed by cSep. In preview each ENZ
    /// field stays one label. Otherwise it becomes three labels ordered like the data: East/North
    /// when bCoordOrderXY, North/East otherwise, then elevation.
    /// </summary>
    public string FillStringHeaderMeasureTPSData(Char cSep, ArrayList lstFields, bool bCoordOrderXY, bool bPreview)
    {
      string sLine = "";
      int iField;
      for (int i = 0; i < lstFields.Count; i++)
      {
        iField = (int)lstFields[i];
        switch (iField)
        {
          case FIELD_TPS_STATION:
            sLine = sLine + strList[FIELD_GPS_UTC_ENDDATE] + cSep;
            break;
          case FIELD_TPS_POINT:
            sLine = sLine + strList[FIELD_GPS_UTC_ENDTIME] + cSep;
            break;
          case FIELD_TPS_HA:
            sLine = sLine + strList[FIELD_GPS_GISDATA] + cSep;
            break;
          case FIELD_TPS_VA:
            sLine = sLine + strList[FIELD_GPS_TILT] + cSep;
            break;
          case FIELD_TPS_SD:
            sLine = sLine + strList[FIELD_GPS_GALILEO] + cSep;
            break;
          case FIELD_TPS_IH:
            sLine = sLine + strList[42] + cSep;
            break;
          case FIELD_TPS_TH:
            sLine = sLine + strList[43] + cSep;
            break;
          case FIELD_TPS_CODE:
            sLine = sLine + strList[FIELD_GPS_XRMS] + cSep;
            break;
          case FIELD_TPS_DESC:
            sLine = sLine + strList[FIELD_GPS_YRMS] + cSep;
            break;
          case FIELD_TPS_PRISMK:
            sLine = sLine + strList[72] + cSep;
            break;
          case FIELD_TPS_STATION_ENZ:
            if (bPreview)
            {
              sLine = sLine + strList[84] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ + cSep;
            }
            else
            {
              // This order has to match FillStringMeasureTPSData, which swaps X and Y on the same
              // flag.
              if (bCoordOrderXY)
              {
                sLine = sLine + strList[134] + "/" + m_sHeaderX + cSep;
                sLine = sLine + strList[135] + "/" + m_sHeaderY + cSep;
              }
              else
              {
                sLine = sLine + strList[135] + "/" + m_sHeaderY + cSep;
                sLine = sLine + strList[134] + "/" + m_sHeaderX + cSep;
              }
              sLine = sLine + strList[136] + "/" + m_sHeaderZ + cSep;
            }
            break;
          case FIELD_TPS_POINT_ENZ:
            if (bPreview)
            {
              sLine = sLine + strList[85] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ + cSep;
            }
            else
            {
              if (bCoordOrderXY)
              {
                sLine = sLine + strList[122] + "/" + m_sHeaderX + cSep;
                sLine = sLine + strList[123] + "/" + m_sHeaderY + cSep;
              }
              else
              {
                sLine = sLine + strList[123] + "/" + m_sHeaderY + cSep;
                sLine = sLine + strList[122] + "/" + m_sHeaderX + cSep;
              }
              sLine = sLine + strList[124] + "/" + m_sHeaderZ + cSep;
            }
            break;
          case FIELD_TPS_TARGET_TYPE:
            sLine = sLine + strList[137] + cSep;
            break;
          case FIELD_TPS_DATE:
            sLine = sLine + strList[113] + cSep;
            break;
          case FIELD_TPS_TIME:
            sLine = sLine + strList[114] + cSep;
            break;
          case FIELD_TPS_MEASURETYPE:
            sLine = sLine + strList[144] + cSep;
            break;
          case FIELD_TPS_GISDATA:
            sLine = sLine + strList[93] + cSep;
            break;
          case FIELD_TPS_AIMMODE:
            sLine = sLine + "Aim mode" + cSep;
            break;
          case FIELD_TPS_PPM:
            sLine = sLine + "PPM" + cSep;
            break;
        }
      }
      if (cSep == (char)167)
      {
        sLine = sLine.Replace("§", "  ");
      }
      return sLine;
    }

    /// <summary>
    /// Looks up the current index of a point by ID and returns its GIS text from the point
    /// delegate. The other point values are fetched and discarded.
    /// </summary>
    public string GetGISData(TExternal_FindPointByID pExternal_FindPointByID, TExternal_ExportPoint pExternal_ExportPoint, uint iPointID)
    {
      //
      // ricalcola indice puntografico
      int iPointIndex = pExternal_FindPointByID(iPointID, false);
      //
      string sPointName, sPointCode, sPointDesc, sGISData;
      bool bXYZValid, bGPSValid, bBasePoint, bCollaborativePoint;
      XYZPoint position;
      GPSPosition gpsPosition;
      pExternal_ExportPoint(iPointIndex, out sPointName, out sPointCode, out sPointDesc, out position, out gpsPosition, out bXYZValid, out bGPSValid, out sGISData, out bBasePoint, out bCollaborativePoint);
      return sGISData;
    }


    /// <summary>
    /// Formats one total-station measure. For a double-face target with bDoubleValueForF1F2 set, it
    /// runs the field loop twice, first with the face-one values and then with face two, and joins
    /// the two rows with Common.CR. The out flag tells the caller to count two rows.
    /// </summary>
    public string FillStringMeasureTPSData(int iMeas, TExternal_ExportMeasBookMonitorTPS exportMeasBookMonitorTPSproc, DistanceUnits distanceUnit, bool bCoordOrderXY, AngleType angleType, AngleDirection angDir, int coordDec, int elevDec, int distDec, int angDec, Char cSep, ArrayList lstFields, Boolean bPreview, TExternal_FindPointByID pExternal_FindPointByID, TExternal_ExportPoint pExternal_ExportPoint, bool bDoubleValueForF1F2, out bool bDoubleIncrementExportedCounter)
    {
      string sLine = "";
      int iField;
      //
      uint iPointID;
      string sName, sCode, sStation, sDesc, sTargetType, sMeasureType, sAimMode, sGISData;
      double dHA, dVA, dTH, dIH, dDist, dPrismK, dF1HA, dF1VA, dF1SD, dF2HA, dF2VA, dF2SD, deltaX, deltaY, deltaZ, dPPM;
      XDouble dstElev;
      bool bGPSDerivateHeight, bMaterialised;
      DateTime dtaMeas;
      XYZPoint  PosStation;
      XYZPoint  PosPoint;
      short iType;
      int iSessionID;
      // One pass by default. Two passes only for a double-face target when splitting is requested.
      int iLoop = 1;
      //
      // Default value for exported counter
      bDoubleIncrementExportedCounter = false;
      //
      exportMeasBookMonitorTPSproc(iMeas, out iPointID, out sName, out sCode, out sStation, out sDesc, out dHA, out dVA, out dstElev, out dTH, out dIH, out dDist, out dPrismK, out bGPSDerivateHeight, out bMaterialised, out dtaMeas, out PosStation, out PosPoint, out iType, out dF1HA, out dF1VA, out dF1SD, out dF2HA, out dF2VA, out dF2SD, out iSessionID, out deltaX, out deltaY, out deltaZ, out sTargetType, out sMeasureType, out sAimMode, out dPPM);
      // GIS text is fetched for every measure, even when the GIS column is not selected.
      sGISData = GetGISData(pExternal_FindPointByID, pExternal_ExportPoint, iPointID);
      if (bDoubleValueForF1F2 && iType == TARGET_TYPE_DOUBLE)
      {
        iLoop = 2;
      }
      //
      if (angleType == AngleType.atDegree)
      {
        angleType = AngleType.atDegree;
      }
      for (int f = 0; f < iLoop; f++)
      {
        if (bDoubleValueForF1F2 && iType == TARGET_TYPE_DOUBLE)
        {
          // Each pass substitutes that face's angles and slope distance. dstElev keeps its IsValue
          // state and only its value changes.
          dHA = (f == 0) ? dF1HA : dF2HA;
          dVA = (f == 0) ? dF1VA : dF2VA;
          dstElev.Value = (f == 0) ? dF1SD : dF2SD;
        }
        for (int i = 0; i < lstFields.Count; i++)
        {
          iField = (int)lstFields[i];
          switch (iField)
          {
            case FIELD_IGNORE:
              break;
            case FIELD_TPS_STATION:
              sLine += sStation + cSep;
              break;
            case FIELD_TPS_POINT:
              sLine += sName + cSep;
              break;
            case FIELD_TPS_HA:
              // Angles arrive in grads. They are converted to radians, passed through RadToTopoRad
              // and normalized by AdjustAngle before being formatted in angleType with angDir.
              dHA = Maths.GradsToRadians(dHA);
              dHA = Maths.AdjustAngle(Maths.RadToTopoRad(dHA), AngleType.atRadians);
              sLine += Maths.AngleToString(dHA, angleType, angDir, angDec, false, false) + cSep;
              break;
            case FIELD_TPS_VA:
              dVA = Maths.GradsToRadians(dVA);
              // The vertical angle is always formatted with AngleDirection.adNorthClockwise,
              // whatever angDir is.
              sLine += Maths.AngleToString(dVA, angleType, AngleDirection.adNorthClockwise, angDec, false, false) + cSep;
              break;
            case FIELD_TPS_SD:
              if (dstElev.IsValue)
              {
                // The slope distance is written with coordDec decimals, and an empty column is
                // written when no distance is stored.
                sLine += Maths.DistanceToString(dstElev.Value, distanceUnit, coordDec, false) + cSep;
              }
              else
              {
                sLine += cSep;
              }
              break;
            case FIELD_TPS_IH:
              sLine += Maths.DistanceToString(dIH, distanceUnit, elevDec, false) + cSep;
              break;
            case FIELD_TPS_TH:
              sLine += Maths.DistanceToString(dTH, distanceUnit, elevDec, false) + cSep;
              break;
            case FIELD_TPS_PRISMK:
              // The prism constant uses one decimal in Common.nfs.nfi format.
              sLine += dPrismK.ToString("F1", Common.nfs.nfi) + cSep;
              break;
            case FIELD_TPS_CODE:
              sLine += sCode + cSep;
              break;
            case FIELD_TPS_DESC:
              sLine += sDesc + cSep;
              break;
            case FIELD_TPS_STATION_ENZ:
              if (bCoordOrderXY)
              {
                // In a file, the three coordinates are separated by cSep. In preview, spaces keep
                // them in one cell and only the elevation ends with cSep.
                sLine += Maths.DistanceToString(CheckInvertSignCoords(PosStation.X), distanceUnit, coordDec, false);
                AddSeparator(ref sLine, cSep, bPreview);
                sLine += Maths.DistanceToString(CheckInvertSignCoords(PosStation.Y), distanceUnit, coordDec, false);
                AddSeparator(ref sLine, cSep, bPreview);
              }
              else
              {
                sLine += Maths.DistanceToString(CheckInvertSignCoords(PosStation.Y), distanceUnit, coordDec, false);
                AddSeparator(ref sLine, cSep, bPreview);
                sLine += Maths.DistanceToString(CheckInvertSignCoords(PosStation.X), distanceUnit, coordDec, false);
                AddSeparator(ref sLine, cSep, bPreview);
              }
              if (PosStation.Z.IsValue)
              {
                sLine = sLine + Maths.DistanceToString(PosStation.Z.Value, distanceUnit, elevDec, false) + cSep;
              }
              else
              {
                sLine += cSep;
              }
              break;
            case FIELD_TPS_POINT_ENZ:
              if (bCoordOrderXY)
              {
                sLine += Maths.DistanceToString(CheckInvertSignCoords(PosPoint.X), distanceUnit, coordDec, false);
                AddSeparator(ref sLine, cSep, bPreview);
                sLine += Maths.DistanceToString(CheckInvertSignCoords(PosPoint.Y), distanceUnit, coordDec, false);
                AddSeparator(ref sLine, cSep, bPreview);
              }
              else
              {
                sLine += Maths.DistanceToString(CheckInvertSignCoords(PosPoint.Y), distanceUnit, coordDec, false);
                AddSeparator(ref sLine, cSep, bPreview);
                sLine += Maths.DistanceToString(CheckInvertSignCoords(PosPoint.X), distanceUnit, coordDec, false);
                AddSeparator(ref sLine, cSep, bPreview);
              }
              if (PosPoint.Z.IsValue)
              {
                sLine = sLine + Maths.DistanceToString(PosPoint.Z.Value, distanceUnit, elevDec, false) + cSep;
              }
              else
              {
                sLine += cSep;
              }
              break;
            case FIELD_TPS_TARGET_TYPE:
              sLine += sTargetType + cSep;
              break;
            case FIELD_TPS_DATE:
              sLine = sLine + Common.DateToStringLong(dtaMeas) + cSep;
              break;
            case FIELD_TPS_TIME:
              sLine = sLine + Common.TimeToStringLong(dtaMeas) + cSep;
              break;
            case FIELD_TPS_MEASURETYPE:
              sLine = sLine + sMeasureType + cSep;
              break;
            case FIELD_TPS_GISDATA:
              // Without GIS text a single empty column is written. With it, each non-empty '|'
              // piece becomes one column.
              if (!String.IsNullOrEmpty(sGISData))
              {
                string[] sGISFields = sGISData.Split('|');
                for (int p = 0; p < sGISFields.Length; p++)
                {
                  if (sGISFields[p].Length > 0)
                  {
                    sLine += sGISFields[p];
                    AddSeparator(ref sLine, cSep, bPreview);
                  }
                }
              }
              else
              {
                sLine += cSep;
              }
              break;
            case FIELD_TPS_AIMMODE:
              sLine += sAimMode + cSep;
              break;
            case FIELD_TPS_PPM:
              // PPM is written as a whole number with the current culture's format, not
              // Common.nfs.nfi.
              sLine = sLine + dPPM.ToString("F0") + cSep;
              break;
          }
        }
        // After the face-one pass, Common.CR starts the face-two row. The caller appends the final
        // terminator after face two.
        if (bDoubleValueForF1F2 && 
          iType == TARGET_TYPE_DOUBLE &&
          f == 0)
        {
          sLine += Common.CR;
          bDoubleIncrementExportedCounter = true;
        }
      }
      // The character-167 replacement runs once on the combined text, so it covers both face rows.
      if (cSep == (char)167)
      {
        sLine = sLine.Replace("§", "  ");
      }
      return sLine;
    }


    /// <summary>
    /// Long labels for GPS fields. The ENZ labels carry all three header suffixes.
    /// </summary>
    public string MeasureGPSFieldName(int iField)
    {
      switch (iField)
      {
        case FIELD_IGNORE:
          return strList[19];
        case FIELD_GPS_BASE:
          return strList[44];
        case FIELD_GPS_BASE_ENZ:
          return strList[45] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ;
        case FIELD_GPS_BASE_LLH:
          return strList[46];
        case FIELD_GPS_BASE_ECEF:
          return strList[47];
        case FIELD_GPS_BASE_ANTENNAH:
          return strList[48];
        case FIELD_GPS_POINT:
          return strList[1];
        case FIELD_GPS_CODE:
          return strList[5];
        case FIELD_GPS_DESC:
          return strList[6];
        case FIELD_GPS_POINT_ENZ:
          return strList[49] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ;
        case FIELD_GPS_POINT_LLH:
          return strList[50];
        case FIELD_GPS_POINT_ECEF:
          return strList[51];
        case FIELD_GPS_ROVER_ANTENNAH:
          return strList[52];
        case FIELD_GPS_TILT:
          return strList[154];
        case FIELD_GPS_SAT_COUNT:
          return strList[53];
        case FIELD_GPS_HDOP:
          return strList[54];
        case FIELD_GPS_VDOP:
          return strList[55];
        case FIELD_GPS_PDOP:
          return strList[56];
        case FIELD_GPS_GDOP:
          return strList[57];
        case FIELD_GPS_HRMS:
          return strList[58];
        case FIELD_GPS_VRMS:
          return strList[59];
        case FIELD_GPS_QUALITY:
          return strList[60];
        case FIELD_GPS_COVFACTORS:
          return strList[61];
        case FIELD_GPS_DISTFROMBASE:
          return strList[62];
        case FIELD_GPS_BASELINE:
          return strList[63];
        case FIELD_GPS_UTC_BEGINDATE:
          return strList[64];
        case FIELD_GPS_UTC_BEGINTIME:
          return strList[65];
        case FIELD_GPS_GPS:
          return strList[73];
        case FIELD_GPS_GLN:
          return strList[74];
        case FIELD_GPS_SBAS:
          return strList[75];
        case FIELD_GPS_BEIDOU:
          return strList[76];
        case FIELD_GPS_GALILEO:
          return strList[155];
        case FIELD_GPS_UTC_ENDDATE:
          return strList[86];
        case FIELD_GPS_UTC_ENDTIME:
          return strList[87];
        case FIELD_GPS_UTC_BEGINDATE_LOCAL:
          return strList[88];
        case FIELD_GPS_UTC_BEGINTIME_LOCAL:
          return strList[89];
        case FIELD_GPS_UTC_ENDDATE_LOCAL:
          return strList[90];
        case FIELD_GPS_UTC_ENDTIME_LOCAL:
          return strList[91];
        case FIELD_GPS_NSECONDS:
          return strList[92];
        case FIELD_GPS_GISDATA:
          return strList[93];
        case FIELD_GPS_XRMS:
          return strList[150];
        case FIELD_GPS_YRMS:
          return strList[151];
        default:
          return "";
      }
    }

    /// <summary>
    /// Short headers, widths and alignment for GPS fields. The Galileo header is the literal
    /// "GALILEO" rather than a strList entry.
    /// </summary>
    public void MeasureGPSFieldData(int iField, out string sHeader, out int iWidth, out bool bLeftAlign)
    {
      switch (iField)
      {
        case FIELD_GPS_BASE:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[44];
          break;
        case FIELD_GPS_BASE_ENZ:
          bLeftAlign = true;
          iWidth = 250;
          sHeader = strList[45] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ;
          break;
        case FIELD_GPS_BASE_LLH:
          bLeftAlign = true;
          iWidth = 280;
          sHeader = strList[46];
          break;
        case FIELD_GPS_BASE_ECEF:
          bLeftAlign = true;
          iWidth = 280;
          sHeader = strList[47];
          break;
        case FIELD_GPS_BASE_ANTENNAH:
          bLeftAlign = false;
          iWidth = 140;
          sHeader = strList[66];
          break;
        case FIELD_GPS_POINT:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[10];
          break;
        case FIELD_GPS_CODE:
          bLeftAlign = true;
          iWidth = 180;
          sHeader = strList[14];
          break;
        case FIELD_GPS_DESC:
          bLeftAlign = true;
          iWidth = 220;
          sHeader = strList[15];
          break;
        case FIELD_GPS_POINT_ENZ:
          bLeftAlign = true;
          iWidth = 250;
          sHeader = strList[49] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ;
          break;
        case FIELD_GPS_POINT_LLH:
          bLeftAlign = true;
          iWidth = 280;
          sHeader = strList[50];
          break;
        case FIELD_GPS_POINT_ECEF:
          bLeftAlign = true;
          iWidth = 280;
          sHeader = strList[51];
          break;
        case FIELD_GPS_ROVER_ANTENNAH:
          bLeftAlign = false;
          iWidth = 140;
          sHeader = strList[67];
          break;
        case FIELD_GPS_TILT:
          bLeftAlign = false;
          iWidth = 140;
          sHeader = strList[154];
          break;
        case FIELD_GPS_SAT_COUNT:
          bLeftAlign = true;
          iWidth = 180;
          sHeader = strList[79];
          break;
        case FIELD_GPS_HDOP:
          bLeftAlign = false;
          iWidth = 140;
          sHeader = strList[54];
          break;
        case FIELD_GPS_VDOP:
          bLeftAlign = false;
          iWidth = 140;
          sHeader = strList[55];
          break;
        case FIELD_GPS_PDOP:
          bLeftAlign = false;
          iWidth = 140;
          sHeader = strList[56];
          break;
        case FIELD_GPS_GDOP:
          bLeftAlign = false;
          iWidth = 140;
          sHeader = strList[57];
          break;
        case FIELD_GPS_HRMS:
          bLeftAlign = false;
          iWidth = 150;
          sHeader = strList[68];
          break;
        case FIELD_GPS_VRMS:
          bLeftAlign = false;
          iWidth = 150;
          sHeader = strList[69];
          break;
        case FIELD_GPS_QUALITY:
          bLeftAlign = true;
          iWidth = 180;
          sHeader = strList[60];
          break;
        case FIELD_GPS_COVFACTORS:
          bLeftAlign = true;
          iWidth = 250;
          sHeader = strList[70];
          break;
        case FIELD_GPS_DISTFROMBASE:
          bLeftAlign = false;
          iWidth = 160;
          sHeader = strList[71];
          break;
        case FIELD_GPS_BASELINE:
          bLeftAlign = true;
          iWidth = 250;
          sHeader = strList[63];
          break;
        case FIELD_GPS_UTC_BEGINDATE:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[64];
          break;
        case FIELD_GPS_UTC_BEGINTIME:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[65];
          break;
        case FIELD_GPS_GPS:
          bLeftAlign = true;
          iWidth = 140;
          sHeader = strList[80];
          break;
        case FIELD_GPS_GLN:
          bLeftAlign = true;
          iWidth = 140;
          sHeader = strList[81];
          break;
        case FIELD_GPS_SBAS:
          bLeftAlign = true;
          iWidth = 140;
          sHeader = strList[82];
          break;
        case FIELD_GPS_BEIDOU:
          bLeftAlign = true;
          iWidth = 140;
          sHeader = strList[83];
          break;
        case FIELD_GPS_GALILEO:
          bLeftAlign = true;
          iWidth = 140;
          sHeader = "GALILEO";
          break;
        case FIELD_GPS_UTC_ENDDATE:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[86];
          break;
        case FIELD_GPS_UTC_ENDTIME:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[87];
          break;
        case FIELD_GPS_UTC_BEGINDATE_LOCAL:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[88];
          break;
        case FIELD_GPS_UTC_BEGINTIME_LOCAL:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[89];
          break;
        case FIELD_GPS_UTC_ENDDATE_LOCAL:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[90];
          break;
        case FIELD_GPS_UTC_ENDTIME_LOCAL:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[91];
          break;
        case FIELD_GPS_NSECONDS:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[92];
          break;
        case FIELD_GPS_GISDATA:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[93];
          break;
        case FIELD_GPS_XRMS:
          bLeftAlign = false;
          iWidth = 140;
          sHeader = strList[152];
          break;
        case FIELD_GPS_YRMS:
          bLeftAlign = false;
          iWidth = 140;
          sHeader = strList[153];
          break;
        default:
          bLeftAlign = true;
          iWidth = 0;
          sHeader = "";
          break;
      }
    }


    //
    public void ExportMeasuresGPS(TExternal_MeasBookCount measCountProc, TExternal_MeasBookType measTypeProc, TExternal_ExportMeasBookGPS exportMeasProc, TExternal_FindPointByID pExternal_FindPointByID, TExternal_ExportPoint pExternal_ExportPoint, TExternal_ExportGetMeasBookGPSExtraData pExternal_ExportGetMeasBookGPSExtraData, string sFile, bool bCoordXY, DistanceUnits distanceUnit, AngleType angleType, AngleDirection angleDir, int coordDec, int elevDec, int distDec, int latLongDec, int angleDec, Char cSep, Boolean bHeaderRow, ArrayList lstFields, out int iExported)
    {
      // ExportMeasuresGPS writes one row per GPS measure, from the last record down, with an
      // optional header. The writer is opened before the try, so a failure to open the file
      // reaches the caller.
      int iMeasType, iType, iProgress;
      uint uiData;
      string sLine;
      StreamWriter writer = new StreamWriter(sFile);
      iExported = 0;
      try
      {
        //
        // Calcola il numero di punti da esportare
        int iTotMeas = measCountProc();

        // Write header
        if (bHeaderRow)
        {
          sLine = FillStringHeaderMeasureGPSData(cSep, lstFields, bCoordXY, false);
          writer.Write(sLine + Common.CR);
        }
        iProgress = 0;
        for (int i = iTotMeas - 1; i >= 0; i--)
        {
          iProgress++;
          // UpdateProgressBar
          if (i % 10 == 0  && OnSetProgressBar != null)
          {
            OnSetProgressBar((int)(((double)(iProgress * 100) / iTotMeas)));
          }
          //
          measTypeProc(i, out iMeasType, out iType, out uiData);
          // iType from the measure book is passed on as the state bitmask that decides whether
          // base and rover planar coordinates are written.
          if (iMeasType == FLAGS_MEASURE_GPS)
          {
            // bHeaderRow is passed as bHeader. With a header, missing three-value fields write
            // three empty columns so rows stay aligned with the expanded header.
            sLine = FillStringMeasureGPSData(i, exportMeasProc, iType, bCoordXY, distanceUnit, angleType, angleDir, coordDec, elevDec, distDec, latLongDec, angleDec, cSep, lstFields, false, bHeaderRow, pExternal_FindPointByID, pExternal_ExportPoint, pExternal_ExportGetMeasBookGPSExtraData);
            writer.Write(sLine + Common.CR);
            iExported++;
          }
        }
      }
      catch (System.Exception ex)
      {
        Toast.MakeText(m_context, "ImpExpASCII - ExportMeasures" + Common.CRCR + ex.Message, ToastLength.Long).Show();
      }
      finally
      {
        // UpdateProgressBar
        if (OnSetProgressBar != null)
        {
          OnSetProgressBar(100);
        }
        writer.Close();
      }
    }


    /// <summary>
    /// Appends cSep for file output, or a single space in preview so that multi-value fields stay
    /// in one preview cell.
    /// </summary>
    private void AddSeparator(ref String sLine, Char cSep, Boolean bPreview)
    {
      if (bPreview)
      {
        sLine = sLine + " ";
      }
      else
      {
        sLine = sLine + cSep;
      }
    }

    /// <summary>
    /// Builds the GPS header. Without preview, ENZ, LLH and ECEF fields each expand to three
    /// labels, COVFACTORS to six and BASELINE to three, matching the value counts in
    /// FillStringMeasureGPSData.
    /// </summary>
    public string FillStringHeaderMeasureGPSData(Char cSep, ArrayList lstFields, bool bCoordOrderXY, bool bPreview)
    {
      string sLine = "";
      int iField;
      for (int i = 0; i < lstFields.Count; i++)
      {
        iField = (int)lstFields[i];
        switch (iField)
        {
          case FIELD_GPS_BASE:
            sLine = sLine + strList[44] + cSep;
            break;
          case FIELD_GPS_BASE_ENZ:
            if (bPreview)
            {
              sLine = sLine + strList[45] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ + cSep;
            }
            else
            {
              if (bCoordOrderXY)
              {
                // Slots 99 and 100 hold the base East and North labels, ordered by bCoordOrderXY
                // like the data.
                sLine = sLine + strList[99] + "/" + m_sHeaderX + cSep;
                sLine = sLine + strList[FIELD_IGNORE] + "/" + m_sHeaderY + cSep;
              }
              else
              {
                sLine = sLine + strList[FIELD_IGNORE] + "/" + m_sHeaderY + cSep;
                sLine = sLine + strList[99] + "/" + m_sHeaderX + cSep;
              }
              sLine = sLine + strList[115] + "/" + m_sHeaderZ + cSep;
            }
            break;
          case FIELD_GPS_BASE_LLH:
            if (bPreview)
            {
              sLine = sLine + strList[46] + cSep;
            }
            else
            {
              sLine = sLine + strList[116] + cSep;
              sLine = sLine + strList[117] + cSep;
              sLine = sLine + strList[118] + cSep;
            }
            break;
          case FIELD_GPS_BASE_ECEF:
            if (bPreview)
            {
              sLine = sLine + strList[47] + cSep;
            }
            else
            {
              sLine = sLine + strList[119] + cSep;
              sLine = sLine + strList[120] + cSep;
              sLine = sLine + strList[121] + cSep;
            }
            break;
          case FIELD_GPS_BASE_ANTENNAH:
            sLine = sLine + strList[66] + cSep;
            break;
          case FIELD_GPS_POINT:
            sLine = sLine + strList[10] + cSep;
            break;
          case FIELD_GPS_CODE:
            sLine = sLine + strList[14] + cSep;
            break;
          case FIELD_GPS_DESC:
            sLine = sLine + strList[15] + cSep;
            break;
          case FIELD_GPS_POINT_ENZ:
            if (bPreview)
            {
              sLine = sLine + strList[49] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ + cSep;
            }
            else
            {
              if (bCoordOrderXY)
              {
                sLine = sLine + strList[122] + "/" + m_sHeaderX + cSep;
                sLine = sLine + strList[123] + "/" + m_sHeaderY + cSep;
              }
              else
              {
                sLine = sLine + strList[123] + "/" + m_sHeaderY + cSep;
                sLine = sLine + strList[122] + "/" + m_sHeaderX + cSep;
              }
              sLine = sLine + strList[124] + "/" + m_sHeaderZ + cSep;
            }
            break;
          case FIELD_GPS_POINT_LLH:
            if (bPreview)
            {
              sLine = sLine + strList[50] + cSep;
            }
            else
            {
              sLine = sLine + strList[125] + cSep;
              sLine = sLine + strList[126] + cSep;
              sLine = sLine + strList[127] + cSep;
            }
            break;
          case FIELD_GPS_POINT_ECEF:
            if (bPreview)
            {
              sLine = sLine + strList[51] + cSep;
            }
            else
            {
              sLine = sLine + strList[128] + cSep;
              sLine = sLine + strList[129] + cSep;
              sLine = sLine + strList[130] + cSep;
            }
            break;
          case FIELD_GPS_ROVER_ANTENNAH:
            sLine = sLine + strList[67] + cSep;
            break;
          case FIELD_GPS_TILT:
            sLine = sLine + strList[154] + cSep;
            break;
          case FIELD_GPS_SAT_COUNT:
            sLine = sLine + strList[79] + cSep;
            break;
          case FIELD_GPS_HDOP:
            sLine = sLine + strList[54] + cSep;
            break;
          case FIELD_GPS_VDOP:
            sLine = sLine + strList[55] + cSep;
            break;
          case FIELD_GPS_PDOP:
            sLine = sLine + strList[56] + cSep;
            break;
          case FIELD_GPS_GDOP:
            sLine = sLine + strList[57] + cSep;
            break;
          case FIELD_GPS_HRMS:
            sLine = sLine + strList[68] + cSep;
            break;
          case FIELD_GPS_VRMS:
            sLine = sLine + strList[69] + cSep;
            break;
          case FIELD_GPS_QUALITY:
            sLine = sLine + strList[60] + cSep;
            break;
          case FIELD_GPS_COVFACTORS:
            if (bPreview)
            {
              sLine = sLine + strList[70] + cSep;
            }
            else
            {
              // The six covariance labels share one base text with a component suffix, in the
              // order the row writes the values.
              sLine = sLine + strList[70] + " XX" + cSep;
              sLine = sLine + strList[70] + " XY" + cSep;
              sLine = sLine + strList[70] + " XZ" + cSep;
              sLine = sLine + strList[70] + " YY" + cSep;
              sLine = sLine + strList[70] + " YZ" + cSep;
              sLine = sLine + strList[70] + " ZZ" + cSep;
            }
            break;
          case FIELD_GPS_DISTFROMBASE:
            sLine = sLine + strList[71] + cSep;
            break;
          case FIELD_GPS_BASELINE:
            if (bPreview)
            {
              sLine = sLine + strList[63] + cSep;
            }
            else
            {
              sLine = sLine + strList[131] + cSep;
              sLine = sLine + strList[132] + cSep;
              sLine = sLine + strList[133] + cSep;
            }
            break;
          case FIELD_GPS_UTC_BEGINDATE:
            sLine = sLine + strList[64] + cSep;
            break;
          case FIELD_GPS_UTC_BEGINTIME:
            sLine = sLine + strList[65] + cSep;
            break;
          case FIELD_GPS_GPS:
            sLine = sLine + strList[80] + cSep;
            break;
          case FIELD_GPS_GLN:
            sLine = sLine + strList[81] + cSep;
            break;
          case FIELD_GPS_SBAS:
            sLine = sLine + strList[82] + cSep;
            break;
          case FIELD_GPS_BEIDOU:
            sLine = sLine + strList[83] + cSep;
            break;
          case FIELD_GPS_GALILEO:
            sLine = sLine + "GALILEO" + cSep;
            break;
          case FIELD_GPS_UTC_ENDDATE:
            sLine = sLine + strList[86] + cSep;
            break;
          case FIELD_GPS_UTC_ENDTIME:
            sLine = sLine + strList[87] + cSep;
            break;
          case FIELD_GPS_UTC_BEGINDATE_LOCAL:
            sLine = sLine + strList[88] + cSep;
            break;
          case FIELD_GPS_UTC_BEGINTIME_LOCAL:
            sLine = sLine + strList[89] + cSep;
            break;
          case FIELD_GPS_UTC_ENDDATE_LOCAL:
            sLine = sLine + strList[90] + cSep;
            break;
          case FIELD_GPS_UTC_ENDTIME_LOCAL:
            sLine = sLine + strList[91] + cSep;
            break;
          case FIELD_GPS_NSECONDS:
            sLine = sLine + strList[92] + cSep;
            break;
          case FIELD_GPS_GISDATA:
            sLine = sLine + strList[93] + cSep;
            break;
          case FIELD_GPS_XRMS:
            sLine = sLine + strList[152] + cSep;
            break;
          case FIELD_GPS_YRMS:
            sLine = sLine + strList[153] + cSep;
            break;
        }
      }
      if (cSep == (char)167)
      {
        sLine = sLine.Replace("§", "  ");
      }
      return sLine;
    }
    //
    public string FillStringMeasureGPSData(int iMeas, TExternal_ExportMeasBookGPS exportMeasProc, int iState, bool bCoordOrderXY, DistanceUnits distanceUnit, AngleType angleType, AngleDirection angleDir, int coordDec, int elevDec, int distDec, int latLongDec, int angleDec, Char cSep, ArrayList lstFields, Boolean bPreview, bool bHeader, TExternal_FindPointByID pExternal_FindPointByID, TExternal_ExportPoint pExternal_ExportPoint, TExternal_ExportGetMeasBookGPSExtraData pExternal_ExportGetMeasBookGPSExtraData)
    {
      // Formats one GPS measure. All values come from a single call to exportMeasProc, but the
      // point ID is then taken from the extra-data delegate instead, and that ID is used to fetch
      // the GIS text. Three-value fields write empty columns when their data is missing: three of
      // them when a header is being written and not in preview, otherwise one.
      string sLine = "";
      TGPSPositionECEF  ECEFData, dECEF;
      int iField;
      uint idPoint;
      string sName, sInfo, sCode, sDesc, sBaseName, sQualityDescription;
      XYZPoint  posBase, posRover;
      GPSPosition posBaseLLH, posRoverLLH;
      double dBaseAntennaH, dRoverAntennaH, dXYRMS, dZRMS, dPDOP, dGDOP, dVDOP, dHDOP;
      double dCovXX, dCovXY, dCovXZ, dCovYY, dCovYZ, dCovZZ;
      short iQuality;
      int iGPS, iGLN, iGAL, iSBS, iBDU, iSatOther;
      Boolean bValidPointPosition, bDerivedPointHeight;
      DateTime dtaMeas, dtaUTCStart, dtaUTCEnd;
      float fXRMS, fYRMS, fAntennaTilt;
      //
      exportMeasProc(iMeas, out idPoint, out sName, out sInfo, out sCode, out sDesc, out sBaseName, out posBase, out posBaseLLH, out posRover, out posRoverLLH,
        out dBaseAntennaH, out dRoverAntennaH, out dXYRMS, out dZRMS, out dPDOP, out dGDOP, out dVDOP, out dHDOP, out iQuality, out sQualityDescription,
        out dCovXX, out dCovXY, out dCovXZ, out dCovYY, out dCovYZ, out dCovZZ, out iGPS, out iGLN, out iGAL, out iSBS, out iBDU, out iSatOther,
        out bValidPointPosition, out bDerivedPointHeight, out dtaMeas, out dtaUTCStart, out dtaUTCEnd, out fXRMS, out fYRMS, out fAntennaTilt);
      //
      // Ricava il codice punto
      idPoint = GetPointIDByMeasure(pExternal_ExportGetMeasBookGPSExtraData, iMeas);
      //
      string sPointGIS = GetGISData(pExternal_FindPointByID, pExternal_ExportPoint, idPoint);
      //
      for (int i = 0; i < lstFields.Count; i++)
      {
        iField = (int)lstFields[i];
        switch (iField)
        {
          case FIELD_IGNORE:
            break;
          case FIELD_GPS_BASE:
            sLine = sLine + sBaseName + cSep;
            break;
          case FIELD_GPS_BASE_ENZ:
            // Bit value 2 of iState marks valid base planar coordinates, and bit value 4 valid
            // rover coordinates. For example, iState 6 writes both, and iState 4 only the rover.
            if ((iState & 2) == 2)
            {
              if (bCoordOrderXY)
              {
                sLine += Maths.DistanceToString(CheckInvertSignCoords(posBase.X), distanceUnit, coordDec, false);
                AddSeparator(ref sLine, cSep, bPreview);
                sLine += Maths.DistanceToString(CheckInvertSignCoords(posBase.Y), distanceUnit, coordDec, false);
                AddSeparator(ref sLine, cSep, bPreview);
              }
              else
              {
                sLine += Maths.DistanceToString(CheckInvertSignCoords(posBase.Y), distanceUnit, coordDec, false);
                AddSeparator(ref sLine, cSep, bPreview);
                sLine += Maths.DistanceToString(CheckInvertSignCoords(posBase.X), distanceUnit, coordDec, false);
                AddSeparator(ref sLine, cSep, bPreview);
              }
              if (posBase.Z.IsValue)
              {
                sLine = sLine + Maths.DistanceToString(posBase.Z.Value, distanceUnit, elevDec, false) + cSep;
              }
              else
              {
                sLine += cSep;
              }
            }
            else
            {
              if (!bPreview && bHeader)
              {
                // Three empty columns keep this row aligned with the three base ENZ labels in the
                // header.
                sLine = sLine + cSep + cSep + cSep;
              }
              else
              { 
                sLine += cSep;
              }
            }
            break;
          case FIELD_GPS_BASE_LLH:
            // Base lat/long/height are written whether or not the position is valid.
            sLine += Maths.LatLongToString(posBaseLLH.Latitude, this.LatLongFormat, latLongDec, true, false);
            AddSeparator(ref sLine, cSep, bPreview);
            sLine += Maths.LatLongToString(posBaseLLH.Longitude, this.LatLongFormat, latLongDec, false, false);
            AddSeparator(ref sLine, cSep, bPreview);
            sLine = sLine + Maths.DistanceToString(posBaseLLH.Height, distanceUnit, elevDec, false) + cSep;
            break;
          case FIELD_GPS_BASE_ECEF:
            // ECEF is derived from lat/long only when the position reports itself valid. Otherwise
            // empty columns are written.
            if (posBaseLLH.ValidPosition())
            {
              ECEFData = MathsTopo.LLH2ECEF(posBaseLLH);
              sLine += ECEFData.X.ToString("F6", Common.nfs.nfi);
              AddSeparator(ref sLine, cSep, bPreview);
              sLine += ECEFData.Y.ToString("F6", Common.nfs.nfi);
              AddSeparator(ref sLine, cSep, bPreview);
              sLine = sLine + ECEFData.Z.ToString("F6", Common.nfs.nfi) + cSep;
            }
            else
            {
              if (!bPreview && bHeader)
              {
                sLine = sLine + cSep + cSep + cSep;
              }
              else
              { 
                sLine += cSep;
              }
            }
            break;
          case FIELD_GPS_BASE_ANTENNAH:
            sLine = sLine + Maths.DistanceToString(dBaseAntennaH, distanceUnit, elevDec, false) + cSep;
            break;
          case FIELD_GPS_POINT:
            sLine = sLine + sName + cSep;
            break;
          case FIELD_GPS_CODE:
            sLine = sLine + sCode + cSep;
            break;
          case FIELD_GPS_DESC:
            sLine = sLine + sDesc + cSep;
            break;
          case FIELD_GPS_POINT_ENZ:
            if ((iState & 4) == 4)
            {
              if (bCoordOrderXY)
              {
                sLine += Maths.DistanceToString(CheckInvertSignCoords(posRover.X), distanceUnit, coordDec, false);
                AddSeparator(ref sLine, cSep, bPreview);
                sLine += Maths.DistanceToString(CheckInvertSignCoords(posRover.Y), distanceUnit, coordDec, false);
                AddSeparator(ref sLine, cSep, bPreview);
              }
              else
              {
                sLine += Maths.DistanceToString(CheckInvertSignCoords(posRover.Y), distanceUnit, coordDec, false);
                AddSeparator(ref sLine, cSep, bPreview);
                sLine += Maths.DistanceToString(CheckInvertSignCoords(posRover.X), distanceUnit, coordDec, false);
                AddSeparator(ref sLine, cSep, bPreview);
              }
              if (posRover.Z.IsValue)
              {
                sLine = sLine + Maths.DistanceToString(posRover.Z.Value, distanceUnit, elevDec, false) + cSep;
              }
              else
              {
                sLine += cSep;
              }
            }
            else
            {
              if (!bPreview && bHeader)
              {
                sLine = sLine + cSep + cSep + cSep;
              }
              else
              { 
                sLine += cSep;
              }
            }
            break;
          case FIELD_GPS_POINT_LLH:
            sLine += Maths.LatLongToString(posRoverLLH.Latitude, LatLongFormat, latLongDec, true, false);
            AddSeparator(ref sLine, cSep, bPreview);
            sLine += Maths.LatLongToString(posRoverLLH.Longitude, LatLongFormat, latLongDec, false, false);
            AddSeparator(ref sLine, cSep, bPreview);
            sLine = sLine + Maths.DistanceToString(posRoverLLH.Height, distanceUnit, elevDec, false) + cSep;
            break;
          case FIELD_GPS_POINT_ECEF:
            if (posRoverLLH.ValidPosition())
            {
              ECEFData = MathsTopo.LLH2ECEF(posRoverLLH);
              sLine += ECEFData.X.ToString("F6", Common.nfs.nfi);
              AddSeparator(ref sLine, cSep, bPreview);
              sLine += ECEFData.Y.ToString("F6", Common.nfs.nfi);
              AddSeparator(ref sLine, cSep, bPreview);
              sLine = sLine + ECEFData.Z.ToString("F6", Common.nfs.nfi) + cSep;
            }
            else
            {
              if (!bPreview && bHeader)
              {
                sLine = sLine + cSep + cSep + cSep;
              }
              else
              { 
                sLine += cSep;
              }
            }
            break;
          case FIELD_GPS_ROVER_ANTENNAH:
            sLine = sLine + Maths.DistanceToString(dRoverAntennaH, distanceUnit, elevDec, false) + cSep;
            break;
          case FIELD_GPS_TILT:
            // The antenna tilt is widened from float and formatted with the caller's angle type
            // and direction.
            sLine = sLine + Maths.AngleToString((Double)fAntennaTilt, angleType, angleDir, angleDec, false, false) + cSep;
            break;
          case FIELD_GPS_SAT_COUNT:
            // One column packs four counts using the short labels. With the built-in table, for
            // example, 8 GPS, 5 GLONASS, 1 SBAS and 3 BeiDou satellites give "GPS:8 GLS:5 SBAS:1
            // BDU:3".
            sLine = sLine + strList[80] + ":" + iGPS.ToString() + " " +
              strList[77] + ":" + iGLN.ToString() + " " +
              strList[82] + ":" + iSBS.ToString() + " " +
              strList[78] + ":" + iBDU.ToString() + cSep;
            break;
          case FIELD_GPS_HDOP:
            // DOP and RMS values use three decimals in Common.nfs.nfi format.
            sLine = sLine + dHDOP.ToString("F3", Common.nfs.nfi) + cSep;
            break;
          case FIELD_GPS_VDOP:
            sLine = sLine + dVDOP.ToString("F3", Common.nfs.nfi) + cSep;
            break;
          case FIELD_GPS_PDOP:
            sLine = sLine + dPDOP.ToString("F3", Common.nfs.nfi) + cSep;
            break;
          case FIELD_GPS_GDOP:
            sLine = sLine + dGDOP.ToString("F3", Common.nfs.nfi) + cSep;
            break;
          case FIELD_GPS_HRMS:
            sLine = sLine + dXYRMS.ToString("F3", Common.nfs.nfi) + cSep;
            break;
          case FIELD_GPS_VRMS:
            sLine = sLine + dZRMS.ToString("F3", Common.nfs.nfi) + cSep;
            break;
          case FIELD_GPS_QUALITY:
            // A line from GPSQuality.txt replaces the delegate's description only for quality
            // values 0 to 5 that have a matching line. For example, with four lines loaded,
            // quality 4 keeps the delegate's text.
            if (m_sGPSQuality.Count > 0 && iQuality >= 0 && iQuality <= 5 && iQuality < m_sGPSQuality.Count)
            {
              sQualityDescription = (string)m_sGPSQuality[iQuality];
            }
            sLine = sLine + sQualityDescription + cSep;
            break;
          case FIELD_GPS_COVFACTORS:
            // The six covariance factors use six decimals, in the order XX, XY, XZ, YY, YZ, ZZ.
            sLine += dCovXX.ToString("F6", Common.nfs.nfi);
            AddSeparator(ref sLine, cSep, bPreview);
            sLine += dCovXY.ToString("F6", Common.nfs.nfi);
            AddSeparator(ref sLine, cSep, bPreview);
            sLine += dCovXZ.ToString("F6", Common.nfs.nfi);
            AddSeparator(ref sLine, cSep, bPreview);
            sLine += dCovYY.ToString("F6", Common.nfs.nfi);
            AddSeparator(ref sLine, cSep, bPreview);
            sLine += dCovYZ.ToString("F6", Common.nfs.nfi);
            AddSeparator(ref sLine, cSep, bPreview);
            sLine = sLine + dCovZZ.ToString("F6", Common.nfs.nfi) + cSep;
            break;
          case FIELD_GPS_DISTFROMBASE:
            // The distance from the base needs valid planar coordinates for both base and rover
            // (bits 2 and 4), and is a 2D distance with distDec decimals.
            if ((iState & 2) == 2 && (iState & 4) == 4)
            {
              sLine = sLine + Maths.DistanceToString(Maths.Distance2D(posBase, posRover), distanceUnit, distDec, false) + cSep;
            }
            else
            {
              sLine = sLine + cSep;
            }
            break;
          case FIELD_GPS_BASELINE:
            if (posBaseLLH.ValidPosition() && posRoverLLH.ValidPosition())
            {
              // The baseline is the rover ECEF minus the base ECEF, both derived from lat/long,
              // written with three decimals.
              ECEFData = MathsTopo.LLH2ECEF(posBaseLLH);
              dECEF = MathsTopo.LLH2ECEF(posRoverLLH);
              sLine += (dECEF.X - ECEFData.X).ToString("F3", Common.nfs.nfi);
              AddSeparator(ref sLine, cSep, bPreview);
              sLine += (dECEF.Y - ECEFData.Y).ToString("F3", Common.nfs.nfi);
              AddSeparator(ref sLine, cSep, bPreview);
              sLine = sLine + (dECEF.Z - ECEFData.Z).ToString("F3", Common.nfs.nfi) + cSep;
            }
            else
            {
              if (!bPreview && bHeader)
              {
                sLine = sLine + cSep + cSep + cSep;
              }
              else
              { 
                sLine += cSep;
              }
            }
            break;
          case FIELD_GPS_UTC_BEGINDATE:
            sLine = sLine + Common.DateToStringLong(dtaUTCStart) + cSep;
            break;
          case FIELD_GPS_UTC_BEGINTIME:
            sLine = sLine + Common.TimeToStringLong(dtaUTCStart) + cSep;
            break;
          case FIELD_GPS_UTC_ENDDATE:
            sLine = sLine + Common.DateToStringLong(dtaUTCEnd) + cSep;
            break;
          case FIELD_GPS_UTC_ENDTIME:
            sLine = sLine + Common.TimeToStringLong(dtaUTCEnd) + cSep;
            break;
          case FIELD_GPS_GPS:
            sLine = sLine + iGPS.ToString() + cSep;
            break;
          case FIELD_GPS_GLN:
            sLine = sLine + iGLN.ToString() + cSep;
            break;
          case FIELD_GPS_SBAS:
            sLine = sLine + iSBS.ToString() + cSep;
            break;
          case FIELD_GPS_BEIDOU:
            sLine = sLine + iBDU.ToString() + cSep;
            break;
          case FIELD_GPS_GALILEO:
            sLine = sLine + iGAL.ToString() + cSep;
            break;
          case FIELD_GPS_UTC_BEGINDATE_LOCAL:
            sLine = sLine + Common.DateToStringLong(dtaUTCStart.ToLocalTime()) + cSep;
            break;
          case FIELD_GPS_UTC_BEGINTIME_LOCAL:
            sLine = sLine + Common.TimeToStringLong(dtaUTCStart.ToLocalTime()) + cSep;
            break;
          case FIELD_GPS_UTC_ENDDATE_LOCAL:
            sLine = sLine + Common.DateToStringLong(dtaUTCEnd.ToLocalTime()) + cSep;
            break;
          case FIELD_GPS_UTC_ENDTIME_LOCAL:
            sLine = sLine + Common.TimeToStringLong(dtaUTCEnd.ToLocalTime()) + cSep;
            break;
          case FIELD_GPS_NSECONDS:
            // The whole number of seconds between start and end. For example, start 10:00:00 and
            // end 10:02:30 give "150".
            TimeSpan sec = dtaUTCEnd - dtaUTCStart;
            sLine = sLine + sec.TotalSeconds.ToString("F0") + cSep;
            break;
          case FIELD_GPS_GISDATA:
            // GIS pieces behave as in the point export: one column per non-empty '|' piece, or one
            // empty column when there is no GIS text.
            if (!String.IsNullOrEmpty(sPointGIS))
            {
              string[] sGISFields = sPointGIS.Split('|');
              for (int p = 0; p < sGISFields.Length; p++)
              {
                if (sGISFields[p].Length > 0)
                {
                  sLine += sGISFields[p];
                  AddSeparator(ref sLine, cSep, bPreview);
                }
              }
            }
            else
            { 
              sLine += cSep;
            }
            break;
          case FIELD_GPS_XRMS:
            sLine = sLine + fXRMS.ToString("F3", Common.nfs.nfi) + cSep;
            break;
          case FIELD_GPS_YRMS:
            sLine = sLine + fYRMS.ToString("F3", Common.nfs.nfi) + cSep;
            break;
        }
      }
      if (cSep == (char)167)
      {
        sLine = sLine.Replace("§", "  ");
      }
      return sLine;
    }

    /// <summary>
    /// Returns only the point ID from the extra-data delegate for measure iMeas. The rover state,
    /// name and antenna strings are fetched and discarded.
    /// </summary>
    private uint GetPointIDByMeasure(TExternal_ExportGetMeasBookGPSExtraData pExternal_ExportGetMeasBookGPSExtraData, int iMeas)
    {
      uint idPoint;
      int iRvrState;
      String sRvrName,
        sHrzAnt,
        sVrtAnt;
      pExternal_ExportGetMeasBookGPSExtraData(iMeas, out idPoint, out iRvrState, out sRvrName, out sHrzAnt, out sVrtAnt);
      return idPoint;
    }


    /// <summary>
    /// Long labels for monitoring point fields. They match the point labels and add the session and
    /// delta entries.
    /// </summary>
    public string MonitoringPointFieldName(int iField)
    {
      switch (iField)
      {
        case FIELD_IGNORE:
          return strList[0];
        case FIELD_MONITOR_POINT_NAME:
          return strList[1];
        case FIELD_MONITOR_POINT_EAST:
          return strList[2] + " (" + m_sHeaderX + ")";
        case FIELD_MONITOR_POINT_NORTH:
          return strList[3] + " (" + m_sHeaderY + ")";
        case FIELD_MONITOR_POINT_ELEV:
          return strList[4] + " (" + m_sHeaderZ + ")";
        case FIELD_MONITOR_POINT_CODE:
          return strList[5];
        case FIELD_MONITOR_POINT_DESC:
          return strList[6];
        case FIELD_MONITOR_POINT_LAT:
          return strList[7];
        case FIELD_MONITOR_POINT_LONG:
          return strList[8];
        case FIELD_MONITOR_POINT_HEIGHT:
          return strList[9];
        case FIELD_MONITOR_POINT_ECEF_X:
          return strList[20];
        case FIELD_MONITOR_POINT_ECEF_Y:
          return strList[21];
        case FIELD_MONITOR_POINT_ECEF_Z:
          return strList[22];
        case FIELD_MONITOR_POINT_GISDATA:
          return strList[93];
        case FIELD_MONITOR_POINT_SESSION:
          return strList[94];
        case FIELD_MONITOR_POINT_SESSIONDATE:
          return strList[95];
        case FIELD_MONITOR_POINT_SESSIONTIME:
          return strList[96];
        case FIELD_MONITOR_POINT_SESSIONTIMESPENT:
          return strList[97];
        case FIELD_MONITOR_POINT_DELTA_ENZ:
          return strList[98] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ;
        default:
          return "";
      }
    }

    /// <summary>
    /// Short headers, widths and alignment for monitoring point fields. Session values are
    /// left-aligned.
    /// </summary>
    public void MonitoringPointFieldData(int iField, out string sHeader, out int iWidth, out bool bLeftAlign)
    {
      switch (iField)
      {
        case FIELD_MONITOR_POINT_NAME:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[10];
          break;
        case FIELD_MONITOR_POINT_EAST:
          bLeftAlign = false;
          iWidth = 180;
          sHeader = strList[11] + "/" + m_sHeaderX;
          break;
        case FIELD_MONITOR_POINT_NORTH:
          bLeftAlign = false;
          iWidth = 180;
          sHeader = strList[12] + "/" + m_sHeaderY;
          break;
        case FIELD_MONITOR_POINT_ELEV:
          bLeftAlign = false;
          iWidth = 120;
          sHeader = strList[13] + "/" + m_sHeaderZ;
          break;
        case FIELD_MONITOR_POINT_CODE:
          bLeftAlign = true;
          iWidth = 180;
          sHeader = strList[14];
          break;
        case FIELD_MONITOR_POINT_DESC:
          bLeftAlign = true;
          iWidth = 280;
          sHeader = strList[15];
          break;
        case FIELD_MONITOR_POINT_LAT:
          bLeftAlign = false;
          iWidth = 180;
          sHeader = strList[16];
          break;
        case FIELD_MONITOR_POINT_LONG:
          bLeftAlign = false;
          iWidth = 180;
          sHeader = strList[17];
          break;
        case FIELD_MONITOR_POINT_HEIGHT:
          bLeftAlign = false;
          iWidth = 100;
          sHeader = strList[18];
          break;
        case FIELD_MONITOR_POINT_ECEF_X:
          bLeftAlign = false;
          iWidth = 180;
          sHeader = strList[FIELD_GPS_BASELINE];
          break;
        case FIELD_MONITOR_POINT_ECEF_Y:
          bLeftAlign = false;
          iWidth = 160;
          sHeader = strList[FIELD_GPS_UTC_BEGINDATE];
          break;
        case FIELD_MONITOR_POINT_ECEF_Z:
          bLeftAlign = false;
          iWidth = 180;
          sHeader = strList[25];
          break;
        case FIELD_MONITOR_POINT_GISDATA:
          bLeftAlign = true;
          iWidth = 280;
          sHeader = strList[93];
          break;
        case FIELD_MONITOR_POINT_SESSION:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[94];
          break;
        case FIELD_MONITOR_POINT_SESSIONDATE:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[95];
          break;
        case FIELD_MONITOR_POINT_SESSIONTIME:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[96];
          break;
        case FIELD_MONITOR_POINT_SESSIONTIMESPENT:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[97];
          break;
        case FIELD_MONITOR_POINT_DELTA_ENZ:
          bLeftAlign = true;
          iWidth = 250;
          sHeader = strList[98] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ;
          break;
        default:
          bLeftAlign = true;
          iWidth = 0;
          sHeader = "";
          break;
      }
    }


    /// <summary>
    /// Formats one monitoring row for a point and one session record. sessionData controls whether
    /// delta values are written, and XYZData chooses both whether coordinates appear and the order
    /// of the delta pair.
    /// </summary>
    public string FillStringMonitoringPointSessionData(string pointName, string pointCode, string pointDesc, XYZPoint PointPosition, GPSPosition PointGPSPosition, string GISData, bool XYZData, bool GPSData, int sessionID, DateTime sessionDate, Boolean sessionData, TimeSpan sessionTimeSpent, double deltaX, double deltaY, double deltaZ, DistanceUnits DistanceUnit, AngleType angleType, int coordDec, int elevDec, int latLongDec, Char cSep, ArrayList lstFields, Boolean bPreview)
    {
      string sLine = "";
      int iField;
      TGPSPositionECEF  ECEFData;
      if (GPSData)
      {
        ECEFData = MathsTopo.LLH2ECEF(PointGPSPosition);
      }
      else
      {
        ECEFData.X = 0;
        ECEFData.Y = 0;
        ECEFData.Z = 0;
      }
      for (int i = 0; i < lstFields.Count; i++)
      {
        iField = (int)lstFields[i];
        switch (iField)
        {
          case FIELD_IGNORE:
            break;
          case FIELD_MONITOR_POINT_NAME:
            sLine = sLine + pointName + cSep;
            break;
          case FIELD_MONITOR_POINT_SESSION:
            // The session ID is written as a plain integer.
            sLine = sLine + sessionID.ToString() + cSep;
            break;
          case FIELD_MONITOR_POINT_EAST:
            if (XYZData)
            {
              // The coordinates here are written without CheckInvertSignCoords, unlike the point
              // export.
              sLine = sLine + Maths.DistanceToString(PointPosition.X, DistanceUnit, coordDec, false) + cSep;
            }
            else
            {
              sLine = sLine + cSep;
            }
            break;
          case FIELD_MONITOR_POINT_NORTH:
            if (XYZData)
            {
              sLine = sLine + Maths.DistanceToString(PointPosition.Y, DistanceUnit, coordDec, false) + cSep;
            }
            else
            {
              sLine = sLine + cSep;
            }
            break;
          case FIELD_MONITOR_POINT_ELEV:
            if (XYZData && PointPosition.Z.IsValue)
            {
              sLine = sLine + Maths.DistanceToString(PointPosition.Z.Value, DistanceUnit, elevDec, false) + cSep;
            }
            else
            {
              sLine = sLine + cSep;
            }
            break;
          case FIELD_MONITOR_POINT_CODE:
            sLine = sLine + pointCode + cSep;
            break;
          case FIELD_MONITOR_POINT_DESC:
            sLine = sLine + pointDesc + cSep;
            break;
          case FIELD_MONITOR_POINT_LAT:
            if (GPSData)
            {
              sLine = sLine + Maths.LatLongToString(PointGPSPosition.Latitude, this.LatLongFormat, latLongDec, true, false) + cSep;
            }
            else
            {
              sLine = sLine + cSep;
            }
            break;
          case FIELD_MONITOR_POINT_LONG:
            if (GPSData)
            {
              sLine = sLine + Maths.LatLongToString(PointGPSPosition.Longitude, this.LatLongFormat, latLongDec, false, false) + cSep;
            }
            else
            {
              sLine = sLine + cSep;
            }
            break;
          case FIELD_MONITOR_POINT_HEIGHT:
            if (GPSData)
            {
              sLine = sLine + Maths.DistanceToString(PointGPSPosition.Height, DistanceUnit, elevDec, false) + cSep;
            }
            else
            {
              sLine = sLine + cSep;
            }
            break;
          case FIELD_MONITOR_POINT_ECEF_X:
            sLine = sLine + ECEFData.X.ToString("F6", Common.nfs.nfi) + cSep;
            break;
          case FIELD_MONITOR_POINT_ECEF_Y:
            sLine = sLine + ECEFData.Y.ToString("F6", Common.nfs.nfi) + cSep;
            break;
          case FIELD_MONITOR_POINT_ECEF_Z:
            sLine = sLine + ECEFData.Z.ToString("F6", Common.nfs.nfi) + cSep;
            break;
          case FIELD_MONITOR_POINT_GISDATA:
            string[] sGISFields = GISData.Split('|');
            for (int p = 0; p < sGISFields.Length; p++)
            {
              if (sGISFields[p].Length > 0)
              {
                sLine += sGISFields[p];
                AddSeparator(ref sLine, cSep, bPreview);
              }
            }
            break;
          case FIELD_MONITOR_POINT_SESSIONDATE:
            sLine = sLine + Common.DateToStringLong(sessionDate.ToLocalTime()) + cSep;
            break;
          case FIELD_MONITOR_POINT_SESSIONTIME:
            sLine = sLine + Common.TimeToStringLong(sessionDate.ToLocalTime()) + cSep;
            break;
          case FIELD_MONITOR_POINT_SESSIONTIMESPENT:
            // The time spent is written as days:hours:minutes:seconds, each padded to two digits.
            // For example, 1 day 2 h 3 min 4 s gives "01:02:03:04".
            sLine = sLine + sessionTimeSpent.Days.ToString().PadLeft(2, '0') + ":" + 
                            sessionTimeSpent.Hours.ToString().PadLeft(2, '0') + ":" + 
                            sessionTimeSpent.Minutes.ToString().PadLeft(2, '0') + ":" + 
                            sessionTimeSpent.Seconds.ToString().PadLeft(2, '0') + cSep;
            break;
          case FIELD_MONITOR_POINT_DELTA_ENZ:
            // Without session data, three empty columns keep the delta block aligned.
            if (sessionData)
            {
              // With XYZ data the delta is written as X then Y. Otherwise the pair is swapped, and
              // the elevation delta always comes last.
              if (XYZData)
              {
                sLine += Maths.DistanceToString(deltaX, DistanceUnit, coordDec, false);
                AddSeparator(ref sLine, cSep, bPreview);
                sLine += Maths.DistanceToString(deltaY, DistanceUnit, coordDec, false);
                AddSeparator(ref sLine, cSep, bPreview);
              }
              else
              {
                sLine += Maths.DistanceToString(deltaY, DistanceUnit, coordDec, false);
                AddSeparator(ref sLine, cSep, bPreview);
                sLine += Maths.DistanceToString(deltaX, DistanceUnit, coordDec, false);
                AddSeparator(ref sLine, cSep, bPreview);
              }
              sLine = sLine + Maths.DistanceToString(deltaZ, DistanceUnit, elevDec, false) + cSep;
            }
            else
            {
              sLine = sLine + cSep + cSep + cSep;
            }
            break;
        }
      }
      if (cSep == (char)167)
      {
        sLine = sLine.Replace("§", "  ");
      }
      return sLine;
    }


    /// <summary>
    /// Builds the monitoring point header from the short labels, each followed by cSep. The
    /// DELTA_ENZ field gets one combined label with all three suffixes.
    /// </summary>
    public string FillStringHeaderMonitoringPointData(Char cSep, ArrayList lstFields)
    {
      string sLine = "";
      int iField;
      for (int i = 0; i < lstFields.Count; i++)
      {
        iField = (int)lstFields[i];
        switch (iField)
        {
          case FIELD_IGNORE:
            break;
          case FIELD_MONITOR_POINT_NAME:
            sLine = sLine + strList[10] + cSep;
            break;
          case FIELD_MONITOR_POINT_EAST:
            sLine = sLine + strList[11] + "/" + m_sHeaderX + cSep;
            break;
          case FIELD_MONITOR_POINT_NORTH:
            sLine = sLine + strList[12] + "/" + m_sHeaderY + cSep;
            break;
          case FIELD_MONITOR_POINT_ELEV:
            sLine = sLine + strList[13] + "/" + m_sHeaderZ + cSep;
            break;
          case FIELD_MONITOR_POINT_CODE:
            sLine = sLine + strList[14] + cSep;
            break;
          case FIELD_MONITOR_POINT_DESC:
            sLine = sLine + strList[15] + cSep;
            break;
          case FIELD_MONITOR_POINT_LAT:
            sLine = sLine + strList[16] + cSep;
            break;
          case FIELD_MONITOR_POINT_LONG:
            sLine = sLine + strList[17] + cSep;
            break;
          case FIELD_MONITOR_POINT_HEIGHT:
            sLine = sLine + strList[18] + cSep;
            break;
          case FIELD_MONITOR_POINT_ECEF_X:
            sLine = sLine + strList[FIELD_GPS_BASELINE] + cSep;
            break;
          case FIELD_MONITOR_POINT_ECEF_Y:
            sLine = sLine + strList[FIELD_GPS_UTC_BEGINDATE] + cSep;
            break;
          case FIELD_MONITOR_POINT_ECEF_Z:
            sLine = sLine + strList[25] + cSep;
            break;
          case FIELD_MONITOR_POINT_GISDATA:
            sLine = sLine + strList[93] + cSep;
            break;
          case FIELD_MONITOR_POINT_SESSION:
            sLine = sLine + strList[94] + cSep;
            break;
          case FIELD_MONITOR_POINT_SESSIONDATE:
            sLine = sLine + strList[95] + cSep;
            break;
          case FIELD_MONITOR_POINT_SESSIONTIME:
            sLine = sLine + strList[96] + cSep;
            break;
          case FIELD_MONITOR_POINT_SESSIONTIMESPENT:
            sLine = sLine + strList[97] + cSep;
            break;
          case FIELD_MONITOR_POINT_DELTA_ENZ:
            sLine = sLine + strList[98] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ + cSep;
            break;
        }
      }
      if (cSep == (char)167)
      {
        sLine = sLine.Replace("§", "  ");
      }
      return sLine;
    }

    //
    public void ExportMonitoring_PointsSessions(TExternal_PointCount pointCountProc, TExternal_ExportPoint exportPointProc, TExternal_PointType exportPointTypeProc, TExternal_MeasBookCount measCountProc, TExternal_MeasBookType measTypeProc, TExternal_ExportMeasBookMonitorTPSSession exportMeasProc, string sFile, DistanceUnits distanceUnit, AngleType angleType, int coordDec, int elevDec, int latLongDec, Char cSep, Boolean bHeaderRow, ArrayList lstFields, out int iExported, int session=-1)
    {
      // ExportMonitoring_PointsSessions writes one row per surveyed, non-base point and per
      // matching monitoring record, grouped by point. Points go from the last index down, and for
      // each point the whole measure book is scanned again. The work therefore grows with the
      // number of points times the number of measures.
      iExported = 0;
      // All six delegates are required. If any is null, nothing is written.
      if (pointCountProc != null && exportPointProc != null && exportPointTypeProc != null && measCountProc != null && measTypeProc != null && exportMeasProc!=null)
      {
        string sLine;
        //
        StreamWriter writer = null;
        try
        {
          // Write file
          writer = new StreamWriter(sFile);
          //
          string sName     = "";
          string sCode     = "";
          string sDesc     = "";
          XYZPoint  position = new XYZPoint();
          GPSPosition gpsPosition = new GPSPosition();
          bool validXYZ = false;
          bool validGPS = false;
          bool validBasePoint = false;
          bool bValidCollaborativePoint = false;
          //
          string sGISData = "";
          int    iStatusMask = -1;
          uint   uiPointID = 0;
          Boolean bSurveyed = false;
          DateTime dta;
          int session2 = 0;
          uint pointid2 = 0;
          DateTime timePointMeas = DateTime.Now;
          XYZPoint placedPosition = new XYZPoint();
          bool bMaterialised = false;
          bool bValidPlacedPositionXYZ, bValidPlacedPositionGPS;
          //
          int iTotPoints = pointCountProc(false);
          int iPoint = 0;
          //
          // Write header
          if (bHeaderRow)
          {
            sLine = FillStringHeaderMonitoringPointData(cSep, lstFields);
            writer.Write(sLine + Common.CR);
          }
          // Others
          int iMesType, iType;
          uint uiData;
          double deltaX, deltaY, deltaZ;
          Boolean bFirst = true;
          DateTime timeSessionStart=DateTime.Now;
	        //
          // Calcola il numero di punti da esportare
          int iTotMeas = measCountProc();
          //
          for (int i = iTotPoints - 1; i >= 0; i--)
          {
            iPoint++;
            // UpdateProgressBar
            if (i % 10 == 0  && OnSetProgressBar != null)
            {
              OnSetProgressBar((int)(((double)(iPoint * 100) / iTotPoints)));
            }
            //
            exportPointTypeProc(false, i, out iStatusMask, out uiPointID, out bSurveyed, out dta);
            // Points without the surveyed flag are skipped before their data is fetched.
            if (bSurveyed)
            {
              exportPointProc(i, out sName, out sCode, out sDesc, out position, out gpsPosition, out validXYZ, out validGPS, out sGISData, out validBasePoint, out bValidCollaborativePoint);
              if (!validBasePoint)
              {
                // The measure book is scanned from the last record down for every point.
                for (int j = iTotMeas - 1; j >= 0; j--)
                {
                  measTypeProc(j, out iMesType, out iType, out uiData);
                  if (iMesType == FLAGS_MEASURE_MONITOR)
                  {
                    exportMeasProc(j, out session2, out timePointMeas, out bMaterialised, out pointid2, out placedPosition, out bValidPlacedPositionXYZ, out bValidPlacedPositionGPS);
                    // Only records with a session at or above the requested one are used. The
                    // default of -1 accepts every session.
                    if (session2 >= session)
                    {
                      if (pointid2 == uiPointID)
                      {
                        // The reference time is taken once, from the first matching record of the
                        // whole export, so every later row's time spent is measured from that
                        // moment, across all points.
                        if (bFirst)
                        {
                          timeSessionStart = timePointMeas;
                          bFirst = false;
                        }
                        // X and Y deltas are placed minus stored, while Z is stored minus placed.
                        // For example, stored Z 10.00 and placed Z 9.98 give a Z delta of +0.02.
                        deltaX = placedPosition.X - position.X;
                        deltaY = placedPosition.Y - position.Y;
                        deltaZ = position.Z.Value - placedPosition.Z.Value;
                        // The placed position is formatted as the point's coordinates, and the
                        // materialised flag is passed as sessionData, which decides whether deltas
                        // are written.
                        sLine = FillStringMonitoringPointSessionData(sName, sCode, sDesc, placedPosition, gpsPosition, sGISData, validXYZ, validGPS, session2, timePointMeas, bMaterialised, timePointMeas.Subtract(timeSessionStart), deltaX, deltaY, deltaZ, distanceUnit, angleType, coordDec, elevDec, latLongDec, cSep, lstFields, false);
                        writer.Write(sLine + Common.CR);
                        iExported++;
                      }
                    }
                  }
                }
              }
            }
          }
        }
        catch (System.Exception ex)
        {
          Toast.MakeText(m_context, "ImpExpASCII - ExportPoints" + Common.CRCR + ex.Message, ToastLength.Long).Show();
        }
        finally
        {
          // UpdateProgressBar
          if (OnSetProgressBar != null)
          {
            OnSetProgressBar(100);
          }
          if (writer != null) 
            writer.Close();
        }
      }
    }
    //
    public void ExportMonitoring_SessionsPoints(TExternal_PointCount pointCountProc, TExternal_ExportPoint exportPointProc, TExternal_PointType exportPointTypeProc, TExternal_FindPointByID exportFindPointByIDProc, TExternal_MeasBookCount measCountProc, TExternal_MeasBookType measTypeProc, TExternal_ExportMeasBookMonitorTPSSession exportMeasProc, string sFile, DistanceUnits distanceUnit, AngleType angleType, int coordDec, int elevDec, int latLongDec, Char cSep, Boolean bHeaderRow, ArrayList lstFields, out int iExported, int session=-1)
    {
      // ExportMonitoring_SessionsPoints walks the measure book from the last record down and
      // writes a row for each monitoring record whose point is surveyed, matches the record's
      // point ID and is not a base. The rows therefore follow measure order rather than point
      // order.
      iExported = 0;
      if (pointCountProc != null && exportPointProc != null && exportPointTypeProc != null && exportFindPointByIDProc != null && measCountProc != null && measTypeProc != null && exportMeasProc != null)
      {
        string sLine;
        //
        StreamWriter writer = null;
        try
        {
          // Write file
          writer = new StreamWriter(sFile);
          //
          string sName     = "";
          string sCode     = "";
          string sDesc     = "";
          XYZPoint  position = new XYZPoint();
          GPSPosition gpsPosition = new GPSPosition();
          bool validXYZ = false;
          bool validGPS = false;
          bool validBasePoint = false;
          bool bValidCollaborativePoint = false;
          //
          string sGISData = "";
          int    iStatusMask = -1;
          uint   uiPointID = 0;
          Boolean bSurveyed = false;
          int session2 = 0;
          uint pointid2 = 0;
          DateTime timePointMeas = DateTime.Now;
          XYZPoint placedPosition = new XYZPoint();
          bool bMaterialised = false;
          bool bValidPlacedPositionXYZ, bValidPlacedPositionGPS;
          //
          pointCountProc(false);
          int iPoint = 0;
          //
          // Write header
          if (bHeaderRow)
          {
            sLine = FillStringHeaderMonitoringPointData(cSep, lstFields);
            writer.Write(sLine + Common.CR);
          }
          // Others
          int iMeasType, iType;
          uint uiData;
          double deltaX, deltaY, deltaZ;
          Boolean bFirst = true;
          DateTime timeSessionStart=DateTime.Now;
          DateTime dta;
          //
          // Calcola il numero di letture d'osservazione TPS da esportare
          int iTotMeas = measCountProc();
          //
          int pointIndex;
          for (int i = iTotMeas - 1; i >= 0; i--)
          {
            iPoint++;
            // UpdateProgressBar
            if (i % 10 == 0  && OnSetProgressBar != null)
            {
              OnSetProgressBar((int)(((double)(iPoint * 100) / iTotMeas)));
            }
            measTypeProc(i, out iMeasType, out iType, out uiData);
            if (iMeasType == FLAGS_MEASURE_MONITOR)
            {
              exportMeasProc(i, out session2, out timePointMeas, out bMaterialised, out pointid2, out placedPosition, out bValidPlacedPositionXYZ, out bValidPlacedPositionGPS);
              // Find index point by id
              pointIndex = exportFindPointByIDProc(pointid2, false);
              // The point type is read at the index found for the record's point ID, and the ID it
              // reports is compared with the record's ID to confirm the lookup.
              exportPointTypeProc(false, pointIndex, out iStatusMask, out uiPointID, out bSurveyed, out dta);
              // Surveyed flag, session threshold and ID match must all hold before the point data
              // is fetched.
              if (bSurveyed
                && session2 >= session
                && pointid2 == uiPointID)
              {
                if (bFirst)
                {
                  timeSessionStart = timePointMeas;
                  bFirst = false;
                }
                // The reference time is set before the base-point check, so the first matching
                // record fixes it even if its point turns out to be a base.
                exportPointProc(pointIndex, out sName, out sCode, out sDesc, out position, out gpsPosition, out validXYZ, out validGPS, out sGISData, out validBasePoint, out bValidCollaborativePoint);
                if (!validBasePoint)
                {
                  deltaX = placedPosition.X - position.X;
                  deltaY = placedPosition.Y - position.Y;
                  deltaZ = position.Z.Value - placedPosition.Z.Value;
                  sLine = FillStringMonitoringPointSessionData(sName, sCode, sDesc, placedPosition, gpsPosition, sGISData, validXYZ, validGPS, session2, timePointMeas, bMaterialised, timePointMeas.Subtract(timeSessionStart), deltaX, deltaY, deltaZ, distanceUnit, angleType, coordDec, elevDec, latLongDec, cSep, lstFields, false);
                  writer.Write(sLine + Common.CR);
                  iExported++;
                }
              }
            }
          }
        }
        catch (System.Exception ex)
        {
          Toast.MakeText(m_context, "ImpExpASCII - ExportPoints" + Common.CRCR + ex.Message, ToastLength.Long).Show();
        }
        finally
        {
          // UpdateProgressBar
          if (OnSetProgressBar != null)
          {
            OnSetProgressBar(100);
          }
          if (writer != null) 
            writer.Close();
        }
      }
    }

    #region Monitoring measures T

    /// <summary>
    /// Maps character 167 to two spaces and any other separator to a one-character string, the same
    /// substitution the formatters apply with Replace.
    /// </summary>
    private string ReplaceSeparatorChar(Char cSep)
    {
      switch (cSep)
      {
        case (char)167:
          // Carattere 167 - tabulato
          return "  ";
        default:
          return "" + cSep;
      }
    }


    /// <summary>
    /// Long labels for monitoring TPS fields. The station and point ENZ labels here carry no header
    /// suffixes, unlike the column headers.
    /// </summary>
    public string MonitoringMeasureTPSFieldName(int iField)
    {
      switch (iField)
      {
        case FIELD_IGNORE:
          return strList[19];
        case FIELD_TPS_STATION:
          return strList[FIELD_GPS_UTC_ENDDATE];
        case FIELD_TPS_POINT:
          return strList[FIELD_GPS_UTC_ENDTIME];
        case FIELD_TPS_HA:
          return strList[FIELD_GPS_UTC_BEGINDATE_LOCAL];
        case FIELD_TPS_VA:
          return strList[FIELD_GPS_UTC_BEGINTIME_LOCAL];
        case FIELD_TPS_SD:
          return strList[FIELD_GPS_UTC_ENDDATE_LOCAL];
        case FIELD_TPS_IH:
          return strList[FIELD_GPS_UTC_ENDTIME_LOCAL];
        case FIELD_TPS_TH:
          return strList[FIELD_GPS_NSECONDS];
        case FIELD_TPS_CODE:
          return strList[FIELD_GPS_XRMS];
        case FIELD_TPS_DESC:
          return strList[FIELD_GPS_YRMS];
        case FIELD_TPS_PRISMK:
          return strList[72];
        case FIELD_TPS_STATION_ENZ:
          return strList[84];
        case FIELD_TPS_POINT_ENZ:
          return strList[85];
        case FIELD_MONITOR_TPS_HAF1:
          return strList[101];
        case FIELD_MONITOR_TPS_VAF1:
          return strList[102];
        case FIELD_MONITOR_TPS_SDF1:
          return strList[103];
        case FIELD_MONITOR_TPS_HAF2:
          return strList[104];
        case FIELD_MONITOR_TPS_VAF2:
          return strList[105];
        case FIELD_MONITOR_TPS_SDF2:
          return strList[106];
        case FIELD_MONITOR_TPS_DATE:
          return strList[113];
        case FIELD_MONITOR_TPS_TIME:
          return strList[114];
        case FIELD_MONITOR_TPS_SESSIONID:
          return strList[94];
        case FIELD_MONITOR_TPS_DELTA_ENZ:
          return strList[98] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ;
        //
        default:
          return "";
      }
    }

    //
    public void MonitoringMeasureTPSFieldData(int iField, out string sHeader, out int iWidth, out bool bLeftAlign)
    {
      // Short headers, widths and alignment for monitoring TPS fields, using the short
      // face-one/face-two labels from slots 107 to 112.
      switch (iField)
      {
        case FIELD_TPS_STATION:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[FIELD_GPS_UTC_ENDDATE];
          break;
        case FIELD_TPS_POINT:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[FIELD_GPS_UTC_ENDTIME];
          break;
        case FIELD_TPS_HA:
          bLeftAlign = false;
          iWidth = 160;
          sHeader = strList[FIELD_GPS_GISDATA];
          break;
        case FIELD_TPS_VA:
          bLeftAlign = false;
          iWidth = 160;
          sHeader = strList[FIELD_GPS_TILT];
          break;
        case FIELD_TPS_SD:
          bLeftAlign = false;
          iWidth = 160;
          sHeader = strList[FIELD_GPS_GALILEO];
          break;
        case FIELD_TPS_IH:
          bLeftAlign = false;
          iWidth = 140;
          sHeader = strList[42];
          break;
        case FIELD_TPS_TH:
          bLeftAlign = false;
          iWidth = 140;
          sHeader = strList[43];
          break;
        case FIELD_TPS_CODE:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[FIELD_GPS_XRMS];
          break;
        case FIELD_TPS_DESC:
          bLeftAlign = true;
          iWidth = 220;
          sHeader = strList[FIELD_GPS_YRMS];
          break;
        case FIELD_TPS_PRISMK:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[72];
          break;
        case FIELD_TPS_STATION_ENZ:
          bLeftAlign = true;
          iWidth = 250;
          sHeader = strList[84] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ;
          break;
        case FIELD_TPS_POINT_ENZ:
          bLeftAlign = true;
          iWidth = 250;
          sHeader = strList[85] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ;
          break;
        case FIELD_MONITOR_TPS_DATE:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[113];
          break;
        case FIELD_MONITOR_TPS_TIME:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[114];
          break;
        case FIELD_MONITOR_TPS_HAF1:
          bLeftAlign = false;
          iWidth = 180;
          sHeader = strList[107];
          break;
        case FIELD_MONITOR_TPS_VAF1:
          bLeftAlign = false;
          iWidth = 180;
          sHeader = strList[108];
          break;
        case FIELD_MONITOR_TPS_SDF1:
          bLeftAlign = false;
          iWidth = 180;
          sHeader = strList[109];
          break;
        case FIELD_MONITOR_TPS_HAF2:
          bLeftAlign = false;
          iWidth = 180;
          sHeader = strList[110];
          break;
        case FIELD_MONITOR_TPS_VAF2:
          bLeftAlign = false;
          iWidth = 180;
          sHeader = strList[111];
          break;
        case FIELD_MONITOR_TPS_SDF2:
          bLeftAlign = false;
          iWidth = 180;
          sHeader = strList[112];
          break;
        case FIELD_MONITOR_TPS_SESSIONID:
          bLeftAlign = true;
          iWidth = 160;
          sHeader = strList[94];
          break;
        case FIELD_MONITOR_TPS_DELTA_ENZ:
          bLeftAlign = true;
          iWidth = 250;
          sHeader = strList[98] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ;
          break;
        default:
          bLeftAlign = true;
          iWidth = 0;
          sHeader = "";
          break;
      }
    }

    //
    public string FillStringHeaderMonitoringMeasureTPSData(Char cSep, ArrayList lstFields)
    {
      // Builds the monitoring TPS header, each label followed by cSep. Each ENZ and delta field
      // gets one combined label.
      string sLine = "";
      int iField;
      for (int i = 0; i < lstFields.Count; i++)
      {
        iField = (int)lstFields[i];
        switch (iField)
        {
          case FIELD_TPS_STATION:
            sLine = sLine + strList[FIELD_GPS_UTC_ENDDATE] + cSep;
            break;
          case FIELD_TPS_POINT:
            sLine = sLine + strList[FIELD_GPS_UTC_ENDTIME] + cSep;
            break;
          case FIELD_TPS_HA:
            sLine = sLine + strList[FIELD_GPS_GISDATA] + cSep;
            break;
          case FIELD_TPS_VA:
            sLine = sLine + strList[FIELD_GPS_TILT] + cSep;
            break;
          case FIELD_TPS_SD:
            sLine = sLine + strList[FIELD_GPS_GALILEO] + cSep;
            break;
          case FIELD_TPS_IH:
            sLine = sLine + strList[42] + cSep;
            break;
          case FIELD_TPS_TH:
            sLine = sLine + strList[43] + cSep;
            break;
          case FIELD_TPS_CODE:
            sLine = sLine + strList[FIELD_GPS_XRMS] + cSep;
            break;
          case FIELD_TPS_DESC:
            sLine = sLine + strList[FIELD_GPS_YRMS] + cSep;
            break;
          case FIELD_TPS_PRISMK:
            sLine = sLine + strList[72] + cSep;
            break;
          case FIELD_TPS_STATION_ENZ:
            sLine = sLine + strList[84] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ + cSep;
            break;
          case FIELD_TPS_POINT_ENZ:
            sLine = sLine + strList[85] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ + cSep;
            break;
          case FIELD_MONITOR_TPS_DATE:
            sLine = sLine + strList[113] + cSep;
            break;
          case FIELD_MONITOR_TPS_TIME:
            sLine = sLine + strList[114] + cSep;
            break;
          case FIELD_MONITOR_TPS_HAF1:
            sLine = sLine + strList[107] + cSep;
            break;
          case FIELD_MONITOR_TPS_VAF1:
            sLine = sLine + strList[108] + cSep;
            break;
          case FIELD_MONITOR_TPS_SDF1:
            sLine = sLine + strList[109] + cSep;
            break;
          case FIELD_MONITOR_TPS_HAF2:
            sLine = sLine + strList[110] + cSep;
            break;
          case FIELD_MONITOR_TPS_VAF2:
            sLine = sLine + strList[111] + cSep;
            break;
          case FIELD_MONITOR_TPS_SDF2:
            sLine = sLine + strList[112] + cSep;
            break;
          case FIELD_MONITOR_TPS_SESSIONID:
            sLine = sLine + strList[94] + cSep;
            break;
          case FIELD_MONITOR_TPS_DELTA_ENZ:
            sLine = sLine + strList[98] + "/" + m_sHeaderX + m_sHeaderY + m_sHeaderZ + cSep;
            break;
        }
      }
      if (cSep == (char)167)
      {
        sLine = sLine.Replace("§", "  ");
      }
      return sLine;
    }

    //
    public string FillStringMonitoringMeasureTPSData(int iMeas, TExternal_FindPointByID exportFindPointByIDProc, TExternal_PointType exportPointTypeProc, TExternal_ExportMeasBookMonitorTPS exportMeasProc, DistanceUnits distanceUnit, bool bCoordOrderXY, AngleType angleType, AngleDirection angDir, int coordDec, int elevDec, int distDec, int angDec, Char cSep, ArrayList lstFields, Boolean bPreview)
    {
      // Formats one monitoring TPS measure, or returns "" when the row must be skipped. A row
      // needs a positive session ID, a point found by ID whose reported ID matches, and the
      // surveyed flag set. The caller drops empty results.
      string sLine = "";
      int iField;
      //
      uint iPointID;
      string sName, sCode, sStation, sDesc, sTargetType, sMeasureType, sAimMode;
      double dHA, dVA, dTH, dIH, dDist, dPrismK, dF1HA, dF1VA, dF1SD, dF2HA, dF2VA, dF2SD, deltaX, deltaY, deltaZ, dPPM;
      XDouble dstElev;
      int iSessionID;
      DateTime dtaMeas;
      bool bGPSDerivateHeight, bMaterialised;
      XYZPoint  PosStation;
      XYZPoint  PosPoint;
      short iType;
      DateTime dtaSession;
      //
      exportMeasProc(iMeas, out iPointID, out sName, out sCode, out sStation, out sDesc, out dHA, out dVA, out dstElev, out dTH, out dIH, out dDist, out dPrismK, out bGPSDerivateHeight, out bMaterialised, out dtaMeas, out PosStation, out PosPoint, out iType, out dF1HA, out dF1VA, out dF1SD, out dF2HA, out dF2VA, out dF2SD, out iSessionID, out deltaX, out deltaY, out deltaZ, out sTargetType, out sMeasureType, out sAimMode, out dPPM);
      // Measures without a positive session ID give an empty string.
      if (iSessionID > 0)
      {
        bool bFindPoint = false;
        // The point is looked up with the flag false first. If that fails, it is looked up with
        // the flag true, and bFindPoint records that the second lookup succeeded, so the type
        // delegate reads from the same set.
        int pointIndex = exportFindPointByIDProc(iPointID, false);
        if (pointIndex < 0)
        {
          pointIndex = exportFindPointByIDProc(iPointID, true);
          bFindPoint = pointIndex >= 0;
        }
        int state;
        uint pointID2;
        bool bSurveyed;
        exportPointTypeProc(bFindPoint, pointIndex, out state, out pointID2, out bSurveyed, out dtaSession);
        // The ID check guards against a failed lookup returning another point's data.
        if (iPointID == pointID2)
        {
          if (bSurveyed)
          {
            for (int i = 0; i < lstFields.Count; i++)
            {
              iField = (int)lstFields[i];
              switch (iField)
              {
                case FIELD_IGNORE:
                  break;
                case FIELD_MONITOR_TPS_DATE:
                  // The measure date and time are converted to local time here, while the plain
                  // TPS export writes dtaMeas unchanged.
                  sLine = sLine + Common.DateToStringLong(dtaMeas.ToLocalTime()) + cSep;
                  break;
                case FIELD_MONITOR_TPS_TIME:
                  sLine = sLine + Common.TimeToStringLong(dtaMeas.ToLocalTime()) + cSep;
                  break;
                case FIELD_MONITOR_TPS_SESSIONID:
                  sLine = sLine + iSessionID.ToString() + cSep;
                  break;
                case FIELD_TPS_STATION:
                  sLine = sLine + sStation + cSep;
                  break;
                case FIELD_TPS_POINT:
                  sLine = sLine + sName + cSep;
                  break;
                case FIELD_TPS_HA:
                  dHA = Maths.GradsToRadians(dHA);
                  dHA = Maths.AdjustAngle(Maths.RadToTopoRad(dHA), AngleType.atRadians);
                  sLine = sLine + Maths.AngleToString(dHA, angleType, angDir, angDec, false, false) + cSep;
                  break;
                case FIELD_TPS_VA:
                  dVA = Maths.GradsToRadians(dVA);
                  sLine = sLine + Maths.AngleToString(dVA, angleType, AngleDirection.adNorthClockwise, angDec, false, false) + cSep;
                  break;
                case FIELD_TPS_SD:
                  if (dstElev.IsValue)
                  {
                    sLine = sLine + Maths.DistanceToString(dstElev.Value, distanceUnit, coordDec, false) + cSep;
                  }
                  else
                  {
                    sLine += cSep;
                  }
                  break;
                case FIELD_TPS_IH:
                  sLine = sLine + Maths.DistanceToString(dIH, distanceUnit, elevDec, false) + cSep;
                  break;
                case FIELD_TPS_TH:
                  sLine = sLine + Maths.DistanceToString(dTH, distanceUnit, elevDec, false) + cSep;
                  break;
                case FIELD_TPS_CODE:
                  sLine = sLine + sCode + cSep;
                  break;
                case FIELD_TPS_DESC:
                  sLine = sLine + sDesc + cSep;
                  break;
                case FIELD_TPS_PRISMK:
                  sLine = sLine + dPrismK.ToString("F1", Common.nfs.nfi) + cSep;
                  break;
                case FIELD_TPS_STATION_ENZ:
                  if (bCoordOrderXY)
                  {
                    sLine += Maths.DistanceToString(CheckInvertSignCoords(PosStation.X), distanceUnit, coordDec, false);
                    AddSeparator(ref sLine, cSep, bPreview);
                    sLine += Maths.DistanceToString(CheckInvertSignCoords(PosStation.Y), distanceUnit, coordDec, false);
                    AddSeparator(ref sLine, cSep, bPreview);
                  }
                  else
                  {
                    sLine += Maths.DistanceToString(CheckInvertSignCoords(PosStation.Y), distanceUnit, coordDec, false);
                    AddSeparator(ref sLine, cSep, bPreview);
                    sLine += Maths.DistanceToString(CheckInvertSignCoords(PosStation.X), distanceUnit, coordDec, false);
                    AddSeparator(ref sLine, cSep, bPreview);
                  }
                  if (PosStation.Z.IsValue)
                  {
                    sLine = sLine + Maths.DistanceToString(PosStation.Z.Value, distanceUnit, elevDec, false) + cSep;
                  }
                  else
                  {
                    sLine += cSep;
                  }
                  break;
                case FIELD_TPS_POINT_ENZ:
                  if (bCoordOrderXY)
                  {
                    sLine += Maths.DistanceToString(CheckInvertSignCoords(PosPoint.X), distanceUnit, coordDec, false);
                    AddSeparator(ref sLine, cSep, bPreview);
                    sLine += Maths.DistanceToString(CheckInvertSignCoords(PosPoint.Y), distanceUnit, coordDec, false);
                    AddSeparator(ref sLine, cSep, bPreview);
                  }
                  else
                  {
                    sLine += Maths.DistanceToString(CheckInvertSignCoords(PosPoint.Y), distanceUnit, coordDec, false);
                    AddSeparator(ref sLine, cSep, bPreview);
                    sLine += Maths.DistanceToString(CheckInvertSignCoords(PosPoint.X), distanceUnit, coordDec, false);
                    AddSeparator(ref sLine, cSep, bPreview);
                  }
                  if (PosPoint.Z.IsValue)
                  {
                    sLine = sLine + Maths.DistanceToString(PosPoint.Z.Value, distanceUnit, elevDec, false) + cSep;
                  }
                  else
                  {
                    sLine += cSep;
                  }
                  break;
                case FIELD_MONITOR_TPS_HAF1:
                  // Face-one and face-two angles are converted from grads the same way as HA and
                  // VA. The vertical ones again use a fixed north-clockwise direction.
                  dF1HA = Maths.GradsToRadians(dF1HA);
                  dF1HA = Maths.AdjustAngle(Maths.RadToTopoRad(dF1HA), AngleType.atRadians);
                  sLine = sLine + Maths.AngleToString(dF1HA, angleType, angDir, angDec, false, false) + cSep;
                  break;
                case FIELD_MONITOR_TPS_VAF1:
                  dF1VA = Maths.GradsToRadians(dF1VA);
                  sLine = sLine + Maths.AngleToString(dF1VA, angleType, AngleDirection.adNorthClockwise, angDec, false, false) + cSep;
                  break;
                case FIELD_MONITOR_TPS_SDF1:
                  // Face slope distances are written with coordDec decimals and have no presence
                  // check.
                  sLine = sLine + Maths.DistanceToString(dF1SD, distanceUnit, coordDec, false) + cSep;
                  break;
                case FIELD_MONITOR_TPS_HAF2:
                  dF2HA = Maths.GradsToRadians(dF2HA);
                  dF2HA = Maths.AdjustAngle(Maths.RadToTopoRad(dF2HA), AngleType.atRadians);
                  sLine = sLine + Maths.AngleToString(dF2HA, angleType, angDir, angDec, false, false) + cSep;
                  break;
                case FIELD_MONITOR_TPS_VAF2:
                  dF2VA = Maths.GradsToRadians(dF2VA);
                  sLine = sLine + Maths.AngleToString(dF2VA, angleType, AngleDirection.adNorthClockwise, angDec, false, false) + cSep;
                  break;
                case FIELD_MONITOR_TPS_SDF2:
                  sLine = sLine + Maths.DistanceToString(dF2SD, distanceUnit, coordDec, false) + cSep;
                  break;
                case FIELD_MONITOR_TPS_DELTA_ENZ:
                  // The delta is always written in X, Y, Z order, regardless of bCoordOrderXY.
                  sLine = sLine + Maths.DistanceToString(deltaX, distanceUnit, coordDec, false);
                  AddSeparator(ref sLine, cSep, bPreview);
                  sLine = sLine + Maths.DistanceToString(deltaY, distanceUnit, coordDec, false);
                  AddSeparator(ref sLine, cSep, bPreview);
                  sLine = sLine + Maths.DistanceToString(deltaZ, distanceUnit, elevDec, false) + cSep;
                  break;
              }
            }
          }
        }
      }
      if (cSep == (char)167)
      {
        sLine = sLine.Replace("§", "  ");
      }
      return sLine;
    }

    //
    public void ExportMonitoringMeasuresTPS(TExternal_FindPointByID exportFindPointByIDProc, TExternal_PointType exportPointTypeProc, TExternal_MeasBookCount measCountProc, TExternal_MeasBookType measTypeProc, TExternal_ExportMeasBookMonitorTPS exportMeasProc, string sFile, bool bCoordXY, DistanceUnits distanceUnit, AngleType angleType, AngleDirection angDir, int coordDec, int elevDec, int distDec, int angDec, Char cSep, Boolean bHeaderRow, ArrayList lstFields, out int iExported)
    {
      // ExportMonitoringMeasuresTPS walks the measure book from the last record down and writes a
      // row for each point measure that FillStringMonitoringMeasureTPSData accepts. The writer is
      // opened before the try, so a failure to open the file throws to the caller.
      string sLine;
      StreamWriter writer = new StreamWriter(sFile);
      iExported = 0;
      try
      {
        // Calcola il numero di letture d'osservazione TPS da esportare
        int iTotMeas = measCountProc();
        // Write header
        if (bHeaderRow)
        {
          sLine = FillStringHeaderMonitoringMeasureTPSData(cSep, lstFields);
          writer.Write(sLine + Common.CR);
        }
        //
        int iMeasType, iType;
        uint uiData;
        int iProgress = 0;
        for (int i = iTotMeas - 1; i >= 0; i--)
        {
          iProgress++;
          // UpdateProgressBar
          if (i % 10 == 0  && OnSetProgressBar != null)
          {
            OnSetProgressBar((int)(((double)(iProgress * 100) / iTotMeas)));
          }
          //
          measTypeProc(i, out iMeasType, out iType, out uiData);
          // Only FLAGS_MEASURE_POINT records are offered to the formatter, which filters them
          // further by session and point.
          if (iMeasType == FLAGS_MEASURE_POINT)
          {
            sLine = FillStringMonitoringMeasureTPSData(i, exportFindPointByIDProc, exportPointTypeProc, exportMeasProc, distanceUnit, bCoordXY, angleType, angDir, coordDec, elevDec, distDec, angDec, cSep, lstFields, false);
            // An empty string means the record was rejected, so it is neither written nor counted.
            if (sLine.Length > 0)
            {
              writer.Write(sLine + Common.CR);
              iExported++;
            }
          }
        }
      }
      catch (System.Exception ex)
      {
        Toast.MakeText(m_context, "ImpExpASCII - ExportMeasures" + Common.CRCR + ex.Message, ToastLength.Long).Show();
      }
      finally
      {
        // UpdateProgressBar
        if (OnSetProgressBar != null)
        {
          OnSetProgressBar(100);
        }
        writer.Close();
      }
    }


    #endregion
    //
    // Esporta dati in formato csv - esplora nota
    public void ExportESounderLineData(TExternal_ExportESounderLineCount exportESounderLineCount, TExternal_ExportESounderLine exportESounderLine, TExternal_ExportESounderLine_Vertex exportESounderLineVertex, string sFile, DistanceUnits distanceUnit, AngleType angleType, int coordDec, int elevDec, int distDec, int latLongDec, Char cSep, Boolean bHeaderRow, ArrayList lstFields, out int iExportedLine, out int iExportedVertex)
    {
      // ExportESounderLineData writes one point-style row per valid vertex of every sounder line.
      // Each vertex is named by its position in the line and described by the line's name, and its
      // time is interpolated from the distance travelled along the line. The point header builder
      // provides the optional header, so lstFields has to use point field codes.
      StreamWriter writer = new StreamWriter(sFile);
      iExportedLine = 0;
      iExportedVertex = 0;
      try
      {
        // Calcola il numero di linee da esportare
        int iTotLine = exportESounderLineCount();
        // Write header
        if (bHeaderRow)
        {
          // The header comes from FillStringHeaderPointData because the rows are built with
          // FillStringPointData.
          string sLine = FillStringHeaderPointData(cSep, lstFields);
          writer.Write(sLine + Common.CR);
        }
        //
        string strLine;
        int pitno;
        double vdisFrm, vdisToo, timeSec;
        // prevPoint holds the last valid vertex and supplies the start of each distance segment.
        XYZPoint prevPoint = new XYZPoint();
        // 
        XYZPoint   vtxPoint;
        GPSPosition vtxGPSPosition;
        DateTime timeVtxStart, timeVtxStop, timeVtx;
        bool bVtxInvalid;
        for (int i = 0; i < iTotLine; i++)
        {
          if (i % 10 == 0  && OnSetProgressBar != null)
          {
            OnSetProgressBar((int)((double)(100 * i / iTotLine)));
          }
          // Each line yields its name, vertex count, a total length value and its start and stop
          // times.
          exportESounderLine(i, out strLine, out pitno, out vdisFrm, out timeVtxStart, out timeVtxStop);
          // Lines with at least one vertex count as exported lines, even if all their vertices are
          // invalid.
          if (pitno > 0)
            iExportedLine++;
          // Calcola il tempo in secondi relativo alla sessione
          // della linea caricata
          timeSec = timeVtxStop.Subtract(timeVtxStart).TotalSeconds;
          // The accumulated distance restarts at 0 for every line.
          vdisToo = 0;
          for (int j = 0; j < pitno; j++)
          {
            exportESounderLineVertex(i, j, out vtxPoint, out vtxGPSPosition, out timeVtx, out bVtxInvalid);
            // Invalid vertices are skipped completely: no row, no distance added, and prevPoint is
            // not updated.
            if (!bVtxInvalid)
            {
              if (j > 0)
              {
                // From the second vertex on, the 2D distance to the previous valid vertex is added
                // to the running distance.
                vdisToo = vdisToo + Maths.Distance2D(vtxPoint.X, vtxPoint.Y, prevPoint.X, prevPoint.Y);
              }
              // The vertex time offset is the share of the line length already covered times the
              // line's duration, rounded to whole seconds. For example, a length of 200, a
              // duration of 100 s and 50 covered give 25 s. A length of 0 or less gives offset 0.
              int iDeltaTime = (vdisFrm > 0) ? (int)Math.Round(((vdisToo / vdisFrm) * timeSec)) : 0;
              // The vertex number starts at 1, the line name becomes the description, and both XYZ
              // and GPS are passed as valid, so every selected coordinate column is filled.
              string sPointLine = FillStringPointData((j+1).ToString(), "", strLine, vtxPoint, vtxGPSPosition, "", true, true, timeVtxStart.AddSeconds(iDeltaTime), distanceUnit, angleType, coordDec, elevDec, latLongDec, cSep, lstFields, false);
              if (sPointLine.Length > 0)
              {
                writer.Write(sPointLine + Common.CR);
                iExportedVertex++;
              }
              // The current vertex becomes the start of the next segment.
              prevPoint = vtxPoint;
            }
          }
        }
      }
      catch (System.Exception ex)
      {
        Toast.MakeText(m_context, "ImpExpASCII - ExportMeasures" + Common.CRCR + ex.Message, ToastLength.Long).Show();
      }
      finally
      {
        // UpdateProgressBar
        if (OnSetProgressBar != null)
        {
          OnSetProgressBar(100);
        }
        writer.Close();
      }
    }
  }

}
