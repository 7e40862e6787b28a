using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using Android.Widget;

namespace MIRITIA.Core
{
    public class Common
    {
        #region Constantes y Variables
        /// <summary>
        /// Carriage return followed by line feed, built from the character codes 13 and 10.
        /// </summary>
        public static string CR = ((char)13).ToString() + (char)10;
        public static string CRCR = CR + CR;
        // The marks that frame a line of the free station results (TPS): the start and the end.
        public const string B_ARROW = "\u25BA ";
        public const string E_ARROW = " \u25C4";
        // The app's instrument files (beside the profiles, in the app's storage folder) and their
        // elements: the NTRIP mount points are kept in the profiles file under their server, where
        // the profiles' loader reads them; the NMEA output and the pole types have files of their own.
        // The collaborative channel, client and group handed to a screen that joins a session.
        public const string EXTRA_PUBNUB_CHANNEL = "_pubnubChannel";
        public const string EXTRA_PUBNUB_CLIENTE = "_pubnubClient";
        public const string EXTRA_PUBNUB_GROUP = "_pubnubGroup";
        // The request code of the cloud login that the jobs screen starts (after its own codes).
        public const int PARAM_CONNECTANDSCREENSHOT = 202;
        public const string NTRIPMOUNTPOINTSXMLFILE = "InstrumentsProfiles.xml";
        public const string NTRIPMOUNTPOINTSXMLFILE_LIST = "mountpoints";
        public const string NTRIPMOUNTPOINTSXMLFILE_MOUNTPOINT = "mountpoint";
        public const string NMEAOUTPUTXMLFILE = "NMEAOutput.xml";
        public const string NMEAOUTPUTXMLFILE_SECTIONPATH = "NMEAOutputs";
        public const string NMEAOUTPUTXMLFILE_NMEAOUTPUTPATH = "NMEAOutput";
        public const string POLETYPESXMLFILE = "PoleTypes.xml";
        public const string POLETYPESXMLFILE_POLESPATH = "Poles";
        public const string POLETYPESXMLFILE_POLEPATH = "Pole";
        // The folder separator of paths the app builds, a space, a name quoted in a message, the
        // gap between the parts of a list row, and the index of no selection.
        public static readonly string DIRSEP = System.IO.Path.DirectorySeparatorChar.ToString();
        public const string SP = " ";
        // The separator the device info screen puts between a label's ": " and its value; no value is given in the source (empty).
        public const string MS = "";
        public const string CODESTART = "\"";
        public const string CODEEND = "\"";
        public const string HTML_SPAN = " ";
        public const int NO_VALUE = -1;
        // The separator between the items of a list kept in one string (the GIS attributes).
        public const string LIST_SEPARATOR = ";";
        // The coordinate systems screen's rows: the marks around a value after its caption, the
        // format of a grid scale factor (as the coordinate system file writes it), the captions
        // of a position's latitude, longitude and height, the extension of the coordinate system
        // file written beside the job, and the app's coordinate book folder and file.
        public const string VALUE_PREFIX = ": ", VALUE_SUFFIX = "";
        public const string SCALE_FACTOR_FORMAT = "0.0000";
        public const string LATITUDE_PREFIX = "Lat: ", LONGITUDE_PREFIX = "  Lon: ", HEIGHT_PREFIX = "H: ";
        public const string LATTHEX_FILE_EXT = ".xml";
        public static readonly string COORD_BOOK_FOLDER = DIRSEP + "CoordBook";
        public static readonly string COORD_FILENAME = COORD_BOOK_FOLDER + DIRSEP + "CoordSystem.pcs";

        public static NumberFormatSettings nfs = new NumberFormatSettings();

        public static OnLanguageStringsEventHandler ProcLanguageLoadStrings; 

        public static string DecimalSeparator = ".";

        // Flag and count values that the app's screens write as named constants.
        public const int FALSE = 0, TRUE = 1, ZERO = 0, ONE = 1;
        // Metres in an inch.
        public const double INCH2METER = 0.0254;
        // The names of the two kinds of datum shift, as the datum editor lists them.
        public const string StringGeocentric = "Geocentric", StringBursaWolf = "Bursa-Wolf";
        // Half and full turn in degrees, and the two faces a mean of two readings divides by.
        public const double DEG_180 = 180.0, DEG_360 = 360.0, DEG_2 = 2.0;
        // A number that holds no value (a coordinate or a reading not known).
        public const double UNDEFINED_DOUBLE = double.NaN;
        // The status of a computation that the app's procedures return: done, failed, or an error.
        public const int MIRITIA_OK = 0, MIRITIA_FAIL = 1, MIRITIA_ERR = -1;
        // Milliseconds in a second, which the screens' timers count their ticks against.
        public const int SECOND = 1000;
        // The entity type of the circles that mark a scanned point in the survey drawing (the CAD's
        // XCADBasicEntities.Circle).
        public const int SDREF_GPSPROJ = 44;
        // The separator of the values of a line in the app's comma-separated files.
        public const string COMMA = ",";
        // The separator between a caption and its value on one line of a button (the stakeout's target height).
        public const string HC = ": ";
        // The extra key under which the TPS survey hands the measured point's name to the pole dialog.
        public const string CODE = "CODE";
        // The indent of a list row's second and further texts, and the metre sign after a length.
        public const string sVS4 = "    ", cMETER = " m";
        // The caption before a rover's antenna height on a field book row: the height caption.
        public const string sROU = HEIGHT_PREFIX;
        // The extensions of a job's preview pictures (the XIM one first, else the PNG) and of a copied log.
        public const string ExtensionPNG = ".png", ExtensionXIM = ".xim", gLogFileExt = ".log";
        // The language keys of the receiver's SBAS searching texts (InstrumentsProfiles.GetSBASValue).
        public const string SEARCHING_LOST_SBAS = "SEARCHING_LOST_SBAS", SEARCHING_CHECK_SBAS = "SEARCHING_CHECK_SBAS";

        public static StyleManager StyleManager = new StyleManager();

        public static string[] strList = null;

        /// <summary>
        /// Indexes of the texts in strList (see SetStrings).
        /// </summary>
        public enum lst { OK = 0, Yes = 1, No = 2, Cancel = 3, Error = 4, Stop = 5 }

        #endregion
        #region Funcions
        /// <summary>
        /// Loads the shared string table once; later calls return at once while strList is
        /// non-null. A registered language handler wins over the built-in English list, and
        /// BooleanToString relies on indexes 1 and 2 being the yes and no texts.
        /// </summary>
        public static void SetStrings()
        {
            if (strList != null) return;

            if (ProcLanguageLoadStrings != null)
            {
                strList = ProcLanguageLoadStrings();
                return;
            }

            strList = new string[6];
            strList[0] = "OK";
            strList[1] = "Yes";
            strList[2] = "No";
            strList[3] = "Cancel";
            strList[4] = "Error";
            strList[5] = "Stop";
        }

        /// <summary>
        /// Trims both ends, then keeps only the first space of each run. The index stays put after
        /// a removal so the character that slid into place is checked too, e.g. "a   b" becomes "a
        /// b".
        /// </summary>
        public static string RemoveMultipleSpaces(string sLine)
        {
            string sResult = sLine.Trim();
            bool bSpace = false;
            bool bIncrement;

            for (int i = 0; i < sResult.Length; )
            {
                bIncrement = true;
                if (sResult[i] == ' ')
                {
                    if (bSpace)
                    {
                        sResult = sResult.Remove(i, 1);
                        bIncrement = false;
                    }
                    else
                    {
                        bSpace = true;
                    }
                }
                else
                {
                    bSpace = false;
                }

                if (bIncrement)
                {
                    i++;
                }
            }

            return sResult;
        }

        public static void Swap(ref int iVal1, ref int iVal2)
        {
            int iVal = iVal1;
            iVal1 = iVal2;
            iVal2 = iVal;
        }
        public static void Swap(ref uint iVal1, ref uint iVal2)
        {
            uint iVal = iVal1;
            iVal1 = iVal2;
            iVal2 = iVal;
        }
		public static void Swap(ref float dVal1, ref float dVal2)
		{
			float dVal = dVal1;
			dVal1 = dVal2;
			dVal2 = dVal;
		}
        public static void Swap(ref double dVal1, ref double dVal2)
        {
            double dVal = dVal1;
            dVal1 = dVal2;
            dVal2 = dVal;
        }
        public static void Swap(ref string s1, ref string s2)
        {
            string s = s1;
            s1 = s2;
            s2 = s;
        }
        public static void Swap(ref XDouble dVal1, ref XDouble dVal2)
        {
            XDouble dVal = dVal1;
            dVal1 = dVal2;
            dVal2 = dVal;
        }
        public static void Swap(ref XYZPoint p1, ref XYZPoint p2)
        {
            XYZPoint p = p1;
            p1 = p2;
            p2 = p;
        }

        // Conversiones
        public static double StringToDouble(string sValue)
        {
            bool bError = false;

            return StringToDouble(sValue, out bError);
        }
        /// <summary>
        /// Tries the configured number format first. On failure it swaps the decimal mark and
        /// retries, so "1,5" and "1.5" can both be read. bError is set when every attempt fails,
        /// and the result is then 0.
        /// </summary>
        public static double StringToDouble(string sValue, out bool bError)
        {
            double dRes = 0;
            bError = false;
            sValue = sValue.Trim();
            try
            {
                dRes = Convert.ToDouble(sValue, nfs.nfi);
                
            }
            catch
            {
                if (sValue.IndexOf(',') >= 0)
                {
                    sValue = sValue.Replace(',', '.');
                    try
                    {
                        dRes = Convert.ToDouble(sValue, nfs.nfi);
                    }
                    catch
                    {
                        bError = true;
                    }
                }
                else if (sValue.IndexOf('.') >= 0)
                {
                    // The second retry reads the comma form with the configured format in nfs.
                    sValue = sValue.Replace('.', ',');
                    try
                    {
                        dRes = Convert.ToDouble(sValue, nfs.nfi);
                    }
                    catch
                    {
                        bError = true;
                    }
                }
                else
                {
                    bError = true;
                }
            }

            return dRes;
        }
        public static int StringToInt(string sValue)
        {
            bool _bError = false;

            return StringToInt(sValue, out _bError);
        }
        /// <summary>
        /// Leading and trailing blanks are ignored. Any conversion failure, including overflow,
        /// returns 0 with bError set.
        /// </summary>
        public static int StringToInt(string sValue, out bool bError)
        {
            bError = false;
            int iRes = 0;

            try
            {
                sValue = sValue.Trim();
                iRes = Convert.ToInt32(sValue);
            }
            catch
            {
                bError = true;
            }
            return iRes;
        }
        public static long StringToLong(string sValue)
        {
            bool bError = false;

            return StringToLong(sValue, out bError);
        }
        public static long StringToLong(string sValue, out bool bError)
        {
            bError = false;
            long iRes = 0;

            try
            {
                sValue = sValue.Trim();
                iRes = Convert.ToInt64(sValue);
            }
            catch
            {
                bError = true;
            }

            return iRes;
        }

        // FileName
        public static bool ValidFileName(string sFile)
        {
            bool bRes = true;
            if (sFile.Length > 0)
            {
                string uriPattern = @"[\~&*{}/:<>?|" + "\"]";
                Regex reg = new Regex(uriPattern);
                if (reg.IsMatch(sFile))
                    bRes = false;
            }
            else
            {
                bRes = false;
            }

            return bRes;
        }
        /// <summary>
        /// Accepts only letters, digits, '-', '_' and '/', compared case-insensitively after
        /// upper-casing. An empty name is refused.
        /// </summary>
        public static bool ValidName(string sFile)
        {
            bool bRes = true;
            if (sFile.Length > 0)
            {
                sFile = sFile.ToUpper();
                for (int i = 0; i < sFile.Length; i++)
                {
                    if ((sFile[i] >= '0' && sFile[i] <= '9') ||
                        (sFile[i] >= 'A' && sFile[i] <= 'Z') ||
                         sFile[i] == '-' || sFile[i] == '_' || sFile[i] == '/')
                        continue;

                    bRes = false;
                    break;
                }
            }
            else
            {
                bRes = false;
            }

            return bRes;
        }
        /// <summary>
        /// Same character check as ValidFileName, but a slash is allowed, so a path-like name can
        /// pass.
        /// </summary>
        public static bool ValidNameExt(string sFile)
        {
            bool bRes = true;
            if (sFile.Length > 0)
            {
                sFile = sFile.ToUpper();
                string uriPattern = @"[\~&*{}:<>?|" + "\"]";
                Regex reg = new Regex(uriPattern);
                if (reg.IsMatch(sFile))
                    bRes = false;
            }
            else
            {
                bRes = false;
            }

            return bRes;
        }

        /// <summary>
        /// Uses decimal units. Below 1000 it shows bytes, above 1000000 megabytes with one decimal,
        /// and whole kilobytes otherwise. Exactly 1000000 gives "1000 Kbytes", and 2500000 gives
        /// "2.5 Mbytes" (the decimal mark depends on the current culture).
        /// </summary>
        public static string FileLengthToString(long iLength)
        {
            string sRes;
            if (iLength < 1000)
            {
                sRes = iLength.ToString() + " bytes";
            }
            else if (iLength > 1000000)
            {
                double dMLength = iLength / 1000000.0;
                sRes = dMLength.ToString("F1") + " Mbytes";
            }
            else
            {
                sRes = (iLength / 1000).ToString() + " Kbytes";
            }

            return sRes;
        }

        /// <summary>
        /// Increments the trailing run of digits, e.g. "File009" gives "File010" and "File" gives
        /// "File1". Leading zeros keep the original width, so "File99" gives "File100".
        /// </summary>
        public static string GetNextName(string sName)
        {
            string sNum = "";
            int i = sName.Length - 1;
            while (i >= 0)
            {
                // The characters '/' and ':' bracket '0'..'9', so this stops at the first
                // non-digit from the end.
                if (sName[i] <= '/' || sName[i] >= ':')
                    break;

                sNum = sName[i] + sNum;
                --i;
            }

            int iCeros = 0;
            int iTam = sNum.Length;
            for (i = 0; i < sNum.Length; i++)
            {
                if (sNum[i] != '0')
                    break;

                ++iCeros;
            }

            string sNomBase = sName.Substring(0, sName.Length - sNum.Length);
            // An empty digit run converts to 0, so a name with no trailing digits gets 1. A run
            // too long for a long converts to 0 as well.
            sNum = (Common.StringToLong(sNum) + 1).ToString();
            if (iCeros > 0)
                sNum = sNum.PadLeft(iTam, '0');

            return sNomBase + sNum;
        }

        /// <summary>
        /// Turns the literal two-character escapes backslash-r backslash-n into a real line break.
        /// </summary>
        public static string SetCR(string sValue)
        {
            return sValue.Replace("\\r\\n", CR);
        }

        public static string StringToUnicodeString(string sValue)
        {
            bool bUnicode = false;

            foreach (char c in sValue)
            {
                if (c > 127)
                {
                    bUnicode = true;
                    break;
                }
            }

            if (bUnicode)
            {
                StringBuilder sb = new StringBuilder();

                foreach (char c in sValue)
                {
                    string sec = "\\u+" + ((int)c).ToString("x4");
                    sb.Append(sec);
                }

                return sb.ToString();
            }

            return sValue;
        }

        public static string BooleanToString(bool value)
        {
            SetStrings();
            if (value)
                return strList[1];
            else
                return strList[2];
        }

        /// <summary>
        /// ASCII encoding turns characters outside 0 to 127 into '?', so this round trip is lossy
        /// for such text.
        /// </summary>
        public static byte[] StringToByteArray(string sData)
        {
            return Encoding.ASCII.GetBytes(sData);
        }

        public static string ByteArrayToString(byte[] data)
        {
            return Encoding.ASCII.GetString(data, 0 , data.Length);
        }
        public static string ByteArrayToString(byte[] data, int iCount)
        {
            return Encoding.ASCII.GetString(data, 0, iCount);
        }

        public static string TimeToStringShort(DateTime time)
        {
            return time.ToString(nfs.dtfi.ShortTimePattern);
        }
        public static string TimeToStringLong(DateTime time)
        {
            return time.ToString(nfs.dtfi.LongTimePattern);
        }
        public static string DateToStringShort(DateTime date)
        {
            return date.ToString(nfs.dtfi.ShortDatePattern);
        }
        public static string DateToStringLong(DateTime date)
        {
            return date.ToString(nfs.dtfi.LongDatePattern);
        }

        /// <summary>
        /// Converts a Celsius value to the requested unit, e.g. 100 °C gives 212 °F. Any unit other
        /// than Fahrenheit is returned unchanged.
        /// </summary>
        public static double CelsiusToValue(double dTemp, TemperatureUnit unit)
        {
            if (unit == TemperatureUnit.Fahrenheit)
                return (dTemp * 1.8) + 32;

            return dTemp;
        }
        /// <summary>
        /// Inverse of CelsiusToValue, e.g. 212 °F gives 100 °C.
        /// </summary>
        public static double ValueToCelsius(double dTemp, TemperatureUnit unit)
        {
            if (unit == TemperatureUnit.Fahrenheit)
                return (dTemp - 32) / 1.8;

            return dTemp;
        }

        #endregion
    }
}
